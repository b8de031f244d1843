using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualBasic.PowerPacks;
using SAS;

namespace CanvasElements
{
    /// <summary>
    /// Ruler along the top (horizontal) or the left (vertical) edge of the page view. It shows the
    /// page (from RulerOrigin on) in millimetres or inches counted from its first margin, as the
    /// page measures its objects, the mouse and its snap lines; its margins (which can be dragged), the
    /// mouse position and the edges of the selected objects (RulerMarker), of the objects being
    /// dragged (RulerMarkerShadow), and the snap lines of the page (SnapLineMarker). A click on the
    /// page part of the ruler asks for a new snap line there.
    /// </summary>
    public class Ruler : ShapeContainer
    {
        #region Constants

        public const int RULER_SIZE = 22;
        // Distance in pixels from a margin's edge within which the mouse grabs it
        protected const int MARGIN_GRIP = 3;

        #endregion

        #region Events

        public event EventHandler<SplitterEventArgs> OnMarginLeftMoving;
        public event EventHandler<SplitterEventArgs> OnMarginRightMoving;
        public event EventHandler<SplitterEventArgs> OnMargin1Moved;
        public event EventHandler<SplitterEventArgs> OnMargin2Moved;
        // A click on the ruler: a snap line across this ruler's direction at PositionFromMM
        public event EventHandler<SnapLineEventArgs> OnSnapLineAdd;
        // A snap line marker dragged (PositionFromMM to PositionToMM), deleted, or its properties asked for
        public event EventHandler<SnapLineEventArgs> OnSnapLineMarkerMoving;
        public event EventHandler<SnapLineEventArgs> OnSnapLineMarkerDispose;
        public event EventHandler<SnapLineEventArgs> OnSnapLineMarkerPropertiesClick;

        #endregion

        #region Fields

        protected Orientation orientation;
        protected float pageScale = 1.0f;
        protected float? dpi;
        protected MeasurementUnitEnum measurementUnit = MeasurementUnitEnum.CM;
        protected float pageExtent = 210.0f;
        protected int rulerOrigin;
        protected float margin1;
        protected float margin2;
        protected float mousePos;
        // 0: no margin is dragged, 1: Margin1, 2: Margin2
        protected int draggedMargin;
        protected RulerMarker mouseMarker;
        protected List<RulerMarker> rulerMarkers = new List<RulerMarker>();
        protected List<RulerMarkerShadow> rulerMarkerShadows = new List<RulerMarkerShadow>();
        // The snap line markers sit on a panel whose 0 is the page's 0, as SnapLineMarker places itself
        protected Panel snapLineMarkerPanel = new Panel();

        #endregion

        #region Constructor

        public Ruler(Orientation orientation)
        {
            this.orientation = orientation;
            BackColor = Color.FromArgb(241, 237, 237);
            DoubleBuffered = true;
            if (orientation == Orientation.Horizontal)
            {
                Height = RULER_SIZE;
                Dock = DockStyle.Top;
            }
            else
            {
                Width = RULER_SIZE;
                Dock = DockStyle.Left;
            }
            mouseMarker = new RulerMarker(orientation, RULER_SIZE);
            Shapes.Add(mouseMarker);

            snapLineMarkerPanel.BackColor = Color.Transparent;
            // The panel lies over the page part of the ruler: its mouse is the ruler's (a click
            // adds a snap line, a drag moves a margin)
            snapLineMarkerPanel.MouseDown += (s, e) => OnMouseDown(PanelToRuler(e));
            snapLineMarkerPanel.MouseMove += (s, e) => OnMouseMove(PanelToRuler(e));
            snapLineMarkerPanel.MouseUp += (s, e) => OnMouseUp(PanelToRuler(e));
            Controls.Add(snapLineMarkerPanel);
            SetSnapLineMarkerPanelBounds();
        }

        #endregion

        #region Properties

        public Orientation Orientation
        {
            get { return orientation; }
        }

        public float DPI
        {
            get
            {
                if (!dpi.HasValue)
                {
                    using (Graphics g = CreateGraphics())
                    {
                        dpi = g.DpiX;
                    }
                }
                return dpi.Value;
            }
        }

        public float PageScale
        {
            get { return pageScale; }
            set
            {
                pageScale = value;
                SetSnapLineMarkerPanelBounds();
                snapLineMarkerPanel.Controls.OfType<SnapLineMarker>().ToList().ForEach(m => m.PageScale = value);
                Invalidate(true);
            }
        }

        public MeasurementUnitEnum MeasurementUnit
        {
            get { return measurementUnit; }
            set
            {
                measurementUnit = value;
                snapLineMarkerPanel.Controls.OfType<SnapLineMarker>().ToList().ForEach(m => m.MeasurementUnit = value);
                Invalidate(true);
            }
        }

