/*
 * Stand-alone example program: Main runs one window that lays out a SignatureControl above two
 * buttons in code, with no designer, and wires the buttons straight to the control's Clear and
 * Save.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace SignatureExample
{
    /// <summary>
    /// Example host of the SignatureControl: sign with the mouse, 清除 wipes it, 保存 writes
    /// signature.png to the current folder.
    /// </summary>
    public class ExampleFrm : Form
    {
        private SignatureControl.SignatureControl signature;
        private Button btnClear;
        private Button btnSave;

        /// <summary>
        /// Windows Forms needs its UI thread in a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new ExampleFrm());
        }

        public ExampleFrm()
        {
            signature = new SignatureControl.SignatureControl();
            signature.SetBounds(10, 10, 298, 160);
            btnClear = new Button();
            btnClear.SetBounds(40, 180, 72, 24);
            btnClear.Text = "清除";
            btnClear.Click += delegate { signature.Clear(); };
            btnSave = new Button();
            btnSave.SetBounds(206, 180, 72, 24);
            btnSave.Text = "保存";
            // The name is relative, so the file goes to the process's current directory and each
            // save replaces the previous one.
            btnSave.Click += delegate { signature.Save("signature.png", ImageFormat.Png); };
            ClientSize = new System.Drawing.Size(318, 215);
            Text = "SignatureControl";
            Controls.Add(signature);
            Controls.Add(btnClear);
            Controls.Add(btnSave);
        }
    }
}
