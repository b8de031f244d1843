using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace SAS
{
    /// <summary>
    /// A frame drawn around a part of the page. Its corner id picks the corner shape and the
    /// number of lines (single, double, triple or ornamented); the corner size, in millimetres,
    /// sets how far a corner shape reaches in and how far apart the lines are.
    /// </summary>
    public class Border : RectObj
    {
        #region Corner styles

        /// <summary>
        /// Shape of the four corners of one line of the frame.
        /// </summary>
        protected enum CornerShapeEnum
        {
            Square,
            Diagonal,
            InverseSquare,
            Round,
            InverseRound
        }

        /// <summary>
        /// Ids 0 to 3 are the corner styles older albums store: square, diagonal, inverted square
        /// and round.
        /// </summary>
        public static readonly int[] AvailableCornerIds = new int[] {
            0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22 };

        /// <summary>
        /// The lines of each corner id, outermost first: the inset of a line, in steps of a third
        /// of the corner size, and the shape of its corners. An unknown id draws as id 0.
        /// </summary>
        protected static Dictionary<int, KeyValuePair<int, CornerShapeEnum>[]> cornerLines = new Dictionary<int, KeyValuePair<int, CornerShapeEnum>[]>
        {
            { 0, Lines(CornerShapeEnum.Square) },
            { 1, Lines(CornerShapeEnum.Diagonal) },
            { 2, Lines(CornerShapeEnum.InverseSquare) },
            { 3, Lines(CornerShapeEnum.Round) },
            { 4, Lines(CornerShapeEnum.InverseRound) },
            // Ornamented: a square frame with a square, a quarter circle or a diagonal in each
            // corner.
            { 5, Ornament(CornerShapeEnum.InverseSquare) },
            { 6, Ornament(CornerShapeEnum.InverseRound) },
            { 7, Ornament(CornerShapeEnum.Diagonal) },
            { 8, Lines(CornerShapeEnum.Square, CornerShapeEnum.Square) },
            { 9, Lines(CornerShapeEnum.Diagonal, CornerShapeEnum.Diagonal) },
            { 10, Lines(CornerShapeEnum.InverseSquare, CornerShapeEnum.InverseSquare) },
            { 11, Lines(CornerShapeEnum.Round, CornerShapeEnum.Round) },
            { 12, Lines(CornerShapeEnum.InverseRound, CornerShapeEnum.InverseRound) },
            { 13, Lines(CornerShapeEnum.Square, CornerShapeEnum.Diagonal) },
            { 14, Lines(CornerShapeEnum.Square, CornerShapeEnum.InverseSquare) },
            { 15, Lines(CornerShapeEnum.Square, CornerShapeEnum.Round) },
            { 16, Lines(CornerShapeEnum.Square, CornerShapeEnum.InverseRound) },
            // A square inner line inside a shaped outer one keeps clear of its corners.
            { 17, Inner(CornerShapeEnum.Diagonal) },
            { 18, Inner(CornerShapeEnum.Round) },
            { 19, Inner(CornerShapeEnum.InverseRound) },
            { 20, Lines(CornerShapeEnum.Square, CornerShapeEnum.Square, CornerShapeEnum.Square) },
            { 21, Lines(CornerShapeEnum.Round, CornerShapeEnum.Round, CornerShapeEnum.Round) },
            { 22, Lines(CornerShapeEnum.Diagonal, CornerShapeEnum.Diagonal, CornerShapeEnum.Diagonal) }
        };

        protected static KeyValuePair<int, CornerShapeEnum>[] Lines(params CornerShapeEnum[] shapes)
        {
            KeyValuePair<int, CornerShapeEnum>[] result = new KeyValuePair<int, CornerShapeEnum>[shapes.Length];
            for (int i = 0; i < shapes.Length; i++)
            {
                result[i] = new KeyValuePair<int, CornerShapeEnum>(i, shapes[i]);
            }
            return result;
        }

        protected static KeyValuePair<int, CornerShapeEnum>[] Inner(CornerShapeEnum shape)
        {
            return new KeyValuePair<int, CornerShapeEnum>[] {
                new KeyValuePair<int, CornerShapeEnum>(0, shape),
                new KeyValuePair<int, CornerShapeEnum>(3, CornerShapeEnum.Square) };
        }

        protected static KeyValuePair<int, CornerShapeEnum>[] Ornament(CornerShapeEnum shape)
        {
            return new KeyValuePair<int, CornerShapeEnum>[] {
                new KeyValuePair<int, CornerShapeEnum>(0, CornerShapeEnum.Square),
                new KeyValuePair<int, CornerShapeEnum>(0, shape) };
        }

        public static string CornerIdToString(int cornerId)
        {
            switch (cornerId)
            {
                case 1: return Properties.Resources.Border_Diagonal;
                case 2: return Properties.Resources.Border_InverseSquare;
                case 3: return Properties.Resources.Border_RoundedRectangle;
                case 4: return Properties.Resources.Border_Kabe;
                case 5: return Properties.Resources.Border_Border1;
                case 6: return Properties.Resources.Border_Border2;
                case 7: return Properties.Resources.Border_Border3;
                case 8: return Properties.Resources.Border_Double1;
                case 9: return Properties.Resources.Border_Double2;
                case 10: return Properties.Resources.Border_Double3;
                case 11: return Properties.Resources.Border_Double4;
                case 12: return Properties.Resources.Border_Double5;
                case 13: return Properties.Resources.Border_Double6;
                case 14: return Properties.Resources.Border_Double7;
                case 15: return Properties.Resources.Border_Double8;
                case 16: return Properties.Resources.Border_Double9;
                case 17: return Properties.Resources.Border_Double10;
                case 18: return Properties.Resources.Border_Double11;
                case 19: return Properties.Resources.Border_Double12;
                case 20: return Properties.Resources.Border_Triple1;
                case 21: return Properties.Resources.Border_Triple2;
                case 22: return Properties.Resources.Border_Triple3;
                default: return Properties.Resources.Border_Rectangle;
            }
        }

        #endregion Corner styles

        #region Properties

        protected int cornerId;
        public int CornerId
        {
            get { return cornerId; }
            set
            {
                cornerId = value;
                InvalidateEx();
            }
        }

        protected float cornerSize;
        public float CornerSize
        {
            get { return cornerSize; }
            set
            {
                cornerSize = value;
                InvalidateEx();
            }
        }

        #endregion Properties

        #region Constructors

        public Border()
            : base()
        {
            toolTip.ToolTipTitle = Properties.Resources.Border_ToolTip;
        }

        public Border(BorderSettings borderSettings, int x, int y, float scale)
            : base(borderSettings, x, y, scale)
        {
            toolTip.ToolTipTitle = Properties.Resources.Border_ToolTip;
        }

        #endregion Constructors

        public override void ApplySettings(RectObjSettings settings)
        {
            base.ApplySettings(settings);

            if (settings is BorderSettings)
            {
                CornerId = (settings as BorderSettings).CornerId;
                CornerSize = (settings as BorderSettings).CornerSize;
            }
        }

        public override RectObj CreateCopy(bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)
        {
            Border b = new Border(new BorderSettings(), Location.X, Location.Y, PageScale);
            CopyProperties(b, newId, rectObjCopy, canBeSelected);
            CopyChildren(b, newId, rectObjCopy, canBeSelected);
            return b;
        }

        protected override void CopyProperties(RectObj ro, bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected, bool keepMainProperties = false)
        {
            base.CopyProperties(ro, newId, rectObjCopy, canBeSelected, keepMainProperties);

            if (ro is Border)
            {
                (ro as Border).CornerId = CornerId;
                (ro as Border).CornerSize = CornerSize;
            }
        }

        #region Drawing

        /// <summary>
        /// Fills the outermost line's shape and draws every line of the corner style.
        /// </summary>
        protected override void DoPaint(Graphics g, float dpi, float scale, Point offset)
        {
            RectangleF r = new RectangleF(
                (float)Util.MMToPixelF(leftMM, dpi, scale) - offset.X,
                (float)Util.MMToPixelF(topMM, dpi, scale) - offset.Y,
                (float)Util.MMToPixelF(widthMM, dpi, scale),
                (float)Util.MMToPixelF(heightMM, dpi, scale));
            float c = (float)Util.MMToPixelF(CornerSize, dpi, scale);
            KeyValuePair<int, CornerShapeEnum>[] lines = cornerLines.ContainsKey(CornerId) ? cornerLines[CornerId] : cornerLines[0];

            if (!IsDragDropCopy)
            {
                using (GraphicsPath outline = GetLinePath(r, 0, lines[0].Value, c))
                using (Brush brush = new SolidBrush(BackColorRectObj))
                {
                    g.FillPath(brush, outline);
                }
            }

            if (PenWidth > 0 || IsDragDropCopy)
            {
                foreach (KeyValuePair<int, CornerShapeEnum> line in lines)
                {
                    using (GraphicsPath path = GetLinePath(r, line.Key * c / 3, line.Value, c))
                    {
                        g.DrawPath(CurrentPen, path);
                    }
                }
            }
        }

        /// <summary>
        /// One closed line of the frame, inset d pixels from the frame rectangle r, its corners of
        /// the given shape for a corner size of c pixels. The line keeps an even distance to the
        /// outer line: a round corner's radius shrinks by the inset, an inverse round corner stays
        /// centred on the frame's corner.
        /// </summary>
        protected static GraphicsPath GetLinePath(RectangleF r, float d, CornerShapeEnum shape, float c)
        {
            RectangleF inner = RectangleF.Inflate(r, -d, -d);
            float max = Math.Max(0, Math.Min(inner.Width, inner.Height) / 2);
            float k;
            switch (shape)
            {
                case CornerShapeEnum.Diagonal:
                    k = c - d * (2 - (float)Math.Sqrt(2));
                    break;
                case CornerShapeEnum.Round:
                    k = c - d;
                    break;
                default:
                    k = c;
                    break;
            }
            k = Math.Max(0, Math.Min(k, max));

            GraphicsPath path = new GraphicsPath();
            PointF[] corners = { new PointF(inner.Left, inner.Top), new PointF(inner.Right, inner.Top), new PointF(inner.Right, inner.Bottom), new PointF(inner.Left, inner.Bottom) };
            for (int i = 0; i < 4; i++)
            {
                // Each corner is built as the top left one, running from the left edge to the top
                // edge, then turned a quarter per corner clockwise onto its place.
                using (GraphicsPath corner = new GraphicsPath())
                {
                    if (k <= 0 || shape == CornerShapeEnum.Square)
                    {
                        corner.AddLine(0, 0, 0, 0);
                    }
                    else
                    {
                        switch (shape)
                        {
                            case CornerShapeEnum.Diagonal:
                                corner.AddLine(0, k, k, 0);
                                break;
                            case CornerShapeEnum.InverseSquare:
                                corner.AddLines(new PointF[] { new PointF(0, k), new PointF(k, k), new PointF(k, 0) });
                                break;
                            case CornerShapeEnum.Round:
                                corner.AddArc(0, 0, 2 * k, 2 * k, 180, 90);
                                break;
                            case CornerShapeEnum.InverseRound:
                                // Centred on the frame's corner (-d, -d), with radius c + d.
                                float radius = Math.Min(c + d, max + d);
                                float along = (float)Math.Sqrt((radius * radius) - (d * d)) - d;
                                float start = (float)(Math.Atan2(along + d, d) * 180 / Math.PI);
                                float end = (float)(Math.Atan2(d, along + d) * 180 / Math.PI);
                                corner.AddArc(-d - radius, -d - radius, 2 * radius, 2 * radius, start, end - start);
                                break;
                        }
                    }

                    using (Matrix m = new Matrix())
                    {
                        m.Translate(corners[i].X, corners[i].Y);
                        m.Rotate(90 * i);
                        corner.Transform(m);
                    }
                    path.AddPath(corner, true);
                }
            }
            path.CloseFigure();
            return path;
        }

        #endregion Drawing

        #region IO

        public override void ReadXml(XmlReader reader)
        {
            // Reads only an element named after this object's full type name, as WriteXml writes
            // it. A missing corner attribute keeps the current value.
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == this.GetType().ToString())
            {
                CornerId = Util.TryParseInt(reader, "CornerId", CornerId, enUS);
                CornerSize = Util.TryParseFloat(reader, "CornerSize", CornerSize, enUS);
                base.ReadXml(reader);
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(this.GetType().ToString());
            writer.WriteAttributeString("CornerId", CornerId.ToString(enUS));
            writer.WriteAttributeString("CornerSize", CornerSize.ToString(enUS));
            base.WriteXml(writer);
            writer.WriteEndElement();
        }

        #endregion IO
    }
}
