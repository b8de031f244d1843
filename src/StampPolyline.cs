/*
 * Draws a stamp shaped as a polyline whose vertices are kept in page units in Points, separate
 * from the control's pixel bounds. While it is being drawn, the last vertex follows the mouse
 * through UpdateEndPoint, which also fits the control around every vertex plus a margin, and
 * AddPoint fixes further vertices. A polyline counts as closed when its first and last vertices
 * lie within HIT_MARGIN pixels of each other, and only then does it expose a clickable area. Moves
 * translate every vertex, resizing scales them, and Rotate and Flip recompute them inside the
 * bounding box. The vertices are saved as Point elements inside a Points element after the base
 * properties.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml;

namespace SAS
{
    public class StampPolyline : Stamp
    {
        protected const int HIT_MARGIN = 5;
        protected List<PointF> Points = new List<PointF>();
        protected bool preventUpdateLinePos = false;

        /// <summary>
        /// Vertices are compared in pixels at the current scale, so whether the polyline counts as
        /// closed can change with zoom. Requires at least one point.
        /// </summary>
        public bool IsClosed
        {
            get
            {
                // Kijken of eerste en laatste punt met elkaar overlappen
                Point firstCp = new Point(Util.MMToPixel(Points[0].X, DPI, PageScale), Util.MMToPixel(Points[0].Y, DPI, PageScale));
                Point lastCp = new Point(Util.MMToPixel(Points[Points.Count - 1].X, DPI, PageScale), Util.MMToPixel(Points[Points.Count - 1].Y, DPI, PageScale));

                return (Util.DistancePointToPoint(firstCp, lastCp) < HIT_MARGIN);
            }
        }

        public override Rectangle ClickableClientRectangle
        {
            get
            {
                // An open polyline returns an empty rectangle, so its inside cannot be clicked.
                if (!IsClosed)
                {
                    return Rectangle.Empty;
                }

                return base.ClickableClientRectangle;
            }
        }

        public StampPolyline()
            : base()
        {

        }

        /// <summary>
        /// Two equal vertices are added: the first is the fixed start, and the second is the moving
        /// end that UpdateEndPoint replaces.
        /// </summary>
        public StampPolyline(StampPolylineSettings stampPolylineSettings, int x, int y, float scale)
            : base(stampPolylineSettings, x, y, scale)
        {
            Points.Add(new PointF(Util.PixelToMM(x, DPI, PageScale), Util.PixelToMM(y, DPI, PageScale)));
            Points.Add(new PointF(Util.PixelToMM(x, DPI, PageScale), Util.PixelToMM(y, DPI, PageScale)));
        }

        public override void UpdateEndPoint(Point p)
        {
            // Only the last vertex moves; AddPoint must be called to fix it before the next
            // segment is started.
            Points[Points.Count - 1] = new PointF(Util.PixelToMM(p.X, DPI, PageScale), Util.PixelToMM(p.Y, DPI, PageScale));

            int minX = Util.MMToPixel(Points.Min(pt => pt.X), DPI, PageScale);
            int minY = Util.MMToPixel(Points.Min(pt => pt.Y), DPI, PageScale);
            int maxX = Util.MMToPixel(Points.Max(pt => pt.X), DPI, PageScale);
            int maxY = Util.MMToPixel(Points.Max(pt => pt.Y), DPI, PageScale);

            // The bounds enclose every vertex with MARGIN_SIZE on each side. For vertices at
            // pixels (10,10) and (50,30), Location becomes (10-M, 10-M) and Size becomes (40+2M,
            // 20+2M), where M is MARGIN_SIZE.
            int width = maxX - minX + 2 * MARGIN_SIZE;
            int height = maxY - minY + 2 * MARGIN_SIZE;
            Location = new Point(minX - MARGIN_SIZE, minY - MARGIN_SIZE);
            Size = new Size(width, height);
            InvalidateEx();
        }

        public void AddPoint(int x, int y)
        {
            Points.Add(new PointF(Util.PixelToMM(x, DPI, PageScale), Util.PixelToMM(y, DPI, PageScale)));
        }

        public void AddPointMM(PointF point)
        {
            Points.Add(point);
        }

        public void ClearPoints()
        {
            Points.Clear();
        }

        public override RectObj CreateCopy(bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)
        {
            // The constructor has already added two starting vertices to the new polyline, so
            // CopyProperties clears them before it copies.
            StampPolyline result = new StampPolyline(new StampPolylineSettings(), this.Location.X, this.Location.Y, this.PageScale);
            CopyProperties(result, newId, rectObjCopy, canBeSelected);
            CopyChildren(result, newId, rectObjCopy, canBeSelected);

            return result;
        }

        protected override void CopyProperties(RectObj ro, bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected, bool keepMainProperties = false)
        {
            base.CopyProperties(ro, newId, rectObjCopy, canBeSelected, keepMainProperties);
            if (ro is StampPolyline)
            {
                StampPolyline polyline = ro as StampPolyline;
                polyline.Points.Clear();
                foreach (PointF point in Points)
                {
                    // Each vertex is copied by value, so the copy and the original can be edited
                    // separately.
                    polyline.Points.Add(new PointF(point.X, point.Y));
                }
            }
        }

        public override void MoveLocation(int offsetX, int offsetY)
        {
            base.MoveLocation(offsetX, offsetY);

            if (!preventUpdateLinePos)
            {
                float offsetXMM = Util.PixelToMM(offsetX, DPI, PageScale);
                float offsetYMM = Util.PixelToMM(offsetY, DPI, PageScale);

                // Pixel offsets are converted to page units first; UpdateLocation below passes its
                // values on unconverted, so they are already in page units.
                MovePoints(offsetXMM, offsetYMM);
            }
        }

        protected override void UpdateLocation(float diffX, float diffY)
        {
            base.UpdateLocation(diffX, diffY);

            if (!preventUpdateLinePos)
            {
                MovePoints(diffX, diffY);
            }
        }

        protected void MovePoints(float diffX, float diffY)
        {
            for (int i = 0; i < Points.Count; i++)
            {
                Points[i] = new PointF(Points[i].X + diffX, Points[i].Y + diffY);
            }
        }

        public override void DrawFinished(RectObj roCopy)
        {
            base.DrawFinished(roCopy);
            if (roCopy != null)
            {
                // Replaces this polyline's vertices with those of the copy that was dragged or
                // drawn.
                Points.Clear();
                Points.AddRange((roCopy as StampPolyline).Points);
            }
        }

        public override void ResizeRectObj(float offsetXMM, float offsetYMM)
        {
            float origWidthMM = this.WidthMM;
            float origHeightMM = this.HeightMM;

            // The base resize changes the bounds first; each vertex's offset from the new left and
            // top edges is then multiplied by the ratio of new size to old. For example, width 20
            // to 40 gives scaleX 2, so with LeftMM 10 a vertex at x 15 moves to (15-10)*2+10 = 20.
            base.ResizeRectObj(offsetXMM, offsetYMM);

            float scaleX = this.WidthMM / origWidthMM;
            float scaleY = this.HeightMM / origHeightMM;
            for (int i = 0; i < Points.Count; i++)
            {
                Points[i] = new PointF((Points[i].X - LeftMM) * scaleX + LeftMM, (Points[i].Y - TopMM) * scaleY + TopMM);
            }
        }

        protected override PointF[] GetPoints(float dpi, float scale, Point offset)
        {
            // Converts the vertices to pixels relative to the painting offset, in the same order
            // as the list.
            return Points.Select(pt => new PointF(Util.MMToPixel(pt.X, dpi, scale) - offset.X, Util.MMToPixel(pt.Y, dpi, scale) - offset.Y)).ToArray();
        }

        public override void Rotate(RotateFlipType rotateFlipType)
        {
            PointF origCenterMM = new PointF(this.CenterHorzMM, this.CenterVertMM);
            // Only the three plain rotations set an angle; any other value leaves it at 0.
            float angle = 0;
            switch (rotateFlipType)
            {
                case RotateFlipType.Rotate90FlipNone: angle = 90; break;
                case RotateFlipType.Rotate180FlipNone: angle = 180; break;
                case RotateFlipType.Rotate270FlipNone: angle = 270; break;
            }

            RectangleF boundingBox;
            List<PointF> newPoints = GraphicsUtil.RotatePoints(Points.ToArray(), angle, out boundingBox).ToList();
            // The bounding box of the rotated vertices gives the new size, and the old centre is
            // restored so the shape turns in place; the vertex list is then replaced by the
            // rotated points.
            this.WidthMM = boundingBox.Width;
            this.HeightMM = boundingBox.Height;
            this.CenterHorzMM = origCenterMM.X;
            this.CenterVertMM = origCenterMM.Y;
            this.Points = newPoints;

            if (Image != null)
            {
                RotateFlipImage(rotateFlipType);
            }
            InvalidateEx();
        }

        public override void Flip(RotateFlipType rotateFlipType)
        {
            // Horizontal mirror inside the bounding box: x becomes Right - (x - Left).
            if (rotateFlipType == RotateFlipType.RotateNoneFlipX)
            {
                for (int i = 0; i < Points.Count; i++)
                {
                    Points[i] = new PointF(RightMM - (Points[i].X - LeftMM), Points[i].Y);
                }
            }
            else if (rotateFlipType == RotateFlipType.Rotate180FlipX)
            {
                for (int i = 0; i < Points.Count; i++)
                {
                    Points[i] = new PointF(Points[i].X, BottomMM - (Points[i].Y - TopMM));
                }
            }

            base.Flip(rotateFlipType);
        }

        #region Save/Load

        public override void ReadXml(XmlReader reader)
        {
            // Only an element named with the full type name is read. Vertices read here are added
            // to whatever Points already holds.
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == this.GetType().ToString())
            {
                base.ReadXml(reader);

                // The Points element is optional; without it no vertices are added.
                if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "Points")
                {
                    reader.Read();
                    while (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "Point")
                    {
                        float pointX = float.Parse(reader["X"], enUS);
                        float pointY = float.Parse(reader["Y"], enUS);
                        Points.Add(new PointF(pointX, pointY));
                        // Point elements are written without content, so one Read moves to the
                        // next sibling or to the end tag of Points.
                        reader.Read();
                    }
                    // Steps past the end tag of Points, leaving the reader after this object's
                    // data.
                    reader.Read();
                }
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(this.GetType().ToString());

            base.WriteXml(writer);

            // Vertices are written in list order, which ReadXml keeps when it adds them back.
            writer.WriteStartElement("Points");
            foreach (PointF point in Points)
            {
                writer.WriteStartElement("Point");
                writer.WriteAttributeString("X", point.X.ToString(enUS));
                writer.WriteAttributeString("Y", point.Y.ToString(enUS));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        #endregion Save/Load

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        private IContainer components;

        #endregion Component Designer generated code
    }
}
