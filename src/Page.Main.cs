using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SAS
{
    public partial class Page : UserControl, IXmlSerializable
    {
        #region events

        public event EventHandler<EventArgs> OnSelect;
        public event EventHandler<EventArgs> OnRectObjSelectionChanged;
        public event EventHandler<MouseEventArgs> OnRectObjMouseClick;
        public event EventHandler<MouseEventArgs> OnPageMouseUp;
        public event EventHandler<MouseEventArgs> OnPageMouseClick;
        public event EventHandler<MouseEventArgs> OnPageDoubleClick;
        public event EventHandler<MouseEventArgs> OnScrollCheck;
        public event EventHandler<DragEventArgs> OnPageDrag;
        public event EventHandler<EventArgs> OnPageDragLeave;
        public event EventHandler<DragEventArgs> OnPageDragDrop;
        public event EventHandler<EventArgs> OnPageDragDropMove;
        public event EventHandler<EventArgs> OnPageDragStart;
        public event EventHandler<EventArgs> OnPageDragEnd;
        public event EventHandler<SnapLineEventArgs> OnPageSnapLineAdded;
        public event EventHandler<SnapLineEventArgs> OnPageSnapLineMoved;
        public event EventHandler<SnapLineEventArgs> OnPageSnapLineDispose;
        public event EventHandler<KeyEventArgs> OnPageStartEdit;
        public event EventHandler<KeyEventArgs> OnPageEndEdit;
        public event EventHandler<EventArgs> OnTextSelectionChanged;
        public event EventHandler<EventArgs> OnOperationCopyToClipboardDone;

        // Raised around every change of the page's objects; the album keeps them as its history.
        public event EventHandler<OperationEventArgs> OnOperationModifyStart;
        public event EventHandler<OperationEventArgs> OnOperationModifyDone;
        public event EventHandler<OperationEventArgs> OnOperationNewDone;
        public event EventHandler<OperationEventArgs> OnOperationDeleteDone;
        // Raised before the page number settings change, with the new values.
        public event EventHandler<CustomPageSettingEventArgs> OnCustomPageSettings;

        #endregion

        #region variables

        // Grid lines closer than this are not drawn; the next larger grid is used instead.
        protected const int MIN_GRID_PIXELS = 8;

        protected static List<DrawActionEnum> DrawActions = new List<DrawActionEnum>
        {
            DrawActionEnum.daBorder, DrawActionEnum.daLine, DrawActionEnum.daStampRect, DrawActionEnum.daStampOval,
            DrawActionEnum.daStampTriangle, DrawActionEnum.daStampDiamond, DrawActionEnum.daStampPolygon, DrawActionEnum.daStampPolyline
        };

        protected static Cursor CursorCrossHair = Cursors.Cross;

        // Set when the mouse is pressed on the page outside the drawing area; leaving it drags the page.
        protected Rectangle pageDragBoxFromMouseDown = Rectangle.Empty;

        protected float pageScale = 1.0f;

        protected string pageNumber = string.Empty;

        protected bool _pageNumberVisible = true;

        // The text as it was when its editing started, restored by undo when the edit empties it.
        protected Text textBeforeEdit;

        #endregion

        #region constructors

        public Page()
            : this(new AlbumSettings())
        {
        }

        public Page(AlbumSettings albumSettings)
        {
            InitializeComponent();
            pageSettings = new AlbumSettings(albumSettings);
            gridPen = new Pen(Color.LightGray);
            gridPen.DashStyle = DashStyle.Dot;
            drawPanel.ControlRemoved += new ControlEventHandler(drawPanel_ControlRemoved);
            BackColor = BorderColor;
            SetPageSize();
        }

        #endregion

        #region properties

        /// <summary>
        /// The page's own copy of the album settings: size, margins, orientation, grid and snap.
        /// </summary>
        public AlbumSettings PageSettings
        {
            get { return pageSettings; }
            set
            {
                pageSettings = new AlbumSettings(value);
                SetPageSize();
                ShowSnapLines = pageSettings.ShowSnapLines;
                drawPanel.Invalidate();
            }
        }

        public PageTypeEnum PageType
        {
            get { return pageSettings.PageType; }
            set { pageSettings.PageType = value; }
        }

        public bool Landscape
        {
            get { return pageSettings.Landscape; }
            set { pageSettings.Landscape = value; SetPageSize(); }
        }

        public float PageWidth
        {
            get { return pageSettings.PageWidth; }
            set { pageSettings.PageWidth = value; SetPageSize(); }
        }

        public float PageHeight
        {
            get { return pageSettings.PageHeight; }
            set { pageSettings.PageHeight = value; SetPageSize(); }
        }

        public float PageWidthCorrectedForLandscape
        {
            get { return Landscape ? PageHeight : PageWidth; }
        }

        public float PageHeightCorrectedForLandscape
        {
            get { return Landscape ? PageWidth : PageHeight; }
        }

        public float MarginLeft
        {
            get { return pageSettings.MarginLeft; }
            set { pageSettings.MarginLeft = value; SetPageSize(); }
        }

        public float MarginRight
        {
            get { return pageSettings.MarginRight; }
            set { pageSettings.MarginRight = value; SetPageSize(); }
        }

        public float MarginTop
        {
            get { return pageSettings.MarginTop; }
            set { pageSettings.MarginTop = value; SetPageSize(); }
        }

        public float MarginBottom
        {
            get { return pageSettings.MarginBottom; }
            set { pageSettings.MarginBottom = value; SetPageSize(); }
        }

        /// <summary>
        /// The zoom factor; every object on the page is shown at this scale.
        /// </summary>
        public float PageScale
        {
            get { return pageScale; }
            set
            {
                pageScale = value;
                foreach (RectObj rectObj in RectObjList)
                {
                    rectObj.PageScale = value;
                }
                SetPageSize();
            }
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

        public int WidthInPixels
        {
            get { return Util.MMToPixel(PageWidthCorrectedForLandscape, DPI, PageScale); }
        }

        public int HeightInPixels
        {
            get { return Util.MMToPixel(PageHeightCorrectedForLandscape, DPI, PageScale); }
        }

        /// <summary>
        /// Every object on the page, labels and template objects included.
        /// </summary>
        public List<RectObj> RectObjList
        {
            get { return drawPanel.Controls.Cast<Control>().OfType<RectObj>().ToList(); }
        }

        protected MeasurementUnitEnum MeasurementUnit
        {
            get { return RectObj.MeasurementUnit; }
        }

        /// <summary>
        /// The selected page has a coloured frame. Selecting raises OnSelect each time, so the album
        /// and the window follow the page last worked on.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                BackColor = BorderColor;
                if (isSelected && OnSelect != null)
                {
                    OnSelect(this, null);
                }
            }
        }

        protected Color BorderColor
        {
            get { return !isSelected ? COLOR_NOT_SELECTED : (isTemplateEditing ? COLOR_EDIT_TEMPLATE : COLOR_EDIT_PAGE); }
        }

        public bool IsEditing
        {
            get { return drawPanel.Controls.Cast<Control>().OfType<Text>().Any(t => t.IsEditing); }
        }

        public bool ShowGrid
        {
            get { return pageSettings.ShowGrid; }
            set { pageSettings.ShowGrid = value; drawPanel.Invalidate(); }
        }

        public bool SnapToGrid
        {
            get { return pageSettings.SnapToGrid; }
            set { pageSettings.SnapToGrid = value; }
        }

        public bool ShowSnapLines
        {
            get { return pageSettings.ShowSnapLines; }
            set
            {
                pageSettings.ShowSnapLines = value;
                foreach (SnapLine sl in GetAllSnapLines())
                {
                    sl.Visible = value;
                }
            }
        }

        /// <summary>
        /// Objects snap to snap lines only while these are shown.
        /// </summary>
        public bool HasSnapLines
        {
            get { return ShowSnapLines && GetAllSnapLines().Any(); }
        }

        public SnapLine CurrentSnapLineHorz
        {
            get { return currentSnapLineHorz; }
            set
            {
                HighLight(currentSnapLineHorz, false);
                currentSnapLineHorz = value;
                HighLight(currentSnapLineHorz, true);
            }
        }

        public SnapLine CurrentSnapLineVert
        {
            get { return currentSnapLineVert; }
            set
            {
                HighLight(currentSnapLineVert, false);
                currentSnapLineVert = value;
                HighLight(currentSnapLineVert, true);
            }
        }

        public DrawActionEnum DrawAction
        {
            get { return drawAction; }
            set
            {
                drawAction = value;
                drawPanel_MouseEnter(this, EventArgs.Empty);
            }
        }

        public string PageNumber
        {
            get { return pageNumber; }
        }

        /// <summary>
        /// Whether the page number objects of this page are shown.
        /// </summary>
        public bool PageNumberVisible
        {
            get { return _pageNumberVisible; }
            set
            {
                _pageNumberVisible = value;
                drawPanel.Controls.Cast<Control>().OfType<PageNumber>().ToList().ForEach(p => p.Visible = value);
            }
        }

        /// <summary>
        /// A page that keeps its number when the album renumbers its pages.
        /// </summary>
        public bool SkipRenumbering
        {
            get { return _skipRenumbering; }
        }

        /// <summary>
        /// The grid step in mm: the smallest grid of the measurement unit whose lines are at least
        /// MIN_GRID_PIXELS apart at the current scale.
        /// </summary>
        protected float GridSizeMM
        {
            get
            {
                float[] sizes = MeasurementUnit == MeasurementUnitEnum.INCH
                    ? new float[] { Util.InchToMM(GRID_SIZE_INCH_SMALL), Util.InchToMM(GRID_SIZE_INCH_MEDIUM), Util.InchToMM(GRID_SIZE_INCH_LARGE) }
                    : new float[] { GRID_SIZE_CM_SMALL, GRID_SIZE_CM_MEDIUM, GRID_SIZE_CM_LARGE };
                foreach (float size in sizes)
                {
                    if (Util.MMToPixel(size, DPI, PageScale) >= MIN_GRID_PIXELS)
                    {
                        return size;
                    }
                }
                return sizes.Last();
            }
        }

        #endregion

        #region layout

        /// <summary>
        /// Sizes the panels from the page size, margins and scale: the white page sits inside a
        /// frame of SHADOW_PAGE_FRAME_THICKNESS with its shadow below right, and the drawing area
        /// is the page less its margins. Snap lines follow the drawing area.
        /// </summary>
        protected void SetPageSize()
        {
            int frame = SHADOW_PAGE_FRAME_THICKNESS;
            int width = WidthInPixels;
            int height = HeightInPixels;
            pagePanel.Bounds = new Rectangle(frame, frame, width, height);
            shadowPanel.Bounds = new Rectangle(2 * frame, 2 * frame, width, height);
            int left = Util.MMToPixel(MarginLeft, DPI, PageScale);
            int top = Util.MMToPixel(MarginTop, DPI, PageScale);
            int right = Util.MMToPixel(MarginRight, DPI, PageScale);
            int bottom = Util.MMToPixel(MarginBottom, DPI, PageScale);
            drawPanel.Bounds = new Rectangle(left, top, Math.Max(0, width - left - right), Math.Max(0, height - top - bottom));
            Size = new Size(width + 3 * frame, height + 3 * frame);
            foreach (SnapLine sl in GetAllSnapLines())
            {
                sl.PageScale = PageScale;
                if (sl.Orientation == Orientation.Horizontal)
                {
                    sl.OffsetPixels = drawPanel.Top + frame;
                    sl.Width = width;
                }
                else
                {
                    sl.OffsetPixels = drawPanel.Left + frame;
                    sl.Height = height;
                }
            }
            pagePanel.Invalidate();
        }

        public void SelectPage()
        {
            IsSelected = true;
        }

        public void ScrollCheck()
        {
            if (OnScrollCheck != null)
            {
                OnScrollCheck(this, null);
            }
        }

        protected void HighLight(SnapLine snapLine, bool highLight)
        {
            if (snapLine != null && !snapLine.IsDisposed)
            {
                snapLine.HighLight = highLight;
            }
        }

        public float ToGridLine(float mm)
        {
            float gridSize = GridSizeMM;
            return (float)(Math.Round(mm / gridSize) * gridSize);
        }

        /// <summary>
        /// The point itself, or with snap to grid the nearest grid crossing, in drawPanel pixels.
        /// </summary>
        protected Point ToGridPoint(Point p)
        {
            if (!SnapToGrid)
            {
                return p;
            }
            return new Point(Util.MMToPixel(ToGridLine(Util.PixelToMM(p.X, DPI, PageScale)), DPI, PageScale),
                Util.MMToPixel(ToGridLine(Util.PixelToMM(p.Y, DPI, PageScale)), DPI, PageScale));
        }

        #endregion

        #region objects

        /// <summary>
        /// Puts the object and its labels on the drawing area and listens to them;
        /// drawPanel_ControlRemoved stops listening.
        /// </summary>
        public void AddRectObj(RectObj rectObj)
        {
            if (drawPanel.Controls.Contains(rectObj))
            {
                return;
            }
            rectObj.PageScale = PageScale;
            if (rectObj is PageNumber)
            {
                rectObj.Visible = PageNumberVisible;
            }
            rectObj.OnSelect += new EventHandler<EventArgs>(rectObj_OnSelect);
            rectObj.OnDeselect += new EventHandler<EventArgs>(rectObj_OnDeselect);
            rectObj.OnRectObjDragDrop += new EventHandler<MouseEventArgs>(rectObj_OnDragDrop);
            rectObj.OnRectObjMouseDown += new EventHandler<MouseEventArgs>(rectObj_OnMouseDown);
            rectObj.MouseMove += new MouseEventHandler(rectObj_MouseMove);
            rectObj.OnRectObjMouseUp += new EventHandler<MouseEventArgs>(rectObj_OnMouseUp);
            rectObj.OnRectObjMouseClick += new EventHandler<MouseEventArgs>(rectObj_OnMouseClick);
            rectObj.OnMouseHandleMouseDown += new EventHandler<MouseEventArgs>(rectObj_OnMouseHandleMouseDown);
            rectObj.OnMouseHandleDragDrop += new EventHandler<MouseHandleEventArgs>(rectObj_OnMouseHandleDragDrop);
            rectObj.DragEnter += new DragEventHandler(rectObj_DragEnter);
            rectObj.DragOver += new DragEventHandler(rectObj_DragOver);
            rectObj.DragDrop += new DragEventHandler(rectObj_DragDrop);
            rectObj.DragLeave += new EventHandler(rectObj_DragLeave);
            if (rectObj is Stamp)
            {
                (rectObj as Stamp).OnStampAccept += new EventHandler<EventArgs>(rectObj_OnRectObjAccept);
            }
            if (rectObj is Text)
            {
                (rectObj as Text).OnStartEdit += new EventHandler<KeyEventArgs>(Page_OnStartEdit);
                (rectObj as Text).OnEndEdit += new EventHandler<KeyEventArgs>(Page_OnEndEdit);
                (rectObj as Text).OnSelectionChanged += new EventHandler<EventArgs>(Page_OnSelectionChanged);
                (rectObj as Text).OnTextAccept += new EventHandler<EventArgs>(Page_OnTextAccept);
            }
            drawPanel.Controls.Add(rectObj);
            foreach (RectObj child in rectObj.ChildRectObjList)
            {
                AddRectObj(child);
            }
        }

        /// <summary>
        /// Adds a label to the stamp and to the page; with startEdit the new label is edited at
        /// once and recorded as a new text when the edit ends.
        /// </summary>
        public Text AddStampLabel(TextSettings textSettings, Stamp stamp, bool fillWithSpaces, bool startEdit)
        {
            Text label = stamp.AddStampLabel(textSettings, fillWithSpaces, startEdit);
            label.IsTemplateRectObj = stamp.IsTemplateRectObj;
            AddRectObj(label);
            if (startEdit)
            {
                isTextNew = true;
                label.StartEdit();
            }
            return label;
        }

        /// <summary>
        /// Places the picture from the file where the mouse was last pressed (see daPicture).
        /// </summary>
        public void AddPicture(string fileName)
        {
            try
            {
                Picture picture = new Picture(DefaultPictureSettings, startDrawPoint.X, startDrawPoint.Y, PageScale, Util.LoadImage(fileName));
                picture.IsTemplateRectObj = isTemplateEditing;
                AddRectObj(picture);
                DeselectAllExceptFor(null);
                picture.IsSelected = true;
                OperationNewDone(OperationEnum.opPicture, new List<RectObj> { picture }, false, false);
            }
            catch (Exception)
            {
                MessageBox.Show(string.Format(Properties.Resources.Page_MsgFileInvalid, fileName), Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            DrawAction = DrawActionEnum.daSelect;
        }

        /// <summary>
        /// Ends the editing of any text on the page.
        /// </summary>
        public void EndEdit()
        {
            foreach (Text text in drawPanel.Controls.Cast<Control>().OfType<Text>().Where(t => t.IsEditing).ToList())
            {
                text.EndEdit(Keys.None);
            }
        }

        /// <summary>
        /// Whether every object lies at least partly on the page; objects dropped wholly beside it
        /// could no longer be reached, so such a drop is refused.
        /// </summary>
        protected bool CheckOverlap(List<RectObj> rectObjList)
        {
            RectangleF page = new RectangleF(-MarginLeft, -MarginTop, PageWidthCorrectedForLandscape, PageHeightCorrectedForLandscape);
            return rectObjList.All(r => r.ActiveClientRectangleLocationMM.IntersectsWith(page));
        }

        /// <summary>
        /// Recomputes, for the screen, the parts of borders that overlapping objects hide.
        /// </summary>
        public void CheckGaps()
        {
            using (Graphics g = drawPanel.CreateGraphics())
            {
                CheckGaps(g, DPI, PageScale, true);
            }
        }

        /// <summary>
        /// Recomputes the hidden border parts in page coordinates, for printing.
        /// </summary>
        public void CheckGaps(Graphics g, float dpi, float scale)
        {
            CheckGaps(g, dpi, scale, false);
        }

        protected void CheckGaps(Graphics g, float dpi, float scale, bool useOffset)
        {
            List<RectObj> rectObjList = RectObjList;
            foreach (RectObj rectObj in rectObjList)
            {
                rectObj.CheckGap(g, dpi, scale, rectObjList, useOffset);
            }
        }

        #endregion

        #region page number

        /// <summary>
        /// Sets the page's number and shows it in the page's page number objects. An empty number
        /// is not taken: a text is never empty, so no page number object could show it.
        /// </summary>
        public void SetPageNumber(string pageNumber)
        {
            this.pageNumber = string.IsNullOrEmpty(pageNumber) ? this.pageNumber : pageNumber;
            foreach (PageNumber pn in drawPanel.Controls.Cast<Control>().OfType<PageNumber>().Where(p => p.TextString != this.pageNumber).ToList())
            {
                pn.SetTextString(this.pageNumber);
            }
        }

        public void SetCustomPageSettings(string pageNumber, bool skipRenumbering, bool pageNumberVisible, bool preventHistory)
        {
            if (!preventHistory && OnCustomPageSettings != null)
            {
                OnCustomPageSettings(this, new CustomPageSettingEventArgs(OperationEnum.opCustomPageSettings, pageNumber, pageNumberVisible, skipRenumbering));
            }
            _skipRenumbering = skipRenumbering;
            PageNumberVisible = pageNumberVisible;
            SetPageNumber(pageNumber);
        }

        public void UndoCustomPageSettings(CustomPageSettingEventArgs e)
        {
            SetCustomPageSettings(e.PageNumber, e.SkipRenumbering, e.PageNumberVisible, true);
        }

        #endregion

        #region history

        public void OperationModifyStart(OperationEnum operation, IEnumerable<RectObj> rectObjList, object data = null, bool append = false)
        {
            if (OnOperationModifyStart != null)
            {
                OnOperationModifyStart(this, new OperationEventArgs(operation, rectObjList.ToList(), data, append));
            }
        }

        public void OperationModifyDone(OperationEnum operation, IEnumerable<RectObj> rectObjList)
        {
            CheckGaps();
            if (OnOperationModifyDone != null)
            {
                OnOperationModifyDone(this, new OperationEventArgs(operation, rectObjList.ToList()));
            }
        }

        public void OperationNewDone(OperationEnum operation, IEnumerable<RectObj> rectObjList, bool append, bool preventCheckOverlap = false)
        {
            CheckGaps();
            if (OnOperationNewDone != null)
            {
                OnOperationNewDone(this, new OperationEventArgs(operation, rectObjList.ToList(), null, append, preventCheckOverlap));
            }
        }

        public void OperationNewDone(OperationEnum operation, RectObj rectObj, bool append)
        {
            OperationNewDone(operation, new List<RectObj> { rectObj }, append);
        }

        /// <summary>
        /// Raised before the objects are deleted, while they still are what undo must bring back.
        /// </summary>
        public void OperationDeleteDone(OperationEnum operation, IEnumerable<RectObj> rectObjList, bool append)
        {
            if (OnOperationDeleteDone != null)
            {
                OnOperationDeleteDone(this, new OperationEventArgs(operation, rectObjList.ToList(), null, append));
            }
        }

        public OperationEnum DrawActionToOperation(DrawActionEnum drawAction)
        {
            return DrawActionToOperationDictionary[drawAction];
        }

        public DrawActionEnum OperationToDrawAction(OperationEnum operation)
        {
            return DrawActionToOperationDictionary.FirstOrDefault(d => d.Value == operation).Key;
        }

        protected OperationEnum EditOperation(Text text)
        {
            return text is PageNumber ? OperationEnum.opEditPageNumber : (text is Field ? OperationEnum.opEditField : OperationEnum.opEditText);
        }

        #endregion

        #region drawing

        protected RectObj CreateRectObj(DrawActionEnum drawAction, int x, int y)
        {
            switch (drawAction)
            {
                case DrawActionEnum.daBorder:
                    return new Border(DefaultBorderSettings, x, y, PageScale);
                case DrawActionEnum.daLine:
                    return new Line(DefaultLineSettings, x, y, PageScale);
                case DrawActionEnum.daStampOval:
                    return new StampOval(DefaultStampOvalSettings, x, y, PageScale);
                case DrawActionEnum.daStampTriangle:
                    return new StampTriangle(DefaultStampTriangleSettings, x, y, PageScale);
                case DrawActionEnum.daStampDiamond:
                    return new StampDiamond(DefaultStampDiamondSettings, x, y, PageScale);
                case DrawActionEnum.daStampPolygon:
                    return new StampPolygon(DefaultStampPolygonSettings, x, y, PageScale);
                case DrawActionEnum.daStampPolyline:
                    return new StampPolyline(DefaultStampPolylineSettings, x, y, PageScale);
                default:
                    return new StampRect(DefaultStampRectSettings, x, y, PageScale);
            }
        }

        protected void StartDrawing(Point p)
        {
            DeselectAllExceptFor(null);
            startDrawPoint = p;
            curRectObj = CreateRectObj(DrawAction, p.X, p.Y);
            curRectObj.IsTemplateRectObj = isTemplateEditing;
            curRectObj.CanBeSelected = false;
            AddRectObj(curRectObj);
            drawState = DrawStateEnum.Drawing;
        }

        /// <summary>
        /// Keeps the object just drawn, or drops it with a message when a stamp or border was drawn
        /// smaller than MIN_SIZE pixels.
        /// </summary>
        protected void EndDrawing()
        {
            RectObj rectObj = curRectObj;
            curRectObj = null;
            drawState = DrawStateEnum.None;
            if (rectObj == null)
            {
                return;
            }
            if ((rectObj is Stamp || rectObj is Border) &&
                (rectObj.Width - 2 * RectObj.MARGIN_SIZE < MIN_SIZE || rectObj.Height - 2 * RectObj.MARGIN_SIZE < MIN_SIZE))
            {
                DeleteRectObj(rectObj);
                MessageBox.Show(rectObj is Border ? BORDER_TOO_SMALL : STAMP_TOO_SMALL, Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                rectObj.CanBeSelected = true;
                rectObj.DrawFinished(null);
                OperationNewDone(DrawActionToOperation(DrawAction), new List<RectObj> { rectObj }, false, false);
            }
            DrawAction = DrawActionEnum.daSelect;
        }

        protected void PolylineMouseMove(object sender, MouseEventArgs e)
        {
            if (curRectObj != null)
            {
                curRectObj.UpdateEndPoint(ToGridPoint(e.Location));
            }
        }

        /// <summary>
        /// Resizes the copies made when a handle was dragged (rectObj_OnMouseHandleDragDrop) by the
        /// mouse movement since the last call; e is in drawPanel coordinates.
        /// </summary>
        protected void ResizeRectObjs(object sender, MouseEventArgs e)
        {
            if (resizeList == null)
            {
                return;
            }
            PointF mouse = new PointF(Util.PixelToMM(e.X, DPI, PageScale), Util.PixelToMM(e.Y, DPI, PageScale));
            PointF target = SnapToGrid ? new PointF(ToGridLine(mouse.X), ToGridLine(mouse.Y)) : mouse;
            // GridCorrection holds how far the last target lay from the mouse, so the offset is
            // measured between the targets.
            float lastX = Util.PixelToMM(resizeList.RelativeMousePosition.X, DPI, PageScale) + resizeList.GridCorrection.X;
            float lastY = Util.PixelToMM(resizeList.RelativeMousePosition.Y, DPI, PageScale) + resizeList.GridCorrection.Y;
            resizeList.RelativeMousePosition = e.Location;
            resizeList.GridCorrection = new PointF(target.X - mouse.X, target.Y - mouse.Y);
            foreach (RectObj rectObj in resizeList.RectObjList)
            {
                rectObj.ResizeRectObj(target.X - lastX, target.Y - lastY);
            }
        }

        /// <summary>
        /// The resized copies take the place of the objects they were made from.
        /// </summary>
        protected void EndResize()
        {
            if (resizeList != null)
            {
                List<RectObj> copies = resizeList.RectObjList;
                List<RectObj> originals = RectObjList.Where(r => !r.IsDragDropCopy && copies.Any(c => c.Id == r.Id)).ToList();
                DragDropList ddl = new DragDropList();
                ddl.RectObjList = copies;
                HandleMoveLabels(originals, ddl);
                isMultiSelectOn = true;
                foreach (RectObj copy in copies)
                {
                    copy.DragFinished(new DragEventArgs(null, 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
                    copy.IsSelected = true;
                }
                isMultiSelectOn = false;
                resizeList = null;
                OperationModifyDone(OperationEnum.opResize, copies);
            }
            DrawAction = DrawActionEnum.daSelect;
        }

        #endregion

        #region panel events

        private void Page_MouseDown(object sender, MouseEventArgs e)
        {
            SelectPage();
        }

        private void shadowPanel_MouseDown(object sender, MouseEventArgs e)
        {
            SelectPage();
        }

        /// <summary>
        /// A press beside the drawing area selects the page and may start dragging it.
        /// </summary>
        private void pagePanel_MouseDown(object sender, MouseEventArgs e)
        {
            SelectPage();
            EndEdit();
            DeselectAllExceptFor(null);
            if (e.Button == MouseButtons.Left)
            {
                Size dragSize = SystemInformation.DragSize;
                pageDragBoxFromMouseDown = new Rectangle(new Point(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2), dragSize);
            }
        }

        /// <summary>
        /// Shows the margins as a dotted frame around the drawing area.
        /// </summary>
        private void pagePanel_Paint(object sender, PaintEventArgs e)
        {
            Rectangle r = drawPanel.Bounds;
            r.Inflate(1, 1);
            e.Graphics.DrawRectangle(gridPen, r);
        }

        private void drawPanel_Paint(object sender, PaintEventArgs e)
        {
            if (ShowGrid)
            {
                float gridSize = GridSizeMM;
                for (float x = gridSize; Util.MMToPixel(x, DPI, PageScale) < drawPanel.Width; x += gridSize)
                {
                    int px = Util.MMToPixel(x, DPI, PageScale);
                    e.Graphics.DrawLine(gridPen, px, 0, px, drawPanel.Height);
                }
                for (float y = gridSize; Util.MMToPixel(y, DPI, PageScale) < drawPanel.Height; y += gridSize)
                {
                    int py = Util.MMToPixel(y, DPI, PageScale);
                    e.Graphics.DrawLine(gridPen, 0, py, drawPanel.Width, py);
                }
            }
        }

        private void drawPanel_Resize(object sender, EventArgs e)
        {
            drawPanel.Invalidate();
        }

        /// <summary>
        /// Starts what the draw action asks for: a text, a shape, the next point of a polyline, or
        /// the place of a picture; with select, a press on the empty area deselects all.
        /// </summary>
        private void drawPanel_MouseDown(object sender, MouseEventArgs e)
        {
            SelectPage();
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            EndEdit();
            Point p = ToGridPoint(e.Location);
            switch (DrawAction)
            {
                case DrawActionEnum.daSelect:
                    DeselectAllExceptFor(null);
                    break;
                case DrawActionEnum.daText:
                    DeselectAllExceptFor(null);
                    Text text = new Text(DefaultTextSettings, p.X, p.Y, PageScale, null);
                    text.IsTemplateRectObj = isTemplateEditing;
                    AddRectObj(text);
                    isTextNew = true;
                    DrawAction = DrawActionEnum.daSelect;
                    text.StartEdit();
                    break;
                case DrawActionEnum.daPicture:
                    startDrawPoint = p;
                    break;
                case DrawActionEnum.daStampPolyline:
                    if (drawState == DrawStateEnum.Drawing && curRectObj is StampPolyline)
                    {
                        StampPolyline polyline = curRectObj as StampPolyline;
                        polyline.UpdateEndPoint(p);
                        // A click back on the first point closes and ends the shape.
                        if (polyline.IsClosed)
                        {
                            EndDrawing();
                        }
                        else
                        {
                            polyline.AddPoint(p.X, p.Y);
                        }
                    }
                    else
                    {
                        StartDrawing(p);
                    }
                    break;
                default:
                    if (DrawActions.Contains(DrawAction))
                    {
                        StartDrawing(p);
                    }
                    break;
            }
        }

        private void drawPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (DrawAction == DrawActionEnum.daStampPolyline && drawState == DrawStateEnum.Drawing)
            {
                PolylineMouseMove(sender, e);
            }
            else if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                if (DrawAction == DrawActionEnum.daResize)
                {
                    ScrollCheck();
                    ResizeRectObjs(sender, e);
                }
                else if (drawState == DrawStateEnum.Drawing && curRectObj != null)
                {
                    ScrollCheck();
                    curRectObj.UpdateEndPoint(ToGridPoint(e.Location));
                }
            }
        }

        private void drawPanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (DrawAction == DrawActionEnum.daResize)
                {
                    EndResize();
                }
                else if (drawState == DrawStateEnum.Drawing && DrawAction != DrawActionEnum.daStampPolyline)
                {
                    EndDrawing();
                }
            }
            if (OnPageMouseUp != null)
            {
                OnPageMouseUp(this, e);
            }
        }

        #endregion

        #region rectObj events

        protected MouseEventArgs ToDrawPanel(object sender, MouseEventArgs e)
        {
            Point pt = drawPanel.PointToClient((sender as Control).PointToScreen(e.Location));
            return new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta);
        }

        /// <summary>
        /// A press on an object while a shape is being drawn counts as a press on the drawing area.
        /// </summary>
        protected void rectObj_OnMouseDown(object sender, MouseEventArgs e)
        {
            SelectPage();
            if (DrawAction != DrawActionEnum.daSelect && DrawAction != DrawActionEnum.daResize)
            {
                drawPanel_MouseDown(sender, ToDrawPanel(sender, e));
                // The object pressed holds the mouse: the drawing area takes it, so the new
                // shape follows the mouse and ends on its release there, and the moves don't
                // drag away the new text being edited.
                if ((drawState == DrawStateEnum.Drawing && DrawAction != DrawActionEnum.daStampPolyline) || IsEditing)
                {
                    drawPanel.Capture = true;
                }
            }
        }

        protected void rectObj_OnMouseUp(object sender, MouseEventArgs e)
        {
            drawPanel_MouseUp(sender, ToDrawPanel(sender, e));
        }

        protected void rectObj_OnMouseClick(object sender, MouseEventArgs e)
        {
            if (OnRectObjMouseClick != null)
            {
                OnRectObjMouseClick(sender, e);
            }
        }

        // Drag events an object does not accept itself (a stamp takes an image, a text a text) are
        // those of the drawing area under it.
        protected void rectObj_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Effect != DragDropEffects.Link)
            {
                drawPanel_DragEnter(sender, e);
            }
        }

        protected void rectObj_DragOver(object sender, DragEventArgs e)
        {
            if (e.Effect != DragDropEffects.Link)
            {
                drawPanel_DragOver(sender, e);
            }
        }

        protected void rectObj_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Effect != DragDropEffects.Link)
            {
                // The object's own drop handler has set None when it refused the drop: the page
                // takes it with the effect its DragOver gave (move, or copy with Ctrl).
                drawPanel_DetermineEffect(sender, e);
                drawPanel_DragDrop(sender, e);
            }
        }

        protected void rectObj_DragLeave(object sender, EventArgs e)
        {
            drawPanel_DragLeave(sender, e);
        }

        protected static readonly bool isMono = Type.GetType("Mono.Runtime") != null;

        /// <summary>
        /// The key state of a drag as Windows gives it (1 left button, 8 Ctrl). Mono's X11 drag and
        /// drop gives every drag event 0 and a QueryContinueDrag the modifier keys as Keys flags, so
        /// there it is read from the mouse buttons and keys themselves.
        /// </summary>
        protected static int DragKeyState(int keyState)
        {
            if (!isMono)
            {
                return keyState;
            }
            return ((Control.MouseButtons & MouseButtons.Left) == MouseButtons.Left ? 1 : 0)
                | ((Control.ModifierKeys & Keys.Control) == Keys.Control ? 8 : 0);
        }

        /// <summary>
        /// A stamp or text took what was dropped on it: it is recorded before it changes, and the
        /// page the objects came from removes them (rectObj_OnDragDrop).
        /// </summary>
        protected void rectObj_OnRectObjAccept(object sender, EventArgs e)
        {
            OperationModifyStart(OperationEnum.opRectObjAccept, new List<RectObj> { sender as RectObj });
            rectObjAccepted = true;
        }

        protected void Page_OnTextAccept(object sender, EventArgs e)
        {
            rectObj_OnRectObjAccept(sender, e);
        }

        protected void Page_OnSelectionChanged(object sender, EventArgs e)
        {
            if (OnTextSelectionChanged != null)
            {
                OnTextSelectionChanged(sender, e);
            }
        }

        /// <summary>
        /// A new text is recorded when its first edit ends; the edit of an existing text is
        /// recorded as a change.
        /// </summary>
        protected void Page_OnStartEdit(object sender, KeyEventArgs e)
        {
            Text text = sender as Text;
            SelectPage();
            if (!isTextNew)
            {
                textBeforeEdit = text.CreateCopy(false, RectObjCopyEnum.cpNormal, true) as Text;
                OperationModifyStart(EditOperation(text), new List<RectObj> { text });
            }
            if (OnPageStartEdit != null)
            {
                OnPageStartEdit(sender, e);
            }
        }

        /// <summary>
        /// An edit that leaves the text empty deletes it: a new text is then not recorded, and an
        /// existing one is recorded as deleted.
        /// </summary>
        protected void Page_OnEndEdit(object sender, KeyEventArgs e)
        {
            Text text = sender as Text;
            bool isEmpty = string.IsNullOrEmpty(text.TextString);
            if (isTextNew)
            {
                isTextNew = false;
                if (!isEmpty)
                {
                    OperationNewDone(OperationEnum.opText, new List<RectObj> { text }, false, false);
                }
            }
            else if (isEmpty)
            {
                if (textBeforeEdit != null)
                {
                    OperationDeleteDone(OperationEnum.opDeleteText, new List<RectObj> { textBeforeEdit }, true);
                }
            }
            else
            {
                OperationModifyDone(EditOperation(text), new List<RectObj> { text });
            }
            textBeforeEdit = null;
            if (text is PageNumber && !isEmpty)
            {
                SetPageNumber(text.TextString);
            }
            if (OnPageEndEdit != null)
            {
                OnPageEndEdit(sender, e);
            }
        }

        #endregion
    }
}
