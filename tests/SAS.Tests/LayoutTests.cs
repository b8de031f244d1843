using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SAS;
using Xunit;

namespace SAS.Tests
{
    public class LayoutTests : TempFolderTests
    {
        // An A4 page with 20 mm margins leaves 170 x 257 mm for the objects.
        static Page NewPage(Album album)
        {
            album.DefaultAlbumSettings.PageWidth = 210;
            album.DefaultAlbumSettings.PageHeight = 297;
            album.DefaultAlbumSettings.Landscape = false;
            album.DefaultAlbumSettings.MarginLeft = album.DefaultAlbumSettings.MarginRight = 20;
            album.DefaultAlbumSettings.MarginTop = album.DefaultAlbumSettings.MarginBottom = 20;
            return album.AddPage(true, false);
        }

        static GroupConfig Rows(float width, params int[] numbers)
        {
            GroupConfig group = new GroupConfig();
            group.AddRange(numbers.Select(n => new StampConfig { Number = n, StampType = StampTypeEnum.Rect, FrameWidth = width, FrameHeight = 25 }));
            return group;
        }

        static RectangleF Bounds(RectObj r)
        {
            return new RectangleF(r.LeftMM, r.TopMM, r.WidthMM, r.HeightMM);
        }

        static void AssertInsideMarginsWithoutOverlap(List<Stamp> stamps)
        {
            RectangleF printable = new RectangleF(0, 0, 170, 257);
            foreach (Stamp s in stamps)
            {
                Assert.True(printable.Contains(Bounds(s)), "outside the margins: " + Bounds(s));
                Assert.DoesNotContain(stamps, o => o != s && Bounds(o).IntersectsWith(Bounds(s)));
            }
        }

        [Fact]
        public void LayoutOfThreeStampsKeepsTheRowsInsideTheMargins()
        {
            Album album = new Album();
            Page page = NewPage(album);
            bool append = false;

            List<Stamp> stamps = page.CreateGroupFromGroupConfig(Rows(30, 2, 1));
            ArrangeResult result = page.ArrangeGroup(new LayoutConfig { LayoutMethod = LayoutMethodEnum.PreserveRows }, stamps, OperationEnum.opLayoutWizard, ref append);

            Assert.Equal(ArrangeResultCodeEnum.Success, result.ResultCode);
            Assert.Equal(3, result.NumberOfStampsArranged);
            Assert.NotEqual(0, stamps.Select(s => s.GroupId).Distinct().Single());
            AssertInsideMarginsWithoutOverlap(stamps);
            // The first row stays a row, left to right; the second lies below it.
            Assert.Equal(stamps[0].TopMM, stamps[1].TopMM, 2);
            Assert.True(stamps[0].RightMM < stamps[1].LeftMM);
            Assert.True(stamps[2].TopMM >= stamps[0].BottomMM + album.DefaultLayoutWizardSettings.DistanceBetweenStampsVertical - 0.01f);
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
        public void FramesTooWideGiveTheHorizontalErrorAndStayWhereTheyWere()
        {
            Album album = new Album();
            Page page = NewPage(album);
            bool append = false;
            List<Stamp> stamps = page.CreateGroupFromGroupConfig(Rows(200, 1, 1));
            List<RectangleF> before = stamps.Select(Bounds).ToList();

            ArrangeResult result = page.ArrangeGroup(new LayoutConfig { LayoutMethod = LayoutMethodEnum.SplitRowsIfNecessary }, stamps, OperationEnum.opLayoutWizard, ref append);

            Assert.Equal(ArrangeResultCodeEnum.ErrorHorizontal, result.ResultCode);
            Assert.Equal(before, stamps.Select(Bounds).ToList());
            Assert.False(append);
        }
    }
}
