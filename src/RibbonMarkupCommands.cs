/*
 * Assigns a fixed unsigned number to each named command identifier the program uses. Numbers come
 * in blocks, mostly on round hundreds, where a member given an explicit value anchors a run of
 * members that count up by one implicitly. Because enum members are compile-time constants, every
 * consumer gets exactly the number written or derived here, so renumbering a member changes what
 * is sent and matched everywhere it is used.
 */
namespace SAS
{
    /// <summary>
    /// The uint base type keeps all values non-negative and 32 bits wide; C# accepts two members
    /// with the same value without warning, so uniqueness rests only on the numbers chosen below.
    /// </summary>
    public enum RibbonMarkupCommands : uint
    {
        /// <summary>
        /// Each following member without "=" takes the previous value plus one, so this run ends at
        /// cmdButtonSaveAsPdf, 1047. Inserting a member inside the run shifts every later value up
        /// by one and leaves the trailing value comments stale, as the compiler does not check
        /// them; adding at the end of the run keeps existing numbers.
        /// </summary>
        cmdApplicationMenu                  = 1000u,
        cmdButtonNew,                       // 1001
        cmdButtonOpen,                      // 1002
        cmdButtonSave,                      // 1003
        cmdButtonExit,                      // 1004
    	cmdRecentItems,                     // 1005
    	cmdButtonSaveAs,                    // 1006
    	cmdButtonPrint,                     // 1007
	    cmdButtonPageSetup,                 // 1008
    	cmdButtonPrintPreview,              // 1009

    	cmdMenuGroupExit,                   // 1010
    	cmdMenuGroupPrint,                  // 1011

        cmdButtonClose,                     // 1012

        cmdTabHome,                         // 1013
        cmdTabPrintPreview,                 // 1014

        cmdGroupPrint,                      // 1015
        cmdGroupPreview,                    // 1016 
        cmdButtonPrintPreviewPrevPage,      // 1017
        cmdButtonPrintPreviewNextPage,      // 1018

        cmdGroupPrintPreviewClose,          // 1019
        cmdButtonPrintPreviewClose,         // 1020

        cmdMenuGroupNew,                    // 1021
        cmdButtonNewTemplate,               // 1022
        cmdMenuGroupBasedOnTemplate,        // 1023

        cmdTabSelectTemplate,               // 1024
        cmdGroupSelect,                     // 1025
        cmdButtonSelectTemplate,            // 1026
        cmdButtonRecentTemplates,           // 1027

        cmdGroupNewAlbum,                   // 1028
        cmdGroupSelectTemplateClose,        // 1029
        cmdButtonSelectTemplateClose,       // 1030
        cmdButtonNewAlbumWithTemplate,      // 1031

        cmdTabLayout,                       // 1032
        cmdTabProperties,                   // 1033
        cmdTabView,                         // 1034
        cmdTabTemplate,                     // 1035
        cmdTabActions,                      // 1036
        cmdTabAdvanced,                     // 1037

        cmdButtonProperties,                // 1038
        cmdButtonSettings,                  // 1039
        cmdButtonAbout,                     // 1040
        cmdButtonRegister,                  // 1041
        cmdTabScanAndAnalyse,               // 1042
        cmdButtonScanAndAnalyse,            // 1043
        cmdButtonSaveTemplate,              // 1044
        cmdButtonHelp,                      // 1045
        cmdButtonHelpIntroduction,          // 1046
        cmdButtonSaveAsPdf,                 // 1047

        /// <summary>
        /// The explicit 2000 restarts counting, leaving the run above room to grow to 1999; the
        /// clipboard buttons count on to 2008.
        /// </summary>
        cmdGroupClipboard           = 2000u,
        cmdButtonPaste,                     // 2001
        cmdButtonPasteBitmap,               // 2002
        cmdButtonPastePage,                 // 2003
        cmdButtonCut,                       // 2004
        cmdButtonCutPage,                   // 2005
        cmdButtonCopy,                      // 2006
        cmdButtonCopyPage,                  // 2007
        cmdButtonDelete,                    // 2008

