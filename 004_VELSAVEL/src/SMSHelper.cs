/*
 * Drives a GSM modem over a serial port with AT commands. OpenPort configures and opens the port
 * and creates receiveNow, which the DataReceived handler and a polling thread set when bytes
 * arrive. ExecCommand writes one command and ReadResponse gathers reply chunks on each signal
 * until a terminator appears. ReadSMS and sendMsg switch the modem to PDU mode, then list or
 * submit messages, with PduEncodeDecode decoding or building the PDU text, and GetCenterPhoneNo
 * queries the service center number. Every command after OpenPort shares receiveNow, and the form
 * calls them one at a time from its UI thread.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Collections.Generic;
using System.Text.RegularExpressions;
namespace VELSAVEL
{
    /// <summary>
    /// receiveNow stays null until OpenPort creates it, so ExecCommand called before any open
    /// returns null.
    /// </summary>
    class SMSHelper
    {
        //synchronise the event related to receiving SMS
        public AutoResetEvent receiveNow;
        public SMSHelper()
        { }
        /// <summary>
        /// 打开串口
        /// </summary>
        /// <param name="p_strPortName">串口名</param>
        /// <param name="p_uBaudRate">波特率</param>
        /// <param name="p_uDataBits">数据位</param>
        /// <param name="p_uReadTimeout">读超时</param>
        /// <param name="p_uWriteTimeout"></param>
        /// <returns></returns>
        public SerialPort OpenPort(string p_strPortName, int p_uBaudRate, int p_uDataBits, int p_uReadTimeout, int p_uWriteTimeout)
        {
            // A new event per open replaces the one an earlier port signalled; it starts unset, so
            // the first wait blocks until data arrives.
            receiveNow = new AutoResetEvent(false);
            SerialPort port = new SerialPort();
            try
            {
                port.PortName = p_strPortName;
                port.BaudRate = p_uBaudRate;
                port.DataBits = p_uDataBits;
                port.StopBits = StopBits.One;
                port.Parity = Parity.None;
                port.ReadTimeout = p_uReadTimeout;
                port.WriteTimeout = p_uWriteTimeout;
                port.DataReceived += new
                    SerialDataReceivedEventHandler(port_DataReceived);
                // If Open throws, the catch rethrows it, no polling thread starts and the form
                // shows the message.
                port.Open();
                // Mono never raises DataReceived, so while the port is open a background thread
                // also signals whenever bytes are waiting; it ends quietly when the port closes.
                new Thread(delegate()
                {
                    try
                    {
                        while (port.IsOpen)
                        {
                            if (port.BytesToRead > 0)
                                receiveNow.Set();
                            Thread.Sleep(10);
                        }
                    }
                    catch { }
                }) { IsBackground = true }.Start();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return port;
        }
        /// <summary>
        /// 关闭串口
        /// </summary>
        /// <param name="port"></param>
        public void ClosePort(SerialPort port)
        {
            try
            {
                // Setting the parameter to null changes only this local copy; the caller's field
                // keeps the closed port until OpenPort's result replaces it.
                port.Close();
                port.DataReceived -= new SerialDataReceivedEventHandler(port_DataReceived);
                port = null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 适合于串口的数据接收
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void port_DataReceived(object sender,
            SerialDataReceivedEventArgs e)
        {
            try
            {
                // Only character data wakes the waiting reader; an end-of-file event does not.
                if (e.EventType == SerialData.Chars)
                    receiveNow.Set();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 串口执行方法
        /// </summary>
        /// <param name="port"></param>
        /// <param name="command"></param>
        /// <param name="responseTimeout"></param>
        /// <returns></returns>
        public string ExecCommand(SerialPort port, string command, int responseTimeout)
        {
            try
            {
                // Discarding both buffers and resetting the event first keeps leftover bytes or a
                // stale signal from an earlier command from being taken as this command's reply.
                port.DiscardOutBuffer();
                port.DiscardInBuffer();
                receiveNow.Reset();
                // A carriage return ends the command line; for the PDU sent by sendMsg it comes
                // after the Ctrl+Z.
                port.Write(command + "\r");
                string input = ReadResponse(port, responseTimeout);
                // Success means the reply ends with the "> " prompt or OK; a reply ending in
                // ERROR, a timeout or any port exception makes the method return null, so callers
                // test for null instead of catching.
                if ((input.Length == 0) ||
                    ((!input.EndsWith("\r\n> ")) &&
                    (!input.EndsWith("\r\nOK\r\n"))))
                    throw new ApplicationException("No success message was received.");
                return input;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// 接收处理函数
        /// </summary>
        /// <param name="port"></param>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public string ReadResponse(SerialPort port, int timeout)
        {
            string buffer = string.Empty;
            try
            {
                // The timeout applies to each wait, not to the whole reply: with 2000 ms, chunks
                // arriving less than two seconds apart keep the loop going for longer in total.
                do
                {
                    if (receiveNow.WaitOne(timeout, false))
                    {
                        // ReadExisting takes every byte buffered so far; several signals can fold
                        // into one read and a chunk can end mid-line, so the loop tests only the
                        // end of the accumulated text.
                        string t = port.ReadExisting();
                        buffer += t;
                    }
                    else
                    {
                        if (buffer.Length > 0)
                            throw new ApplicationException("Response received is incomplete.");
                        else
                            throw new ApplicationException("No data received from phone.");
                    }
                }
                // ERROR also ends the loop, so the reply comes back and ExecCommand turns it into
                // null.
                while (!buffer.EndsWith("\r\nOK\r\n") &&
                    !buffer.EndsWith("\r\n> ") && !buffer.EndsWith("\r\nERROR\r\n"));
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return buffer;
        }
        /// <summary>
        /// 读取短信
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public List<ShortMessage> ReadSMS(SerialPort port)
        {
            //holds pdu format messages
            List<ShortMessage> shortMessageCollection = new List<ShortMessage>();
            try
            {
                // The replies to AT and AT+CMGF=0 are not checked; CMGF=0 selects PDU mode, which
                // the parsing relies on, and CMGL=4 lists every stored message whatever its
                // status.
                ExecCommand(port, "AT", 600);
                ExecCommand(port, "AT+CMGF=0", 600);
                //get all the messages stored in sim
                string recievedData = ExecCommand(port, "AT+CMGL=4", 2000);
                // If the listing failed, recievedData is null and the regex match throws; the
                // catch passes on only the message text, which the form shows.
                shortMessageCollection = ParseMessages(recievedData);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            if (shortMessageCollection != null)
                return shortMessageCollection;
            return null;
        }
        /// <summary>
        /// 分析接收的短信
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public List<ShortMessage> ParseMessages(string input)
        {
            List<ShortMessage> ShortMessageCollection = new List<ShortMessage>();
            try
            {
                PduEncodeDecode objPduEncodeDecode = new PduEncodeDecode();
                // Groups are 1 index, 2 status, 3 the field between the commas, 4 length and 5 the
                // hex PDU on the following line; only groups 2 and 5 are used.
                Regex r = new Regex("\\+CMGL: (\\d+),(\\d+),(.*),(\\d+)\\r\\n(.+)\\r\\n");
                //regular expression to split the incoming sms components
                Match m = r.Match(input);
                while (m.Success)
                {
                    string temp = m.Groups[5].Value;
                    // Rows that IsPDU rejects are skipped, but a PDU line shorter than 42
                    // characters throws and ends the whole parse.
                    if (objPduEncodeDecode.IsPDU(temp))//如果是PDU
                    {
                        ShortMessage objShortMessage = new ShortMessage();
                        // Status 1 is shown as 已读; every other value, including 0, is shown as 未读.
                        if (m.Groups[2].Value == "1")
                        {
                            objShortMessage.SMSStatus = "已读";
                        }
                        else
                        {
                            objShortMessage.SMSStatus = "未读";
                        }
                        // A1 messages carry their date and content two characters earlier, and
                        // their number one character earlier in a different layout, so they use
                        // the A1 decoders.
                        if (objPduEncodeDecode.IsA1TypeNo(temp))
                        {
                            //得到格式化的时间
                            objShortMessage.SMSDateTime = objPduEncodeDecode.GetDateTimeA1(temp);
                            //得到A1格式的电话号码信息
                            string phoneNo = objPduEncodeDecode.GetTelephoneA1(temp);
                            // GetTelephoneA1 and GetTelephone both return 13 characters; cutting
                            // the last two leaves 11.
                            objShortMessage.SMSPhoneNo = phoneNo.Substring(0, phoneNo.Length - 2);
                            //获取A1格式的短信内容
                            objShortMessage.SMSContent = objPduEncodeDecode.GetContentA1(temp);

                            ShortMessageCollection.Add(objShortMessage);
                            m = m.NextMatch();
                        }
                        else
                        {
                            objShortMessage.SMSDateTime = objPduEncodeDecode.GetDateTime(temp);
                            string phoneNo = objPduEncodeDecode.GetTelephone(temp);
                            objShortMessage.SMSPhoneNo = phoneNo.Substring(0, phoneNo.Length - 2);
                            objShortMessage.SMSContent = objPduEncodeDecode.GetContent(temp);
                            ShortMessageCollection.Add(objShortMessage);
                            m = m.NextMatch();
                        }
                    }
                    else
                    {
                        m = m.NextMatch();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ShortMessageCollection;
        }
        /// <summary>
        /// 发送短信
        /// </summary>
        /// <param name="port"></param>
        /// <param name="CenterNo"></param>
        /// <param name="PhoneNo"></param>
        /// <param name="Message"></param>
        /// <returns></returns>
        public bool sendMsg(SerialPort port, string CenterNo, string PhoneNo, string Message)
        {
            bool isSended = true;
            try
            {
                PduEncodeDecode objPduEncodeDecode = new PduEncodeDecode();
                int length;
                // GetPduEncode throws for a number telc rejects; the catch below turns that into
                // false before any command is sent.
                string PDU = objPduEncodeDecode.GetPduEncode(CenterNo, PhoneNo, Message, out length);

                // Replies to AT and AT+CMGF=0 are overwritten without checking; only the CMGS
                // reply is tested.
                string recievedData = ExecCommand(port, "AT", 600);
                recievedData = ExecCommand(port, "AT+CMGF=0", 600);
                // The count is the PDU's octets after the service-center part: GetPduEncode writes
                // 15 header octets and length adds two per character, so "Hi" gives AT+CMGS=19.
                string command = "AT+CMGS=" + (15 + length);
                recievedData = ExecCommand(port, command, 600);
                // The PDU goes only after the modem's "> " prompt; without it nothing is sent.
                if (recievedData == null || !recievedData.EndsWith("\r\n> "))
                    return false;

                // Character 26 is Ctrl+Z, which ends the PDU input to AT+CMGS.
                string cmd = new string((char)(26), 1);
                command = PDU + cmd;
                //发送短信PDU编码信息
                // A null reply (ERROR, timeout or a closed port) means the message was not sent.
                isSended = ExecCommand(port, command, 6000) != null;
                return isSended;
            }
            catch
            {
                isSended = false;
                return isSended;
            }
        }
        /// <summary>
        /// +86 get the ceter no
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public string GetCenterPhoneNo(SerialPort port)
        {
            try
            {
                string ss = ExecCommand(port, "AT", 600);
                // The reply is expected to contain the number after "+86"; the 11 characters
                // following it are returned.
                ss = ExecCommand(port, "AT+CSCA?", 1000);//得到短信中心号码
                int c = ss.IndexOf("+86");
                string strCenterNo = ss.Substring(c + 3, 11);//剔除+86得到手机号号码
                return strCenterNo;
            }
            catch
            {
                // A null reply from ExecCommand, or too few characters after the match, throws and
                // lands here, so callers get null.
                return null;
            }
        }
    }
}
