using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using SAS;
using Xunit;

namespace SAS.Tests
{
    public class PageObjectTests : TempFolderTests
    {
        [Fact]
        public void FieldAndBorderKeepTheirKindThroughSaveAndLoad()
        {
            Album album = new Album();
            Page page = album.AddPage(true, false);
            Field field = new Field(album.DefaultTextSettings, FieldTypeEnum.Subject, 0, 0, 1f);
            page.AddRectObj(field);
            field.TextString = "Birds";
            Border border = new Border(album.DefaultBorderSettings, 0, 0, 1f);
            page.AddRectObj(border);
            border.TopMM = 30; border.WidthMM = 100; border.HeightMM = 50;
            border.CornerId = 11; border.CornerSize = 7.5f;

            string fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".albx");
            using (Stream stream = File.Create(fileName))
            {
                new XmlSerializer(typeof(Album)).Serialize(stream, album);
            }
            Page read = Album.FromFile(fileName, true).PageList.Single();
            File.Delete(fileName);

            Field readField = read.RectObjList.OfType<Field>().Single();
            Border readBorder = read.RectObjList.OfType<Border>().Single();
            Assert.Equal(FieldTypeEnum.Subject, readField.FieldType);
            Assert.Equal("Birds", readField.TextString.TrimEnd('\n'));
            Assert.Equal(new[] { 11f, 7.5f, 30f, 100f }, new[] { readBorder.CornerId, readBorder.CornerSize, readBorder.TopMM, readBorder.WidthMM });
            // The read field still follows its album property.
            read.UpdateFields(FieldTypeEnum.Subject, "Flowers");
            Assert.Equal("Flowers", readField.TextString.TrimEnd('\n'));
        }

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

        [Fact]
        public void PageNumbersLieTwoMillimetresInsideTheMargins()
        {
            Page page = new Album().AddPage(true, false);
            PageNumber top = page.AddPageNumber(PageNumberLocationEnum.TopLeft, false);
            PageNumber bottom = page.AddPageNumber(PageNumberLocationEnum.BottomCenter, false);

            Assert.Equal(2, top.TopMM, 1);
            Assert.Equal(page.PageHeightCorrectedForLandscape - page.PageSettings.MarginTop - page.PageSettings.MarginBottom - 2, bottom.BottomMM, 1);
        }
    }
}
