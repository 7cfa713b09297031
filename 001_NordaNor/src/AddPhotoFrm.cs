/*
 * Adds one picture to an album chosen from a list. The user picks an image file, and
 * GetSmallImageData shrinks it to a 230 by 180 JPEG saved beside the original. btnAdd_Click then
 * opens the XML catalogue and finds the album whose Text matches the combo box. It raises that
 * album's Count and appends the thumbnail path and the title as new string elements. On success
 * the form closes and a fresh MainFrm reads the updated catalogue.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace NordaNor
{
    /// <summary>
    /// 添加图片类
    /// </summary>
    public class AddPhotoFrm : System.Windows.Forms.Form
    {

        /// <summary>
        /// Catalogue file edited here; MainFrm deserializes the same path, so both must stay in
        /// step.
        /// </summary>
        private string filename = "\\Program Files\\FilePath\\PicFile.xml";

        /// <summary>
        /// Relative path of the last thumbnail made, set by GetSmallImageData and written into the
        /// catalogue by btnAdd_Click.
        /// </summary>
        string newthumbfile;

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Albums given by the caller; only their Text values are used, to fill the album combo
        /// box.
        /// </summary>
        public DataInfo[] DIS = null;//变量
        public PhotoDB mydb = null;

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtTitle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtphotoPath;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnOpenDlg;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cBoxText;

        public AddPhotoFrm(PhotoDB pdb, DataInfo[] dis)
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
          
            DIS = dis;
            mydb = pdb;
           
        }


        //小图生成
        private string GetSmallImageData()
        {
            string s = txtphotoPath.Text;
            // Splits the chosen file path on either separator: the last part is the file name, the
            // one before it the folder.
            string[] arrPath = s.Split(new char[] { '\\', '/' });
            // Stretches the whole source image onto a fixed 230 by 180 canvas, ignoring its aspect
            // ratio; InfoFrm frames this size with its black shadow.
            Image p1 = new System.Drawing.Bitmap(txtphotoPath.Text);
            Image p = new Bitmap(230, 180);
            Graphics wkg = Graphics.FromImage(p);
            wkg.DrawImage(p1, new Rectangle(0, 0, 230, 180), new Rectangle(0, 0, p1.Width, p1.Height), GraphicsUnit.Pixel);
            wkg.Dispose();
            p1.Dispose();
            // The folder part is the path cut just before the file name: for \Program
            // Files\FilePath\Flowers\rose.jpg the thumbnail is saved as \Program
            // Files\FilePath\Flowers\smallrose.jpg, in JPEG format whatever the extension.
            int flag = txtphotoPath.Text.IndexOf(arrPath[arrPath.Length - 1]);
            string newFilename = txtphotoPath.Text.Substring(0, flag);
            string addr = newFilename + "small" + arrPath[arrPath.Length - 1];//小图
            p.Save(addr, System.Drawing.Imaging.ImageFormat.Jpeg);
            p.Dispose();
            // Keeps only the last folder and the new name, here \Flowers\smallrose.jpg, which
            // PhotoDB.GetImage later prefixes with \Program Files\FilePath.
            newthumbfile = @"\" + arrPath[arrPath.Length - 2] + @"\small" + arrPath[arrPath.Length - 1];//小图相对路径
            return newthumbfile;
        }



        /// <summary>
        /// 新增图片方法
        /// </summary>
        private void btnAdd_Click(object sender, System.EventArgs e)
        {

            //boolean退出标识
            bool flagend = false;

            //生成小图
            try
            {
                newthumbfile = GetSmallImageData();
            }
            catch
            {
                // No picture chosen, or a file that is no picture: nothing is added.
                MessageBox.Show("请选择一张图片！");
                return;
            }

            //新建XML集
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            doc.Load(filename);

            XmlElement root = doc.DocumentElement;


            //找到要添加图片的位置
            foreach (XmlElement e1 in root.ChildNodes)
            {
                //循环外层标识
                bool flagwhile = false;

                // Once the title has been appended to the matching album, the remaining albums are
                // left alone.
                if (flagend) break;

                XmlNodeList nodes = e1.ChildNodes;

                //加入标识
                foreach (XmlElement e2 in nodes)
                {
                    if (flagwhile) break;

                    switch (e2.Name)
                    {
                        case "Text":
                            // A Text that differs from the chosen album stops the walk through
                            // this album, so Count and the lists are changed only in the matching
                            // one; this relies on Text coming before them, as in DataInfo's field
                            // order.
                            if (e2.InnerText != cBoxText.SelectedItem.ToString())
                            {
                                flagwhile = true;

                            }

                            break;

                        //已有相簿数量加1
                        case "Count":
                            e2.InnerText = (int.Parse(e2.InnerText) + 1).ToString();
                            break;

                        case "mlstImagePath":
                            // Each list entry is a string child element, the form XmlSerializer
                            // uses for DataInfo's string arrays.
                            XmlElement ele = doc.CreateElement("string");
                            ele.InnerText = newthumbfile;
                            e2.AppendChild(ele);//添加标识
                            break;

                        case "mlstTitle":
                            XmlElement ele3 = doc.CreateElement("string");
                            ele3.InnerText = txtTitle.Text;//图片标题
                            e2.AppendChild(ele3);
                            // Marks the work done; the inner loop still runs on, so an
                            // mlstImagePath element after this one in the same album is still
                            // handled.
                            flagend = true;
                            break;
                    }
                }
            }
            doc.Save(filename);//保存

            MessageBox.Show("新增成功！");//操作提示

            //线路返回
            this.Close();
            // The new main form rebuilds its albums from the saved file, so the added picture
            // shows up there.
            MainFrm mf = new MainFrm();
            mf.ShowDialog();
            
        }

        /// <summary>
        /// 选择图片路径
        /// </summary>
        private void btnOpenDlg_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.InitialDirectory = "\\Program Files\\FilePath\\";
            dlg.Filter = "jpg文件|*.jpg|png文件|*.png|所有文件|*.*";
            dlg.FilterIndex = 0;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                txtphotoPath.Text = dlg.FileName;//获得图片路径
            }
        }

        /// <summary>
        /// 当前相簿标题赋值
        /// </summary>
        private void AddPhotoFrm_Load(object sender, System.EventArgs e)
        {
            foreach (DataInfo di in DIS)
            {
                cBoxText.Items.Add(di.Text);
            }

            // Selects the first album; with an empty album array this index is out of range and
            // throws.
            cBoxText.SelectedIndex = 0;
        }


        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器 
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.label3 = new System.Windows.Forms.Label();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtphotoPath = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnOpenDlg = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cBoxText = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(20, 88);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(85, 20);
            this.label3.Text = "图片标题：";
            // 
            // txtTitle
            // 
            this.txtTitle.Location = new System.Drawing.Point(111, 87);
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.Size = new System.Drawing.Size(188, 23);
            this.txtTitle.TabIndex = 14;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(20, 54);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(85, 20);
            this.label2.Text = "图片路径：";
            // 
            // txtphotoPath
            // 
            this.txtphotoPath.Location = new System.Drawing.Point(111, 53);
            this.txtphotoPath.Name = "txtphotoPath";
            this.txtphotoPath.ReadOnly = true;
            this.txtphotoPath.Size = new System.Drawing.Size(188, 23);
            this.txtphotoPath.TabIndex = 13;
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.Color.SkyBlue;
            this.btnAdd.Location = new System.Drawing.Point(192, 126);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(72, 20);
            this.btnAdd.TabIndex = 12;
            this.btnAdd.Text = "提交";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnOpenDlg
            // 
            this.btnOpenDlg.BackColor = System.Drawing.Color.SkyBlue;
            this.btnOpenDlg.Location = new System.Drawing.Point(19, 126);
            this.btnOpenDlg.Name = "btnOpenDlg";
            this.btnOpenDlg.Size = new System.Drawing.Size(125, 20);
            this.btnOpenDlg.TabIndex = 11;
            this.btnOpenDlg.Text = "打开图片对话框";
            this.btnOpenDlg.Click += new System.EventHandler(this.btnOpenDlg_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(20, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(124, 20);
            this.label1.Text = "选择图片类别：";
            // 
            // cBoxText
            // 
            this.cBoxText.Location = new System.Drawing.Point(150, 22);
            this.cBoxText.Name = "cBoxText";
            this.cBoxText.Size = new System.Drawing.Size(149, 23);
            this.cBoxText.TabIndex = 9;
            // 
            // AddPhotoFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtTitle);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtphotoPath);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnOpenDlg);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cBoxText);
            this.Name = "AddPhotoFrm";
            this.Text = "新增图片窗口";
            this.Load += new System.EventHandler(this.AddPhotoFrm_Load);
            this.ResumeLayout(false);
        }


        #endregion

        #endregion
    }
}
