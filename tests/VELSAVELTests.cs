/*
 * Tests the SMS helper, the SMS form and the PDU encoder against a program behind a
 * pseudo-terminal. Modem is a class fixture: xUnit creates it once for VELSAVELTests, starting
 * socat to run GsmModem.exe with a SIM file, a file for sent messages and a number, and disposes
 * it after the last test. Each test gets a new VELSAVELTests whose constructor opens the serial
 * port afresh, so most tests close it when done. PduEncodeDecodeTests needs no fixture and checks
 * the encoder's results directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using VELSAVEL;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The GSM modem stand-in on a pseudo-terminal made by socat, with a SIM store the test writes:
    /// a read message in the normal layout, an unread one with an A1 sender, and a 7-bit one.
    /// </summary>
    public sealed class Modem : IDisposable
    {
        /// <summary>
        /// A fresh Guid in "N" form, with no hyphens, gives each fixture its own folder.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "modem" + Guid.NewGuid().ToString("N"));
        public string Port { get { return Folder + "/tty"; } }
        public string Sent { get { return Folder + "/sent.txt"; } }
        readonly Process socat;

        public Modem()
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Folder + "/sim.txt",
                "1 0891683108100005F0040D91683119325476F8000862214150035123044F60597D\n" +
                "0 0891683108100005F0040BA13108108300F00008622141901050230665E94E0A597D\n" +
                "1 0891683108100005F0040D91683119325476F80000622141500351230548656C6C6F\n");
            string modem = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GsmModem.exe");
            // socat makes a raw pseudo-terminal without echo, links it at Port, and connects it to
            // the standard input and output of the program run under mono with the three
            // arguments.
            socat = Process.Start("socat", "pty,raw,echo=0,link=" + Port + " \"exec:mono " + modem + " "
                + Folder + "/sim.txt " + Sent + " 13800138000\"");
            // Waits at most 100 times 50 ms, five seconds, for socat to create the link, then goes
            // on either way.
            for (int i = 0; i < 100 && !File.Exists(Port); i++)
                Thread.Sleep(50);
        }

        public void Dispose()
        {
            // socat is killed and waited for, so the process is gone before its folder is removed.
            socat.Kill();
            socat.WaitForExit();
            Directory.Delete(Folder, true);
        }
    }

    public class VELSAVELTests : IClassFixture<Modem>
    {
        readonly Modem modem;
        readonly SMSHelper helper = new SMSHelper();
        readonly SerialPort port;

        public VELSAVELTests(Modem modem)
        {
            this.modem = modem;
            // Opened here, so the port is open when each test starts.
            port = helper.OpenPort(modem.Port, 115200, 8, 300, 300);
        }

        [Fact]
        public void ConnectOpensThePortAndReadsTheCentreNumber()
        {
            Assert.True(port.IsOpen);
            Assert.Equal("13800138000", helper.GetCenterPhoneNo(port));
            helper.ClosePort(port);
        }

        [Fact]
        public void SendHandsTheModemAUcs2PduWithItsTpduLength()
        {
            Assert.True(helper.sendMsg(port, "13800138000", "13912345678", "Hi你"));
            helper.ClosePort(port);

            // The expected line is a length, a space and the PDU in hex; the mixed ASCII and
            // Chinese text is all sent as UCS-2.
            Assert.Equal("21 0891683108108300F011000D91683119325476F80008000600480069" + "4F60\n", File.ReadAllText(modem.Sent));
        }

        [Fact]
        public void ReadListsTheStoredUcs2MessagesInBothLayoutsAndSkipsOthers()
        {
            List<ShortMessage> messages = helper.ReadSMS(port);
            helper.ClosePort(port);

            // Three messages are stored but two are expected: the 7-bit one is left out, and the
            // other two come back in storage order with status, number, time and text decoded.
            Assert.Equal(2, messages.Count);
            Assert.Equal(new[] { "已读", "13912345678", "26年12月14日05:30:15", "你好" },
                new[] { messages[0].SMSStatus, messages[0].SMSPhoneNo, messages[0].SMSDateTime, messages[0].SMSContent });
            Assert.Equal(new[] { "未读", "13800138000", "26年12月14日09:01:05", "早上好" },
                new[] { messages[1].SMSStatus, messages[1].SMSPhoneNo, messages[1].SMSDateTime, messages[1].SMSContent });
        }

        [Fact]
        public void DisconnectClosesThePort()
        {
            helper.ClosePort(port);
            Assert.False(port.IsOpen);
            // Sending on a closed port gives false instead of throwing.
            Assert.False(helper.sendMsg(port, "13800138000", "13912345678", "Hi"));
        }

        [Fact]
        public void AFailedCommandGivesNull()
        {
            // A command the modem answers with failure gives null, while plain AT gives the full
            // response ending in OK.
            Assert.Null(helper.ExecCommand(port, "AT+CPIN?", 600));
            Assert.EndsWith("\r\nOK\r\n", helper.ExecCommand(port, "AT", 600));
            helper.ClosePort(port);
        }

        [Fact]
        public void ConnectingWithoutSettingsOrReadingUnconnectedIsReported()
        {
            // The fixture's port is closed because this test acts through the form alone.
            helper.ClosePort(port);
            SMSFrm frm = new SMSFrm();
            frm.Show();
            // Clicking OK with no settings yields exactly one item from the wrapper and leaves the
            // status label at its not-connected text.
            Assert.Single(UI.Dismissing(() => UI.Find<Button>(frm, "btnOK").PerformClick()));
            Assert.Equal("还没有连接上....", UI.Find<Label>(frm, "lblConnectionStatus").Text);
            // Switches to the third tab before clicking btnRead, which also yields one item since
            // nothing is connected.
            UI.Find<TabControl>(frm, "tabControl1").SelectedIndex = 2;
            Assert.Single(UI.Dismissing(() => UI.Find<Button>(frm, "btnRead").PerformClick()));
            frm.Close();
        }

        [Fact]
        public void TickingAMessageShowsItsDetails()
        {
            helper.ClosePort(port);
            SMSFrm frm = new SMSFrm();
            frm.Show();
            ListView list = UI.Find<ListView>(frm, "lvwMessages");
            foreach (string number in new[] { "13912345678", "13800138000" })
                list.Items.Add(new ListViewItem(new[] { "未读", number, "26年12月14日09:01:05", "早上好" }));

            // Checking the second item puts its number on the first line of the detail box;
            // unchecking clears the box.
            list.Items[1].Checked = true;
            Assert.StartsWith("对方号码：13800138000\r\n", UI.Find<TextBox>(frm, "txtMsgDetail").Text);
            list.Items[1].Checked = false;
            Assert.Equal("", UI.Find<TextBox>(frm, "txtMsgDetail").Text);
            frm.Close();
        }
    }

    public class PduEncodeDecodeTests
    {
        readonly PduEncodeDecode pdu = new PduEncodeDecode();

        [Fact]
        public void TelcSwapsTheDigitsOfElevenOrThirteenAndPadsWithF()
        {
            Assert.Equal("683108108300F0", pdu.telc("13800138000"));
            // The 11-digit number and the same number with the prefix 86 give the same result, so
            // the prefix is not added twice.
            Assert.Equal("683108108300F0", pdu.telc("8613800138000"));
            // Starts as null, so the check below shows telc returned an empty string for a 3-digit
            // number, besides the one item from the wrapper.
            string wrong = null;
            Assert.Single(UI.Dismissing(() => wrong = pdu.telc("123")));
            Assert.Equal("", wrong);
        }

        [Fact]
        public void UserDataLengthCountsTheTrimmedText()
        {
            int length;
            // The spaces are trimmed before encoding: two characters at two bytes each give length
            // 4, and the PDU ends with 04 and two four-digit characters.
            Assert.EndsWith("0400480069", pdu.GetPduEncode("13800138000", "13912345678", " Hi ", out length));
            Assert.Equal(4, length);
        }

        [Fact]
        public void AscgWritesBigEndianUcs2()
        {
            // Each character becomes four hex digits, high byte first, so two characters give
            // eight.
            Assert.Equal("00414F60", pdu.ascg("A你"));
        }
    }
}
