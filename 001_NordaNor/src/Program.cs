/*
 * Starts the program with the album browser MainFrm as its main window.
 */
using System;
using System.Windows.Forms;

namespace NordaNor
{
    internal static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [MTAThread]
        private static void Main()
        {
            Application.Run(new MainFrm());
        }
    }
}
