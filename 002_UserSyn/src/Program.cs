/*
 * Starts the Windows Forms message loop with a Loading form as the main window.
 */
using System;
using System.Windows.Forms;

namespace UserSyn
{
    static class Program
    {
        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        [MTAThread]
        static void Main()
        {
            Application.Run(new Loading());
        }
    }
}
