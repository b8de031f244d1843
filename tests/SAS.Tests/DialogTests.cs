/*
 * Opens single dialogs directly, drives their private controls through Field and checks what they
 * hand back. The snap-line and page-setup dialogs take entries in inches while keeping
 * millimetres, and the tests check that untouched values are not rounded through inches. The find
 * dialog is checked stepping through text across album pages in each direction. Buttons are
 * pressed with PerformClick so that their Click handlers run as they would for a user.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SAS;
using Xunit;

namespace SAS.Tests
{
    public class DialogTests : TempFolderTests
    {
        static void Click(Form form, string name)
        {
            Field<Button>(form, name).PerformClick();
        }

        [Fact]
        public void AboutBoxShowsTheVersionAndUnregisteredTheEvaluationText()
        {
            using (AboutForm form = new AboutForm())
            {
                // The form is shown first so its setup has run before the labels are read.
                form.Show();
                Assert.Equal(string.Format("Version {0}.{1}", Constants.VERSION_MAJOR, Constants.VERSION_MINOR), Field<Label>(form, "lblVersion").Text);
                Assert.Equal(SAS.Properties.Resources.AboutForm_MsgEvaluationVersion, Field<Label>(form, "lblLicense").Text);
                Assert.True(Field<LinkLabel>(form, "lnkBuyNow").Visible);
                Assert.True(Field<Button>(form, "btnOK").Visible);
            }
        }

        [Fact]
        public void SnapLinePositionsEnteredInInchesComeBackInMillimetres()
        {
            using (SnapLinePropertiesForm form = new SnapLinePropertiesForm())
            {
                // Positions are held in millimetres while the spin box shows inches, at 25.4 mm to
                // the inch.
                form.MeasurementUnit = MeasurementUnitEnum.INCH;
                form.PositionsHorzMM = new List<float> { 60f, 12.345f };
                form.PositionsVertMM = new List<float> { 10f, 30f };
                form.InitPositionHorzMM = 60f;
                // 29.9 mm lies nearest the 30 mm vertical line, so that line is selected and later
                // removed.
                form.InitPositionVertMM = 29.9f;
                form.Show();
                MeasurementNumericUpDown nuHorz = Field<MeasurementNumericUpDown>(form, "nuHorz");
                // The clicked line is selected; its new place replaces it.
                nuHorz.Value = 2m;
                // 2 in replaces the selected 60 mm line with 50.8 mm (2 × 25.4).
                Click(form, "btnChangeHorz");
                nuHorz.Value = 1.5m;
                // 1.5 in adds 38.1 mm. The list comes back in ascending order, with 12.345 first.
                Click(form, "btnAddHorz");
                Click(form, "btnRemoveVert");
                // The line left alone keeps its exact place, not its rounding in inches.
                Assert.Equal(new[] { 12.345f, 38.1f, 50.8f }, form.PositionsHorzMM.ToArray(), new FloatComparer());
                Assert.Equal(new[] { 10f }, form.PositionsVertMM.ToArray());
            }
        }

        /// <summary>
        /// Compares within 0.001 to absorb float error from the conversion, so that, for example, 2
        /// × 25.4 need not be exactly 50.8f.
        /// </summary>
        class FloatComparer : IEqualityComparer<float>
        {
            public bool Equals(float a, float b) { return System.Math.Abs(a - b) < 0.001f; }
            /// <summary>
            /// A constant hash keeps near-equal values from landing in different buckets.
            /// </summary>
            public int GetHashCode(float f) { return 0; }
        }

        [Fact]
        public void FindInEachDirectionGoesToTheNextTextOverThePages()
        {
            // One text per page: "Red stamp" on page 0, "Blue stamp" on 1 and "Red frame" on 2. A
            // search for "red", matched regardless of case, therefore hits pages 0 and 2.
            Album album = new Album();
            foreach (string s in new[] { "Red stamp", "Blue stamp", "Red frame" })
            {
                Text text = new Text(album.DefaultTextSettings, 0, 0, 1f, null);
                // As the window does, the page added becomes the current page.
                Page page = album.AddPage(true, false);
                page.IsSelected = true;
                page.AddRectObj(text);
                text.TextString = s;
            }
            using (FindAndReplaceForm form = new FindAndReplaceForm())
            {
                FindResult result = null;
                // The form only raises OnFindNext. The handler runs Album.FindNext and stores the
                // result that findNext reads.
                form.OnFindNext += (sender, e) => result = album.FindNext(e);
                Field<TextBox>(form, "txtFind").Text = "red";
                ComboBox direction = Field<ComboBox>(form, "cbDirection");
                // Found page, or -1 when the end is reached and going on must be confirmed.
                System.Func<int> findNext = () =>
                {
                    form.FindNext(FindActionEnum.Find);
                    // -1 marks the point where the search reached the end and asks whether to
                    // continue from the other end.
                    return result.ConfirmContinueFromBeginningOrEnd ? -1 : result.PageLocation.PageIndex;
                };

                // Forwards from page 0, the hit on the selected page itself comes first, then page
                // 2, then the end.
                album.PageList[0].IsSelected = true;
                direction.SelectedIndex = (int)FindDirectionEnum.Forwards;
                Assert.Equal(new[] { 0, 2, -1 }, new[] { findNext(), findNext(), findNext() });

                album.PageList[2].IsSelected = true;
                // Backwards from page 2 mirrors this: 2, then 0, then the start.
                direction.SelectedIndex = (int)FindDirectionEnum.Backwards;
                Assert.Equal(new[] { 2, 0, -1 }, new[] { findNext(), findNext(), findNext() });

                album.PageList[1].IsSelected = true;
                direction.SelectedIndex = (int)FindDirectionEnum.All;
                // With All from page 1, the search finds page 2 and then asks to wrap instead of
                // going straight on to page 0.
                Assert.Equal(new[] { 2, -1 }, new[] { findNext(), findNext() });
            }
        }

        [Fact]
        public void PageSetupKeepsMillimetresAndTakesWhatIsEntered()
        {
            AlbumSettings settings = new AlbumSettings();
            // 12.345 mm is a value no inch entry produces, so it shows whether untouched margins
            // were rounded.
            settings.MarginTop = 12.345f;
            using (SASPageSetupDialog dialog = new SASPageSetupDialog())
            {
                dialog.MeasurementUnit = MeasurementUnitEnum.INCH;
                dialog.AlbumSettings = settings;
                // One object serves as both the settings and their backup. OK writes into it, so
                // the asserts read it after the dialog is gone.
                dialog.BackupAlbumSettings = settings;
                dialog.TemplatePath = System.IO.Path.GetTempPath();
                dialog.TemplateExtension = ".none*";
                dialog.TemplateFullPath = string.Empty;
                dialog.Show();
                Field<MeasurementNumericUpDown>(dialog, "nuMarginLeft").Value = 0.5m;
                Field<ComboBox>(dialog, "cbPageNumberLocation").SelectedIndex = (int)PageNumberLocationEnum.BottomRight;
                Field<ComboBox>(dialog, "cbPageRenumberOption").SelectedIndex = (int)PageRenumberOptionEnum.Always;
                Click(dialog, "btnOK");
            }
            Assert.Equal(12.345f, settings.MarginTop);
            // 0.5 in becomes 12.7 mm, compared to three decimal places.
            Assert.Equal(12.7f, settings.MarginLeft, 3);
            Assert.Equal(PageNumberLocationEnum.BottomRight, settings.PageNumberLocation);
            Assert.Equal(PageRenumberOptionEnum.Always, settings.PageRenumberOption);
        }
    }
}
