using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SAS
{
    /// <summary>
    /// Shows a scanned sheet with the outlines of the items found on it, and beside it each item
    /// straightened as a thumbnail (a click selects or deselects one). Reads the sheet from a file
    /// and saves the items' images into a folder.
    /// </summary>
    public partial class ScanAndAnalyseControl : UserControl
    {
        protected List<ToolbarImage> items = new List<ToolbarImage>();

        public Bitmap ScanImage { get; protected set; }

        /// <summary>
        /// The saved images are named after it: "name_001.png", ...
        /// </summary>
        public string ScanName { get; protected set; }

        public List<ToolbarImage> Items
        {
            get { return items; }
        }

        /// <summary>
        /// The thumbnails the user selected, or all of them when none is selected.
        /// </summary>
        public List<ToolbarImage> SelectedItems
        {
            get
            {
                List<ToolbarImage> selected = items.Where(i => i.IsSelected).ToList();
                return selected.Count > 0 ? selected : new List<ToolbarImage>(items);
            }
        }

        public ScanAndAnalyseControl()
        {
            InitializeComponent();
        }

        #region sheet
        /// <summary>
        /// Reads the sheet from an image file; a file that is not an image is refused with a
        /// message and leaves the sheet shown before.
        /// </summary>
        public bool LoadFile(string fileName)
        {
            Bitmap bmp;
            try
            {
                bmp = (Bitmap)Util.LoadImage(fileName);
            }
            catch (Exception)
            {
                MessageBox.Show(string.Format(Properties.Resources.ScanAndAnalyseControl_MsgFileInvalid, fileName), Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            SetImage(bmp, Path.GetFileNameWithoutExtension(fileName));
            return true;
        }

        public void SetImage(Bitmap bmp, string scanName)
        {
            ClearItems();
            ScanImage = bmp;
            ScanName = scanName;
            sheetPictureBox.Invalidate();
        }

        /// <summary>
        /// The sheet as large as fits, keeping its proportions.
        /// </summary>
        protected RectangleF GetSheetRectangle()
        {
            float ratio = Math.Min((float)sheetPictureBox.ClientSize.Width / ScanImage.Width, (float)sheetPictureBox.ClientSize.Height / ScanImage.Height);
            return new RectangleF(0, 0, ScanImage.Width * ratio, ScanImage.Height * ratio);
        }

        private void sheetPictureBox_Paint(object sender, PaintEventArgs e)
        {
            if (ScanImage == null)
            {
                return;
            }
            RectangleF sheet = GetSheetRectangle();
            e.Graphics.DrawImage(ScanImage, sheet);
            float ratio = sheet.Width / ScanImage.Width;
            using (Font font = new Font(Font.FontFamily, 9, FontStyle.Bold))
            {
                foreach (ToolbarImage item in items)
                {
                    Rectangle r = item.ScanItem.RectMinMax;
                    using (Pen pen = new Pen(item.IsSelected ? Color.Blue : Color.Red, item.IsSelected ? 3 : 2))
                    {
                        e.Graphics.DrawRectangle(pen, r.X * ratio, r.Y * ratio, r.Width * ratio, r.Height * ratio);
                    }
                    e.Graphics.DrawString((items.IndexOf(item) + 1).ToString(), font, Brushes.Red, r.X * ratio + 2, r.Y * ratio + 2);
                }
            }
        }

        private void sheetPictureBox_Resize(object sender, EventArgs e)
        {
            sheetPictureBox.Invalidate();
        }
        #endregion

        #region items
        /// <summary>
        /// Adds an item cut out of the sheet; its thumbnail straightens it (ToolbarImage turns the
        /// item until its bounds are smallest).
        /// </summary>
        public ToolbarImage AddItem(Bitmap bmp, ScanItem scanItem, MeasurementUnitEnum measurementUnit)
        {
            ToolbarImage item = new ToolbarImage(bmp, scanItem, 0, 0, measurementUnit);
            item.Margin = new Padding(3);
            item.Click += item_Click;
            item.MouseHover += item_MouseHover;
            items.Add(item);
            itemsPanel.Controls.Add(item);
            sheetPictureBox.Invalidate();
            return item;
        }

        public void ClearItems()
        {
            itemsPanel.Controls.Clear();
            foreach (ToolbarImage item in items)
            {
                item.Dispose();
            }
            items.Clear();
            sheetPictureBox.Invalidate();
        }

        private void item_Click(object sender, EventArgs e)
        {
            ToolbarImage item = (ToolbarImage)sender;
            item.IsSelected = !item.IsSelected;
            sheetPictureBox.Invalidate();
        }

        private void item_MouseHover(object sender, EventArgs e)
        {
            ((ToolbarImage)sender).ShowToolTip();
        }

        /// <summary>
        /// Saves each item's straightened image as PNG into the folder, under the first free name
        /// made from ScanName; an item saved before keeps its file. Gives the files, or null after
        /// telling the user that the images could not be saved.
        /// </summary>
        public List<string> SaveImages(List<ToolbarImage> saveItems, string folder)
        {
            List<string> files = new List<string>();
            try
            {
                Directory.CreateDirectory(folder);
                int number = 1;
                foreach (ToolbarImage item in saveItems)
                {
                    if (item.FileName == null || !File.Exists(item.FileName))
                    {
                        string fileName;
                        do
                        {
                            fileName = Path.Combine(folder, string.Format("{0}_{1:000}.png", ScanName, number++));
                        }
                        while (File.Exists(fileName));
                        // Written through a stream: the folder may be written with a Windows
                        // separator (Constants.IMAGE_PATH), which Mono maps for streams only.
                        using (Bitmap bmp = item.GetPerfBitmap())
                        using (FileStream stream = File.Create(fileName))
                        {
                            bmp.Save(stream, ImageFormat.Png);
                        }
                        item.FileName = fileName;
                    }
                    files.Add(item.FileName);
                }
            }
            catch (Exception)
            {
                MessageBox.Show(Properties.Resources.ScanAndAnalyseControl_MsgImageSaveError, Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            return files;
        }
        #endregion
    }
}
