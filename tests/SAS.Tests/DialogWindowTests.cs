/*
 * Tests program settings saved through SettingsForm and shared between album windows, and page
 * renumbering after a page number is edited. The first test saves through the form, reads the
 * settings back with AlbumForm.GetProgramSettings, then deserialises an edited copy of the file to
 * check how a missing element is read. The second opens two windows, changes the unit from one and
 * an image path in the other, and checks that both reach the saved settings. The third calls the
 * private PageNumberChanged handler by reflection and undoes its result.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using SAS;
using Xunit;

namespace SAS.Tests
{
    // Waits for the main window (AlbumForm.SetProgramSettings/GetProgramSettings, PageNumberChanged).
    public class DialogWindowTests : TempFolderTests
    {
        [Fact]
        public void SettingsChangedInTheSettingsFormAreSavedAndReadBack()
        {
            // None before the first setup.
            Assert.Null(AlbumForm.GetProgramSettings(false));
            using (SettingsForm form = new SettingsForm())
            {
                form.ProgramSettings = new ProgramSettings();
                form.Show();
                Field<TextBox>(form, "txtAlbumPath").Text = "/data/albums";
                // Typed over the field as a user types it.
                Field<NumericUpDown>(form, "nuBackupInterval").Text = "15";
                // Index 1 gives Dutch in the language list and inches in the unit list, as the
                // asserts show.
                Field<ComboBox>(form, "cbLanguage").SelectedIndex = 1;
                Field<ComboBox>(form, "cbMeasurementUnit").SelectedIndex = 1;
                Field<CheckBox>(form, "chkShowCatalogOnStartup").Checked = false;
                Field<Button>(form, "btnOK").PerformClick();
            }
            ProgramSettings read = AlbumForm.GetProgramSettings(false);
            Assert.Equal("/data/albums", read.AlbumPath);
            Assert.Equal(15, read.BackupIntervalMin);
            Assert.Equal("nl", read.Culture.TwoLetterISOLanguageName);
            Assert.Equal(MeasurementUnitEnum.INCH, read.MeasurementUnit);
            Assert.False(read.ShowCatalogOnStartup);

            // A file of an older version without an optional element gives its default and reads on after it.
            string file = Directory.GetFiles(folder, "SASSettings.xml", SearchOption.AllDirectories).Single();
            // Removing FormWidth makes the file look like one written by an older version.
            string older = System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(file), "<FormWidth>.*</FormWidth>", "");
            read = (ProgramSettings)new XmlSerializer(typeof(ProgramSettings)).Deserialize(new StringReader(older));
            // -1 is the default for the missing FormWidth. ShowCatalogOnStartup still holds the
            // saved false, so reading went on past the gap.
            Assert.Equal(-1, read.FormWidth);
            Assert.False(read.ShowCatalogOnStartup);
        }

        [Fact]
        public void SettingsAreOneForAllWindowsAndStaySavedWhenAnotherWindowClosesLast()
        {
            AlbumForm first = NewWindow();
            AlbumForm second = NewWindow();
            // As an image taken from the folder in the first window sets it
            first.ProgramSettings.ImagePath = folder;
            // The settings are opened from the second window, yet the change must show in the
            // first.
            Answering(DialogResult.OK, () => Execute(second, "settingsRibbonButton"), dialog =>
            {
                Field<ComboBox>(dialog, "cbMeasurementUnit").SelectedIndex = 1;
                Field<Button>(dialog, "btnOK").PerformClick();
            });
            Close(second);

            // The second window has closed, and the first, which closes last, must save both its
            // ImagePath and the unit changed elsewhere.
            Assert.Equal(MeasurementUnitEnum.INCH, first.ProgramSettings.MeasurementUnit);
            Close(first);
            ProgramSettings saved = AlbumForm.GetProgramSettings(false);
            Assert.Equal(MeasurementUnitEnum.INCH, saved.MeasurementUnit);
            Assert.Equal(folder, saved.ImagePath);
        }

        [Fact]
        public void AnEditedPageNumberRenumbersTheNextPagesAsTheOptionSaysInOneUndoStep()
        {
            AlbumForm form = NewWindow();
            Album album = form.Album;
            // Together with the page a new window starts with, the album now has four pages,
            // numbered 1 to 4.
            for (int i = 0; i < 3; i++)
            {
                form.AddPage();
            }
            album.PageList[2].SetCustomPageSettings("3", true, true, true);
            Page page = album.PageList[1];
            // The handler is private, so it is called by reflection with the page and "2", the
            // number that page had before.
            System.Reflection.MethodInfo pageNumberChanged = typeof(AlbumForm).GetMethod("PageNumberChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

            // The page that skips renumbering keeps its number; the prefix is carried on.
            album.DefaultAlbumSettings.PageRenumberOption = PageRenumberOptionEnum.Always;
            page.SetCustomPageSettings("A-7", false, true, false);
            // With Always, the next page that renumbers (index 3) continues from A-7 as A-8,
            // keeping the prefix.
            pageNumberChanged.Invoke(form, new object[] { page, "2" });
            Assert.Equal(new[] { "1", "A-7", "3", "A-8" }, album.PageList.Select(p => p.PageNumber).ToArray());
            // A single Undo restores every number, so the edit and the renumbering form one undo
            // step.
            album.Undo();
            Assert.Equal(new[] { "1", "2", "3", "4" }, album.PageList.Select(p => p.PageNumber).ToArray());

            album.DefaultAlbumSettings.PageRenumberOption = PageRenumberOptionEnum.Never;
            page.SetCustomPageSettings("A-7", false, true, false);
            // With Never, only the edited page changes.
            pageNumberChanged.Invoke(form, new object[] { page, "2" });
            Assert.Equal(new[] { "1", "A-7", "3", "4" }, album.PageList.Select(p => p.PageNumber).ToArray());
        }
    }
}
