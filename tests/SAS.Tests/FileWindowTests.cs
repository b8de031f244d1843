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
    /// The file jobs of the window: the recent list, the select-template view and its previews.
    /// </summary>
    public class FileWindowTests : TempFolderTests
    {
        [Fact]
        public void FileSavedAndOpenedStandsOnceInTheRecentList()
        {
            // Saved through the save dialog in the template folder of the settings (Windows
            // separator), opened again through the open dialog
            SASAApplicationContext.AddRecentFile(Path.Combine(folder, "Templates\\Frame" + Constants.TEMPLATE_XML_FILE_EXTENSION));
            SASAApplicationContext.AddRecentFile(Path.Combine(folder, "Templates/Frame" + Constants.TEMPLATE_XML_FILE_EXTENSION));

            Assert.Single(SASAApplicationContext.RecentList.Where(r => r.FileName.EndsWith("Frame" + Constants.TEMPLATE_XML_FILE_EXTENSION)));
        }

        [Fact]
        public void RulersComeBackAfterTheSelectTemplateView()
        {
            AlbumForm form = NewWindow();
            Execute(form, "selectTemplateRibbonButton");
            // A refresh of the ribbon while the view is shown (e.g. after a dialog)
            typeof(AlbumForm).GetMethod("InitRibbonState", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
            // A double-click on the list while no template is selected opens none
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Field<Control>(Field<Control>(form, "templatePreviewControl"), "templateListView"), new object[] { System.EventArgs.Empty });
            Execute(form, "selectTemplateCloseButton");

            Assert.True(Field<Control>(form, "rulerHorz").Visible);
            Assert.True(Field<Control>(form, "rulerVert").Visible);
        }

        [Fact]
        public void TemplatePreviewKeepsThePageLines()
        {
            // A page at 100 % with a frame of 2 pixel lines, shrunk to the preview
            Bitmap page = new Bitmap(800, 1128);
            using (Graphics g = Graphics.FromImage(page))
            using (Pen pen = new Pen(Color.Black, 2))
            {
                g.Clear(Color.White);
                g.DrawRectangle(pen, 100, 100, 600, 280);
            }
            Bitmap preview = (Bitmap)typeof(TemplatePreviewControl).GetMethod("ResizePreviewImage", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(new TemplatePreviewControl(), new object[] { page });

            // The column through the frame's middle crosses its top and its bottom line
            int x = preview.Width / 2;
            int[] dark = Enumerable.Range(0, preview.Height).Where(y => preview.GetPixel(x, y).G < 230).ToArray();
            Assert.Contains(dark, y => y > 10 && y < 45);
            Assert.Contains(dark, y => y > 45 && y < 100);
        }
    }
}
