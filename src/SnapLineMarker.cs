/*
 * A draggable marker picture that stands for one snap line on a ruler, keeping its position in
 * millimetres and moving along the single axis chosen by its orientation. Setting PositionMM or
 * PageScale converts millimetres to pixels and centres the marker there. Moving the control any
 * other way converts its centre pixel back into positionMM in OnLocationChanged, and
 * preventUpdatePosition stops that reverse step while the marker places itself. A left-button drag
 * raises OnMoving on each step and OnMoved on release. The context menu offers deletion and
 * properties, and a tooltip shows the current position in the chosen unit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace SAS
{
    public class SnapLineMarker : PictureBox
    {
        #region public event System.EventHandler<System.EventArgs> OnDispose;
        public event System.EventHandler<System.EventArgs> OnDispose;
        #endregion public event System.EventHandler<System.EventArgs> OnDispose;

        #region public event System.EventHandler<SnapLineEventArgs> OnMoving;
        public event System.EventHandler<SnapLineEventArgs> OnMoving;
        #endregion public event System.EventHandler<SnapLineEventArgs> OnMoving;

        #region public event System.EventHandler<SnapLineEventArgs> OnMoved;
        public event System.EventHandler<SnapLineEventArgs> OnMoved;
        #endregion public event System.EventHandler<SnapLineEventArgs> OnMoved;

        #region public event System.EventHandler OnPropertiesClick;
        public event System.EventHandler OnPropertiesClick;
        #endregion public event System.EventHandler OnPropertiesClick;

        #region public MeasurementUnitEnum MeasurementUnit
        public MeasurementUnitEnum MeasurementUnit { get; set; }
        #endregion public MeasurementUnitEnum MeasurementUnit

        #region public float DPI
        /// <summary>
        /// Only read during conversions, and changing it does not reposition the marker, so it must
        /// be set before PageScale or PositionMM, as the constructor does.
        /// </summary>
        public float DPI { get; set; }
        #endregion public float DPI

        #region public float PageScale
        protected float pageScale = 1f;
        public float PageScale
        {
            get { return pageScale; }
            // Repositions at once: positionMM stays fixed while the pixel location follows the new
            // scale.
            set
            {
                pageScale = value;
                SetLocation();
            }
        }
        #endregion public float PageScale

        #region public float PositionMM
        protected float positionMM;
        public float PositionMM
        {
            get { return positionMM; }
            // Writing the positionMM field directly, as OnLocationChanged does, skips this
            // repositioning; this setter is the path that moves the control.
            set
            {
                positionMM = value;
                SetLocation();
            }
        }
        #endregion public float PositionMM

        #region protected float savedPositionMM;
        /// <summary>
        /// Position when the left button went down; MouseUp reports it as PositionFromMM, so
        /// OnMoved spans the whole drag rather than its last step.
        /// </summary>
        protected float savedPositionMM;
        #endregion protected float savedPositionMM;

        #region protected System.Drawing.Point oldMousePos = new System.Drawing.Point(0, 0);
        /// <summary>
        /// Last mouse point in screen coordinates; each move shifts the marker by its difference
        /// from this point.
        /// </summary>
        protected System.Drawing.Point oldMousePos = new System.Drawing.Point(0, 0);
        #endregion protected System.Drawing.Point oldMousePos = new System.Drawing.Point(0, 0);

        #region protected bool preventUpdatePosition;
        /// <summary>
        /// True only while SetLocation moves the control, so OnLocationChanged does not overwrite
        /// positionMM with the pixel position converted back.
        /// </summary>
        protected bool preventUpdatePosition;
        #endregion protected bool preventUpdatePosition;

        #region protected System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
        protected System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
        #endregion protected System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();

        #region protected System.Windows.Forms.Orientation orientation;
        /// <summary>
        /// Horizontal markers move along X through Left, and every other orientation moves along Y
        /// through Top.
        /// </summary>
        protected System.Windows.Forms.Orientation orientation;
        #endregion protected System.Windows.Forms.Orientation orientation;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created with components as its container, so disposing components in Dispose also
        /// disposes this menu.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem miDelete;
        private System.Windows.Forms.ToolStripMenuItem miProperties;

        #region public SnapLineMarker(System.Windows.Forms.Orientation orientation, float positionMM, float dpi, float pageScale, MeasurementUnitEnum measurementUnit)
        public SnapLineMarker(
            System.Windows.Forms.Orientation orientation,
            float positionMM,
            float dpi,
            float pageScale,
            MeasurementUnitEnum measurementUnit)
            : base()
        {
            // Must run first, because it creates miDelete and miProperties, whose Click handlers
            // are attached at the end of this constructor.
            this.InitializeComponent();
            this.MeasurementUnit = measurementUnit;
            this.orientation = orientation;
            this.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;

            // Picks the embedded image for the orientation; the marker's size, and so its
            // centring, comes from this image.
            System.IO.Stream st = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(
                orientation == System.Windows.Forms.Orientation.Horizontal
                ? "SAS.Images.SnapLineMarkerHorz.png"
                : "SAS.Images.SnapLineMarkerVert.png");

            this.Image = new System.Drawing.Bitmap(st);
            // Mono's PictureBox takes its AutoSize size only at its next layout, so SetLocation and
            // the ruler would place the marker by the default size: the image's size is taken now.
            this.Size = this.Image.Size;

            // DPI must come before PageScale and PositionMM, because their setters call
            // SetLocation, which needs DPI and the size set above. The PageScale setter first
            // places the marker at the current positionMM, zero for a new instance, and the
            // PositionMM setter then moves it to the real position.
            this.DPI = dpi;
            this.PageScale = pageScale;
            this.PositionMM = positionMM;

            this.MouseDown += SnapLineMarker_MouseDown;
            this.MouseMove += SnapLineMarker_MouseMove;
            this.MouseUp += SnapLineMarker_MouseUp;
            this.MouseEnter += SnapLineMarker_MouseEnter;
            this.MouseLeave += SnapLineMarker_MouseLeave;

            toolTip.UseAnimation = true;
            toolTip.UseFading = true;
            toolTip.IsBalloon = false;
            toolTip.Active = true;
            toolTip.ToolTipTitle = SAS.Properties.Resources.SnapLineMarker_ToolTipPosition;

            this.miDelete.Click += miDelete_Click;
            this.miProperties.Click += miProperties_Click;
        }
        #endregion public SnapLineMarker(System.Windows.Forms.Orientation orientation, float positionMM, float dpi, float pageScale, MeasurementUnitEnum measurementUnit)

        #region protected void miProperties_Click(object sender, System.EventArgs e)
        protected void miProperties_Click(object sender, System.EventArgs e)
        {
            // Double-click and the Properties menu item both go through SnapLineProperties, so
            // OnPropertiesClick is raised the same way from both.
            this.SnapLineProperties(e);
        }
        #endregion protected void miProperties_Click(object sender, System.EventArgs e)

        #region protected void SnapLineProperties(System.EventArgs e)
        protected void SnapLineProperties(System.EventArgs e)
        {
            if (this.OnPropertiesClick != null)
            {
                this.OnPropertiesClick(this, e);
            }
        }
        #endregion protected void SnapLineProperties(System.EventArgs e)

        #region protected void miDelete_Click(object sender, System.EventArgs e)
        protected void miDelete_Click(object sender, System.EventArgs e)
        {
            // Raised before Dispose, so handlers can still read the marker, for instance its
            // position, and drop their references to it; handlers receive null as event args.
            if (this.OnDispose != null)
            {
                this.OnDispose(this, null);
            }

            this.Dispose();
        }
        #endregion protected void miDelete_Click(object sender, System.EventArgs e)

        #region protected void SetLocation()
        protected void SetLocation()
        {
            // Setting Left or Top below raises OnLocationChanged; the flag keeps that handler from
            // rewriting positionMM from the rounded pixel value, so the exact millimetre value
            // survives.
            this.preventUpdatePosition = true;

            if (this.orientation == System.Windows.Forms.Orientation.Horizontal)
            {
                // Centres the marker on the pixel: if the converted pixel is 100 and Width is 11,
                // Left becomes 100 - 5 = 95, because the integer division drops the half pixel.
                this.Left = Util.MMToPixel(this.positionMM, this.DPI, this.PageScale) - this.Width / 2;
            }
            else
            {
                this.Top = Util.MMToPixel(this.positionMM, this.DPI, this.PageScale) - this.Height / 2;
            }

            this.preventUpdatePosition = false;
        }
        #endregion protected void SetLocation()

        #region protected override void OnLocationChanged(System.EventArgs e)
        protected override void OnLocationChanged(System.EventArgs e)
        {
            base.OnLocationChanged(e);

            // Reached when the location changes outside SetLocation, such as the drag steps in
            // MouseMove.
            if (!this.preventUpdatePosition)
            {
                if (this.orientation == System.Windows.Forms.Orientation.Horizontal)
                {
                    // Inverse of SetLocation: with Left 95 and Width 11 the centre pixel is 95 + 5
                    // = 100, the same pixel SetLocation started from, which is then converted to
                    // millimetres.
                    this.positionMM = Util.PixelToMM(this.Left + this.Width / 2, this.DPI, this.PageScale);
                }
                else
                {
                    this.positionMM = Util.PixelToMM(this.Top + this.Height / 2, this.DPI, this.PageScale);
                }
            }
        }
        #endregion protected override void OnLocationChanged(System.EventArgs e)

        #region protected void SnapLineMarker_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        protected void SnapLineMarker_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Screen coordinates are used because e.Location is relative to the marker, which
            // itself moves during the drag; a difference in client coordinates would shift with
            // every step.
            System.Drawing.Point newMousePos = this.PointToScreen(e.Location);

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (this.orientation == System.Windows.Forms.Orientation.Horizontal)
                {
                    // Only a change along the marker's own axis counts, so pure vertical motion
                    // over a horizontal marker raises no event.
                    if (newMousePos.X != this.oldMousePos.X)
                    {
                        SnapLineEventArgs snapLineEventArgs = new SnapLineEventArgs();
                        // Read before the move, while positionMM still holds the old value.
                        snapLineEventArgs.PositionFromMM = this.positionMM;

                        // Changing Left raises OnLocationChanged with the flag clear, which
                        // updates positionMM, so PositionToMM, read afterwards, holds the new
                        // position. For example, an old X of 400 and a new X of 407 move the
                        // marker 7 pixels right.
                        this.Left += (newMousePos.X - this.oldMousePos.X);
                        this.oldMousePos = newMousePos;

                        // Shown again on every step so the text follows the position, placed 20
                        // pixels below the marker's top-left corner.
                        this.toolTip.Show(this.GetToolTipText(), sender as System.Windows.Forms.Control, 0, 20);

                        snapLineEventArgs.PositionToMM = this.positionMM;

                        if (this.OnMoving != null)
                        {
                            this.OnMoving(this, snapLineEventArgs);
                        }
                    }
                }
                else
                {
                    // Same steps as the horizontal branch, along Y through Top.
                    if (newMousePos.Y != this.oldMousePos.Y)
                    {
                        SnapLineEventArgs snapLineEventArgs = new SnapLineEventArgs();
                        snapLineEventArgs.PositionFromMM = this.positionMM;

                        this.Top += (newMousePos.Y - this.oldMousePos.Y);
                        this.oldMousePos = newMousePos;

                        this.toolTip.Show(this.GetToolTipText(), sender as System.Windows.Forms.Control, 0, 20);

                        snapLineEventArgs.PositionToMM = this.positionMM;

                        if (this.OnMoving != null)
                        {
                            this.OnMoving(this, snapLineEventArgs);
                        }
                    }
                }
            }
        }
        #endregion protected void SnapLineMarker_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)

        #region protected void SnapLineMarker_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        protected void SnapLineMarker_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Drag start: remembers the millimetre position for OnMoved and the screen point
                // from which MouseMove measures.
                this.savedPositionMM = this.positionMM;
                this.oldMousePos = this.PointToScreen(e.Location);
            }
        }
        #endregion protected void SnapLineMarker_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)

        #region private void SnapLineMarker_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        private void SnapLineMarker_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A left click with no movement still raises OnMoved, with PositionFromMM equal to
            // PositionToMM.
            if ((e.Button == System.Windows.Forms.MouseButtons.Left)
                && (this.OnMoved != null))
            {
                SnapLineEventArgs snapLineEventArgs = new SnapLineEventArgs();
                snapLineEventArgs.Orientation = this.orientation;
                snapLineEventArgs.PositionFromMM = this.savedPositionMM;
                snapLineEventArgs.PositionToMM = this.positionMM;

                this.OnMoved(this, snapLineEventArgs);
            }
        }
        #endregion private void SnapLineMarker_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)

        #region protected void SnapLineMarker_MouseEnter(object sender, System.EventArgs e)
        protected void SnapLineMarker_MouseEnter(object sender, System.EventArgs e)
        {
            this.toolTip.Show(this.GetToolTipText(), sender as System.Windows.Forms.Control, 0, 20);
        }
        #endregion protected void SnapLineMarker_MouseEnter(object sender, System.EventArgs e)

        #region protected void SnapLineMarker_MouseLeave(object sender, System.EventArgs e)
        protected void SnapLineMarker_MouseLeave(object sender, System.EventArgs e)
        {
            this.toolTip.Hide(sender as System.Windows.Forms.Control);
        }
        #endregion protected void SnapLineMarker_MouseLeave(object sender, System.EventArgs e)

        #region protected string GetToolTipText()
        protected string GetToolTipText()
        {
            // CM shows millimetres with one decimal and every other unit shows inches with two;
            // the n format follows the current culture, so 1234.56 mm can appear as 1,234.6mm.
            if (this.MeasurementUnit == MeasurementUnitEnum.CM)
            {
                return string.Format("{0:n1}mm", this.positionMM);
            }
            else
            {
                return string.Format("{0:n2}\"", Util.MMToInch(this.positionMM));
            }
        }
        #endregion protected string GetToolTipText()

        #region protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            base.OnPaint(pe);

            this.BackColor = System.Drawing.Color.Transparent;
        }
        #endregion protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)

        #region private void SnapLineMarker_DoubleClick(object sender, System.EventArgs e)
        private void SnapLineMarker_DoubleClick(object sender, System.EventArgs e)
        {
            this.SnapLineProperties(e);
        }
        #endregion private void SnapLineMarker_DoubleClick(object sender, System.EventArgs e)

        #region protected override void Dispose(bool disposing)
        protected override void Dispose(bool disposing)
        {
            // Releases only the container from InitializeComponent here; base.Dispose handles the
            // control itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion protected override void Dispose(bool disposing)

        #region private void InitializeComponent()
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SnapLineMarker));
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.miDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.miProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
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
            // SnapLineMarker
            // 
            resources.ApplyResources(this, "$this");
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.DoubleClick += new System.EventHandler(this.SnapLineMarker_DoubleClick);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion private void InitializeComponent()

    }
}
