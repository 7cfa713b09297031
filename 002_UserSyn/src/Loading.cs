/*
 * Splash form whose Shown handler, wired in InitializeComponent, hosts the whole user session,
 * because the modal user form blocks inside that handler until it closes.
 */
using System;
using System.Windows.Forms;

namespace UserSyn
{
    /// <summary>
    /// 啟動畫面：顯示載入訊息，再開啟使用者表單，表單關閉後隨之關閉。
    /// </summary>
    public class Loading : Form
    {
        private System.Windows.Forms.Label lblLoading;

        public Loading()
        {
            InitializeComponent();
        }

        private void Loading_Shown(object sender, EventArgs e)
        {
            // Paints the notice before the user form opens modally over it.
            Application.DoEvents();
            UserFrm frm = new UserFrm();
            frm.ShowDialog();
            // Runs only after ShowDialog has returned, that is, once the user form has been
            // closed.
            this.Close();
        }

        #region Windows Form 設計工具產生的程式碼
        private void InitializeComponent()
        {
            this.lblLoading = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblLoading
            // 
            this.lblLoading.Location = new System.Drawing.Point(60, 90);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new System.Drawing.Size(200, 20);
            this.lblLoading.Text = "資料載入中，請稍候...";
            this.lblLoading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Loading
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.Controls.Add(this.lblLoading);
            this.Name = "Loading";
            this.Text = "載入中";
            this.Shown += new System.EventHandler(this.Loading_Shown);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
