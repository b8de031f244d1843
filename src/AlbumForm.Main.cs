/*
 * Runs one album window. The constructor builds the page view (rulers docked around a scroll
 * panel), the zoom bar, the timers and the helper dialogs, then creates a one-page album or
 * template and shows it through SetAlbum. SetAlbum is the one place in this code where the shown
 * album is swapped: it unhooks and disposes the old pages, hooks the new album's events and drops
 * the cached ribbon values. Opening and saving run through OpenAlbum, SaveAlbum, SaveAsAlbum and
 * SaveTemplate down to SaveToFile, which writes XML to a temporary file first, and
 * ConfirmSaveChanges guards the closing of the window. Snap lines are kept in step both ways with
 * their markers on the rulers, and the print preview takes the place of the scroll panel while it
 * is open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using CanvasElements;
using RibbonLib.Controls;
using SAS.Properties;

namespace SAS
{
    /// <summary>
    /// Ids of the context popups of the ribbon markup, shown by right clicks on the page and its
    /// objects.
    /// </summary>
    public static class ContextPopup
    {
        /// <summary>
        /// Each id is the numeric value of a context map command of the ribbon markup; the names do
        /// not match the maps word for word (the align marker uses the page's map, the data marker
        /// the line's map).
        /// </summary>
        public const uint contextAlignMarker = (uint)RibbonMarkupCommands.cmdContextMapForPage;
        public const uint contextTextMarker = (uint)RibbonMarkupCommands.cmdContextMapForText;
        public const uint contextPictureMarker = (uint)RibbonMarkupCommands.cmdContextMapForImage;
        public const uint contextStampMarker = (uint)RibbonMarkupCommands.cmdContextMapForStamp;
        public const uint contextBorderMarker = (uint)RibbonMarkupCommands.cmdContextMapForBorder;
        public const uint contextDataMarker = (uint)RibbonMarkupCommands.cmdContextMapForLine;
    }

    public partial class AlbumForm : Form
    {
        #region Constants

        protected const int COMBO_BOX_FONT_SIZE = 10;
        // Distance in pixels from the edge of the view within which dragging scrolls the view
        protected const int SCROLL_MARGIN = 20;
        protected const int SCROLL_SIZE = 10;
        /// <summary>
        /// Interval in milliseconds of uiUpdateTimer, set in the constructor: at 200 its Tick
        /// handler runs about five times a second.
        /// </summary>
        protected const int UI_UPDATE_INTERVAL_MS = 200;

        #endregion

        #region Controls

        /// <summary>
        /// The two timers are created into this container in the constructor, so they belong to it
        /// and are disposed with it; it must exist (from InitializeComponent) before they are
        /// created.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        protected RibbonLib.Ribbon ribbon;
        protected StatusStrip statusStrip1;
        protected ToolStripStatusLabel pageToolStripStatusLabel;
        protected ToolStripStatusLabel selectedToolStripStatusLabel;
        protected ToolStripStatusLabel positionToolStripStatusLabel;
        protected ToolStripStatusLabel toolStripStatusLabel1;
        /// <summary>
        /// Zoom bar in percent, added to the status strip in the constructor; its changes go to
        /// scale_Change.
        /// </summary>
        protected ToolStripScaleTrackBar trackBar;
        protected ColorDialog colorDialog1;
        protected OpenFileDialog openImageDialog1;
        protected SaveFileDialog saveAlbumDialog;
        protected OpenFileDialog openAlbumDialog;
        protected PrintDialog printDialog1;
        protected PageSetupDialog pageSetupDialog1;
        protected ImageList imageListShapes;
        protected ScrollPanel scrollPanel;
        protected Ruler rulerHorz;
        protected Ruler rulerVert;
        protected Panel pageIndicator;
        /// <summary>
        /// Null while no print preview is open: created by InitPrintPreview, disposed and set back
        /// to null by ClosePrintPreview, and tested by Form1_KeyDown.
        /// </summary>
        protected PrintPreviewControl printPreviewControl;
        // The select-template view: previews of templates shown instead of the pages
        protected TemplatePreviewControl templatePreviewControl;
        /// <summary>
        /// Started in AlbumForm_Load and stopped in AlbumForm_FormClosing once the close is
        /// confirmed.
        /// </summary>
        protected Timer uiUpdateTimer;
        /// <summary>
        /// Its interval is set by SetBackupTimer, at construction and again whenever the settings
        /// change.
        /// </summary>
        protected Timer backupTimer;
        // Holds the rulers and the scroll panel (or the print preview, or the template previews)
        protected Panel viewPanel;

        #endregion

        #region Dialogs

        protected SymbolForm symbolForm;
        protected FindAndReplaceForm findAndReplaceForm;
        protected PageNumberForm pageNumberForm;

        #endregion

        #region Ribbon

        protected RibbonQuickAccessToolbar ribbonQuickAccessToolbar;
        protected RibbonRecentItems recentItems;
        protected RibbonButton newRibbonButton;
        protected RibbonButton newTemplateRibbonButton;
        protected RibbonButton openRibbonButton;
        protected RibbonButton closeRibbonButton;
        protected RibbonButton saveRibbonButton;
        protected RibbonButton saveAsRibbonButton;
        protected RibbonButton saveAsPdfRibbonButton;
        protected RibbonButton saveTemplateRibbonButton;
        protected RibbonButton printRibbonButton;
        protected RibbonButton pageSetupRibbonButton;
        protected RibbonToggleButton printPreviewRibbonButton;
        protected RibbonButton printPreviewPreviousPageButton;
        protected RibbonButton printPreviewNextPageButton;
        protected RibbonButton printPreviewCloseButton;
        protected RibbonButton exitRibbonButton;
        protected RibbonToggleButton newAlbumWithTemplateRibbonButton;
        protected RibbonButton selectTemplateCloseButton;
        protected RibbonToggleButton selectTemplateRibbonButton;
        protected RibbonToggleButton recentTemplatesRibbonButton;
        protected RibbonButton settingsRibbonButton;
        protected RibbonButton propertiesRibbonButton;
        protected RibbonButton helpRibbonButton;
        protected RibbonButton helpIntroductionRibbonButton;
        protected RibbonButton aboutRibbonButton;
        protected RibbonButton registerRibbonButton;
        protected RibbonButton pasteRibbonButton;
        protected RibbonButton pasteBitmapRibbonButton;
        protected RibbonButton pastePageRibbonButton;
        protected RibbonButton copyRibbonButton;
        protected RibbonButton copyPageRibbonButton;
        protected RibbonButton cutRibbonButton;
        protected RibbonButton cutPageRibbonButton;
        protected RibbonButton deleteRibbonButton;
        protected RibbonButton addPageRibbonButton;
        protected RibbonButton deletePageRibbonButton;
        protected RibbonButton undoRibbonButton;
        protected RibbonButton redoRibbonButton;
        protected RibbonButton findRibbonButton;
        protected RibbonButton replaceRibbonButton;
        protected RibbonButton findNextRibbonButton;
        protected RibbonButton goToPageRibbonButton;
        protected RibbonButton alignLeftRibbonButton;
        protected RibbonButton alignRightRibbonButton;
        protected RibbonButton alignTopRibbonButton;
        protected RibbonButton alignBottomRibbonButton;
        protected RibbonButton alignCenterHorzRibbonButton;
        protected RibbonButton alignCenterVertRibbonButton;
        protected RibbonButton alignWidthRibbonButton;
        protected RibbonButton alignHeightRibbonButton;
        protected RibbonButton distributeHorzRibbonButton;
        protected RibbonButton distributeVertRibbonButton;
        protected RibbonButton centerHorzRibbonButton;
        protected RibbonButton centerVertRibbonButton;
        protected RibbonButton snapLeftRibbonButton;
        protected RibbonButton snapRightRibbonButton;
        protected RibbonButton snapTopRibbonButton;
        protected RibbonButton snapBottomRibbonButton;
        protected RibbonButton snapCenterHorzRibbonButton;
        protected RibbonButton snapCenterVertRibbonButton;
        protected RibbonInRibbonGallery shapesGallery;
        protected RibbonFontControl richFont;
        protected RibbonButton decreaseIndentRibbonButton;
        protected RibbonButton increaseIndentRibbonButton;
        protected RibbonToggleButton textAlignLeftRibbonToggleButton;
        protected RibbonToggleButton textAlignCenterRibbonToggleButton;
        protected RibbonToggleButton textAlignRightRibbonToggleButton;
        protected RibbonButton firstPageRibbonButton;
        protected RibbonButton previousPageRibbonButton;
        protected RibbonButton nextPageRibbonButton;
        protected RibbonButton lastRibbonButton;
        protected RibbonToggleButton showGridRibbonButton;
        protected RibbonToggleButton snapToGridRibbonButton;
        protected RibbonToggleButton showSnapLinesRibbonButton;
        protected RibbonToggleButton showImageToolbarRibbonButton;
        protected RibbonButton addPageNumberTopLeftRibbonButton;
        protected RibbonButton addPageNumberTopCenterRibbonButton;
        protected RibbonButton addPageNumberTopRightRibbonButton;
        protected RibbonButton addPageNumberBottomLeftRibbonButton;
        protected RibbonButton addPageNumberBottomCenterRibbonButton;
        protected RibbonButton addPageNumberBottomRightRibbonButton;
        protected RibbonButton editPageNumberRibbonButton;
        protected RibbonButton removePageNumbersRibbonButton;
        protected RibbonButton renumberPagesRibbonButton;
        protected RibbonButton groupRibbonButton;
        protected RibbonButton ungroupRibbonButton;
        protected RibbonButton addToGroupRibbonButton;
        protected RibbonButton removeFromGroupRibbonButton;
        protected RibbonButton selectGroupRibbonButton;
        protected RibbonButton labelTopRibbonButton;
        protected RibbonButton labelCenterRibbonButton;
        protected RibbonButton labelBottomRibbonButton;
        protected RibbonButton addImageFromFileRibbonButton;
        protected RibbonButton addImageFromClipboardRibbonButton;
        protected RibbonButton removeImageRibbonButton;
        protected RibbonToggleButton showImageRibbonButton;
        protected RibbonButton grayscaleRibbonButton;
        protected RibbonButton changeIntoStampRibbonButton;
        protected RibbonButton saveImageToFileRibbonButton;
        protected RibbonButton copyImageToClipboarRibbonButton;
        protected RibbonToggleButton resizeImageRibbonButton;
        protected RibbonToggleButton styleCenterRibbonButton;
        protected RibbonToggleButton styleClipRibbonButton;
        protected RibbonToggleButton styleStretchRibbonButton;
        protected RibbonToggleButton styleTileRibbonButton;
        protected RibbonButton sendToBackRibbonButton;
        protected RibbonButton bringToFrontRibbonButton;
        protected RibbonButton fitRibbonButton;
        protected RibbonButton editTextRibbonButton;
        protected RibbonButton rotateRightRibbonButton;
        protected RibbonButton rotateLeftRibbonButton;
        protected RibbonButton flipVerticalRibbonButton;
        protected RibbonButton flipHorizontalRibbonButton;
        protected RibbonButton insertSymbolRibbonButton;
        protected RibbonButton insertTitleRibbonButton;
        protected RibbonButton insertSubjectRibbonButton;
        protected RibbonButton insertAuthorRibbonButton;
        protected RibbonButton insertDescriptionRibbonButton;
        protected RibbonButton arrangeAllRibbonButton;
        protected RibbonToggleButton editTemplateRibbonToggleButton;
        protected RibbonButton moveToTemplateRibbonButton;
        protected RibbonButton moveToAlbumRibbonButton;
        protected RibbonSpinner rotateSpinner;
        protected RibbonSpinner leftSpinner;
        protected RibbonSpinner topSpinner;
        protected RibbonSpinner widthSpinner;
        protected RibbonSpinner heightSpinner;
        protected RibbonCheckBox fixedAspectRatioRibbonCheckBox;
        protected RibbonSpinner innerMarginLeftSpinner;
        protected RibbonSpinner innerMarginTopSpinner;
        protected RibbonSpinner innerMarginRightSpinner;
        protected RibbonSpinner innerMarginBottomSpinner;
        protected RibbonSpinner stampDistanceTopSpinner;
        protected RibbonSpinner stampDistanceBottomSpinner;
        protected RibbonToggleButton printOnPrinterRibbonToggleButton;
        protected RibbonButton selectAllRibbonButton;
        protected RibbonToggleButton hideBorderOnOverlapRibbonToggleButton;
        protected RibbonSpinner borderOverlapMarginSpinner;
        protected RibbonToggleButton isMirrorableRibbonToggleButton;
        protected RibbonDropDownColorPicker lineRibbonDropDownColorPicker;
        protected RibbonDropDownColorPicker fillRibbonDropDownColorPicker;
        protected RibbonDropDownGallery lineWidthDropDownGallery;
        protected RibbonDropDownGallery lineStyleDropDownGallery;
        protected RibbonToggleButton labelPositionLeftRibbonButton;
        protected RibbonToggleButton labelPositionCenterHorzRibbonButton;
        protected RibbonToggleButton labelPositionRightRibbonButton;
        protected RibbonToggleButton labelPositionTopRibbonButton;
        protected RibbonToggleButton labelPositionCenterVertRibbonButton;
        protected RibbonToggleButton labelPositionBottomRibbonButton;
        protected RibbonDropDownGallery triangleOrientationDropDownGallery;
        protected RibbonDropDownGallery polygonOrientationDropDownGallery;
        protected RibbonDropDownGallery cornerStyleDropDownGallery;
        protected RibbonSpinner polygonEdgesSpinner;
        protected RibbonSpinner polygonEdgeLengthSpinner;
        protected RibbonSpinner cornerSizeSpinner;
        protected RibbonToggleButton showRulersRibbonToggleButton;
        protected RibbonButton zoom100RibbonButton;
        protected RibbonButton onePageRibbonButton;
        protected RibbonButton twoPagesRibbonButton;
        protected RibbonButton pageWidthRibbonButton;
        protected RibbonButton storePropertiesRibbonButton;
        protected RibbonButton assignPropertiesRibbonButton;
        protected RibbonButton assignSettingsRibbonButton;
        protected RibbonButton layoutWizardRibbonButton;
        protected RibbonButton arrangeWizardRibbonButton;
        protected RibbonButton acquireRibbonButton;
        protected RibbonToggleButton scanAndAnalyseRibbonButton;
        protected RibbonButton scanAndAnalyseCloseRibbonButton;
        protected RibbonToggleButton catalogRibbonToggleButton;

        // Every spinner that shows a length, so a change of unit can reset them all
        protected List<RibbonSpinner> measurementSpinners = new List<RibbonSpinner>();
        // The last value set on each ribbon control, keyed "<CommandID>.<Property>"
        protected Dictionary<string, object> ribbonStates = new Dictionary<string, object>();
        // Values a spinner refused (out of its range), keyed by command id
        protected Dictionary<uint, decimal> spinnerFailures = new Dictionary<uint, decimal>();
        // The draw actions of the shapes gallery, in the order of imageListShapes
        protected List<Page.DrawActionEnum> ribbonDrawActions = new List<Page.DrawActionEnum>() {
            Page.DrawActionEnum.daSelect, Page.DrawActionEnum.daDuplicate, Page.DrawActionEnum.daBorder,
            Page.DrawActionEnum.daLine, Page.DrawActionEnum.daPicture, Page.DrawActionEnum.daText,
            Page.DrawActionEnum.daStampRect, Page.DrawActionEnum.daStampTriangle, Page.DrawActionEnum.daStampDiamond,
            Page.DrawActionEnum.daStampPolygon, Page.DrawActionEnum.daStampOval, Page.DrawActionEnum.daStampPolyline };
        // The pen widths of the line width gallery
        protected List<float> ribbonLineWidths = new List<float>() { 0f, 0.25f, 0.5f, 0.75f, 1f, 1.5f, 2f, 2.5f, 3f, 4f, 5f, 6f };
        /// <summary>
        /// Every value of PolygonOrientationEnum, in the order Enum.GetValues returns them (by
        /// underlying value), so a position in the list stands for one orientation.
        /// </summary>
        protected List<PolygonOrientationEnum> ribbonPolygonOrientations = new List<PolygonOrientationEnum>((PolygonOrientationEnum[])Enum.GetValues(typeof(PolygonOrientationEnum)));
        // Small image that marks the chosen item of a group of toggle buttons
        protected static Bitmap SelectedItemBmp = CreateSelectedItemBmp();

        #endregion

        #region State

        /// <summary>
        /// The album shown in the window; in this code it is assigned only by SetAlbum, which also
        /// moves the event handlers from the old album to the new one.
        /// </summary>
        protected Album album;
        protected ProgramSettings programSettings;
        /// <summary>
        /// Zoom factor, 1.0 for 100 %; set through PageScale so that the album and both rulers
        /// follow, and handed to every new album in SetAlbum.
        /// </summary>
        protected float pageScale = 1.0f;
        protected float savedPageScale = 1.0f;
        protected int printPageIndex;
        protected int nrOfSearchStringOccurencesFound;
        protected int? pageIndexOfAddedPageForDragDrop;
        protected string oldPageNumber;
        protected bool marginMoveStarted;
        protected bool preventSnapLineMarkerAdd;
        /// <summary>
        /// Set true only while CheckSelectNextPage selects the next page and reset right after, so
        /// it marks a selection made by scrolling rather than by a command.
        /// </summary>
        protected bool preventForceScrollControleIntoView;
        protected Page pageUnderMousePosition;
        // The name of a new album or template until it is saved, e.g. "Album 2"
        protected string newAlbumName;
        /// <summary>
        /// Screen resolution cached by DPI; null until it is first read.
        /// </summary>
        protected float? dpi;

        #endregion

        #region Constructor

        /// <summary>
        /// A new plain album with no template.
        /// </summary>
        public AlbumForm()
            : this(typeof(Album), null)
        {
        }

        /// <summary>
        /// A window with a new album (or template, by albumType) of one page, based on the template
        /// file when one is given.
        /// </summary>
        public AlbumForm(Type albumType, string templateFileName)
        {
            // Must run first: statusStrip1 and components, used below, are still null before it.
            InitializeComponent();
            // The settings are one for the program: a new window shares those of the open windows
            programSettings = SASAApplicationContext.Instance.Forms.Select(f => f.ProgramSettings).FirstOrDefault() ?? GetProgramSettings(true);
            // Set before any album is created further down, so the new album works in the unit of
            // the settings.
            Album.MeasurementUnit = programSettings.MeasurementUnit;

            // The page view: rulers along the top and left, the pages in the scroll panel
            viewPanel = new Panel();
            viewPanel.Dock = DockStyle.Fill;
            scrollPanel = new ScrollPanel();
            scrollPanel.Dock = DockStyle.Fill;
            scrollPanel.AutoScroll = true;
            scrollPanel.BackColor = Color.DimGray;
            // The wheel and scroll events let the window react to scrolling, such as taking the
            // next page as current through CheckSelectNextPage.
            scrollPanel.MouseWheel += new MouseEventHandler(scrollPanel_MouseWheel);
            scrollPanel.Scroll += new ScrollEventHandler(scrollPanel_Scroll);
            // The scroll panel's own Resize goes to the same handler as the form's, so the pages
            // are laid out again whenever the panel changes size, also when the rulers beside it
            // are shown or hidden and the form keeps its size.
            scrollPanel.Resize += new EventHandler(AlbumForm_Resize);
            rulerHorz = new Ruler(Orientation.Horizontal);
            rulerVert = new Ruler(Orientation.Vertical);
            // Both rulers report snap line changes to the same handlers, which tell the two apart
            // by the orientation in the event args.
            foreach (Ruler ruler in new Ruler[] { rulerHorz, rulerVert })
            {
                ruler.MeasurementUnit = programSettings.MeasurementUnit;
                ruler.OnSnapLineAdd += new EventHandler<SnapLineEventArgs>(ruler_OnSnapLineAdd);
                ruler.OnSnapLineMarkerMoving += new EventHandler<SnapLineEventArgs>(ruler_OnSnapLineMarkerMoving);
                ruler.OnSnapLineMarkerDispose += new EventHandler<SnapLineEventArgs>(ruler_OnSnapLineMarkerDispose);
                ruler.OnSnapLineMarkerPropertiesClick += new EventHandler<SnapLineEventArgs>(ruler_OnSnapLineMarkerPropertiesClick);
            }
            // Each ruler has its own margin handlers, because a horizontal ruler moves left and
            // right margins and a vertical one top and bottom.
            rulerHorz.OnMarginLeftMoving += new EventHandler<SplitterEventArgs>(rulerHorz_OnMarginLeftMoving);
            rulerHorz.OnMarginRightMoving += new EventHandler<SplitterEventArgs>(rulerHorz_OnMarginRightMoving);
            rulerHorz.OnMargin1Moved += new EventHandler<SplitterEventArgs>(rulerHorz_OnMargin1Moved);
            rulerHorz.OnMargin2Moved += new EventHandler<SplitterEventArgs>(rulerHorz_OnMargin2Moved);
            rulerVert.OnMarginLeftMoving += new EventHandler<SplitterEventArgs>(rulerVert_OnMarginLeftMoving);
            rulerVert.OnMarginRightMoving += new EventHandler<SplitterEventArgs>(rulerVert_OnMarginRightMoving);
            rulerVert.OnMargin1Moved += new EventHandler<SplitterEventArgs>(rulerVert_OnMargin1Moved);
            rulerVert.OnMargin2Moved += new EventHandler<SplitterEventArgs>(rulerVert_OnMargin2Moved);
            // Docked in reverse order: the vertical ruler takes the whole left side, the
            // horizontal one the top beside it, the scroll panel the rest.
            viewPanel.Controls.Add(rulerHorz);
            viewPanel.Controls.Add(rulerVert);
            viewPanel.Controls.Add(scrollPanel);
            // Moving the fill-docked scroll panel to the front of the z-order makes it the last
            // one docked, so it gets only the space the two rulers leave.
            scrollPanel.BringToFront();
            Controls.Add(viewPanel);
            // Likewise the fill-docked view is docked after the form's other docked controls, such
            // as the status strip.
            viewPanel.BringToFront();
            pageIndicator = CreatePageIndicator();

            // Zoom bar in the status bar
            trackBar = new ToolStripScaleTrackBar();
            // Zoom from 10 % to 400 %, starting at 100 %, which matches the starting pageScale of
            // 1.0.
            trackBar.Minimum = 10;
            trackBar.Maximum = 400;
            trackBar.SmallChange = 10;
            trackBar.LargeChange = 50;
            trackBar.Value = 100;
            trackBar.OnValueChanged += new EventHandler<EventArgs>(scale_Change);
            statusStrip1.Items.Add(trackBar);

            // Timers
            uiUpdateTimer = new Timer(components);
            uiUpdateTimer.Interval = UI_UPDATE_INTERVAL_MS;
            uiUpdateTimer.Tick += new EventHandler(uiUpdateTimer_Tick);
            backupTimer = new Timer(components);
            backupTimer.Tick += new EventHandler(backupTimer_Tick);
            // The backup interval comes from the settings; ApplyProgramSettings calls this again
            // when they change.
            SetBackupTimer();

            // Dialogs
            symbolForm = new SymbolForm();
            InitSymbolForm();
            findAndReplaceForm = new FindAndReplaceForm();
            // Owned by this window, so the find dialog stays above it.
            findAndReplaceForm.Owner = this;
            findAndReplaceForm.OnFindNext += new EventHandler<FindEventArgs>(frm_OnFindNext);
            findAndReplaceForm.OnGoToPage += new EventHandler<GoToPageEventArgs>(frm_OnGoToPage);
            findAndReplaceForm.VisibleChanged += new EventHandler(findAndReplaceForm_VisibleChanged);
            pageNumberForm = new PageNumberForm();
            pageNumberForm.VisibleChanged += new EventHandler(pageNumberForm_VisibleChanged);
            pageSetupDialog2 = new SASPageSetupDialog();

            // Creates the ribbon controls, so it must come before registerRibbonButton is used
            // below and before SetAlbum, which ends in InitRibbonState.
            InitRibbon();
            // Registering is offered while the program is not registered
            registerRibbonButton.Enabled = !IsRegistered;
            InitPanes();

            // Ask the application context for a name such as "Album 2", kept until the album is
            // saved.
            newAlbumName = SASAApplicationContext.NewAlbumName(albumType);
            // Only typeof(Template) gives a template; any other type gives a plain album, both at
            // the window's current zoom.
            Album newAlbum = albumType == typeof(Template) ? new Template(pageScale) : new Album(pageScale);
            SetAlbum(newAlbum);
            // The page is added after SetAlbum has hooked the album's events, so the window is
            // already listening when it arrives.
            album.AddPage(true, false);
            if (!string.IsNullOrEmpty(templateFileName))
            {
                // A stored template name may hold the template folder placeholder, expanded here
                // before loading; the recent list gets the name as it was given.
                LoadTemplate(ExpandTemplateFileName(templateFileName), false);
                SASAApplicationContext.AddRecentFile(templateFileName);
                // A new album based on a template has nothing to save yet
                album.History.HasChanges = false;
            }

            LoadQuickAccessToolbar();
            RefreshRecentList();
            // The application context raises this when any window changes the recent list; it is
            // unhooked again in AlbumForm_FormClosing.
            SASAApplicationContext.RecentListChanged += new EventHandler(SASAApplicationContext_RecentListChanged);
            UpdateTitle();
        }

        #endregion

        #region Properties

        public Album Album
        {
            get { return album; }
        }

        /// <summary>
        /// Null while there is no album.
        /// </summary>
        public Page CurrentPage
        {
            get { return album == null ? null : album.CurrentPage; }
        }

        public ProgramSettings ProgramSettings
        {
            get { return programSettings; }
        }

        public float DPI
        {
            get
            {
                // Read once from a Graphics of the form and kept in dpi, so later reads create no
                // Graphics.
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

        /// <summary>
        /// The zoom of the pages and the rulers.
        /// </summary>
        public float PageScale
        {
            get { return pageScale; }
            set
            {
                pageScale = value;
                // Without an album only the field and the rulers change; SetAlbum hands pageScale
                // to the next album.
                if (album != null)
                {
                    album.PageScale = value;
                }
                rulerHorz.PageScale = value;
                rulerVert.PageScale = value;
            }
        }

        /// <summary>
        /// True only when the licence kept by the registration passes the check.
        /// </summary>
        public bool IsRegistered
        {
            get
            {
                // Read anew on each call; fewer than three parts count as not registered without
                // any check.
                string[] licenseInfo = RegistrationForm.ReadLicenseInfo();
                return licenseInfo.Length >= 3 && Util.CheckLicenseKey(licenseInfo[0], licenseInfo[1], licenseInfo[2]);
            }
        }

        /// <summary>
        /// The album's title, else its file name, else the name it got as a new album.
        /// </summary>
        public string AlbumTitle
        {
            get
            {
                // Example: an album titled "Holiday" gives "Holiday"; one without a title saved as
                // a file named Trip gives "Trip"; a new album never saved gives newAlbumName.
                if (album != null && !string.IsNullOrEmpty(album.Title))
                {
                    return album.Title;
                }
                if (album != null && !string.IsNullOrEmpty(album.Filename))
                {
                    return Path.GetFileNameWithoutExtension(album.Filename);
                }
                return newAlbumName;
            }
        }

        /// <summary>
        /// A new window whose album was neither saved, opened from a file nor changed: a file
        /// opened from outside goes into it rather than into a new window.
        /// </summary>
        public bool IsNewAndUnchanged
        {
            // An album with a template counts as in use even when unchanged, since a template was
            // picked for it.
            get { return album != null && string.IsNullOrEmpty(album.Filename) && !album.History.HasChanges && album.Template == null; }
        }

        protected string backupFilename
        {
            get
            {
                // The file name without folder and extension, or the new-album name, plus the
                // backup extension of the album's kind, inside the backup folder of the settings.
                string name = album != null && !string.IsNullOrEmpty(album.Filename) ? Path.GetFileNameWithoutExtension(album.Filename) : newAlbumName;
                string extension = album is Template ? Constants.TEMPLATE_BACKUP_FILE_EXTENSION : Constants.ALBUM_BACKUP_FILE_EXTENSION;
                return Path.Combine(ProgramSettings.BackupPath, name + extension);
            }
        }

        /// <summary>
        /// Shows the page drop indicator (a line as high as the page) at the position.
        /// </summary>
        protected Point PageIndicatorPosition
        {
            set
            {
                pageIndicator.Location = value;
                // Without a current page the indicator keeps the height it had.
                pageIndicator.Height = CurrentPage != null ? CurrentPage.HeightInPixels : pageIndicator.Height;
                pageIndicator.Visible = true;
                // Brought to the front so it is drawn over the pages it marks.
                pageIndicator.BringToFront();
            }
        }

        #endregion

        #region Album

        /// <summary>
        /// Shows the album in the window: its pages in the scroll panel, listening to them.
        /// </summary>
        protected void SetAlbum(Album newAlbum)
        {
            if (album != null)
            {
                // The old album is unhooked and its pages taken out of the panel and disposed, so
                // they neither keep raising events into this window nor stay on screen.
                album.OnPageAdded -= new EventHandler<EventArgs>(album_OnPageAdded);
                album.OnPageDeleted -= new EventHandler<Page.PageEventArgs>(album_OnPageDeleted);
                album.OnAlbumSettingsChanged -= new EventHandler<EventArgs>(album_OnAlbumSettingsChanged);
                // ToList walks a copy, so the loop does not depend on PageList staying the same
                // while its pages are removed and disposed.
                foreach (Page page in album.PageList.ToList())
                {
                    scrollPanel.Controls.Remove(page);
                    page.Dispose();
                }
                if (album.Template != null)
                {
                    // The pages of the old album's template are disposed too, as the template
                    // leaves with the album.
                    album.Template.PageList.ForEach(p => p.Dispose());
                }
            }
            // The cached values belong to the old album; clearing them lets InitRibbonState at the
            // end set every control for the new one instead of taking equal values as already
            // shown.
            ribbonStates.Clear();
            album = newAlbum;
            // The new album takes the window's zoom, whatever zoom it had before.
            album.PageScale = pageScale;
            album.OnPageAdded += new EventHandler<EventArgs>(album_OnPageAdded);
            album.OnPageDeleted += new EventHandler<Page.PageEventArgs>(album_OnPageDeleted);
            album.OnAlbumSettingsChanged += new EventHandler<EventArgs>(album_OnAlbumSettingsChanged);
            foreach (Page page in album.PageList)
            {
                InitPageProperties(page);
            }
            // Called directly, so the window applies the new album's settings once now, just as on
            // a change of them.
            album_OnAlbumSettingsChanged(album, EventArgs.Empty);
            if (album.PageList.Count > 0)
            {
                // Selecting the first page makes it the current one; an album with no pages is
                // left without one here.
                album.PageList[0].IsSelected = true;
            }
            UpdateTitle();
            InitRibbonState();
        }

        protected void UpdateTitle()
        {
            // For example "Holiday - " followed by the program name.
            Text = string.Format("{0} - {1}", AlbumTitle, Constants.APPLICATION_NAME);
        }

        /// <summary>
        /// The template path holds the place of the template folder, so that albums keep their
        /// template when the folder moves.
        /// </summary>
        public string ExpandTemplateFileName(string fileName)
        {
            // Null or empty is returned as it is.
            if (string.IsNullOrEmpty(fileName))
            {
                return fileName;
            }
            // Every occurrence of the placeholder is replaced by the template folder of the
            // settings, not only a leading one.
            return fileName.Replace(Constants.TEMPLATE_DIR, ProgramSettings.TemplatePath);
        }

        #endregion

        #region Open / save

        /// <summary>
        /// Asks for an album or template file and opens it (in this window when it holds a new,
        /// unchanged album, else in a new one).
        /// </summary>
        public void OpenAlbum()
        {
            openAlbumDialog.Title = Resources.AlbumForm_OpenAlbumOrTemplateFileTitle;
            openAlbumDialog.Filter = Resources.AlbumForm_AlbumOrTemplateOpenFileFilter;
            openAlbumDialog.InitialDirectory = ProgramSettings.AlbumPath;
            // Cleared so the dialog does not propose the last file chosen.
            openAlbumDialog.FileName = string.Empty;
            if (openAlbumDialog.ShowDialog() == DialogResult.OK)
            {
                // The folder is remembered as that of its kind, as saving does: a template opened
                // made the templates' folder the album folder
                if (IsTemplateFile(openAlbumDialog.FileName))
                {
                    ProgramSettings.TemplatePath = Path.GetDirectoryName(openAlbumDialog.FileName);
                }
                else
                {
                    ProgramSettings.AlbumPath = Path.GetDirectoryName(openAlbumDialog.FileName);
                }
                // Only an untouched new window is reused; otherwise the application context opens
                // the file in a new window.
                if (IsNewAndUnchanged)
                {
                    OpenAlbum(openAlbumDialog.FileName);
                }
                else
                {
                    SASAApplicationContext.Instance.OpenForm(new OpenFormEventArgs(openAlbumDialog.FileName, null));
                }
            }
        }

        /// <summary>
        /// Opens the album or template file (.albx/.tplx, the old .alb/.tpl, backups) in this window.
        /// </summary>
        public bool OpenAlbum(string fileName)
        {
            // The extension picks the reader: the XML, old and backup template extensions load a
            // Template, anything else an Album; the comparison is in lower case.
            string extension = Path.GetExtension(fileName).ToLower();
            bool isTemplate = extension == Constants.TEMPLATE_XML_FILE_EXTENSION || extension == Constants.TEMPLATE_FILE_EXTENSION || extension == Constants.TEMPLATE_BACKUP_FILE_EXTENSION;
            Album opened = null;
            Cursor = Cursors.WaitCursor;
            try
            {
                // A missing file gives null without an exception, and a read error is logged and
                // also leaves null, so both end in the same message below.
                opened = File.Exists(fileName) ? (isTemplate ? Template.FromFile(fileName, false) : Album.FromFile(fileName, false)) : null;
            }
            catch (Exception exc)
            {
                Util.WriteToLog(exc);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            // A template may be read without pages, but an album without any counts as unreadable.
            if (opened == null || (opened.PageList.Count == 0 && !(opened is Template)))
            {
                MessageBox.Show(string.Format(Resources.AlbumForm_MsgReadFile, fileName), Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (opened.PageList.Count == 0)
            {
                // An empty template gets one page, so the window has a page to show.
                opened.AddPage(true, false);
            }
            // The album just read counts as unchanged, so closing it at once asks nothing.
            opened.History.HasChanges = false;
            // Opening leaves the select-template view, so the pages of the new album are shown.
            CloseSelectTemplate();
            SetAlbum(opened);
            // The name is put on the recent list as given, backups included.
            SASAApplicationContext.AddRecentFile(fileName);
            return true;
        }

        /// <summary>
        /// Saves the album under its name; a new album, an old-format file or a backup asks for one.
        /// </summary>
        public bool SaveAlbum()
        {
            string extension = Path.GetExtension(album.Filename ?? string.Empty).ToLower();
            // Only the two XML extensions are saved in place; a new album, an old-format file or a
            // backup goes through the Save As dialog, so such a file is never overwritten by this
            // path.
            if (string.IsNullOrEmpty(album.Filename) ||
                (extension != Constants.ALBUM_XML_FILE_EXTENSION && extension != Constants.TEMPLATE_XML_FILE_EXTENSION))
            {
                return SaveAsAlbum();
            }
            return SaveToFile(album, album.Filename, false);
        }

        public bool SaveAsAlbum()
        {
            bool isTemplate = album is Template;
            saveAlbumDialog.Title = isTemplate ? Resources.AlbumForm_SaveTemplateFileTitle : Resources.AlbumForm_SaveAlbumFileTitle;
            saveAlbumDialog.Filter = isTemplate ? Resources.AlbumForm_TemplateSaveFileFilter : Resources.AlbumForm_AlbumSaveFileFilter;
            saveAlbumDialog.DefaultExt = isTemplate ? Constants.TEMPLATE_XML_FILE_EXTENSION : Constants.ALBUM_XML_FILE_EXTENSION;
            saveAlbumDialog.InitialDirectory = isTemplate ? ProgramSettings.TemplatePath : ProgramSettings.AlbumPath;
            // The dialog proposes the title, or the file name, or the new-album name, as
            // AlbumTitle gives it.
            saveAlbumDialog.FileName = AlbumTitle;
            if (saveAlbumDialog.ShowDialog() == DialogResult.OK)
            {
                // The chosen folder is remembered as the folder of the kind being saved.
                if (isTemplate)
                {
                    ProgramSettings.TemplatePath = Path.GetDirectoryName(saveAlbumDialog.FileName);
                }
                else
                {
                    ProgramSettings.AlbumPath = Path.GetDirectoryName(saveAlbumDialog.FileName);
                }
                return SaveToFile(album, saveAlbumDialog.FileName, false);
            }
            return false;
        }

        /// <summary>
        /// Saves the album's template (changed in template editing) under its name, asking for one
        /// when it is of the old format.
        /// </summary>
        public bool SaveTemplate()
        {
            Template template = album.Template;
            // Without a template there is nothing to save; the result is false, the same as a
            // cancelled dialog.
            if (template == null)
            {
                return false;
            }
            // The stored name may hold the template folder placeholder.
            string fileName = ExpandTemplateFileName(template.Filename);
            // An unnamed or old-format template gets a name through the dialog, proposed from the
            // old name without folder and extension.
            if (string.IsNullOrEmpty(fileName) || Path.GetExtension(fileName).ToLower() != Constants.TEMPLATE_XML_FILE_EXTENSION)
            {
                saveAlbumDialog.Title = Resources.AlbumForm_SaveTemplateFileTitle;
                saveAlbumDialog.Filter = Resources.AlbumForm_TemplateSaveFileFilter;
                saveAlbumDialog.DefaultExt = Constants.TEMPLATE_XML_FILE_EXTENSION;
                saveAlbumDialog.InitialDirectory = ProgramSettings.TemplatePath;
                saveAlbumDialog.FileName = Path.GetFileNameWithoutExtension(fileName ?? string.Empty);
                if (saveAlbumDialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                fileName = saveAlbumDialog.FileName;
            }
            if (SaveToFile(template, fileName, false))
            {
                // The album refers to the template by its (new) name
                album.History.HasChanges = album.History.HasChanges || template.Filename != fileName;
                template.Filename = fileName;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the album (or template) as XML. A backup leaves the album's name and its changes
        /// as they are; a real save names the album after the file and takes its changes as saved.
        /// </summary>
        public bool SaveToFile(Album albumToSave, string fileName, bool isBackup)
        {
            try
            {
                // GetFullPath resolves a bare file name against the current folder, so
                // GetDirectoryName gets a real folder; CreateDirectory creates it when missing and
                // leaves an existing one alone.
                string directory = Path.GetDirectoryName(Path.GetFullPath(fileName));
                Directory.CreateDirectory(directory);
                string oldFilename = albumToSave.Filename;
                // Set before writing and put back in the inner catch if the write fails; a backup
                // keeps the album's own name.
                if (!isBackup)
                {
                    albumToSave.Filename = fileName;
                }
                try
                {
                    // Written next to the file first, so a failed save leaves the file as it was
                    string tempFileName = fileName + ".tmp";
                    using (Stream stream = File.Create(tempFileName))
                    {
                        // Serializes the runtime type, so a Template is written with its own
                        // members and not as a plain Album.
                        new XmlSerializer(albumToSave.GetType()).Serialize(stream, albumToSave);
                    }
                    // File.Move throws when the target exists, so the old file is deleted first;
                    // between the two steps only the .tmp file holds the data.
                    if (File.Exists(fileName))
                    {
                        File.Delete(fileName);
                    }
                    File.Move(tempFileName, fileName);
                }
                catch
                {
                    // Restores the album's old name after a failed real save, then rethrows to the
                    // outer catch, which logs and reports it.
                    albumToSave.Filename = oldFilename;
                    throw;
                }
                if (!isBackup)
                {
                    // Only a real save marks the changes as saved; a backup leaves HasChanges as
                    // it was.
                    albumToSave.History.HasChanges = false;
                    if (albumToSave == album)
                    {
                        // The changes are saved: the backup is not needed any more
                        string oldBackup = backupFilename;
                        // The backup is not deleted when it is the very file just written.
                        if (File.Exists(oldBackup) && oldBackup != fileName)
                        {
                            File.Delete(oldBackup);
                        }
                        UpdateTitle();
                    }
                    // The recent list gets real saves only, not backups.
                    SASAApplicationContext.AddRecentFile(fileName);
                }
                return true;
            }
            catch (Exception exc)
            {
                Util.WriteToLog(exc);
                // A failed backup is only logged, never shown in a message box, so a timed backup
                // does not interrupt the user.
                if (!isBackup)
                {
                    MessageBox.Show(string.Format(Resources.AlbumForm_MsgSaveFile, fileName), Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }
        }

        /// <summary>
        /// Asks whether the changes of the album and of its template are to be saved; false when
        /// the user cancels or a save fails.
        /// </summary>
        protected bool ConfirmSaveChanges()
        {
            if (CurrentPage != null)
            {
                CurrentPage.EndEdit();
            }
            // Yes saves, No goes on without saving, Cancel stops; a save that fails or is
            // cancelled also stops, so the window stays open.
            if (album.History.HasChanges)
            {
                switch (MessageBox.Show(string.Format(Resources.AlbumForm_MsgSaveChanges, AlbumTitle), Constants.APPLICATION_NAME, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        if (!SaveAlbum())
                        {
                            return false;
                        }
                        break;
                    case DialogResult.Cancel:
                        return false;
                }
            }
            // The template is asked about on its own, after the album, and named by its file name
            // without extension.
            if (album.Template != null && album.Template.History.HasChanges)
            {
                switch (MessageBox.Show(string.Format(Resources.AlbumForm_MsgSaveTemplateChanges, Path.GetFileNameWithoutExtension(album.Template.Filename)), Constants.APPLICATION_NAME, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                {
                    case DialogResult.Yes:
                        if (!SaveTemplate())
                        {
                            return false;
                        }
                        break;
                    case DialogResult.Cancel:
                        return false;
                }
            }
            return true;
        }

        public void CloseForm()
        {
            Close();
        }

        /// <summary>
        /// Opens a new window with a new album or template (based on the template file when given).
        /// </summary>
        protected void _NewForm(Type albumType, string templateFileName)
        {
            SASAApplicationContext.Instance.NewForm(this, new NewFormEventArgs(albumType, templateFileName));
        }

        #endregion

        #region Program settings

        /// <summary>
        /// The settings saved at programSettingsFullPath. Before the first setup there are none:
        /// null, or with orDefault the defaults.
        /// </summary>
        public static ProgramSettings GetProgramSettings(bool orDefault)
        {
            try
            {
                // A missing file and an unreadable one end alike: null, or new defaults with
                // orDefault; read errors are only logged.
                if (File.Exists(programSettingsFullPath))
                {
                    using (Stream stream = File.OpenRead(programSettingsFullPath))
                    {
                        return new XmlSerializer(typeof(ProgramSettings)).Deserialize(stream) as ProgramSettings;
                    }
                }
            }
            catch (Exception exc)
            {
                Util.WriteToLog(exc);
            }
            return orDefault ? new ProgramSettings() : null;
        }

        public static void SetProgramSettings(ProgramSettings settings)
        {
            try
            {
                // The settings folder is created when missing; the file is written over, and a
                // failure is only logged.
                Directory.CreateDirectory(Path.GetDirectoryName(programSettingsFullPath));
                using (Stream stream = File.Create(programSettingsFullPath))
                {
                    new XmlSerializer(typeof(ProgramSettings)).Serialize(stream, settings);
                }
            }
            catch (Exception exc)
            {
                Util.WriteToLog(exc);
            }
        }

        /// <summary>
        /// Puts changed settings into effect in the window: the unit of the rulers and spinners and
        /// the backup interval.
        /// </summary>
        protected void ApplyProgramSettings(ProgramSettings settings)
        {
            // The new settings replace the window's own reference to them.
            programSettings = settings;
            Album.MeasurementUnit = settings.MeasurementUnit;
            rulerHorz.MeasurementUnit = settings.MeasurementUnit;
            rulerVert.MeasurementUnit = settings.MeasurementUnit;
            foreach (RibbonSpinner spinner in measurementSpinners)
            {
                // The smallest length a spinner accepts: 0.1 in centimetres, 0.01 in the other
                // unit.
                spinner.MinValue = settings.MeasurementUnit == MeasurementUnitEnum.CM ? 0.1M : 0.01M;
                SetMeasurementSettingsForRibbonSpinner(spinner);
            }
            // The edge length steps by 0.1 with a minimum of 0.5 in centimetres, and by 0.05 with
            // a minimum of 0.2 otherwise.
            polygonEdgeLengthSpinner.Increment = (decimal)(settings.MeasurementUnit == MeasurementUnitEnum.CM ? 1.0 / 10.0 : 1.0 / 20.0);
            polygonEdgeLengthSpinner.MinValue = (decimal)(settings.MeasurementUnit == MeasurementUnitEnum.CM ? 0.5 : 0.2);
            // The spinners show their values anew in the new unit
            ribbonStates.Clear();
            // Refused values were kept in the old unit and are dropped with the cached values.
            spinnerFailures.Clear();
            // The backup interval may have changed with the settings.
            SetBackupTimer();
            InitRibbonState();
        }

        #endregion

        #region Print preview

        /// <summary>
        /// Shows the album's pages as they will print, instead of the page view.
        /// </summary>
        public void InitPrintPreview()
        {
            // Created on the first call and reused until ClosePrintPreview disposes it.
            if (printPreviewControl == null)
            {
                printPreviewControl = new PrintPreviewControl();
                // Over the whole view, rulers too: they stay shown beneath it, since the rulers'
                // toggle button is set from their visibility whenever the ribbon is refreshed
                printPreviewControl.Bounds = viewPanel.ClientRectangle;
                // Anchored on all sides, so it keeps covering the view as the window resizes.
                printPreviewControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                printPreviewControl.UseAntiAlias = true;
                viewPanel.Controls.Add(printPreviewControl);
                printPreviewControl.BringToFront();
            }
            CurrentPage.EndEdit();
            // The preview covers all pages, whatever range the print dialog was last given.
            printDialog1.PrinterSettings.PrintRange = System.Drawing.Printing.PrintRange.AllPages;
            // The preview starts at the current page; Max turns an index of -1 into page 0.
            int startPage = Math.Max(0, album.PageList.IndexOf(CurrentPage));
            printPreviewControl.Document = CreatePrintDocument();
            printPreviewControl.StartPage = startPage;
            // The scroll panel is hidden while the preview is open and shown again by
            // ClosePrintPreview.
            scrollPanel.Visible = false;
            printPreviewControl.Visible = true;
            // Keeps the toggle button in step when the preview is opened from elsewhere.
            printPreviewRibbonButton.BooleanValue = true;
            PrintPreviewUpdatePages();
        }

        /// <summary>
        /// Shows the preview in the zoom of the zoom bar, and the page it starts at.
        /// </summary>
        public void PrintPreviewUpdatePages()
        {
            if (printPreviewControl == null)
            {
                return;
            }
            // The zoom bar's factor is used as the preview zoom, 1.0 being 100 %.
            printPreviewControl.Zoom = PageScale;
            UpdatePageStatusLabel(CurrentPage);
            UpdateObjectsStatusLabel();
            UpdatePositionStatusLabel(0, 0);
            // Example: with three pages and the preview starting at index 2, previous is enabled
            // and next disabled, since 2 is not below 3 - 1.
            printPreviewPreviousPageButton.Enabled = printPreviewControl.StartPage > 0;
            printPreviewNextPageButton.Enabled = printPreviewControl.StartPage < album.PageList.Count - 1;
        }

        protected void ClosePrintPreview()
        {
            if (printPreviewControl != null)
            {
                // The control is removed and disposed, so the next InitPrintPreview builds a fresh
                // one; the null also tells Form1_KeyDown that no preview is open.
                viewPanel.Controls.Remove(printPreviewControl);
                printPreviewControl.Dispose();
                printPreviewControl = null;
            }
            scrollPanel.Visible = true;
            printPreviewRibbonButton.BooleanValue = false;
            // The page buttons are enabled again for the page view, where they are not limited by
            // the preview's start page.
            printPreviewPreviousPageButton.Enabled = true;
            printPreviewNextPageButton.Enabled = true;
            UpdatePageStatusLabel(CurrentPage);
            UpdateObjectsStatusLabel();
            InitRibbonState();
        }

        #endregion

        #region Pages and snap lines

        /// <summary>
        /// Scrolled down: once the next page's top comes above the middle of the view, it becomes
        /// the current page.
        /// </summary>
        protected void CheckSelectNextPage()
        {
            // The page after the current one; at the end of the album it may be null or the
            // current page itself, and both cases do nothing.
            Page next = album.GetNextPage(1);
            if (CurrentPage == null || next == null || next == CurrentPage)
            {
                return;
            }
            // A child's Top is relative to the visible area of the auto-scrolling panel, so it
            // shrinks as the view scrolls down; e.g. a view 800 high with a 17-pixel scroll bar
            // gives 783, and the next page becomes current once its top is above 391.
            int panelHeight = scrollPanel.ClientSize.Height - SystemInformation.HorizontalScrollBarHeight;
            if (next.Top < panelHeight / 2)
            {
                preventForceScrollControleIntoView = true;
                next.IsSelected = true;
                preventForceScrollControleIntoView = false;
            }
        }

        /// <summary>
        /// Lets the window follow a snap line of a page: its marker on the ruler, its context popup
        /// and its properties.
        /// </summary>
        protected void AddSnapLineEventHandlers(SnapLine sl)
        {
            // The snap line gets the window's ribbon.
            sl._ribbon = ribbon;
            sl.OnMoving += new EventHandler<SnapLineEventArgs>(snapLine_OnMoving);
            sl.OnMoved += new EventHandler<SnapLineEventArgs>(snapLine_OnMoved);
            sl.OnDispose += new EventHandler<SnapLineEventArgs>(snapLine_OnDispose);
            sl.OnPropertiesClick += new EventHandler(snapLine_OnPropertiesClick);
        }

        protected Ruler RulerOfSnapLine(Orientation snapLineOrientation)
        {
            // A horizontal snap line has its position on the vertical axis, so its marker is on
            // the vertical ruler, and the other way round.
            return snapLineOrientation == Orientation.Horizontal ? rulerVert : rulerHorz;
        }

        protected bool IsOnCurrentPage(SnapLine sl)
        {
            // The rulers show the current page's snap lines only, so lines of other pages leave
            // them untouched.
            return CurrentPage != null && sl.Parent == CurrentPage;
        }

        protected void snapLine_OnMoving(object sender, SnapLineEventArgs e)
        {
            SnapLine sl = sender as SnapLine;
            if (IsOnCurrentPage(sl))
            {
                // The ruler finds the marker by the line's old position and moves it to the new
                // one.
                RulerOfSnapLine(sl.Orientation).MoveSnapLineMarker(e.PositionFromMM, e.PositionToMM);
            }
        }

        protected void snapLine_OnMoved(object sender, SnapLineEventArgs e)
        {
            // The ribbon is refreshed once a move has ended, not on every step of it.
            InitRibbonState();
        }

        protected void snapLine_OnDispose(object sender, SnapLineEventArgs e)
        {
            SnapLine sl = sender as SnapLine;
            if (IsOnCurrentPage(sl))
            {
                RulerOfSnapLine(sl.Orientation).RemoveSnapLineMarker(e.PositionFromMM);
            }
            // BeginInvoke puts the ribbon refresh on the message queue, so it runs after the
            // dispose has finished.
            BeginInvoke(new MethodInvoker(InitRibbonState));
        }

        protected void snapLine_OnPropertiesClick(object sender, EventArgs e)
        {
            SnapLine sl = sender as SnapLine;
            // Builds the same event args as a click on a ruler marker, so SnapLineProperties
            // serves both.
            SnapLineProperties(new SnapLineEventArgs() { SnapLine = sl, Orientation = sl.Orientation, PositionFromMM = sl.PositionMM });
        }

        protected SnapLine FindSnapLineOfCurrentPage(Orientation orientation, float positionMM)
        {
            // Positions are compared rounded to four decimals of a millimetre, so a ruler value
            // and a page value that differ only beyond that still match; e.g. 12.34561 and
            // 12.34559 both round to 12.3456.
            return CurrentPage == null ? null : CurrentPage.GetAllSnapLines().FirstOrDefault(sl => sl.Orientation == orientation && Math.Round(sl.PositionMM, 4) == Math.Round(positionMM, 4));
        }

        protected void ruler_OnSnapLineAdd(object sender, SnapLineEventArgs e)
        {
            if (CurrentPage != null)
            {
                CurrentPage.AddSnapLine(e.Orientation, e.PositionFromMM);
                // Adding a line from the ruler turns snap lines on, so the new line is seen.
                if (!Album.SnapLinesVisible)
                {
                    Album.SnapLinesVisible = true;
                }
                InitRibbonState();
            }
        }

        protected void ruler_OnSnapLineMarkerMoving(object sender, SnapLineEventArgs e)
        {
            // The ruler reports the old position of its marker; when no line of the current page
            // lies there, nothing happens.
            SnapLine sl = FindSnapLineOfCurrentPage(e.Orientation, e.PositionFromMM);
            if (sl != null)
            {
                sl.MovePosition(e.PositionToMM);
            }
        }

        protected void ruler_OnSnapLineMarkerDispose(object sender, SnapLineEventArgs e)
        {
            SnapLine sl = FindSnapLineOfCurrentPage(e.Orientation, e.PositionFromMM);
            if (sl != null)
            {
                sl.Delete();
            }
        }

        protected void ruler_OnSnapLineMarkerPropertiesClick(object sender, SnapLineEventArgs e)
        {
            SnapLineProperties(e);
        }

        #endregion

        #region Recent list

        protected void SASAApplicationContext_RecentListChanged(object sender, EventArgs e)
        {
            // A disposed window does not refresh its ribbon, as the event of the application
            // context can still reach it.
            if (!IsDisposed)
            {
                RefreshRecentList();
            }
        }

        #endregion

        #region Form events

        protected void AlbumForm_Load(object sender, EventArgs e)
        {
            // A stored width or height of zero counts as none stored; the window then keeps the
            // size it was created with.
            if (ProgramSettings.FormWidth > 0 && ProgramSettings.FormHeight > 0)
            {
                Size = new Size(ProgramSettings.FormWidth, ProgramSettings.FormHeight);
            }
            // Only Maximized is restored, as AlbumForm_FormClosing stores any other state,
            // minimized included, as Normal.
            if (ProgramSettings.FormWindowState == FormWindowState.Maximized)
            {
                WindowState = FormWindowState.Maximized;
            }
            // The pages are laid out once the window's size is known.
            SetPageLocations();
            UpdatePageStatusLabel(CurrentPage);
            UpdateObjectsStatusLabel();
            // The UI timer starts only once the window is loaded.
            uiUpdateTimer.Start();
            InitRibbonState();
        }

        protected void AlbumForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling keeps the window open, and nothing below runs, so the timers and the
            // settings stay as they were.
            if (!ConfirmSaveChanges())
            {
                e.Cancel = true;
                return;
            }
            uiUpdateTimer.Stop();
            backupTimer.Stop();
            // The size of the last window closed is the one the next window opens in
            ProgramSettings.FormWindowState = WindowState == FormWindowState.Maximized ? FormWindowState.Maximized : FormWindowState.Normal;
            // The size is stored only for a normal window, so a window closed maximized leaves the
            // size stored before.
            if (WindowState == FormWindowState.Normal)
            {
                ProgramSettings.FormWidth = Width;
                ProgramSettings.FormHeight = Height;
            }
            // Each window writes the shared settings as it closes, so the last one closed decides.
            SetProgramSettings(ProgramSettings);
            SaveQuickAccessToolbar();
            // Unhooked here, as the event of the application context outlives this window.
            SASAApplicationContext.RecentListChanged -= new EventHandler(SASAApplicationContext_RecentListChanged);
            symbolForm.Dispose();
            findAndReplaceForm.Dispose();
            pageNumberForm.Dispose();
        }

        protected void AlbumForm_Resize(object sender, EventArgs e)
        {
            // Resize can come before the constructor has made the scroll panel or set an album;
            // those calls are ignored.
            if (album != null && scrollPanel != null)
            {
                SetPageLocations();
            }
        }

        protected void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys are left alone while a page is edited, a preview is open or a text box has the
            // focus, so Delete and the page keys act in the text there.
            if (CurrentPage == null || CurrentPage.IsEditing || printPreviewControl != null || ActiveControl is TextBoxBase)
            {
                return;
            }
            switch (e.KeyCode)
            {
                case Keys.Delete:
                    // Deletes the selected objects of the current page only, then refreshes the
                    // ribbon for the new selection.
                    CurrentPage.DeleteSelected();
                    InitRibbonState();
                    e.Handled = true;
                    break;
                case Keys.Escape:
                    // Escape drops the current tool back to selecting.
                    CurrentPage.DrawAction = Page.DrawActionEnum.daSelect;
                    InitRibbonState();
                    e.Handled = true;
                    break;
                case Keys.PageDown:
                    album.NextPage();
                    // The new current page may be out of view, so it is scrolled into view.
                    scrollPanel.ForceScrollControlIntoView(CurrentPage);
                    e.Handled = true;
                    break;
                case Keys.PageUp:
                    album.PreviousPage();
                    scrollPanel.ForceScrollControlIntoView(CurrentPage);
                    e.Handled = true;
                    break;
            }
        }

        #endregion

        #region Images

        protected static Bitmap CreateSelectedItemBmp()
        {
            // A 16 × 16 check mark: two black strokes 2 pixels wide, from (3,8) down to (7,12) and
            // up to (13,4), smoothed; the rest of the bitmap stays transparent.
            Bitmap bmp = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bmp))
            using (Pen pen = new Pen(Color.Black, 2))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.DrawLines(pen, new Point[] { new Point(3, 8), new Point(7, 12), new Point(13, 4) });
            }
            return bmp;
        }

        #endregion
    }
}
