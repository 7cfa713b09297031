/*
 * Provides a window with three tabs: port settings, sending and receiving text messages through a
 * serial modem. Connect closes any earlier port, opens a new one through the shared SMSHelper and
 * fills in the service center number read from the modem. Send passes the two numbers and the text
 * to sendMsg and shows the result, while Read replaces the list with messages parsed from the
 * modem, and ticking a row shows its details. All serial work runs on the UI thread, so the
 * handlers call Application.DoEvents to let status text repaint before each blocking step.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;

namespace VELSAVEL
{
    public class SMSFrm : Form
    {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageSet;
        private System.Windows.Forms.TabPage tabPageSend;
        private System.Windows.Forms.TabPage tabPageReceive;
        private System.Windows.Forms.ComboBox cboDataBits;
        private System.Windows.Forms.ComboBox cboBaudRate;
        private System.Windows.Forms.ComboBox cboPortName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblConnectionStatus;
        private System.Windows.Forms.Button btnDisconnect;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txttargetNumber;
        private System.Windows.Forms.TextBox txtCenterNumber;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtsmsState;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox smsContent;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtMsgDetail;
        private System.Windows.Forms.ListView lvwMessages;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.Button btnRead;
        private System.Windows.Forms.Label labelValid;
        /// <summary>
        /// Starts as an unopened SerialPort and is replaced by each successful connect; every send
        /// and read uses whatever it holds together with smshelper, whose receiveNow event is
        /// created by OpenPort, so both must come from the same connect.
        /// </summary>
        SerialPort port = new SerialPort();
        //设计SMSHelper用于实现具体操作
        SMSHelper smshelper = new SMSHelper();
        //用于存放读取的消息
        List<ShortMessage> objShortMessageCollection = new List<ShortMessage>();
        private System.ComponentModel.IContainer components = null;
        public SMSFrm()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The wait cursor is restored on the error path and on the connected path below.
            Cursor.Current = Cursors.WaitCursor;

            this.lblConnectionStatus.Text = "正在连接...";//连接状态
            // Lets the status label repaint before the blocking port calls below.
            Application.DoEvents();//程序运行下一步并发送相应

            // OpenPort either returns an opened port or throws, so the null branch below never
            // runs; bad settings, or empty or non-numeric combo text in Convert.ToInt32, are
            // reported here and leave the program unconnected.
            try
            {
                // Closing first releases the port opened by an earlier connect, so the same port
                // name can be opened again; on the first click it targets the unopened initial
                // port.
                smshelper.ClosePort(port);//先关闭上次连接的端口
                // Read and write timeouts are 300 ms; baud rate and data bits are parsed from the
                // combo text, which the user may type as well as pick.
                port = smshelper.OpenPort(this.cboPortName.Text, Convert.ToInt32(this.cboBaudRate.Text), Convert.ToInt32(this.cboDataBits.Text), 300, 300);//打开端口
            }
            catch (Exception ex)
            {
                this.lblConnectionStatus.Text = "还没有连接上....";
                Cursor.Current = Cursors.Default;
                MessageBox.Show("Invalid port settings: " + ex.Message);
                return;
            }

            if (port != null)
            {
                //完成连接，连接端口名字
                this.lblConnectionStatus.Text = "连接在" + this.cboPortName.Text;
                Cursor.Current = Cursors.Default;
                //得到短信中心号码
                this.txtCenterNumber.Text = smshelper.GetCenterPhoneNo(port);
                Application.DoEvents();
            }
            else
            {
                MessageBox.Show("Invalid port settings");
            }
        }
        /// <summary>
        /// 端口断开连接，关闭程序
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDisconnect_Click(object sender, EventArgs e)
        {
            // Releases the serial port first; the button ends the whole program rather than only
            // disconnecting.
            smshelper.ClosePort(port);//端口断开连接，关闭端口
            Application.Exit();
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            this.txtsmsState.Text = "";
            Application.DoEvents();
            // The one-second sleep runs on the UI thread, so the form does not respond during it;
            // the cleared state box was repainted by DoEvents just before.
            System.Threading.Thread.Sleep(1000);//线程执行下一个步骤等待

            // Only emptiness is checked here; telc later accepts only 11- or 13-character numbers,
            // and for any other length sendMsg returns false, so the failure text below appears.
            if ((this.txtCenterNumber.Text.Trim() != "") && (this.txttargetNumber.Text.Trim() != ""))//若电话号码栏不为空不为空
            {
                this.txtsmsState.Text = "消息正在发送....";//正在发送短信
                Application.DoEvents();
                // sendMsg blocks the form while it waits for the modem, with each wait for the
                // final reply lasting up to 6000 ms.
                if (smshelper.sendMsg(port, this.txtCenterNumber.Text.Trim(), this.txttargetNumber.Text.Trim(), this.smsContent.Text.Trim()))
                {
                    this.txtsmsState.Text = "消息发送成功！";
                    Application.DoEvents();
                }
                else
                {
                    this.txtsmsState.Text = "消息发送失败！";
                    Application.DoEvents();
                }
            }
            else
            {
                this.labelValid.Text = "请填写正确的电话号码，再发送！";//显示发送不成功
                Application.DoEvents();
            }
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            //读取短信
            try
            {
                // On failure the return below leaves both the stored list and the shown rows
                // unchanged.
                objShortMessageCollection = smshelper.ReadSMS(port);
            }
            catch (Exception ex)
            {
                // Not connected, or the modem gave no message list.
                MessageBox.Show("读取短信失败：" + ex.Message);
                return;
            }
            this.lvwMessages.Items.Clear();
            // Sub-items are added in column order: status, number, date, content;
            // lvwMessages_ItemCheck reads number, date and content back by positions 1 to 3, so
            // this order must stay.
            foreach (ShortMessage sms in objShortMessageCollection)
            {
                ListViewItem li = new ListViewItem(sms.SMSStatus);
                li.SubItems.Add(sms.SMSPhoneNo);
                li.SubItems.Add(sms.SMSDateTime);
                li.SubItems.Add(sms.SMSContent);
                lvwMessages.Items.Add(li);
            }
        }

        private void SMSFrm_Load(object sender, EventArgs e)
        {
            try
            {
                // If enumeration throws, the empty catch leaves the port list empty and the status
                // label blank.
                string[] ArryPort = SerialPort.GetPortNames();//获取所有可用来的串口
                foreach (string s in ArryPort)
                {
                    this.cboPortName.Items.Add(s);//显示到视图上
                }
                this.lblConnectionStatus.Text = "还没有连接上....";
            }
            catch
            { }
        }
        /// <summary>
        /// 通过选定短信前面的复选框得到短信的信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lvwMessages_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Rebuilds the detail box on every tick or untick, showing only the first item in list
            // order that will be checked; if none will be, the box stays empty.
            this.txtMsgDetail.Text = "";
            ListView.ListViewItemCollection items = this.lvwMessages.Items;
            foreach (ListViewItem li in items)
            {
                // ItemCheck comes before the box changes: the ticked item counts by its new value.
                if (li.Index == e.Index ? e.NewValue == CheckState.Checked : li.Checked)
                {
                    this.txtMsgDetail.Text += "对方号码：" + li.SubItems[1].Text + "\r\n";
                    this.txtMsgDetail.Text += "发送时间：" + li.SubItems[2].Text + "\r\n";
                    this.txtMsgDetail.Text += "短信详情：" + li.SubItems[3].Text + "\r\n";
                    break;
                }
            }
        }

        #region Windows 窗体设计器生成的代码


        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageSet = new System.Windows.Forms.TabPage();
            this.lblConnectionStatus = new System.Windows.Forms.Label();
            this.btnDisconnect = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.cboDataBits = new System.Windows.Forms.ComboBox();
            this.cboBaudRate = new System.Windows.Forms.ComboBox();
            this.cboPortName = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tabPageSend = new System.Windows.Forms.TabPage();
            this.labelValid = new System.Windows.Forms.Label();
            this.txtsmsState = new System.Windows.Forms.TextBox();
            this.btnSend = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.smsContent = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txttargetNumber = new System.Windows.Forms.TextBox();
            this.txtCenterNumber = new System.Windows.Forms.TextBox();
            this.tabPageReceive = new System.Windows.Forms.TabPage();
            this.btnRead = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.txtMsgDetail = new System.Windows.Forms.TextBox();
            this.lvwMessages = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.tabControl1.SuspendLayout();
            this.tabPageSet.SuspendLayout();
            this.tabPageSend.SuspendLayout();
            this.tabPageReceive.SuspendLayout();
            this.SuspendLayout();
            //
            // tabControl1
            //
            this.tabControl1.Controls.Add(this.tabPageSet);
            this.tabControl1.Controls.Add(this.tabPageSend);
            this.tabControl1.Controls.Add(this.tabPageReceive);
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(318, 272);
            this.tabControl1.TabIndex = 0;
            //
            // tabPageSet
            //
            this.tabPageSet.Controls.Add(this.lblConnectionStatus);
            this.tabPageSet.Controls.Add(this.btnDisconnect);
            this.tabPageSet.Controls.Add(this.btnOK);
            this.tabPageSet.Controls.Add(this.cboDataBits);
            this.tabPageSet.Controls.Add(this.cboBaudRate);
            this.tabPageSet.Controls.Add(this.cboPortName);
            this.tabPageSet.Controls.Add(this.label3);
            this.tabPageSet.Controls.Add(this.label2);
            this.tabPageSet.Controls.Add(this.label1);
            this.tabPageSet.Location = new System.Drawing.Point(4, 25);
            this.tabPageSet.Name = "tabPageSet";
            this.tabPageSet.Size = new System.Drawing.Size(310, 243);
            this.tabPageSet.Text = "参数设置";
            //
            // lblConnectionStatus
            //
            this.lblConnectionStatus.Location = new System.Drawing.Point(83, 179);
            this.lblConnectionStatus.Name = "lblConnectionStatus";
            this.lblConnectionStatus.Size = new System.Drawing.Size(127, 20);
            //
            // btnDisconnect
            //
            this.btnDisconnect.Location = new System.Drawing.Point(168, 139);
            this.btnDisconnect.Name = "btnDisconnect";
            this.btnDisconnect.Size = new System.Drawing.Size(72, 20);
            this.btnDisconnect.TabIndex = 15;
            this.btnDisconnect.Text = "断开";
            this.btnDisconnect.Click += new System.EventHandler(this.btnDisconnect_Click);
            //
            // btnOK
            //
            this.btnOK.Location = new System.Drawing.Point(33, 139);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(72, 20);
            this.btnOK.TabIndex = 14;
            this.btnOK.Text = "连接";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // cboDataBits
            //
            this.cboDataBits.Items.Add("5");
            this.cboDataBits.Items.Add("6");
            this.cboDataBits.Items.Add("7");
            this.cboDataBits.Items.Add("8");
            this.cboDataBits.Location = new System.Drawing.Point(140, 73);
            this.cboDataBits.Name = "cboDataBits";
            this.cboDataBits.Size = new System.Drawing.Size(100, 23);
            this.cboDataBits.TabIndex = 10;
            //
            // cboBaudRate
            //
            this.cboBaudRate.Items.Add("4800");
            this.cboBaudRate.Items.Add("9600");
            this.cboBaudRate.Items.Add("19200");
            this.cboBaudRate.Items.Add("38400");
            this.cboBaudRate.Items.Add("57600");
            this.cboBaudRate.Items.Add("115200");
            this.cboBaudRate.Items.Add("230400");
            this.cboBaudRate.Location = new System.Drawing.Point(140, 44);
            this.cboBaudRate.Name = "cboBaudRate";
            this.cboBaudRate.Size = new System.Drawing.Size(100, 23);
            this.cboBaudRate.TabIndex = 9;
            //
            // cboPortName
            //
            this.cboPortName.Location = new System.Drawing.Point(140, 15);
            this.cboPortName.Name = "cboPortName";
            this.cboPortName.Size = new System.Drawing.Size(100, 23);
            this.cboPortName.TabIndex = 8;
            //
            // label3
            //
            this.label3.Location = new System.Drawing.Point(43, 76);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 20);
            this.label3.Text = "数据位";
            //
            // label2
            //
            this.label2.Location = new System.Drawing.Point(43, 47);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 20);
            this.label2.Text = "波特率";
            //
            // label1
            //
            this.label1.Location = new System.Drawing.Point(33, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 20);
            this.label1.Text = "串口名称";
            //
            // tabPageSend
            //
            this.tabPageSend.Controls.Add(this.labelValid);
            this.tabPageSend.Controls.Add(this.txtsmsState);
            this.tabPageSend.Controls.Add(this.btnSend);
            this.tabPageSend.Controls.Add(this.label8);
            this.tabPageSend.Controls.Add(this.smsContent);
            this.tabPageSend.Controls.Add(this.label7);
            this.tabPageSend.Controls.Add(this.label6);
            this.tabPageSend.Controls.Add(this.txttargetNumber);
            this.tabPageSend.Controls.Add(this.txtCenterNumber);
            this.tabPageSend.Location = new System.Drawing.Point(4, 25);
            this.tabPageSend.Name = "tabPageSend";
            this.tabPageSend.Size = new System.Drawing.Size(310, 243);
            this.tabPageSend.Text = "发送界面";
            //
            // labelValid
            //
            this.labelValid.Location = new System.Drawing.Point(130, 72);
            this.labelValid.Name = "labelValid";
            this.labelValid.Size = new System.Drawing.Size(154, 20);
            //
            // txtsmsState
            //
            this.txtsmsState.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.txtsmsState.Location = new System.Drawing.Point(130, 187);
            this.txtsmsState.Name = "txtsmsState";
            this.txtsmsState.ReadOnly = true;
            this.txtsmsState.Size = new System.Drawing.Size(124, 23);
            this.txtsmsState.TabIndex = 8;
            //
            // btnSend
            //
            this.btnSend.Location = new System.Drawing.Point(32, 190);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(72, 20);
            this.btnSend.TabIndex = 6;
            this.btnSend.Text = "发送";
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            //
            // label8
            //
            this.label8.Location = new System.Drawing.Point(4, 71);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(100, 20);
            this.label8.Text = "发送内容：";
            //
            // smsContent
            //
            this.smsContent.Location = new System.Drawing.Point(4, 97);
            this.smsContent.Multiline = true;
            this.smsContent.Name = "smsContent";
            this.smsContent.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.smsContent.Size = new System.Drawing.Size(303, 52);
            this.smsContent.TabIndex = 4;
            this.smsContent.Text = "您好,Hello!";
            //
            // label7
            //
            this.label7.Location = new System.Drawing.Point(3, 45);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(121, 20);
            this.label7.Text = "对方手机号码：";
            //
            // label6
            //
            this.label6.Location = new System.Drawing.Point(3, 13);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(121, 20);
            this.label6.Text = "短信中心号码：";
            //
            // txttargetNumber
            //
            this.txttargetNumber.Location = new System.Drawing.Point(130, 42);
            this.txttargetNumber.Name = "txttargetNumber";
            this.txttargetNumber.Size = new System.Drawing.Size(145, 23);
            this.txttargetNumber.TabIndex = 1;
            //
            // txtCenterNumber
            //
            this.txtCenterNumber.Location = new System.Drawing.Point(130, 13);
            this.txtCenterNumber.Name = "txtCenterNumber";
            this.txtCenterNumber.Size = new System.Drawing.Size(145, 23);
            this.txtCenterNumber.TabIndex = 0;
            //
            // tabPageReceive
            //
            this.tabPageReceive.Controls.Add(this.btnRead);
            this.tabPageReceive.Controls.Add(this.label9);
            this.tabPageReceive.Controls.Add(this.txtMsgDetail);
            this.tabPageReceive.Controls.Add(this.lvwMessages);
            this.tabPageReceive.Location = new System.Drawing.Point(4, 25);
            this.tabPageReceive.Name = "tabPageReceive";
            this.tabPageReceive.Size = new System.Drawing.Size(310, 243);
            this.tabPageReceive.Text = "接收界面";
            //
            // btnRead
            //
            this.btnRead.Location = new System.Drawing.Point(111, 209);
            this.btnRead.Name = "btnRead";
            this.btnRead.Size = new System.Drawing.Size(72, 20);
            this.btnRead.TabIndex = 3;
            this.btnRead.Text = "读取短信";
            this.btnRead.Click += new System.EventHandler(this.btnRead_Click);
            //
            // label9
            //
            this.label9.Location = new System.Drawing.Point(3, 101);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(100, 20);
            this.label9.Text = "短信详情：";
            //
            // txtMsgDetail
            //
            this.txtMsgDetail.Location = new System.Drawing.Point(3, 124);
            this.txtMsgDetail.Multiline = true;
            this.txtMsgDetail.Name = "txtMsgDetail";
            this.txtMsgDetail.ReadOnly = true;
            this.txtMsgDetail.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMsgDetail.Size = new System.Drawing.Size(303, 79);
            this.txtMsgDetail.TabIndex = 1;
            //
            // lvwMessages
            //
            this.lvwMessages.CheckBoxes = true;
            this.lvwMessages.Columns.Add(this.columnHeader1);
            this.lvwMessages.Columns.Add(this.columnHeader2);
            this.lvwMessages.Columns.Add(this.columnHeader3);
            this.lvwMessages.Columns.Add(this.columnHeader4);
            this.lvwMessages.Location = new System.Drawing.Point(3, 3);
            this.lvwMessages.Name = "lvwMessages";
            this.lvwMessages.Size = new System.Drawing.Size(304, 95);
            this.lvwMessages.TabIndex = 0;
            this.lvwMessages.View = System.Windows.Forms.View.Details;
            this.lvwMessages.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lvwMessages_ItemCheck);
            //
            // columnHeader1
            //
            this.columnHeader1.Text = "短信状态";
            this.columnHeader1.Width = 60;
            //
            // columnHeader2
            //
            this.columnHeader2.Text = "对方号码";
            this.columnHeader2.Width = 100;
            //
            // columnHeader3
            //
            this.columnHeader3.Text = "短信日期";
            this.columnHeader3.Width = 80;
            //
            // columnHeader4
            //
            this.columnHeader4.Text = "短信内容";
            this.columnHeader4.Width = 60;
            //
            // SMSFrm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(318, 275);
            this.Controls.Add(this.tabControl1);
            this.Name = "SMSFrm";
            this.Text = "短信系统";
            this.Load += new System.EventHandler(this.SMSFrm_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPageSet.ResumeLayout(false);
            this.tabPageSend.ResumeLayout(false);
            this.tabPageReceive.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