        /// <summary>
        /// Length of the page along the ruler in millimetres.
        /// </summary>
        public float PageExtent
        {
            get { return pageExtent; }
            set
            {
                pageExtent = value;
                SetSnapLineMarkerPanelBounds();
                Invalidate(true);
            }
        }

        /// <summary>
        /// Pixel of the ruler where the page (0 mm) begins.
        /// </summary>
        public int RulerOrigin
        {
            get { return rulerOrigin; }
            set
            {
                if (rulerOrigin != value)
                {
                    rulerOrigin = value;
                    SetSnapLineMarkerPanelBounds();
                    Invalidate(true);
                }
            }
        }

        /// <summary>
        /// Margin at the start of the ruler (left or top) in millimetres.
        /// </summary>
        public float Margin1
        {
            get { return margin1; }
            set
            {
                if (margin1 != value)
                {
                    margin1 = value;
                    SetSnapLineMarkerPanelBounds();
                    Invalidate(true);
                }
            }
        }

        /// <summary>
        /// Margin at the end of the ruler (right or bottom) in millimetres.
        /// </summary>
        public float Margin2
        {
            get { return margin2; }
            set
            {
                if (margin2 != value)
                {
                    margin2 = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Position of the mouse on the page in millimetres from the first margin, shown by a marker line.
        /// </summary>
        public float MousePos
        {
            get { return mousePos; }
            set
            {
                if (mousePos != value)
                {
                    mousePos = value;
                    mouseMarker.Position = MMToRulerPixel(value);
                }
            }
        }

        #endregion

        #region Markers

        /// <summary>
        /// Shows a marker at each position (mm): the edges of the selected objects.
        /// </summary>
        public void UpdateAllRulerMarkers(List<float> positionsMM)
        {
            UpdateMarkers(rulerMarkers, positionsMM, () => new RulerMarker(orientation, RULER_SIZE), (m, p) => m.Position = p, m => m.Position);
        }

        /// <summary>
        /// Shows a shadow marker at each position (mm): the edges of the objects being dragged.
        /// </summary>
        public void UpdateAllRulerMarkerShadows(List<float> positionsMM)
        {
            UpdateMarkers(rulerMarkerShadows, positionsMM, () => new RulerMarkerShadow(orientation, RULER_SIZE), (m, p) => m.Position = p, m => m.Position);
        }

        protected void UpdateMarkers<T>(List<T> markers, List<float> positionsMM, Func<T> create, Action<T, int> setPosition, Func<T, int> getPosition) where T : LineShape
        {
            List<int> positions = positionsMM.Select(p => MMToRulerPixel(p)).ToList();
            // Only a change of the markers repaints the ruler, as this runs on every timer tick.
            if (markers.Count == positions.Count && markers.Select(getPosition).SequenceEqual(positions))
            {
                return;
            }
            while (markers.Count < positions.Count)
            {
                T marker = create();
                Shapes.Add(marker);
                markers.Add(marker);
            }
            while (markers.Count > positions.Count)
            {
                Shapes.Remove(markers[markers.Count - 1]);
                markers.RemoveAt(markers.Count - 1);
            }
            for (int i = 0; i < positions.Count; i++)
            {
                setPosition(markers[i], positions[i]);
            }
        }

        public void AddSnapLineMarker(float positionMM)
        {
            SnapLineMarker marker = new SnapLineMarker(orientation, positionMM, DPI, pageScale, measurementUnit);
            if (orientation == Orientation.Horizontal)
            {
                marker.Top = RULER_SIZE - marker.Height;
            }
            else
            {
                marker.Left = RULER_SIZE - marker.Width;
            }
            marker.OnMoving += snapLineMarker_OnMoving;
            marker.OnDispose += snapLineMarker_OnDispose;
            marker.OnPropertiesClick += snapLineMarker_OnPropertiesClick;
            snapLineMarkerPanel.Controls.Add(marker);
        }

        /// <summary>
        /// Moves the snap line marker at positionFromMM to positionToMM.
        /// </summary>
        public void MoveSnapLineMarker(float positionFromMM, float positionToMM)
        {
            SnapLineMarker marker = FindSnapLineMarker(positionFromMM);
            if (marker != null)
            {
                marker.PositionMM = positionToMM;
            }
        }

        public void RemoveSnapLineMarker(float positionMM)
        {
            SnapLineMarker marker = FindSnapLineMarker(positionMM);
            if (marker != null)
            {
                marker.Dispose();
            }
        }

        /// <summary>
        /// Removes the snap line markers (the markers of the page's snap lines).
        /// </summary>
        public void RemoveAllMarkers()
        {
            snapLineMarkerPanel.Controls.OfType<SnapLineMarker>().ToList().ForEach(m => m.Dispose());
        }

        protected SnapLineMarker FindSnapLineMarker(float positionMM)
        {
            return snapLineMarkerPanel.Controls.OfType<SnapLineMarker>().FirstOrDefault(m => Math.Round(m.PositionMM, 4) == Math.Round(positionMM, 4));
        }

        protected void snapLineMarker_OnMoving(object sender, SnapLineEventArgs e)
        {
            e.Orientation = SnapLineOrientation;
            if (OnSnapLineMarkerMoving != null)
            {
                OnSnapLineMarkerMoving(this, e);
            }
        }

        protected void snapLineMarker_OnDispose(object sender, EventArgs e)
        {
            if (OnSnapLineMarkerDispose != null)
            {
                OnSnapLineMarkerDispose(this, new SnapLineEventArgs() { Orientation = SnapLineOrientation, PositionFromMM = (sender as SnapLineMarker).PositionMM });
            }
        }

        protected void snapLineMarker_OnPropertiesClick(object sender, EventArgs e)
        {
            if (OnSnapLineMarkerPropertiesClick != null)
            {
                OnSnapLineMarkerPropertiesClick(this, new SnapLineEventArgs() { Orientation = SnapLineOrientation, PositionFromMM = (sender as SnapLineMarker).PositionMM });
            }
        }

        /// <summary>
        /// The snap lines this ruler measures run across it: vertical lines on the horizontal ruler.
        /// </summary>
        protected Orientation SnapLineOrientation
        {
            get { return orientation == Orientation.Horizontal ? Orientation.Vertical : Orientation.Horizontal; }
        }

        protected void SetSnapLineMarkerPanelBounds()
        {
            // Snap lines lie from the first margin to the end of the page
            int start = MMToRulerPixel(0);
            int extent = Util.MMToPixel(pageExtent - margin1, DPI, pageScale) + 1;
            if (orientation == Orientation.Horizontal)
            {
                snapLineMarkerPanel.SetBounds(start, 0, extent, RULER_SIZE);
            }
            else
            {
                snapLineMarkerPanel.SetBounds(0, start, RULER_SIZE, extent);
            }
        }

        #endregion

        #region Conversions

        /// <summary>
        /// Pixel of the ruler at mm from the first margin.
        /// </summary>
        protected int MMToRulerPixel(float mm)
        {
            return rulerOrigin + Util.MMToPixel(margin1 + mm, DPI, pageScale);
        }

        protected float RulerPixelToMM(int pixel)
        {
            return Util.PixelToMM(pixel - rulerOrigin, DPI, pageScale) - margin1;
        }

        protected MouseEventArgs PanelToRuler(MouseEventArgs e)
        {
            return new MouseEventArgs(e.Button, e.Clicks, e.X + snapLineMarkerPanel.Left, e.Y + snapLineMarkerPanel.Top, e.Delta);
        }

        protected int AlongRuler(Point p)
        {
            return orientation == Orientation.Horizontal ? p.X : p.Y;
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int length = orientation == Orientation.Horizontal ? Width : Height;
            int pageStart = MMToRulerPixel(-margin1);
            int pageEnd = MMToRulerPixel(pageExtent - margin1);
            int marginStart = MMToRulerPixel(0);
            int marginEnd = MMToRulerPixel(pageExtent - margin1 - margin2);

            // The page is white, its margins light grey, the rest the ruler's colour
            FillAlong(g, Brushes.LightGray, pageStart, pageEnd);
            FillAlong(g, Brushes.White, marginStart, marginEnd);

            // Ticks: millimetres (long at 10 mm, middle at 5 mm) or sixteenths of an inch
            bool metric = measurementUnit == MeasurementUnitEnum.CM;
            float stepMM = metric ? 1.0f : 25.4f / 16.0f;
            int stepsPerLabel = metric ? 10 : 16;
            // Fewer ticks where they would lie too close together
            int skip = 1;
            while (Util.MMToPixel(stepMM * skip, DPI, pageScale) < 4 && skip < stepsPerLabel)
            {
                skip *= 2;
            }
            int labelSkip = 1;
            while (Util.MMToPixel(stepMM * stepsPerLabel * labelSkip, DPI, pageScale) < 30)
            {
                labelSkip *= 2;
            }
            using (Font font = new Font("Arial", 7.0f))
            {
                int firstStep = (int)Math.Floor(RulerPixelToMM(0) / stepMM);
                int lastStep = (int)Math.Ceiling(RulerPixelToMM(length) / stepMM);
                for (int i = firstStep; i <= lastStep; i++)
                {
                    if (i % skip != 0)
                    {
                        continue;
                    }
                    int pos = MMToRulerPixel(i * stepMM);
                    int tick;
                    if (i % stepsPerLabel == 0)
                    {
                        tick = RULER_SIZE / 2;
                        if ((i / stepsPerLabel) % labelSkip == 0)
                        {
                            string label = Math.Abs(i / stepsPerLabel).ToString();
                            DrawLabel(g, font, label, pos);
                        }
                    }
                    else if (i % (stepsPerLabel / 2) == 0)
                    {
                        tick = RULER_SIZE / 3;
                    }
                    else
                    {
                        tick = RULER_SIZE / 5;
                    }
                    if (orientation == Orientation.Horizontal)
                    {
                        g.DrawLine(Pens.Black, pos, RULER_SIZE - tick, pos, RULER_SIZE - 1);
                    }
                    else
                    {
                        g.DrawLine(Pens.Black, RULER_SIZE - tick, pos, RULER_SIZE - 1, pos);
                    }
                }
            }
            // Edge towards the page view
            if (orientation == Orientation.Horizontal)
            {
                g.DrawLine(Pens.Gray, 0, RULER_SIZE - 1, Width, RULER_SIZE - 1);
            }
            else
            {
                g.DrawLine(Pens.Gray, RULER_SIZE - 1, 0, RULER_SIZE - 1, Height);
            }

            // The markers (shapes) on top
            base.OnPaint(e);
        }

        protected void FillAlong(Graphics g, Brush brush, int from, int to)
        {
            if (orientation == Orientation.Horizontal)
            {
                g.FillRectangle(brush, from, 2, to - from, RULER_SIZE - 4);
            }
            else
            {
                g.FillRectangle(brush, 2, from, RULER_SIZE - 4, to - from);
            }
        }

        protected void DrawLabel(Graphics g, Font font, string label, int pos)
        {
            if (orientation == Orientation.Horizontal)
            {
                g.DrawString(label, font, Brushes.Black, pos + 1, 1);
            }
            else
            {
                SizeF size = g.MeasureString(label, font);
                g.DrawString(label, font, Brushes.Black, Math.Max(0, RULER_SIZE / 2 - size.Width), pos + 1);
            }
        }

        #endregion

        #region Mouse

        protected int MarginUnderMouse(Point p)
        {
            int pos = AlongRuler(p);
            if (Math.Abs(pos - MMToRulerPixel(0)) <= MARGIN_GRIP)
            {
                return 1;
            }
            if (Math.Abs(pos - MMToRulerPixel(pageExtent - margin1 - margin2)) <= MARGIN_GRIP)
            {
                return 2;
            }
            return 0;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                draggedMargin = MarginUnderMouse(e.Location);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (draggedMargin == 0)
            {
                Cursor = MarginUnderMouse(e.Location) != 0 ? (orientation == Orientation.Horizontal ? Cursors.VSplit : Cursors.HSplit) : Cursors.Default;
                return;
            }
            // A margin stays on the page and clear of the other margin (mm from the page's edge)
            float mm = Math.Max(0, Math.Min(pageExtent, RulerPixelToMM(AlongRuler(e.Location)) + margin1));
            SplitterEventArgs args = new SplitterEventArgs(e.X, e.Y, e.X, e.Y);
            if (draggedMargin == 1)
            {
                Margin1 = Math.Min(mm, pageExtent - margin2 - 1);
                if (OnMarginLeftMoving != null)
                {
                    OnMarginLeftMoving(this, args);
                }
            }
            else
            {
                Margin2 = Math.Min(pageExtent - mm, pageExtent - margin1 - 1);
                if (OnMarginRightMoving != null)
                {
                    OnMarginRightMoving(this, args);
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            int dragged = draggedMargin;
            draggedMargin = 0;
            SplitterEventArgs args = new SplitterEventArgs(e.X, e.Y, e.X, e.Y);
            if (dragged == 1)
            {
                if (OnMargin1Moved != null)
                {
                    OnMargin1Moved(this, args);
                }
            }
            else if (dragged == 2)
            {
                if (OnMargin2Moved != null)
                {
                    OnMargin2Moved(this, args);
                }
            }
            else
            {
                float mm = RulerPixelToMM(AlongRuler(e.Location));
                if (mm >= 0 && mm <= pageExtent - margin1 && OnSnapLineAdd != null)
                {
                    OnSnapLineAdd(this, new SnapLineEventArgs() { Orientation = SnapLineOrientation, PositionFromMM = mm });
                }
            }
        }

        #endregion
    }
}
