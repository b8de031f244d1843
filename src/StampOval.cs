/*
 * An oval stamp in which every shape the frame uses is an ellipse inscribed in a rectangle built
 * from the frame's millimetre edges: the hit region, the clip of the picture area, the gap
 * outline, the painted frame and the drop outline. Each rectangle converts its millimetre edges to
 * pixels and subtracts the offset, so its width and height come from rounded edges. In XML the
 * base content is wrapped in an element named after the full type name, SAS.StampOval, and ReadXml
 * reads only when the reader stands on such an element.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace SAS
{
    public class StampOval : Stamp
    {
        private System.ComponentModel.IContainer components;

        #region StampOval()
        public StampOval()
            : base()
        {
        }
        #endregion StampOval()

        #region StampOval(StampOvalSettings stampOvalSettings, int x, int y, float scale)
        public StampOval(
            StampOvalSettings stampOvalSettings,
            int x,
            int y,
            float scale)
            : base(stampOvalSettings, x, y, scale)
        {
        }
        #endregion StampOval(StampOvalSettings stampOvalSettings, int x, int y, float scale)

        #region public override RectObj CreateCopy(bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)
        public override RectObj CreateCopy(bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)
        {
            // Copies start from default oval settings at the same location; CopyProperties and
            // CopyChildren then bring over this object's state.
            StampOval so = new StampOval(new StampOvalSettings(), this.Location.X, this.Location.Y, this.PageScale);

            CopyProperties(so, newId, rectObjCopy, canBeSelected);
            CopyChildren(so, newId, rectObjCopy, canBeSelected);
            return so;
        }
        #endregion public override RectObj CreateCopy(bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)

        #region protected override void CopyProperties(RectObj ro)
        protected override void CopyProperties(RectObj ro, bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected, bool keepMainProperties = false)
        {
            // Adds nothing to the Stamp copy, which already carries the label distances.
            base.CopyProperties(ro, newId, rectObjCopy, canBeSelected, keepMainProperties);
        }
        #endregion protected override void CopyProperties(RectObj ro, bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)

        #region protected RectangleF GetPictureOutlineEllipse(float dpi, float scale, Point offset)
        /// <summary>
        /// Ellipse bounding the picture area: the frame rectangle less its inner margins, in pixels
        /// at the given dpi and scale, relative to offset.
        /// </summary>
        protected RectangleF GetPictureOutlineEllipse(float dpi, float scale, Point offset)
        {
            // Each edge is converted on its own and the size is taken from their difference: with
            // leftMM 10, widthMM 50 and margins of 2 mm, the ellipse spans 12 mm to 58 mm before
            // conversion.
            int left = Util.MMToPixel(this.leftMM + this.InnerMarginLeft, dpi, scale) - offset.X;
            int top = Util.MMToPixel(this.topMM + this.InnerMarginTop, dpi, scale) - offset.Y;
            int right = Util.MMToPixel(this.leftMM + this.widthMM - this.InnerMarginRight, dpi, scale) - offset.X;
            int bottom = Util.MMToPixel(this.topMM + this.heightMM - this.InnerMarginBottom, dpi, scale) - offset.Y;

            return new RectangleF(left, top, right - left, bottom - top);
        }
        #endregion protected RectangleF GetPictureOutlineEllipse(float dpi, float scale, Point offset)

        #region protected override Region GetClipRegion(float dpi, float scale, Point offset)
        protected override Region GetClipRegion(float dpi, float scale, Point offset)
        {
            GraphicsPath gp = new GraphicsPath();
            // Covers the picture area inside the margins, not the whole frame.
            gp.AddEllipse(this.GetPictureOutlineEllipse(dpi, scale, offset));

            return new Region(gp);
        }
        #endregion protected override Region GetClipRegion(float dpi, float scale, Point offset)

        #region protected override Region GetRegion(float dpi, float scale, Point offset)
        protected override Region GetRegion(float dpi, float scale, Point offset)
        {
            // Uses the full frame without margins, so this ellipse touches the frame's outer
            // edges.
            int left = Util.MMToPixel(this.leftMM, dpi, this.pageScale) - offset.X;
            int top = Util.MMToPixel(this.topMM, dpi, this.pageScale) - offset.Y;
            int right = Util.MMToPixel(this.leftMM + this.widthMM, dpi, this.pageScale) - offset.X;
            int bottom = Util.MMToPixel(this.topMM + this.heightMM, dpi, this.pageScale) - offset.Y;

            GraphicsPath gp = new GraphicsPath();
            gp.AddEllipse(new RectangleF(left, top, right - left, bottom - top));

            return new Region(gp);
        }
        #endregion protected override Region GetRegion(float dpi, float scale, Point offset)

        #region protected override GraphicsPath GetGapOutline(float dpi, float scale, Point offset, ref List<PointF> newPoints, float marginMM)
        protected override GraphicsPath GetGapOutline(float dpi, float scale, Point offset, ref List<PointF> newPoints,
            float marginMM)
        {
            // Grows the ellipse by marginMM on every side: with leftMM 10, widthMM 50 and marginMM
            // 1 it spans 9 mm to 61 mm; newPoints is not touched.
            int left = Util.MMToPixel(this.leftMM - marginMM, dpi, this.pageScale) - offset.X;
            int top = Util.MMToPixel(this.topMM - marginMM, dpi, this.pageScale) - offset.Y;
            int right = Util.MMToPixel(this.leftMM + this.widthMM + marginMM, dpi, this.pageScale) - offset.X;
            int bottom = Util.MMToPixel(this.topMM + this.heightMM + marginMM, dpi, this.pageScale) - offset.Y;

            GraphicsPath gp = new GraphicsPath();
            gp.AddEllipse(new RectangleF(left, top, right - left, bottom - top));

            return gp;
        }
        #endregion protected override GraphicsPath GetGapOutline(float dpi, float scale, Point offset, ref List<PointF> newPoints, float marginMM)

        #region protected override void DoPaint(Graphics g, float dpi, float scale, Point offset)
        protected override void DoPaint(Graphics g, float dpi, float scale, Point offset)
        {
            int left = Util.MMToPixel(this.leftMM, dpi, scale) - offset.X;
            int top = Util.MMToPixel(this.topMM, dpi, scale) - offset.Y;
            int width = Util.MMToPixel(this.widthMM, dpi, scale);
            int height = Util.MMToPixel(this.heightMM, dpi, scale);

            // The drag copy skips the background fill, so only its outline and image show.
            if (IsDragDropCopy == false)
            {
                using (Brush backgroundBrush = new SolidBrush(IsDragDropCopy ? Color.Transparent : this.BackColorRectObj))
                {
                    g.FillEllipse(backgroundBrush, left, top, width, height);
                }
            }

            // A positive pen width draws the frame, and the drag copy always gets its outline,
            // even at width zero.
            if ((this.PenWidth > 0) || IsDragDropCopy)
            {
                g.DrawEllipse(this.CurrentPen, left, top, width, height);
            }

            // Drawn last, so the image sits over the background and frame.
            this.DrawImage(g, dpi, scale, offset);
        }
        #endregion protected override void DoPaint(Graphics g, float dpi, float scale, Point offset)

        #region public override void DrawOutline(Graphics g)
        public override void DrawOutline(Graphics g)
        {
            // ShowOutline is set by the Stamp drag handlers while an acceptable image hovers; the
            // blue ellipse marks the picture area that will receive it.
            if (ShowOutline == true)
            {
                List<PointF> newPoints = new List<PointF>();

                GetPictureOutline(DPI, PageScale, Location, ref newPoints);

                Pen currentPen = new Pen(Color.Blue);
                g.DrawEllipse(
                    currentPen,
                    this.GetPictureOutlineEllipse(this.DPI, this.pageScale, this.Location));
                // The pen is created on each call and disposed right after drawing.
                currentPen.Dispose();
            }
        }
        #endregion public override void DrawOutline(Graphics g)

        #region public override void ReadXml(XmlReader reader)
        public override void ReadXml(System.Xml.XmlReader reader)
        {
            // MoveToContent skips whitespace and comments; on any other element nothing further is
            // read.
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == this.GetType().ToString())
            {
                base.ReadXml(reader);
            }
        }
        #endregion public override void ReadXml(XmlReader reader)

        #region public override void WriteXml(XmlWriter writer)
        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            // The element name is the same one ReadXml checks, so output written here reads back
            // into a StampOval.
            writer.WriteStartElement(this.GetType().ToString());

            base.WriteXml(writer);

            writer.WriteEndElement();
        }
        #endregion public override void WriteXml(XmlWriter writer)

        protected override void Dispose(bool disposing)
        {
            // Releases the container only if one was created, then runs the Stamp cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
