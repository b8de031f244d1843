/*
 * Finds separate objects on a scanned image and cuts each one out with a margin. FindStamps reads
 * the image row by row and passes every pixel whose gray value falls outside the given background
 * range to a ScanItemList. The list groups touching pixels into ScanItem shapes and drops those
 * smaller than minSize. Each remaining item that is not too large goes through ProcessStamp, which
 * copies the item's bounds plus a margin into a new bitmap and stores margin, perforation and
 * grayscale settings on the item. GetBackgroundValue works on its own and returns the most common
 * gray level in the image's top and bottom strips.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace SAS
{
    public class ScanAnalyzer
    {

        protected Image Img { get; set; }

        protected const int DEFAULT_EXTRA_SPACE = 10;

        protected float dpi { get; set; }
        protected System.Drawing.Graphics Graphics;

        protected float PerforationSizeMM { get; set; }
        protected bool GrayScale { get; set; }

        /// <summary>
        /// Smallest width and height, in pixels, a detected item may have to be kept: a third of
        /// dpi, truncated, so 100 pixels at 300 dpi.
        /// </summary>
        protected int minSize
        {
            get
            {
                return (int)(dpi / 3);
            }
        }

        public ScanAnalyzer(Image img, Graphics graphics, float perforationSizeMM, bool grayScale)
        {
            Img = img;
            Graphics = graphics;
            // Uses the image's own horizontal resolution and falls back to the supplied Graphics'
            // DpiX when the image reports zero or less.
            dpi = (img.HorizontalResolution > 0 ? img.HorizontalResolution : graphics.DpiX);
            PerforationSizeMM = perforationSizeMM;
            GrayScale = grayScale;
        }        

        /// <summary>
        /// Returning false from a callback of either type stops the loop that called it; FindStamps
        /// treats a null callback as "go on".
        /// </summary>
        public delegate bool ScanLineMethod(int line, int totalLines);
        public delegate bool StampMethod(int index, int totalStamps, Bitmap bmp, ScanItem scanItem, int totalSkipped);

        public int GetBackgroundValue()
        {
            var bmp = (Bitmap)Img;
            // Samples one centimetre of rows at each edge (dpi / 2.54), capped at the image
            // height; at 300 dpi that is 118 rows at the top and 118 at the bottom. If the image
            // is shorter than twice that, the strips overlap and those rows are counted twice.
            int scanLines = (int)Math.Min(Math.Round(dpi / 2.54), bmp.Height);
            int[] backgroundPixelCount = new int[256];

            for (int i = 0; i <= backgroundPixelCount.Length - 1; i++)
                backgroundPixelCount[i] = 0;

            for (int scanLineNum = 0; scanLineNum <= scanLines - 1; scanLineNum++)
            {
                var line = GraphicsUtil.GetScanLine(bmp, scanLineNum);
                for (int i = 0; i <= line.Length - 1; i++)
                    backgroundPixelCount[GraphicsUtil.GrayValue(line[i])] += 1;
            }
            for (int scanLineNum = bmp.Height - scanLines; scanLineNum <= bmp.Height - 1; scanLineNum++)
            {
                var line = GraphicsUtil.GetScanLine(bmp, scanLineNum);

                for (int i = 0; i <= line.Length - 1; i++)
                    backgroundPixelCount[GraphicsUtil.GrayValue(line[i])] += 1;
            }
            // Returns the gray level with the highest count; on a tie IndexOf picks the lowest
            // level.
            return backgroundPixelCount.ToList().IndexOf(backgroundPixelCount.Max());
        }

        public void FindStamps(int bgColorFrom, int bgColorTo,
                               ScanLineMethod onBeforeScanLine, ScanLineMethod onAfterScanLine, 
                               StampMethod onStartProcessStamps, StampMethod onBeforeProcessStamp, StampMethod onAfterProcessStamp, StampMethod onFinishProcessStamps)
        {

            // Img must be a Bitmap, or this cast throws.
            Bitmap bmp = (Bitmap)Img;
            ScanItemList list = new ScanItemList();

            int width = Img.Width;
            int height = Img.Height;

            for (int scanLineNum = 0; scanLineNum <= height - 1; scanLineNum++)
            {
                // A false return from either line callback ends only the row loop; the rows read
                // so far are still finished and their items processed below.
                if (onBeforeScanLine != null && !onBeforeScanLine(scanLineNum, height))
                    break;

                var scanLine = GraphicsUtil.GetScanLine(bmp, scanLineNum) ;
                for (int col = 0; col <= width - 1; col++)
                {                    
                    int val = GraphicsUtil.GrayValue(scanLine[col]);
                    // Only pixels outside the inclusive range bgColorFrom..bgColorTo count as
                    // foreground, and the list receives them left to right, top to bottom, the
                    // order ScanItem.Add relies on.
                    if (val < bgColorFrom || val > bgColorTo)
                        list.Add(scanLineNum, col, minSize, dpi);
                }

                if (onAfterScanLine != null && !onAfterScanLine(scanLineNum, height))
                    break;
            }

            // Closes every remaining item and drops the small ones, so the loop below sees only
            // final items.
            list.Finish(minSize);

            int totalSkipped = 0;

            if (onStartProcessStamps != null)
                onStartProcessStamps(0, list.Count, null, null, totalSkipped);

            foreach (ScanItem scanItem in list)
            {
                if (onBeforeProcessStamp != null && !onBeforeProcessStamp(list.IndexOf(scanItem), list.Count, null, scanItem, totalSkipped ))
                    break;

                // Items whose outline exceeds ScanItem's point limit are not cut out but counted,
                // and the running total reaches the later callbacks.
                if (scanItem.IsTooLarge)
                {
                    totalSkipped += 1;
                    continue;
                }

                // The new bitmap goes only to onAfterProcessStamp; FindStamps keeps no reference
                // to it.
                Bitmap b = ProcessStamp(scanItem);

                if (onAfterProcessStamp != null && !onAfterProcessStamp(list.IndexOf(scanItem), list.Count, b, scanItem, totalSkipped ))
                    break;
            }

            // Reports list.Count as both index and total.
            if (onFinishProcessStamps != null)
                onFinishProcessStamps(list.Count, list.Count, null, null, totalSkipped);
        }

        protected Bitmap ProcessStamp(ScanItem scanItem)
        {            
            // Margin added around each item: DEFAULT_EXTRA_SPACE millimetres turned into pixels by
            // Util.MMToPixel at dpi.
            int extraPixels = Util.MMToPixel(DEFAULT_EXTRA_SPACE, dpi, 1);

            // GetRect is read before this method sets the item's extra pixel fields, so these
            // bounds include whatever margins the item already held, zero for a new item.
            Rectangle r = scanItem.GetRect(Graphics);

            // Clamps the margin on each side to the pixels that exist in the source. With
            // extraPixels 40 and r.Left 15, only 15 columns are copied on the left and drawing
            // starts at x 25, so the item sits at the same offset as with a full margin.
            int affectedExtraPixelsTop = Math.Min(r.Top, extraPixels);
            int affectedExtraPixelsLeft = Math.Min(r.Left, extraPixels);
            int affectedExtraPixelsRight = Math.Min(Img.Width - r.Right, extraPixels);
            int affectedExtraPixelsBottom = Math.Min(Img.Height - r.Bottom, extraPixels);

            // The target always has the full margin on every side; areas beyond the source edges
            // are not drawn onto. The +1 includes the column at r.Right and the row at r.Bottom.
            Bitmap bmp = new Bitmap(r.Width + 1 + 2 * extraPixels, r.Height + 1 + 2 * extraPixels);
            bmp.SetResolution(dpi, Img.VerticalResolution > 0 ? Img.VerticalResolution : dpi);

            int width = r.Width + 1 + affectedExtraPixelsLeft + affectedExtraPixelsRight;
            int height = r.Height + 1 + affectedExtraPixelsTop + affectedExtraPixelsBottom;

            using (Graphics graph = Graphics.FromImage(bmp))
            {
                graph.DrawImage(Img,
                new Rectangle(extraPixels - affectedExtraPixelsLeft, extraPixels - affectedExtraPixelsTop, width, height),
                new Rectangle(r.Left - affectedExtraPixelsLeft, r.Top - affectedExtraPixelsTop, width, height),
                GraphicsUnit.Pixel);
            }

            // Records the full margin, not the clamped one, because that is where the item lies in
            // the returned bitmap.
            scanItem.ExtraPixelsTop = extraPixels;
            scanItem.ExtraPixelsLeft = extraPixels;
            scanItem.ExtraPixelsRight = extraPixels;
            scanItem.ExtraPixelsBottom = extraPixels;

            scanItem.PerforationSizeTopMM = PerforationSizeMM;
            scanItem.PerforationSizeLeftMM = PerforationSizeMM;
            scanItem.PerforationSizeRightMM = PerforationSizeMM;
            scanItem.PerforationSizeBottomMM = PerforationSizeMM;

            scanItem.Grayscale = GrayScale;

            return bmp;
        }
    }
}
