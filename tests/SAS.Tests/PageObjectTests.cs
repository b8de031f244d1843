using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using SAS;
using Xunit;

namespace SAS.Tests
{
    public class PageObjectTests : TempFolderTests
    {
        [Fact]
        public void PolylineIsDrawnByClicksOnItselfAndClosesOnItsFirstPoint()
        {
            Page page = new Album().AddPage(true, false);
            page.SnapToGrid = false;
            page.DrawAction = Page.DrawActionEnum.daStampPolyline;
            BindingFlags inner = BindingFlags.NonPublic | BindingFlags.Instance;
            Panel drawPanel = (Panel)typeof(Page).GetField("drawPanel", inner).GetValue(page);
            Action<Control, Point> press = (control, p) =>
            {
                foreach (string onEvent in new[] { "OnMouseDown", "OnMouseUp" })
                {
                    typeof(Control).GetMethod(onEvent, inner).Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0) });
                }
            };

            // The first press on the page starts the shape; the next ones land on the shape itself,
            // which lies under the mouse while it is drawn; the last release leaves it selected.
            press(drawPanel, new Point(100, 100));
            StampPolyline polyline = page.RectObjList.OfType<StampPolyline>().Single();
            // (a shape that lost its points would be refused as too small, in a message box)
            Assert.Empty(Answering(DialogResult.OK, delegate
            {
                foreach (Point p in new[] { new Point(200, 110), new Point(180, 200), new Point(101, 101) })
                {
                    polyline.UpdateEndPoint(p);
                    press(polyline, polyline.PointToClient(drawPanel.PointToScreen(p)));
                }
            }));

            Assert.True(polyline.IsClosed);
            Assert.Equal(Page.DrawActionEnum.daSelect, page.DrawAction);
            Assert.True(polyline.IsSelected);
        }

        // A press with the drawing tool on a stamp of the page; the check sees the page and its drawing area.
        static void PressOnAStamp(Page.DrawActionEnum drawAction, Action<Page, Panel> check)
        {
            Page page = new Album().AddPage(true, false);
            StampRect below = new StampRect(page.DefaultStampRectSettings, 0, 0, 1f);
            page.AddRectObj(below);
            below.WidthMM = 60; below.HeightMM = 60;
            using (Form form = new Form() { Size = new Size(900, 900) })
            {
                form.Controls.Add(page);
                form.Show();
                Application.DoEvents();
                page.DrawAction = drawAction;
                Panel drawPanel = (Panel)typeof(Page).GetField("drawPanel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(below, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 60, 60, 0) });
                check(page, drawPanel);
                drawPanel.Capture = false;
            }
        }

        [Fact]
        public void AStampDrawnFromAPressOnAnotherGetsTheMouseForTheDrawingArea()
        {
            PressOnAStamp(Page.DrawActionEnum.daStampRect, (page, drawPanel) =>
            {
                // the moves and the release go to the drawing area, which draws the new stamp
                Assert.True(drawPanel.Capture);
                Assert.Equal(2, page.RectObjList.OfType<StampRect>().Count());
            });
        }

        [Fact]
        public void ATextWrittenFromAPressOnAStampKeepsTheMouseInTheDrawingArea()
        {
            PressOnAStamp(Page.DrawActionEnum.daText, (page, drawPanel) =>
            {
                // the stamp pressed would take the moves and drag the new text away, emptied
                Assert.True(page.RectObjList.OfType<Text>().Single().IsEditing);
                Assert.True(drawPanel.Capture);
            });
        }

        [Fact]
        public void PageNumbersLieTwoMillimetresInsideTheMargins()
        {
            Page page = new Album().AddPage(true, false);
            PageNumber top = page.AddPageNumber(PageNumberLocationEnum.TopLeft, false);
            PageNumber bottom = page.AddPageNumber(PageNumberLocationEnum.BottomCenter, false);

            Assert.Equal(2, top.TopMM, 1);
            Assert.Equal(page.PageHeightCorrectedForLandscape - page.PageSettings.MarginTop - page.PageSettings.MarginBottom - 2, bottom.BottomMM, 1);
        }

        [Fact]
        public void ATenthPageNumberIsPaintedAtActualSize()
        {
            Album album = new Album();
            album.DefaultAlbumSettings.PageNumberLocation = PageNumberLocationEnum.BottomCenter;
            while (album.PageList.Count < 10)
            {
                album.AddPage(new Page(album.DefaultAlbumSettings), album.PageList.LastOrDefault());
            }
            PageNumber number = album.PageList[9].RectObjList.OfType<PageNumber>().Single();

            // Painting a text about 20 px wide scrolled the box painted from for ever under Mono.
            using (Bitmap bitmap = new Bitmap(number.Width, number.Height))
            {
                number.DrawToBitmap(bitmap, new Rectangle(0, 0, number.Width, number.Height));
                Assert.Equal("10", number.Rtb.Text);
                Assert.Contains(Enumerable.Range(0, number.Width * number.Height), i => bitmap.GetPixel(i % number.Width, i / number.Width).GetBrightness() < 0.5f);
            }
        }

        [Fact]
        public void AnObjectBroughtToFrontShowsTheObjectBehindItInItsArea()
        {
            Album album = new Album();
            Page page = album.AddPage(true, false);
            StampRect first = new StampRect(album.DefaultStampRectSettings, 0, 0, 1f);
            StampRect second = new StampRect(album.DefaultStampRectSettings, 0, 0, 1f);
            page.AddRectObj(first);
            page.AddRectObj(second);
            foreach (StampRect s in new[] { first, second })
            {
                s.LeftMM = 10; s.TopMM = 10; s.WidthMM = 40; s.HeightMM = 30;
            }
            second.BackColorRectObj = Color.Red;
            first.BackColorRectObj = Color.Transparent;
            first.IsSelected = true;
            page.BringRectObjsToFront();

            // The page keeps its objects from the back to the front; the transparent stamp in
            // front shows the red one behind it (under Mono it paints what lies beneath itself).
            using (Bitmap bitmap = new Bitmap(first.Width, first.Height))
            {
                first.DrawToBitmap(bitmap, new Rectangle(0, 0, first.Width, first.Height));
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(first.Width / 2, first.Height / 2).ToArgb());
            }
        }

        [Fact]
        public void ATextShowsTheStampBehindItInItsArea()
        {
            Album album = new Album();
            Page page = album.AddPage(true, false);
            StampRect stamp = new StampRect(album.DefaultStampRectSettings, 0, 0, 1f);
            page.AddRectObj(stamp);
            stamp.WidthMM = 40; stamp.HeightMM = 30;
            stamp.BackColorRectObj = Color.Red;
            Text text = new Text(album.DefaultTextSettings, 20, 20, 1f, null);
            page.AddRectObj(text);
            text.SetTextString("Scott 123");

            using (Bitmap bitmap = new Bitmap(text.Width, text.Height))
            {
                text.DrawToBitmap(bitmap, new Rectangle(0, 0, text.Width, text.Height));
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(1, 1).ToArgb());
            }
        }

        [Fact]
        public void AFieldDroppedOnThePageIsEmptiedWhenItsPropertyIsCleared()
        {
            // Mono's box could loop forever: the field is emptied on a thread of its own, waited for.
            string emptied = null;
            Thread thread = new Thread(() =>
            {
                Album album = new Album();
                Page page = album.AddPage(true, false);
                Field field = new Field(album.DefaultTextSettings, FieldTypeEnum.Author, 0, 0, 1f);
                field.TextString = "A. Writer";
                // the page's drag data, dropped on the page
                IDataObject data = (IDataObject)typeof(Page).GetMethod("RectObjListToDataObject", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { new List<RectObj> { field } });
                Field dropped = (Field)GraphicsUtil.HandleDataObject(data, 1f, string.Empty).RectObjList.Single();
                page.AddRectObj(dropped);
                page.UpdateFields(FieldTypeEnum.Author, string.Empty);
                emptied = dropped.TextString;
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(30)));
            Assert.Equal(string.Empty, emptied);
        }

        [Fact]
        public void AStampThatHidesBordersOnOverlapCutsTheBorderBehindItWithItsMarginOnScreenAndInPrint()
        {
            Album album = new Album();
            Page page = album.AddPage(true, false);
            Border border = new Border(album.DefaultBorderSettings, 0, 0, 1f);
            StampRect stamp = new StampRect(album.DefaultStampRectSettings, 0, 0, 1f);
            page.AddRectObj(border);
            page.AddRectObj(stamp);
            border.WidthMM = 40; border.HeightMM = 40;
            stamp.LeftMM = 35; stamp.TopMM = 10; stamp.WidthMM = 20; stamp.HeightMM = 20;
            stamp.HideBorderOnOverlap = true;
            stamp.BorderOverlapMargin = 5;
            page.CheckGaps();

            // The border's right line is drawn well above the stamp and left out 5 mm beside it.
            using (Bitmap bitmap = new Bitmap(border.Width, border.Height))
            {
                border.DrawToBitmap(bitmap, new Rectangle(0, 0, border.Width, border.Height));
                int x = Enumerable.Range(0, border.Width).Last(i => bitmap.GetPixel(i, border.Height / 16).ToArgb() == Color.Black.ToArgb());
                Assert.NotEqual(Color.Black.ToArgb(), bitmap.GetPixel(x, border.Height * 9 / 40).ToArgb());
            }
            // Printed likewise, and the stamp keeps its own left line inside the border.
            using (Bitmap sheet = new Bitmap(300, 300))
            using (Graphics g = Graphics.FromImage(sheet))
            {
                page.CheckGaps(g, 96, 1);
                page.RectObjList.ForEach(ro => ro.Print(g, 96, 1, Point.Empty, Point.Empty));
                int left = Util.MMToPixel(35, 96, 1), middle = Util.MMToPixel(20, 96, 1);
                Assert.Contains(Enumerable.Range(left - 1, 3), i => sheet.GetPixel(i, middle).ToArgb() == Color.Black.ToArgb());
            }
        }

        [DllImport("gdiplus")]
        private static extern int GdipGetPostScriptGraphicsContext(string fileName, int width, int height, double dpiX, double dpiY, out IntPtr graphics);

        // Prints the page with the watermark as the print job does, on an A4 sheet (595 x 842 points);
        // gives the PostScript file.
        string PrintOnAPrinter(Page page, string watermark)
        {
            // Mono prints on a PostScript page of libgdiplus: an infinite clip, no visible bounds.
            string fileName = Path.Combine(folder, "page.ps");
            IntPtr printer;
            GdipGetPostScriptGraphicsContext(fileName, 595, 842, 300, 300, out printer);
            using (Graphics g = Graphics.FromHdc(printer))
            {
                g.PageUnit = GraphicsUnit.Display;
                page.Print(new PrintPageEventArgs(g, Rectangle.Empty, Rectangle.Empty, new PageSettings()), 100, 1, Point.Empty, watermark);
            }
            return fileName;
        }

        [Fact]
        public void AnEvaluationCopyPrintsTheEvaluationTextCentredDownThePrintersSheet()
        {
            // The album's paper is the default printer's, or Letter where there is none: A4 here, as the sheet.
            Album album = new Album();
            album.DefaultAlbumSettings.PageWidth = 210;
            album.DefaultAlbumSettings.PageHeight = 297;
            // The sheet's inked box (left, bottom, right, top in points) holds the three copies.
            int[] inked = File.ReadAllLines(PrintOnAPrinter(album.AddPage(true, false), "Evaluation version"))
                .First(l => l.StartsWith("%%PageBoundingBox:")).Split(' ').Skip(1).Select(int.Parse).ToArray();
            // As far from the left edge as from the right one, the last copy within 10 mm of the bottom.
            Assert.InRange(inked[0] + inked[2], 591, 599);
            Assert.InRange(inked[1], 0, 28);
        }

        [Fact]
        public void PrintingAndThePreviewPutALandscapeLetterAlbumOnALandscapeLetterSheet()
        {
            // Printing needs an installed printer: .ci/run adds the PDF printer of the README.
            AlbumForm form = NewWindow();
            form.Album.SetDefaultAlbumSettings(new AlbumSettings(form.Album.DefaultAlbumSettings) { RawKind = 0, PageWidth = 215.9f, PageHeight = 279.4f, Landscape = true });
            PrinterSettings printer = Field<PrintDialog>(form, "printDialog1").PrinterSettings;
            printer.PrintToFile = true;
            printer.PrintFileName = Path.Combine(folder, "album.ps");

            typeof(AlbumForm).GetMethod("Print", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { false });
            // and the print preview's document, on the preview's controller
            PrintDocument preview = (PrintDocument)typeof(AlbumForm).GetMethod("CreatePrintDocument", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
            PreviewPrintController controller = new PreviewPrintController();
            preview.PrintController = controller;
            preview.Print();

            // 11 x 8.5 inches
            Assert.Contains("%%DocumentMedia: 279x216mm 792 612 ", File.ReadAllText(printer.PrintFileName));
            Assert.Equal(new Size(1100, 850), controller.GetPreviewPageInfo().Single().PhysicalSize);
            Close(form);
        }

        [Fact]
        public void ATextPrintsItsLinesAtTheSizeTheyShow()
        {
            Album album = new Album();
            Page page = album.AddPage(true, false);
            Text text = new Text(album.DefaultTextSettings, 0, 0, 1f, null);
            page.AddRectObj(text);
            text.TextString = "Evaluation print test\nSecond line\nThird line";
            text.LeftMM = 20; text.TopMM = 20;

            // The inked box (left, bottom, right, top in points from the sheet's bottom left) fills
            // the text's box, from its start to its last line.
            int[] inked = File.ReadAllLines(PrintOnAPrinter(page, string.Empty))
                .First(l => l.StartsWith("%%PageBoundingBox:")).Split(' ').Skip(1).Select(int.Parse).ToArray();
            Func<float, float> points = mm => mm * 72 / 25.4f;
            // (the box is rounded outwards to whole points)
            Assert.InRange(inked[0], points(text.LeftMM) - 1, points(text.LeftMM) + 3);
            Assert.InRange(inked[2], points(text.LeftMM + text.WidthMM * 0.8f), points(text.LeftMM + text.WidthMM) + 1);
            Assert.InRange(inked[3], 842 - points(text.TopMM) - 4, 842 - points(text.TopMM) + 1);
            Assert.InRange(inked[1], 842 - points(text.TopMM + text.HeightMM) - 1, 842 - points(text.TopMM + text.HeightMM * 0.7f));
        }

        [Fact]
        public void APagePrintsItsBorderAndTheTextUnderItOnAPrinter()
        {
            Album album = new Album();
            Page page = album.AddPage(true, false);
            Text text = new Text(album.DefaultTextSettings, 0, 0, 1f, null);
            page.AddRectObj(text);
            text.TextString = "Birds";
            text.LeftMM = 2; text.TopMM = 20;
            Border border = new Border(album.DefaultBorderSettings, 0, 0, 1f);
            page.AddRectObj(border);
            border.LeftMM = 5; border.TopMM = 5; border.WidthMM = 100; border.HeightMM = 50;
            border.HideBorderOnOverlap = true;
            border.BorderOverlapMargin = 5;

            string fileName = PrintOnAPrinter(page, string.Empty);
            // The border's lines are on the page, and the letters of the text inside the border
            // but none in the gap outside it (the page is read at 1 pixel a 0.254 mm).
            Assert.Contains(" re S", File.ReadAllText(fileName));
            string png = Path.Combine(folder, "page.png");
            System.Diagnostics.Process.Start("gs", "-q -dNOPAUSE -dBATCH -sDEVICE=png16m -r100 -sOutputFile=" + png + " " + fileName).WaitForExit();
            using (Bitmap printed = new Bitmap(png))
            {
                Func<int, int, int> darkPixels = (left, right) => Enumerable.Range(left, right - left)
                    .Sum(x => Enumerable.Range(79, 20).Count(y => printed.GetPixel(x, y).GetBrightness() < 0.5f));
                Assert.True(darkPixels(24, 60) > 20);
                Assert.Equal(0, darkPixels(0, 18));
            }
        }
    }
}
