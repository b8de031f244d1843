using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SAS
{
    /// <summary>
    /// Scan and analyse: takes a scanned sheet (from a file or from the scanner), finds the stamps
    /// on it with ScanAnalyzer, straightens them and puts them on the album page, as pictures or
    /// into the selected stamp frames.
    /// </summary>
    public partial class ScanAndAnalyseForm : Form
    {
        /// <summary>
        /// Grey values this far from the sheet's background value count as background too.
        /// </summary>
        protected const int BACKGROUND_TOLERANCE = 40;

        /// <summary>
        /// Pictures put on the page stand this far apart.
        /// </summary>
        protected const float PICTURE_DISTANCE_MM = 5;

        /// <summary>
        /// The image folder and the measurement unit come from here.
        /// </summary>
        public ProgramSettings ProgramSettings { get; set; }

        /// <summary>
        /// Raised when the user asks to put the stamps on the page; the album window answers with
        /// AddToPage on its current page.
        /// </summary>
        public event EventHandler<EventArgs> OnAddToPage;

        public ScanAndAnalyseControl ScanAndAnalyseControl
        {
            get { return scanAndAnalyseControl; }
        }

        public ScanAndAnalyseForm()
        {
            InitializeComponent();
            Text = Ribbon.cmdButtonScanAndAnalyse_LabelTitle;
            ProgramSettings = new ProgramSettings();
            UpdateButtons();
        }

        protected void UpdateButtons()
        {
            analyseButton.Enabled = scanAndAnalyseControl.ScanImage != null;
            addToPageButton.Enabled = scanAndAnalyseControl.Items.Count > 0;
        }

        #region sheet
        public bool LoadFile(string fileName)
        {
            bool result = scanAndAnalyseControl.LoadFile(fileName);
            if (result)
            {
                statusLabel.Text = fileName;
            }
            UpdateButtons();
            return result;
        }

        /// <summary>
        /// Takes a sheet from the scanner; its stamps are saved as "Scan yyyyMMdd HHmmss_001.png", ...
        /// </summary>
        public void SetImage(Bitmap bmp)
        {
            string scanName = string.Format("Scan {0:yyyyMMdd HHmmss}", DateTime.Now);
            scanAndAnalyseControl.SetImage(bmp, scanName);
            statusLabel.Text = scanName;
            UpdateButtons();
        }

        private void openButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = Properties.Resources.AlbumForm_OpenImageFileTitle;
                dialog.Filter = Properties.Resources.AlbumForm_ImageFileOpenFilter;
                dialog.InitialDirectory = ProgramSettings.ImagePath;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    LoadFile(dialog.FileName);
                }
            }
        }
        #endregion

        #region analyse
        /// <summary>
        /// Finds the stamps on the sheet: the background value is read from the sheet's top and
        /// bottom strips, every scan line is searched for pixels off it, and each item found is cut
        /// out and straightened. A status window shows the progress and can cancel.
        /// </summary>
        public void Analyse()
        {
            scanAndAnalyseControl.ClearItems();
            buttonPanel.Enabled = false;
            using (StatusForm statusForm = new StatusForm())
            using (Graphics g = scanAndAnalyseControl.CreateGraphics())
            {
                statusForm.Title = Properties.Resources.ScanAndAnalyseForm_AnalyzingTitle;
                statusForm.Message = Properties.Resources.ScanAndAnalyseForm_Analyzing;
                statusForm.Show(this);
                Application.DoEvents();

                Util.TakeTypedValue(perforationNumericUpDown); // Mono workaround, see there
                ScanAnalyzer scanAnalyzer = new ScanAnalyzer(scanAndAnalyseControl.ScanImage, g, (float)perforationNumericUpDown.Value, grayscaleCheckBox.Checked);
                int background = scanAnalyzer.GetBackgroundValue();
                scanAnalyzer.FindStamps(Math.Max(0, background - BACKGROUND_TOLERANCE), Math.Min(255, background + BACKGROUND_TOLERANCE),
                    null,
                    (line, totalLines) =>
                    {
                        if (line % 20 == 0)
                        {
                            statusForm.Progress = 100 * line / totalLines;
                            Application.DoEvents();
                        }
                        return !statusForm.CancelPressed;
                    },
                    (index, totalStamps, bmp, scanItem, totalSkipped) =>
                    {
                        statusForm.Message = Properties.Resources.ScanAndAnalyseForm_Straightening;
                        statusForm.Progress = 0;
                        Application.DoEvents();
                        return true;
                    },
                    null,
                    (index, totalStamps, bmp, scanItem, totalSkipped) =>
                    {
                        scanAndAnalyseControl.AddItem(bmp, scanItem, ProgramSettings.MeasurementUnit);
                        statusForm.Progress = 100 * (index + 1) / totalStamps;
                        Application.DoEvents();
                        return !statusForm.CancelPressed;
                    },
                    null);
            }
            buttonPanel.Enabled = true;
            statusLabel.Text = string.Format(Properties.Resources.ScanAndAnalyseForm_StampsFound, scanAndAnalyseControl.Items.Count);
            UpdateButtons();
        }

        private void analyseButton_Click(object sender, EventArgs e)
        {
            Analyse();
        }
        #endregion

        #region page
        /// <summary>
        /// Saves the selected stamps (all when none is selected) into the image folder and puts
        /// them into the stamp frames selected on the page, one image a frame in turn, or else on
        /// the page as pictures.
        /// </summary>
        public void AddToPage(Page page, bool isTemplateEditing)
        {
            List<ToolbarImage> items = scanAndAnalyseControl.SelectedItems;
            List<string> files = scanAndAnalyseControl.SaveImages(items, ProgramSettings.ImagePath);
            if (files == null || files.Count == 0)
            {
                return;
            }
            // Taken from memory rather than read back: a file saved under Mono carries no
            // resolution, and the page sizes pictures by it.
            List<Image> images = items.Select(i => (Image)i.GetPerfBitmap()).ToList();
            List<Stamp> stamps = page.GetSelected().OfType<Stamp>().ToList();
            if (stamps.Count > 0)
            {
                page.EndEdit();
                page.OperationModifyStart(OperationEnum.opSetImage, stamps);
                for (int i = 0; i < stamps.Count; i++)
                {
                    stamps[i].Image = images[i % images.Count];
                }
                page.OperationModifyDone(OperationEnum.opSetImage, stamps);
            }
            else
            {
                AddPictures(page, images, isTemplateEditing);
            }
        }

        /// <summary>
        /// Puts the images on the page as pictures, in rows from the top left corner inside the
        /// margins, selected, as one step to undo.
        /// </summary>
        public static void AddPictures(Page page, List<Image> images, bool isTemplateEditing)
        {
            page.EndEdit();
            page.DeselectAllExceptFor(null);
            float widthMM = page.PageWidthCorrectedForLandscape - page.MarginLeft - page.MarginRight;
            float leftMM = 0;
            float topMM = 0;
            float rowHeightMM = 0;
            List<RectObj> pictures = new List<RectObj>();
            foreach (Image image in images)
            {
                Picture picture = new Picture(page.DefaultPictureSettings, 0, 0, page.PageScale, image);
                picture.IsTemplateRectObj = isTemplateEditing;
                if (leftMM > 0 && leftMM + picture.WidthMM > widthMM)
                {
                    leftMM = 0;
                    topMM += rowHeightMM + PICTURE_DISTANCE_MM;
                    rowHeightMM = 0;
                }
                picture.LeftMM = leftMM;
                picture.TopMM = topMM;
                leftMM += picture.WidthMM + PICTURE_DISTANCE_MM;
                rowHeightMM = Math.Max(rowHeightMM, picture.HeightMM);
                // Selected before they join the page, so that each keeps the others selected.
                picture.IsFirstSelected = pictures.Count == 0;
                picture.IsSelected = true;
                page.AddRectObj(picture);
                pictures.Add(picture);
            }
            page.OperationNewDone(OperationEnum.opPicture, pictures, false);
        }

        private void addToPageButton_Click(object sender, EventArgs e)
        {
            OnAddToPage?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        private void helpButton_Click(object sender, EventArgs e)
        {
            Util.ShowHelp(Constants.HELP_SCAN_AND_ANALYZE);
        }
    }
}