        /// <summary>
        /// One implicit member: 2100 plus one gives cmdRichFont 2101.
        /// </summary>
        cmdGroupFont                = 2100u,
        cmdRichFont,                        // 2101

        /// <summary>
        /// Nine paragraph members follow at 2201 to 2209, leaving 2210 to 2299 free before the next
        /// block.
        /// </summary>
        cmdGroupParagraph           = 2200u,
        cmdDecreaseIndent,                  // 2201
        cmdIncreaseIndent,                  // 2202
    cmdStartList,                       // 2203
    cmdLineSpacing,                     // 2204
        cmdAlignLeft,                       // 2205
        cmdAlignCenter,                     // 2206
        cmdAlignRight,                      // 2207
    cmdJustify,                         // 2208
    cmdParagraph,                       // 2209

        /// <summary>
        /// Editing, history and page blocks each count up from their hundred: 2301 to 2305, 2401 to
        /// 2402, 2501 to 2502.
        /// </summary>
        cmdGroupEditing             = 2300u,
        cmdButtonFind,                      // 2301
        cmdButtonReplace,                   // 2302
        cmdButtonFindNext,                  // 2303
        cmdButtonSelectAll,                 // 2304
        cmdButtonGoToPage,                  // 2305

        cmdGroupHistory             = 2400u,
        cmdButtonUndo,                      // 2401
        cmdButtonRedo,                      // 2402

        cmdGroupPage                = 2500u,
        cmdButtonAddPage,                   // 2501
        cmdButtonDeletePage,                // 2502

        /// <summary>
        /// Stands alone at 3000; the next line sets 3100 explicitly, so nothing counts on from it.
        /// </summary>
        cmdGroupPageLayout          = 3000u,

        /// <summary>
        /// Each block from here to 3900 puts its first member on a round hundred and numbers the
        /// rest from one above, e.g. cmdGroupAlign 3200 gives cmdAlign 3201 and
        /// cmdButtonAlignHeight 3209.
        /// </summary>
        cmdGroupArrange             = 3100u,
        cmdButtonLayoutWizard,              // 3101
        cmdButtonArrangeWizard,             // 3102
        cmdButtonCatalog,                   // 3103

        cmdGroupAlign               = 3200u,
        cmdAlign,                           // 3201
        cmdButtonAlignLeft,                 // 3202
        cmdButtonAlignRight,                // 3203
        cmdButtonAlignTop,                  // 3204
        cmdButtonAlignBottom,               // 3205
        cmdButtonAlignCenterHorz,           // 3206
        cmdButtonAlignCenterVert,           // 3207
        cmdButtonAlignWidth,                // 3208
        cmdButtonAlignHeight,               // 3209

        /// <summary>
        /// These base names lack the Group prefix but anchor runs the same way: buttons at 3301 to
        /// 3302, 3401 to 3402 and 3501 to 3506.
        /// </summary>
        cmdDistribute               = 3300u,
        cmdButtonDistributeHorz,            // 3301
        cmdButtonDistributeVert,            // 3302

        cmdCenter                   = 3400u,
        cmdButtonCenterHorz,                // 3401
        cmdButtonCenterVert,                // 3402

        cmdSnap                     = 3500u,
        cmdButtonSnapLeft,                  // 3501
        cmdButtonSnapRight,                 // 3502
        cmdButtonSnapTop,                   // 3503
        cmdButtonSnapBottom,                // 3504
        cmdButtonSnapCenterHorz,            // 3505
        cmdButtonSnapCenterVert,            // 3506
    
        cmdGroupShapes              = 3600u,
        cmdInRibbonGalleryShapes,           // 3601

        cmdGroupNavigate            = 3700u,
        cmdButtonFirstPage,                 // 3701
        cmdButtonPreviousPage,              // 3702
        cmdButtonNextPage,                  // 3703
        cmdButtonLastPage,                  // 3704

