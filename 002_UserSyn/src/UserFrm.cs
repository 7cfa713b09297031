/*
 * Grid-and-text-box editor for user rows. A UserBusiness built over this form's BindingSource and
 * DataGrid does the data work, and every button calls it and then UpdateGrid so the grid shows the
 * stored rows again. Moving the current row copies its UserName, Phone and Email into the three
 * boxes. Update and Delete take the UserID of the current row and do nothing when there is none.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace UserSyn
{
    /// <summary>
    /// 使用者資料表單：以 UserBusiness 顯示、新增、修改與刪除 UserInfo 的資料。
    /// </summary>
    public class UserFrm : Form
    {
        private System.Windows.Forms.DataGrid dgridUser;
        private System.Windows.Forms.BindingSource bdsUser;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.TextBox txtPhone;
        private System.Windows.Forms.TextBox txtEmail;
        private System.Windows.Forms.Button btnInsert;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Button btnDelete;
        UserBusiness userBusiness;

        public UserFrm()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because that is where bdsUser and dgridUser are
            // created; before it both fields are still null.
            userBusiness = new UserBusiness(bdsUser, dgridUser);
        }

        private void UserFrm_Load(object sender, EventArgs e)
        {
            userBusiness.UpdateGrid();
        }

        //選取的資料列填入文字方塊
        private void bdsUser_CurrentChanged(object sender, EventArgs e)
        {
            // The as cast gives null when there is no current item or it is not a DataRowView, and
            // then the boxes keep their old text.
            DataRowView row = bdsUser.Current as DataRowView;
            if (row == null)
                return;
            txtUserName.Text = row["UserName"].ToString();
            txtPhone.Text = row["Phone"].ToString();
            txtEmail.Text = row["Email"].ToString();
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            // The three boxes are passed as typed, and the grid is reloaded afterwards so the new
            // row appears.
            userBusiness.InsertUserData(txtUserName.Text, txtPhone.Text, txtEmail.Text);
            userBusiness.UpdateGrid();
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            DataRowView row = bdsUser.Current as DataRowView;
            if (row == null)
                return;
            // The key comes from the bound row, not from a text box, so editing the boxes changes
            // only name, phone and email.
            userBusiness.UpdateUserDataByUserID(row["UserID"].ToString(), txtUserName.Text, txtPhone.Text, txtEmail.Text);
            userBusiness.UpdateGrid();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            DataRowView row = bdsUser.Current as DataRowView;
            if (row == null)
                return;
            userBusiness.DeleteUserDataByUserID(row["UserID"].ToString());
            userBusiness.UpdateGrid();
        }

        #region Windows Form 設計工具產生的程式碼
        private void InitializeComponent()
        {
            this.dgridUser = new System.Windows.Forms.DataGrid();
            this.bdsUser = new System.Windows.Forms.BindingSource();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.txtPhone = new System.Windows.Forms.TextBox();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.btnInsert = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // dgridUser
            // 
            this.dgridUser.Location = new System.Drawing.Point(3, 3);
            this.dgridUser.Name = "dgridUser";
            this.dgridUser.Size = new System.Drawing.Size(312, 100);
            this.dgridUser.TabIndex = 0;
            // 
            // bdsUser
            // 
            this.bdsUser.CurrentChanged += new System.EventHandler(this.bdsUser_CurrentChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 112);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 20);
            this.label1.Text = "姓名：";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(10, 138);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 20);
            this.label2.Text = "電話：";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(10, 164);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(80, 20);
            this.label3.Text = "電子郵件：";
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(96, 110);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(200, 23);
            this.txtUserName.TabIndex = 1;
            // 
            // txtPhone
            // 
            this.txtPhone.Location = new System.Drawing.Point(96, 136);
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.Size = new System.Drawing.Size(200, 23);
            this.txtPhone.TabIndex = 2;
            // 
            // txtEmail
            // 
            this.txtEmail.Location = new System.Drawing.Point(96, 162);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(200, 23);
            this.txtEmail.TabIndex = 3;
            // 
            // btnInsert
            // 
            this.btnInsert.Location = new System.Drawing.Point(20, 190);
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(72, 20);
            this.btnInsert.TabIndex = 4;
            this.btnInsert.Text = "新增";
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(123, 190);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(72, 20);
            this.btnUpdate.TabIndex = 5;
            this.btnUpdate.Text = "修改";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(226, 190);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(72, 20);
            this.btnDelete.TabIndex = 6;
            this.btnDelete.Text = "刪除";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // UserFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.Controls.Add(this.dgridUser);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.txtPhone);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.btnInsert);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.btnDelete);
            this.Name = "UserFrm";
            this.Text = "使用者資料";
            this.Load += new System.EventHandler(this.UserFrm_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
