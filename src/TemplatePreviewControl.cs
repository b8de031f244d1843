/*
 * Shows a scrolling list of template thumbnails built from a list of file paths. Init passes the
 * paths to the FileNames setter, which clears the list, resets the progress bar and starts the
 * background worker. For each path, the worker marshals Work onto the UI thread. Work loads the
 * template's preview, draws it onto a rounded card and stores the card in loadedImage, then
 * reports progress with the path. The progress handler adds that stored card to the image list
 * along with an item pointing to it. Double-clicking an item raises OnTemplateSelect with the path
 * kept in the item's tooltip.
 */
namespace SAS
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    ///<summary>
    /// Title: Template preview
    /// Usage: Used to display all the template image thumbnails on the current directory
    /// </summary>
    public partial class TemplatePreviewControl : UserControl
    {
        /// <summary>
        /// Card size is 160 by 200 pixels, and the image list uses the same size; MARGIN is taken
        /// off each dimension to get the area the preview may fill.
        /// </summary>
        protected const int IMAGE_WIDTH = 120 + 40;
        protected const int IMAGE_HEIGHT = 160 + 40;
        protected const int MARGIN = 10;

        protected List<string> fileNames;
        /// <summary>
        /// Hand-off slot: Work writes the latest card here and backgroundWorker_ProgressChanged
        /// adds it to imageList1.
        /// </summary>
        protected Image loadedImage = null;
        protected ImageList imageList1 = new ImageList();

        protected BackgroundWorker backgroundWorker = new System.ComponentModel.BackgroundWorker();
        public event EventHandler<OpenFormEventArgs> OnTemplateSelect;

        protected string Title
        {
            set
            {
                this.label1.Text = value;
            }
        }

        protected List<string> FileNames
        {
            set
            {
                fileNames = value;
                templateListView.Clear();
                // An empty list hides the progress bar and its label; the worker still starts and
                // finishes at once.
                progressBar1.Visible = value.Count > 0;
                progressBar1.Value = 0;
                label2.Visible = progressBar1.Visible;
                backgroundWorker.RunWorkerAsync();
            }
        }

        public void Init(List<string> fileNames, string title)
        {
            // While a load is running, the call is ignored entirely, including the title, because
            // RunWorkerAsync would throw on a busy worker.
            if (backgroundWorker.IsBusy)
            {
                return;
            }
            this.FileNames = fileNames;
            this.Title = title;
        }

        protected void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            string filename = e.UserState as string;
            string caption = System.IO.Path.GetFileNameWithoutExtension(filename);

            imageList1.Images.Add(loadedImage);
            // Count - 1 is the index of the card just added; index 0 holds the placeholder icon
            // added in the constructor.
            ListViewItem lvi = new ListViewItem(caption, imageList1.Images.Count - 1);
            lvi.ToolTipText = filename;
            templateListView.Items.Add(lvi);

            progressBar1.Value = e.ProgressPercentage;
            // The bar and its label hide once a report reaches 100 percent.
            progressBar1.Visible = e.ProgressPercentage < 100;
            label2.Visible = progressBar1.Visible;
        }

        public void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            foreach (var fileName in fileNames)
            {
                // The loading runs on the UI thread through Invoke. DoEvents lets queued messages,
                // such as earlier progress reports, be handled between files. Cancellation is
                // checked after each file.
                Invoke((MethodInvoker)delegate
                {
                    Application.DoEvents();
                    Work(fileName);
                });
                if (backgroundWorker.CancellationPending)
                {
                    return;
                }
            }
        }

        public void Work(string fileName)
        {
            Bitmap bmp = GetPreviewImage(fileName);
            if (bmp != null)
            {
                loadedImage = ResizePreviewImage(bmp);
                // The percentage is the file's 1-based position over the count: the 2nd of 4 files
                // reports 2 * 100 / 4 = 50. IndexOf finds the first match, so a duplicate path
                // reports the earlier position. A file without a preview adds no item and reports
                // nothing.
                backgroundWorker.ReportProgress((fileNames.IndexOf(fileName) + 1) * 100 / fileNames.Count, fileName);
            }
        }

        public TemplatePreviewControl()
        {
            InitializeComponent();
            templateListView.LargeImageList = imageList1;
            templateListView.View = View.LargeIcon;

            imageList1.ImageSize = new Size(IMAGE_WIDTH, IMAGE_HEIGHT);
            // Placeholder at index 0, so real cards start at index 1.
            imageList1.Images.Add(SystemIcons.WinLogo);

            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_DoWork);
            this.backgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker_ProgressChanged);
        }

        /// <summary>
        /// Returns null when Template.FromFile yields no template.
        /// </summary>
        protected Bitmap GetPreviewImage(string fileName)
        {
            Template t = Template.FromFile(fileName, true);
            if (t == null)
            {
                return null;
            }
            return t.GetPreviewImage();
        }

        public bool ThumbnailCallback()
        {
            return false;
        }

        /// <summary>
        /// Scales the preview to fit 150 by 190 with its aspect ratio kept, then centres it on the
        /// card. For a 300 by 300 image, fw = 2 and fh is about 1.58, so w = 150 and h = 150,
        /// placed at (5, 25).
        /// </summary>
        protected Image ResizePreviewImage(Bitmap bmp)
        {
            float fw = bmp.Width / (float)(IMAGE_WIDTH - MARGIN);
            float fh = bmp.Height / (float)(IMAGE_HEIGHT - MARGIN);
            int w, h;
            if (fw > fh)
            {
                w = IMAGE_WIDTH - MARGIN;
                h = (int)Math.Floor(bmp.Height / fw);
            }
            else
            {
                w = (int)Math.Floor(bmp.Width / fh);
                h = IMAGE_HEIGHT - MARGIN;
            }

            Bitmap newBmp = new Bitmap(IMAGE_WIDTH, IMAGE_HEIGHT);
            using (Graphics g = Graphics.FromImage(newBmp))
            {
                GraphicsPath path = RoundedRectangle.Create(new Rectangle(0, 0, IMAGE_WIDTH - 1, IMAGE_HEIGHT - 1), 5);

                using (Brush brush = new SolidBrush(Color.FromArgb(255, 192, 128)))
                {
                    g.FillPath(brush, path);
                }
                using (Pen pen = new Pen(Color.Gray))
                {
                    g.DrawPath(pen, path);
                }

                // Width and height are reduced by one so the gray outline drawn over the image
                // stays inside the scaled area.
                Rectangle rect = new Rectangle((IMAGE_WIDTH - w) / 2, (IMAGE_HEIGHT - h) / 2, w - 1, h - 1);
                // A smooth shrink: the default one keeps only some pixel rows, so most of the
                // page's thin lines were lost from the small image (seen under Mono)
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(bmp, rect);
                using (Pen pen = new Pen(Color.Gray))
                {
                    g.DrawRectangle(pen, rect);
                }
            }
            return newBmp;
        }

        private void templateListView_DoubleClick(object sender, EventArgs e)
        {
            if (OnTemplateSelect != null && templateListView.SelectedIndices.Count == 1)
            {
                // The full path was stored as the tooltip when the item was added.
                string fileName = templateListView.SelectedItems[0].ToolTipText;
                OnTemplateSelect.Invoke(null, new OpenFormEventArgs(fileName, string.Empty));
            }
        }
    }
}
