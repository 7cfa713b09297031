using System;
using System.Text;
using System.Windows.Forms;
namespace VELSAVEL
{
    /// <summary>
    /// Builds and parses SMS PDUs as uppercase hex strings; every parser reads fixed character
    /// offsets, so it only fits PDUs whose header fields have the exact lengths assumed below.
    /// </summary>
    class PduEncodeDecode
    {
        /// <summary>
        /// SCA转换
        /// </summary>
        /// <param name="MobileNum"></param>
        /// <returns></returns>
        public string telc(string MobileNum)
        {
            int leng;
            string temp;//暂存
            string num2;//暂存2
            string str1 = "";//目标字符串
            leng = MobileNum.Trim().Length;//字符串长度
            // Only 11- or 13-character numbers are accepted; anything else shows a message box and
            // returns an empty string, for which GetPduEncode gives no PDU.
            if (leng != 11 && leng != 13)
            {
                MessageBox.Show("wrong number:" + MobileNum);
                return "";
            }
            if (leng == 11)
            {
                // An 11-digit number gets "86" prepended, so both accepted lengths end up as 13
                // digits.
                leng = leng + 2;
                MobileNum = "86" + MobileNum;
            }
            // Swaps each pair of digits (semi-octet order) and pads the odd last digit with F.
            // Example: "8613800138000" becomes "683108108300F0".
            for (int i = 0; i < leng; i = i + 2)
            {
                temp = MobileNum.Substring(i, 1);
                if (i == (leng - 1))
                {
                    num2 = "F";
                }
                else
                {
                    num2 = MobileNum.Substring(i + 1, 1);
                }
                str1 = str1 + num2 + temp;
            }//转换计算
            return str1;
        }
        /// <summary>
        /// 短信编码方式
        /// </summary>
        /// <param name="smsg"></param>
        /// <returns></returns>
        public string ascg(string smsg)
        {
            string temp = "";
            string t1, t2;
            // Encoding.Unicode is UTF-16 little-endian, so each character gives two bytes, low
            // byte first.
            byte[] bytes = System.Text.Encoding.Unicode.GetBytes(smsg);
            for (int i = 0; i < bytes.Length; i = i + 2)
            {
                t1 = bytes[i].ToString("X2");
                t2 = bytes[i + 1].ToString("X2");
                // Writes the high byte before the low one, turning the text into big-endian UCS-2
                // hex. Example: 'A' (0x0041) gives "0041".
                temp = temp + t2 + t1;
            }
            return temp.Trim();
        }
        /// <summary>
        /// 获取PDU编码
        /// </summary>
        /// <param name="CenterNo"></param>
        /// <param name="PhoneNo"></param>
        /// <param name="Message"></param>
        /// <returns></returns>
        public string GetPduEncode(string CenterNo, string PhoneNo, string Message, out int length)
        {
            string Head = "0891";//固定
            string Add0 = "11000D91";//11+目标地址长度（13-2位）+91（PDU格式）+目标地址（只能是偶数）
            string Add1 = "000800";//固定
            string teln1;//SCA被叫短信中心
            string teln2;//TPA目的短信中心
            string lenm;//计算编码内容长度
            string smsg;//短信内容转换
            string tem;
            // User-data length in octets: two per UTF-16 code unit of the trimmed text that is
            // encoded below.
            length = Message.Trim().Length * 2;
            //计算编码字节数
            lenm = length.ToString("X");
            // Pads to two hex digits only below 16; a value of 256 or more would give three digits
            // and shift every later field.
            if (length < 16)
            {
                lenm = "0" + lenm;
            }
            teln1 = telc(CenterNo.Trim());
            teln2 = telc(PhoneNo.Trim());
            if (teln1 == "" || teln2 == "")
                throw new ArgumentException("wrong number");
            smsg = ascg(Message.Trim());
            // Field order: SCA header and number, then first octet, message reference, address
            // length and type, destination, PID, DCS 08 (UCS-2), validity period, user-data
            // length, user data.
            tem = Head + teln1 + Add0 + teln2 + Add1 + lenm + smsg;
            return tem;
        }
        /// <summary>
        /// 判断短信接收是否为PDU格式
        /// </summary>
        /// <param name="SMS"></param>
        /// <returns></returns>
        public bool IsPDU(string SMS)
        {
            // Detects UCS-2 by looking for DCS "08" at either of the two offsets used by the A1
            // and normal layouts. The string must be at least 42 characters, or Substring throws.
            if (SMS.Substring(40, 2) == "08" || SMS.Substring(38, 2) == "08")
                return true;
            else
                return false;
        }
        /// <summary>
        /// 获取短信发送方电话号码
        /// </summary>
        /// <param name="SMS"></param>
        /// <returns></returns>
        public string GetTelephone(String SMS)
        {
            // Reads 12 swapped characters holding an 11-digit number plus the F pad.
            string phone = SMS.Substring(26, 12);
            string dhhm = "";
            for (int i = 0; i < 11; i += 2)
            {
                dhhm += phone[i + 1];
                dhhm += phone[i];
            }
            // Adds the last character after the swap loop; the caller strips the last two
            // characters, so 11 digits remain.
            dhhm += phone[phone.Length - 1];
            return dhhm;
        }
        /// <summary>
        /// A1短信接收方电话号码
        /// </summary>
        /// <param name="SMS"></param>
        /// <returns></returns>
        public string GetTelephoneA1(String SMS)
        {
            string phone = SMS.Substring(24, 12);
            string dhhm = "";
            for (int i = 0; i < 11; i += 2)
            {
                dhhm += phone[i + 1];
                dhhm += phone[i];
            }
            // Here the second-to-last character is appended; the caller still removes two
            // characters, so the result differs from GetTelephone's.
            dhhm += phone[phone.Length - 2];
            return dhhm;
        }
        /// <summary>
        /// 获取PDU日期时间
        /// </summary>
        /// <param name="SMS"></param>
        /// <returns></returns>
        public string GetDateTime(string SMS)
        {
            // The timestamp starts at character 42 (40 in the A1 layout). Only the first six
            // semi-octet pairs are read (year to second); the time-zone octet is ignored.
            string temp = SMS.Substring(42, 12);
            string dt = "";
            for (int i = 0; i < 11; i += 2)
            {
                dt += temp[i + 1];
                dt += temp[i];
            }
            //年月日
            //时分秒 
            string smsdatetime = dt.Substring(0, 2) + "年" + dt.Substring(2, 2) + "月" + dt.Substring(4, 2) + "日" +
                dt.Substring(6, 2) + ":" + dt.Substring(8, 2) + ":" + dt.Substring(10, 2);
            return smsdatetime;
        }
        /// <summary>
        /// 获取的A1短信的日期时间
        /// </summary>
        /// <param name="SMS"></param>
        /// <returns></returns>
        public string GetDateTimeA1(string SMS)
        {
            string temp = SMS.Substring(40, 12);
            string dt = "";
            for (int i = 0; i < 11; i += 2)
            {
                dt += temp[i + 1];
                dt += temp[i];
            }
            //年月日
            //时分秒 
            string smsdatetime = dt.Substring(0, 2) + "年" + dt.Substring(2, 2) + "月" + dt.Substring(4, 2) + "日" +
                dt.Substring(6, 2) + ":" + dt.Substring(8, 2) + ":" + dt.Substring(10, 2);
            return smsdatetime;
        }
        /// <summary>
        /// 获取的A1的短信内容
        /// </summary>
        /// <param name="SMS"></param>
        /// <returns></returns>
        public string GetContentA1(string SMS)
        {
            string SMSContent = "";
            string str = SMS.Substring(54, 2);
            // Length octet counts bytes, so doubling it gives hex characters; each group of four
            // is one UCS-2 character.
            int num = Convert.ToInt16(str, 16);
            num = num * 2;
            string temp = SMS.Substring(56, num);
            for (int i = 0; i < num; i += 4)
            {
                string str2 = temp.Substring(i, 4);
                // Convert.ToInt16 overflows for code points of 0x8000 and above, so such
                // characters throw instead of decoding.
                int q = Convert.ToInt16(str2, 16);
                char c = (char)q;
                SMSContent += c.ToString();
            }
            return SMSContent;
        }
        /// <summary>
        /// 获取PDU字符内容
        /// </summary>
        /// <param name="SMS"></param>
        /// <returns></returns>
        public string GetContent(string SMS)
        {
            string SMSContent = "";
            string str = SMS.Substring(56, 2);
            int num = Convert.ToInt16(str, 16);
            num = num * 2;
            string temp = SMS.Substring(58, num);
            for (int i = 0; i < num; i += 4)
            {
                string str2 = temp.Substring(i, 4);
                int q = Convert.ToInt16(str2, 16);
                char c = (char)q;
                SMSContent += c.ToString();
            }
            return SMSContent;
        }
        /// <summary>
        /// 判断A1类型的短信
        /// </summary>
        /// <param name="SMS"></param>
        /// <returns></returns>
        public bool IsA1TypeNo(string SMS)
        {
            // "A1" at offset 22 is the originating-address type that selects the shorter layout
            // (every field two characters earlier).
            string str = SMS.Substring(22, 2);
            if (str == "A1")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
