// GSM modem stand-in for 004_VELSAVEL: not a modem and no radio. A console program that answers the
// AT commands VELSAVEL sends over its standard input and output; socat puts it on a pseudo-terminal
// that the program opens as its serial port (see README).
// Usage: mono GsmModem.exe <SIM file> <sent file> <SMS centre number>
// The SIM file holds one stored SMS-DELIVER a line, "<stat> <PDU>", and is read on each listing;
// every PDU sent with AT+CMGS is appended to the sent file as "<length> <PDU>".
using System;
using System.IO;
using System.Text;

namespace GsmModem
{
    static class Program
    {
        static Stream output = Console.OpenStandardOutput();

        static void Main(string[] args)
        {
            string sim = args.Length > 0 ? args[0] : "sim.txt";
            string sent = args.Length > 1 ? args[1] : "sent.txt";
            string centre = args.Length > 2 ? args[2] : "13800138000";
            Stream input = Console.OpenStandardInput();
            StringBuilder line = new StringBuilder();
            int pduLength = -1;//after AT+CMGS: the announced length while the PDU is read
            int reference = 0;
            int b;
            while ((b = input.ReadByte()) != -1)
            {
                if (pduLength >= 0 && b == 26)//Ctrl-Z ends the PDU
                {
                    File.AppendAllText(sent, pduLength + " " + line.ToString().Trim() + "\n");
                    pduLength = -1;
                    line.Length = 0;
                    Reply("\r\n+CMGS: " + (++reference) + "\r\n\r\nOK\r\n");
                }
                else if (pduLength >= 0 || (b != '\r' && b != '\n'))
                {
                    line.Append((char)b);
                }
                else
                {
                    string command = line.ToString().Trim();
                    line.Length = 0;
                    int length;
                    if (command.Length == 0)
                        continue;
                    if (command == "AT" || command == "AT+CMGF=0")
                        Reply("\r\nOK\r\n");
                    else if (command == "AT+CSCA?")
                        Reply("\r\n+CSCA: \"+86" + centre + "\",145\r\n\r\nOK\r\n");
                    else if (command.StartsWith("AT+CMGS=") && int.TryParse(command.Substring(8), out length))
                    {
                        pduLength = length;
                        Reply("\r\n> ");
                    }
                    else if (command == "AT+CMGL=4")
                        Reply(List(sim) + "\r\nOK\r\n");
                    else
                        Reply("\r\nERROR\r\n");
                }
            }
        }

        //+CMGL: <index>,<stat>,,<length> and the PDU for each stored message
        static string List(string sim)
        {
            StringBuilder reply = new StringBuilder("\r\n");
            string[] lines = File.ReadAllLines(sim);
            for (int i = 0; i < lines.Length; i++)
            {
                string[] fields = lines[i].Trim().Split(' ');
                if (fields.Length < 2)
                    continue;
                string pdu = fields[1];
                // The length counts the TPDU octets, without the service centre address.
                int tpdu = pdu.Length / 2 - 1 - Convert.ToInt32(pdu.Substring(0, 2), 16);
                reply.Append("+CMGL: " + (i + 1) + "," + fields[0] + ",," + tpdu + "\r\n" + pdu + "\r\n");
            }
            return reply.ToString();
        }

        static void Reply(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            output.Write(bytes, 0, bytes.Length);
            output.Flush();
        }
    }
}
