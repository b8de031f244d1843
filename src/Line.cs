/*
 * Draws a straight line as a RectObj control whose two endpoints are kept in page units (fromMM,
 * toMM) separately from the control's pixel bounds. Endpoints are converted with Util.MMToPixel,
 * relative to the control's Location, for hit testing, handles and painting. Moves shift both
 * endpoints, unless preventUpdateLinePos is set; ResizeRectObj sets that flag while it rebuilds
 * the bounding box from the endpoints. Rotate and Flip recompute the endpoints inside the current
 * bounding box. XML output nests a PointFrom and a PointTo element after the base properties, and
 * ReadXml expects them in that order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace SAS
{
    public class Line : RectObj
    {
        /// <summary>
        /// Largest distance in pixels between the cursor and the line at which the cursor still
        /// counts as over the line in WndProc.
        /// </summary>
        protected const int HIT_MARGIN = 5;

        protected PointF fromMM = PointF.Empty;
        public PointF FromMM
        {
            get
            {
                return fromMM;
            }

            set
            {
                fromMM = value;
            }
        }

        protected PointF toMM = PointF.Empty;
        public PointF ToMM
        {
            get
            {
                return toMM;
            }

            set
            {
                toMM = value;
            }
        }

        public override Image Image
        {
            get
            {
                return null;
            }

            set
            {
            }
        }

        /// <summary>
        /// While true, the MoveLocation and UpdateLocation overrides change only the bounds and
        /// leave the endpoints where they are.
        /// </summary>
        protected bool preventUpdateLinePos = false;

        public Line()
            : base()
        {

        }

        /// <summary>
        /// Only the start point is set here; toMM stays empty until UpdateEndPoint gives it the
        /// current mouse position while the line is being drawn.
        /// </summary>
        public Line(LineSettings lineSettings, int x, int y, float scale)
            : base(lineSettings, x, y, scale)
        {
            toolTip.ToolTipTitle = Properties.Resources.Line_ToolTip;
            fromMM.X = Util.PixelToMM(x, DPI, PageScale);
            fromMM.Y = Util.PixelToMM(y, DPI, PageScale);
        }

        public override void UpdateEndPoint(Point p)
        {
            base.UpdateEndPoint(p);
            toMM.X = Util.PixelToMM(p.X, DPI, PageScale);
            toMM.Y = Util.PixelToMM(p.Y, DPI, PageScale);
        }

        /// <summary>
        /// Makes the control hit-testable only near the line itself, so clicks on the empty part of
        /// its rectangle reach whatever lies beneath.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_NCHITTEST) //Returned when the cursor moves on a handle it its surface
            {
                Point p = PointToClient(Control.MousePosition);
                // Endpoints in control client coordinates, the same frame as p, so the distance
                // can be compared directly.
                Point a = new Point(Util.MMToPixel(fromMM.X, DPI, PageScale) - Location.X, Util.MMToPixel(fromMM.Y, DPI, PageScale) - Location.Y);
                Point b = new Point(Util.MMToPixel(toMM.X, DPI, PageScale) - Location.X, Util.MMToPixel(toMM.Y, DPI, PageScale) - Location.Y);
                Console.WriteLine(Math.Abs(Util.DistancePointToLine(a, b, p)));
                // Returning -1 (HTTRANSPARENT) makes Windows pass the mouse message on to the
                // window underneath.
                if (Math.Abs(Util.DistancePointToLine(a, b, p)) > HIT_MARGIN)
                {
                    m.Result = new IntPtr(-1);
                    return;
                }

                base.WndProc(ref m);
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// The new Line is created at the same location with default settings; CopyProperties then
        /// overwrites those settings and the endpoints, so it must run after construction.
        /// </summary>
        public override RectObj CreateCopy(bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)
        {
            Line result = new Line(new LineSettings(), this.Location.X, this.Location.Y, this.PageScale);
            CopyProperties(result, newId, rectObjCopy, canBeSelected);
            CopyChildren(result, newId, rectObjCopy, canBeSelected);

            return result;
        }

        protected override void CopyProperties(RectObj ro, bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected, bool keepMainProperties = false)
        {
            base.CopyProperties(ro, newId, rectObjCopy, canBeSelected, keepMainProperties);
            // PointF is a struct, so the copy gets its own endpoint values and later moves of
            // either line do not affect the other.
            if (ro is Line)
            {
                (ro as Line).fromMM = fromMM;
                (ro as Line).toMM = toMM;
            }
        }

        /// <summary>
        /// The offset arrives in pixels and is converted to page units before both endpoints are
        /// shifted, so the line moves with its bounds.
        /// </summary>
        public override void MoveLocation(int offsetX, int offsetY)
        {
            base.MoveLocation(offsetX, offsetY);

            if (!preventUpdateLinePos)
            {
                float offsetXMM = Util.PixelToMM(offsetX, DPI, PageScale);
                float offsetYMM = Util.PixelToMM(offsetY, DPI, PageScale);

                fromMM.X += offsetXMM;
                fromMM.Y += offsetYMM;
                toMM.X += offsetXMM;
                toMM.Y += offsetYMM;
            }
        }

        /// <summary>
        /// Unlike MoveLocation, diffX and diffY are added to the endpoints unconverted, so they are
        /// already in page units.
        /// </summary>
        protected override void UpdateLocation(float diffX, float diffY)
        {
            base.UpdateLocation(diffX, diffY);

            if (!preventUpdateLinePos)
            {
                fromMM.X += diffX;
                fromMM.Y += diffY;
                toMM.X += diffX;
                toMM.Y += diffY;
            }
        }

        /// <summary>
        /// Maak een kopie
        /// </summary>
        /// <param name="roCopy">Originele line</param>
        public override void DrawFinished(RectObj roCopy)
        {
            base.DrawFinished(roCopy);
            if (roCopy != null)
            {
                // Takes over the endpoints of the copy that was dragged or drawn, so the line ends
                // up where the preview was.
                this.fromMM = (roCopy as Line).fromMM;
                this.toMM = (roCopy as Line).toMM;
            }

            // Update mouse handles
            this.HideHandles();
            this.ShowHandles();
        }

        /// <summary>
        /// Hier worden de geklikte ankerpunten van het object gemaakt op de plaats van het object, 
        /// die ook getekend worden.
        /// </summary>
        /// <returns></returns>
        protected override List<MouseHandle> CreateMouseHandles()
        {
            // The handles sit on the endpoints, not on the corners of the bounding box: TopLeft
            // always marks fromMM and BottomRight marks toMM, whatever the line's direction, and
            // ResizeRectObj relies on this pairing.
            int x1 = Util.MMToPixel(fromMM.X, DPI, PageScale) - Location.X;
            int y1 = Util.MMToPixel(fromMM.Y, DPI, PageScale) - Location.Y;
            int x2 = Util.MMToPixel(toMM.X, DPI, PageScale) - Location.X;
            int y2 = Util.MMToPixel(toMM.Y, DPI, PageScale) - Location.Y;
            // Subtracting half the handle size centres each handle square on its endpoint.
            int offset = Constants.HANDLE_SIZE / 2;

            return new List<MouseHandle>()
            {
                new MouseHandle(MouseHandleEnum.TopLeft, new Point(x1 - offset, y1 - offset)),
                new MouseHandle(MouseHandleEnum.BottomRight, new Point(x2 - offset, y2 - offset))
            };
        }

        /// <summary>
        /// Dit object wordt getekend, en ook de geldende ankerpunten, waarmee het formaat 
        /// kan aangepast.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="dpi"></param>
        /// <param name="scale"></param>
        /// <param name="offset"></param>
        protected override void DoPaint(Graphics g, float dpi, float scale, Point offset)
        {
            float x1 = Util.MMToPixel(fromMM.X, dpi, scale) - offset.X;
            float y1 = Util.MMToPixel(fromMM.Y, dpi, scale) - offset.Y;
            float x2 = Util.MMToPixel(toMM.X, dpi, scale) - offset.X;
            float y2 = Util.MMToPixel(toMM.Y, dpi, scale) - offset.Y;

            PointF[] points = new PointF[2];
            points[0] = new PointF(x1, y1);
            points[1] = new PointF(x2, y2);

            // A zero pen width normally draws nothing, but a drag-drop copy is still drawn so the
            // user can see the preview.
            if (PenWidth > 0 || IsDragDropCopy)
            {
                g.DrawLine(CurrentPen, points[0], points[1]);
            }
        }

        /// <summary>
        /// Aanpassen van de grootte
        /// </summary>
        /// <param name="offsetXMM">Verschil in positie tov mouse down</param>
        /// <param name="offsetYMM">Verschil in positie tov mouse down</param>
        public override void ResizeRectObj(float offsetXMM, float offsetYMM)
        {
            // Mouse positie voor resize compenseren door de huidige mouse offset positie.
            mousePosForResizing.X += offsetXMM;
            mousePosForResizing.Y += offsetYMM;

            // The BottomRight handle moves toMM, and any other handle moves fromMM, to match the
            // pairing in CreateMouseHandles.
            if (this.MouseHandleType == MouseHandleEnum.BottomRight)
            {
                this.toMM = mousePosForResizing;
            }
            else
            {
                this.fromMM = mousePosForResizing;
            }

            // Zetten van de nieuwe afmetingen
            this.preventUpdateLinePos = true;
            this.LeftMM = Math.Min(fromMM.X, toMM.X);
            this.TopMM = Math.Min(fromMM.Y, toMM.Y);
            this.WidthMM = Math.Abs(toMM.X - fromMM.X);
            this.HeightMM = Math.Abs(toMM.Y - fromMM.Y);
            this.preventUpdateLinePos = false;
        }

        public override void Flip(System.Drawing.RotateFlipType rotateFlipType)
        {
            HideHandles();
            // Horizontal mirror inside the bounding box: x becomes Right - (x - Left). With Left
            // 10 and Right 30, x = 12 becomes 28.
            if (rotateFlipType == RotateFlipType.RotateNoneFlipX)
            {
                this.fromMM = new PointF(RightMM - (fromMM.X - LeftMM), fromMM.Y);
                this.toMM = new PointF(RightMM - (toMM.X - LeftMM), toMM.Y);
            }
            else if (rotateFlipType == RotateFlipType.Rotate180FlipX)
            {
                this.fromMM = new PointF(fromMM.X, BottomMM - (fromMM.Y - TopMM));
                this.toMM = new PointF(toMM.X, BottomMM - (toMM.Y - TopMM));
            }
            if (this.IsSelected)
            {
                ShowHandles();
            }
            InvalidateEx();
        }

        public override void Rotate(RotateFlipType rotateFlipType)
        {
            PointF[] origPoints = new PointF[] { this.fromMM, this.toMM };
            PointF origCenterMM = new PointF(this.CenterHorzMM, this.CenterVertMM);
            float angle = 0;
            // Only the three plain rotations set an angle; any other value leaves it at 0.
            switch (rotateFlipType)
            {
                case RotateFlipType.Rotate90FlipNone: angle = 90; break;
                case RotateFlipType.Rotate180FlipNone: angle = 180; break;
                case RotateFlipType.Rotate270FlipNone: angle = 270; break;
            }

            RectangleF boundingBox;
            List<PointF> newPoints = GraphicsUtil.RotatePoints(origPoints, angle, out boundingBox).ToList();
            // The bounding box of the rotated points gives the new size, and the centre is then
            // set back to its old value so the line turns in place.
            this.WidthMM = boundingBox.Width;
            this.HeightMM = boundingBox.Height;
            this.CenterHorzMM = origCenterMM.X;
            this.CenterVertMM = origCenterMM.Y;
            this.fromMM = newPoints[0];
            this.toMM = newPoints[1];

            HideHandles();
            if (this.IsSelected)
            {
                ShowHandles();
            }
            InvalidateEx();
        }

        #region Save/Load

        public override void ReadXml(XmlReader reader)
        {
            // The element name must be the full type name written by WriteXml; otherwise nothing
            // is read.
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == this.GetType().ToString())
            {
                base.ReadXml(reader);

                // De van-punt	
                float fromMMX = float.Parse(reader["X"], enUS);
                float fromMMY = float.Parse(reader["Y"], enUS);
                this.fromMM = new PointF(fromMMX, fromMMY);
                // PointFrom has no content, so a single Read moves on to PointTo.
                reader.Read();

                // De naar-punt	
                float toMMX = float.Parse(reader["X"], enUS);
                float toMMY = float.Parse(reader["Y"], enUS);
                this.toMM = new PointF(toMMX, toMMY);
                reader.Read();
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            // The full type name is used as the element name so that ReadXml can tell which object
            // type it is reading.
            writer.WriteStartElement(this.GetType().ToString());

            base.WriteXml(writer);

            writer.WriteStartElement("PointFrom");
            // The enUS format provider is used on both writing and parsing, so the decimal
            // separator does not depend on the current culture.
            writer.WriteAttributeString("X", this.fromMM.X.ToString(enUS));
            writer.WriteAttributeString("Y", this.fromMM.Y.ToString(enUS));
            writer.WriteEndElement();

            writer.WriteStartElement("PointTo");
            writer.WriteAttributeString("X", this.toMM.X.ToString(enUS));
            writer.WriteAttributeString("Y", this.toMM.Y.ToString(enUS));
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        #endregion Save/Load

        #region Dispose

        /// <summary>
        /// Releases the designer container before the base disposal.
        /// </summary>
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
