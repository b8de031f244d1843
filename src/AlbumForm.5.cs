using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CanvasElements;
using RibbonLib.Controls;

namespace SAS
{
    /// <summary>
    /// Ids of the context popups of the ribbon markup, shown by right clicks on the page and its
    /// objects.
    /// </summary>
    public static class ContextPopup
    {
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
        protected const int UI_UPDATE_INTERVAL_MS = 200;

        #endregion

        #region Controls

        private System.ComponentModel.IContainer components = null;
        protected RibbonLib.Ribbon ribbon;
        protected StatusStrip statusStrip1;
        protected ToolStripStatusLabel pageToolStripStatusLabel;
        protected ToolStripStatusLabel selectedToolStripStatusLabel;
        protected ToolStripStatusLabel positionToolStripStatusLabel;
        protected ToolStripStatusLabel toolStripStatusLabel1;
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
        protected PrintPreviewControl printPreviewControl;
        // The select-template view: a panel of template previews shown instead of the pages
        protected FlowLayoutPanel selectTemplatePanel;
        protected Timer uiUpdateTimer;
        protected Timer backupTimer;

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
        protected List<PolygonOrientationEnum> ribbonPolygonOrientations = new List<PolygonOrientationEnum>((PolygonOrientationEnum[])Enum.GetValues(typeof(PolygonOrientationEnum)));
        // Small image that marks the chosen item of a group of toggle buttons
        protected static Bitmap SelectedItemBmp = CreateSelectedItemBmp();

        #endregion

        #region State

        protected Album album;
        protected ProgramSettings programSettings;
        protected float pageScale = 1.0f;
        protected float savedPageScale = 1.0f;
        protected int printPageIndex;
        protected int nrOfSearchStringOccurencesFound;
        protected int? pageIndexOfAddedPageForDragDrop;
        protected string oldPageNumber;
        protected bool marginMoveStarted;
        protected bool preventSnapLineMarkerAdd;
        protected bool preventForceScrollControleIntoView;
        protected Page pageUnderMousePosition;

        #endregion
    }
}