        cmdGroupGrid                = 3800u,
        cmdButtonShowGrid,                  // 3801
        cmdButtonSnapToGrid,                // 3802
        cmdButtonShowSnapLines,             // 3803
        cmdButtonShowImageToolbar,          // 3804

        /// <summary>
        /// Longest run in the 3000s: eleven implicit members, 3901 through 3911.
        /// </summary>
        cmdPageNumber               = 3900u,
        cmdButtonAddPageNumbersTopOfPage,           // 3901
        cmdButtonAddPageNumbersTopOfPageLeft,       // 3902
        cmdButtonAddPageNumbersTopOfPageCenter,     // 3903
        cmdButtonAddPageNumbersTopOfPageRight,      // 3904
        cmdButtonAddPageNumbersBottomOfPage,        // 3905
        cmdButtonAddPageNumbersBottomOfPageLeft,    // 3906
        cmdButtonAddPageNumbersBottomOfPageCenter,  // 3907
        cmdButtonAddPageNumbersBottomOfPageRight,   // 3908
        cmdButtonEditPageNumber,                    // 3909
        cmdButtonRemovePageNumbers,                 // 3910
        cmdButtonRenumberPages,                     // 3911

        /// <summary>
        /// From here values leave ascending source order: 5000 and 5009 are set on these two lines
        /// while 5001 to 5008 are defined below them.
        /// </summary>
        cmdGroupStampTriangle       = 5000u,

        cmdGroupStampPolygon        = 5009u,

        /// <summary>
        /// Anchors five implicit buttons, 5002 up to cmdButtonSelectGroup at 5006. An implicit
        /// member added after cmdButtonSelectGroup would get 5007, the same value as
        /// cmdGroupBorder, and the compiler would accept the clash, so an addition here needs an
        /// explicit unused number.
        /// </summary>
        cmdGroup                    = 5001u,
        cmdButtonGroup,                     // 5002
        cmdButtonUngroup,                   // 5003
        cmdButtonAddToGroup,                // 5004
        cmdButtonRemoveFromGroup,           // 5005
        cmdButtonSelectGroup,       // 5006

        /// <summary>
        /// Border 5007 and label 5008 fill the remaining gap up to cmdGroupStampPolygon 5009.
        /// </summary>
        cmdGroupBorder      = 5007u,

        cmdGroupLabel       = 5008u,
        /// <summary>
        /// Every member from here carries its own value, so source order does not affect numbering:
        /// cmdEditLabel 5105 precedes 5102 to 5104, and cmdLabel 5101 follows them.
        /// </summary>
        cmdEditLabel                        = 5105u,
        cmdButtonLabelTop                   = 5102u,
        cmdButtonLabelCenter                = 5103u,
        cmdButtonLabelBottom                = 5104u,
        cmdLabel                            = 5101u,
        /// <summary>
        /// The horizontal and vertical position sets each have a parent value and three buttons:
        /// 5106 with 5107 to 5109, and 5110 with 5111 to 5113.
        /// </summary>
        cmdLabelPositionHorz                = 5106u,
        cmdButtonLabelPositionLeft          = 5107u,
        cmdButtonLabelPositionCenterHorz    = 5108u,
        cmdButtonLabelPositionRight         = 5109u,
        cmdLabelPositionVert                = 5110u,
        cmdButtonLabelPositionTop           = 5111u,
        cmdButtonLabelPositionCenterVert    = 5112u,
        cmdButtonLabelPositionBottom        = 5113u,

        /// <summary>
        /// These galleries and spinners continue the 5100s at 5114 to 5119 instead of opening their
        /// own hundred.
        /// </summary>
        cmdDropDownGalleryTriangleOrientation   = 5114u, 
        cmdDropDownGalleryPolygonOrientation    = 5115u,
        cmdDropDownGalleryCornerStyle           = 5116u,
        cmdSpinnerCornerSize                    = 5117u,
        cmdSpinnerPolygonEdges                  = 5118u,
        cmdSpinnerPolygonEdgeLength             = 5119u,

