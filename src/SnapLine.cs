/*
 * Draws a one-pixel guide line on a page that the user can drag, and keeps its place in
 * millimetres along one axis. The millimetre position is the main value: SetLocation turns it into
 * a pixel Top or Left using DPI, PageScale and offsetPixels. OnLocationChanged turns any other
 * move, such as a mouse drag, back into millimetres. The mouse handlers track a drag in screen
 * coordinates, raise OnMoving at each step and raise OnMoved on release with the start and end
 * positions. GetSnapResult snaps a rectangle's edges or centre to the line, and the
 * IXmlSerializable members save and restore its layout as attributes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using SAS.Properties;
using RibbonLib;

namespace SAS
{
    public class SnapLine : Control, IXmlSerializable
    {
        /// <summary>
        /// Fixed culture for writing and parsing the XML attributes, so numbers read back the same
        /// whatever the machine's culture is.
        /// </summary>
        protected static System.Globalization.CultureInfo enUS = new System.Globalization.CultureInfo("en-US");
        protected static Color DEFAULT_COLOR = Color.Green;
        protected static Color HIGH_LIGHT_COLOR = Color.Red;
        protected float positionMM;
        protected int offsetPixels;
        /// <summary>
        /// Position captured on left mouse down, reported as PositionFromMM when the drag ends in
        /// OnMoved.
        /// </summary>
        protected float savedPositionMM;
        /// <summary>
        /// Set while SetLocation moves the control, so OnLocationChanged does not overwrite the
        /// exact millimetre value with one rebuilt from whole pixels.
        /// </summary>
        protected bool preventUpdatePosition = false;
        protected Orientation orientation;
        private IContainer components;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem miDelete;
        private ToolStripMenuItem miProperties;

        public event EventHandler<SnapLineEventArgs> OnDispose;
        public event EventHandler<SnapLineEventArgs> OnMoving;
        public event EventHandler<SnapLineEventArgs> OnMoved;
        public event EventHandler OnPropertiesClick;

        protected internal RibbonLib.Ribbon _ribbon { get; set; }
        /// <summary>
        /// Last mouse point in screen coordinates; each drag step moves the line by the difference
        /// from it.
        /// </summary>
        protected Point oldMousePos = new Point(0, 0);
        protected float pageScale = 1.0f;
        /// <summary>
        /// Cached horizontal DPI; stays null until DPI is first read.
        /// </summary>
        protected float? dpi { get; set; }
        protected ToolTip toolTip = new ToolTip();
        private bool showToolTip = true;

        protected float DPI
        {
            // Reads the DPI from a Graphics for this control only once, disposes that Graphics and
            // reuses the cached value afterwards.
            get
            {
                if (!dpi.HasValue)
                {
                    Graphics g = CreateGraphics();
                    dpi = g.DpiX;
                    g.Dispose();
                }
                return dpi.GetValueOrDefault();
            }
        }
        public MeasurementUnitEnum MeasurementUnit { get; set; }
        public Orientation Orientation { get => orientation; set => orientation = value; }
        public float PageScale { get => pageScale; set { pageScale = value; SetLocation(); } }
        public float PositionMM { get => positionMM; set { positionMM = value; SetLocation(); } }
        // The pixel distance from the page's edge to the origin of PositionMM; the page sets it
        // when its margins or scale change.
        public int OffsetPixels { get => offsetPixels; set { offsetPixels = value; SetLocation(); } }
        /// <summary>
        /// Pixel view of PositionMM at the current DPI and PageScale, without offsetPixels; setting
        /// it converts back to millimetres and moves the control.
        /// </summary>
        public float Position { get => Util.MMToPixel(PositionMM, DPI, PageScale);
            set => PositionMM = Util.PixelToMM(value, DPI, PageScale);
        }

        /// <summary>
        /// Write-only: true paints the line in the highlight colour, false restores the default
        /// colour.
        /// </summary>
        public bool HighLight
        {
            set => BackColor = value ? HIGH_LIGHT_COLOR : DEFAULT_COLOR;
        }

        protected SnapLine() { }

        public SnapLine(MeasurementUnitEnum measurementUnit)
        {
            SetProperties(this);
            this.MeasurementUnit = measurementUnit;
        }

        /// <summary>
        /// The origin sets the coordinate across the line (Left for horizontal, Top for vertical),
        /// and pageExtent in millimetres becomes its length in pixels.
        /// </summary>
        public SnapLine(Orientation orientation, float positionMM, int offsetPixels, float pageExtent, int origin, float pageScale, MeasurementUnitEnum measurementUnit, bool showToolTip = true)
        {
            SetProperties(this);
            this.MeasurementUnit = measurementUnit;
            this.orientation = orientation;
            this.offsetPixels = offsetPixels;
            this.showToolTip = showToolTip;
            if (orientation == Orientation.Horizontal)
                this.Left = origin;
            else
                this.Top = origin;
            // The fields orientation and offsetPixels are assigned first because these setters
            // call SetLocation, which reads both of them to place the line along its axis.
            PageScale = pageScale;
            PositionMM = positionMM;
            if (orientation == Orientation.Horizontal)
            {
                this.Width = Util.MMToPixel(pageExtent, DPI, PageScale);
                this.Height = 1;
            }
            else
            {
                this.Width = 1;
                this.Height = Util.MMToPixel(pageExtent, DPI, PageScale);
            }
        }


        /// <summary>
        /// Always called with this: it builds the designer components and attaches this instance's
        /// mouse handlers. InitializeComponent must run before the menu items get their Click
        /// handlers, because it creates them.
        /// </summary>
        protected void SetProperties(SnapLine sl)
        {
            sl.InitializeComponent();
            sl.BackColor = DEFAULT_COLOR;
            sl.MouseDown += this.SnapLine_MouseDown;
            sl.MouseMove += this.SnapLine_MouseMove;
            sl.MouseEnter += this.SnapLine_MouseEnter;
            sl.MouseLeave += this.SnapLine_MouseLeave;
            sl.toolTip.UseAnimation = true;
            sl.toolTip.UseFading = true;
            sl.toolTip.IsBalloon = false;
            sl.toolTip.Active = showToolTip;
            sl.toolTip.ToolTipTitle = Resources.SnapLine_ToolTipPosition;
            this.miDelete.Click += miDelete_Click;
            this.miProperties.Click += miProperties_Click;
        }

        protected void miProperties_Click(object sender, EventArgs e)
        {
            SnapLineProperties(e);
        }
        protected void SnapLineProperties(EventArgs e)
        {
            if (OnPropertiesClick != null)
                OnPropertiesClick(this, e);
        }

        protected void miDelete_Click(object sender, EventArgs e)
        {
            Delete();
        }

        /// <summary>
        /// Opens the ribbon's context popup at the cursor's screen position; _ribbon must already
        /// be set.
        /// </summary>
        protected void sl_MouseClick(object sender, MouseEventArgs e)
        {
            _ribbon.ShowContextPopup(10008u, MousePosition.X, MousePosition.Y);
        }

        protected void OnDelete(Object sender, EventArgs e)
        {
            Delete();
        }
       
        /// <summary>
        /// OnDispose is raised before Dispose so that handlers can still read the line and its last
        /// position.
        /// </summary>
        public void Delete()
        {
            if (OnDispose != null)
            {
                SnapLineEventArgs ee = new SnapLineEventArgs();
                ee.SnapLine = this;
                ee.PositionFromMM = positionMM;
                OnDispose(this, ee);
            }
            Dispose();
        }

        protected void SetLocation()
        {
            // The flag is set only around the pixel assignment, so a later drag or a direct
            // Top/Left change still updates positionMM.
            preventUpdatePosition = true;
            if (orientation == Orientation.Horizontal)
                Top = Util.MMToPixel(positionMM, DPI, PageScale) + offsetPixels;
            else
                Left = Util.MMToPixel(positionMM, DPI, PageScale) + offsetPixels;
            preventUpdatePosition = false;
        }

        /// <summary>
        /// Keeps positionMM in step with pixel moves that do not come from SetLocation, removing
        /// offsetPixels before converting back to millimetres.
        /// </summary>
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            if (!preventUpdatePosition)
            {
                if (orientation == Orientation.Horizontal)
                    positionMM = Util.PixelToMM(Top - offsetPixels, DPI, PageScale);
                else
                    positionMM = Util.PixelToMM(Left - offsetPixels, DPI, PageScale);
            }
        }

        protected void SnapLine_MouseMove(object sender, MouseEventArgs e)
        {
            // Screen coordinates are used because the control moves during the drag, so client
            // coordinates would change under the cursor.
            Point mousePos = PointToScreen(e.Location);
            if (e.Button == MouseButtons.Left)
            {
                if (orientation == Orientation.Horizontal)
                {
                    if (mousePos.Y != oldMousePos.Y)
                    {
                        SnapLineEventArgs snapLineEventArgs = new SnapLineEventArgs();
                        snapLineEventArgs.PositionFromMM = positionMM;
                        // Moving Top fires OnLocationChanged, which updates positionMM; that is
                        // why PositionToMM is read only after this line.
                        Top += mousePos.Y - oldMousePos.Y;
                        oldMousePos = mousePos;
                        if (showToolTip)
                            toolTip.Show(GetToolTipText(), sender as Control, e.Location.X + 10, 0);
                        snapLineEventArgs.PositionToMM = positionMM;
                        if (OnMoving != null)
                            OnMoving(this, snapLineEventArgs);
                    }
                }
                else
                {
                    if (mousePos.X != oldMousePos.X)
                    {
                        SnapLineEventArgs snapLineEventArgs = new SnapLineEventArgs();
                        snapLineEventArgs.PositionFromMM = positionMM;
                        // Same as the horizontal case along X: moving Left updates positionMM
                        // before the event arguments take the new value.
                        Left += mousePos.X - oldMousePos.X;
                        oldMousePos = mousePos;
                        if (showToolTip)
                            toolTip.Show(GetToolTipText(), sender as Control, 0, e.Location.Y + 10);
                        snapLineEventArgs.PositionToMM = positionMM;
                        if (OnMoving != null)
                            OnMoving(this, snapLineEventArgs);
                    }
                }
            }
        }

        protected void SnapLine_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                savedPositionMM = positionMM;
                oldMousePos = PointToScreen(e.Location);
            }
        }

        /// <summary>
        /// Wired in InitializeComponent; this is the only event that fills in Orientation, and it
        /// reports the whole drag from the mouse-down position.
        /// </summary>
        private void SnapLine_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (OnMoved != null)
                {
                    SnapLineEventArgs snapLineEventArgs = new SnapLineEventArgs();
                    snapLineEventArgs.Orientation = orientation;
                    snapLineEventArgs.PositionFromMM = savedPositionMM;
                    snapLineEventArgs.PositionToMM = positionMM;
                    OnMoved(this, snapLineEventArgs);
                }
            }
        }

        protected void SnapLine_MouseEnter(object sender, EventArgs e)
        {
            // The tooltip is placed 10 pixels along the line from the cursor, at the line's own
            // edge across it.
            Point p = PointToClient(MousePosition);
            if (orientation == Orientation.Horizontal)
            {
                Cursor = Cursors.HSplit;
                if (showToolTip)
                    toolTip.Show(GetToolTipText(), sender as Control, p.X + 10, 0);
            }
            else
            {
                Cursor = Cursors.VSplit;
                if (showToolTip)
                    toolTip.Show(GetToolTipText(), sender as Control, 0, p.Y + 10);
            }
        }

        protected void SnapLine_MouseLeave(object sender, EventArgs e)
        {
            toolTip.Hide(sender as Control);
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Formatting uses the current culture: two decimals followed by a double quote for inches,
        /// one decimal followed by "mm" otherwise, e.g. 25.43 mm gives "25.4mm".
        /// </summary>
        protected string GetToolTipText()
        {
            if (MeasurementUnit == MeasurementUnitEnum.INCH)
                return string.Format("{0:n2}\"", Util.MMToInch(positionMM));
            else
                return string.Format("{0:n1}mm", positionMM);
        }

        /// <summary>
        /// Distance is the line position minus the edge or centre, in millimetres, and is positive
        /// when the line lies beyond it. Only candidates strictly closer than the threshold count,
        /// and the nearest wins. With the line at 50, top 48, bottom 60 and threshold 3, the
        /// distances are 2, -4 and -10, so snTop with 2 is returned. When nothing is close enough
        /// the result is null. The stable OrderBy keeps list order on ties, so an edge wins over
        /// the centre.
        /// </summary>
        public SnapLineResult GetSnapResult(RectangleF rectF, float threshold)
        {
            if (orientation == Orientation.Horizontal)
            {
                var snl = new List<SnapLineResult>
                {
                    new SnapLineResult(SnapEnum.snTop, positionMM - rectF.Top),
                    new SnapLineResult(SnapEnum.snCenterVert, positionMM - ((rectF.Top + rectF.Bottom) / 2)),
                    new SnapLineResult(SnapEnum.snBottom, positionMM - rectF.Bottom)
                };
                var results = snl.Where(s => Math.Abs(s.Distance) < threshold);
                return results.OrderBy(s => Math.Abs(s.Distance)).FirstOrDefault();
            }
            else
            {
                var snl = new List<SnapLineResult>
                {
                    new SnapLineResult(SnapEnum.snLeft, positionMM - rectF.Left),
                    new SnapLineResult(SnapEnum.snCenterHorz, positionMM - ((rectF.Left + rectF.Right) / 2)),
                    new SnapLineResult(SnapEnum.snRight, positionMM - rectF.Right)
                };
                var results = snl.Where(s => Math.Abs(s.Distance) < threshold);
                return results.OrderBy(s => Math.Abs(s.Distance)).FirstOrDefault();
            }
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // An element without attributes is taken as a wrapper, and the reader steps into the
            // next node, where the attribute values are expected.
            if (reader.MoveToContent() == System.Xml.XmlNodeType.Element)
            {
                if (reader.LocalName == this.GetType().ToString() || reader.LocalName == typeof(SnapLine).Name)
                {
                    if (reader.AttributeCount == 0)
                        reader.Read();
                    offsetPixels = int.Parse(reader["offsetPixels"], enUS);
                    // Orientation and offsetPixels are read before PageScale and PositionMM, whose
                    // setters call SetLocation and depend on both of them.
                    Orientation = (Orientation)Enum.Parse(typeof(Orientation), reader["Orientation"]);
                    Left = int.Parse(reader["Left"], enUS);
                    Top = int.Parse(reader["Top"], enUS);
                    PageScale = float.Parse(reader["PageScale"], enUS);
                    PositionMM = float.Parse(reader["PositionMM"], enUS);
                    Width = int.Parse(reader["Width"], enUS);
                    Height = int.Parse(reader["Height"], enUS);
                    reader.Read();
                }
            }
        }
        public void WriteXml(XmlWriter writer)
        {
            // The element is named with the full type name, which ReadXml accepts along with the
            // short class name.
            writer.WriteStartElement(this.GetType().ToString());
            writer.WriteAttributeString("Left", Left.ToString(enUS));
            writer.WriteAttributeString("Top", Top.ToString(enUS));
            writer.WriteAttributeString("Width", Width.ToString(enUS));
            writer.WriteAttributeString("Height", Height.ToString(enUS));
            writer.WriteAttributeString("offsetPixels", offsetPixels.ToString(enUS));
            writer.WriteAttributeString("PageScale", PageScale.ToString(enUS));
            writer.WriteAttributeString("Orientation", Enum.GetName(typeof(Orientation), Orientation));
            writer.WriteAttributeString("PositionMM", PositionMM.ToString(enUS));
            writer.WriteEndElement();
        }

        /// <summary>
        /// Runs the XmlSerializer for the runtime type, which in turn calls WriteXml for this
        /// control's attributes.
        /// </summary>
        public string Serialize()
        {
            var sw = new System.IO.StringWriter();
            var serializer = new XmlSerializer(this.GetType());
            serializer.Serialize(sw, this);
            return sw.ToString();
        }
        public static SnapLine Deserialize(string s)
        {
            var serializer = new XmlSerializer(typeof(SnapLine));
            var sr = new System.IO.StringReader(s);
           return serializer.Deserialize(sr) as SnapLine;
        }

        /// <summary>
        /// Moves the line from code and raises only OnMoving with the old and new positions;
        /// OnMoved is not raised here.
        /// </summary>
        public void MovePosition(float positionToMM)
        {
            float positionFromMM = PositionMM;
            PositionMM = positionToMM;
            if (OnMoving != null)
            {
                SnapLineEventArgs snapLineEventArgs = new SnapLineEventArgs();
                snapLineEventArgs.PositionFromMM = positionFromMM;
                snapLineEventArgs.PositionToMM = positionMM;
                OnMoving(this, snapLineEventArgs);
            }
        }

        private void SnapLine_DoubleClick(object sender, EventArgs e)
        {
            SnapLineProperties(e);
        }

        /// <summary>
        /// components owns the context menu created in InitializeComponent, so disposing it frees
        /// the menu with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the context menu with the Delete and Properties items and applies their resource
        /// text. Only DoubleClick and MouseUp are attached here, while the other mouse handlers are
        /// attached in SetProperties.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SnapLine));
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.miProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miDelete,
            this.miProperties});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            // 
            // miDelete
            // 
            resources.ApplyResources(this.miDelete, "miDelete");
            this.miDelete.Name = "miDelete";
            // 
            // miProperties
            // 
            resources.ApplyResources(this.miProperties, "miProperties");
            this.miProperties.Name = "miProperties";
            // 
            // SnapLine
            // 
            resources.ApplyResources(this, "$this");
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.DoubleClick += new System.EventHandler(this.SnapLine_DoubleClick);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.SnapLine_MouseUp);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Each event fills in only some fields: OnDispose sets SnapLine and PositionFromMM, OnMoving
    /// sets both positions, and OnMoved also sets Orientation.
    /// </summary>
    public class SnapLineEventArgs : EventArgs
    {
        public SnapLine SnapLine;
        public Orientation Orientation;
        public float PositionFromMM;
        public float PositionToMM;
    }
    /// <summary>
    /// Tells which edge or centre of a rectangle matched a line, and how far it lies from the line
    /// in millimetres, as computed by GetSnapResult.
    /// </summary>
    public class SnapLineResult
    {
        public SnapEnum SnapAction { get; set; }
        public float Distance { get; set; }
        public SnapLineResult(SnapEnum snapAction, float distance)
        {
            this.SnapAction = snapAction;
            this.Distance = distance;
        }
    }
}
