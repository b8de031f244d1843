/*
 * Exercises the album window's ribbon handlers end to end. Each test opens a window through
 * NewWindow and puts stamps, texts, pictures or fields straight on the current page with the
 * helpers below. It selects the objects with Select, runs handlers by name through Execute, reads
 * private fields of the window and its forms through Field, and answers dialogs from timers. Close
 * clears the change flag first, so closing never asks to save.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RibbonLib.Controls;
using RibbonLib.Interop;
using SAS;
using Xunit;

namespace SAS.Tests
{
    // The ribbon handlers of groups, labels, texts, find, stored properties and images
    // (AlbumForm.TextAndImageHandlers.cs), run as the ribbon runs them, in a window made as Main
    // makes it.
    public class TextAndImageHandlerTests : TempFolderTests
    {
        /// <summary>
        /// The stamp is made at the origin and then placed in millimetres: 30 x 40 mm, 20 mm from
        /// the top. Lefts of 10, 50 and 90 leave a 10 mm gap between neighbours.
        /// </summary>
        static StampRect AddStamp(AlbumForm form, float left)
        {
            StampRect stamp = new StampRect(form.Album.DefaultStampRectSettings, 0, 0, form.Album.PageScale);
            form.CurrentPage.AddRectObj(stamp);
            stamp.LeftMM = left;
            stamp.TopMM = 20;
            stamp.WidthMM = 30;
            stamp.HeightMM = 40;
            return stamp;
        }

        static Text AddText(AlbumForm form, string s)
        {
            // The text is created at 50, 400 at the album's page scale. Its string is set only
            // after it is on the page.
            Text text = new Text(form.Album.DefaultTextSettings, 50, 400, form.Album.PageScale, null);
            form.CurrentPage.AddRectObj(text);
            text.SetTextString(s);
            return text;
        }

        static void Select(AlbumForm form, RectObj rectObj)
        {
            // Passing null deselects everything, so afterwards exactly the given object is
            // selected.
            form.CurrentPage.DeselectAllExceptFor(null);
            rectObj.IsSelected = true;
        }

        [Fact]
        public void GroupThenSelectGroupSelectsAllThree()
        {
            AlbumForm form = NewWindow();
            // The three stamps sit at lefts 10, 50 and 90 mm.
            StampRect a = AddStamp(form, 10), b = AddStamp(form, 50), c = AddStamp(form, 90);
            Execute(form, "selectAllRibbonButton");
            Execute(form, "groupRibbonButton");
            Select(form, b);
            // Selecting any one member of a group and running Select Group must pick up the whole
            // group.
            Execute(form, "selectGroupRibbonButton");
            Assert.Equal(3, form.CurrentPage.GetSelected().Count);
            // Taken out of the group, a stamp selects only the two left in it no more.
            Select(form, c);
            Execute(form, "removeFromGroupRibbonButton");
            Select(form, a);
            Execute(form, "selectGroupRibbonButton");
            // Sorting by LeftMM makes the expected order a (10 mm), then b (50 mm).
            Assert.Equal(new RectObj[] { a, b }, form.CurrentPage.GetSelected().OrderBy(r => r.LeftMM));
            Close(form);
        }

        [Fact]
        public void LabelAddedAtTheBottomSitsUnderItsStampAndMovesToItsRight()
        {
            AlbumForm form = NewWindow();
            StampRect stamp = AddStamp(form, 40);
            Select(form, stamp);
            // The handler starts editing the new label, so text is typed into its rich text box.
            // EndEdit then commits it.
            Execute(form, "labelBottomRibbonButton");
            Text label = stamp.GetStampLabel(TextPositionVertEnum.pvBottom);
            Assert.True(label.IsEditing);
            label.Rtb.SelectedText = "Penny Black";
            form.CurrentPage.EndEdit();

            // The stamp spans top 20 to bottom 60 mm, so the label's top should be 60 plus the
            // label distance, to one decimal place.
            Assert.Equal(stamp.BottomMM + stamp.DistanceLabelBottomMM, label.TopMM, 1);
            // Both are centred at 40 + 30/2 = 55 mm, compared to whole millimetres.
            Assert.Equal(stamp.CenterHorzMM, label.CenterHorzMM, 0);
            Select(form, label);
            Execute(form, "labelPositionRightRibbonButton");
            // After moving to the right, the label's right edge lines up with the stamp's right
            // edge at 70 mm.
            Assert.Equal(stamp.RightMM, label.RightMM, 1);
            Close(form);
        }

        [Fact]
        public void FontControlMakesTheSelectedTextBoldAndLargerAndTheTextGrows()
        {
            AlbumForm form = NewWindow();
            Text text = AddText(form, "Hello stamps");
            Select(form, text);
            float width = text.WidthMM;
            RibbonFontControl richFont = Field<RibbonFontControl>(form, "richFont");
            // The family is kept at the text's own, so only size and bold change.
            richFont.Family = text.FontFamily;
            richFont.Size = 20;
            richFont.Bold = FontProperties.Set;
            // Execute appends _ExecuteEvent, so this runs richFont_ExecuteEvent with the control's
            // values set above.
            Execute(form, "richFont");

            Assert.True(text.Bold);
            Assert.Equal(20f, text.FontSize);
            // The text box widens with its content, so the larger bold font must make it at least
            // half as wide again.
            Assert.True(text.WidthMM > width * 1.5);
            Close(form);
        }

        [Fact]
        public void SymbolChosenInTheSymbolFormGoesWhereTheCaretOfTheEditedTextWas()
        {
            AlbumForm form = NewWindow();
            // The two spaces leave index 6 between them as the insertion point.
            Text text = AddText(form, "Price  each");
            Select(form, text);
            Execute(form, "editTextRibbonButton");
            text.Rtb.Select(6, 0);
            Execute(form, "insertSymbolRibbonButton");
            SymbolForm symbolForm = Field<SymbolForm>(form, "symbolForm");
            // Lets the symbol form finish showing before its code is set.
            Application.DoEvents();
            symbolForm.CharacterCode = 0x00A3;
            // InsertCharacter is private and is invoked as the form's own button would invoke it.
            typeof(SymbolForm).GetMethod("InsertCharacter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(symbolForm, null);
            form.CurrentPage.EndEdit();

            // Trailing newlines are trimmed before the comparison.
            Assert.Equal("Price \u00A3 each", text.TextString.TrimEnd('\n'));
            Close(form);
        }

        [Fact]
        public void AGroupMadeAfterOpeningAnAlbumTakesAnIdTheAlbumDoesNotUse()
        {
            AlbumForm form = NewWindow();
            // Both saved stamps share group id 1.
            AddStamp(form, 10).GroupId = 1;
            AddStamp(form, 50).GroupId = 1;
            string file = Path.Combine(folder, "groups" + Constants.ALBUM_XML_FILE_EXTENSION);
            form.SaveToFile(form.Album, file, false);
            Close(form);
            // The program starts anew (no group made yet) and opens the album.
            typeof(Page).GetField("groupId", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
            form = NewWindow();
            Assert.True(form.OpenAlbum(file));
            StampRect stamp = AddStamp(form, 90);
            Select(form, stamp);
            Execute(form, "groupRibbonButton");
            Execute(form, "selectGroupRibbonButton");

            // Only the new stamp is selected, so its group did not join the two loaded stamps of
            // group 1.
            Assert.Equal(new RectObj[] { stamp }, form.CurrentPage.GetSelected());
            Close(form);
        }

        [Fact]
        public void EmptyFieldDroppedOnThePageIsSelectedAndTakesItsValueLater()
        {
            // Insert description with no description yet: the page drops a copy of an empty field.
            AlbumForm form = NewWindow();
            // The album has no description yet, so the field starts out empty.
            Field field = new Field(form.Album.DefaultTextSettings, FieldTypeEnum.Description, 50, 400, form.Album.PageScale);
            field.TextString = form.Album.Description;
            // The page receives a copy, as the insert command drops one.
            Field copy = (Field)field.CreateCopy(true, RectObjCopyEnum.cpNormal, true);
            form.CurrentPage.AddRectObj(copy);
            Select(form, copy);
            Assert.Same(copy, form.CurrentPage.GetSelected().Single());
            // UpdateFields fills in every Description field on the page, including the empty copy.
            form.CurrentPage.UpdateFields(FieldTypeEnum.Description, "Birds of Europe");
            Assert.Equal("Birds of Europe", copy.TextString.TrimEnd('\n'));
            Close(form);
        }

        [Fact]
        public void ReplaceAllFromTheReplaceCommandReplacesTheWordOnThePage()
        {
            AlbumForm form = NewWindow();
            Text text = AddText(form, "Birds of Europe");
            // The Replace command opens the shared find form in Replace mode.
            Execute(form, "replaceRibbonButton");
            FindAndReplaceForm findForm = Field<FindAndReplaceForm>(form, "findAndReplaceForm");
            Assert.Equal(FindAndReplaceForm.FindOptionEnum.Replace, findForm.Find);
            Field<TextBox>(findForm, "txtFind").Text = "Birds";
            Field<TextBox>(findForm, "txtReplace").Text = "Flowers";
            // Answering clicks Yes on every confirmation box ReplaceAll shows.
            Answering(DialogResult.Yes, () => findForm.FindNext(FindActionEnum.ReplaceAll));

            Assert.Equal("Flowers of Europe", text.TextString.TrimEnd('\n'));
            Close(form);
        }

        [Fact]
        public void ReplaceAllAfterFindNextReplacesEveryWordAndCountsTheReplacements()
        {
            AlbumForm form = NewWindow();
            Text first = AddText(form, "Red label and blue label");
            // Two pages each carry a "label": two on the first, one on the second. The search then
            // starts again from the first page.
            Execute(form, "addPageRibbonButton");
            Text second = AddText(form, "Green label");
            Execute(form, "firstPageRibbonButton");
            FindAndReplaceForm findForm = Field<FindAndReplaceForm>(form, "findAndReplaceForm");
            Field<TextBox>(findForm, "txtFind").Text = "label";
            Field<TextBox>(findForm, "txtReplace").Text = "mark";
            // Two finds move past both words on the first page before ReplaceAll runs.
            findForm.FindNext(FindActionEnum.Find);
            findForm.FindNext(FindActionEnum.Find);
            Answering(DialogResult.Yes, () => findForm.FindNext(FindActionEnum.ReplaceAll));

            Assert.Equal("Red mark and blue mark|Green mark", first.TextString.TrimEnd('\n') + "|" + second.TextString.TrimEnd('\n'));
            // ReplaceAll still covers both pages and counts all three replacements, in the
            // window's private counter.
            Assert.Equal(3, Field<int>(form, "nrOfSearchStringOccurencesFound"));
            Close(form);
        }

        [Fact]
        public void ReplaceAfterFindNextReplacesTheHighlightedWordAndHighlightsTheNext()
        {
            AlbumForm form = NewWindow();
            Text text = AddText(form, "Red label and blue label");
            FindAndReplaceForm findForm = Field<FindAndReplaceForm>(form, "findAndReplaceForm");
            Field<TextBox>(findForm, "txtFind").Text = "label";
            Field<TextBox>(findForm, "txtReplace").Text = "mark";
            // The first find highlights "label" at index 4.
            findForm.FindNext(FindActionEnum.Find);
            findForm.FindNext(FindActionEnum.Replace);

            Assert.Equal("Red mark and blue label", text.TextString.TrimEnd('\n'));
            // After "label" becomes "mark", the next "label" starts at index 18 of "Red mark and
            // blue label" and is highlighted.
            Assert.Equal(18, text.SelectionStart);
            Close(form);
        }

        [Fact]
        public void GoToPageShowsThePageAndTheRulersAndPageCommandsFollow()
        {
            AlbumForm form = NewWindow();
            Execute(form, "addPageRibbonButton");
            Execute(form, "addPageRibbonButton");
            Execute(form, "goToPageRibbonButton");
            FindAndReplaceForm findForm = Field<FindAndReplaceForm>(form, "findAndReplaceForm");
            Field<TextBox>(findForm, "txtGoToPage").Text = "1";
            // btnGoTo_Click is the private Go To button handler, called with the page number "1".
            typeof(FindAndReplaceForm).GetMethod("btnGoTo_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(findForm, new object[] { null, EventArgs.Empty });

            Page first = form.Album.PageList[0];
            Assert.Same(first, form.CurrentPage);
            // The vertical ruler counts from the top of the page now in view.
            Assert.Equal(first.Top + 2 + Field<CanvasElements.Ruler>(form, "rulerHorz").Height, Field<CanvasElements.Ruler>(form, "rulerVert").RulerOrigin);
            // On the first of three pages, Previous is disabled and Next is enabled.
            Assert.False(Field<RibbonButton>(form, "previousPageRibbonButton").Enabled);
            Assert.True(Field<RibbonButton>(form, "nextPageRibbonButton").Enabled);
            Close(form);
        }

        [Fact]
        public void FindNextOnALaterPageScrollsTheTextFoundIntoView()
        {
            AlbumForm form = NewWindow();
            Execute(form, "addPageRibbonButton");
            Execute(form, "addPageRibbonButton");
            Text text = AddText(form, "Alpha three");
            // The text is added to the third page, far down it, then the search starts from the
            // first page.
            text.TopMM = 250;
            Execute(form, "firstPageRibbonButton");
            Execute(form, "findRibbonButton");
            FindAndReplaceForm findForm = Field<FindAndReplaceForm>(form, "findAndReplaceForm");
            Field<TextBox>(findForm, "txtFind").Text = "Alpha";
            findForm.FindNext(FindActionEnum.Find);

            Assert.True(text.IsEditing);
            ScrollPanel scrollPanel = Field<ScrollPanel>(form, "scrollPanel");
            // The text's screen rectangle, mapped into the scroll panel, must lie inside the
            // panel's visible client area.
            Assert.True(scrollPanel.ClientRectangle.Contains(scrollPanel.RectangleToClient(text.RectangleToScreen(text.ClientRectangle))));
            Close(form);
        }

        [Fact]
        public void StoreThenAssignPropertiesCopiesTheLineColourAndKeepsThePlace()
        {
            AlbumForm form = NewWindow();
            StampRect a = AddStamp(form, 10), b = AddStamp(form, 80);
            a.PenColor = Color.Red;
            Select(form, a);
            Execute(form, "storePropertiesRibbonButton");
            Select(form, b);
            // Assign copies the stored line colour but not the position, so b stays at 80 mm.
            Execute(form, "assignPropertiesRibbonButton");

            Assert.Equal(Color.Red.ToArgb(), b.PenColor.ToArgb());
            Assert.Equal(80f, b.LeftMM, 1);
            form.Album.Undo();
            // After Undo, b is looked up on the page by its Id rather than through the old
            // reference.
            Assert.NotEqual(Color.Red.ToArgb(), form.CurrentPage.RectObjList.Single(r => r.Id == b.Id).PenColor.ToArgb());
            Close(form);
        }

        [Fact]
        public void FlipHorizontalMirrorsAPictureAndGreyscaleTurnsItGrey()
        {
            AlbumForm form = NewWindow();
            // A loaded image: drawn on by a Graphics, as Util.LoadImage makes it.
            Bitmap bitmap = new Bitmap(40, 20);
            bitmap.SetResolution(96, 96);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.Red);
                // Red picture, 40 px wide, with columns 0–9 blue.
                g.FillRectangle(Brushes.Blue, 0, 0, 10, 20);
            }
            Picture picture = new Picture(form.Album.DefaultPictureSettings, 20, 20, form.Album.PageScale, bitmap);
            form.CurrentPage.AddRectObj(picture);
            Select(form, picture);

            Execute(form, "flipHorizontalRibbonButton");
            Bitmap image = (Bitmap)picture.Image;
            // After mirroring, the blue band covers columns 30–39, so column 0 is red and column
            // 39 is blue.
            Assert.Equal(Color.Red.ToArgb(), image.GetPixel(0, 10).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), image.GetPixel(39, 10).ToArgb());

            Execute(form, "grayscaleRibbonButton");
            Color c = ((Bitmap)picture.Image).GetPixel(0, 10);
            // Equal channels mean grey. A non-zero value shows the red did not turn black.
            Assert.True(c.R == c.G && c.G == c.B && c.R > 0);
            Close(form);
        }

        [Fact]
        public void ResizeImageAtAZoomShowsAndGivesTheImageSizeInMillimetres()
        {
            AlbumForm form = NewWindow();
            // Sets a zoom of 140 on the trackbar, so the dialog's millimetres must not depend on
            // screen pixels.
            Field<ToolStripScaleTrackBar>(form, "trackBar").Value = 140;
            // 151 x 228 px at 96 dpi: 40.0 x 60.3 mm at any zoom
            Bitmap bitmap = new Bitmap(151, 228);
            bitmap.SetResolution(96, 96);
            Picture picture = new Picture(form.Album.DefaultPictureSettings, 20, 20, form.Album.PageScale, bitmap);
            form.CurrentPage.AddRectObj(picture);
            Select(form, picture);
            float shown = 0;
            using (Timer timer = new Timer { Interval = 100 })
            {
                // The dialog shows the image's width; 20 mm is entered.
                timer.Tick += (s, e) => Application.OpenForms.OfType<ResizeImageForm>().ToList().ForEach(f => { shown = f.WidthMM; f.WidthMM = 20; f.DialogResult = DialogResult.OK; });
                timer.Start();
                Execute(form, "resizeImageRibbonButton");
            }

            // 151 px / 96 dpi × 25.4 ≈ 40 mm, compared to whole millimetres.
            Assert.Equal(40f, shown, 0);
            Assert.Equal(20f, picture.WidthMM, 0);
            Close(form);
        }

        [Fact]
        public void ImageAddedToTwoStampsThenGreyedGreysBoth()
        {
            AlbumForm form = NewWindow();
            StampRect a = AddStamp(form, 10), b = AddStamp(form, 80);
            string file = System.IO.Path.Combine(folder, "red.png");
            using (Bitmap bitmap = new Bitmap(40, 20))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.Red);
                }
                bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            }
            Execute(form, "selectAllRibbonButton");
            // The file chosen in the add image from file dialog.
            form.CurrentPage.SetImage(file);
            Execute(form, "grayscaleRibbonButton");

            // Checking b, the second stamp, shows the greyscale reached every selected stamp, not
            // only the first.
            Color c = ((Bitmap)b.Image).GetPixel(0, 0);
            Assert.True(c.R == c.G && c.G == c.B && c.R > 0);
            Close(form);
        }

        [Fact]
        public void RotateRightTurnsAJpegAddedFromAFileAfterItWasShown()
        {
            AlbumForm form = NewWindow();
            StampRect stamp = AddStamp(form, 40);
            // A polyline stamp drawn as the page draws it: three clicks and one back on the first.
            StampPolyline polyline = new StampPolyline(form.Album.DefaultStampPolylineSettings, 400, 100, form.Album.PageScale);
            // Each UpdateEndPoint moves the open end and AddPoint fixes it. The last end returns
            // to the start point (400, 100).
            polyline.UpdateEndPoint(new Point(500, 100));
            polyline.AddPoint(500, 100);
            polyline.UpdateEndPoint(new Point(450, 200));
            polyline.AddPoint(450, 200);
            polyline.UpdateEndPoint(new Point(400, 100));
            form.CurrentPage.AddRectObj(polyline);
            string file = Path.Combine(folder, "stamp.jpg");
            using (Bitmap bitmap = new Bitmap(40, 20, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
            {
                // A new 24-bit bitmap is saved as JPEG, so the file is 40 x 20.
                bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            Execute(form, "selectAllRibbonButton");
            // The file chosen in the add image from file dialog; the stamps show it.
            form.CurrentPage.SetImage(file);
            // Refreshing draws both stamps, so the image has been shown before the rotation.
            stamp.Refresh();
            polyline.Refresh();
            Execute(form, "rotateRightRibbonButton");

            // Rotating a quarter turn swaps width and height, from 40 x 20 to 20 x 40.
            Assert.Equal(new Size(20, 40), stamp.Image.Size);
            Assert.Equal(new Size(20, 40), polyline.Image.Size);
            Close(form);
        }

        [Fact]
        public void ImageCopiedToTheClipboardThenGreyedLeavesTheRibbonWorking()
        {
            AlbumForm form = NewWindow();
            StampRect stamp = AddStamp(form, 40);
            Bitmap bitmap = new Bitmap(40, 20);
            bitmap.SetResolution(96, 96);
            stamp.Image = bitmap;
            Select(form, stamp);
            // The handler name is spelled as in the window's method.
            Execute(form, "copyImageToClipboarRibbonButton");
            // The stamp disposes the image it had; the ribbon then asks the clipboard what it holds.
            Execute(form, "grayscaleRibbonButton");
            // The stamp keeps an image of the same size after greying.
            Assert.Equal(new Size(40, 20), stamp.Image.Size);
            Assert.True(Clipboard.ContainsImage());
            Close(form);
        }

        [Fact]
        public void APointerRestingOnATextShowsItsTooltipAndTheTextKeepsThePointer()
        {
            AlbumForm form = NewWindow();
            Text text = AddText(form, "Penny Black");
            text.TopMM = 20;
            int leaves = 0, shows = 0;
            text.MouseLeave += delegate { leaves++; };
            Field<ToolTip>(text, "toolTip").Popup += delegate { shows++; };
            // The pointer rests on the text for two seconds; the tooltip comes after half a second,
            // beside the pointer (under it, it took the pointer from the text, hid, and came again).
            Cursor.Position = text.PointToScreen(new Point(text.Width / 2, text.Height / 2));
            // Pumps messages for two seconds in 10 ms steps, so the tooltip timer and mouse events
            // can run.
            for (DateTime end = DateTime.Now.AddSeconds(2); DateTime.Now < end; System.Threading.Thread.Sleep(10))
            {
                Application.DoEvents();
            }
            Assert.NotEqual(0, shows);
            // The tooltip appeared at least once, and the text never lost the pointer.
            Assert.Equal(0, leaves);
            Close(form);
        }
    }
}
