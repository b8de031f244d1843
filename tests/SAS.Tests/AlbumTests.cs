/*
 * Exercises the album model and its window end to end. Albums, templates and page setups are
 * saved, either through XmlSerializer or through the window, then read back, and the tests compare
 * what the pages show. Other tests check undo and redo of moves, page deletion and template edits.
 * The last region builds an old binary album byte by byte, in the struct layout LegacyUtil reads,
 * and checks that the reader turns its pixel measures back into millimetres. Files made by
 * TempFile are deleted by the test that made them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using SAS;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace SAS.Tests
{
    public class AlbumTests : TempFolderTests
    {
        static string TempFile(string extension)
        {
            // A GUID in "N" form (32 hex digits, no dashes) gives each test its own file name, so
            // tests running in the same temp folder do not share files.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
        }

        static void Save(Album album, string fileName)
        {
            using (Stream stream = File.Create(fileName))
            {
                // The serializer is built for the runtime type, so a Template passed here is
                // serialized as a Template and not only as an Album.
                new XmlSerializer(album.GetType()).Serialize(stream, album);
            }
        }

        static StampRect AddStamp(Page page, Album album, float left, float top)
        {
            StampRect stamp = new StampRect(album.DefaultStampRectSettings, 0, 0, 1f);
            page.AddRectObj(stamp);
            // The stamp is created at 0, 0 with scale 1 and is placed and sized in millimetres
            // once it is on the page, so it always ends up 30 x 25 mm at left, top.
            stamp.LeftMM = left;
            stamp.TopMM = top;
            stamp.WidthMM = 30;
            stamp.HeightMM = 25;
            return stamp;
        }

        // What a page shows: each top-level object's type, place, size (texts size themselves to
        // their text) and text, its labels and its picture.
        static List<string> Describe(Page page)
        {
            // Only objects without a parent are listed, in Id order, so the label is part of its
            // stamp's entry. For example, a stamp at 10, 20 labelled 1850 gives "StampRect 10.0
            // 20.0 30.0 25.0  [1850] ", with two spaces where the empty text goes.
            return page.RectObjList.Where(r => r.ParentRectObj == null).OrderBy(r => r.Id).Select(r =>
                string.Format("{0} {1:0.0} {2:0.0} {3} {4} [{5}] {6}", r.GetType().Name, r.LeftMM, r.TopMM,
                    r is Text ? "" : string.Format("{0:0.0} {1:0.0}", r.WidthMM, r.HeightMM), (r as Text)?.TextString,
                    string.Join(",", r.ChildRectObjList.OfType<Text>().Select(t => t.TextString)),
                    r.Image == null ? "" : r.Image.Width + "x" + r.Image.Height)).ToList();
        }

        [Fact]
        public void AlbumSavedFromTheWindowOpensInAnotherWithTheSameObjects()
        {
            // Builds a first page with one object of each kind and a second page with a stamp and
            // a turned polygon. It saves them through one window and opens the file in a fresh
            // window.
            AlbumForm form = NewWindow();
            Album album = form.Album;
            album.Title = "My stamps";
            Page page = album.PageList[0];
            StampRect stamp = AddStamp(page, album, 10, 20);
            page.AddStampLabel(album.DefaultLabelTopSettings, stamp, false, false).TextString = "1850";
            Border border = new Border(album.DefaultBorderSettings, 0, 0, 1f);
            page.AddRectObj(border);
            border.LeftMM = 5; border.TopMM = 5; border.WidthMM = 100; border.HeightMM = 60;
            border.CornerId = 11; border.CornerSize = 7.5f;
            Line line = new Line(album.DefaultLineSettings, 0, 0, 1f);
            line.UpdateEndPoint(new Point(200, 0));
            page.AddRectObj(line);
            Text text = new Text(album.DefaultTextSettings, 0, 0, 1f, null);
            page.AddRectObj(text);
            text.TextString = "Netherlands";
            text.TopMM = 80;
            Field field = new Field(album.DefaultTextSettings, FieldTypeEnum.Subject, 0, 0, 1f);
            page.AddRectObj(field);
            field.TextString = "Birds";
            field.TopMM = 120;
            Bitmap bitmap = new Bitmap(40, 20);
            bitmap.SetResolution(96, 96);
            Picture picture = new Picture(album.DefaultPictureSettings, 0, 0, 1f, bitmap);
            page.AddRectObj(picture);
            picture.TopMM = 100;
            // This page number is the seventh top-level object, which the count of 7 below
            // expects: stamp, border, line, text, field, picture and page number. The label is not
            // counted because it belongs to the stamp.
            page.AddPageNumber(PageNumberLocationEnum.BottomRight, false);
            form.AddPage();
            Page page2 = album.PageList[1];
            AddStamp(page2, album, 50, 50);
            StampPolygon polygon = new StampPolygon(album.DefaultStampPolygonSettings, 0, 0, 1f);
            page2.AddRectObj(polygon);
            polygon.WidthMM = 40; polygon.HeightMM = 40; polygon.Angle = 30;
            // The assertions at the end expect page number "ii", renumbering skipped and the
            // number hidden.
            page2.SetCustomPageSettings("ii", true, false, true);

            string fileName = Path.Combine(folder, "album" + Constants.ALBUM_XML_FILE_EXTENSION);
            Assert.True(form.SaveToFile(album, fileName, false));
            Assert.False(album.History.HasChanges);
            AlbumForm other = NewWindow();
            // Opening also puts the file first in the recent list, which the next assertion
            // checks.
            Assert.True(other.OpenAlbum(fileName));
            Album read = other.Album;

            Assert.Equal(fileName, SASAApplicationContext.RecentList[0].FileName);
            Assert.Equal("My stamps", read.Title);
            Assert.Equal(2, read.PageList.Count);
            Assert.Equal(7, Describe(read.PageList[0]).Count);
            Assert.Equal(Describe(page), Describe(read.PageList[0]));
            Assert.Equal(Describe(page2), Describe(read.PageList[1]));
            Assert.Equal("ii", read.PageList[1].PageNumber);
            Assert.True(read.PageList[1].SkipRenumbering);
            Assert.False(read.PageList[1].PageNumberVisible);
            // A turned polygon keeps its shape.
            Assert.Equal(polygon.EdgeLengthMM, read.PageList[1].RectObjList.OfType<StampPolygon>().Single().EdgeLengthMM, 1);
            Border readBorder = read.PageList[0].RectObjList.OfType<Border>().Single();
            Assert.Equal(new[] { 11f, 7.5f }, new[] { readBorder.CornerId, readBorder.CornerSize });
            // The page number keeps its right edge when it gets shorter.
            Assert.Equal(TextPositionHorzEnum.phRight, read.PageList[0].RectObjList.OfType<PageNumber>().Single().TextPositionHorz);
            // The read field still follows its album property.
            Field readField = read.PageList[0].RectObjList.OfType<Field>().Single();
            Assert.Equal(FieldTypeEnum.Subject, readField.FieldType);
            // Every Subject field on the page takes the new value. TrimEnd removes any trailing
            // newline characters from the field's text before comparing.
            read.PageList[0].UpdateFields(FieldTypeEnum.Subject, "Flowers");
            Assert.Equal("Flowers", readField.TextString.TrimEnd('\n'));
        }

        [Fact]
        public void TemplateSavedAndLoadedIntoAnAlbumShowsItsObjects()
        {
            // A template page holds a border and a text. Every album page must show both as
            // template objects that cannot be selected, in the template's order, including a page
            // added after the template is set.
            Template template = new Template();
            Page templatePage = template.AddPage(true, false);
            Border border = new Border(template.DefaultBorderSettings, 0, 0, 1f);
            templatePage.AddRectObj(border);
            border.LeftMM = 5; border.TopMM = 6; border.WidthMM = 150; border.HeightMM = 200;
            templatePage.AddRectObj(new Text(template.DefaultTextSettings, 0, 0, 1f, null));
            string fileName = TempFile(".tplx");
            Save(template, fileName);

            Album album = new Album();
            album.AddPage(true, false);
            album.AddPage(true, false);
            album.Template = Template.FromFile(fileName, true);
            // The file is gone before the assertions, so the objects checked come from the
            // Template that FromFile returned.
            File.Delete(fileName);

            foreach (Page page in album.PageList)
            {
                Border shown = page.RectObjList.OfType<Border>().Single();
                Assert.True(shown.IsTemplateRectObj);
                Assert.False(shown.CanBeSelected);
                Assert.Equal(new RectangleF(5, 6, 150, 200), new RectangleF(shown.LeftMM, shown.TopMM, shown.WidthMM, shown.HeightMM));
                // In the template's order: the text above the border.
                Assert.Equal(new[] { typeof(Border), typeof(Text) }, page.RectObjList.Select(r => r.GetType()));
            }
            // A page added later shows them too.
            Assert.Equal(new[] { typeof(Border), typeof(Text) }, album.AddPage(false, false).RectObjList.Select(r => r.GetType()));
        }

        [Fact]
        public void AlbumWithATemplateReopensWithItsOwnPageSetup()
        {
            // An empty template is enough here. What matters is that the page setup made after
            // setting it (200 x 250 mm, landscape, top margin 15) is saved with the album and
            // applied to a page added after reading it back.
            string templateFile = TempFile(".tplx");
            Save(new Template(), templateFile);
            Album album = new Album();
            album.AddPage(true, false);
            album.Template = Template.FromFile(templateFile, true);
            // The settings are a copy of the defaults, changed and then applied through
            // SetDefaultAlbumSettings.
            AlbumSettings settings = new AlbumSettings(album.DefaultAlbumSettings);
            settings.PageWidth = 200; settings.PageHeight = 250; settings.Landscape = true; settings.MarginTop = 15;
            settings.PageNumberLocation = PageNumberLocationEnum.BottomCenter;
            album.SetDefaultAlbumSettings(settings);
            string fileName = TempFile(".albx");
            Save(album, fileName);

            Album read = Album.FromFile(fileName, true);
            File.Delete(fileName);
            File.Delete(templateFile);
            Assert.NotNull(read.Template);
            Assert.Equal(PageNumberLocationEnum.BottomCenter, read.DefaultAlbumSettings.PageNumberLocation);
            Page added = read.AddPage(false, false);
            Assert.Equal(new[] { 200f, 250f, 15f }, new[] { added.PageWidth, added.PageHeight, added.MarginTop });
            Assert.True(added.Landscape);
        }

        [Fact]
        public void MoveIsUndoneAndRedone()
        {
            Album album = new Album();
            Page page = album.AddPage(true, false);
            StampRect stamp = AddStamp(page, album, 10, 20);
            int id = stamp.Id;
            stamp.IsSelected = true;

            // Only the selected stamp moves. The test checks that LeftMM grows, then that undo
            // restores 10 mm and redo restores the moved place, to 3 decimals.
            page.MoveSelected(40, 0);
            float movedLeft = stamp.LeftMM;
            Assert.True(movedLeft > 10);
            album.Undo();
            // Looking the object up again by Id means the check holds whether undo brings back the
            // same instance or another one with the same Id.
            Assert.Equal(10, page.FindRectObjById(id).LeftMM, 3);
            album.Redo();
            Assert.Equal(movedLeft, page.FindRectObjById(id).LeftMM, 3);

        }

        [Fact]
        public void PageAddedAndDeletedAreUndoneWithTheirPageTypesAndMirroring()
        {
            // With MirrorMargins on, the first page is a right page and the next a left one,
            // numbered 1 and 2.
            Album album = new Album();
            album.DefaultAlbumSettings.MirrorMargins = true;
            Page first = album.AddPage(false, false);
            Page second = album.AddPage(false, false);
            Assert.Equal(new[] { PageTypeEnum.ptRight, PageTypeEnum.ptLeft }, album.PageList.Select(p => p.PageType).ToArray());
            Assert.Equal(new[] { "1", "2" }, album.PageList.Select(p => p.PageNumber).ToArray());
            StampRect stamp = AddStamp(second, album, 10, 20);
            stamp.IsMirrorable = true;
            float printableWidth = second.PageWidth - second.MarginLeft - second.MarginRight;

            // The second page becomes the first, a right page: its objects are mirrored.
            album.DeletePage(first, false);
            Assert.Equal(PageTypeEnum.ptRight, second.PageType);
            // Mirroring measures the stamp from the other side of the printable width. The old
            // right edge, 10 + 30 = 40 mm, becomes the distance from the new left edge to the far
            // side, giving printableWidth - 40.
            Assert.Equal(printableWidth - 40, stamp.LeftMM, 1);
            // The first undo brings the deleted page back in front of second and returns the stamp
            // to 10 mm. The next undo takes back a page addition, leaving one page, and redo adds
            // it again as a left page.
            album.Undo();
            Assert.Equal(2, album.PageList.Count);
            Assert.Same(second, album.PageList[1]);
            Assert.Equal(10, stamp.LeftMM, 1);
            album.Undo();
            Assert.Single(album.PageList);
            album.Redo();
            Assert.Equal(PageTypeEnum.ptLeft, album.PageList[1].PageType);
        }

        [Fact]
        public void TemplateEditOnOnePageReachesTheTemplateAndTheOtherPages()
        {
            // With IsTemplateEditing on, a template border shown on the album pages can be
            // selected. Moving it on page 0 moves it in the template and on page 1 alike, and
            // marks the template's history changed.
            Template template = new Template();
            Border border = new Border(template.DefaultBorderSettings, 0, 0, 1f);
            template.AddPage(true, false).AddRectObj(border);
            border.LeftMM = 5; border.TopMM = 5; border.WidthMM = 50; border.HeightMM = 50;
            Album album = new Album();
            album.AddPage(false, false);
            album.AddPage(false, false);
            album.Template = template;
            album.IsTemplateEditing = true;

            Border shown = album.PageList[0].RectObjList.OfType<Border>().Single();
            Assert.True(shown.CanBeSelected);
            shown.IsSelected = true;
            album.PageList[0].MoveSelected(38, 0);
            float left = shown.LeftMM;
            Assert.Equal(left, template.PageList[0].RectObjList.OfType<Border>().Single().LeftMM);
            Assert.Equal(left, album.PageList[1].RectObjList.OfType<Border>().Single().LeftMM);
            Assert.True(template.History.HasChanges);

            // Undone and redone out of template editing, the template's objects stay unselectable.
            album.IsTemplateEditing = false;
            // The undo goes through the album although the change belongs to the template.
            // Afterwards every page's border is back at 5 mm and, with template editing off, none
            // can be selected, neither after undo nor after redo.
            album.Undo();
            Assert.Equal(5, template.PageList[0].RectObjList.OfType<Border>().Single().LeftMM, 3);
            Assert.All(album.PageList, p => Assert.Equal(5, p.RectObjList.OfType<Border>().Single().LeftMM, 3));
            Assert.All(album.PageList, p => Assert.False(p.RectObjList.OfType<Border>().Single().CanBeSelected));
            album.Redo();
            Assert.All(album.PageList, p => Assert.False(p.RectObjList.OfType<Border>().Single().CanBeSelected));
        }

        [Fact]
        public void SavedAlbumCountsItsRevisionAndEditingTimeAndReadsOlderFiles()
        {
            Album album = new Album();
            album.AddPage(true, false);
            album.RevisionNumber = 4;
            album.TotalEditingTime = TimeSpan.FromHours(2);
            StringWriter writer = new StringWriter();
            new XmlSerializer(typeof(Album)).Serialize(writer, album);

            Album read = (Album)new XmlSerializer(typeof(Album)).Deserialize(new StringReader(writer.ToString()));
            // Serializing raises the revision by one (4 to 5) and records the current user as
            // LastSavedBy.
            Assert.Equal(5, read.RevisionNumber);
            // Flooring compares whole hours only, so time added to the 2 hours during saving does
            // not fail the check.
            Assert.Equal(2, Math.Floor(read.TotalEditingTime.TotalHours));
            Assert.Equal(Environment.UserName, read.LastSavedBy);

            // Files of older versions lack the document properties.
            string older = writer.ToString().Replace("<Title />", "").Replace("<Subject />", "").Replace("<Author />", "").Replace("<Description />", "");
            // Removing the four empty elements imitates such a file, which must still read with
            // its page.
            read = (Album)new XmlSerializer(typeof(Album)).Deserialize(new StringReader(older));
            Assert.Single(read.PageList);
        }

        #region old binary album

        static void Pad(Stream stream, int size, long start)
        {
            // Writes zero bytes until the distance from start is a multiple of size. For example,
            // with size 8 and 13 bytes written since start, (8 - 13 % 8) % 8 = 3 bytes are added;
            // the outer % gives 0 when the stream is already aligned.
            stream.Write(new byte[(size - (stream.Position - start) % size) % size], 0, (int)((size - (stream.Position - start) % size) % size));
        }

        static void Write(Stream stream, byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
        }

        // The inverse of LegacyUtil.ReadStruct: the public fields in order, ints and colours on 4
        // bytes, doubles on 8 bytes (aligned from the struct's start), strings in the byte count
        // their name ends with, bools, bytes and enums in one byte.
        static void WriteStruct(Stream stream, object data)
        {
            // Alignment counts from the struct's start, not the stream's, because each block puts
            // its tag and header of varying length before the struct.
            long start = stream.Position;
            // Fields are written in the order GetFields returns them, which has to match the order
            // in which LegacyUtil reads them.
            foreach (FieldInfo field in data.GetType().GetFields())
            {
                object value = field.GetValue(data);
                if (field.FieldType == typeof(int))
                {
                    Pad(stream, 4, start);
                    Write(stream, BitConverter.GetBytes((int)value));
                }
                else if (field.FieldType == typeof(double))
                {
                    Pad(stream, 8, start);
                    Write(stream, BitConverter.GetBytes((double)value));
                }
                else if (field.FieldType == typeof(string))
                {
                    // The byte count comes from the name's suffix, so Name_256 takes 256 bytes.
                    // The text is copied in as UTF-8, the rest stays zero, and a null string
                    // writes only zeros.
                    byte[] bytes = new byte[int.Parse(field.Name.Split('_')[1])];
                    Encoding.UTF8.GetBytes((string)value ?? "").CopyTo(bytes, 0);
                    Write(stream, bytes);
                }
                else if (field.FieldType == typeof(bool))
                {
                    stream.WriteByte((bool)value ? (byte)1 : (byte)0);
                }
                else if (field.FieldType == typeof(Color))
                {
                    Pad(stream, 4, start);
                    Color color = (Color)value;
                    // A colour takes 4 bytes: red, green, blue and a zero byte.
                    Write(stream, new byte[] { color.R, color.G, color.B, 0 });
                }
                else
                {
                    // Bools, bytes and enums all take one byte; Convert.ToByte turns an enum into
                    // its number.
                    stream.WriteByte(Convert.ToByte(value));
                }
            }
        }

        // A tagged block as ReadVersion finds it: the tag, five bytes, the version, the struct.
        static void WriteBlock(Stream stream, string tag, object data)
        {
            Write(stream, Encoding.UTF8.GetBytes(tag));
            Write(stream, new byte[5]);
            // The version is the int 1 in 4 bytes. A null data argument writes only this header,
            // as for PagenrData below.
            Write(stream, BitConverter.GetBytes(1));
            if (data != null)
            {
                WriteStruct(stream, data);
            }
        }

        static LegacyUtil.RectObjData_1 Rect(double left, double top, double right, double bottom)
        {
            // Each pixel coordinate is split into its whole part and its fraction. For example,
            // 37.8 gives ul_x 37 and ul_x_diff of about 0.8.
            return new LegacyUtil.RectObjData_1 { ul_x = (int)left, ul_x_diff = left % 1, ul_y = (int)top, ul_y_diff = top % 1, dr_x = (int)right, dr_x_diff = right % 1, dr_y = (int)bottom, dr_y_diff = bottom % 1, LineWidth = 1, FScaleFactor = 1, AspectRatio = 1 };
        }

        [Fact]
        public void OldBinaryAlbumIsReadThroughLegacyUtil()
        {
            // The screen DPI is used both by px and by the reader, which keeps it when the paper
            // question is cancelled, so both sides convert with the same number.
            float dpi;
            using (Control control = new Control())
            using (Graphics g = control.CreateGraphics())
            {
                dpi = g.DpiX;
            }
            // Converts millimetres to pixels at the screen DPI; at 96 DPI, 210 mm gives 210 × 96 /
            // 25.4 ≈ 793.7 px.
            Func<double, double> px = mm => mm * dpi / 25.4;
            string fileName = TempFile(".alb");
            using (Stream stream = File.Create(fileName))
            {
                WriteBlock(stream, "AlbumData", new LegacyUtil.AlbumData_1
                {
                    Name_256 = "Old album", PaperWidth = px(210), PaperHeight = px(297), Scale = 1,
                    MarginLeft = px(20), MarginTop = px(15), MarginRight = px(10), MarginBottom = px(12),
                    FirstPage = LegacyUtil.PageTypeEnum.ptRight, NumberOfPages = 1, ShowGrid = true,
                    TextFontName_80 = "Arial", TextFontSize = 12, PagenrFontName_80 = "Arial", PagenrFontSize = 10
                });
                WriteBlock(stream, "PageData", new LegacyUtil.PageData_1 { ScaleFactor = 1, PageType = LegacyUtil.PageTypeEnum.ptRight, ShowPagenumber = true, RO_Count = 1 });
                // The page number: its rectangle, its text "7", its own block.
                WriteBlock(stream, "RectObjData", Rect(px(90), px(270), px(100), px(276)));
                // TextData's struct begins after its tag, the five bytes and the 4-byte version (5
                // + 4 = 9). The string that follows the struct is aligned to 8 counting from
                // there.
                long textStart = stream.Position + "TextData".Length + 9;
                WriteBlock(stream, "TextData", new LegacyUtil.TextData_1 { FontName_80 = "Arial", FontSize = 10, NumberOfStrings = 1 });
                Pad(stream, 8, textStart);
                Write(stream, Encoding.UTF8.GetBytes("7\0"));
                WriteBlock(stream, "PagenrData", null);
                // One rectangular stamp of 30 x 25 mm at 10, 20 mm.
                Write(stream, Encoding.UTF8.GetBytes("TPF0\u000bTStampRect\0"));
                WriteBlock(stream, "RectObjData", Rect(px(10), px(20), px(40), px(45)));
                WriteBlock(stream, "StampData", new LegacyUtil.StampData_1 { PictureVisible = true });
                WriteBlock(stream, "StampRectData", new LegacyUtil.StampRectData_2());
            }

            // The paper is unknown here (no printer), so the reader asks for the page width;
            // cancelling keeps the screen DPI.
            Timer timer = new Timer { Interval = 100 };
            // A Windows Forms timer ticks on the UI thread's message loop, so it can close the
            // dialog while FromFile is waiting on it.
            timer.Tick += (s, e) => Application.OpenForms.OfType<DPIWarningForm>().ToList().ForEach(f => f.DialogResult = DialogResult.Cancel);
            timer.Start();
            Album album = Album.FromFile(fileName, false);
            timer.Stop();
            File.Delete(fileName);

            Assert.NotNull(album);
            // The tolerances (whole millimetres for the width, one decimal for the margins) allow
            // for the round trip through whole pixels and fractions at the screen DPI.
            Assert.Equal(210, album.DefaultAlbumSettings.PageWidth, 0);
            Assert.Equal(20, album.MarginLeft, 1);
            Assert.Equal(12, album.MarginBottom, 1);
            Page page = Assert.Single(album.PageList);
            Assert.Equal("7", page.PageNumber);
            Assert.Equal(15, page.MarginTop, 1);
            StampRect stamp = page.RectObjList.OfType<StampRect>().Single();
            Assert.Equal(new RectangleF(10, 20, 30, 25), new RectangleF((float)Math.Round(stamp.LeftMM, 1), (float)Math.Round(stamp.TopMM, 1), (float)Math.Round(stamp.WidthMM, 1), (float)Math.Round(stamp.HeightMM, 1)));
            // Reading an old file leaves nothing to undo.
            Assert.False(album.History.CanUndo);
        }

        #endregion
    }
}
