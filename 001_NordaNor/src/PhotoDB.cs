using System.IO;
using System.Drawing;

namespace NordaNor
{
	public class PhotoDB
	{
		/// <summary>
		/// Offsets around the current album in the carousel: two before, one before, current, one
		/// after, two after.
		/// </summary>
		public enum IndexType : int
		{
			Before = 0,
			Front = 1,
			Current = 2,
			Next = 3,
			Back = 4
		}

        public enum MoveType
        {
            MoveFrist = 0,
            MoveUp = 1,
            MoveDown = 2,
            MoveLast = 3
        }

		public Bitmap bitmap;
		public Graphics graphics;


		//获取图片
		public Image GetImage(string strFile)
		{
			// An empty path means no image; a missing file also yields null rather than throwing.
			if(strFile.Length == 0)return null;
			else
			{
				// Catalogue paths are relative and start with a backslash, e.g. "\a\b.jpg" becomes
				// "\Program Files\FilePath\a\b.jpg", with each backslash read as the folder separator.
				string strFileName = (@"\Program Files\FilePath"+strFile).Replace('\\', Path.DirectorySeparatorChar);

				if(File.Exists(strFileName))
				{
					return new Bitmap(strFileName);
				}
				else
				return null;
			}
		}


		//绘制界面
		public void CreateBackBuffer(int width, int height)
		{
			// Back buffer sized to the window at creation; the main form draws into it and blits
			// it in one call.
			bitmap = new Bitmap(width, height);
			graphics = Graphics.FromImage(bitmap);
		}
	}
}
