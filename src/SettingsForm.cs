/*
 * Lets the user edit program settings in a dialog and writes them back on OK. Assigning the
 * ProgramSettings property fills the controls from the given object. The constructor does this
 * first with a fresh instance. btnOK_Click later writes the controls back into that same stored
 * object and passes it to AlbumForm.SetProgramSettings. The two combo boxes hold display strings
 * in the same order as cultureNames and measurementUnits, so a selected index maps back to a
 * culture name or unit through those lists. Changing either box redraws a sample position and date
 * through ShowExample.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace SAS
{
    /// <summary>
    /// Edits the program settings a user sets: folders, backup, language, measurement unit and
    /// the catalogue on start-up. OK saves them; the window then applies them.
    /// </summary>
    public partial class SettingsForm : Form
    {
        /// <summary>
        /// Culture names in dictionary key order. The constructor adds combo items in this same
        /// order, so an index into cbLanguage is also an index into this list.
        /// </summary>
        protected List<string> cultureNames = new List<string>(ProgramSettings.CultureToStringDictionary.Keys);
        protected List<MeasurementUnitEnum> measurementUnits = new List<MeasurementUnitEnum>(ProgramSettings.MeasurementUnitToStringDictionary.Keys);
        protected ProgramSettings programSettings;

        /// <summary>
        /// The settings edited; on OK they hold the values entered and are saved.
        /// </summary>
        public ProgramSettings ProgramSettings
        {
            get { return programSettings; }
            set
            {
                programSettings = value;
                txtAlbumPath.Text = programSettings.AlbumPath;
                txtTemplatePath.Text = programSettings.TemplatePath;
                txtImagePath.Text = programSettings.ImagePath;
                txtBackupPath.Text = programSettings.BackupPath;
                // NumericUpDown throws if Value is set outside Minimum..Maximum, so the stored
                // interval is clamped first; for example, if Maximum were 60, a stored 90 would
                // show as 60.
                nuBackupInterval.Value = Math.Max(nuBackupInterval.Minimum, Math.Min(nuBackupInterval.Maximum, programSettings.BackupIntervalMin));
                // Matched by two-letter language code. A culture that is not offered gives -1 and
                // falls back to the first entry.
                int cultureIndex = cultureNames.IndexOf(programSettings.Culture.TwoLetterISOLanguageName);
                cbLanguage.SelectedIndex = cultureIndex >= 0 ? cultureIndex : 0;
                // A unit missing from the list gives -1, which leaves the box with no selection.
                cbMeasurementUnit.SelectedIndex = measurementUnits.IndexOf(programSettings.MeasurementUnit);
                chkShowCatalogOnStartup.Checked = programSettings.ShowCatalogOnStartup;
            }
        }

        public SettingsForm()
        {
            InitializeComponent();
            foreach (string cultureName in cultureNames)
            {
                cbLanguage.Items.Add(ProgramSettings.CultureToStringDictionary[cultureName]);
            }
            foreach (MeasurementUnitEnum measurementUnit in measurementUnits)
            {
                cbMeasurementUnit.Items.Add(ProgramSettings.MeasurementUnitToStringDictionary[measurementUnit]);
            }
            // This must follow the item filling, because the setter selects by index. It also
            // makes programSettings non-null before OK can be clicked.
            ProgramSettings = new ProgramSettings();
        }

        /// <summary>
        /// Shows how a position and a date read in the language and unit chosen.
        /// </summary>
        protected void ShowExample()
        {
            // Either box can be without a selection, for example when the setter has set the
            // language but not yet the unit; the text is then left unchanged.
            if (cbLanguage.SelectedIndex < 0 || cbMeasurementUnit.SelectedIndex < 0)
                return;
            CultureInfo culture = new CultureInfo(cultureNames[cbLanguage.SelectedIndex]);
            // The same pair of numbers goes straight into the CM format and through Util.MMToInch
            // into the inch format. Both are formatted with the chosen culture, so its decimal
            // separator shows.
            const float x = 210, y = 297;
            // The "D" format appends today's date in the chosen culture's long date pattern.
            lblExample.Text = (measurementUnits[cbMeasurementUnit.SelectedIndex] == MeasurementUnitEnum.CM ?
                string.Format(culture, Properties.Resources.AlbumForm_PositionCM, x, y) :
                string.Format(culture, Properties.Resources.AlbumForm_PositionInch, Util.MMToInch(x), Util.MMToInch(y))) +
                Environment.NewLine + DateTime.Now.ToString("D", culture);
        }

        protected void BrowseFolder(TextBox textBox)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                // Opens at the folder already typed. The text box changes only when the user
                // confirms with OK, and the dialog is disposed either way.
                dialog.SelectedPath = textBox.Text;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    textBox.Text = dialog.SelectedPath;
            }
        }

        #region Control events

        private void btnAlbumPath_Click(object sender, EventArgs e)
        {
            BrowseFolder(txtAlbumPath);
        }

        private void btnTemplatePath_Click(object sender, EventArgs e)
        {
            BrowseFolder(txtTemplatePath);
        }

        private void btnImagePath_Click(object sender, EventArgs e)
        {
            BrowseFolder(txtImagePath);
        }

        private void btnBackupPath_Click(object sender, EventArgs e)
        {
            BrowseFolder(txtBackupPath);
        }

        private void cbLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowExample();
        }

        private void cbMeasurementUnit_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowExample();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Writes into the same programSettings object that the property setter stored.
            programSettings.AlbumPath = txtAlbumPath.Text;
            programSettings.TemplatePath = txtTemplatePath.Text;
            programSettings.ImagePath = txtImagePath.Text;
            programSettings.BackupPath = txtBackupPath.Text;
            Util.TakeTypedValue(nuBackupInterval); // Mono workaround, see there
            // The cast to int drops any fractional part.
            programSettings.BackupIntervalMin = (int)nuBackupInterval.Value;
            // A new CultureInfo is built from the name at the selected index, relying on the
            // list-to-combo order the constructor set up.
            programSettings.Culture = new CultureInfo(cultureNames[cbLanguage.SelectedIndex]);
            programSettings.MeasurementUnit = measurementUnits[cbMeasurementUnit.SelectedIndex];
            programSettings.ShowCatalogOnStartup = chkShowCatalogOnStartup.Checked;
            // Applied before DialogResult is set, because setting DialogResult on a modal form
            // closes it and makes ShowDialog return OK.
            AlbumForm.SetProgramSettings(programSettings);
            DialogResult = DialogResult.OK;
        }

        #endregion
    }
}
