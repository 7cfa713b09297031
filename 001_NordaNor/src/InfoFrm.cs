/*
 * Shows the pictures of one album one at a time with a title, paged by toolbar buttons. The
 * constructor loads every picture of the chosen album into its lstBmp through PhotoDB.GetImage and
 * resets its Index. Toolbar clicks are dispatched on their tooltip text to MovePicture, which
 * moves Index and enables or disables the paging buttons. Paint draws the title and picture at
 * that Index. The album's DataInfo object is shared with the caller, so the loaded images and
 * Index stay on it after the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NordaNor
{
	/// <summary>
	/// 图片详细信息窗口。
	/// </summary>
	public class InfoFrm : System.Windows.Forms.Form
	{
		
		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		public DataInfo diCurrentlyData = null;//当前所操作的相簿
        public DataInfo[] DIS = null;
        public PhotoDB mypdb = null;
        public int Index;

        public InfoFrm(PhotoDB pdb, DataInfo[] di, int index)
		{
			//
			// Windows 窗体设计器支持所必需的
			//
            InitializeComponent();//初始化

            mypdb = pdb;
            DIS = di;
            diCurrentlyData = di[index];

            // Each open loads the album's pictures afresh, in place of those of an earlier open.
            diCurrentlyData.lstBmp.Clear();
            for (int i = 0; i < diCurrentlyData.lstImagePath.Count; i++)
            {
                // GetImage gives null for an empty or missing path; Paint then skips the picture
                // but still shows the title.
                diCurrentlyData.lstBmp.Add(pdb.GetImage(diCurrentlyData.lstImagePath[i]));
            }
            // Paging always restarts at the first picture, matching tBarFirst and tBarPrevious
            // starting disabled.
            diCurrentlyData.Index = 0;
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoFrm));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.imageList = new System.Windows.Forms.ImageList();
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.tBarReturn = new System.Windows.Forms.ToolBarButton();
            this.tBarSeparator = new System.Windows.Forms.ToolBarButton();
            this.tBarFirst = new System.Windows.Forms.ToolBarButton();
            this.tBarPrevious = new System.Windows.Forms.ToolBarButton();
            this.tBarNext = new System.Windows.Forms.ToolBarButton();
            this.tBarLast = new System.Windows.Forms.ToolBarButton();
            this.tBarAdd = new System.Windows.Forms.ToolBarButton();
            this.tBarAbout = new System.Windows.Forms.ToolBarButton();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.Images.Clear();
            this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource"))));
            this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource1"))));
            this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource2"))));
            this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource3"))));
            this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource4"))));
            this.imageList.Images.Add(((System.Drawing.Icon)(resources.GetObject("resource5"))));
            this.imageList.Images.Add(((System.Drawing.Image)(resources.GetObject("resource6"))));
            // 
            // toolBar
            // 
            this.toolBar.Buttons.Add(this.tBarReturn);
            this.toolBar.Buttons.Add(this.tBarSeparator);
            this.toolBar.Buttons.Add(this.tBarFirst);
            this.toolBar.Buttons.Add(this.tBarPrevious);
            this.toolBar.Buttons.Add(this.tBarNext);
            this.toolBar.Buttons.Add(this.tBarLast);
            this.toolBar.Buttons.Add(this.tBarAdd);
            this.toolBar.Buttons.Add(this.tBarAbout);
            this.toolBar.ImageList = this.imageList;
            this.toolBar.Name = "toolBar";
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            // 
            // tBarReturn
            // 
            this.tBarReturn.ImageIndex = 4;
            this.tBarReturn.ToolTipText = "返回";
            // 
            // tBarSeparator
            // 
            this.tBarSeparator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tBarFirst
            // 
            this.tBarFirst.Enabled = false;
            this.tBarFirst.ImageIndex = 0;
            this.tBarFirst.ToolTipText = "最前";
            // 
            // tBarPrevious
            // 
            this.tBarPrevious.Enabled = false;
            this.tBarPrevious.ImageIndex = 1;
            this.tBarPrevious.ToolTipText = "前一个";
            // 
            // tBarNext
            // 
            this.tBarNext.ImageIndex = 2;
            this.tBarNext.ToolTipText = "下一个";
            // 
            // tBarLast
            // 
            this.tBarLast.ImageIndex = 3;
            this.tBarLast.ToolTipText = "最后";
            // 
            // tBarAdd
            // 
            this.tBarAdd.ImageIndex = 6;
            this.tBarAdd.Tag = "";
            this.tBarAdd.ToolTipText = "添加图片";
            // 
            // tBarAbout
            // 
            this.tBarAbout.ImageIndex = 5;
            this.tBarAbout.ToolTipText = "关于";
            // 
            // InfoFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.Controls.Add(this.toolBar);
            this.Name = "InfoFrm";
            this.Text = "图片详细信息";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.InfoFrm_Paint);
            this.ResumeLayout(false);

		}
		#endregion
		
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.ToolBarButton tBarReturn;
		private System.Windows.Forms.ToolBarButton tBarSeparator;
		private System.Windows.Forms.ToolBarButton tBarFirst;
		private System.Windows.Forms.ToolBarButton tBarPrevious;
		private System.Windows.Forms.ToolBarButton tBarNext;
		private System.Windows.Forms.ToolBarButton tBarLast;
		private System.Windows.Forms.ToolBarButton tBarAdd;
		private System.Windows.Forms.ToolBarButton tBarAbout;		
		#endregion


		//设置工具栏按键
		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Buttons are told apart by their tooltip text, so each case string must equal the
			// text set in InitializeComponent.
			switch(e.Button.ToolTipText)
			{
				case "返回":	
					Close();
					break;
				case "最前":						
					MovePicture(PhotoDB.MoveType.MoveFrist);
					break;
				case "前一个":
					MovePicture(PhotoDB.MoveType.MoveUp);	
					break;
				case "下一个":
					MovePicture(PhotoDB.MoveType.MoveDown);
					break;
				case "最后":
					MovePicture(PhotoDB.MoveType.MoveLast);
					break;
				case "关于":
					MessageBox.Show("电子相册系统\n");
					break;
                case "添加图片":
                    // Closes this window and opens the add form modally; that form's success path
                    // then opens a new MainFrm.
                    Close();
                    AddPhotoFrm af = new AddPhotoFrm(mypdb, DIS);
                    af.ShowDialog();
                    break;
			}
		}


		//绘制详细图片信息
		private void InfoFrm_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Count, not the list lengths, decides whether anything is drawn; the title and
			// picture lists are indexed by Index, which MovePicture clamps to Count - 1 at the top
			// and to 0 at the bottom.
			if(diCurrentlyData.Count>0)
			{
				Font font = new Font("宋体",12,FontStyle.Bold);
				StringFormat m_sf = new StringFormat();
				m_sf.Alignment = StringAlignment.Near;

				e.Graphics.FillRectangle(Brushes.White, 0, 0, Width, Height);

                if (diCurrentlyData.lstTitle[diCurrentlyData.Index].Length > 0)
                {
                    e.Graphics.DrawString(diCurrentlyData.lstTitle[diCurrentlyData.Index], font, Brushes.Black, new RectangleF(10, 30, 30, 200), m_sf);
                }
				
                // The black rectangle sits 4 pixels right and down from the picture, the same 230
                // by 180 size as AddPhotoFrm thumbnails, and shows as a drop shadow.
                if(diCurrentlyData.lstBmp[diCurrentlyData.Index]!=null)
				{
					e.Graphics.FillRectangle(Brushes.Black, new Rectangle(49, 32, 230, 180));
					e.Graphics.DrawImage(diCurrentlyData.lstBmp[diCurrentlyData.Index], 45, 28);
				}
				font.Dispose();
				m_sf.Dispose();
			}
		}

		private void MovePicture(PhotoDB.MoveType type)
		{
			switch(type)
			{
				case PhotoDB.MoveType.MoveFrist:
					diCurrentlyData.Index = 0;
                    tBarFirst.Enabled = false;
					tBarPrevious.Enabled = false;
					tBarNext.Enabled = true;
					tBarLast.Enabled = true;
					break;
				case PhotoDB.MoveType.MoveUp:
                    diCurrentlyData.Index = diCurrentlyData.Index - 1;
                    tBarNext.Enabled = true;
                    tBarLast.Enabled = true;
					if(diCurrentlyData.Index<0)
					{
						diCurrentlyData.Index=0;
					}
                    // Moving up from 1 gives 0, below 1, so First and Previous turn off.
                    if (diCurrentlyData.Index < 1)
					{
						tBarFirst.Enabled = false;
						tBarPrevious.Enabled = false;
					}
					else
					{
						tBarFirst.Enabled = true;
						tBarPrevious.Enabled = true;
					}
					break;
				case PhotoDB.MoveType.MoveDown:
                    diCurrentlyData.Index = diCurrentlyData.Index + 1;
                    tBarFirst.Enabled = true;
                    tBarPrevious.Enabled = true;
                    // Stepping past the end clamps back: with Count 3 and Index 2, MoveDown gives
                    // 3, clamped to 2.
                    if (diCurrentlyData.Index > diCurrentlyData.Count - 1)
					{
                        diCurrentlyData.Index = diCurrentlyData.Count - 1;
					}
                    // Next and Last turn off once Index reaches the last picture: with Count 3,
                    // Index 2 is greater than 1.
                    if (diCurrentlyData.Index > diCurrentlyData.Count - 2)
					{
						tBarNext.Enabled = false;
						tBarLast.Enabled = false;
					}
					else
					{
						tBarNext.Enabled = true;
						tBarLast.Enabled = true;
					}
					break;
				case PhotoDB.MoveType.MoveLast:
					diCurrentlyData.Index = diCurrentlyData.Count - 1;
					tBarNext.Enabled = false;
					tBarLast.Enabled = false;
					tBarFirst.Enabled = true;
					tBarPrevious.Enabled = true;
					break;
			}
			// Invalidate makes Paint redraw the picture at the new Index.
			this.Invalidate();
		}

	}
}
