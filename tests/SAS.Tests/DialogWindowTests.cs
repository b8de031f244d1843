using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using SAS;
using Xunit;

namespace SAS.Tests
{
    // Waits for the main window (AlbumForm.SetProgramSettings/GetProgramSettings, PageNumberChanged).
    public class DialogWindowTests : TempFolderTests
    {
        static T Control<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void SettingsChangedInTheSettingsFormAreSavedAndReadBack()
        {
            using (SettingsForm form = new SettingsForm())
            {
                form.ProgramSettings = new ProgramSettings();
                form.Show();
                Control<TextBox>(form, "txtAlbumPath").Text = "/data/albums";
                Control<NumericUpDown>(form, "nuBackupInterval").Value = 15;
                Control<ComboBox>(form, "cbLanguage").SelectedIndex = 1;
                Control<ComboBox>(form, "cbMeasurementUnit").SelectedIndex = 1;
                Control<CheckBox>(form, "chkShowCatalogOnStartup").Checked = false;
                Control<Button>(form, "btnOK").PerformClick();
            }
            ProgramSettings read = AlbumForm.GetProgramSettings(false);
            Assert.Equal("/data/albums", read.AlbumPath);
            Assert.Equal(15, read.BackupIntervalMin);
            Assert.Equal("nl", read.Culture.TwoLetterISOLanguageName);
            Assert.Equal(MeasurementUnitEnum.INCH, read.MeasurementUnit);
            Assert.False(read.ShowCatalogOnStartup);
        }

        [Fact]
        public void TheBackupIntervalTypedOverTheOneShownIsSaved()
        {
            using (SettingsForm form = new SettingsForm())
            {
                form.ProgramSettings = new ProgramSettings();
                form.Show();
                // Typed over the field as a user types (one key each): "5", OK, "3", OK.
                NumericUpDown nu = Control<NumericUpDown>(form, "nuBackupInterval");
                nu.Text = "5";
                Control<Button>(form, "btnOK").PerformClick();
                Assert.Equal(5, AlbumForm.GetProgramSettings(false).BackupIntervalMin);
                nu.Text = "3";
                Control<Button>(form, "btnOK").PerformClick();
                Assert.Equal(3, AlbumForm.GetProgramSettings(false).BackupIntervalMin);
            }
        }

        [Fact]
        public void SettingsAreOneForAllWindowsAndStaySavedWhenAnotherWindowClosesLast()
        {
            AlbumForm first = NewWindow();
            AlbumForm second = NewWindow();
            // As an image taken from the folder in the first window sets it
            first.ProgramSettings.ImagePath = folder;
            Answering(DialogResult.OK, () => Execute(second, "settingsRibbonButton"), dialog =>
            {
                Control<ComboBox>(dialog, "cbMeasurementUnit").SelectedIndex = 1;
                Control<Button>(dialog, "btnOK").PerformClick();
            });
            Close(second);

            Assert.Equal(MeasurementUnitEnum.INCH, first.ProgramSettings.MeasurementUnit);
            Close(first);
            ProgramSettings saved = AlbumForm.GetProgramSettings(false);
            Assert.Equal(MeasurementUnitEnum.INCH, saved.MeasurementUnit);
            Assert.Equal(folder, saved.ImagePath);
        }

        [Theory]
        [InlineData(PageRenumberOptionEnum.Always, new[] { "1", "A-7", "3", "A-8" })]
        [InlineData(PageRenumberOptionEnum.Never, new[] { "1", "A-7", "3", "4" })]
        public void AnEditedPageNumberRenumbersTheNextPagesAsTheOptionSays(PageRenumberOptionEnum option, string[] expected)
        {
            Album album = new Album();
            for (int i = 0; i < 4; i++)
            {
                album.AddPage(false, false).IsSelected = true;
            }
            album.DefaultAlbumSettings.PageRenumberOption = option;
            album.PageList[2].SetCustomPageSettings("3", true, true, true);
            // The window's renumbering, on a window with only its album.
            AlbumForm window = (AlbumForm)FormatterServices.GetUninitializedObject(typeof(AlbumForm));
            typeof(AlbumForm).GetField("album", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, album);
            Page page = album.PageList[1];
            string oldPageNumber = page.PageNumber;
            using (PageNumberForm form = new PageNumberForm())
            {
                form.PageNumber = page.PageNumber;
                form.SkipRenumbering = page.SkipRenumbering;
                form.ShowPageNumber = page.PageNumberVisible;
                form.PageNumber = "A-7";
                page.SetCustomPageSettings(form.PageNumber, form.SkipRenumbering, form.ShowPageNumber, false);
            }
            typeof(AlbumForm).GetMethod("PageNumberChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { page, oldPageNumber });
            Assert.Equal(expected, album.PageList.Select(p => p.PageNumber).ToArray());
        }
    }
}
