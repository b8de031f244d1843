using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace SAS
{
    /// <summary>
    /// Docked pane that shows the images of the image folder as ToolbarImage tiles. A tile dragged
    /// onto a stamp puts its image into the stamp; dragged onto the page it becomes a picture (the
    /// page reads the dragged file as it reads files dropped from outside).
    /// </summary>
    public partial class ImageToolbarForm : DockContent
    {
        /// <summary>
        /// The files the page's drop code reads as images.
        /// </summary>
        protected static readonly string[] IMAGE_EXTENSIONS = { ".bmp", ".gif", ".jpg", ".jpeg", ".png", ".tif", ".tiff" };

        protected string imagePath;
        protected MeasurementUnitEnum measurementUnit = MeasurementUnitEnum.CM;
        protected ToolbarImage mouseDownImage;
        protected Point mouseDownPoint;

        #region properties
        /// <summary>
        /// The ribbon that shows the pane's context menu.
        /// </summary>
        public RibbonLib.Ribbon Ribbon { get; set; }

        /// <summary>
        /// The folder shown; setting another folder lists its images.
        /// </summary>
        public string ImagePath
        {
            get { return imagePath; }
            set
            {
                if (value != imagePath)
                {
                    imagePath = value;
                    LoadImages();
                }
            }
        }

        /// <summary>
        /// The unit the tiles give their size in.
        /// </summary>
        public MeasurementUnitEnum MeasurementUnit
        {
            get { return measurementUnit; }
            set
            {
                measurementUnit = value;
                foreach (ToolbarImage toolbarImage in ToolbarImages)
                {
                    toolbarImage.MeasurementUnit = value;
                }
            }
        }

        public List<ToolbarImage> ToolbarImages
        {
            get { return imagePanel.Controls.OfType<ToolbarImage>().ToList(); }
        }
        #endregion

        public ImageToolbarForm()
        {
            InitializeComponent();
            this.Text = Properties.Resources.ImageToolbarForm_ToolTipTitle;
            this.toolTip.ToolTipTitle = Properties.Resources.ImageToolbarForm_ToolTipTitle;
            this.toolTip.SetToolTip(this.imagePanel, Properties.Resources.ImageToolbarForm_ToolTipText);
        }

        #region images
        /// <summary>
        /// Makes a tile of each image of the image folder, in the order of their names, and watches
        /// the folder for changes.
        /// </summary>
        public void LoadImages()
        {
            this.folderWatcher.EnableRaisingEvents = false;
            foreach (ToolbarImage toolbarImage in ToolbarImages)
            {
                imagePanel.Controls.Remove(toolbarImage);
                toolbarImage.Bmp.Dispose();
                toolbarImage.ExtractedBmp.Dispose();
                toolbarImage.Dispose();
            }

            // The default folder is written with Windows separators, which only managed file access
            // maps elsewhere (not the image library, nor the folder watcher).
            string folder = String.IsNullOrEmpty(imagePath) ? null : imagePath.Replace('\\', Path.DirectorySeparatorChar);
            if (folder != null && !Directory.Exists(folder))
            {
                // Made when it is not there yet, so that what is saved into it later (e.g. scanned
                // stamps) shows.
                try
                {
                    Directory.CreateDirectory(folder);
                }
                catch (Exception)
                {
                }
            }
            if (folder != null && Directory.Exists(folder))
            {
                foreach (string fileName in Directory.GetFiles(folder).Where(f => IMAGE_EXTENSIONS.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f))
                {
                    Bitmap bmp;
                    try
                    {
                        bmp = (Bitmap)Util.LoadImage(fileName);
                    }
                    catch (Exception)
                    {
                        // Not an image after all (or still being written): left out.
                        continue;
                    }
                    ToolbarImage toolbarImage = new ToolbarImage(bmp, null, 0, 0, measurementUnit);
                    toolbarImage.ScanItem.IsStamp = false;
                    toolbarImage.FileName = fileName;
                    toolbarImage.Margin = new Padding(ToolbarImage.THUMBNAIL_MARGIN / 2);
                    toolbarImage.MouseDown += toolbarImage_MouseDown;
                    toolbarImage.MouseMove += toolbarImage_MouseMove;
                    toolbarImage.MouseUp += toolbarImage_MouseUp;
                    toolbarImage.MouseEnter += toolbarImage_MouseEnter;
                    toolbarImage.MouseLeave += toolbarImage_MouseLeave;
                    imagePanel.Controls.Add(toolbarImage);
                }

                // The watcher hands its events to the pane's thread through the pane's window, which a
                // pane not shown yet does not have.
                if (!IsHandleCreated)
                {
                    CreateHandle();
                }
                this.folderWatcher.Path = folder;
                this.folderWatcher.EnableRaisingEvents = true;
            }
        }

        /// <summary>
        /// A file of the folder came, went or changed: the list is made again once the folder has
        /// been quiet for a moment (a copy raises several events).
        /// </summary>
        private void folderWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            this.reloadTimer.Stop();
            this.reloadTimer.Start();
        }

        private void reloadTimer_Tick(object sender, EventArgs e)
        {
            this.reloadTimer.Stop();
            // A change seen just before the window closed reaches its pane no more
            if (!IsDisposed)
            {
                LoadImages();
            }
        }
        #endregion

        #region mouse
        private void toolbarImage_MouseDown(object sender, MouseEventArgs e)
        {
            ToolbarImage clicked = sender as ToolbarImage;
            foreach (ToolbarImage toolbarImage in ToolbarImages)
            {
                toolbarImage.IsSelected = toolbarImage == clicked;
            }
            mouseDownImage = e.Button == MouseButtons.Left ? clicked : null;
            mouseDownPoint = e.Location;
        }

        /// <summary>
        /// Dragging a tile hands its file to the page or stamp it is dropped on.
        /// </summary>
        private void toolbarImage_MouseMove(object sender, MouseEventArgs e)
        {
            if (mouseDownImage == sender && e.Button == MouseButtons.Left
                && (Math.Abs(e.X - mouseDownPoint.X) > SystemInformation.DragSize.Width / 2 || Math.Abs(e.Y - mouseDownPoint.Y) > SystemInformation.DragSize.Height / 2))
            {
                ToolbarImage toolbarImage = mouseDownImage;
                mouseDownImage = null;
                toolbarImage.HideToolTip();
                toolbarImage.DoDragDrop(new DataObject(DataFormats.FileDrop, new string[] { toolbarImage.FileName }), DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
            }
        }

        private void toolbarImage_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDownImage = null;
            if (e.Button == MouseButtons.Right && Ribbon != null)
            {
                Ribbon.ShowContextPopup((uint)RibbonMarkupCommands.cmdContextMapForImageToolbar, MousePosition.X, MousePosition.Y);
            }
        }

        private void imagePanel_MouseUp(object sender, MouseEventArgs e)
        {
            toolbarImage_MouseUp(sender, e);
        }

        private void toolbarImage_MouseEnter(object sender, EventArgs e)
        {
            (sender as ToolbarImage).ShowToolTip();
        }

        private void toolbarImage_MouseLeave(object sender, EventArgs e)
        {
            (sender as ToolbarImage).HideToolTip();
        }
        #endregion
    }
}
