/*
 * xUnit tests for the NordaNor album forms, run against a small catalogue that is built on disk
 * afresh for each test. The main window's cover carousel is driven with synthetic mouse presses,
 * and its private index and GetIndex are reached through the reflection helpers in UI. The detail
 * and Add windows are driven through their toolbar buttons and named controls. UI.Dismissing
 * closes the modal windows and message boxes as they appear, and the tests assert which ones
 * showed.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NordaNor;
using Xunit;

namespace Tests
{
    public class NordaNorTests : IDisposable
    {
        // A catalogue the test makes in the app folder: album A holds three pictures, B and C none.
        readonly DeviceFolder app = new DeviceFolder("/Program Files/FilePath");

        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts from this catalogue,
        /// and Dispose puts the earlier folder back.
        /// </summary>
        public NordaNorTests()
        {
            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><ArrayOfDataInfo>";
            foreach (string album in new[] { "A", "B", "C" })
            {
                Directory.CreateDirectory(app.Path + "/" + album);
                new Bitmap(128, 128).Save(app.Path + "/" + album + "/cover.png", ImageFormat.Png);
                string[] names = album == "A" ? new[] { "p1", "p2", "p3" } : new string[0];
                foreach (string name in names)
                    new Bitmap(230, 180).Save(app.Path + "/A/small" + name + ".jpg", ImageFormat.Jpeg);
                // Picture and cover paths are written relative to the app folder with '\'
                // separators, the form in which the catalogue stores them.
                xml += "<DataInfo><Text>" + album + "</Text><Count>" + names.Length + "</Count><mlstTitle>"
                    + string.Concat(names.Select(n => "<string>" + n + "</string>")) + "</mlstTitle><mlstImagePath>"
                    + string.Concat(names.Select(n => "<string>\\A\\small" + n + ".jpg</string>"))
                    + "</mlstImagePath><bmpPath>\\" + album + "\\cover.png</bmpPath></DataInfo>";
            }
            File.WriteAllText(app.Path + "/PicFile.xml", xml + "</ArrayOfDataInfo>");
        }

        public void Dispose()
        {
            app.Dispose();
        }

        // The main window with the mouse reaching it through its handlers.
        class Main : MainFrm
        {
            /// <summary>
            /// Calls the protected handlers directly with y fixed at 100, so a press is a down at
            /// fromX followed by an up at toX with no moves between them.
            /// </summary>
            public void Press(int fromX, int toX)
            {
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, fromX, 100, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, toX, 100, 0));
            }
            /// <summary>
            /// Reads the private carousel index by reflection.
            /// </summary>
            public int Current { get { return UI.Field<int>(this, "intCurrentIndex"); } }
        }

        /// <summary>
        /// Looks the button up by its tooltip; Single throws unless exactly one toolbar and exactly
        /// one matching button exist.
        /// </summary>
        static ToolBarButton Button(InfoFrm frm, string toolTip)
        {
            return frm.Controls.OfType<ToolBar>().Single().Buttons.Cast<ToolBarButton>().Single(b => b.ToolTipText == toolTip);
        }

        static void Click(InfoFrm frm, string toolTip)
        {
            ToolBarButton button = Button(frm, toolTip);
            // Invoked on the button's parent toolbar, whose protected OnButtonClick raises
            // ButtonClick for the form's handler.
            UI.Call(button.Parent, "OnButtonClick", new ToolBarButtonClickEventArgs(button));
        }

        static bool[] PagingEnabled(InfoFrm frm)
        {
            // The order is first, previous, next, last, which the expected arrays below follow.
            return new[] { "最前", "前一个", "下一个", "最后" }.Select(t => Button(frm, t).Enabled).ToArray();
        }

        [Fact]
        public void DragOverTenPixelsMovesTheCarouselBothWaysWrappingAround()
        {
            Main main = new Main();
            Assert.All(main.DI, d => Assert.NotNull(d.bmp));
            // From the starting index 0, a 50-pixel drag to the right steps back one album and
            // wraps round to 2.
            main.Press(250, 300);
            Assert.Equal(2, main.Current);
            // Leftward drags step forward, 2 → 0 → 1.
            main.Press(300, 250);
            main.Press(300, 250);
            Assert.Equal(1, main.Current);
            // A 10-pixel drag is not a swipe and leaves the index at 1; 11 pixels (20 to 9) is
            // one, and the second such drag wraps 2 → 0.
            main.Press(10, 20);
            Assert.Equal(1, main.Current);
            main.Press(20, 9);
            Assert.Equal(2, main.Current);
            main.Press(20, 9);
            Assert.Equal(0, main.Current);
            main.Dispose();
        }

        [Fact]
        public void ShortPressOnTheCentreCoverOpensTheDetailOnThatAlbumAndElsewhereNothing()
        {
            Main main = new Main();
            // Moves to index 1, so the swipe below lands on album 2.
            main.Press(300, 250);
            // A 5-pixel press at x 30, away from the centre cover, opens nothing.
            Assert.Empty(UI.Dismissing(() => main.Press(30, 35)));
            // A swipe that begins on the centre cover arms no tap and leaves its shadow drawn.
            main.Press(150, 100);
            Assert.False(UI.Field<bool>(main, "bSelectDown"));
            Assert.Empty(UI.Dismissing(() => main.Press(30, 35)));

            // A 5-pixel press at x 150 counts as a tap on the centre cover, and the detail window
            // it opens modally is the only new form.
            InfoFrm info = (InfoFrm)UI.Dismissing(() => main.Press(150, 155)).Single();
            // Assert.Same checks that the detail holds the centre album's own DataInfo object,
            // index 2 after the swipe.
            Assert.Same(main.DI[2], info.diCurrentlyData);
            main.Dispose();
        }

        [Fact]
        public void GetIndexWrapsEveryOffsetAroundTheAlbums()
        {
            Main main = new Main();
            Func<PhotoDB.IndexType, int> index = t => (int)UI.Call(main, "GetIndex", t);
            // At index 0 the five types, in declaration order, give 1,2,0,1,2; at index 2 the same
            // list shifts to 0,1,2,0,1, so each type is a fixed offset from the current album,
            // wrapped over the three albums.
            Assert.Equal(new[] { 1, 2, 0, 1, 2 }, Enum.GetValues(typeof(PhotoDB.IndexType)).Cast<PhotoDB.IndexType>().Select(index));
            UI.SetField(main, "intCurrentIndex", 2);
            Assert.Equal(new[] { 0, 1, 2, 0, 1 }, Enum.GetValues(typeof(PhotoDB.IndexType)).Cast<PhotoDB.IndexType>().Select(index));
            main.Dispose();
        }

        [Fact]
        public void ToolbarPagesTheAlbumClampedAtBothEndsAndSetsTheButtons()
        {
            Main main = new Main();
            // Starts the album off its first page, so the next assert shows that opening the
            // detail resets it to 0.
            main.DI[0].Index = 2;
            InfoFrm info = new InfoFrm(new PhotoDB(), main.DI, 0);
            info.Show();
            DataInfo album = info.diCurrentlyData;
            Assert.Equal(0, album.Index);
            Assert.Equal(3, album.lstBmp.Count(b => b != null));
            // A second detail window on the same album, disposed at once, must leave three entries
            // in lstBmp rather than append more.
            new InfoFrm(new PhotoDB(), main.DI, 0).Dispose();
            Assert.Equal(3, album.lstBmp.Count);

            // Page 1 is a middle page, so all four paging buttons are enabled.
            Click(info, "下一个");
            Assert.Equal(1, album.Index);
            Assert.Equal(new[] { true, true, true, true }, PagingEnabled(info));
            // 最后 goes to the last page, 2; a further 下一个 stays there, and the two forward buttons
            // turn off.
            Click(info, "最后");
            Click(info, "下一个");
            Assert.Equal(2, album.Index);
            Assert.Equal(new[] { true, true, false, false }, PagingEnabled(info));
            Click(info, "前一个");
            Assert.Equal(1, album.Index);
            Assert.Equal(new[] { true, true, true, true }, PagingEnabled(info));
            // 最前 and then 前一个 stay on page 0 with the two backward buttons off.
            Click(info, "最前");
            Click(info, "前一个");
            Assert.Equal(0, album.Index);
            Assert.Equal(new[] { false, false, true, true }, PagingEnabled(info));

            // 关于 shows exactly one dialog, which is closed here; 返回 then closes and disposes the
            // detail window.
            Assert.Single(UI.Dismissing(() => Click(info, "关于")));
            Click(info, "返回");
            Assert.True(info.IsDisposed);
            main.Dispose();
        }

        [Fact]
        public void SubmittingAPictureWritesItsThumbnailAndAddsItToTheChosenAlbum()
        {
            Directory.CreateDirectory(app.Path + "/shots");
            new Bitmap(400, 300).Save(app.Path + "/shots/beach.jpg", ImageFormat.Jpeg);
            Main main = new Main();
            InfoFrm info = new InfoFrm(new PhotoDB(), main.DI, 0);
            info.Show();
            // 添加图片 opens the Add window modally; Dismissing closes it and hands it back so it can
            // be driven below.
            AddPhotoFrm add = (AddPhotoFrm)UI.Dismissing(() => Click(info, "添加图片")).Single();

            // As the Add window then runs on its own, with the dialog's path.
            add.Show();
            // With nothing filled in, Add shows one message and keeps its window open.
            Assert.Single(UI.Dismissing(() => UI.Find<Button>(add, "btnAdd").PerformClick()));
            Assert.False(add.IsDisposed);
            // Index 1 picks album B, which starts empty.
            UI.Find<ComboBox>(add, "cBoxText").SelectedIndex = 1;
            UI.Find<TextBox>(add, "txtphotoPath").Text = app.Path + "/shots/beach.jpg";
            UI.Find<TextBox>(add, "txtTitle").Text = "海滩";
            // Collects every form that the submit opens; the last of them is checked below.
            var shown = UI.Dismissing(() => UI.Find<Button>(add, "btnAdd").PerformClick());

            // The thumbnail is written beside the source with the "small" prefix, at 230×180 from
            // the 400×300 original.
            using (Image thumb = Image.FromFile(app.Path + "/shots/smallbeach.jpg"))
                Assert.Equal(new Size(230, 180), thumb.Size);
            Assert.IsType<MainFrm>(shown.Last());
            // The new main window holds album B with one picture, whose thumbnail path is relative
            // to the app folder with '\' separators.
            DataInfo b = ((MainFrm)shown.Last()).DI[1];
            Assert.Equal(1, b.Count);
            Assert.Equal(new[] { "\\shots\\smallbeach.jpg" }, b.mlstImagePath);
            Assert.Equal(new[] { "海滩" }, b.mlstTitle);
            // Album A keeps three pictures, both in the old window's data and in the catalogue
            // read back from disk.
            Assert.Equal(3, main.DI[0].Count);
            Assert.Equal(3, new XMLDB().XMLDeserialize(app.Path + "/PicFile.xml")[0].Count);
            main.Dispose();
        }

        [Fact]
        public void MissingCatalogueIsReportedAndGivesNull()
        {
            // Starts non-null, so the assert shows that the call itself returned null.
            DataInfo[] loaded = new DataInfo[0];
            Assert.Single(UI.Dismissing(() => loaded = new XMLDB().XMLDeserialize(app.Path + "/none.xml")));
            Assert.Null(loaded);
        }
    }
}