        /// <summary>
        /// This block starts at 5201 rather than 5200, with buttons 5202 to 5205.
        /// </summary>
        cmdStampImage       = 5201u,
        cmdButtonAddImageFromFile           = 5202u,
        cmdButtonAddImageFromClipboard      = 5203u,
        cmdButtonRemoveImage                = 5204u,
        cmdButtonShowImage                  = 5205u,

        /// <summary>
        /// The style variants 5306 to 5309 follow cmdButtonImageStyle 5305 directly.
        /// </summary>
        cmdGroupImage       = 5300u,
        cmdButtonGrayscale                  = 5301u,
        cmdButtonChangeIntoStamp            = 5302u,
        cmdButtonSaveToFile                 = 5303u,
        cmdButtonCopyToClipboard            = 5304u,
        cmdButtonImageStyle                 = 5305u,
        cmdButtonImageStyleCenter           = 5306u,
        cmdButtonImageStyleClip             = 5307u,
        cmdButtonImageStyleStretch          = 5308u,
        cmdButtonImageStyleTile             = 5309u,
        cmdButtonResizeImage                = 5310u,

        /// <summary>
        /// This block runs to 5427, mixing buttons and spinners with the subgroups cmdGroupRotate
        /// 5409, cmdGroupFlip 5410, cmdGroupMisc 5414 and cmdGroupGroup 5415.
        /// </summary>
        cmdGroupGeneral     = 5400u,
        cmdButtonSendToBack                 = 5401u,
        cmdButtonBringToFront               = 5402u,
        cmdButtonFit                        = 5403u,
        cmdButtonRotateRight                = 5404u,
        cmdButtonRotateLeft                 = 5405u,
        cmdButtonFlipVertical               = 5406u,
        cmdButtonFlipHorizontal             = 5407u,
        cmdSpinnerRotate                    = 5408u,
        cmdGroupRotate                      = 5409u,
        cmdGroupFlip                        = 5410u,
        cmdButtonPrintOnPrinter             = 5411u,
        cmdButtonHideBorderOnOverlap        = 5412u,
        cmdSpinnerBorderOverlapMargin       = 5413u,
        cmdGroupMisc                        = 5414u,
        cmdGroupGroup                       = 5415u,
        cmdButtonTransform                  = 5417u,
        cmdGroupInsert                      = 5418u,
        /// <summary>
        /// Listed before cmdButtonInsertSymbol 5419; both are explicit, so the order changes no
        /// value.
        /// </summary>
        cmdInsert                           = 5420u,
        cmdButtonInsertSymbol               = 5419u,
        cmdButtonInsertTitle                = 5421u,
        cmdButtonInsertSubject              = 5422u,
        cmdButtonInsertAuthor               = 5423u,
        cmdButtonInsertDescription          = 5424u,
        cmdButtonEditText                   = 5425u,
        cmdButtonIsMirrorable               = 5426u,
        cmdGroupHideBorder                  = 5427u,

        /// <summary>
        /// The spinners share the 5500s with cmdGroupSize 5505 and cmdFixedAspectRatio 5506.
        /// </summary>
        cmdGroupPosition    = 5500u,
        cmdSpinnerX                         = 5501u,
        cmdSpinnerY                         = 5502u,
        cmdSpinnerWidth                     = 5503u,
        cmdSpinnerHeight                    = 5504u,

        cmdGroupSize        = 5505u,
        cmdFixedAspectRatio                 = 5506u,

        cmdGroupMargin      = 5600u,
        cmdSpinnerMarginLeft                = 5601u,
        cmdSpinnerMarginTop                 = 5602u,
        cmdSpinnerMarginRight               = 5603u,
        cmdSpinnerMarginBottom              = 5604u,

        cmdGroupDistance    = 5700u,
        cmdSpinnerStampDistanceTop          = 5701u,
        cmdSpinnerStampDistanceBottom       = 5702u,

        cmdGroupColor       = 5800u,
        cmdDropDownColorPickerLine          = 5801u,
        cmdDropDownColorPickerFill          = 5802u,

