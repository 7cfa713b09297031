/*
 * Starts the program by running SMSFrm as its main window until the window closes.
 */
using System;
using System.Windows.Forms;

namespace VELSAVEL
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [MTAThread]
        static void Main()
        {
            Application.Run(new SMSFrm());
        }
    }
}
