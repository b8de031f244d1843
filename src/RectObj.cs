/*
 * Models a rectangular box on a page as a transparent WinForms control whose true geometry is kept
 * in millimetres (leftMM, topMM, widthMM, heightMM). The pixel Location and Size are derived from
 * those values through Util.MMToPixel with the screen DPI and pageScale, plus a MARGIN_SIZE border
 * on every side where resize handles sit. Millimetre setters push changes to pixels through
 * UpdateLocation and UpdateSize. Pixel changes from the mouse flow back through the
 * LocationChanged and SizeChanged handlers into UpdateMM, and the preventUpdateMM flag stops the
 * two directions from feeding each other. Child RectObjs are moved, copied, repainted and
 * serialized together with their parent. Painting clips out a drawing gap built by CheckGap from
 * overlapping objects; Print reuses the same DoPaint path, and ReadXml and WriteXml store
 * everything as attributes plus optional Image and ChildItems elements.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SAS
{
    public class RectObj : Control, IXmlSerializable
    {
        #region Static properties


        /// <summary>
        /// The five styles listed here are exactly the keys of DashStyleToStringDictionary, so each
        /// choice offered has a display name.
        /// </summary>
        public static List<DashStyle> LineStyles = new List<DashStyle>() { DashStyle.Dash, DashStyle.DashDot, DashStyle.DashDotDot, DashStyle.Dot, DashStyle.Solid };
        /// <summary>
        /// Built once when the type initializes; InitLineWidths yields 21 widths from 0 to 5.
        /// </summary>
        public static List<float> LineWidths = InitLineWidths();
        /// <summary>
        /// Seventeen colours starting with Transparent; GroupColors below is the same list without
        /// Transparent.
        /// </summary>
        public static Color[] BasicColors = new Color[] { 
            Color.Transparent, 
            Color.White, 
            Color.Aqua, 
            Color.Fuchsia, 
            Color.Blue, 
            Color.Yellow, 
            Color.Lime, 
            Color.Red, 
            Color.Silver, 
            Color.Gray, 
            Color.Teal, 
            Color.Purple,                     
            Color.Navy, 
            Color.Olive,                      
            Color.Green, 
            Color.Maroon, 
            Color.Black                     
        };
        /// <summary>
        /// Sixteen entries indexed by DrawGroupIndicator as (GroupId - 1) % 16: group 1 gets White,
        /// group 16 Black, and group 17 wraps back to White.
        /// </summary>
        public static Color[] GroupColors = new Color[] { 
            Color.White, 
            Color.Aqua, 
            Color.Fuchsia, 
            Color.Blue, 
            Color.Yellow, 
            Color.Lime, 
            Color.Red, 
            Color.Silver, 
            Color.Gray, 
            Color.Teal, 
            Color.Purple,                     
            Color.Navy, 
            Color.Olive,                      
            Color.Green, 
            Color.Maroon, 
            Color.Black                     
        };

        /// <summary>
        /// Display names come from the resource file, so they follow the UI culture that is active
        /// when the type is first used.
        /// </summary>
        public static Dictionary<DashStyle, string> DashStyleToStringDictionary = new Dictionary<DashStyle, string>()
        {
            {DashStyle.Dash, Properties.Resources.DashStyle_Dash},
            {DashStyle.DashDot, Properties.Resources.DashStyle_DashDot},
            {DashStyle.DashDotDot, Properties.Resources.DashStyle_DashDotDot},
            {DashStyle.Dot, Properties.Resources.DashStyle_Dot},
            {DashStyle.Solid, Properties.Resources.DashStyle_Solid}
        };


        /// <summary>
        /// Steps of 0.25 from 0 up to and including 5 give 0, 0.25, 0.5 … 5.0, which is 21 values.
        /// A quarter is exactly representable in binary, so the repeated float additions never
        /// drift and the last step lands exactly on 5.
        /// </summary>
        public static List<float> InitLineWidths()
        {
            List<float> results = new List<float>();
            for (float i = 0; i <= 5; i += 0.25f)
            {
                results.Add(i);
            }

            return results;
        }

        /// <summary>
        /// Shared by every instance; GetToolTipText reads it to choose between the centimetre and
        /// the inch format.
        /// </summary>
        public static MeasurementUnitEnum MeasurementUnit { get; set; }


        #endregion

        #region Virtual properties

        /// <summary>
        /// Like most styling properties below, the setter only stores the value and calls
        /// InvalidateEx. That drops the cached pen and asks the parent to repaint this area,
        /// because a transparent control cannot repaint itself alone.
        /// </summary>
        public virtual bool IsImageVisible
        {
            get { return isImageVisible; }
            set
            {
                isImageVisible = value;
                InvalidateEx();
            }
        }

        /// <summary>
        /// Only stored, copied by CopyProperties and serialized; Mirror moves the box whatever this
        /// flag says.
        /// </summary>
        public bool IsMirrorable { get; set; }

        public Color PenColor
        {
            get { return penColor; }
            set
            {
                penColor = value;
                InvalidateEx();
            }
        }

        public Color BackColorRectObj
        {
            get { return backColorRectObj; }
            set
            {
                backColorRectObj = value;
                InvalidateEx();
            }
        }

        public float PenWidth
        {
            get { return penWidth; }
            set
            {
                penWidth = value;
                InvalidateEx();
            }
        }

        public float BorderOverlapMargin
        {
            get { return borderOverlapMargin; }
            set
            {
                borderOverlapMargin = value;
                InvalidateEx();
            }
        }

        /// <summary>
        /// Switching the flag on captures the current width/height ratio through SetAspectRatio
        /// before the flag is stored; a 40 x 20 mm box gets 2. Switching it off keeps the old
        /// AspectRatio. Setting it on again re-captures the ratio from the size at that moment.
        /// </summary>
        public bool IsAspectRatioFixed
        {
            get
            {
                return isAspectRatioFixed;
            }
            set
            {
                if (value)
                {
                    SetAspectRatio();
                }
                isAspectRatioFixed = value;
            }
        }

        /// <summary>
        /// Inner margins are in millimetres. DrawImage uses them to inset the image rectangle, and
        /// GetInnerMargin uses them to shift each edge of the picture outline inward.
        /// </summary>
        public float InnerMarginLeft
        {
            get { return innerMarginLeft; }
            set
            {
                innerMarginLeft = value;
                InvalidateEx();
            }
        }

        public float InnerMarginRight
        {
            get { return innerMarginRight; }
            set
            {
                innerMarginRight = value;
                InvalidateEx();
            }
        }

        public float InnerMarginTop
        {
            get { return innerMarginTop; }
            set
            {
                innerMarginTop = value;
                InvalidateEx();
            }
        }

        public float InnerMarginBottom
        {
            get { return innerMarginBottom; }
            set
            {
                innerMarginBottom = value;
                InvalidateEx();
            }
        }

        public ImageStyleEnum ImageStyle
        {
            get { return imageStyle; }
            set
            {
                imageStyle = value;
                InvalidateEx();
            }
        }

        /// <summary>
        /// When false, Print draws nothing for this object; the constructor sets it to true.
        /// </summary>
        public bool PrintOnPrinter { get; set; }

        public DashStyle PenDashStyle
        {
            get { return penDashStyle; }
            set
            {
                penDashStyle = value;
                InvalidateEx();
            }
        }

        /// <summary>
        /// When true, GetGapRegion returns a band around this box, and CheckGap cuts that band out
        /// of the painting of objects that lie under it.
        /// </summary>
        public bool HideBorderOnOverlap
        {
            get { return hideBorderOnOverlap; }
            set
            {
                hideBorderOnOverlap = value;
                InvalidateEx();
            }
        }

        #endregion

        #region Calculated properties

        /// <summary>
        /// Same value as AreaMM, in square millimetres.
        /// </summary>
        public float SurfaceMM { get { return WidthMM * HeightMM; } }

        /// <summary>
        /// Clearing the group runs ShowGroupIndicator = false while groupId still holds the old
        /// non-zero value, so that setter's GroupId != 0 guard lets the change through. If groupId
        /// were set to 0 first, the indicator flag would stay true. The indicator area is repainted
        /// only when the id actually changes.
        /// </summary>
        public int GroupId
        {
            get { return groupId; }
            set
            {
                if (value == 0)
                    ShowGroupIndicator = false;

                if (groupId != value)
                {
                    groupId = value;
                    InvalidateGroupIndicator();
                }
            }
        }

        /// <summary>
        /// Changes are ignored while GroupId is 0, so an object outside a group can never show the
        /// indicator.
        /// </summary>
        public bool ShowGroupIndicator
        {
            get { return showGroupIndicator; }
            set
            {
                if (GroupId != 0 && showGroupIndicator != value)
                {
                    showGroupIndicator = value;
                    InvalidateGroupIndicator();
                }
            }
        }

        /// <summary>
        /// The indicator rectangle is in client coordinates. It is inflated by one pixel to cover
        /// its border pen, then offset by Location into parent coordinates, because the parent
        /// repaints what shows through this transparent control.
        /// </summary>
        protected void InvalidateGroupIndicator()
        {
            Rectangle r = GetGroupIndicatorRect();
            r.Inflate(1, 1);
            r.Offset(Location);

            if (Parent != null)
            {
                Parent.Invalidate(r);
            }
        }

        /// <summary>
        /// Built lazily on the first paint after InvalidateEx sets it to null. Drag copies and
        /// objects that cannot be selected draw in DRAG_DROP_COLOR instead of PenColor. The width
        /// is PenWidth scaled by the zoom and clamped at 0. The setter disposes the old pen before
        /// replacing it, so assigning null is how a rebuild is forced.
        /// </summary>
        protected Pen CurrentPen
        {
            get
            {
                if (currentPen == null)
                {
                    currentPen = new Pen(IsDragDropCopy || !CanBeSelected ? DRAG_DROP_COLOR : PenColor);
                    currentPen.DashStyle = PenDashStyle;
                    currentPen.Width = Math.Max(0, PenWidth * PageScale);
                }
                return currentPen;
            }
            set
            {
                if (currentPen != null)
                {
                    currentPen.Dispose();
                    currentPen = null;
                }
                currentPen = value;
            }
        }

        public RectObj ParentRectObj { get; set; }

        protected MouseHandleEnum MouseHandleType { get; set; }

        public float AspectRatio { get; set; }

        public bool IsTemplateRectObj { get; set; }

        /// <summary>
        /// Area of this control that must not be painted. OnPaint excludes it from the clip, and
        /// SetPrintClip does the same when printing. It changes only through SetDrawingGap.
        /// </summary>
        protected Region DrawingGap
        {
            get { return drawingGap; }
        }

        /// <summary>
        /// Region.Equals needs a Graphics to compare two regions. A repaint is requested only when
        /// the gap really changed, so repeated CheckGap runs with the same result cause no repaint.
        /// </summary>
        protected void SetDrawingGap(Region gap, Graphics g)
        {
            if (!drawingGap.Equals(gap, g))
            {
                drawingGap = gap;
                InvalidateEx();
            }
        }

        /// <summary>
        /// Id of the RectObj this one was last attached to. It is set by AddRectObj, CopyChildren
        /// and DragFinished, and is read back from XML.
        /// </summary>
        public int LatestParentId
        {
            get { return latestParentId; }
        }

        /// <summary>
        /// Propagates to every child. ChildRectObjList hands out a copy, so the ForEach is not
        /// disturbed by changes to the real list. While false, WndProc reports this control as
        /// hit-test transparent and the IsSelected setter ignores changes.
        /// </summary>
        public virtual bool CanBeSelected
        {
            get { return canBeSelected; }
            set
            {
                canBeSelected = value;
                ChildRectObjList.ForEach(c => c.CanBeSelected = value);
                InvalidateEx();
            }
        }

        /// <summary>
        /// allowDropUnlessCopy keeps the AllowDrop value from before the object became a copy. It
        /// is snapshotted only while the object is not yet a copy, and kept while it is one. Trace:
        /// AllowDrop true, then copy on stores true and sets AllowDrop false; copy off restores
        /// AllowDrop true. Becoming a copy forces CanBeSelected off, while clearing it does not
        /// turn it back on (DragFinished does that).
        /// </summary>
        public bool IsDragDropCopy
        {
            get { return isDragDropCopy; }
            set
            {
                // Mono has no hit-test transparency (WndProc's HTTRANSPARENT), so a drag copy under
                // the mouse would take the drop itself: a copy takes none, the object dropped does.
                allowDropUnlessCopy = isDragDropCopy ? allowDropUnlessCopy : AllowDrop;
                AllowDrop = !value && allowDropUnlessCopy;
                isDragDropCopy = value;
                foreach (RectObj childRectObj in childRectObjList)
                {
                    childRectObj.IsDragDropCopy = value;
                }

                if (isDragDropCopy)
                {
                    CanBeSelected = false;
                }
            }
        }

        /// <summary>
        /// When true, DrawOutline draws the inner-margin outline in blue; repaints only on a real
        /// change.
        /// </summary>
        public bool ShowOutline
        {
            get { return showOutline; }
            set
            {
                if (showOutline != value)
                {
                    showOutline = value;
                    InvalidateEx();
                }
            }
        }

        /// <summary>
        /// A new list on every call. Callers may iterate it while this object changes its own list,
        /// but adding to or removing from the returned list has no effect; use AddRectObj or
        /// RemoveRectObj.
        /// </summary>
        public List<RectObj> ChildRectObjList
        {
            get { return new List<RectObj>(childRectObjList); }
        }

        /// <summary>
        /// Zoom factor of the page view. A change recomputes the pixel Location and Size from the
        /// unchanged mm values. The zero offsets still reassign each child's LeftMM and TopMM to
        /// the same values, which makes every child recompute its pixel position with its own
        /// pageScale.
        /// </summary>
        public virtual float PageScale
        {
            get { return pageScale; }
            set
            {
                if (pageScale != value)
                {
                    pageScale = value;
                    UpdateLocation(0, 0);
                    UpdateSize();
                }
            }
        }

        /// <summary>
        /// The mm difference is passed to UpdateLocation so child texts move by the same amount: 10
        /// → 15 mm shifts every child by +5 mm.
        /// </summary>
        public float LeftMM
        {
            get { return leftMM; }
            set
            {
                float diffX = value - leftMM;
                leftMM = value;
                UpdateLocation(diffX, 0);
            }
        }

        public float TopMM
        {
            get { return topMM; }
            set
            {
                float diffY = value - topMM;
                topMM = value;
                UpdateLocation(0, diffY);
            }
        }

        /// <summary>
        /// Zero or negative widths are ignored entirely. Before the new width is stored, child
        /// texts anchored to the centre move by half the change and right-anchored ones by the
        /// whole change, while left-anchored ones stay put. For example, 40 → 60 mm moves centred
        /// text +10 mm and right text +20 mm. The old widthMM must still be in place for this
        /// arithmetic.
        /// </summary>
        public float WidthMM
        {
            get { return widthMM; }
            set
            {
                if (value > 0)
                {
                    if (widthMM != value)
                    {
                        foreach (Text text in childRectObjList.OfType<Text>())
                        {
                            switch (text.TextPositionHorz)
                            {
                                case TextPositionHorzEnum.phCenter:
                                    text.LeftMM += (value - widthMM) / 2;
                                    break;
                                case TextPositionHorzEnum.phRight:
                                    text.LeftMM += value - widthMM;
                                    break;
                            }
                        }
                    }

                    widthMM = value;
                    UpdateSize();
                }
            }
        }

        /// <summary>
        /// Vertical counterpart of WidthMM: non-positive heights are ignored. Centred child texts
        /// move by half the change and bottom-anchored ones by all of it, computed before heightMM
        /// is overwritten.
        /// </summary>
        public float HeightMM
        {
            get { return heightMM; }
            set
            {
                if (value > 0)
                {
                    if (heightMM != value)
                    {
                        foreach (Text text in childRectObjList.OfType<Text>())
                        {
                            switch (text.TextPositionVert)
                            {
                                case TextPositionVertEnum.pvCenter:
                                    text.TopMM += (value - heightMM) / 2;
                                    break;
                                case TextPositionVertEnum.pvBottom:
                                    text.TopMM += value - heightMM;
                                    break;
                            }
                        }
                    }

                    heightMM = value;
                    UpdateSize();
                }
            }
        }

        /// <summary>
        /// Keeps the width and moves the box so its right edge lands on the value: with width 20,
        /// setting 50 gives left 30, and the children shift by the change in left.
        /// </summary>
        public float RightMM
        {
            get { return leftMM + widthMM; }
            set
            {
                float diffX = value - widthMM - leftMM;
                leftMM = value - widthMM;
                UpdateLocation(diffX, 0);
            }
        }

        public float BottomMM
        {
            get { return topMM + heightMM; }
            set
            {
                float diffY = value - heightMM - topMM;
                topMM = value - heightMM;
                UpdateLocation(0, diffY);
            }
        }

        /// <summary>
        /// Keeps the width and centres the box on the value: with width 20, setting 50 gives left
        /// 40.
        /// </summary>
        public float CenterHorzMM
        {
            get { return leftMM + widthMM / 2; }
            set
            {
                float diffX = value - widthMM / 2 - leftMM;
                leftMM = value - widthMM / 2;
                UpdateLocation(diffX, 0);
            }
        }

        /// <summary>
        /// Keeps the height and centres the box vertically on the value: with height 30, setting 45
        /// gives top 30.
        /// </summary>
        public float CenterVertMM
        {
            get { return topMM + heightMM / 2; }
            set
            {
                float diffY = value - heightMM / 2 - topMM;
                topMM = value - heightMM / 2;
                UpdateLocation(0, diffY);
            }
        }

        public float AreaMM { get { return WidthMM * HeightMM; } }

        public bool IsFirstSelected { get; set; }

        /// <summary>
        /// Read once from a Graphics created on this control and then cached for the object's
        /// lifetime. Every mm/pixel conversion on screen uses it, and a later DPI change is not
        /// picked up.
        /// </summary>
        protected float DPI
        {
            get
            {
                if (!_dpi.HasValue)
                {
                    using (Graphics g = CreateGraphics())
                    {
                        _dpi = g.DpiX;
                    }
                }
                return _dpi.GetValueOrDefault();
            }
        }

        /// <summary>
        /// The active area is moved into parent coordinates and converted to mm, so it matches
        /// LeftMM/TopMM only as far as pixel rounding allows.
        /// </summary>
        public RectangleF ActiveClientRectangleLocationMM
        {
            get
            {
                RectangleF r = ActiveClientRectangle;
                r.Offset(Location.X, Location.Y);
                return Util.PixelToMM(r, DPI, PageScale);
            }
        }

        /// <summary>
        /// The client area minus the MARGIN_SIZE band on each side that holds the handles. Width
        /// and height are floored at 2 pixels so a collapsed box still has a clickable area. A 100
        /// x 60 client with a margin of 4 gives (4, 4, 92, 52).
        /// </summary>
        public Rectangle ActiveClientRectangle
        {
            get
            {
                Rectangle r = ClientRectangle;
                r.X += MARGIN_SIZE;
                r.Y += MARGIN_SIZE;
                r.Height = Math.Max(r.Height - (2 * MARGIN_SIZE), 2);
                r.Width = Math.Max(r.Width - (2 * MARGIN_SIZE), 2);
                return r;
            }
        }

        /// <summary>
        /// The mouse handlers test presses, hovers and drags against this rectangle; subclasses can
        /// narrow it.
        /// </summary>
        public virtual Rectangle ClickableClientRectangle
        {
            get { return ActiveClientRectangle; }
        }

        /// <summary>
        /// Ignored when the object cannot be selected or the value is unchanged. Selecting shows
        /// the handles and then raises OnSelect. Deselecting calls the virtual Deselect and then
        /// raises OnDeselect. Both events pass null EventArgs.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (canBeSelected && isSelected != value)
                {
                    isSelected = value;
                    if (isSelected)
                    {
                        ShowHandles();
                        if (OnSelect != null)
                        {
                            OnSelect(this, null);
                        }
                    }
                    else
                    {
                        Deselect();
                        if (OnDeselect != null)
                        {
                            OnDeselect(this, null);
                        }
                    }
                }
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x20; // WS_EX_TRANSPARENT
                return cp;
            }
        }

        /// <summary>
        /// The object owns its image: the setter disposes the previous one before storing the new
        /// value. Each assignment must therefore be a different instance from the current one, and
        /// nobody may keep using the old image afterwards.
        /// </summary>
        public virtual Image Image
        {
            get { return image; }
            set
            {
                if (image != null)
                {
                    image.Dispose();
                }
                image = value;
                InvalidateEx();
            }
        }

        /// <summary>
        /// Left empty so the transparent control does not erase what lies beneath it. Mono's X11
        /// driver knows no WS_EX_TRANSPARENT and paints nothing beneath: there the page and the
        /// objects behind this one are painted here.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (isMono && Parent != null)
            {
                PaintBeneath(e.Graphics, e.ClipRectangle);
            }
        }

        /// <summary>
        /// The Mono runtime defines a type named Mono.Runtime; the check runs once per process and
        /// steers all the platform workarounds in this class.
        /// </summary>
        protected static readonly bool isMono = Type.GetType("Mono.Runtime") != null;

        /// <summary>
        /// The page keeps its objects from the back (index 0) to the front (the last index: new
        /// objects, Bring to front), as Windows shows transparent siblings. Mono's X11 driver
        /// stacks index 0 on top instead, so under Mono the parent's objects are restacked from
        /// the back after each layout that may change the order (adds, z-order, visibility).
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (isMono && Parent != null)
            {
                // Removing before adding keeps the parent at one subscription however many
                // RectObjs are attached to it or re-attached. The handler is static, so one
                // subscription serves all of them.
                Parent.Layout -= Parent_LayoutMono;
                Parent.Layout += Parent_LayoutMono;
            }
        }

        /// <summary>
        /// Looked up only under Mono, by reflection on the WinForms assembly's internal XplatUI
        /// class; on .NET it stays null and is never used.
        /// </summary>
        private static readonly System.Reflection.MethodInfo setZOrderMono = isMono ? typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("SetZOrder", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) : null;

        private static void Parent_LayoutMono(object sender, LayoutEventArgs e)
        {
            // Moves and resizes raise layouts with "Bounds" as the affected property; they cannot
            // change the stacking, so they are skipped.
            if (e.AffectedProperty != "Bounds")
            {
                // Children are visited in collection order, from index 0 upward, and only visible
                // RectObjs that already have a window handle are restacked.
                foreach (Control c in (sender as Control).Controls)
                {
                    if (c is RectObj && c.IsHandleCreated && c.Visible)
                    {
                        setZOrderMono.Invoke(null, new object[] { c.Handle, IntPtr.Zero, true, false });
                    }
                }
            }
        }

        /// <summary>
        /// Static because painting beneath one object calls the Paint logic of other objects on the
        /// same thread. Those nested DoPaint calls see the flag and skip invalidating their
        /// children.
        /// </summary>
        private static bool isPaintingBeneath;

        /// <summary>
        /// Paints the parent and, from the back, the objects behind this one into this object's
        /// area, as a transparent window shows them.
        /// </summary>
        protected void PaintBeneath(Graphics g, Rectangle clip)
        {
            isPaintingBeneath = true;
            // The parent comes first so the page background is drawn before any object on it. Only
            // siblings with a lower child index that are visible and intersect this box are added
            // after it.
            List<Control> beneath = new List<Control>() { Parent };
            for (int i = 0; i < Parent.Controls.GetChildIndex(this); i++)
            {
                Control c = Parent.Controls[i];
                if (c is RectObj && c.Visible && c.Bounds.IntersectsWith(Bounds))
                {
                    beneath.Add(c);
                }
            }
            foreach (Control c in beneath)
            {
                // Each control is drawn into this object's Graphics, translated so its own
                // coordinates land correctly, and the clip is converted into its coordinates. With
                // this object at (100, 50) and a sibling at (80, 40), the translation is (-20,
                // -10) and a clip at (0, 0) becomes (20, 10). For the parent, whose origin is (0,
                // 0), the translation is (-100, -50).
                Point origin = c == Parent ? Point.Empty : c.Location;
                GraphicsState state = g.Save();
                g.TranslateTransform(origin.X - Left, origin.Y - Top);
                using (PaintEventArgs pe = new PaintEventArgs(g, new Rectangle(clip.X + Left - origin.X, clip.Y + Top - origin.Y, clip.Width, clip.Height)))
                {
                    // Only the parent gets its background painted. A RectObj's own
                    // OnPaintBackground would call PaintBeneath again under Mono and recurse.
                    if (c == Parent)
                    {
                        InvokePaintBackground(c, pe);
                    }
                    InvokePaint(c, pe);
                }
                g.Restore(state);
            }
            isPaintingBeneath = false;
        }

        #endregion

        #region Events

        /// <summary>
        /// OnSelect and OnDeselect are raised from the IsSelected setter with null arguments; the
        /// mouse events are forwarded from the control's handlers below.
        /// </summary>
        public event EventHandler<EventArgs> OnSelect;
        public event EventHandler<EventArgs> OnDeselect;
        public event EventHandler<MouseEventArgs> OnRectObjDragDrop;
        public event EventHandler<MouseEventArgs> OnRectObjMouseDown;
        public event EventHandler<MouseEventArgs> OnRectObjMouseUp;
        public event EventHandler<MouseEventArgs> OnRectObjMouseClick;
        public event EventHandler<MouseEventArgs> OnMouseHandleMouseDown;
        public event EventHandler<MouseHandleEventArgs> OnMouseHandleDragDrop;

        #endregion

        #region Field declarations

        /// <summary>
        /// GetInnerMargin treats an edge as top or bottom when both its ends fall in the top or
        /// bottom 20% band of the box height.
        /// </summary>
        protected const float AREA_PERCENTAGE = 0.2f;
        /// <summary>
        /// Used in WndProc: answering the hit test with HTTRANSPARENT makes Windows pass the mouse
        /// to the window beneath.
        /// </summary>
        protected const int WM_NCHITTEST = 0x0084;
        protected const int HTTRANSPARENT = (-1);

        protected bool isAspectRatioFixed;

        protected float innerMarginLeft;
        protected float innerMarginTop;
        protected float innerMarginRight;
        protected float innerMarginBottom;

        protected DashStyle penDashStyle;

        protected bool hideBorderOnOverlap;

        protected int latestParentId;
        protected int groupId;
        protected bool showGroupIndicator;

        /// <summary>
        /// Cache behind CurrentPen. Print puts its own pen here for the length of one DoPaint.
        /// </summary>
        protected Pen currentPen;

        protected bool isImageVisible = true;
        protected Color penColor = Color.Black;
        protected Color backColorRectObj = Color.White;
        protected float penWidth = 1.0f;
        protected float borderOverlapMargin = 2.0f;
        protected ImageStyleEnum imageStyle = ImageStyleEnum.psStretch;
        protected static CultureInfo enUS = new CultureInfo("en-US");

        /// <summary>
        /// Half a handle on each side: the control is 2 * MARGIN_SIZE larger than the box, so
        /// handles centred on the box edges still fit inside it. Every mm/pixel conversion in this
        /// class adds or subtracts it.
        /// </summary>
        public static int MARGIN_SIZE = Constants.HANDLE_SIZE / 2;
        protected ToolTip toolTip = new ToolTip();
        /// <summary>
        /// System drag-size rectangle around the last press point; Rectangle.Empty means no drag is
        /// pending.
        /// </summary>
        Rectangle dragBoxFromMouseDown = Rectangle.Empty;
        protected string toolTipText = string.Empty;
        protected static Color DRAG_DROP_COLOR = Color.LightSlateGray;

        protected float pageScale = 1.0f;

        /// <summary>
        /// Anchor pixel given to the constructor; UpdateEndPoint spans the box from here to the
        /// mouse while drawing.
        /// </summary>
        protected Point startPoint;
        protected Point endPoint;
        protected float? _dpi;
        protected bool isSelected;
        /// <summary>
        /// Set by the press that selected the object, so the release that follows does not
        /// immediately deselect it.
        /// </summary>
        protected bool justSelected;
        /// <summary>
        /// Set while UpdateLocation and UpdateSize write pixels. The LocationChanged and
        /// SizeChanged handlers then leave the exact mm values alone instead of overwriting them
        /// with values converted back from rounded pixels.
        /// </summary>
        protected bool preventUpdateMM;
        /// <summary>
        /// When set, the next left release neither deselects nor raises OnRectObjMouseUp; every
        /// left release clears it.
        /// </summary>
        protected bool preventMouseUpEvent;
        protected bool showOutline;

        // size and position in millimeters
        protected float leftMM;
        protected float topMM;
        protected float widthMM;
        protected float heightMM;

        /// <summary>
        /// the position of the first selected (resizing) Handle: 
        /// e.g. to resize a box from the top left corner, the position shall be on the opposite side, the bottom right corner
        /// </summary>
        protected PointF fixedPointForResizing = PointF.Empty;

        /// <summary>
        /// Current mm position of the dragged handle. StartResizeRectObj initialises it and
        /// DoResizeRectObj adds each mouse offset to it.
        /// </summary>
        protected PointF mousePosForResizing = PointF.Empty;

        protected bool isDragDropCopy = false;
        protected bool allowDropUnlessCopy;
        /// <summary>
        /// Snapshot written by SaveBoundsMM and read by RestoreBoundsMM.
        /// </summary>
        private RectangleF savedBounds;
        protected Image image;

        /// <summary>
        /// Children are kept here rather than in Controls. They are moved, copied, repainted and
        /// serialized with this object. UpdateLocation, MoveLocation and CopyChildren iterate or
        /// cast them as Text.
        /// </summary>
        protected List<RectObj> childRectObjList = new List<RectObj>();

        /// <summary>
        /// A new Region is infinite in GDI+; InitRectObj empties it before the first paint.
        /// </summary>
        private Region drawingGap = new Region();

        /// <summary>
        /// Each new instance takes the next value of the shared counters. ReadXml and DragFinished
        /// may later replace these values.
        /// </summary>
        public int Id = id++;
        public int TemplateItemId = templateId++;
        protected static int id = 1;
        protected static int templateId = 1;

        /// <summary>
        /// Starts false so the CanBeSelected setter in InitRectObj performs the switch.
        /// </summary>
        protected bool canBeSelected = false;

        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Shared Methods

        /// <summary>
        /// Sort order for reading left to right: by left edge, then top edge, and for equal
        /// positions the wider box first. Two boxes at the same corner with widths 30 and 20 sort
        /// 30 before 20.
        /// </summary>
        public static int LeftRight(RectObj r1, RectObj r2)
        {
            if (r1.leftMM < r2.leftMM)
            {
                return -1;
            }
            else if (r1.leftMM > r2.leftMM)
            {
                return 1;
            }
            else if (r1.topMM < r2.topMM)
            {
                return -1;
            }
            else if (r1.topMM > r2.topMM)
            {
                return 1;
            }
            else if (r1.widthMM > r2.widthMM)
            {
                return -1;
            }
            else if (r1.widthMM < r2.widthMM)
            {
                return 1;
            }
            else
            {
                return 0;

            }
        }

        /// <summary>
        /// Compares the active areas in mm through Util.UpDown.
        /// </summary>
        public static int UpDown(RectObj r1, RectObj r2)
        {
            return Util.UpDown(r1.ActiveClientRectangleLocationMM, r2.ActiveClientRectangleLocationMM);
        }

        #endregion

        #region Constructors


        /// <summary>
        /// A box anchored at pixel (0, 0) with zoom 1 and default settings.
        /// </summary>
        public RectObj()
        {
            InitRectObj(new RectObjSettings(), 0, 0, 1.0f);
        }

        public RectObj(int x, int y, float scale)
        {
            InitRectObj(new RectObjSettings(), x, y, scale);
        }

        public RectObj(RectObjSettings settings, int x, int y, float scale)
        {
            InitRectObj(settings, x, y, scale);
        }
        #endregion

        #region Initialize rectobj
        protected void InitRectObj(RectObjSettings settings, int x, int y, float scale)
        {
            // The field starts as an infinite region; emptying it lets OnPaint clip nothing away
            // until CheckGap sets a real gap.
            this.drawingGap.MakeEmpty();

            // Wires the Location/Size/mouse handlers first, so the Location and Size assignments
            // below already run UpdateMM.
            InitializeComponent();

            // Disable erasing of background:
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // Set before ApplySettings so the style setters find the object selectable, and before
            // any child exists.
            this.CanBeSelected = true;
            this.ApplySettings(settings);
            // Assigned to the field, not the property, so UpdateLocation and UpdateSize do not run
            // before the control has a position.
            this.pageScale = scale;
            this.PrintOnPrinter = true;
            this.BackColor = Color.Transparent;
            // (x, y) is the corner of the box itself; the control starts MARGIN_SIZE up and left
            // of it so handles fit. With a margin of 4, x = 100 gives Left 96.
            this.Location = new Point(x - MARGIN_SIZE, y - MARGIN_SIZE);
            this.startPoint = new Point(x, y);
            // Exactly the two margins, so UpdateMM derives a width and height of 0 mm until the
            // box is drawn or sized.
            this.Size = new Size((2 * MARGIN_SIZE), (2 * MARGIN_SIZE));
            this.childRectObjList = new List<RectObj>();

            toolTip.UseAnimation = true;
            toolTip.UseFading = true;
            toolTip.IsBalloon = false;
            toolTip.Active = true;
        }

        #endregion

        /// <summary>
        /// Goes through the property setters, so each value repaints. A fixed aspect ratio captures
        /// the ratio of the size the box has at that moment.
        /// </summary>
        public virtual void ApplySettings(RectObjSettings settings)
        {
            PenColor = settings.PenColor;
            PenDashStyle = settings.PenDashStyle;
            BackColorRectObj = settings.BackColorRectObj;
            PenWidth = settings.PenWidth;
            IsAspectRatioFixed = settings.IsAspectRatioFixed;
            InnerMarginLeft = settings.InnerMarginLeft;
            InnerMarginRight = settings.InnerMarginRight;
            InnerMarginTop = settings.InnerMarginTop;
            InnerMarginBottom = settings.InnerMarginBottom;
            ImageStyle = settings.ImageStyle;
            HideBorderOnOverlap = settings.HideBorderOnOverlap;
            BorderOverlapMargin = settings.BorderOverlapMargin;
        }

        /// <summary>
        /// Saves the current position and width/height to memory.
        /// </summary>
        public void SaveBoundsMM()
        {
            savedBounds = new RectangleF(LeftMM, TopMM, WidthMM, HeightMM);
        }

        /// <summary>
        /// Loads the saved position from memory.
        /// </summary>
        public void RestoreBoundsMM()
        {
            // Left and top are restored first, moving children by the difference; the size setters
            // then ignore a saved width or height of 0.
            LeftMM = savedBounds.Left;
            TopMM = savedBounds.Top;
            WidthMM = savedBounds.Width;
            HeightMM = savedBounds.Height;
        }

        private void toolTip_Popup(object sender, PopupEventArgs e)
        {
        }

        /// <summary>
        /// Builds a plain RectObj at the same pixel position and zoom, copies every property onto
        /// it, and then deep-copies the children.
        /// </summary>
        public virtual RectObj CreateCopy(bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)
        {
            RectObj r = new RectObj(this.Location.X, this.Location.Y, this.PageScale);
            CopyProperties(r, newId, rectObjCopy, canBeSelected);
            CopyChildren(r, newId, rectObjCopy, canBeSelected);
            return r;
        }

        protected void CopyChildren(RectObj r, bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)
        {
            // Each child is copied through its own CreateCopy, cast to Text, re-parented to the
            // copy and marked with the copy's Id.
            r.childRectObjList = new List<RectObj>();
            foreach (RectObj childRectObj in this.childRectObjList)
            {
                Text textCopy = childRectObj.CreateCopy(newId, rectObjCopy, canBeSelected) as Text;
                textCopy.ParentRectObj = r;
                r.childRectObjList.Add(textCopy);
                textCopy.latestParentId = r.Id;
            }
        }

        /// <summary>
        /// Copies this object's properties onto ro while ro keeps its own Id. ro's handles are
        /// removed first so no handle controls exist during the copy, and reshown afterwards if ro
        /// is selected. With keepMainProperties, ro's original mm position and size are put back,
        /// so only its styling changes. The copy runs with newId true, so ro's Id stays.
        /// </summary>
        public virtual void AssignProperties(RectObj ro, RectObjCopyEnum rectObjCopy, bool canBeSelected, bool keepMainProperties = false, bool copyChildren = false)
        {
            PointF originalLocationMM = new PointF(ro.LeftMM, ro.TopMM);
            SizeF originalSizeMM = new SizeF(ro.WidthMM, ro.HeightMM);

            ro.HideHandles();

            this.PageScale = ro.pageScale;
            CopyProperties(ro, true, rectObjCopy, canBeSelected, keepMainProperties);
            this.Bounds = ro.Bounds;

            if (keepMainProperties)
            {
                ro.LeftMM = originalLocationMM.X;
                ro.TopMM = originalLocationMM.Y;
                ro.WidthMM = originalSizeMM.Width;
                ro.HeightMM = originalSizeMM.Height;
            }
            ro.InvalidateEx();

            if (ro.IsSelected)
            {
                ro.ShowHandles();
            }
        }

        protected virtual void CopyProperties(RectObj ro, bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected, bool keepMainProperties = false)
        {
            // Keeping the Id also re-points ro's current children to it. In CreateCopy the
            // children are copied afterwards and marked there.
            if (!newId)
            {
                ro.Id = this.Id;
                foreach (RectObj child in ro.childRectObjList)
                {
                    child.latestParentId = ro.Id;
                }
            }

            // Drag-drop and template copies share the source's template id; any other copy keeps
            // the fresh one from its constructor.
            if (rectObjCopy == RectObjCopyEnum.cpDragDrop || rectObjCopy == RectObjCopyEnum.cpTemplate)
            {
                ro.TemplateItemId = this.TemplateItemId;
            }

            ro.latestParentId = this.latestParentId;
            ro.GroupId = this.groupId;

            ro.PenWidth = this.PenWidth;
            ro.PenDashStyle = this.PenDashStyle;
            ro.PenColor = this.PenColor;
            ro.BackColorRectObj = this.BackColorRectObj;

            // Setting Location and Size runs ro's UpdateMM from rounded pixels; the mm fields are
            // assigned directly right after to restore the exact values.
            ro.Location = this.Location; ;
            ro.Size = this.Size;

            ro.leftMM = this.leftMM;
            ro.topMM = this.topMM;
            ro.widthMM = this.widthMM;
            ro.heightMM = this.heightMM;

            // Both flags are sticky: true when the copy kind asks for it or when the source
            // already carries it.
            ro.IsDragDropCopy = rectObjCopy == RectObjCopyEnum.cpDragDrop || this.isDragDropCopy;
            ro.IsTemplateRectObj = rectObjCopy == RectObjCopyEnum.cpTemplate || this.IsTemplateRectObj;
            // Must come after IsDragDropCopy, which forces selection off, so the caller's
            // canBeSelected is the value that wins.
            ro.CanBeSelected = canBeSelected;

            ro.IsAspectRatioFixed = this.IsAspectRatioFixed;
            ro.AspectRatio = this.AspectRatio;

            ro.InnerMarginLeft = this.InnerMarginLeft;
            ro.InnerMarginRight = this.InnerMarginRight;
            ro.InnerMarginTop = this.InnerMarginTop;
            ro.InnerMarginBottom = this.InnerMarginBottom;

            ro.ImageStyle = this.ImageStyle;

            ro.PrintOnPrinter = this.PrintOnPrinter;
            // The image is cloned so each object owns and disposes its own. It is stored in the
            // field, skipping the setter's repaint.
            if (image != null)
            {
                ro.image = (Image)image.Clone();
            }
            else
            {
                ro.image = null;
            }

            ro.HideBorderOnOverlap = this.HideBorderOnOverlap;
            ro.BorderOverlapMargin = this.BorderOverlapMargin;
            ro.IsImageVisible = this.IsImageVisible;

            ro.IsMirrorable = this.IsMirrorable;
        }

        protected override void WndProc(ref Message m)
        {
            // The hit test decides which window gets the mouse, so answering HTTRANSPARENT passes
            // the click to whatever lies beneath.
            if (m.Msg == WM_NCHITTEST)
            {
                // Drawing is in progress, cancel mouseclicks:
                if (!CanBeSelected)
                {
                    m.Result = (IntPtr)HTTRANSPARENT;
                }
                else
                {
                    // A press over a child's active area is passed through, so the child text, a
                    // separate control, receives it instead of this box.
                    foreach (RectObj child in childRectObjList)
                    {
                        if (!child.IsDisposed)
                        {
                            Rectangle bounds = new Rectangle(child.PointToScreen(child.ActiveClientRectangle.Location), child.ActiveClientRectangle.Size);
                            if (bounds.Contains(MousePosition))
                            {
                                m.Result = (IntPtr)HTTRANSPARENT;
                                return;
                            }
                        }
                    }

                    base.WndProc(ref m);
                }
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// The cached pen is dropped so the next paint picks up the new colour, style or width. The
        /// parent is invalidated with its children over this object's bounds, because the
        /// transparent control shows the parent through itself.
        /// </summary>
        public virtual void InvalidateEx()
        {
            CurrentPen = null; // regenerate pen when next dopaint

            if (this.Parent != null)
            {
                Rectangle r = new Rectangle(this.Location, this.Size);
                Parent.Invalidate(r, true);
            }
        }

        /// <summary>
        /// Recursively collects the mm rectangles of this box and, on request, all descendants, and
        /// returns their combined bounds from Util.GetBounds.
        /// </summary>
        public RectangleF GetBounds(bool inclChildRectObjs)
        {
            List<RectangleF> l = new List<RectangleF>();

            if (inclChildRectObjs)
            {
                l.AddRange(childRectObjList.Select(r => r.GetBounds(inclChildRectObjs)).ToList());
            }

            l.Add(new RectangleF(leftMM, topMM, widthMM, heightMM));
            return Util.GetBounds(l);
        }

        /// <summary>
        /// Also stores the text in toolTipText; the inch variant converts each of the four mm
        /// values with Util.MMToInch.
        /// </summary>
        protected string GetToolTipText()
        {
            if (MeasurementUnit == MeasurementUnitEnum.CM)
            {
                toolTipText = string.Format(Properties.Resources.RectObj_PositionCM, leftMM, topMM, widthMM, heightMM);
            }
            else
            {
                toolTipText = string.Format(Properties.Resources.RectObj_PositionInch, Util.MMToInch(leftMM), Util.MMToInch(topMM), Util.MMToInch(widthMM), Util.MMToInch(heightMM));
            }

            return toolTipText;
        }

        /// <summary>
        /// Convert to millimeter
        /// </summary>
        protected void UpdateMM()
        {
            // Reverse of UpdateLocation and UpdateSize: the margin is taken off before converting.
            // With a margin of 4, Location.X 96 becomes pixel 100, and a client width of 108
            // becomes 100 pixels.
            if (!preventUpdateMM)
            {
                leftMM = Util.PixelToMM(Location.X + MARGIN_SIZE, DPI, pageScale);
                topMM = Util.PixelToMM(Location.Y + MARGIN_SIZE, DPI, pageScale);
                widthMM = Util.PixelToMM(ClientRectangle.Size.Width - (2 * MARGIN_SIZE), DPI, pageScale);
                heightMM = Util.PixelToMM(ClientRectangle.Size.Height - (2 * MARGIN_SIZE), DPI, pageScale);
            }
        }

        /// <summary>
        /// Convert to pixel
        /// </summary>
        protected virtual void UpdateLocation(float diffX, float diffY)
        {
            // The left edge is rounded from its own mm value rather than from pixel arithmetic, so
            // exact mm positions always map to the same pixel.
            int X = Util.MMToPixel(leftMM, DPI, pageScale) - MARGIN_SIZE;
            int Y = Util.MMToPixel(topMM, DPI, pageScale) - MARGIN_SIZE;

            // LocationChanged still fires and repaints, but UpdateMM is told to keep the mm values
            // it was given.
            preventUpdateMM = true;
            Location = new Point(X, Y);

            // Children move by the same mm offset through their own setters, which recompute their
            // pixels; a zero offset just refreshes them.
            foreach (Text childRectObj in childRectObjList)
            {
                childRectObj.LeftMM = childRectObj.LeftMM + diffX;
                childRectObj.TopMM = childRectObj.TopMM + diffY;
            }

            preventUpdateMM = false;
        }

        /// <summary>
        /// Convert to pixel
        /// </summary>
        protected virtual void UpdateSize()
        {
            // The two margins are added back to the converted box size.
            int W = Util.MMToPixel(widthMM, DPI, pageScale) + (2 * MARGIN_SIZE);
            int H = Util.MMToPixel(heightMM, DPI, pageScale) + (2 * MARGIN_SIZE);

            preventUpdateMM = true;
            // Handles are removed and recreated because CreateMouseHandles places them from
            // ClientRectangle at creation; without this they would stay at the old corners.
            if (IsSelected)
            {
                HideHandles();
            }

            Size = new Size(W, H);

            if (IsSelected)
            {
                ShowHandles();
            }

            preventUpdateMM = false;
        }

        public virtual void UpdateEndPoint(Point p)
        {
            // The control always spans from startPoint to p whatever the drag direction. Start
            // (100, 100), p (60, 130) and a margin of 4 give Location (56, 96) and Size 48 x 38.
            endPoint = new Point(p.X, p.Y);
            int width = Math.Abs(startPoint.X - p.X) + (2 * MARGIN_SIZE);
            int height = Math.Abs(startPoint.Y - p.Y) + (2 * MARGIN_SIZE);

            this.Location = new Point(Math.Min(startPoint.X, endPoint.X) - MARGIN_SIZE, Math.Min(startPoint.Y, endPoint.Y) - MARGIN_SIZE);
            this.Size = new Size(width, height);
        }

        protected void SetAspectRatio()
        {
            // A zero height falls back to 1 instead of dividing by zero; 40 x 20 mm gives 2.
            AspectRatio = (HeightMM == 0) ? 1.0f : (WidthMM / HeightMM);
        }

        /// <summary>
        /// Move a box on the screen using coordinates in pixel
        /// </summary>
        public virtual void MoveLocation(int offsetX, int offsetY)
        {
            // A pixel move: LocationChanged then recomputes the mm values from the rounded pixels,
            // and children move by the same pixels recursively.
            this.Location = new Point(Location.X + offsetX, Location.Y + offsetY);
            foreach (Text childRectObj in childRectObjList)
            {
                childRectObj.MoveLocation(offsetX, offsetY);
            }
        }

        /// <summary>
        /// Move a box on the screen using coordinates in millimeters
        /// </summary>
        public void MoveMM(float offsetX, float offsetY)
        {
            // An exact mm move: the pixels follow through UpdateLocation, which also moves the
            // children by the mm offset.
            leftMM += offsetX;
            topMM += offsetY;

            UpdateLocation(offsetX, offsetY);
        }

        public void StartResizeRectObj(MouseHandleEnum mouseHandleType)
        {
            // Must run before the ResizeRectObj calls of a drag. It records the stored handle
            // type, the opposite corner or edge in mm that stays fixed, and the handle's starting
            // mm position. A TopLeft drag on a box at (10, 20) sized 30 x 40 fixes (40, 60) and
            // starts the mouse at (10, 20).
            this.MouseHandleType = mouseHandleType;

            switch (mouseHandleType)
            {
                case MouseHandleEnum.BottomRight:
                    fixedPointForResizing = new PointF(LeftMM, TopMM);
                    mousePosForResizing = new PointF(RightMM, BottomMM);
                    break;

                case MouseHandleEnum.Bottom:
                    fixedPointForResizing = new PointF(Left, TopMM);
                    mousePosForResizing = new PointF(CenterHorzMM, BottomMM);
                    break;

                case MouseHandleEnum.BottomLeft:
                    fixedPointForResizing = new PointF(RightMM, TopMM);
                    mousePosForResizing = new PointF(LeftMM, BottomMM);
                    break;

                case MouseHandleEnum.Left:
                    fixedPointForResizing = new PointF(RightMM, TopMM);
                    mousePosForResizing = new PointF(LeftMM, CenterVertMM);
                    break;

                case MouseHandleEnum.TopLeft:
                    fixedPointForResizing = new PointF(RightMM, BottomMM);
                    mousePosForResizing = new PointF(LeftMM, TopMM);
                    break;

                case MouseHandleEnum.Top:
                    fixedPointForResizing = new PointF(LeftMM, BottomMM);
                    mousePosForResizing = new PointF(CenterHorzMM, TopMM);
                    break;

                case MouseHandleEnum.TopRight:
                    fixedPointForResizing = new PointF(LeftMM, BottomMM);
                    mousePosForResizing = new PointF(RightMM, TopMM);
                    break;

                case MouseHandleEnum.Right:
                    fixedPointForResizing = new PointF(LeftMM, TopMM);
                    mousePosForResizing = new PointF(RightMM, CenterVertMM);
                    break;
            }
        }

        /// <summary>
        /// Resize a box on the screen and returns its new size.
        /// </summary>
        /// <param name="offsetXMM"></param>
        /// <param name="offsetYMM"></param>
        /// <returns></returns>
        protected RectangleF DoResizeRectObj(float offsetXMM, float offsetYMM)
        {
            // Starts from the current geometry, so the coordinate an edge handle does not touch
            // stays as it is.
            float left = LeftMM;
            float top = TopMM;
            float width = WidthMM;
            float height = HeightMM;

            // Offsets accumulate in mousePosForResizing across the calls of one drag.
            mousePosForResizing.X += offsetXMM;
            mousePosForResizing.Y += offsetYMM;

            if (IsAspectRatioFixed)
            {
                // With a fixed ratio, an edge handle takes its dragged dimension from the mouse
                // and derives the other one as distance divided or multiplied by AspectRatio. The
                // sign of the derived part follows the other axis, and Min/Abs turn the result
                // into a normal rectangle.
                float diffX = mousePosForResizing.X - fixedPointForResizing.X;
                float diffY = mousePosForResizing.Y - fixedPointForResizing.Y;
                if (MouseHandleType == MouseHandleEnum.Left || MouseHandleType == MouseHandleEnum.Right)
                {
                    SizeF distance = new SizeF(diffX, diffY >= 0 ? Math.Abs(diffX / AspectRatio) : -Math.Abs(diffX / AspectRatio));
                    left = Math.Min(fixedPointForResizing.X, fixedPointForResizing.X + distance.Width);
                    width = Math.Abs(distance.Width);
                    height = Math.Abs(distance.Height);
                }
                else if (MouseHandleType == MouseHandleEnum.Top || MouseHandleType == MouseHandleEnum.Bottom)
                {
                    SizeF distance = new SizeF(diffX >= 0 ? Math.Abs(diffY * AspectRatio) : -Math.Abs(diffY * AspectRatio), diffY);
                    top = Math.Min(fixedPointForResizing.Y, fixedPointForResizing.Y + distance.Height);
                    width = Math.Abs(distance.Width);
                    height = Math.Abs(distance.Height);
                }
                else
                {
                    // A corner handle tries both directions and keeps the one with the larger
                    // area. Ratio 2, fixed (0, 0), mouse (30, 10): from x, 30 x 15 = 450; from y,
                    // 20 x 10 = 200; so 30 x 15 wins.
                    SizeF distancex = new SizeF(diffX, diffY >= 0 ? Math.Abs(diffX / AspectRatio) : -Math.Abs(diffX / AspectRatio));
                    SizeF distancey = new SizeF(diffX >= 0 ? Math.Abs(diffY * AspectRatio) : -Math.Abs(diffY * AspectRatio), diffY);
                    SizeF distance = Math.Abs(distancex.Width * distancex.Height) > Math.Abs(distancey.Width * distancey.Height) ? distancex : distancey;
                    left = Math.Min(fixedPointForResizing.X, fixedPointForResizing.X + distance.Width);
                    top = Math.Min(fixedPointForResizing.Y, fixedPointForResizing.Y + distance.Height);
                    width = Math.Abs(distance.Width);
                    height = Math.Abs(distance.Height);
                }
            }
            else
            {
                if (MouseHandleType == MouseHandleEnum.Left || MouseHandleType == MouseHandleEnum.Right)
                {
                    // Min and Abs let the box flip when the handle crosses the fixed edge. Fixed x
                    // 40 with the mouse moved from 10 to 50 gives left 40 and width 10.
                    left = Math.Min(fixedPointForResizing.X, mousePosForResizing.X);
                    width = Math.Abs(mousePosForResizing.X - fixedPointForResizing.X);
                }
                else if (MouseHandleType == MouseHandleEnum.Top || MouseHandleType == MouseHandleEnum.Bottom)
                {
                    top = Math.Min(fixedPointForResizing.Y, mousePosForResizing.Y);
                    height = Math.Abs(mousePosForResizing.Y - fixedPointForResizing.Y);
                }
                else
                {
                    left = Math.Min(fixedPointForResizing.X, mousePosForResizing.X);
                    top = Math.Min(fixedPointForResizing.Y, mousePosForResizing.Y);
                    width = Math.Abs(mousePosForResizing.X - fixedPointForResizing.X);
                    height = Math.Abs(mousePosForResizing.Y - fixedPointForResizing.Y);
                }
            }

            return new RectangleF(left, top, width, height);
        }

        public virtual void ResizeRectObj(float offsetXMM, float offsetYMM)
        {
            // Applied through the setters: left and top first, moving the children, then the size.
            // A collapse to zero width or height is ignored and keeps the old value.
            RectangleF PictureRect = DoResizeRectObj(offsetXMM, offsetYMM);
            LeftMM = PictureRect.X;
            TopMM = PictureRect.Y;
            WidthMM = PictureRect.Width;
            HeightMM = PictureRect.Height;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // The gap is excluded before anything is drawn, so the fill, the border and the image
            // all leave it untouched.
            pe.Graphics.SetClip(DrawingGap, System.Drawing.Drawing2D.CombineMode.Exclude);

            // Location is the offset because mm converted to pixels gives parent coordinates,
            // which must become client coordinates here.
            DoPaint(pe.Graphics, DPI, pageScale, this.Location);

            if (ShowGroupIndicator)
            {
                DrawGroupIndicator(pe.Graphics);
            }
        }

        protected virtual void DoPaint(Graphics g, float dpi, float scale, Point offset)
        {
            // Closed rectangle in coordinates relative to the offset: this control's Location on
            // screen, or the printer offset when printing.
            PointF[] points = GetPoints(dpi, scale, offset);

            if (!IsDragDropCopy)
            {
                using (Brush brush = new SolidBrush(IsDragDropCopy ? Color.Transparent : BackColorRectObj))
                {
                    g.FillPolygon(brush, points);
                }
            }

            // A drag copy draws its border even at width 0; CurrentPen clamps the width to 0, and
            // GDI+ draws a zero-width pen one pixel wide.
            if (PenWidth > 0 || IsDragDropCopy)
            {
                g.DrawLines(CurrentPen, points);
            }

            DrawImage(g, dpi, scale, offset);
            DrawOutline(g);

            // Child texts are repainted after every paint of this box, so they are drawn on top of
            // it; not after it is painted beneath an object (a label painting its stamp beneath
            // itself would be repainted again and again).
            if (!isPaintingBeneath)
            {
                this.ChildRectObjList.ForEach(c => c.Invalidate());
            }
        }

        public virtual void DrawOutline(Graphics g)
        {
            // The outline uses the screen DPI, zoom and Location, so it matches only a screen
            // paint.
            if (ShowOutline)
            {
                List<PointF> newPoints = new List<PointF>();
                GetPictureOutline(DPI, PageScale, Location, ref newPoints);
                Pen outlinePen = new Pen(Color.Blue);
                g.DrawLines(outlinePen, newPoints.ToArray());
                outlinePen.Dispose();
            }
        }

        public virtual void DrawRectObjToBitmap(Bitmap bmp, Rectangle r)
        {
            // Targets with a negative X or Y are skipped entirely, children included.
            if (r.X >= 0 && r.Y >= 0)
            {
                // Handles are child controls and DrawToBitmap would capture them, so they are
                // removed for the capture.
                if (IsSelected)
                {
                    HideHandles();
                }

                DrawToBitmap(bmp, r);

                // Children are separate controls and are drawn at their pixel offset from this
                // one: a child 30 px to the right of a box captured at (200, 100) goes to (230,
                // 100).
                foreach (RectObj childRectObj in childRectObjList)
                {
                    Rectangle relativeChildRectangle = r;
                    relativeChildRectangle.Offset(childRectObj.Left - this.Left, childRectObj.Top - this.Top);
                    childRectObj.DrawRectObjToBitmap(bmp, relativeChildRectangle);
                }

                if (IsSelected)
                {
                    ShowHandles();
                }
            }
        }

        protected Rectangle GetGroupIndicatorRect()
        {
            // A 5 x 5 square whose right edge sits 8 px inside the client's right edge, 8 px from
            // the top. A 100 px wide client gives (87, 8, 5, 5).
            Point p = new Point(ClientRectangle.Right - 8, 8);

            return new Rectangle(p.X - 5, p.Y, 5, 5);
        }

        protected void DrawGroupIndicator(Graphics g)
        {
            Rectangle r = GetGroupIndicatorRect();

            // Groups map onto the sixteen GroupColors cyclically, starting at group 1.
            using (SolidBrush fillBrush = new SolidBrush(GroupColors[(GroupId - 1) % GroupColors.Length]))
            {
                using (Pen pen = new Pen(Color.Black))
                {
                    g.FillRectangle(fillBrush, r);
                    g.DrawRectangle(pen, r);
                }
            }
        }

        public virtual void Print(Graphics g, float dpi, float scale, Point offset, Point hardMargin)
        {
            if (PrintOnPrinter)
            {
                // Printing sets its own clip from the gap instead of OnPaint's clip.
                SetPrintClip(g, offset);

                // Stored in the field so CurrentPen returns it during DoPaint: always PenColor,
                // never the drag colour. The field is set back to null afterwards so the next
                // screen paint builds the screen pen again.
                currentPen = new Pen(PenColor);
                currentPen.DashStyle = PenDashStyle;
                currentPen.Width = Math.Max(0, PenWidth * PageScale);
                
                DoPaint(g, dpi, scale, offset);
                currentPen = null;
            }
        }

        /// <summary>
        /// Clips the print to all but the gap, cut out as its rectangles from no clip: libgdiplus
        /// (Mono) runs out of memory excluding a region from a clip larger than about 1450 x 1450
        /// pixels (a printer's or print preview's infinite clip, a PDF page), and a printer's page
        /// has no visible bounds to clip to.
        /// </summary>
        protected void SetPrintClip(Graphics g, Point offset)
        {
            // The gap is in page coordinates; the object is printed moved by the offset.
            Region gap = DrawingGap.Clone();
            // The gap is in page coordinates while the object is drawn moved by the offset, so the
            // gap is moved the same way.
            gap.Translate(-offset.X, -offset.Y);
            g.ResetClip();
            // An identity matrix returns the scan rectangles in the gap's own coordinates;
            // excluding them one by one leaves everything else paintable.
            foreach (RectangleF scan in gap.GetRegionScans(new Matrix()))
            {
                g.SetClip(scan, CombineMode.Exclude);
            }
        }

        /// <summary>
        /// get the corners coordinates (rectangle) in pixels
        /// </summary>
        /// <returns></returns>
        protected virtual PointF[] GetPoints(float dpi, float scale, Point offset)
        {
            // Each edge is rounded from its own mm position, so two boxes sharing an mm edge meet
            // on the same pixel.
            int x1 = Util.MMToPixel(leftMM, dpi, scale) - offset.X;
            int y1 = Util.MMToPixel(topMM, dpi, scale) - offset.Y;
            int x2 = Util.MMToPixel(leftMM + widthMM, dpi, scale) - offset.X;
            int y2 = Util.MMToPixel(topMM + heightMM, dpi, scale) - offset.Y;

            // Five points with the last repeating the first, so DrawLines closes the rectangle.
            PointF[] p =
                                {
                    new PointF(x1, y1),
                    new PointF(x2, y1),
                    new PointF(x2, y2),
                    new PointF(x1, y2),
                    new PointF(x1, y1)
                                };

            return p;
        }

        protected float GetInnerMargin(PointF p1, PointF p2)
        {
            // Works in control coordinates (offset Location), the space DrawOutline passes its
            // points in; m is the middle x of the box.
            int x1 = Util.MMToPixel(leftMM, DPI, pageScale) - Location.X;
            int y1 = Util.MMToPixel(topMM, DPI, pageScale) - Location.Y;
            int x2 = Util.MMToPixel(leftMM + widthMM, DPI, pageScale) - Location.X;
            int y2 = Util.MMToPixel(topMM + heightMM, DPI, pageScale) - Location.Y;
            int w = Util.MMToPixel(widthMM, DPI, pageScale);
            int h = Util.MMToPixel(heightMM, DPI, pageScale);
            int m = (x1 + x2) / 2;

            // boven
            RectangleF topRectangle = new RectangleF(x1, y1, w, h * AREA_PERCENTAGE);
            // Inflated by one pixel so edge points lying exactly on the band's border still count
            // as inside.
            topRectangle.Inflate(1, 1);
            Region regionTop = new Region(topRectangle);

            // onder
            RectangleF bottomRectangle = new RectangleF(x1, y2 - (h * AREA_PERCENTAGE), w, h * AREA_PERCENTAGE);
            bottomRectangle.Inflate(1, 1);
            Region regionBottom = new Region(bottomRectangle);

            float margin;
            // Both ends in the top band make the top edge and both in the bottom band the bottom
            // edge. Otherwise an edge whose ends lie at or left of the middle is the left edge,
            // and any other is the right.
            if (regionTop.IsVisible(p1) && regionTop.IsVisible(p2))
                margin = InnerMarginTop;
            else if (regionBottom.IsVisible(p1) && regionBottom.IsVisible(p2))
                margin = InnerMarginBottom;
            else if (p1.X <= m && p2.X <= m)
                margin = InnerMarginLeft;
            else
                margin = InnerMarginRight;

            return Util.MMToPixel(margin, DPI, pageScale);
        }

        protected GraphicsPath GetPictureOutline(float dpi, float scale, Point offset, ref List<PointF> newPoints)
        {
            PointF[] points = GetPoints(dpi, scale, offset);
            if (points.Length > 0)
            {
                // The plain rectangle region goes to Util.GetParallelLine along with each edge.
                var r = GetRegion(dpi, scale, offset);

                // The closing duplicate point is dropped so the loop below can index the corners
                // modulo four.
                points = points.Take(points.Length - 1).ToArray();
                float? p1X;
                float p1Y;
                Util.GetParallelLine(r, points[0], points[1], GetInnerMargin(points[0], points[1]), out p1X, out p1Y);

                // i runs from 1 to the corner count so the last pass pairs the final edge with the
                // first edge again. Each pass intersects the previous shifted edge with the next
                // one and yields one corner of the inner outline.
                for (int i = 1; i <= points.Length; i++)
                {
                    float? p2X;
                    float p2Y;
                    Util.GetParallelLine(r, points[i % points.Length], points[(i + 1) % points.Length], GetInnerMargin(points[i % points.Length], points[(i + 1) % points.Length]), out p2X, out p2Y);
                    PointF intersection;
                    if (Util.LinesIntersectionPoint(p1X, p1Y, p2X, p2Y, out intersection))
                    {
                        newPoints.Add(intersection);
                    }

                    p1X = p2X;
                    p1Y = p2Y;
                }

                // Repeats the first corner so DrawLines in DrawOutline closes the figure.
                newPoints.Add(newPoints[0]);
            }

            GraphicsPath path = new GraphicsPath();
            // A closed figure: libgdiplus (Mono) makes an empty region of open lines.
            path.AddPolygon(newPoints.ToArray());
            return path;
        }

        protected virtual Region GetClipRegion(float dpi, float scale, Point offset)
        {
            List<PointF> newPoints = new List<PointF>();
            GraphicsPath path = new GraphicsPath();
            // DrawImage clips to this region, so images never reach into the inner margins.
            path.AddPath(GetPictureOutline(dpi, scale, offset, ref newPoints), false);
            return new Region(path);
        }

        protected virtual Region GetRegion(float dpi, float scale, Point offset)
        {
            PointF[] points = GetPoints(dpi, scale, offset);
            GraphicsPath path = new GraphicsPath();
            // A closed figure: libgdiplus (Mono) makes an empty region of open lines.
            path.AddPolygon(points);
            return new Region(path);
        }

        /// <summary>
        /// Gets the outline of the part that can be gapped (overlapped).
        /// </summary>
        /// <returns>An outline.</returns>
        protected virtual GraphicsPath GetGapOutline(float dpi, float scale, Point offset, ref List<PointF> newPoints, float marginMM)
        {
            // Same construction as GetPictureOutline, but every edge moves by the negated margin,
            // the opposite side from the inner outline.
            float margin = Util.MMToPixel(marginMM, dpi, scale);

            PointF[] points = GetPoints(dpi, scale, offset);
            Region r = GetRegion(dpi, scale, offset);

            // Strip last point (duplicate of first point).
            points = points.Take(points.Length - 1).ToArray();

            // Prepare two points to start with. (0 and 1)
            float? p1X;
            float p1Y;
            Util.GetParallelLine(r, points[0], points[1], -margin, out p1X, out p1Y);

            for (int i = 1; i <= points.Length; i++)
            {
                // Calculate the two outer margin points.
                float? p2X;
                float p2Y;
                Util.GetParallelLine(r, points[i % points.Length], points[(i + 1) % points.Length], -margin, out p2X, out p2Y);

                // Get their intersection point.
                PointF intersection;
                if (Util.LinesIntersectionPoint(p1X, p1Y, p2X, p2Y, out intersection))
                {
                    newPoints.Add(intersection);
                }

                // Update coordinates for next iteration.
                p1X = p2X;
                p1Y = p2Y;
            }

            // Eventually add the last loop point.
            newPoints.Add(newPoints[0]);

            GraphicsPath path = new GraphicsPath();
            // A closed figure: libgdiplus (Mono) makes an empty region of open lines.
            path.AddPolygon(newPoints.ToArray());
            return path;
        }

        public virtual Region GetGapRegion(float dpi, float scale, Point offset)
        {
            GraphicsPath path = new GraphicsPath();
            // The result is a ring: the outline pushed out by borderOverlapMargin minus the
            // outline pushed out by half the pen width. It covers the band just beyond this box's
            // stroke, and objects underneath leave that band unpainted.
            if (HideBorderOnOverlap)
            {
                List<PointF> newPoints = new List<PointF>();
                path.AddPath(GetGapOutline(dpi, scale, offset, ref newPoints, borderOverlapMargin), false);

                Region result = new Region(path);

                // The pen width is in pixels; it is converted to mm because GetGapOutline converts
                // the margin back to pixels with the same dpi and scale.
                float penOffset = Util.PixelToMM(penWidth / 2, dpi, scale);

                newPoints = new List<PointF>();
                GraphicsPath pen = GetGapOutline(dpi, scale, offset, ref newPoints, penOffset);

                result.Exclude(pen);

                return result;
            }
            else
            {
                // An empty region, so callers can always union the result.
                Region r = new Region();
                r.MakeEmpty();
                return r;
            }
        }

        public bool CheckOverlap(RectObj ro, Graphics g, float dpi, float scale)
        {
            // Both regions are built at the same zero offset so they are compared in page pixel
            // coordinates; Region.IsEmpty needs a Graphics.
            Region r1 = GetRegion(dpi, scale, Point.Empty);
            Region r2 = ro.GetRegion(dpi, scale, Point.Empty);
            r1.Intersect(r2);
            return !r1.IsEmpty(g);
        }

        protected void DrawImage(Graphics g, float dpi, float scale, Point offset)
        {
            if (image != null && IsImageVisible && !IsDragDropCopy)
            {
                // The image rectangle is the box inset by the four inner margins.
                int x1 = Util.MMToPixel(leftMM + innerMarginLeft, dpi, scale) - offset.X;
                int y1 = Util.MMToPixel(topMM + innerMarginTop, dpi, scale) - offset.Y;
                int x2 = Util.MMToPixel((leftMM + widthMM) - innerMarginRight, dpi, scale) - offset.X;
                int y2 = Util.MMToPixel((topMM + heightMM) - innerMarginBottom, dpi, scale) - offset.Y;

                // Replaces the current clip, dropping OnPaint's gap clip; the ResetClip at the end
                // leaves no clip at all for the drawing that follows.
                g.SetClip(GetClipRegion(dpi, scale, offset), CombineMode.Replace);

                // scale resolution to currrent DPI and the factor used in the page viewer.
                float factor = image.HorizontalResolution / DPI;

                // calculate image width/height.
                float w = (image.Width / factor) * PageScale;
                float h = (image.Height / factor) * PageScale;

                switch (ImageStyle)
                {
                    // Centre keeps the natural size centred in the inset, Clip keeps it at the
                    // inset's top-left, and Stretch fills the inset exactly. Tile repeats the
                    // natural size from the top-left until past the inset, and the clip trims the
                    // last row and column.
                    case ImageStyleEnum.psCenter:
                        g.DrawImage(image, new RectangleF(((x1 + x2) / 2) - (w / 2), ((y1 + y2) / 2) - (h / 2), w, h));
                        break;
                    case ImageStyleEnum.psClip:
                        g.DrawImage(image, new RectangleF(x1, y1, w, h));
                        break;
                    case ImageStyleEnum.psStretch:
                        g.DrawImage(image, new Rectangle(x1, y1, x2 - x1, y2 - y1));
                        break;
                    case ImageStyleEnum.psTile:
                        for (float i = x1; i < x2; i += w)
                        {
                            for (float j = y1; j < y2; j += h)
                            {
                                g.DrawImage(image, new RectangleF(i, j, w, h));
                            }
                        }
                        break;
                }
                g.ResetClip();
            }
        }

        #region eventhandler methods

        private void RectObj_MouseDown(object sender, MouseEventArgs e)
        {
            // Mono has no hit-test transparency (WndProc's HTTRANSPARENT), so a shape still being
            // drawn (a polyline under the mouse) takes the presses meant for the page: hand them on,
            // and let the release not deselect the shape that press finished.
            if (isMono && !CanBeSelected && !IsDragDropCopy && this.OnRectObjMouseDown != null)
            {
                justSelected = true;
                this.OnRectObjMouseDown(sender, e);
            }
            else if (this.ClickableClientRectangle.Contains(e.X, e.Y))
            {
                // create possible DoDragDropEvent (see RectObj_MouseMove(...))
                Size dragSize = SystemInformation.DragSize;
                dragBoxFromMouseDown = new Rectangle(new Point(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2), dragSize);

                // A press on an unselected box selects it and marks justSelected. A press on an
                // already selected box leaves justSelected false, so the matching release in
                // RectObj_MouseUp deselects it.
                if (!this.IsSelected)
                {
                    IsSelected = true;
                    justSelected = true;
                }
                else
                {
                    justSelected = false;
                }

                if (this.OnRectObjMouseDown != null)
                {
                    this.OnRectObjMouseDown(sender, e);
                }
            }
        }

        private void RectObj_MouseLeave(object sender, EventArgs e)
        {
            toolTip.Hide(this);
        }

        private void RectObj_MouseMove(object sender, MouseEventArgs e)
        {
            // The tooltip is active only over the clickable area, not over the handle margin.
            toolTip.Active = ClickableClientRectangle.Contains(e.X, e.Y);

            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                // A drag starts once the mouse leaves the drag box of the press. The box is
                // cleared first so OnRectObjDragDrop fires only once per press.
                if (dragBoxFromMouseDown != Rectangle.Empty && !dragBoxFromMouseDown.Contains(e.X, e.Y))
                {
                    this.dragBoxFromMouseDown = Rectangle.Empty;
                    // No tooltip during the drag: under Mono it is a top-level window at the
                    // pointer, which X11 drag and drop takes for the drop target (it refuses the drop).
                    toolTip.Active = false;
                    if (OnRectObjDragDrop != null)
                    {
                        OnRectObjDragDrop(this, e);
                    }
                }
            }
            else
            {
                // With no left button held, the cursor advertises moving for a selected box.
                if (this.IsSelected)
                {
                    this.Cursor = Cursors.SizeAll;
                }
                else
                {
                    this.Cursor = Cursors.Default;
                }
            }
        }

        public virtual void DrawFinished(RectObj roCopy)
        {
            // Takes over the mm geometry of the given copy, if any, and then selects; the
            // selection is ignored if the object cannot be selected.
            if (roCopy != null)
            {
                LeftMM = roCopy.LeftMM;
                TopMM = roCopy.TopMM;
                WidthMM = roCopy.WidthMM;
                HeightMM = roCopy.HeightMM;
            }
            IsSelected = true;
        }

        public virtual void DragFinished(DragEventArgs e)
        {
            // A dropped copy becomes a new object. It gets the next Id, its children are finished
            // recursively and re-pointed to that Id, and its own parent link is cleared.
            if (e.Effect == DragDropEffects.Copy)
            {
                this.Id = id++;
                foreach (RectObj childRectObj in childRectObjList)
                {
                    childRectObj.DragFinished(e);
                    childRectObj.latestParentId = this.Id;
                }
                this.latestParentId = 0;
            }
            this.dragBoxFromMouseDown = Rectangle.Empty;
            // Clearing the copy flag restores the earlier AllowDrop, and CanBeSelected is turned
            // back on for the object and its children.
            this.IsDragDropCopy = false;
            this.CanBeSelected = true;

            if (e.Effect == DragDropEffects.Copy)
            {
                this.TemplateItemId = templateId++;
            }
            Invalidate();
        }

        private void RectObj_LocationChanged(object sender, EventArgs e)
        {
            // A pixel change, from dragging or from code, is converted back to mm unless
            // UpdateLocation itself is moving the control.
            UpdateMM();
            InvalidateEx();
        }

        protected void RectObj_SizeChanged(object sender, EventArgs e)
        {
            UpdateMM();
            InvalidateEx();
        }

        protected virtual List<MouseHandle> CreateMouseHandles()
        {
            // Eight handles at the corners and edge midpoints in client coordinates, placed from
            // the size at creation time. A 100 x 60 client with handle size h puts Top at ((100 -
            // h) / 2, 0). ClientRectangle.Right equals its Width, since its X is 0.
            List<MouseHandle> mhList = new List<MouseHandle>() {
                            new MouseHandle(MouseHandleEnum.TopLeft, new Point(0, 0)),
                            new MouseHandle(MouseHandleEnum.Top, new Point((this.ClientRectangle.Width - Constants.HANDLE_SIZE) / 2, 0)),
                            new MouseHandle(MouseHandleEnum.TopRight, new Point(this.ClientRectangle.Right - Constants.HANDLE_SIZE, 0)),
                            new MouseHandle(MouseHandleEnum.Right, new Point(this.ClientRectangle.Right - Constants.HANDLE_SIZE, (this.ClientRectangle.Height - Constants.HANDLE_SIZE) / 2)),
                            new MouseHandle(MouseHandleEnum.BottomRight, new Point(this.ClientRectangle.Right - Constants.HANDLE_SIZE, this.ClientRectangle.Height - Constants.HANDLE_SIZE)),
                            new MouseHandle(MouseHandleEnum.Bottom, new Point((this.ClientRectangle.Right - Constants.HANDLE_SIZE) / 2, this.ClientRectangle.Height - Constants.HANDLE_SIZE)),
                            new MouseHandle(MouseHandleEnum.BottomLeft, new Point(0, this.ClientRectangle.Height - Constants.HANDLE_SIZE)),
                            new MouseHandle(MouseHandleEnum.Left, new Point(0, (this.ClientRectangle.Height - Constants.HANDLE_SIZE) / 2))
                        };

            return mhList;
        }

        protected virtual void ShowHandles()
        {
            // If any handle exists, all are assumed present, so repeated calls never add a second
            // set.
            foreach (Control c in Controls)
            {
                if (c is MouseHandle)
                {
                    return;
                }
            }

            foreach (MouseHandle mh in CreateMouseHandles())
            {
                mh.OnMouseHandleMouseDown += new EventHandler<MouseEventArgs>(mh_OnMouseHandleMouseDown);
                mh.OnMouseHandleDragDrop += new EventHandler<MouseEventArgs>(mh_OnMouseHandleDragDrop);
                this.Controls.Add(mh);
                // Keeps handles above any other child controls so they receive the mouse.
                mh.BringToFront();
            }
        }

        protected void HideHandles()
        {
            // Walks backwards because RemoveAt shifts the later indices.
            for (int i = this.Controls.Count - 1; i >= 0; i--)
            {
                Control c = this.Controls[i];
                if (c is MouseHandle)
                {
                    this.Controls.RemoveAt(i);
                    // The handle's area is taken before disposal and moved into parent
                    // coordinates, where the transparent control's old pixels must be repainted.
                    Rectangle r = new Rectangle(c.Location, c.Size);
                    r.Offset(Location);
                    c.Dispose();

                    if (Parent != null)
                    {
                        Parent.Invalidate(r, true);
                    }
                }
            }
        }

        protected void mh_OnMouseHandleDragDrop(object sender, MouseEventArgs e)
        {
            int x = 0;
            int y = 0;
            MouseHandle mh = sender as MouseHandle;
            // Reports the pixel position of the dragged handle's anchor point on the box in page
            // coordinates, without the margin, rather than the raw mouse position.
            switch (mh.MouseHandleType)
            {
                case MouseHandleEnum.BottomRight:
                    x = Util.MMToPixel(RightMM, DPI, PageScale);
                    y = Util.MMToPixel(BottomMM, DPI, PageScale);
                    break;
                case MouseHandleEnum.Bottom:
                    x = Util.MMToPixel(CenterHorzMM, DPI, PageScale);
                    y = Util.MMToPixel(BottomMM, DPI, PageScale);
                    break;
                case MouseHandleEnum.BottomLeft:
                    x = Util.MMToPixel(LeftMM, DPI, PageScale);
                    y = Util.MMToPixel(BottomMM, DPI, PageScale);
                    break;
                case MouseHandleEnum.Left:
                    x = Util.MMToPixel(LeftMM, DPI, PageScale);
                    y = Util.MMToPixel(CenterVertMM, DPI, PageScale);
                    break;
                case MouseHandleEnum.TopLeft:
                    x = Util.MMToPixel(LeftMM, DPI, PageScale);
                    y = Util.MMToPixel(TopMM, DPI, PageScale);
                    break;
                case MouseHandleEnum.Top:
                    x = Util.MMToPixel(CenterHorzMM, DPI, PageScale);
                    y = Util.MMToPixel(TopMM, DPI, PageScale);
                    break;
                case MouseHandleEnum.TopRight:
                    x = Util.MMToPixel(RightMM, DPI, PageScale);
                    y = Util.MMToPixel(TopMM, DPI, PageScale);
                    break;
                case MouseHandleEnum.Right:
                    x = Util.MMToPixel(RightMM, DPI, PageScale);
                    y = Util.MMToPixel(CenterVertMM, DPI, PageScale);
                    break;
                default:
                    break;
            }
            MouseHandleEventArgs args = new MouseHandleEventArgs(e.Button, e.Clicks, x, y, e.Delta, mh.MouseHandleType);
            if (OnMouseHandleDragDrop != null)
            {
                OnMouseHandleDragDrop(this, args);
            }
        }

        protected void mh_OnMouseHandleMouseDown(object sender, MouseEventArgs e)
        {
            // Forwarded with the handle itself as sender, so listeners can tell which handle was
            // pressed.
            if (OnMouseHandleMouseDown != null)
            {
                OnMouseHandleMouseDown(sender, e);
            }
        }

        /// <summary>
        /// Hook for subclasses, run by the IsSelected setter before OnDeselect is raised.
        /// </summary>
        protected virtual void Deselect()
        {
            HideHandles();
        }

        private void RectObj_MouseUp(object sender, MouseEventArgs e)
        {
            // Only the left button matters; the pending drag box is always cleared.
            if (e.Button == MouseButtons.Left)
            {
                dragBoxFromMouseDown = Rectangle.Empty;

                if (!preventMouseUpEvent)
                {
                    // A release on a box that was already selected before the press deselects it;
                    // a release ending the selecting press does not.
                    if (IsSelected && !justSelected)
                    {
                        IsSelected = false;
                    }

                    if (this.OnRectObjMouseUp != null)
                    {
                        this.OnRectObjMouseUp(sender, e);
                    }
                }

                preventMouseUpEvent = false;
            }
        }

        public void AddRectObj(RectObj rectObj)
        {
            // Only links the child logically, without adding it to Controls or checking for
            // duplicates: adding the same object twice lists it twice.
            rectObj.ParentRectObj = this;
            childRectObjList.Add(rectObj);
            rectObj.latestParentId = this.Id;
        }

        public void RemoveRectObj(RectObj rectObj)
        {
            // latestParentId is left as it was, so the former parent's Id stays recorded.
            rectObj.ParentRectObj = null;
            childRectObjList.Remove(rectObj);
        }

        #endregion

        public void Grayscale()
        {
            if (Image != null)
            {
                // Goes through the setter, which disposes the old image.
                Image = Util.MakeGrayscale(Image);
            }
        }

        public virtual void Flip(RotateFlipType rotateFlipType)
        {
            // Turns only the image; the box keeps its size and position.
            if (Image != null)
            {
                RotateFlipImage(rotateFlipType);
            }
            InvalidateEx();
        }

        /// <summary>
        /// Turns a copy of the image: in place, Mono's libgdiplus leaves a 32-bit bitmap that a
        /// Graphics has drawn on (a loaded or greyed image) unflipped, and a 24-bit bitmap that has
        /// been drawn (a loaded JPEG) aborts it on a rotation (double free). Every copy made by
        /// CopyProperties before this call keeps the old orientation.
        /// </summary>
        protected void RotateFlipImage(RotateFlipType rotateFlipType)
        {
            // The clone is turned and set through the setter, which disposes the old image.
            Image turned = (Image)Image.Clone();
            turned.RotateFlip(rotateFlipType);
            Image = turned;
        }

        public virtual void Fit()
        {
            if (image != null)
            {
                // scale resolution to currrent DPI and the factor used in the page viewer.
                float factor = image.HorizontalResolution / DPI;

                // calculate image width/height.
                float w = (image.Width / factor) * PageScale;
                float h = (image.Height / factor) * PageScale;

                WidthMM = Util.PixelToMM(w, DPI, PageScale) + innerMarginLeft + innerMarginRight;
                HeightMM = Util.PixelToMM(h, DPI, PageScale) + innerMarginTop + innerMarginBottom;

                InvalidateEx();
            }
        }

        public void CheckGap(Graphics g, float dpi, float scale, List<RectObj> roList, bool useOffset)
        {
            // The gap starts empty so an object with nothing on top of it paints in full.
            Region res = new Region();
            res.MakeEmpty();

            // for each lower RectObj:
            var lowerRectObjs = roList.Where(r => r != this && r.Id != this.Id);
            foreach (RectObj lowerRectObj in lowerRectObjs)
            {
                // Only objects after this one in the list and overlapping it contribute. Objects
                // sharing this Id, such as a copy of it, are skipped.
                if ((roList.IndexOf(lowerRectObj) > roList.IndexOf(this)) && lowerRectObj.CheckOverlap(this, g, dpi, scale))
                {
                    // With useOffset the gap is in this control's client coordinates for OnPaint;
                    // without it, it stays in page coordinates, which SetPrintClip moves by the
                    // print offset.
                    Region otherRegion = lowerRectObj.GetGapRegion(dpi, scale, useOffset ? this.Location : new Point(0, 0));
                    res.Union(otherRegion); // unify with the result.
                }
            }

            SetDrawingGap(res, g);
        }

        public virtual void Rotate(RotateFlipType rotateFlipType)
        {
            // Handles are removed first because the size change would leave them at the old
            // corners.
            HideHandles();

            // Backup the relative position of the center of the RectObj:
            PointF centerLocation = new PointF(CenterHorzMM, CenterVertMM);

            // Rotate width and height:
            if (rotateFlipType == RotateFlipType.Rotate90FlipNone || rotateFlipType == RotateFlipType.Rotate270FlipNone)
            {
                float temp = WidthMM;
                WidthMM = HeightMM;
                HeightMM = temp;
            }

            // Set center back when rotated:
            CenterHorzMM = centerLocation.X;
            CenterVertMM = centerLocation.Y;

            // Rotate image if available
            if (Image != null)
            {
                RotateFlipImage(rotateFlipType);
            }

            if (IsSelected)
            {
                ShowHandles();
            }

            InvalidateEx();
        }

        public void SetWidthMM(float wMM)
        {
            // With a fixed ratio the height follows: ratio 2 and width 50 give height 25. A width
            // of 0 or less is ignored, and the height is then recomputed from the unchanged width.
            WidthMM = wMM;
            if (IsAspectRatioFixed)
                HeightMM = WidthMM / AspectRatio;
        }

        public void SetHeightMM(float hMM)
        {
            // With a fixed ratio the width follows: ratio 2 and height 30 give width 60.
            HeightMM = hMM;
            if (IsAspectRatioFixed)
                WidthMM = HeightMM * AspectRatio;
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            // IXmlSerializable's schema method; no schema is supplied.
            return null;
        }

        public virtual void ReadXml(XmlReader reader)
        {
            // The fallback argument is evaluated on every call, so the counter advances even when
            // the file has an Id. It is then raised past any loaded Id: counter 5 and a stored Id
            // 12 leave it at 13, so later objects do not reuse loaded ids.
            this.Id = Util.TryParseInt(reader, "Id", id++, enUS);
            if (Id >= id)
            {
                id = Id + 1;
            }

            this.TemplateItemId = Util.TryParseInt(reader, "TemplateItemId", templateId++, enUS);
            if (TemplateItemId >= templateId)
            {
                templateId = TemplateItemId + 1;
            }

            // The zoom is read before the geometry so the mm setters below derive pixels at the
            // file's scale.
            this.PageScale = float.Parse(reader["PageScale"], enUS);

            PenColor = ColorTranslator.FromHtml(reader["PenColor"]);
            BackColorRectObj = ColorTranslator.FromHtml(reader["BackColorRectObj"]);

            // Children are not read yet, so the child shifts in these setters have nothing to
            // move.
            this.LeftMM = float.Parse(reader["LeftMM"], enUS);
            this.TopMM = float.Parse(reader["TopMM"], enUS);
            this.WidthMM = float.Parse(reader["WidthMM"], enUS);
            this.HeightMM = float.Parse(reader["HeightMM"], enUS);
            this.PenWidth = float.Parse(reader["PenWidth"], enUS);
            // Read after the size, so switching the flag on captures a ratio that the stored
            // AspectRatio then overwrites; a stored 0 is recomputed from the size.
            this.IsAspectRatioFixed = reader["IsAspectRatioFixed"] == "true";
            this.AspectRatio = Util.TryParseFloat(reader, "AspectRatio", 1.0f, enUS);
            if (this.AspectRatio == 0)
            {
                this.AspectRatio = (HeightMM == 0) ? 1.0f : WidthMM / HeightMM;
            }

            this.InnerMarginLeft = float.Parse(reader["InnerMarginLeft"], enUS);
            this.InnerMarginRight = float.Parse(reader["InnerMarginRight"], enUS);
            this.InnerMarginTop = float.Parse(reader["InnerMarginTop"], enUS);
            this.InnerMarginBottom = float.Parse(reader["InnerMarginBottom"], enUS);

            ImageStyle = (ImageStyleEnum)Enum.Parse(typeof(ImageStyleEnum), reader["ImageStyle"]);
            PrintOnPrinter = reader["PrintOnPrinter"] == "true";
            PenDashStyle = (DashStyle)Enum.Parse(typeof(DashStyle), reader["PenDashStyle"]);
            this.latestParentId = Util.TryParseInt(reader, "LatestParentId", 0, enUS);
            HideBorderOnOverlap = Util.TryParseBool(reader, "HideBorderOnOverlap", true);
            BorderOverlapMargin = Util.TryParseFloat(reader, "BorderOverlapMargin", 0, enUS);
            // Always shown after loading, whatever Visible value the file holds.
            Visible = true;
            // Written to the field directly, skipping the repaint; the page is told the group id
            // is in use.
            groupId = Util.TryParseInt(reader, "GroupId", 0, enUS);
            Page.UseGroupId(groupId);
            IsTemplateRectObj = Util.TryParseBool(reader, "IsTemplateRectObj", false);
            IsImageVisible = Util.TryParseBool(reader, "IsImageVisible", true);
            IsMirrorable = Util.TryParseBool(reader, "IsMirrorable", true);

            // Moves from the start tag into the element's content, where the optional Image and
            // ChildItems elements follow.
            reader.Read();
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "Image")
            {
                float h = float.Parse(reader["HorizontalResolution"], enUS);
                float v = float.Parse(reader["VerticalResolution"], enUS);
                // Image.FromStream needs its stream open for the image's lifetime, so the pixels
                // are copied into a new Bitmap inside the usings. The saved resolution is then
                // restored from the attributes that WriteXml writes.
                using (MemoryStream memstream = new MemoryStream(Convert.FromBase64String(reader.ReadElementString("Image"))))
                {
                    using (Image i = Image.FromStream(memstream, false, true))
                    {
                        Bitmap b = new Bitmap(i);
                        b.SetResolution(h, v);
                        Image = b;
                    }
                }
            }

            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "ChildItems")
            {
                reader.Read();
                // Each child element's name is a type name resolved with Type.GetType; reading
                // stops at the first element that is not a RectObj subclass.
                while (reader.MoveToContent() == XmlNodeType.Element && Type.GetType(reader.LocalName).IsSubclassOf(typeof(RectObj)))
                {
                    RectObj childRectObj = (RectObj)Type.GetType(reader.LocalName).Assembly.CreateInstance(reader.LocalName);
                    childRectObj.ReadXml(reader);
                    AddRectObj(childRectObj);
                    // If the child left the reader on its own end tag, that tag is skipped before
                    // the next sibling.
                    if (reader.NodeType == XmlNodeType.EndElement && Type.GetType(reader.LocalName).IsSubclassOf(typeof(RectObj)))
                    {
                        reader.Read();
                    }
                }
                // Steps past the ChildItems end tag.
                reader.Read();
            }
        }

        public virtual void WriteXml(XmlWriter writer)
        {
            // Attributes are written before any child element, as XmlWriter requires. Numbers use
            // the en-US culture so the file always has a decimal point, whatever the user's
            // locale.
            writer.WriteAttributeString("Id", Id.ToString(enUS));
            writer.WriteAttributeString("TemplateItemId", TemplateItemId.ToString(enUS));
            writer.WriteAttributeString("PageScale", PageScale.ToString(enUS));

            writer.WriteAttributeString("PenColor", ColorTranslator.ToHtml(PenColor));
            writer.WriteAttributeString("BackColorRectObj", ColorTranslator.ToHtml(BackColorRectObj));

            writer.WriteAttributeString("LeftMM", LeftMM.ToString(enUS));
            writer.WriteAttributeString("TopMM", TopMM.ToString(enUS));
            writer.WriteAttributeString("WidthMM", WidthMM.ToString(enUS));
            writer.WriteAttributeString("HeightMM", HeightMM.ToString(enUS));
            writer.WriteAttributeString("PenWidth", PenWidth.ToString(enUS));
            writer.WriteAttributeString("IsAspectRatioFixed", IsAspectRatioFixed ? "true" : "false");
            writer.WriteAttributeString("AspectRatio", AspectRatio.ToString(enUS));

            writer.WriteAttributeString("InnerMarginLeft", InnerMarginLeft.ToString(enUS));
            writer.WriteAttributeString("InnerMarginRight", InnerMarginRight.ToString(enUS));
            writer.WriteAttributeString("InnerMarginTop", InnerMarginTop.ToString(enUS));
            writer.WriteAttributeString("InnerMarginBottom", InnerMarginBottom.ToString(enUS));

            writer.WriteAttributeString("ImageStyle", Enum.GetName(typeof(ImageStyleEnum), ImageStyle));

            writer.WriteAttributeString("PrintOnPrinter", PrintOnPrinter ? "true" : "false");
            writer.WriteAttributeString("PenDashStyle", Enum.GetName(typeof(DashStyle), PenDashStyle));
            writer.WriteAttributeString("LatestParentId", latestParentId.ToString(enUS));
            writer.WriteAttributeString("HideBorderOnOverlap", HideBorderOnOverlap ? "true" : "false");
            writer.WriteAttributeString("BorderOverlapMargin", BorderOverlapMargin.ToString(enUS));
            // Visible and CanBeSelected are written but ReadXml does not read them back.
            writer.WriteAttributeString("Visible", Visible ? "true" : "false");
            writer.WriteAttributeString("GroupId", groupId.ToString(enUS));
            writer.WriteAttributeString("IsTemplateRectObj", IsTemplateRectObj ? "true" : "false");
            writer.WriteAttributeString("CanBeSelected", CanBeSelected ? "true" : "false");
            writer.WriteAttributeString("IsImageVisible", IsImageVisible ? "true" : "false");
            writer.WriteAttributeString("IsMirrorable", IsMirrorable ? "true" : "false");

            if (Image != null)
            {
                using (MemoryStream memstream = new MemoryStream())
                {
                    try
                    {
                        // Saved as JPEG at quality 50. Any failure in the encoder lookup or the
                        // save falls back to BMP in the same stream.
                        ImageCodecInfo codec = GetEncoder(ImageFormat.Jpeg);
                        System.Drawing.Imaging.Encoder encoder = System.Drawing.Imaging.Encoder.Quality;
                        EncoderParameters ep = new EncoderParameters(1);
                        EncoderParameter epm = new EncoderParameter(encoder, 50L);
                        ep.Param[0] = epm;
                        Image.Save(memstream, codec, ep);
                    }
                    catch
                    {
                        Image.Save(memstream, ImageFormat.Bmp);
                    }
                    writer.WriteStartElement("Image");
                    // The resolutions travel as attributes so ReadXml can restore the image's
                    // physical size.
                    writer.WriteAttributeString("HorizontalResolution", Image.HorizontalResolution.ToString(enUS));
                    writer.WriteAttributeString("VerticalResolution", Image.VerticalResolution.ToString(enUS));
                    writer.WriteString(Convert.ToBase64String(memstream.ToArray()));
                    writer.WriteEndElement();
                }
            }

            if (childRectObjList.Count > 0)
            {
                // Children are written inside one ChildItems element, in list order, which is also
                // the order ReadXml adds them.
                writer.WriteStartElement("ChildItems");
                foreach (RectObj childRectObj in childRectObjList)
                {
                    childRectObj.WriteXml(writer);
                }
                writer.WriteEndElement();
            }
        }

        private ImageCodecInfo GetEncoder(ImageFormat format)
        {
            // Finds a codec by the format's GUID; null when none matches.
            foreach (ImageCodecInfo codec in ImageCodecInfo.GetImageDecoders())
            {
                if (codec.FormatID == format.Guid)
                {
                    return codec;
                }
            }
            return null;
        }

        #endregion

        private void RectObj_MouseClick(object sender, MouseEventArgs e)
        {
            if (OnRectObjMouseClick != null)
            {
                // Listeners receive screen coordinates rather than this control's client
                // coordinates.
                var newLocation = this.PointToScreen(e.Location);
                MouseEventArgs f = new MouseEventArgs(e.Button, e.Clicks, newLocation.X, newLocation.Y, e.Delta);
                OnRectObjMouseClick(this, f);
            }
        }

        #region Resizing of pictures

        public virtual void ResizeImage(float widthMM, float heightMM)
        {
            if (Image != null)
            {
                float dpiX = Image.HorizontalResolution;
                float dpiY = Image.VerticalResolution;
                // The pixel size is worked out at the image's own resolution with scale 1, so the
                // printed physical size matches the requested mm.
                int width = Util.MMToPixel(widthMM, dpiX, 1);
                int height = Util.MMToPixel(heightMM, dpiY, 1);
                Image = GraphicsUtil.ResizeImage(Image, width, height);
            }
        }

        public virtual void ResizeImageByPercentage(decimal percentage)
        {
            if (Image != null)
            {
                // Decimal arithmetic with midpoint rounding away from zero: 150% of 201 px is
                // 301.5, which becomes 302.
                int width = (int)Math.Round((decimal)Image.Width * percentage / 100, MidpointRounding.AwayFromZero);
                int height = (int)Math.Round((decimal)Image.Height * percentage / 100, MidpointRounding.AwayFromZero);
                Image = GraphicsUtil.ResizeImage(Image, width, height);
            }
        }

        #endregion

        #region Compare box locations

        /// <summary>
        /// Checks if two boxes are positioned on the same row.
        /// </summary>
        /// <param name="ro"></param>
        /// <returns></returns>
        public bool SameRow(RectObj ro)
        {
            bool result = false;
            // True when the vertical ranges overlap or touch: ro's top inside this box, ro's
            // bottom inside it, or ro enclosing it. This 10–20 and ro 20–30 count as one row.
            if ((ro.TopMM >= this.TopMM && ro.TopMM <= this.BottomMM) || (ro.BottomMM >= TopMM && ro.BottomMM <= BottomMM) || (ro.TopMM <= this.TopMM && ro.BottomMM >= this.BottomMM))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Checks if two boxes are positioned on the same column.
        /// </summary>
        /// <param name="ro"></param>
        /// <returns></returns>
        public bool SameCol(RectObj ro)
        {
            bool result = false;
            // Horizontal counterpart of SameRow: edges that only touch also count as one column.
            if ((ro.LeftMM >= this.LeftMM && ro.LeftMM <= this.RightMM) || (ro.RightMM >= this.LeftMM && ro.RightMM <= this.RightMM) || (ro.LeftMM <= this.LeftMM && ro.RightMM >= this.RightMM))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Checks if this box is located to the left from the other one.
        /// </summary>
        /// <param name="ro"></param>
        /// <returns></returns>
        public bool LeftFrom(RectObj ro)
        {
            return this.LeftMM < ro.LeftMM;
        }

        /// <summary>
        /// Checks if this box is located to the right from the other one.
        /// </summary>
        /// <param name="ro"></param>
        /// <returns></returns>
        public bool RightFrom(RectObj ro)
        {
            return this.RightMM > ro.RightMM;
        }

        /// <summary>
        /// Checks if this box is located higher than the other one.
        /// </summary>
        /// <param name="ro"></param>
        /// <returns></returns>
        public bool Higher(RectObj ro)
        {
            return this.TopMM < ro.TopMM;
        }

        /// <summary>
        /// Checks if this box is located lower than the other one.
        /// </summary>
        /// <param name="ro"></param>
        /// <returns></returns>
        public bool Lower(RectObj ro)
        {
            return this.BottomMM > ro.BottomMM;
        }

        /// <summary>
        /// Gets the horizontal distance between two boxes.
        /// </summary>
        /// <param name="ro"></param>
        /// <returns></returns>
        public float DistanceHor(RectObj ro)
        {
            // Gap between the facing edges, or 0 when the horizontal ranges overlap: 10–40 and
            // 50–70 give 10.
            if (this.RightMM <= ro.LeftMM)
            {
                return ro.LeftMM - this.RightMM;
            }
            else if (this.LeftMM >= ro.RightMM)
            {
                return this.LeftMM - ro.RightMM;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the vertical distance between two boxes.
        /// </summary>
        /// <param name="ro"></param>
        /// <returns></returns>
        public float DistanceVert(RectObj ro)
        {
            // Gap between the facing edges, or 0 when the vertical ranges overlap.
            if (this.BottomMM <= ro.TopMM)
            {
                return ro.TopMM - this.BottomMM;
            }
            else if (this.TopMM >= ro.BottomMM)
            {
                return this.TopMM - ro.BottomMM;
            }
            else
            {
                return 0;
            }
        }

        public float Overlapping(RectObj ro)
        {
            // Length of the vertical overlap, negative when the boxes are apart: 10–20 and 15–30
            // give 5, while 10–20 and 25–30 give -5.
            return Math.Min(this.BottomMM, ro.BottomMM) - Math.Max(this.topMM, ro.topMM);
        }

        #endregion

        #region Mirror

        public virtual void Mirror(float pageWidthMM)
        {
            float centerPage = pageWidthMM / 2;

            // All three branches work out to a new left edge of pageWidth minus the old right
            // edge, a reflection about the page centre. On a 210 mm page, a box at 10–40 moves to
            // 170–200. MoveMM moves the children with it.
            if (RightMM < centerPage)
            {
                MoveMM(2 * (centerPage - RightMM) + WidthMM, 0);
            }
            else if (LeftMM > centerPage)
            {
                MoveMM(-(2 * (LeftMM - centerPage) + WidthMM), 0);
            }
            else
            {
                MoveMM(2 * (centerPage - (LeftMM + RightMM) / 2), 0);
            }
            InvalidateEx();
        }

        #endregion


        private void RectObj_MouseHover(object sender, EventArgs e)
        {
            // Below the pointer: Mono shows a tooltip given no place right at the pointer, where its
            // window takes the pointer from the object, which hides it and, back under it, hovers again.
            toolTip.Show(GetToolTipText(), this, PointToClient(Cursor.Position) + new Size(0, 10));
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base disposal also disposes child controls such as the handles.
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // RectObj
            // 
            this.LocationChanged += new System.EventHandler(this.RectObj_LocationChanged);
            this.SizeChanged += new System.EventHandler(this.RectObj_SizeChanged);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.RectObj_MouseClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RectObj_MouseDown);
            this.MouseLeave += new System.EventHandler(this.RectObj_MouseLeave);
            this.MouseHover += new System.EventHandler(this.RectObj_MouseHover);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.RectObj_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RectObj_MouseUp);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
