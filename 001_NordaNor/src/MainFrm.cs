/*
 * Browses the albums as a carousel: the current album's cover sits in the middle with its
 * neighbours at each side, all drawn into the off-screen bitmap from PhotoDB and copied to the
 * screen in Paint. Mouse down records where a press began. Mouse up turns a horizontal drag of
 * more than 10 pixels into a move to the previous or next album, and a short press that started on
 * the centre cover opens InfoFrm for that album. Indexes wrap around the album array in both
 * directions.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace NordaNor
{
	/// <summary>
	/// 图片相簿界面
	/// </summary>
	public class MainFrm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private string strInfo = "";
		/// <summary>
		/// Index into DI of the album drawn in the centre.
		/// </summary>
		private int intCurrentIndex = 0;
		/// <summary>
		/// True while the centre cover is pressed; Paint then leaves out its shadow.
		/// </summary>
		private bool bSelectDown = false;
		public DataInfo[] DI = null;
		private PhotoDB pdb = null;
		private XMLDB xdb = null;
		private System.Windows.Forms.MainMenu mainMenu1;
		//界面所绘制图片
		private Bitmap bitmap;
		private Graphics graphics;

		private bool MouseFlag = false;
		private bool MouseClickFlag = false;
		private float fStartX = 0;
		private float fWidth = 0;
		/// <summary>
		/// Drag distance in pixels above which a press counts as a swipe.
		/// </summary>
		private int intMoveSpace = 10;
		private bool bWay = false;

		public MainFrm()
		{
			InitializeComponent();
			//相簿实例化
			xdb = new XMLDB();
			DI = xdb.XMLDeserialize(@"\Program Files\FilePath\PicFile.xml");
			pdb = new PhotoDB();
			// The back buffer is sized from the form's size at construction.
			pdb.CreateBackBuffer(Width, Height);
			bitmap = pdb.bitmap;
			graphics = pdb.graphics;

			//图片赋值
			foreach(DataInfo o in DI)
			{
				o.bmp = pdb.GetImage(o.bmpPath);
			}
		}

		/// <summary>
		/// 绘制DrawDataInfo
		/// </summary>
		private void MainFrm_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Rectangle srcRc = new Rectangle(0, 0, 128, 128);//缩略图
			Font font = new Font("宋体", 16, FontStyle.Bold);//字体大小
			StringFormat m_sf = new StringFormat();
			m_sf.Alignment = StringAlignment.Center;//当前显示的图片类型
			m_sf.LineAlignment = StringAlignment.Center;

			graphics.FillRectangle(Brushes.White, 0, 0, Width, Height);

			strInfo = DI[GetIndex(PhotoDB.IndexType.Current)].Text;

			//绘制图片标题
			graphics.DrawString(strInfo, font,Brushes.DarkGreen, new RectangleF(0,10,320,20), m_sf);
			font.Dispose();
			m_sf.Dispose();

			//绘制当前图片，当前图片的阴影大小
			if(!bSelectDown) graphics.FillRectangle(Brushes.Black, new Rectangle(93,53,128,128));
			graphics.DrawImage(DI[GetIndex(PhotoDB.IndexType.Current)].bmp, 90, 50);

			//绘制左图
			graphics.FillRectangle(Brushes.Black, new Rectangle(-7,77,90,80));
			// Side covers draw only the top-left 128 by 128 pixels of the cover, scaled into a 90
			// by 80 box partly off the left edge.
			graphics.DrawImage(DI[GetIndex(PhotoDB.IndexType.Front)].bmp,new Rectangle(-10,74,90,80), srcRc, GraphicsUnit.Pixel);

			//绘制右图
			graphics.FillRectangle(Brushes.Black, new Rectangle(232,77,95,80));			
			graphics.DrawImage(DI[GetIndex(PhotoDB.IndexType.Next)].bmp, new Rectangle(228,74,95,80), srcRc, GraphicsUnit.Pixel);
			e.Graphics.DrawImage(bitmap, 0, 0);
		}

		//当前图片显示
		private int GetIndex(PhotoDB.IndexType Flag)
		{
			int Index = 0;
			switch(Flag)
			{
				case PhotoDB.IndexType.Before:
					Index = intCurrentIndex - 2;
					// Wraps two steps back: with 5 albums and index 0, -2 becomes 5 - 2 = 3.
					if(Index < 0)Index = DI.Length - System.Math.Abs(Index);
					break;
				case PhotoDB.IndexType.Front:
					Index = intCurrentIndex - 1;
					// Before the first album comes the last: index 0 of 5 gives 4.
					if(Index < 0)Index = DI.Length - 1;
					break;
				case PhotoDB.IndexType.Current:
					Index = intCurrentIndex;
					break;
				case PhotoDB.IndexType.Next:
					Index = intCurrentIndex + 1;
					if(Index > DI.Length - 1)Index = 0;
					break;
				case PhotoDB.IndexType.Back:
					Index = intCurrentIndex + 2;
					// Wraps two steps forward: with 5 albums and index 4, 6 becomes 1.
					if(Index > DI.Length - 1)Index -= DI.Length;
					break;				
			}
			return Index;
		}

		/// <summary>
		/// 鼠标弹起：判断左右按钮
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MainForm_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(MouseFlag)
			{
				MouseFlag = false;

				fWidth = e.X - fStartX;
				// A positive distance means a drag to the right, which shows the previous album; a
				// drag to the left shows the next.
				bWay = fWidth>0;
				fWidth = System.Math.Abs(fWidth);

				if(fWidth>intMoveSpace)
				{
					// A swipe that began on the centre thumbnail is no tap: it disarms it.
					MouseClickFlag = false;
					bSelectDown = false;
					if(bWay)
					{
						MoveRight();			
					}
					else
					{
						MoveLeft();						
					}				
				}
				else
				{
					if(MouseClickFlag)
					{
						MouseClickFlag = false;
						bSelectDown = false;
						ShowInfoBar();
					}
				}
			}
		}

		//单击鼠标弹下：显示相簿详细窗口
		private void MainForm_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Only presses in the band holding the three covers start a drag.
			Rectangle srcRc = new Rectangle(0,50,320,128);
			if(srcRc.Contains(e.X, e.Y)) 
			{
				MouseFlag = true;
				fStartX = e.X;
			}

			// The centre cover lies inside that band, so a press on it arms both a drag and a tap.
			srcRc = new Rectangle(90, 50, 128, 128);
			if(srcRc.Contains(e.X, e.Y))
			{
				MouseClickFlag = true;
				bSelectDown = true;
				this.Invalidate();
			}
		}

		/// <summary>
		/// 显示详细信息
		/// </summary>
		private void ShowInfoBar()
		{
			int Index = GetIndex(PhotoDB.IndexType.Current);

			InfoFrm frm = new InfoFrm(pdb, DI, Index);
			frm.ShowDialog();
		}

		//右移
		private void MoveRight()
		{
			Thread.Sleep(10);
			intCurrentIndex = GetIndex(PhotoDB.IndexType.Front);
			this.Invalidate();
		}

		//左移
		private void MoveLeft()
		{
			Thread.Sleep(10);
			intCurrentIndex = GetIndex(PhotoDB.IndexType.Next);
			this.Invalidate();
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
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.SuspendLayout();
            // 
            // MainFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(318, 215);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "MainFrm";
            this.Text = "图片分类窗口";
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseUp);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MainFrm_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainForm_MouseDown);
            this.ResumeLayout(false);
		}
		#endregion
	}
}
