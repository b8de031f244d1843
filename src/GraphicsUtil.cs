using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SAS
{
    /// <summary>
    /// Clipboard and drag data, bitmap and geometry helpers shared by the pages and their objects.
    /// </summary>
    public static class GraphicsUtil
    {
        /// <summary>
        /// Clipboard format of a list of page objects, as Page.RectObjListToDataObject writes it.
        /// </summary>
        private const string RECT_OBJ_LIST_FORMAT = "SasRectObjList";

        /// <summary>
        /// Clipboard format of a whole page, as Page.PageToDataObject writes it.
        /// </summary>
        private const string PAGE_FORMAT = "SasPage";

        #region Clipboard

        /// <summary>
        /// True when the clipboard holds something a paste turns into page objects: objects of
        /// this program, image files, rich or plain text, or a bitmap.
        /// </summary>
        public static bool CanPasteFromClipboard()
        {
            IDataObject data = GetClipboardData();
            return data != null
                && (data.GetDataPresent(RECT_OBJ_LIST_FORMAT)
                    || GetImageFiles(data).Count > 0
                    || data.GetDataPresent(DataFormats.Rtf)
                    || data.GetDataPresent(DataFormats.UnicodeText)
                    || data.GetDataPresent(DataFormats.Text)
                    || data.GetDataPresent(DataFormats.Bitmap));
        }

        public static bool CanPastePageFromClipboard()
        {
            IDataObject data = GetClipboardData();
            return data != null && data.GetDataPresent(PAGE_FORMAT);
        }

        public static bool CanPasteBitmapFromClipboard()
        {
            IDataObject data = GetClipboardData();
            return data != null && data.GetDataPresent(DataFormats.Bitmap);
        }

        /// <summary>
        /// The clipboard may be held open by another program; it then counts as empty.
        /// </summary>
        private static IDataObject GetClipboardData()
        {
            try
            {
                return Clipboard.GetDataObject();
            }
            catch (ExternalException)
            {
                return null;
            }
        }

        #endregion Clipboard

        #region Drag and drop data

        /// <summary>
        /// Turns dragged or pasted data into the objects to drop. A drag started on a page hands
        /// its own DragDropList on as it is. Otherwise new objects are made, at the given page
        /// scale: the objects of this program, else pictures of image files, else a text from rich
        /// or plain text, else a picture of a bitmap. With format DataFormats.Bitmap only a bitmap
        /// is taken. Objects made here may be deleted again when the drag leaves the page.
        /// </summary>
        public static DragDropList HandleDataObject(IDataObject data, float pageScale, string format)
        {
            DragDropList result = new DragDropList();
            if (data == null)
            {
                return result;
            }

            if (format == DataFormats.Bitmap)
            {
                AddBitmap(result, data, pageScale);
            }
            else if (data.GetDataPresent(typeof(DragDropList)))
            {
                return data.GetData(typeof(DragDropList)) as DragDropList;
            }
            else if (data.GetDataPresent(RECT_OBJ_LIST_FORMAT))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(PageItems));
                using (StringReader reader = new StringReader(data.GetData(RECT_OBJ_LIST_FORMAT) as string))
                {
                    PageItems pageItems = serializer.Deserialize(reader) as PageItems;
                    if (pageItems != null)
                    {
                        result.RectObjList.AddRange(pageItems.RectObjList);
                    }
                }
            }
            else
            {
                result.SourceIsExternal = true;
                foreach (string fileName in GetImageFiles(data))
                {
                    result.RectObjList.Add(new Picture(new PictureSettings(), 0, 0, pageScale, Util.LoadImage(fileName)));
                }

                if (result.RectObjList.Count == 0)
                {
                    if (data.GetDataPresent(DataFormats.Rtf) || data.GetDataPresent(DataFormats.UnicodeText) || data.GetDataPresent(DataFormats.Text))
                    {
                        Text text = new Text(new TextSettings(), 0, 0, pageScale, null);
                        if (data.GetDataPresent(DataFormats.Rtf))
                        {
                            text.Rtf = data.GetData(DataFormats.Rtf) as string;
                        }
                        else
                        {
                            text.TextString = (data.GetData(DataFormats.UnicodeText) ?? data.GetData(DataFormats.Text)) as string;
                        }
                        text.SetEnabled(false);
                        result.RectObjList.Add(text);
                    }
                    else
                    {
                        AddBitmap(result, data, pageScale);
                    }
                }
            }

            result.CanBeDeleted = true;
            return result;
        }

        private static void AddBitmap(DragDropList result, IDataObject data, float pageScale)
        {
            Bitmap bitmap = data.GetDataPresent(DataFormats.Bitmap) ? data.GetData(DataFormats.Bitmap) as Bitmap : null;
            if (bitmap != null)
            {
                result.SourceIsExternal = true;
                Bitmap copy = new Bitmap(bitmap);
                // A bitmap without a resolution is taken at the usual screen resolution.
                if (copy.HorizontalResolution <= 0 || copy.VerticalResolution <= 0)
                {
                    copy.SetResolution(96, 96);
                }
                result.RectObjList.Add(new Picture(new PictureSettings(), 0, 0, pageScale, copy));
            }
        }

        /// <summary>
        /// The dropped files that can be read as images.
        /// </summary>
        private static List<string> GetImageFiles(IDataObject data)
        {
            List<string> result = new List<string>();
            string[] files = data.GetDataPresent(DataFormats.FileDrop) ? data.GetData(DataFormats.FileDrop) as string[] : null;
            if (files != null)
            {
                string[] extensions = { ".bmp", ".gif", ".jpg", ".jpeg", ".png", ".tif", ".tiff" };
                result.AddRange(files.Where(f => extensions.Contains(Path.GetExtension(f).ToLowerInvariant()) && File.Exists(f)));
            }
            return result;
        }

        #endregion Drag and drop data

        #region Bitmaps

        /// <summary>
        /// The pixels of one row of the bitmap.
        /// </summary>
        public static RGBTriple[] GetScanLine(Bitmap bmp, int scanLineNum)
        {
            RGBTriple[] result = new RGBTriple[bmp.Width];
            BitmapData data = bmp.LockBits(new Rectangle(0, scanLineNum, bmp.Width, 1), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                byte[] bytes = new byte[bmp.Width * 3];
                Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
                for (int i = 0; i < result.Length; i++)
                {
                    // 24 bpp rows hold blue, green, red.
                    result[i].Blue = bytes[3 * i];
                    result[i].Green = bytes[(3 * i) + 1];
                    result[i].Red = bytes[(3 * i) + 2];
                }
            }
            finally
            {
                bmp.UnlockBits(data);
            }
            return result;
        }

        /// <summary>
        /// Grey value 0 (black) to 255 (white), weighted as Util.MakeGrayscale weighs the colours.
        /// </summary>
        public static int GrayValue(RGBTriple pixel)
        {
            return Math.Min(255, (int)Math.Round((0.3 * pixel.Red) + (0.59 * pixel.Green) + (0.11 * pixel.Blue)));
        }

        /// <summary>
        /// A copy of the image at the given size in pixels, with the same resolution.
        /// </summary>
        public static Image ResizeImage(Image image, int width, int height)
        {
            Bitmap result = new Bitmap(Math.Max(1, width), Math.Max(1, height));
            CopyResolution(image, result);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.DrawImage(image, new Rectangle(0, 0, result.Width, result.Height));
            }
            return result;
        }

        /// <summary>
        /// The bitmap turned angle degrees about its centre, the opposite way to the clock, as
        /// ScanItem turns its outline. The new bitmap is as large as the turned one and keeps the
        /// centre in its middle; the corners it adds are white.
        /// </summary>
        public static Bitmap RotateBitmap(Bitmap bmp, float angle)
        {
            double radians = angle * Math.PI / 180;
            double cos = Math.Abs(Math.Cos(radians));
            double sin = Math.Abs(Math.Sin(radians));
            int width = (int)Math.Ceiling((bmp.Width * cos) + (bmp.Height * sin) - 0.0001);
            int height = (int)Math.Ceiling((bmp.Width * sin) + (bmp.Height * cos) - 0.0001);

            Bitmap result = new Bitmap(Math.Max(1, width), Math.Max(1, height), PixelFormat.Format24bppRgb);
            CopyResolution(bmp, result);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.Clear(Color.White);
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.TranslateTransform(result.Width / 2f, result.Height / 2f);
                g.RotateTransform(-angle);
                g.TranslateTransform(-bmp.Width / 2f, -bmp.Height / 2f);
                g.DrawImage(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
            }
            return result;
        }

        /// <summary>
        /// A bitmap made in memory may have no resolution (Mono gives 0); it then keeps its own.
        /// </summary>
        private static void CopyResolution(Image from, Bitmap to)
        {
            if (from.HorizontalResolution > 0 && from.VerticalResolution > 0)
            {
                to.SetResolution(from.HorizontalResolution, from.VerticalResolution);
            }
        }

        #endregion Bitmaps

        #region Geometry

        /// <summary>
        /// The points turned angle degrees clockwise (y pointing down) about the centre of their
        /// bounding box, which therefore stays where it is. boundingBox receives the bounds of the
        /// turned points.
        /// </summary>
        public static PointF[] RotatePoints(PointF[] points, float angle, out RectangleF boundingBox)
        {
            RectangleF bounds = GetBounds(points);
            PointF center = new PointF(bounds.Left + (bounds.Width / 2), bounds.Top + (bounds.Height / 2));
            double radians = angle * Math.PI / 180;
            double cos = Math.Cos(radians);
            double sin = Math.Sin(radians);

            PointF[] result = points.Select(p => new PointF(
                (float)(center.X + ((p.X - center.X) * cos) - ((p.Y - center.Y) * sin)),
                (float)(center.Y + ((p.X - center.X) * sin) + ((p.Y - center.Y) * cos)))).ToArray();

            boundingBox = GetBounds(result);
            return result;
        }

        /// <summary>
        /// The bounding box of the rectangle turned angle degrees about its centre; e.g. 40 x 10 at
        /// 90 degrees gives 10 x 40 around the same centre.
        /// </summary>
        public static RectangleF RotateRectangle(RectangleF r, float angle)
        {
            RectangleF result;
            RotatePoints(new PointF[] { new PointF(r.Left, r.Top), new PointF(r.Right, r.Top), new PointF(r.Right, r.Bottom), new PointF(r.Left, r.Bottom) }, angle, out result);
            return result;
        }

        private static RectangleF GetBounds(PointF[] points)
        {
            if (points.Length == 0)
            {
                return RectangleF.Empty;
            }
            float left = points.Min(p => p.X);
            float top = points.Min(p => p.Y);
            return new RectangleF(left, top, points.Max(p => p.X) - left, points.Max(p => p.Y) - top);
        }

        #endregion Geometry

        #region Rich text

        /// <summary>
        /// Box on which rich text is laid out for drawing: one line per paragraph, no border.
        /// </summary>
        private static RichTextBox layoutBox;

        /// <summary>
        /// Draws the rich text of the box on g: laid out as one line per paragraph, in the box's
        /// size scaled into r, the unrotated frame in pixels, then turned angle degrees about the
        /// frame's centre (against the clock). Runs of equal font and colour on one line are drawn
        /// together, each at the place the layout gives its first character.
        /// </summary>
        public static void RtbToBitmap2(Graphics g, RichTextBox rtb, float dpi, RectangleF r, TextPositionHorzEnum textPositionHorz, float angle, bool onPrinter)
        {
            if (rtb.TextLength == 0 || r.Width <= 0 || r.Height <= 0)
            {
                return;
            }

            if (layoutBox == null)
            {
                layoutBox = new RichTextBox { WordWrap = false, ScrollBars = RichTextBoxScrollBars.None, BorderStyle = BorderStyle.None };
                layoutBox.CreateControl();
            }
            layoutBox.Rtf = rtb.Rtf;
            string text = layoutBox.Text;
            float layoutWidth = Math.Max(1, rtb.Width);
            float layoutHeight = Math.Max(1, rtb.Height);
            float layoutDpi;
            using (Graphics lg = layoutBox.CreateGraphics())
            {
                layoutDpi = lg.DpiY;
            }

            GraphicsState state = g.Save();
            try
            {
                g.TextRenderingHint = onPrinter ? System.Drawing.Text.TextRenderingHint.AntiAlias : System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                g.TranslateTransform(r.Left + (r.Width / 2), r.Top + (r.Height / 2));
                g.RotateTransform(-angle);
                g.ScaleTransform(r.Width / layoutWidth, r.Height / layoutHeight);
                g.TranslateTransform(-layoutWidth / 2, -layoutHeight / 2);

                int runStart = -1;
                Font runFont = null;
                Color runColor = Color.Empty;
                Color runBackColor = Color.Empty;
                Point runPosition = Point.Empty;
                for (int i = 0; i <= text.Length; i++)
                {
                    bool lineBreak = i == text.Length || text[i] == '\n' || text[i] == '\r';
                    Font font = null;
                    Color color = Color.Empty;
                    Color backColor = Color.Empty;
                    Point position = Point.Empty;
                    if (!lineBreak)
                    {
                        layoutBox.Select(i, 1);
                        font = layoutBox.SelectionFont ?? layoutBox.Font;
                        color = layoutBox.SelectionColor;
                        backColor = layoutBox.SelectionBackColor;
                        position = layoutBox.GetPositionFromCharIndex(i);
                    }

                    if (runStart >= 0 && (lineBreak || position.Y != runPosition.Y || !font.Equals(runFont) || color.ToArgb() != runColor.ToArgb() || backColor.ToArgb() != runBackColor.ToArgb()))
                    {
                        DrawRun(g, text.Substring(runStart, i - runStart), runFont, runColor, runBackColor, rtb, runPosition, layoutDpi);
                        runStart = -1;
                    }

                    if (!lineBreak && runStart < 0)
                    {
                        runStart = i;
                        runFont = font;
                        runColor = color;
                        runBackColor = backColor;
                        runPosition = position;
                    }
                }
            }
            finally
            {
                g.Restore(state);
            }
        }

        private static void DrawRun(Graphics g, string s, Font font, Color color, Color backColor, RichTextBox rtb, Point position, float layoutDpi)
        {
            // The font is sized in the layout's own pixels, so the transform scales it with the
            // layout.
            using (Font pixelFont = new Font(font.FontFamily, Math.Max(1, font.SizeInPoints * layoutDpi / 72), font.Style, GraphicsUnit.Pixel))
            {
                // Text without a highlight reports the box's own or a system colour.
                if (backColor.A > 0 && !backColor.IsSystemColor && backColor.ToArgb() != rtb.BackColor.ToArgb())
                {
                    SizeF size = g.MeasureString(s, pixelFont, PointF.Empty, StringFormat.GenericTypographic);
                    using (Brush backBrush = new SolidBrush(backColor))
                    {
                        g.FillRectangle(backBrush, position.X, position.Y, size.Width, size.Height);
                    }
                }
                using (Brush brush = new SolidBrush(color.IsEmpty ? rtb.ForeColor : color))
                {
                    // Mono's printer page has no visible bounds, and takes a string's point and size
                    // in its points whatever the PageUnit: the print job's unit is 1/100 inch.
                    GraphicsState state = g.Save();
                    if (g.IsVisibleClipEmpty)
                    {
                        g.ScaleTransform(72f / 100, 72f / 100);
                    }
                    g.DrawString(s, pixelFont, brush, position, StringFormat.GenericTypographic);
                    g.Restore(state);
                }
            }
        }

        #endregion Rich text
    }
}
