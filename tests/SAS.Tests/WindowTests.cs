/*
 * Tests for the album window built the way Main builds it, via SASAApplicationContext and
 * Program.HandleArgs. Each test opens windows with the inherited NewWindow helper, acts as Main or
 * a user would, and checks the album, the context's form list or the page's controls. AddStamp and
 * Describe let a test place a stamp at a known spot and compare a whole album as one string.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SAS;
using Xunit;

namespace SAS.Tests
{
    /// <summary>
    /// The album window as Main builds it: through SASAApplicationContext and Program.HandleArgs.
    /// </summary>
    public class WindowTests : TempFolderTests
    {
        /// <summary>
        /// Places a 25 by 20 mm stamp, top at 30 mm and left edge at the given millimetres, on the
        /// given page.
        /// </summary>
        static StampRect AddStamp(AlbumForm form, Page page, float left)
        {
            StampRect stamp = new StampRect(form.Album.DefaultStampRectSettings, 0, 0, 1f);
            page.AddRectObj(stamp);
            stamp.LeftMM = left;
            stamp.TopMM = 30;
            stamp.WidthMM = 25;
            stamp.HeightMM = 20;
            return stamp;
        }

        static string Describe(Album album)
        {
            // Pages are joined by ";" and objects on a page by ",", so one page holding one stamp
            // at left 40 and width 25 gives "StampRect 40.0 25.0".
            return string.Join(";", album.PageList.Select(p => string.Join(",", p.RectObjList.Select(r => string.Format("{0} {1:0.0} {2:0.0}", r.GetType().Name, r.LeftMM, r.WidthMM)))));
        }

        [Fact]
        public void NewAlbumWindowHasOnePage()
        {
            AlbumForm form = NewWindow();

            Assert.Single(form.Album.PageList);
            Assert.Same(form.Album.PageList[0], form.CurrentPage);
            Assert.False(form.Album.History.HasChanges);
        }

        [Fact]
        public void FileNamedOnTheCommandLineOpensInTheNewWindow()
        {
            AlbumForm saved = NewWindow();
            AddStamp(saved, saved.CurrentPage, 40);
            string file = Path.Combine(folder, "start" + Constants.ALBUM_XML_FILE_EXTENSION);
            saved.SaveToFile(saved.Album, file, false);
            saved.Close();

            // As Main: a new window, then the arguments
            AlbumForm form = NewWindow();
            // The count is taken before HandleArgs, so the next assertions show the file opened in
            // the window just made rather than in a new one.
            int windows = SASAApplicationContext.Instance.Forms.Count;
            // HandleArgs is static and non-public, so it is reached by reflection with a null
            // target.
            typeof(AlbumForm).Assembly.GetType("SAS.Program").GetMethod("HandleArgs", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { new string[] { file } });

            Assert.Equal(windows, SASAApplicationContext.Instance.Forms.Count);
            Assert.Equal(file, form.Album.Filename);
            Assert.Equal("StampRect 40.0 25.0", Describe(form.Album));
        }

        [Fact]
        public void ClosingTheLastWindowEndsTheProgram()
        {
            bool ended = false;
            EventHandler onExit = (s, e) => ended = true;
            SASAApplicationContext.Instance.ThreadExit += onExit;
            try
            {
                // Closes windows left open by other tests, so that first and second are the only
                // forms in the list.
                foreach (AlbumForm open in SASAApplicationContext.Instance.Forms)
                {
                    open.Close();
                }
                AlbumForm first = NewWindow();
                AlbumForm second = NewWindow();
                Assert.Equal(new[] { first, second }, SASAApplicationContext.Instance.Forms);

                first.Close();
                // With second still open, closing first must not raise ThreadExit.
                Assert.False(ended);
                second.Close();
                Assert.True(ended);
                Assert.Empty(SASAApplicationContext.Instance.Forms);
            }
            finally
            {
                // The context is one shared instance, so the handler is removed even when an
                // assertion fails.
                SASAApplicationContext.Instance.ThreadExit -= onExit;
            }
        }

        [Fact]
        public void ClickOnTheRulerAddsASnapLineWhereThePageMeasuresIt()
        {
            AlbumForm form = NewWindow();
            Control ruler = Field<Control>(form, "rulerHorz");
            Control drawPanel = Field<Control>(form.CurrentPage, "drawPanel");
            // Moves the panel's left edge into ruler coordinates and adds 100 pixels, so the click
            // lands 100 px into the drawing area.
            int x = drawPanel.PointToScreen(Point.Empty).X - ruler.PointToScreen(Point.Empty).X + 100;

            // OnMouseUp is protected, so a left-button release at y 5 is raised on the ruler by
            // reflection.
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(ruler, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, 5, 0) });

            SnapLine line = form.CurrentPage.Controls.OfType<SnapLine>().Single();
            // The expected position is those 100 pixels converted with the window's DPI and the
            // page scale, checked to one decimal place.
            Assert.Equal(Util.PixelToMM(100, form.DPI, form.CurrentPage.PageScale), line.PositionMM, 1);
        }
    }
}
