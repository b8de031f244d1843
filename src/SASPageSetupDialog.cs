using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SAS
{
    /// <summary>
    /// The page setup of an album: paper, orientation, margins (shown in the unit set, kept in
    /// millimetres), the page numbers and the template. It edits the AlbumSettings it is given;
    /// TemplateFullPath tells the template chosen: empty for none, UNKNOWN when the file chosen
    /// could not be read (the template is then left as it is).
    /// </summary>
    public partial class SASPageSetupDialog : Form
    {
        public const string UNKNOWN = "<UNKNOWN>";

        protected AlbumSettings albumSettings;
        protected MeasurementUnitEnum measurementUnit = MeasurementUnitEnum.CM;
        protected bool showTemplatePanel = true;
        protected string templateFullPath = string.Empty;
        /// <summary>
        /// The papers of the size list, the last one the custom size.
        /// </summary>
        protected List<PaperSize> paperSizes = new List<PaperSize>();
        /// <summary>
        /// The files of the template list, the first one empty for no template.
        /// </summary>
        protected List<string> templateFiles = new List<string>();
        protected bool templateReadable = true;
        /// <summary>
        /// The settings the controls were filled with.
        /// </summary>
        protected AlbumSettings shownSettings;
        /// <summary>
        /// Set while the controls are filled, so their change events leave the values alone.
        /// </summary>
        protected bool filling;

        #region Properties

        public MeasurementUnitEnum MeasurementUnit
        {
            get { return measurementUnit; }
            set { measurementUnit = value; }
        }

        public AlbumSettings AlbumSettings
        {
            get { return albumSettings; }
            set { albumSettings = value; }
        }

        /// <summary>
        /// The album's own settings, which it takes back when its template is removed.
        /// </summary>
        public AlbumSettings BackupAlbumSettings { get; set; }

        public string TemplatePath { get; set; }

        /// <summary>
        /// The pattern after the file name of a template, e.g. ".tpl*".
        /// </summary>
        public string TemplateExtension { get; set; }

        public string TemplateFullPath
        {
            get { return templateFullPath; }
            set { templateFullPath = value ?? string.Empty; }
        }

        public bool ShowTemplatePanel
        {
            get { return showTemplatePanel; }
            set
            {
                showTemplatePanel = value;
                grpTemplate.Visible = value;
            }
        }

        #endregion

        public SASPageSetupDialog()
        {
            InitializeComponent();
            cbFirstPage.Items.AddRange(new object[] { Properties.Resources.SASPageSetupDialog_Left, Properties.Resources.SASPageSetupDialog_Right });
            // In the order of PageNumberLocationEnum.
            cbPageNumberLocation.Items.Add(Properties.Resources.SASPageSetupDialog_None);
            foreach (string vert in new[] { Properties.Resources.TextPositionVertEnum_Top, Properties.Resources.TextPositionVertEnum_Bottom })
            {
                foreach (string horz in new[] { Properties.Resources.TextPositionHorzEnum_Left, Properties.Resources.TextPositionHorzEnum_Center, Properties.Resources.TextPositionHorzEnum_Right })
                {
                    cbPageNumberLocation.Items.Add(vert + " " + horz.ToLower());
                }
            }
            foreach (PageRenumberOptionEnum option in Enum.GetValues(typeof(PageRenumberOptionEnum)))
            {
                cbPageRenumberOption.Items.Add(AlbumSettings.PageRenumberOptionToStringDictionary[option]);
            }
        }

        #region Fill

        /// <summary>
        /// The dialog is shown again for each page setup: the controls show what was set.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible && albumSettings != null)
            {
                filling = true;
                foreach (MeasurementNumericUpDown nu in new[] { nuPageWidth, nuPageHeight, nuMarginTop, nuMarginBottom, nuMarginLeft, nuMarginRight })
                {
                    nu.MeasurementUnit = measurementUnit;
                }
                FillPaperSizes();
                FillTemplates();
                ShowAlbumSettings(albumSettings);
                filling = false;
            }
            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// The papers of the printer, the paper of the album when the printer lacks it, and a
        /// custom size.
        /// </summary>
        protected void FillPaperSizes()
        {
            paperSizes.Clear();
            try
            {
                paperSizes.AddRange(Util.PrinterPaperSizes().Where(p => p.RawKind > 0));
            }
            catch (InvalidPrinterException e)
            {
                Util.WriteToLog(e);
            }
            if (albumSettings.RawKind > 0 && !paperSizes.Any(p => p.RawKind == albumSettings.RawKind))
            {
                PaperSize paperSize = new PaperSize(((PaperKind)albumSettings.RawKind).ToString(),
                    Util.MMToHundredsOfInch(albumSettings.PageWidth), Util.MMToHundredsOfInch(albumSettings.PageHeight));
                paperSize.RawKind = albumSettings.RawKind;
                paperSizes.Add(paperSize);
            }
            PaperSize custom = new PaperSize("Custom", 0, 0);
            custom.RawKind = 0;
            paperSizes.Add(custom);
            cbPaperSize.Items.Clear();
            paperSizes.ForEach(p => cbPaperSize.Items.Add(p.PaperName));
        }

        /// <summary>
        /// None, the templates in the template folder, and the album's template when it lies
        /// elsewhere.
        /// </summary>
        protected void FillTemplates()
        {
            templateReadable = true;
            templateFiles.Clear();
            templateFiles.Add(string.Empty);
            if (!string.IsNullOrEmpty(TemplatePath) && Directory.Exists(TemplatePath))
            {
                templateFiles.AddRange(Directory.GetFiles(TemplatePath, "*" + TemplateExtension).OrderBy(f => f));
            }
            int index = 0;
            if (templateFullPath != string.Empty)
            {
                index = templateFiles.FindIndex(f => string.Equals(f, templateFullPath, StringComparison.OrdinalIgnoreCase));
                if (index < 0)
                {
                    templateFiles.Add(templateFullPath);
                    index = templateFiles.Count - 1;
                }
                // The name as it was given, so that an unchanged choice is seen as such.
                templateFiles[index] = templateFullPath;
            }
            cbTemplate.Items.Clear();
            cbTemplate.Items.Add(Properties.Resources.SASPageSetupDialog_None);
            templateFiles.Skip(1).ToList().ForEach(f => cbTemplate.Items.Add(Path.GetFileNameWithoutExtension(f)));
            cbTemplate.SelectedIndex = index;
        }

        protected void ShowAlbumSettings(AlbumSettings settings)
        {
            bool wasFilling = filling;
            filling = true;
            shownSettings = settings;
            int paperIndex = paperSizes.FindIndex(p => p.RawKind == settings.RawKind && p.RawKind > 0);
            cbPaperSize.SelectedIndex = paperIndex >= 0 ? paperIndex : paperSizes.Count - 1;
            nuPageWidth.Measure = settings.PageWidth;
            nuPageHeight.Measure = settings.PageHeight;
            EnablePageSize();
            rbPortrait.Checked = !settings.Landscape;
            rbLandscape.Checked = settings.Landscape;
            nuMarginTop.Measure = settings.MarginTop;
            nuMarginBottom.Measure = settings.MarginBottom;
            nuMarginLeft.Measure = settings.MarginLeft;
            nuMarginRight.Measure = settings.MarginRight;
            chkMirrorMargins.Checked = settings.MirrorMargins;
            ShowMirrorMargins();
            cbFirstPage.SelectedIndex = (int)settings.PageType;
            cbPageNumberLocation.SelectedIndex = (int)settings.PageNumberLocation;
            cbPageRenumberOption.SelectedIndex = (int)settings.PageRenumberOption;
            filling = wasFilling;
        }

        protected void EnablePageSize()
        {
            bool custom = cbPaperSize.SelectedIndex == paperSizes.Count - 1;
            nuPageWidth.Enabled = custom;
            nuPageHeight.Enabled = custom;
        }

        /// <summary>
        /// Mirrored margins are those inside and outside, and then the first page is a left or a
        /// right one.
        /// </summary>
        protected void ShowMirrorMargins()
        {
            lblMarginLeft.Text = (chkMirrorMargins.Checked ? Properties.Resources.SASPageSetupDialog_Inside : Properties.Resources.SASPageSetupDialog_Left) + ":";
            lblMarginRight.Text = (chkMirrorMargins.Checked ? Properties.Resources.SASPageSetupDialog_Outside : Properties.Resources.SASPageSetupDialog_Right) + ":";
            cbFirstPage.Enabled = chkMirrorMargins.Checked;
        }

        #endregion

        /// <summary>
        /// The measure entered, or the one shown when it was left as it was, so that a measure
        /// is not changed by its rounding in the unit shown.
        /// </summary>
        protected float Measure(MeasurementNumericUpDown nu, float shownMM)
        {
            Util.TakeTypedValue(nu); // Mono workaround, see there
            decimal shown = Math.Round((decimal)(measurementUnit == MeasurementUnitEnum.CM ? shownMM : Util.MMToInch(shownMM)), nu.DecimalPlaces);
            return nu.Value == shown ? shownMM : nu.Measure;
        }

        #region Control events

        private void cbPaperSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnablePageSize();
            if (!filling && cbPaperSize.SelectedIndex >= 0 && cbPaperSize.SelectedIndex < paperSizes.Count - 1)
            {
                PaperSize paperSize = paperSizes[cbPaperSize.SelectedIndex];
                nuPageWidth.Measure = Util.HundredsOfInchToMM(paperSize.Width);
                nuPageHeight.Measure = Util.HundredsOfInchToMM(paperSize.Height);
            }
        }

        private void chkMirrorMargins_CheckedChanged(object sender, EventArgs e)
        {
            ShowMirrorMargins();
        }

        /// <summary>
        /// A template brings its own page settings: they are shown when it is chosen. Without a
        /// template the album's own settings come back.
        /// </summary>
        private void cbTemplate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (filling || cbTemplate.SelectedIndex < 0)
                return;
            string fileName = templateFiles[cbTemplate.SelectedIndex];
            templateReadable = true;
            if (fileName == templateFullPath)
            {
                ShowAlbumSettings(albumSettings);
            }
            else if (fileName == string.Empty)
            {
                ShowAlbumSettings(BackupAlbumSettings ?? albumSettings);
            }
            else
            {
                Template template = Template.FromFile(fileName, true);
                if (template == null)
                {
                    templateReadable = false;
                    MessageBox.Show(string.Format(Properties.Resources.SASPageSetupDialog_MsgCannotReadFile, fileName),
                        Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    ShowAlbumSettings(template.DefaultAlbumSettings);
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            PaperSize paperSize = paperSizes[cbPaperSize.SelectedIndex];
            albumSettings.RawKind = paperSize.RawKind;
            albumSettings.PageWidth = Measure(nuPageWidth, shownSettings.PageWidth);
            albumSettings.PageHeight = Measure(nuPageHeight, shownSettings.PageHeight);
            albumSettings.Landscape = rbLandscape.Checked;
            albumSettings.MarginTop = Measure(nuMarginTop, shownSettings.MarginTop);
            albumSettings.MarginBottom = Measure(nuMarginBottom, shownSettings.MarginBottom);
            albumSettings.MarginLeft = Measure(nuMarginLeft, shownSettings.MarginLeft);
            albumSettings.MarginRight = Measure(nuMarginRight, shownSettings.MarginRight);
            albumSettings.MirrorMargins = chkMirrorMargins.Checked;
            albumSettings.PageType = (PageTypeEnum)cbFirstPage.SelectedIndex;
            albumSettings.PageNumberLocation = (PageNumberLocationEnum)cbPageNumberLocation.SelectedIndex;
            albumSettings.PageRenumberOption = (PageRenumberOptionEnum)cbPageRenumberOption.SelectedIndex;
            if (showTemplatePanel)
            {
                templateFullPath = templateReadable ? templateFiles[cbTemplate.SelectedIndex] : UNKNOWN;
            }
            DialogResult = DialogResult.OK;
        }

        #endregion
    }
}
