/*
 * Holds one decoded message as four display strings, which ParseMessages fills and the form's list
 * shows as status, number, date and content.
 */
namespace VELSAVEL
{
    /// <summary>
    /// 用于存放短信数据
    /// </summary>
    class ShortMessage
    {
        /// <summary>
        /// ParseMessages stores only 已读 or 未读 here; the other three fields hold decoded text rather
        /// than raw PDU hex.
        /// </summary>
        private string smsstatus;//短信状态
        private string smsdatetime;//短信日期时间
        private string smsphoneno;//短信电话号码
        private string smscontent;//短信内容
        /// <summary>
        /// 时间日期
        /// </summary>
        public string SMSDateTime
        {
            get
            {
                return this.smsdatetime;
            }
            set
            {
                this.smsdatetime = value;
            }
        }
        /// <summary>
        /// 手机号码
        /// </summary>
        public string SMSPhoneNo
        {
            get
            {
                return this.smsphoneno;
            }
            set
            {
                this.smsphoneno = value;
            }
        }
        /// <summary>
        /// 短信内容
        /// </summary>
        public string SMSContent
        {
            get
            {
                return this.smscontent;
            }
            set
            {
                this.smscontent = value;
            }
        }

        public string SMSStatus
        {
            get
            {
                return this.smsstatus;
            }
            set
            {
                this.smsstatus = value;
            }
        }
    }
}
