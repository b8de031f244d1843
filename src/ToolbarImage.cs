/*
 * A 100 by 100 toolbar tile showing one scanned item. The constructor wraps the whole bitmap in a
 * ScanItem when none is given, then rotates it. PreProcessImage cuts out the item's rotated,
 * flipped and optionally grayscale area into ExtractedBmp. The stamp and frame sizes in
 * millimetres are then derived. Painting trims the perforation margins with GetPerfBitmap and
 * scales the result into the tile, and the border's colour and width show IsSelected. Reinit
 * repeats the extraction after the ScanItem changes, and SetSize replaces the sizes and then calls
 * Reinit. The static overloads run the same bitmap steps without a tile.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Xml.XPath;
using System.Windows.Forms;

namespace SAS
{
    /// <summary>
    /// Drawing class for item in ToolBar
    /// </summary>
    public class ToolbarImage : UserControl
    {
        public const int THUMBNAIL_WIDTH = 100;
        public const int THUMBNAIL_HEIGHT = 100;
        /// <summary>
        /// Besides the tile size, THUMBNAIL_MARGIN is how far below the cursor the tooltip appears.
        /// </summary>
        public const int THUMBNAIL_MARGIN = 10;

        /// <summary>
        /// The picture fits within 89 by 89, leaving room for the border inside the 100-pixel tile.
        /// </summary>
        protected const int PICTURE_WIDTH = 89;
        protected const int PICTURE_HEIGHT = 89;

        protected bool isSelected = false;
        protected ToolTip toolTip = new ToolTip();

        public event EventHandler OnSelect;

        public Bitmap Bmp { get; set; }
        public Bitmap ExtractedBmp { get; set; }
        public ScanItem ScanItem { get; set; }
        public int GroupId { get; set; }
        public bool SizeAutomatically { get; set; }
        public float StampWidthMM { get; set; }
        public float StampHeightMM { get; set; }
        public float DistanceBetweenFrameAndStamp { get; set; }
        public float FrameWidthMM { get; set; }
        public float FrameHeightMM { get; set; }
        public string FileName { get; set; }
        public virtual MeasurementUnitEnum MeasurementUnit { get; set;}

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            // Only a real change repaints and raises OnSelect, which passes null event args.
            set
            {
                bool change = ((this.isSelected != value));
                this.isSelected = value;
                if (change)
                {
                    Rectangle rect = new Rectangle(0, 0, THUMBNAIL_WIDTH, THUMBNAIL_HEIGHT);
                    Region region = new Region();
                    region.MakeEmpty();
                    region.Union(rect);

                    Rectangle rect1 = rect;
                    rect1.Inflate(-3, -3);
                    // The invalidated region is the tile minus a rectangle inset by 3, a 3-pixel
                    // ring matching the width of the selected border pen.
                    region.Exclude(rect1);
                    Invalidate(region);

                    if (OnSelect != null)
                    {
                        OnSelect.Invoke(this, null);
                    }
                }
            }
        }

        public ToolbarImage()
        {
        }

        public ToolbarImage(Bitmap bmp, ScanItem scanItem, int groupId, float distanceBetweenFrameAndStamp, MeasurementUnitEnum measurementUnit, float frameWidthMM = 0, float frameHeightMM = 0)
        {
            this.MeasurementUnit = measurementUnit;
            this.SizeAutomatically = true;
            this.Width = THUMBNAIL_WIDTH;
            this.Height = THUMBNAIL_HEIGHT;
            this.DistanceBetweenFrameAndStamp = distanceBetweenFrameAndStamp;

            this.Bmp = bmp;
            // With no ScanItem, one covering the whole bitmap is made at the bitmap's horizontal
            // resolution.
            this.ScanItem = scanItem == null ? new ScanItem(new Rectangle(0, 0, bmp.Width, bmp.Height), bmp.HorizontalResolution) : scanItem;

            this.GroupId = groupId;

            // ScanItem geometry needs a Graphics of this control; it is disposed once extraction
            // is done.
            using (Graphics g = this.CreateGraphics())
            {
                this.ScanItem.Rotate(g);
                PreProcessImage(g);
            }

            // When both frame sizes are zero, sizes come from the extracted bitmap: with a
            // distance of 2 mm and a stamp of 30 by 40 mm, the frame is 34 by 44 mm. Otherwise the
            // given frame is used and the stamp is the frame less twice the distance.
            if ((frameWidthMM == 0) && (frameHeightMM == 0))
            {
                // The horizontal resolution converts both width and height.
                StampWidthMM = Util.PixelToMM(this.ExtractedBmp.Width, bmp.HorizontalResolution);
                StampHeightMM = Util.PixelToMM(this.ExtractedBmp.Height, bmp.HorizontalResolution);

                FrameWidthMM = StampWidthMM + 2 * DistanceBetweenFrameAndStamp;
                FrameHeightMM = StampHeightMM + 2 * DistanceBetweenFrameAndStamp;
            }
            else
            {
                StampWidthMM = frameWidthMM - 2 * DistanceBetweenFrameAndStamp;
                StampHeightMM = frameHeightMM - 2 * DistanceBetweenFrameAndStamp;
                FrameWidthMM = frameWidthMM;
                FrameHeightMM = frameHeightMM;
            }

            this.toolTip.UseAnimation = true;
            this.toolTip.UseFading = true;
            this.toolTip.IsBalloon = false;
            this.toolTip.Active = true;
        }

        public void HideToolTip()
        {
            try
            {
                // Hide can throw once the control's handle is gone; errors are swallowed because
                // Dispose calls this.
                this.toolTip.Hide(this);
            }
            catch
            {
            }
        }

        public void ShowToolTip()
        {
            string title = (this.ScanItem.IsStamp ? Properties.Resources.ToolbarImage_ToolTipTitleStamp : Properties.Resources.ToolbarImage_ToolTipTitleImage);
            // A stamp shows its frame size, while an image shows its stamp size less the four
            // perforation margins.
            float w = this.ScanItem.IsStamp ? this.FrameWidthMM : this.StampWidthMM - this.ScanItem.PerforationSizeLeftMM - this.ScanItem.PerforationSizeRightMM;
            float h = this.ScanItem.IsStamp ? this.FrameHeightMM : this.StampHeightMM - this.ScanItem.PerforationSizeTopMM - this.ScanItem.PerforationSizeBottomMM;
            string value;
            // CM shows millimetres; any other unit is converted to inches.
            if (this.MeasurementUnit == MeasurementUnitEnum.CM)
            {
                value = String.Format(Properties.Resources.ToolbarImage_ToolTipTextMM, w, h);
            }
            else
            {
                value = String.Format(Properties.Resources.ToolbarImage_ToolTipTextInch, Util.MMToInch(w), Util.MMToInch(h));
            }
            this.toolTip.ToolTipTitle = title;
            // The tooltip stays for 5000 ms, placed THUMBNAIL_MARGIN pixels below the cursor.
            this.toolTip.Show(value, this, this.PointToClient(new Point(MousePosition.X, MousePosition.Y + THUMBNAIL_MARGIN)), 5000);
        }

        public virtual void Reinit()
        {
            // CreateGraphics needs a live control, so a disposed tile is left as it is.
            if (!this.IsDisposed)
            {
                using (Graphics g = this.CreateGraphics())
                {
                    PreProcessImage(g);
                    Invalidate();
                }
            }
        }

        protected void PreProcessImage(Graphics g)
        {
            this.ExtractedBmp = PreProcessImage(g, this.Bmp, this.ScanItem);
        }

        public static Bitmap PreProcessImage(Graphics g, Bitmap bmp, ScanItem scanItem)
        {
            // The unrotated rectangle is read before Rotate so the crop can be shifted by the
            // difference between the two.
            Rectangle originalRect = scanItem.GetRect(g);
            scanItem.Rotate(scanItem.Angle, g);
            Bitmap rotatedBmp = GraphicsUtil.RotateBitmap(bmp, scanItem.Angle);
            Rectangle extractRect = scanItem.GetRotatedRect(g);
            if (extractRect.Width > 0 && extractRect.Height > 0)
            {
                if (scanItem.FlipHorizontal)
                {
                    rotatedBmp.RotateFlip(RotateFlipType.RotateNoneFlipX);
                }
                if (scanItem.FlipVertical)
                {
                    // Rotate180FlipX is equivalent to a vertical flip.
                    rotatedBmp.RotateFlip(RotateFlipType.Rotate180FlipX);
                }
                if (scanItem.Grayscale)
                {
                    rotatedBmp = Util.MakeGrayscale(rotatedBmp);
                }

                // The output is one pixel larger in each dimension than the rotated rectangle and
                // starts white, so uncovered corners stay white.
                Bitmap newBmp = new Bitmap(extractRect.Width + 1, extractRect.Height + 1, PixelFormat.Format24bppRgb);
                newBmp.SetResolution(bmp.HorizontalResolution, bmp.VerticalResolution);
                using (Graphics ex = Graphics.FromImage(newBmp))
                {
                    ex.Clear(Color.White);
                    // The rotated bitmap may be larger than the source. The crop origin is shifted
                    // by half that growth, so a 200-pixel-wide source rotated to 260 pixels shifts
                    // it by 30.
                    ex.DrawImage(
                        rotatedBmp,
                        new Rectangle(0, 0, newBmp.Width, newBmp.Height),
                        new Rectangle(extractRect.Left - originalRect.Left + ((rotatedBmp.Width - bmp.Width) / 2),
                            extractRect.Top - originalRect.Top + ((rotatedBmp.Height - bmp.Height) / 2),
                            newBmp.Width, newBmp.Height),
                        GraphicsUnit.Pixel);
                }
                return newBmp;
            }
            else
            {
                // An empty rectangle yields a 1 by 1 bitmap, so callers always get a bitmap.
                return new Bitmap(1, 1);
            }
        }

        public Bitmap GetPerfBitmap()
        {
            return GetPerfBitmap(this.ExtractedBmp, this.ScanItem);
        }

        /// <summary>
        /// Crops the perforation margins, with a minimum of 1 by 1 pixels. For 120 by 100 with left
        /// and right margins of 10 and top and bottom of 5, the result is 100 by 90, copied from
        /// offset (10, 5). Any area the source does not cover stays black.
        /// </summary>
        public static Bitmap GetPerfBitmap(Bitmap extractedBmp, ScanItem scanItem)
        {
            Bitmap perfBmp = new Bitmap(Math.Max(extractedBmp.Width - scanItem.PerforationSizeLeftPixels - scanItem.PerforationSizeRightPixels, 1),
                Math.Max(extractedBmp.Height - scanItem.PerforationSizeTopPixels - scanItem.PerforationSizeBottomPixels, 1), PixelFormat.Format24bppRgb);
            perfBmp.SetResolution(extractedBmp.HorizontalResolution, extractedBmp.VerticalResolution);
            using (Graphics perf = Graphics.FromImage(perfBmp))
            {
                perf.Clear(Color.Black);
                perf.DrawImage(extractedBmp,
                    new Rectangle(0, 0, perfBmp.Width, perfBmp.Height),
                    new Rectangle(scanItem.PerforationSizeLeftPixels, scanItem.PerforationSizeTopPixels, perfBmp.Width, perfBmp.Height),
                    GraphicsUnit.Pixel);
            }
            return perfBmp;
        }

        /// <summary>
        /// Scales the trimmed picture by the smaller ratio and centres it: 178 by 89 gives a ratio
        /// of 0.5, so 89 by 44 at (5, 28).
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.Bmp != null)
            {
                Bitmap perfBmp = this.GetPerfBitmap();
                float ratio = Math.Min((float)PICTURE_WIDTH / perfBmp.Width, (float)PICTURE_HEIGHT / perfBmp.Height);
                int w = (int)Math.Max((perfBmp.Width * ratio), 1);
                int h = (int)Math.Max((perfBmp.Height * ratio), 1);
                int left = (int)((THUMBNAIL_WIDTH - w) / 2.0f);
                int top = (int)((THUMBNAIL_HEIGHT - h) / 2.0f);
                Rectangle resizedRect = new Rectangle(left, top, w, h);
                using (Pen pen = new Pen(this.isSelected ? Color.Blue : Color.Black, this.isSelected ? 3 : 1))
                {
                    // The frame is drawn at 98 by 98 with gray right and bottom edge lines; the
                    // thin gray rectangle drawn next lies just outside the picture.
                    e.Graphics.DrawRectangle(pen, 0, 0, THUMBNAIL_WIDTH - 2, THUMBNAIL_HEIGHT - 2);
                    pen.Color = Color.Gray;
                    pen.Width = 1f;
                    e.Graphics.DrawLine(pen, new Point(1, THUMBNAIL_HEIGHT - 1), new Point(THUMBNAIL_WIDTH - 1, THUMBNAIL_HEIGHT - 1));
                    e.Graphics.DrawLine(pen, new Point(THUMBNAIL_WIDTH - 1, 1), new Point(THUMBNAIL_WIDTH - 1, THUMBNAIL_HEIGHT - 1));
                    Rectangle smallerRect = resizedRect;
                    smallerRect.X--;
                    smallerRect.Y--;
                    smallerRect.Width++;
                    smallerRect.Height++;
                    e.Graphics.DrawRectangle(pen, smallerRect);
                }
                e.Graphics.DrawImage(perfBmp, resizedRect, new Rectangle(0, 0, perfBmp.Width, perfBmp.Height), GraphicsUnit.Pixel);
                // The trimmed bitmap is rebuilt on each paint and disposed after drawing.
                perfBmp.Dispose();
            }
        }

        /// <summary>
        /// Required for Windows.Forms Class Composition Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// w and h are stamp sizes in millimetres; the frame adds twice the distance,
        /// SizeAutomatically is cleared and the image is extracted again.
        /// </summary>
        public void SetSize(float w, float h)
        {
            this.StampWidthMM = w;
            this.StampHeightMM = h;
            this.FrameWidthMM = this.StampWidthMM + 2 * this.DistanceBetweenFrameAndStamp;
            this.FrameHeightMM = this.StampHeightMM + 2 * this.DistanceBetweenFrameAndStamp;
            this.SizeAutomatically = false;
            this.Reinit();
        }

        protected override void Dispose(bool disposing)
        {
            // The tooltip is hidden before disposal so it does not stay on screen after the tile
            // is gone.
            this.HideToolTip();
            base.Dispose(disposing);
        }
    }
}
