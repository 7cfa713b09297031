/*
 * Tests of SignatureControl that draw strokes by calling its protected mouse handlers and read the
 * result from its private _bitmap or from a saved file.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    public class SignatureControlTests
    {
        // The control as a host form holds it, with the mouse reaching it through its handlers.
        class Pad : SignatureControl.SignatureControl
        {
            public void Down(int x, int y) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
            public void Drag(int x, int y) { OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x, y, 0)); }
            public void Up(int x, int y) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
            /// <summary>
            /// UI.Field walks up from Pad to the base class to find the private _bitmap field.
            /// </summary>
            public Color Pixel(int x, int y) { return UI.Field<Bitmap>(this, "_bitmap").GetPixel(x, y); }
        }

        /// <summary>
        /// Puts a 100×60 pad on a shown host form, then sets a red pen of width 3; each test closes
        /// the host form when done.
        /// </summary>
        static Pad Hosted()
        {
            Form host = new Form();
            Pad pad = new Pad();
            pad.Size = new Size(100, 60);
            host.Controls.Add(pad);
            host.Show();
            pad.signColor = Color.Red;
            pad.signWidth = 3;
            return pad;
        }

        [Fact]
        public void StrokeDrawsInSignColorOnlyWhileTheButtonIsDown()
        {
            Pad pad = Hosted();
            pad.Down(10, 10);
            pad.Drag(50, 10);
            pad.Drag(50, 40);
            pad.Up(50, 40);
            // A move after the button is up must draw nothing, which the white pixel at (70,45)
            // checks.
            pad.Drag(90, 50);

            // (30,10) lies on the segment (10,10)–(50,10) and (50,25) on (50,10)–(50,40); (30,30)
            // is on neither, so it stays white.
            Assert.Equal(Color.Red.ToArgb(), pad.Pixel(30, 10).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), pad.Pixel(50, 25).ToArgb());
            Assert.Equal(Color.White.ToArgb(), pad.Pixel(70, 45).ToArgb());
            Assert.Equal(Color.White.ToArgb(), pad.Pixel(30, 30).ToArgb());
            pad.FindForm().Close();
        }

        [Fact]
        public void ClearWipesTheSignatureToWhite()
        {
            Pad pad = Hosted();
            pad.Down(10, 10);
            pad.Drag(50, 10);
            // Clear comes after a stroke, so a pixel on that stroke shows whether the wipe reached
            // it.
            pad.Clear();

            Assert.Equal(Color.White.ToArgb(), pad.Pixel(30, 10).ToArgb());
            pad.FindForm().Close();
        }

        [Fact]
        public void SaveWritesTheControlsImageInTheGivenFormatAndNothingForAnEmptyPath()
        {
            Pad pad = Hosted();
            pad.Down(10, 10);
            pad.Drag(50, 10);
            string path = Path.GetTempFileName();
            pad.Save(path, ImageFormat.Bmp);
            // An empty path must neither throw nor write a file; only the temp file is read back.
            pad.Save("", ImageFormat.Bmp);
            pad.FindForm().Close();

            using (Bitmap saved = new Bitmap(path))
            {
                Assert.Equal(ImageFormat.Bmp.Guid, saved.RawFormat.Guid);
                // The saved image keeps the control's 100×60 size and the stroke's red pixel.
                Assert.Equal(new Size(100, 60), saved.Size);
                Assert.Equal(Color.Red.ToArgb(), saved.GetPixel(30, 10).ToArgb());
            }
            File.Delete(path);
        }
    }
}
