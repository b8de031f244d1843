/*
 * Checks that a sheet image with several stamps on a plain background is cut into one straightened
 * image per stamp, that these land on an album page at their own physical size whatever the page
 * zoom, and that a file that is no image is refused with a message box. Both tests drive a
 * ScanAndAnalyseForm directly and read its control's items. They rely on TempFolderTests to
 * redirect the program's kept files.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SAS;
using Xunit;

namespace SAS.Tests
{
    public class ScanTests : TempFolderTests
    {
        [Fact]
        public void SheetGivesItsStampsStraightenedAndTheyGoOnThePage()
        {
            // This local folder hides the base class's folder. It holds the sheet and, under
            // "images", the extracted stamps, and is removed at the end of the test.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string sheet = Path.Combine(folder, "sheet.png");
            // A 200 dpi sheet: two upright stamps and one turned by 6 degrees.
            using (Bitmap bmp = new Bitmap(1000, 800))
            {
                // The resolution is saved with the PNG, so the loaded sheet carries 200 dpi. The
                // second part of the test then drops it.
                bmp.SetResolution(200, 200);
                using (Graphics g = Graphics.FromImage(bmp))
                using (Brush brush = new SolidBrush(Color.FromArgb(60, 60, 60)))
                {
                    g.Clear(Color.White);
                    g.FillRectangle(brush, 100, 150, 200, 240);
                    g.FillRectangle(brush, 400, 150, 260, 180);
                    // The third stamp is 220 x 280 px, turned 6 degrees about (780, 480). Its
                    // upright bounding box reaches left to about 780 - (110·cos 6° + 140·sin 6°) ≈
                    // 656.
                    g.TranslateTransform(780, 480);
                    g.RotateTransform(6);
                    g.FillRectangle(brush, -110, -140, 220, 280);
                }
                bmp.Save(sheet, ImageFormat.Png);
            }

            using (ScanAndAnalyseForm form = new ScanAndAnalyseForm())
            {
                form.ProgramSettings.ImagePath = Path.Combine(folder, "images");
                form.Show();
                Assert.True(form.LoadFile(sheet));
                form.Analyse();

                // Sorting by left edge (100, 400, about 656) puts the items in the order of the
                // sizes array.
                ToolbarImage[] items = form.ScanAndAnalyseControl.Items.OrderBy(i => i.ScanItem.RectMinMax.X).ToArray();
                Assert.Equal(3, items.Length);
                int[][] sizes = { new[] { 200, 240 }, new[] { 260, 180 }, new[] { 220, 280 } };
                for (int i = 0; i < 3; i++)
                {
                    // Four pixels of slack allow for edge detection on each side.
                    Assert.InRange(items[i].ExtractedBmp.Width, sizes[i][0] - 4, sizes[i][0] + 4);
                    Assert.InRange(items[i].ExtractedBmp.Height, sizes[i][1] - 4, sizes[i][1] + 4);
                }
                Assert.Equal(0, items[0].ScanItem.Angle);
                // Only the size of the angle is checked, not its sign.
                Assert.InRange(Math.Abs(items[2].ScanItem.Angle), 5.5f, 6.5f);

                // At half zoom the pictures still have the stamps' own size.
                Album album = new Album();
                Page page = album.AddPage(true, false);
                // The zoom is set after the page is made and before the pictures are added, so the
                // sizes must not follow it.
                album.PageScale = 0.5f;
                form.AddToPage(page, false);
                float[] widths = page.RectObjList.OfType<Picture>().Select(p => p.WidthMM).OrderBy(w => w).ToArray();
                // Each expected width comes from the extracted bitmap's own pixels and resolution.
                float[] stampWidths = items.Select(i => Util.PixelToMM(i.ExtractedBmp.Width, i.ExtractedBmp.HorizontalResolution)).OrderBy(w => w).ToArray();
                Assert.Equal(3, widths.Length);
                for (int i = 0; i < 3; i++)
                {
                    Assert.InRange(widths[i], stampWidths[i] - 0.5f, stampWidths[i] + 0.5f);
                }
                // The extracted images are written to ImagePath and named after the sheet file.
                Assert.Equal(3, Directory.GetFiles(form.ProgramSettings.ImagePath, "sheet_*.png").Length);
                Assert.True(album.History.CanUndo);
            }
            // A scanned sheet without a resolution (a new Bitmap has none here).
            using (Bitmap saved = new Bitmap(sheet))
            using (Bitmap scanned = new Bitmap(saved.Width, saved.Height))
            using (ScanAndAnalyseForm form = new ScanAndAnalyseForm())
            {
                using (Graphics g = Graphics.FromImage(scanned))
                {
                    g.DrawImage(saved, 0, 0, saved.Width, saved.Height);
                }
                form.Show();
                // SetImage hands the bitmap over as a scanner would, without going through a file.
                form.SetImage(scanned);
                form.Analyse();
                Assert.Equal(3, form.ScanAndAnalyseControl.Items.Count);
            }
            Directory.Delete(folder, true);
        }

        [Fact]
        public void FileThatIsNoImageIsRefused()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "not an image");
            using (ScanAndAnalyseForm form = new ScanAndAnalyseForm())
            {
                string shown = null;
                // While LoadFile shows its modal message box, the box's message loop keeps this
                // timer ticking. Each tick records the caption of every other open form and closes
                // it.
                Timer timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != form).ToList().ForEach(f => { shown = f.Text; f.Close(); });
                timer.Start();
                bool loaded = form.LoadFile(file);
                timer.Stop();

                Assert.False(loaded);
                Assert.Equal(Constants.APPLICATION_NAME, shown);
                // A refused file leaves no scan image behind.
                Assert.Null(form.ScanAndAnalyseControl.ScanImage);
            }
            File.Delete(file);
        }
    }
}