        cmdGroupLine        = 5900u,
        cmdDropDownGalleryLineWidth         = 5901u,
        cmdDropDownGalleryLineStyle         = 5902u,

        /// <summary>
        /// Sits at 5950, between the 5900 and 6000 blocks, with buttons 5951 to 5953.
        /// </summary>
        cmdGroupProperties      = 5950u,
        cmdButtonStoreProperties            = 5951u,
        cmdButtonAssignProperties           = 5952u,
        cmdButtonAssignSettings             = 5953u,

        /// <summary>
        /// Window, show and zoom blocks sit at 6000, 6100 and 6200, with buttons numbered from one
        /// above each.
        /// </summary>
        cmdGroupWindow      = 6000u,
        cmdButtonArrangeAll                 = 6001u,

        cmdGroupShow        = 6100u,
        cmdButtonShowRulers                 = 6101u,

        cmdGroupZoom        = 6200u,
        cmdButtonZoom100                    = 6201u,
        cmdButtonOnePage                    = 6202u,
        cmdButtonTwoPages                   = 6203u,
        cmdButtonPageWidth                  = 6204u,

        cmdGroupEditTemplate    = 7000u,
        cmdButtonEditTemplate               = 7001u,
        cmdButtonMoveToTemplate             = 7002u,
        cmdButtonMoveToAlbum                = 7003u,

        cmdGroupAcquire         = 8000u,
        cmdButtonAcquire                    = 8001u,
        cmdButtonScanAndAnalyseClose        = 8002u,

        /// <summary>
        /// Context map values start at 10000 and continue from 10002 to 10009, far above the
        /// command numbers.
        /// </summary>
        cmdContextMapForPage            = 10000u,
        cmdContextMapForText            = 10002u,
        cmdContextMapForImage           = 10003u,
        cmdContextMapForStamp           = 10004u,
        cmdContextMapForBorder          = 10005u,
        cmdContextMapForLine            = 10006u,
        cmdContextMapForImageToolbar    = 10007u,
        cmdContextMapForSnapLine        = 10008u,
        cmdContextMapForCatalog         = 10009u,

        cmdQAT                          = 11000u,

        /// <summary>
        /// Toolbar buttons span 12000 to 12009, with cmdButtonDeleteSnapLine set apart at 12100.
        /// </summary>
        cmdButtonEditImageOnToolbar             = 12000u,
        cmdButtonSelectAllOnToolbar             = 12001u,
        cmdButtonCopyImageOnToolbar             = 12002u,
        cmdButtonDeleteImageOnToolbar           = 12003u,
        cmdButtonDeleteAllScanImagesOnToolbar   = 12004u,
        cmdButtonDeleteAllImagesOnToolbar       = 12005u,
        cmdButtonOpenImageOnToolbar             = 12006u,
        cmdButtonSaveImageOnToolbar             = 12007u,
        cmdButtonSelectGroupOnToolbar           = 12008u,
        cmdButtonEqualSizeOnToolbar             = 12009u, 
        cmdButtonDeleteSnapLine                 = 12100u,

        /// <summary>
        /// This set repeats the toolbar set in the same order 200 higher, so each OnCatalog value
        /// equals its OnToolbar value plus 200, e.g. cmdButtonCopyImageOnToolbar 12002 and
        /// cmdButtonCopyImageOnCatalog 12202.
        /// </summary>
        cmdButtonEditImageOnCatalog             = 12200u,
        cmdButtonSelectAllOnCatalog             = 12201u,
        cmdButtonCopyImageOnCatalog             = 12202u,
        cmdButtonDeleteImageOnCatalog           = 12203u,
        cmdButtonDeleteAllScanImagesOnCatalog   = 12204u,
        cmdButtonDeleteAllImagesOnCatalog       = 12205u,
        cmdButtonOpenImageOnCatalog             = 12206u,
        cmdButtonSaveImageOnCatalog             = 12207u,
        cmdButtonSelectGroupOnCatalog           = 12208u,
        cmdButtonEqualSizeOnCatalog             = 12209u
        
    }
}
