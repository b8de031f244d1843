/*
 * Tests the layout wizard and the arrange wizard on an A4 album page, each test running with the
 * program's kept files in a fresh temp folder. Helpers set the page to 20 mm margins, build groups
 * of 30 by 25 mm rectangle frames and start LayoutWizardForm, Page.ArrangeGroup or
 * ConfirmArrangeForm on them. The stamps' millimetre bounds are then checked against the 170 x 257
 * mm area inside the margins, measured from its top-left corner, and checked for overlap, rows and
 * undo.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using SAS;
using Xunit;

namespace SAS.Tests
{
    public class WizardTests : TempFolderTests
    {
        // An A4 page with 20 mm margins leaves 170 x 257 mm for the objects.
        static Page NewPage(Album album)
        {
            album.DefaultAlbumSettings.PageWidth = 210;
            album.DefaultAlbumSettings.PageHeight = 297;
            // The chained assignments set both side margins, giving 210 - 2 * 20 = 170 mm across
            // and 297 - 2 * 20 = 257 mm down, the area the checks below use.
            album.DefaultAlbumSettings.MarginLeft = album.DefaultAlbumSettings.MarginRight = 20;
            album.DefaultAlbumSettings.MarginTop = album.DefaultAlbumSettings.MarginBottom = 20;
            return album.AddPage(true, false);
        }

        // The wizard as the layout command opens it, with one group per list of rows.
        static LayoutWizardForm Wizard(Album album, Page page, float width, params int[][] groups)
        {
            LayoutWizardForm form = new LayoutWizardForm();
            form.Page = page;
            form.MeasurementUnit = MeasurementUnitEnum.CM;
            form.LayoutWizardSettings = album.DefaultLayoutWizardSettings;
            // The list is emptied first so that the wizard lays out exactly the groups passed in.
            form.GroupConfigList.Clear();
            foreach (int[] rows in groups)
            {
                // Each int[] becomes one group: { 3, 2 } gives a group whose first row has three
                // frames and whose second row has two.
                form.GroupConfigList.Add(Rows(width, rows));
            }
            return form;
        }

        static GroupConfig Rows(float width, params int[] numbers)
        {
            GroupConfig group = new GroupConfig();
            // Each number becomes one StampConfig whose Number is the frame count of that row, so
            // Rows(30, 3, 2) yields 5 frames, each 30 mm wide and 25 mm high.
            group.AddRange(numbers.Select(n => new StampConfig { Number = n, StampType = StampTypeEnum.Rect, FrameWidth = width, FrameHeight = 25 }));
            return group;
        }

        static List<Stamp> Stamps(Page page)
        {
            // Only Stamp objects count, so a Text on the page is left out of the checks.
            return page.RectObjList.OfType<Stamp>().ToList();
        }

        static RectangleF Bounds(RectObj r)
        {
            return new RectangleF(r.LeftMM, r.TopMM, r.WidthMM, r.HeightMM);
        }

        static void AssertInsideMarginsWithoutOverlap(List<Stamp> stamps)
        {
            foreach (Stamp s in stamps)
            {
                // RectangleF.Contains includes the edges, so a frame that touches the margin line
                // still passes.
                Assert.True(new RectangleF(0, 0, 170, 257).Contains(Bounds(s)), "outside the margins: " + Bounds(s));
                // IntersectsWith is strict, so neighbouring frames that only share an edge do not
                // count as overlapping.
                Assert.DoesNotContain(stamps, o => o != s && Bounds(o).IntersectsWith(Bounds(s)));
            }
        }

        [Fact]
        public void LayoutWizardPlacesTwoRowsInsideTheMargins()
        {
            Album album = new Album();
            Page page = NewPage(album);

            using (LayoutWizardForm form = Wizard(album, page, 30, new[] { 3, 2 }))
            {
                // One group was passed in, so LayoutGroups gives a single result.
                Assert.Equal(ArrangeResultCodeEnum.Success, form.LayoutGroups().Single().ResultCode);
            }

            List<Stamp> stamps = Stamps(page);
            Assert.Equal(5, stamps.Count);
            AssertInsideMarginsWithoutOverlap(stamps);
            // Three frames share the top row, the other two share a row below it.
            List<float> tops = stamps.Select(s => s.TopMM).Distinct().OrderBy(t => t).ToList();
            Assert.Equal(2, tops.Count);
            Assert.Equal(3, stamps.Count(s => s.TopMM == tops[0]));
            // The second row must start at least one frame height, 25 mm, below the first.
            Assert.True(tops[1] >= tops[0] + 25);
        }

        [Fact]
        public void LayoutWizardGroupTooWideGivesTheHorizontalErrorAndPlacesNothing()
        {
            Album album = new Album();
            Page page = NewPage(album);

            using (LayoutWizardForm form = Wizard(album, page, 200, new[] { 3, 2 }))
            {
                // One 200 mm frame is already wider than the 170 mm between the margins.
                Assert.Equal(ArrangeResultCodeEnum.ErrorHorizontal, form.LayoutGroups().Single().ResultCode);
            }

            Assert.Empty(Stamps(page));
            // A failed layout adds no stamps and records no undo step.
            Assert.False(album.History.CanUndo);
        }

        [Fact]
        public void ArrangeSplitsARowTooWideForThePage()
        {
            Album album = new Album();
            Page page = NewPage(album);
            bool append = false;
            // Six frames of 30 mm and their distances need 195 mm; 160 mm are free inside the
            // border distances.
            List<Stamp> stamps = page.CreateGroupFromGroupConfig(Rows(30, 6));

            ArrangeResult result = page.ArrangeGroup(new LayoutConfig { LayoutMethod = LayoutMethodEnum.SplitRowsIfNecessary }, stamps, OperationEnum.opArrangeWizard, ref append);

            Assert.Equal(ArrangeResultCodeEnum.Success, result.ResultCode);
            Assert.Equal(6, result.TotalNumberOfStampsArranged);
            Assert.Equal(2, stamps.Select(s => s.TopMM).Distinct().Count());
            AssertInsideMarginsWithoutOverlap(stamps);
        }

        [Fact]
        public void OneUndoTakesTheWholeLayoutBack()
        {
            Album album = new Album();
            Page page = NewPage(album);
            using (LayoutWizardForm form = Wizard(album, page, 30, new[] { 2 }))
            {
                form.LayoutGroups();
            }
            // These are the two frames of the first run, the state the first undo must restore.
            List<RectangleF> before = Stamps(page).Select(Bounds).ToList();

            // Two groups in one run are one step.
            using (LayoutWizardForm form = Wizard(album, page, 30, new[] { 3, 2 }, new[] { 1 }))
            {
                Assert.All(form.LayoutGroups(), r => Assert.Equal(ArrangeResultCodeEnum.Success, r.ResultCode));
            }
            // The first run placed 2 frames and this run 3 + 2 + 1, so there are 8.
            Assert.Equal(8, Stamps(page).Count);
            album.Undo();

            Assert.Equal(before, Stamps(page).Select(Bounds).ToList());
            album.Undo();
            // A second undo takes back the first run, which leaves an empty page.
            Assert.Empty(Stamps(page));
        }

        [Fact]
        public void ArrangeWizardArrangesTheSelectedGroupThenTheCompleteGroups()
        {
            Album album = new Album();
            Page page = NewPage(album);
            using (LayoutWizardForm form = Wizard(album, page, 30, new[] { 3, 2 }, new[] { 2 }))
            {
                form.LayoutGroups();
            }
            List<Stamp> stamps = Stamps(page);
            // Every frame is moved away from its laid-out place, so the changes made by Arrange
            // can be seen.
            stamps.ForEach(s => s.MoveMM(10, 60));
            List<Stamp> first = stamps.Where(s => s.GroupId == stamps[0].GroupId).ToList();
            List<Stamp> second = stamps.Except(first).ToList();
            List<RectangleF> secondBefore = second.Select(Bounds).ToList();
            // The first group has 3 + 2 frames, so index 4 is its last; selecting this one frame
            // marks which group is arranged.
            first[4].IsSelected = true;
            LayoutConfig centered = new LayoutConfig { HorzAlignmentGroup = LayoutConfig.HorzAlignmentGroupEnum.Center };

            using (ConfirmArrangeForm form = new ConfirmArrangeForm())
            {
                Assert.True(form.Arrange(page, centered));
                // The selected group goes to the top, centred: 3 frames and 2 distances are 96 mm.
                Assert.Equal(37, first.Min(s => s.LeftMM), 1);
                Assert.Equal(5, first.Min(s => s.TopMM), 1);
                // With CompleteGroups still off, the unselected group keeps its moved bounds.
                Assert.Equal(secondBefore, second.Select(Bounds).ToList());

                // Turning this on makes Arrange also place the other groups.
                form.CompleteGroups = true;
                Assert.True(form.Arrange(page, centered));
            }
            Assert.NotEqual(secondBefore, second.Select(Bounds).ToList());
            AssertInsideMarginsWithoutOverlap(stamps);
            album.Undo();
            // One undo takes back only the second Arrange, so the other group returns to where it
            // was moved.
            Assert.Equal(secondBefore, second.Select(Bounds).ToList());
        }

        [Fact]
        public void ArrangeWizardPlacesBlocksInTheSpacesThatTakeThem()
        {
            Album album = new Album();
            Page page = NewPage(album);
            List<Stamp> above = page.CreateGroupFromGroupConfig(Rows(30, 2));
            List<Stamp> below = page.CreateGroupFromGroupConfig(Rows(30, 2));
            for (int i = 0; i < 2; i++)
            {
                // The frames sit at 0 and 35 mm, 30 mm wide each with 5 mm between them.
                above[i].LeftMM = below[i].LeftMM = 35 * i;
                above[i].TopMM = 2;
                // A top of 225 puts the bottom at 250, inside the 257 mm area.
                below[i].TopMM = 225;
            }
            // A text across the page leaves room for one row above it and one below it
            Text text = new Text(album.DefaultTextSettings, 0, 0, 1f, null);
            page.AddRectObj(text);
            text.TextString = "Netherlands";
            // The text covers the full width from 40 to 210 mm, leaving 0 to 40 and 210 to 257 for
            // the rows.
            text.TopMM = 40; text.WidthMM = 170; text.HeightMM = 170;

            Assert.True(ConfirmArrangeForm.ArrangeCompleteGroups(page, new LayoutConfig()));
            Assert.All(above, s => Assert.True(s.BottomMM < 40));
            Assert.All(below, s => Assert.True(s.TopMM > 210));
            // A group whose first stamp lies in the margin finds no room, and its stamps stay
            above[0].HeightMM = 15;
            // With height 15 and top -18 the frame ends at -3, wholly above the margin area.
            above[0].TopMM = -18;
            Assert.False(ConfirmArrangeForm.ArrangeCompleteGroups(page, new LayoutConfig()));
            // A failed arrangement removes no stamps.
            Assert.Equal(4, Stamps(page).Count);

            // Two blocks, one above the other, do not fit the widest space, only the next one:
            // that one is used and given back as what is left of it
            BlockList blocks = new BlockList { new Block { above[0] }, new Block { below[0] } };
            RectangleF wideLow = new RectangleF(0, 0, 120, 30), narrowHigh = new RectangleF(0, 100, 80, 100);
            // The spaces are given with narrowHigh first, and yet after the call wideLow is at
            // position 0.
            OptimizationItem item = new OptimizationItem(blocks, new List<RectangleF> { narrowHigh, wideLow });
            // The private ArrangeBlocks is reached by reflection and called with the item and a
            // start value of 0.
            int used = (int)typeof(Page).GetMethod("ArrangeBlocks", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { new LayoutConfig(), item, 0 });
            Assert.Equal(1, used);
            Assert.Equal(wideLow, item.EmptySpaceList[0]);
            Assert.True(narrowHigh.Contains(Bounds(below[0])));
            // The second entry is what is left of narrowHigh, and it begins below the placed
            // block.
            Assert.True(item.EmptySpaceList[1].Top > below[0].BottomMM);
        }
    }
}
