/*
 * Drives the album window's ribbon commands through the inherited Execute helper, on a window from
 * NewWindow, with StampRects put on the current page by AddStamp. The tests check page objects,
 * the page list, undo and redo, page numbers and moves between album and template. Private members
 * are reached by reflection and the Field helper. Answering handles dialogs: it gives them a
 * result, can act on the dialog first, and returns the strings gathered from message boxes. The
 * measurement unit and the template's change flag are put back before the window is closed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using RibbonLib.Controls;
using RibbonLib.Interop;
using SAS;
using Xunit;

namespace SAS.Tests
{
    // The ribbon handlers of pages, objects and their appearance (AlbumForm.PageHandlers.cs), run
    // as the ribbon runs them, in a window made as Main makes it, on objects the test puts on its
    // page.
    public class RibbonHandlerTests : TempFolderTests
    {
        /// <summary>
        /// Each stamp sits 20 mm from the top and is 25 mm high, and its width grows with its left
        /// edge: left 20 gives 20 mm, 50 gives 35 mm and 80 gives 50 mm, so the stamps differ in
        /// size. It is made at the origin with the album's page scale and placed once it is on the
        /// page.
        /// </summary>
        static StampRect AddStamp(AlbumForm form, float left)
        {
            StampRect stamp = new StampRect(form.Album.DefaultStampRectSettings, 0, 0, form.Album.PageScale);
            form.CurrentPage.AddRectObj(stamp);
            stamp.LeftMM = left;
            stamp.TopMM = 20;
            stamp.WidthMM = 10 + left / 2;
            stamp.HeightMM = 25;
            return stamp;
        }

        // The unit as the settings set it: the spinner takes the unit's range, its value stays.
        static void SetUnit(AlbumForm form, RibbonSpinner spinner, MeasurementUnitEnum unit)
        {
            // The unit goes on the program settings first; the private method then reads it to
            // reconfigure the given spinner.
            form.ProgramSettings.MeasurementUnit = unit;
            typeof(AlbumForm).GetMethod("SetMeasurementSettingsForRibbonSpinner", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { spinner });
        }

        [Fact]
        public void AlignLeftTakesTheStampClickedWhileTheLastDrawnWasSelected()
        {
            AlbumForm form = NewWindow();
            AddStamp(form, 20);
            StampRect clicked = AddStamp(form, 50);
            // The stamp at 50 is selected after the one at 80; aligning all three is expected to
            // use its left edge, 50 mm, not that of the stamp selected first.
            AddStamp(form, 80).IsSelected = true;
            clicked.IsSelected = true;

            Execute(form, "selectAllRibbonButton");
            Execute(form, "alignLeftRibbonButton");

            Assert.Equal(new[] { 50f, 50f, 50f }, form.CurrentPage.RectObjList.OfType<StampRect>().Select(s => s.LeftMM));
            Close(form);
        }

        [Fact]
        public void WidthSpinnerReadsTheSetUnitAndRefusesAValueOutOfRange()
        {
            AlbumForm form = NewWindow();
            StampRect stamp = AddStamp(form, 20);
            stamp.IsSelected = true;
            RibbonSpinner widthSpinner = Field<RibbonSpinner>(form, "widthSpinner");
            MeasurementUnitEnum savedUnit = form.ProgramSettings.MeasurementUnit;
            // With the unit in centimetres, a value of 12.5 in the spinner is expected to leave
            // the stamp 12.5 mm wide.
            SetUnit(form, widthSpinner, MeasurementUnitEnum.CM);

            widthSpinner.DecimalValue = 12.5M;
            Execute(form, "widthSpinner");
            Assert.Equal(12.5f, stamp.WidthMM, 3);

            // 150 mm stands in the spinner when the unit becomes inch, whose range ends at 40.
            widthSpinner.DecimalValue = 150M;
            SetUnit(form, widthSpinner, MeasurementUnitEnum.INCH);
            // Answering gives OK to the message box that refuses the value; the one string it
            // gathers is the application name, and the width stays at 12.5 mm.
            List<string> messages = Answering(DialogResult.OK, () => Execute(form, "widthSpinner"));
            Assert.Equal(new[] { Constants.APPLICATION_NAME }, messages);
            Assert.Equal(12.5f, stamp.WidthMM, 3);

            widthSpinner.DecimalValue = 12.5M;
            Execute(form, "widthSpinner");
            // Now read as inches: 12.5 x 25.4 = 317.5 mm, compared to two decimals.
            Assert.Equal(12.5f * 25.4f, stamp.WidthMM, 2);
            // Puts back the unit read at the start so the program settings are left as the test
            // found them.
            form.ProgramSettings.MeasurementUnit = savedUnit;
            Close(form);
        }

        [Fact]
        public void UndoAfterDeleteBringsTheStampBack()
        {
            AlbumForm form = NewWindow();
            StampRect stamp = AddStamp(form, 20);
            stamp.IsSelected = true;

            Execute(form, "deleteRibbonButton");
            Assert.Empty(form.CurrentPage.RectObjList.OfType<StampRect>());
            Execute(form, "undoRibbonButton");
            // Undo brings back the object with the same Id, not a new stamp, and redo deletes it
            // again.
            Assert.Equal(new[] { stamp.Id }, form.CurrentPage.RectObjList.OfType<StampRect>().Select(s => s.Id));
            Execute(form, "redoRibbonButton");
            Assert.Empty(form.CurrentPage.RectObjList.OfType<StampRect>());
            Close(form);
        }

        [Fact]
        public void StampDrawnWithTheMouseCanBeUndoneAtOnce()
        {
            AlbumForm form = NewWindow();
            form.CurrentPage.DrawAction = Page.DrawActionEnum.daStampRect;
            Control drawPanel = Field<Control>(form.CurrentPage, "drawPanel");
            foreach (string onEvent in new[] { "OnMouseDown", "OnMouseMove", "OnMouseUp" })
            {
                // The press is at (50, 50), the move and the release at (150, 150): a 100-pixel
                // drag each way on the drawing area.
                int at = onEvent == "OnMouseDown" ? 50 : 150;
                typeof(Control).GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(drawPanel, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at, at, 0) });
            }

            StampRect stamp = form.CurrentPage.RectObjList.OfType<StampRect>().Single();
            Assert.True(stamp.IsSelected);
            Assert.Equal(Page.DrawActionEnum.daSelect, form.CurrentPage.DrawAction);
            Assert.True(Field<RibbonButton>(form, "undoRibbonButton").Enabled);
            // One undo removes the whole drawn stamp, leaving the fresh page with no objects at
            // all.
            Execute(form, "undoRibbonButton");
            Assert.Empty(form.CurrentPage.RectObjList);
        }

        [Fact]
        public void PagesAreAddedNavigatedNumberedAndDeleted()
        {
            AlbumForm form = NewWindow();
            Execute(form, "addPageRibbonButton");
            Assert.Equal(2, form.Album.PageList.Count);
            Assert.Same(form.Album.PageList[1], form.CurrentPage);
            Execute(form, "firstPageRibbonButton");
            Assert.Same(form.Album.PageList[0], form.CurrentPage);
            Execute(form, "nextPageRibbonButton");
            Assert.Same(form.Album.PageList[1], form.CurrentPage);

            Execute(form, "addPageNumberBottomCenterRibbonButton");
            // Adding bottom-centre numbers puts one on every page, counted from 1; the text is
            // trimmed before comparing.
            Assert.Equal(new[] { "1", "2" }, form.Album.PageList.Select(p => p.RectObjList.OfType<PageNumber>().Single().TextString.Trim()));
            // A pasted page brings its own page number and gets no second one.
            Execute(form, "copyPageRibbonButton");
            Execute(form, "pastePageRibbonButton");
            Assert.Equal(3, form.Album.PageList.Count);
            Assert.Single(form.CurrentPage.RectObjList.OfType<PageNumber>());
            Execute(form, "removePageNumbersRibbonButton");
            Assert.Empty(form.Album.PageList.SelectMany(p => p.RectObjList.OfType<PageNumber>()));

            // Deleting asks for confirmation; Answering gives Yes, and the album drops from three
            // pages to two.
            Answering(DialogResult.Yes, () => Execute(form, "deletePageRibbonButton"));
            Assert.Equal(2, form.Album.PageList.Count);
            Close(form);
        }

        [Fact]
        public void PageNumbersAddedAndRenumberedStayUnselectedOnTheirPagesAndTheCurrentPageStays()
        {
            AlbumForm form = NewWindow();
            // Three new pages make four, with the last one current; previous-page then makes the
            // third current, and renumbering must leave it so.
            for (int i = 0; i < 3; i++)
            {
                Execute(form, "addPageRibbonButton");
            }
            Execute(form, "addPageNumberBottomCenterRibbonButton");
            Assert.DoesNotContain(form.Album.PageList.SelectMany(p => p.RectObjList), r => r.IsSelected);

            // The first page's number edited and turned; renumbered from the third page.
            form.Album.PageList[0].SetCustomPageSettings("5", false, true, false);
            PageNumber turned = form.Album.PageList[0].RectObjList.OfType<PageNumber>().Single();
            turned.Angle = 90;
            Execute(form, "previousPageRibbonButton");
            Execute(form, "renumberPagesRibbonButton");
            // Renumbering replaces the custom number 5 on the first page with 1 and keeps the
            // angle set on its number object.
            Assert.Equal("1", form.Album.PageList[0].PageNumber);
            Assert.Equal(90, turned.Angle);
            Assert.Same(form.Album.PageList[2], form.CurrentPage);
            Close(form);
        }

        [Fact]
        public void PageNumbersFollowTheMarginsOfThePageSetup()
        {
            AlbumForm form = NewWindow();
            Execute(form, "addPageNumberBottomCenterRibbonButton");
            // The third argument acts on the dialog before it closes: one more millimetre of
            // bottom margin, then OK.
            Answering(DialogResult.OK, () => Execute(form, "pageSetupRibbonButton"), dialog =>
            {
                Field<MeasurementNumericUpDown>(dialog, "nuMarginBottom").Value += 1;
                Field<Button>(dialog, "btnOK").PerformClick();
            });
            AlbumSettings settings = form.Album.DefaultAlbumSettings;
            // For example, a 297 mm page with a 10 mm top and an 11 mm bottom margin puts the
            // number's bottom at 297 - 10 - 11 - 2 = 274 mm.
            Assert.Equal(settings.PageHeight - settings.MarginTop - settings.MarginBottom - 2, form.CurrentPage.RectObjList.OfType<PageNumber>().Single().BottomMM, 1);
            Close(form);
        }

        [Fact]
        public void ARightPageNumberBroughtBackByUndoKeepsItsRightEdgeWhenShorter()
        {
            AlbumForm form = NewWindow();
            Execute(form, "addPageNumberBottomRightRibbonButton");
            float right = form.CurrentPage.RectObjList.OfType<PageNumber>().Single().RightMM;
            // A longer custom number, then removal and undo; the shorter number set afterwards
            // must keep the right edge measured at the start, to one decimal.
            form.CurrentPage.SetCustomPageSettings("A-10", false, true, false);
            Execute(form, "removePageNumbersRibbonButton");
            Execute(form, "undoRibbonButton");
            form.CurrentPage.SetCustomPageSettings("7", false, true, false);
            Assert.Equal(right, form.CurrentPage.RectObjList.OfType<PageNumber>().Single().RightMM, 1);
            Close(form);
        }

        [Fact]
        public void AnEmptiedPageNumberIsNotTakenAndThePageShowsTheNumberItKeeps()
        {
            AlbumForm form = NewWindow();
            Execute(form, "addPageNumberBottomCenterRibbonButton");
            // The dialog's number is emptied before OK; the page keeps 1, both as its number and
            // as the text of its page number object.
            Answering(DialogResult.OK, () => Execute(form, "editPageNumberRibbonButton"), dialog => ((PageNumberForm)dialog).PageNumber = "");
            Assert.Equal("1", form.CurrentPage.PageNumber);
            Assert.Equal("1", form.CurrentPage.RectObjList.OfType<PageNumber>().Single().TextString.Trim());
            Close(form);
        }

        [Fact]
        public void ColourPickersSetTheSelectedStampsLineAndFill()
        {
            AlbumForm form = NewWindow();
            StampRect stamp = AddStamp(form, 20);
            stamp.IsSelected = true;
            RibbonDropDownColorPicker line = Field<RibbonDropDownColorPicker>(form, "lineRibbonDropDownColorPicker");
            RibbonDropDownColorPicker fill = Field<RibbonDropDownColorPicker>(form, "fillRibbonDropDownColorPicker");

            line.Color = Color.Red;
            line.ColorType = SwatchColorType.RGB;
            Execute(form, "lineRibbonDropDownColorPicker");
            // The picker's "no colour" takes the fill away.
            fill.Color = Color.Blue;
            // NoColor wins over the blue set just above, so the fill becomes transparent.
            fill.ColorType = SwatchColorType.NoColor;
            Execute(form, "fillRibbonDropDownColorPicker");

            Assert.Equal(Color.Red.ToArgb(), stamp.PenColor.ToArgb());
            Assert.Equal(Color.Transparent.ToArgb(), stamp.BackColorRectObj.ToArgb());
            Close(form);
        }

        [Fact]
        public void MoveToTemplateTakesTheSelectedStampToTheTemplateAndUndoBringsItBack()
        {
            AlbumForm form = NewWindow();
            Template template = new Template();
            template.AddPage(true, false);
            form.Album.Template = template;
            // A second album page shows whether a template object appears on every page, not only
            // on the one it came from.
            form.Album.AddPage(false, true);
            form.Album.PageList[0].IsSelected = true;
            StampRect stamp = AddStamp(form, 20);
            stamp.IsSelected = true;

            try
            {
                Execute(form, "moveToTemplateRibbonButton");
                Assert.Equal(20, template.PageList[0].RectObjList.OfType<StampRect>().Single().LeftMM, 3);
                // After the move the stamp stands on each album page as a template object, while
                // the window stays out of template editing.
                Assert.All(form.Album.PageList, p => Assert.True(p.RectObjList.OfType<StampRect>().Single().IsTemplateRectObj));
                Assert.False(form.Album.IsTemplateEditing);

                Execute(form, "undoRibbonButton");
                Assert.Empty(template.PageList[0].RectObjList.OfType<StampRect>());
                // Undo empties the template page, returns the stamp to the first page as its own
                // and leaves the second page without one.
                Assert.False(form.Album.PageList[0].RectObjList.OfType<StampRect>().Single().IsTemplateRectObj);
                Assert.Empty(form.Album.PageList[1].RectObjList.OfType<StampRect>());
            }
            finally
            {
                // Closing would ask to save the changed template.
                template.History.HasChanges = false;
            }
            Close(form);
        }

        [Fact]
        public void MoveToAlbumTakesTheStampOffTheTemplateAndRedoKeepsItThePagesOwn()
        {
            AlbumForm form = NewWindow();
            Template template = new Template();
            template.AddPage(true, false).AddRectObj(new StampRect(template.DefaultStampRectSettings, 0, 0, 1f));
            form.Album.Template = template;
            form.Album.AddPage(false, true);
            form.Album.PageList[0].IsSelected = true;
            try
            {
                // In template editing the template's stamp can be selected on the current page,
                // which the move needs.
                form.Album.IsTemplateEditing = true;
                form.CurrentPage.RectObjList.OfType<StampRect>().Single().IsSelected = true;
                Execute(form, "moveToAlbumRibbonButton");
                // Editing is left before undo, so the checks below see template objects as they
                // show outside editing.
                form.Album.IsTemplateEditing = false;
                Execute(form, "undoRibbonButton");
                // Back in the template, out of template editing: shown, not selectable.
                Assert.All(form.Album.PageList, p => Assert.True(p.RectObjList.OfType<StampRect>().Single().IsTemplateRectObj));
                Assert.False(form.CurrentPage.RectObjList.OfType<StampRect>().Single().CanBeSelected);

                // Redo moves the stamp off the template again: only the first page keeps it, as a
                // selectable object of its own.
                Execute(form, "redoRibbonButton");
                Assert.Empty(template.PageList[0].RectObjList);
                Assert.False(form.Album.PageList[0].RectObjList.OfType<StampRect>().Single().IsTemplateRectObj);
                Assert.True(form.Album.PageList[0].RectObjList.OfType<StampRect>().Single().CanBeSelected);
                Assert.Empty(form.Album.PageList[1].RectObjList);
            }
            finally
            {
                template.History.HasChanges = false;
            }
            Close(form);
        }
    }
}
