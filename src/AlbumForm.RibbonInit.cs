/*
 * Builds the form's ribbon by creating a wrapper object for each command declared in the ribbon
 * markup, keyed by its RibbonMarkupCommands id cast to uint, and attaching the form's handlers to
 * its events. The structural parts come first: the quick access toolbar, the application menu
 * groups, the tabs, the groups and the drop-down buttons. The commands users act on come next, and
 * their wrappers are kept in fields of the form. Most controls go through the InitRibbon* helpers,
 * while the shapes gallery, the font control and two spinners with fixed ranges are set up inline.
 * InitRibbonState runs only after every control exists, and the last call selects application mode
 * 0.
 */
using System;
using System.Windows.Forms;
using RibbonLib.Controls;

//-----------------------------------------------------------------------------
namespace SAS
{
   //-----------------------------------------------------------------------------
   public partial class AlbumForm : Form
   {
      //--------------------------------------------------------------------------
      protected void InitRibbon()
      {
            // The quick access toolbar, like every control created in this method, receives the
            // same ribbon instance, so that object must already exist before InitRibbon is called.
            // Each command id is cast to uint because the ribbon addresses commands by the numeric
            // ids that go with the markup, so the enum values have to stay in step with the
            // compiled markup.
            ribbonQuickAccessToolbar = new RibbonQuickAccessToolbar(ribbon, (uint)RibbonMarkupCommands.cmdQAT);

         // Init menu groups
         InitRibbonMenuGroup(RibbonMarkupCommands.cmdMenuGroupNew);
         // The application menu groups get only their command id: InitRibbonMenuGroup takes no
         // handler, so whatever happens inside these menus comes from the buttons registered
         // further down, such as new, new template, save as PDF and print.
         InitRibbonMenuGroup(RibbonMarkupCommands.cmdMenuGroupBasedOnTemplate);
         InitRibbonMenuGroup(RibbonMarkupCommands.cmdMenuGroupPrint);

         // Init tabs
         InitRibbonTab(RibbonMarkupCommands.cmdTabHome);
         // The ten tabs are registered by id alone, with no event handler attached here; a tab
         // added to the markup needs its own InitRibbonTab line with the matching
         // RibbonMarkupCommands value.
         InitRibbonTab(RibbonMarkupCommands.cmdTabPrintPreview);
         InitRibbonTab(RibbonMarkupCommands.cmdTabSelectTemplate);
         InitRibbonTab(RibbonMarkupCommands.cmdTabLayout);
         InitRibbonTab(RibbonMarkupCommands.cmdTabProperties);
         InitRibbonTab(RibbonMarkupCommands.cmdTabView);
         InitRibbonTab(RibbonMarkupCommands.cmdTabTemplate);
         InitRibbonTab(RibbonMarkupCommands.cmdTabActions);
         InitRibbonTab(RibbonMarkupCommands.cmdTabAdvanced);
         InitRibbonTab(RibbonMarkupCommands.cmdTabScanAndAnalyse);

         // Init button groups
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupPrint);
         // Groups are registered the same way as tabs, by id with no handler. The list includes
         // the id named cmdGroup as it stands, next to groups for clipboard, font, paragraph, page
         // layout, shapes, stamp shapes, label, image, color, line, zoom, template editing and
         // acquiring.
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupPreview);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupPrintPreviewClose);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupSelect);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupNewAlbum);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupSelectTemplateClose);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupClipboard);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupFont);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupParagraph);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupEditing);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupHistory);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupPage);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupPageLayout);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupArrange);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupAlign);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupShapes);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupNavigate);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupGrid);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupStampTriangle);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupStampPolygon);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroup);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupBorder);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupLabel);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupImage);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupGeneral);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupRotate);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupFlip);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupMisc);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupHideBorder);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupGroup);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupInsert);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupPosition);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupSize);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupMargin);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupDistance);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupColor);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupLine);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupProperties);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupWindow);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupShow);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupZoom);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupEditTemplate);
         InitRibbonGroup(RibbonMarkupCommands.cmdGroupAcquire);

         // Init drop down buttons
         InitRibbonDropDownButton(RibbonMarkupCommands.cmdButtonTransform);
         // Drop-down buttons are registered without a handler, including the nested top-of-page
         // and bottom-of-page page-number entries; the commands picked inside them have their own
         // ids and are wired as separate buttons below, for example the six add-page-number
         // buttons.
         InitRibbonDropDownButton(RibbonMarkupCommands.cmdEditLabel);
         InitRibbonDropDownButton(RibbonMarkupCommands.cmdStampImage);
         InitRibbonDropDownButton(RibbonMarkupCommands.cmdButtonImageStyle);
         InitRibbonDropDownButton(RibbonMarkupCommands.cmdPageNumber);
         InitRibbonDropDownButton(RibbonMarkupCommands.cmdButtonAddPageNumbersTopOfPage);
         InitRibbonDropDownButton(RibbonMarkupCommands.cmdButtonAddPageNumbersBottomOfPage);
         InitRibbonDropDownButton(RibbonMarkupCommands.cmdAlign);
         InitRibbonDropDownButton(RibbonMarkupCommands.cmdCenter);
         InitRibbonDropDownButton(RibbonMarkupCommands.cmdSnap);
         InitRibbonDropDownButton(RibbonMarkupCommands.cmdLabel);
         InitRibbonDropDownButton(RibbonMarkupCommands.cmdLabelPositionHorz);
         InitRibbonDropDownButton(RibbonMarkupCommands.cmdLabelPositionVert);
         InitRibbonDropDownButton(RibbonMarkupCommands.cmdInsert);
         // Init buttons

         recentItems = InitRibbonRecentItems(RibbonMarkupCommands.cmdRecentItems,
            recentItems_ExecuteEvent);

         // From here on each helper receives the command id plus the form method to call when that
         // command executes, and its return value is stored in a field of the form. The recent
         // items list just above is wired in the same way, with recentItems_ExecuteEvent as its
         // handler.
         newRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonNew,
            newRibbonButton_ExecuteEvent);
         newTemplateRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonNewTemplate,
            newTemplateRibbonButton_ExecuteEvent);
         openRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonOpen,
            openRibbonButton_ExecuteEvent);
         closeRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonClose,
            closeRibbonButton_ExecuteEvent);
         saveRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonSave,
            saveRibbonButton_ExecuteEvent);
         saveAsRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonSaveAs,
            saveAsRibbonButton_ExecuteEvent);
         saveAsPdfRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonSaveAsPdf,
            saveAsPdfRibbonButton_ExecuteEvent);
         saveTemplateRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonSaveTemplate,
            saveTemplateRibbonButton_ExecuteEvent);
         printRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonPrint,
            printRibbonButton_ExecuteEvent);
         pageSetupRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonPageSetup,
            pageSetupRibbonButton_ExecuteEvent);
         // Print preview is created with InitRibbonToggleButton rather than InitRibbonButton, so
         // it carries a checked state; the previous-page, next-page and close commands that belong
         // with it are ordinary buttons.
         printPreviewRibbonButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonPrintPreview,
            printPreviewRibbonButton_ExecuteEvent);
         printPreviewPreviousPageButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonPrintPreviewPrevPage,
            printPreviewPreviousPageButton_ExecuteEvent);
         printPreviewNextPageButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonPrintPreviewNextPage,
            printPreviewNextPageButton_ExecuteEvent);
         printPreviewCloseButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonPrintPreviewClose,
            printPreviewCloseButton_ExecuteEvent);

         // The exit command is an ordinary button like the file commands above it; its behaviour
         // lives entirely in exitRibbonButton_ExecuteEvent.
         exitRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonExit,
            exitRibbonButton_ExecuteEvent);

         // Creating an album from a template, selecting a template and showing recent templates
         // are toggles with a checked state, while the close command for the template selection is
         // a plain button.
         newAlbumWithTemplateRibbonButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonNewAlbumWithTemplate,
            newAlbumWithTemplateRibbonButton_ExecuteEvent);
         selectTemplateCloseButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonSelectTemplateClose,
            selectTemplateCloseButton_ExecuteEvent);
         selectTemplateRibbonButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonSelectTemplate, 
            selectTemplateRibbonButton_ExecuteEvent);
         recentTemplatesRibbonButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonRecentTemplates, 
            recentTemplatesRibbonButton_ExecuteEvent);
         // Settings, properties, the two help commands, about and register are plain buttons, each
         // with its own handler.
         settingsRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonSettings,
            settingsRibbonButton_ExecuteEvent);
         propertiesRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonProperties,
            propertiesRibbonButton_ExecuteEvent);
         helpRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonHelp,
            helpRibbonButton_ExecuteEvent);
         helpIntroductionRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonHelpIntroduction,
            helpIntroductionRibbonButton_ExecuteEvent);
         aboutRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAbout,
            aboutRibbonButton_ExecuteEvent);
         registerRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonRegister,
            registerRibbonButton_ExecuteEvent);
         // Clipboard commands come in element-level and page-level pairs (paste and paste page,
         // copy and copy page, cut and cut page), plus a separate paste-bitmap command; each has
         // its own id and handler, so changing one of a pair leaves the other untouched.
         pasteRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonPaste,
            pasteRibbonButton_ExecuteEvent);
         pasteBitmapRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonPasteBitmap,
            pasteBitmapRibbonButton_ExecuteEvent);
         pastePageRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonPastePage,
            pastePageRibbonButton_ExecuteEvent);
         copyRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonCopy,
            copyRibbonButton_ExecuteEvent);
         copyPageRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonCopyPage,
            copyPageRibbonButton_ExecuteEvent);
         cutRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonCut,
            cutRibbonButton_ExecuteEvent);
         cutPageRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonCutPage,
            cutPageRibbonButton_ExecuteEvent);
         deleteRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonDelete,
            deleteRibbonButton_ExecuteEvent);

         // Adding and deleting pages, undo and redo, and the find, replace, find-next and
         // go-to-page commands are all plain buttons.
         addPageRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAddPage,
            addPageRibbonButton_ExecuteEvent);
         deletePageRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonDeletePage,
            deletePageRibbonButton_ExecuteEvent);
         undoRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonUndo,
            undoRibbonButton_ExecuteEvent);
         redoRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonRedo,
            redoRibbonButton_ExecuteEvent);
         findRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonFind,
            findRibbonButton_ExecuteEvent);
         replaceRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonReplace,
            replaceRibbonButton_ExecuteEvent);
         findNextRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonFindNext,
            findNextRibbonButton_ExecuteEvent);
         goToPageRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonGoToPage,
            goToPageRibbonButton_ExecuteEvent);
         // The layout block creates eight align buttons, two distribute buttons, two center
         // buttons and six snap buttons, all plain buttons; their ids fall in the same families as
         // the cmdAlign, cmdCenter and cmdSnap drop-downs registered earlier.
         alignLeftRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAlignLeft,
            alignLeftRibbonButton_ExecuteEvent);
         alignRightRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAlignRight,
            alignRightRibbonButton_ExecuteEvent);
         alignTopRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAlignTop,
            alignTopRibbonButton_ExecuteEvent);
         alignBottomRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAlignBottom,
            alignBottomRibbonButton_ExecuteEvent);
         alignCenterHorzRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAlignCenterHorz,
            alignCenterHorzRibbonButton_ExecuteEvent);
         alignCenterVertRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAlignCenterVert,
            alignCenterVertRibbonButton_ExecuteEvent);
         alignWidthRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAlignWidth,
            alignWidthRibbonButton_ExecuteEvent);
         alignHeightRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAlignHeight,
            alignHeightRibbonButton_ExecuteEvent);
         distributeHorzRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonDistributeHorz,
            distributeHorzRibbonButton_ExecuteEvent);
         distributeVertRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonDistributeVert,
            distributeVertRibbonButton_ExecuteEvent);
         centerHorzRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonCenterHorz,
            centerHorzRibbonButton_ExecuteEvent);
         centerVertRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonCenterVert,
            centerVertRibbonButton_ExecuteEvent);
         snapLeftRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonSnapLeft,
            snapLeftRibbonButton_ExecuteEvent);
         snapRightRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonSnapRight,
            snapRightRibbonButton_ExecuteEvent);
         snapTopRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonSnapTop,
            snapTopRibbonButton_ExecuteEvent);
         snapBottomRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonSnapBottom,
            snapBottomRibbonButton_ExecuteEvent);
         snapCenterHorzRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonSnapCenterHorz,
            snapCenterHorzRibbonButton_ExecuteEvent);
         snapCenterVertRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonSnapCenterVert,
            snapCenterVertRibbonButton_ExecuteEvent);

         // The shapes gallery is built inline rather than through a helper. It reads its label and
         // both tooltip texts from getters keyed by its own command id, and it subscribes two
         // handlers: ItemsSourceReady, so the gallery's items are supplied once the ribbon makes
         // the item collection available, and ExecuteEvent for the user's choice.
         shapesGallery = new RibbonInRibbonGallery(ribbon, (uint)RibbonMarkupCommands.cmdInRibbonGalleryShapes);
         shapesGallery.Label = GetRibbonLabelTitle(RibbonMarkupCommands.cmdInRibbonGalleryShapes);
         shapesGallery.TooltipTitle = GetRibbonTooltipTitle(RibbonMarkupCommands.cmdInRibbonGalleryShapes);
         shapesGallery.TooltipDescription = GetRibbonTooltipDescription(RibbonMarkupCommands.cmdInRibbonGalleryShapes);
         shapesGallery.ItemsSourceReady += new EventHandler<EventArgs>(shapesGallery_ItemsSourceReady);
         shapesGallery.ExecuteEvent += new EventHandler<RibbonLib.Controls.Events.ExecuteEventArgs>(shapesGallery_ExecuteEvent);

         //  Init RichFont control
         richFont = new RibbonFontControl(ribbon, (uint)RibbonMarkupCommands.cmdRichFont);
         // Only the execute handler is attached to the font control; unlike the shapes gallery
         // above, no label or tooltip text is assigned to it here.
         richFont.ExecuteEvent += new EventHandler<RibbonLib.Controls.Events.ExecuteEventArgs>(richFont_ExecuteEvent);

         decreaseIndentRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdDecreaseIndent,
            decreaseIndentRibbonButton_ExecuteEvent);
         increaseIndentRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdIncreaseIndent,
            increaseIndentRibbonButton_ExecuteEvent);

         // The three text alignment commands are toggles. Nothing in this method links them to
         // each other or sets which one starts checked, and their fields are named ...ToggleButton
         // while their handlers are named ...RibbonButton_ExecuteEvent.
         textAlignLeftRibbonToggleButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdAlignLeft,
            textAlignLeftRibbonButton_ExecuteEvent);
         textAlignCenterRibbonToggleButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdAlignCenter,
            textAlignCenterRibbonButton_ExecuteEvent);
         textAlignRightRibbonToggleButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdAlignRight,
            textAlignRightRibbonButton_ExecuteEvent);

         // Page navigation uses four plain buttons; the field for the last-page command is named
         // lastRibbonButton, while its handler is lastPageRibbonButton_ExecuteEvent.
         firstPageRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonFirstPage,
            firstPageRibbonButton_ExecuteEvent);
         previousPageRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonPreviousPage,
            previousPageRibbonButton_ExecuteEvent);
         nextPageRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonNextPage,
            nextPageRibbonButton_ExecuteEvent);
         lastRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonLastPage,
            lastPageRibbonButton_ExecuteEvent);
         // Show grid, snap to grid, show snap lines and show image toolbar are toggles, so each
         // holds an on or off state.
         showGridRibbonButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonShowGrid,
            showGridRibbonButton_ExecuteEvent);
         snapToGridRibbonButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonSnapToGrid,
            snapToGridRibbonButton_ExecuteEvent);
         showSnapLinesRibbonButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonShowSnapLines,
            showSnapLinesRibbonButton_ExecuteEvent);
         showImageToolbarRibbonButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonShowImageToolbar,
            showImageToolbarRibbonButton_ExecuteEvent);
         // Six buttons cover the left, center and right positions at the top and bottom of a page;
         // their ids match the two page-number drop-downs registered earlier by name. Edit, remove
         // and renumber follow as plain buttons.
         addPageNumberTopLeftRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAddPageNumbersTopOfPageLeft,
            addPageNumberTopLeftRibbonButton_ExecuteEvent);
         addPageNumberTopCenterRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAddPageNumbersTopOfPageCenter,
            addPageNumberTopCenterRibbonButton_ExecuteEvent);
         addPageNumberTopRightRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAddPageNumbersTopOfPageRight,
            addPageNumberTopRightRibbonButton_ExecuteEvent);
         addPageNumberBottomLeftRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAddPageNumbersBottomOfPageLeft,
            addPageNumberBottomLeftRibbonButton_ExecuteEvent);
         addPageNumberBottomCenterRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAddPageNumbersBottomOfPageCenter,
            addPageNumberBottomCenterRibbonButton_ExecuteEvent);
         addPageNumberBottomRightRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAddPageNumbersBottomOfPageRight,
            addPageNumberBottomRightRibbonButton_ExecuteEvent);
         editPageNumberRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonEditPageNumber,
            editPageNumberRibbonButton_ExecuteEvent);
         removePageNumbersRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonRemovePageNumbers,
            removePageNumbersRibbonButton_ExecuteEvent);
         renumberPagesRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonRenumberPages,
            renumberPagesRibbonButton_ExecuteEvent);

         // The five grouping commands (group, ungroup, add to group, remove from group, select
         // group) are plain buttons.
         groupRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonGroup,
            groupRibbonButton_ExecuteEvent);
         ungroupRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonUngroup,
            ungroupRibbonButton_ExecuteEvent);
         addToGroupRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAddToGroup,
            addToGroupRibbonButton_ExecuteEvent);
         removeFromGroupRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonRemoveFromGroup,
            removeFromGroupRibbonButton_ExecuteEvent);
         selectGroupRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonSelectGroup,
            selectGroupRibbonButton_ExecuteEvent);

         labelTopRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonLabelTop,
            labelTopRibbonButton_ExecuteEvent);
         labelCenterRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonLabelCenter,
            labelCenterRibbonButton_ExecuteEvent);
         labelBottomRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonLabelBottom,
            labelBottomRibbonButton_ExecuteEvent);
         // Image commands are mostly plain buttons; show image is a toggle. The field for the
         // copy-to-clipboard command is named copyImageToClipboarRibbonButton, and its handler
         // uses the same spelling.
         addImageFromFileRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAddImageFromFile,
            addImageFromFileRibbonButton_ExecuteEvent);
         addImageFromClipboardRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAddImageFromClipboard,
            addImageFromClipboardRibbonButton_ExecuteEvent);
         removeImageRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonRemoveImage,
            removeImageRibbonButton_ExecuteEvent);
         showImageRibbonButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonShowImage,
            showImageRibbonButton_ExecuteEvent);
         grayscaleRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonGrayscale,
            grayscaleRibbonButton_ExecuteEvent);
         changeIntoStampRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonChangeIntoStamp,
            changeIntoStampRibbonButton_ExecuteEvent);
         saveImageToFileRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonSaveToFile,
            saveImageToFileRibbonButton_ExecuteEvent);
         copyImageToClipboarRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonCopyToClipboard,
            copyImageToClipboarRibbonButton_ExecuteEvent);
         // Resize and the four image style commands (center, clip, stretch, tile) are toggles; the
         // style ids sit next to the cmdButtonImageStyle drop-down registered earlier.
         resizeImageRibbonButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonResizeImage,
            resizeImageRibbonButton_ExecuteEvent);
         styleCenterRibbonButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonImageStyleCenter,
            styleCenterRibbonButton_ExecuteEvent);
         styleClipRibbonButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonImageStyleClip,
            styleClipRibbonButton_ExecuteEvent);
         styleStretchRibbonButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonImageStyleStretch,
            styleStretchRibbonButton_ExecuteEvent);
         styleTileRibbonButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonImageStyleTile,
            styleTileRibbonButton_ExecuteEvent);

         // Send to back and bring to front are the two ordering commands, both plain buttons.
         sendToBackRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonSendToBack,
            sendToBackRibbonButton_ExecuteEvent);
         bringToFrontRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonBringToFront,
            bringToFrontRibbonButton_ExecuteEvent);

         fitRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonFit,
            fitRibbonButton_ExecuteEvent);
         editTextRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonEditText,
            editTextRibbonButton_ExecuteEvent);
         rotateRightRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonRotateRight,
            rotateRightRibbonButton_ExecuteEvent);
         rotateLeftRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonRotateLeft,
            rotateLeftRibbonButton_ExecuteEvent);
         flipVerticalRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonFlipVertical,
            flipVerticalRibbonButton_ExecuteEvent);
         flipHorizontalRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonFlipHorizontal,
            flipHorizontalRibbonButton_ExecuteEvent);
         // The insert commands for symbol, title, subject, author and description are plain
         // buttons, each with its own handler.
         insertSymbolRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonInsertSymbol,
            insertSymbolRibbonButton_ExecuteEvent);
         insertTitleRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonInsertTitle,
            insertTitleRibbonButton_ExecuteEvent);
         insertSubjectRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonInsertSubject,
            insertSubjectRibbonButton_ExecuteEvent);
         insertAuthorRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonInsertAuthor,
            insertAuthorRibbonButton_ExecuteEvent);
         insertDescriptionRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonInsertDescription,
            insertDescriptionRibbonButton_ExecuteEvent);

         arrangeAllRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonArrangeAll,
            arrangeAllRibbonButton_ExecuteEvent);

         // Template editing is a toggle with a checked state, while moving elements to the
         // template or back to the album are one-shot buttons.
         editTemplateRibbonToggleButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonEditTemplate,
            editTemplateRibbonToggleButton_ExecuteEvent);
         moveToTemplateRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonMoveToTemplate,
            moveToTemplateRibbonButton_ExecuteEvent);
         moveToAlbumRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonMoveToAlbum,
            moveToAlbumRibbonButton_ExecuteEvent);

         // The rotation spinner is configured inline because its range is fixed in degrees rather
         // than in a measurement unit. It allows -180 to 180 with three decimals and a step of 1,
         // so one click on its arrows changes the value from 10.000 to 11.000.
         rotateSpinner = new RibbonSpinner(ribbon, (uint)RibbonMarkupCommands.cmdSpinnerRotate);
         rotateSpinner.DecimalPlaces = 3;
         rotateSpinner.MaxValue = (decimal)180;
         rotateSpinner.MinValue = (decimal)(-180);
         rotateSpinner.Increment = (decimal)1;
         // The representative string is set to the widest text the spinner should show: a minus
         // sign, three digits and three decimals, as in "-180.000". The label and tooltip texts
         // are then read by command id, as for the shapes gallery.
         rotateSpinner.RepresentativeString = "-180.000";
         rotateSpinner.ExecuteEvent += new EventHandler<RibbonLib.Controls.Events.ExecuteEventArgs>(rotateSpinner_ExecuteEvent);
         rotateSpinner.Label = GetRibbonLabelTitle(RibbonMarkupCommands.cmdSpinnerRotate);
         rotateSpinner.TooltipTitle = GetRibbonTooltipTitle(RibbonMarkupCommands.cmdSpinnerRotate);
         rotateSpinner.TooltipDescription = GetRibbonTooltipDescription(RibbonMarkupCommands.cmdSpinnerRotate);

         // Position and size spinners use InitMeasurementRibbonSpinner, which receives no range or
         // step from this method. Fixed aspect ratio is a check box wired through
         // InitRibbonCheckBox.
         leftSpinner = InitMeasurementRibbonSpinner(RibbonMarkupCommands.cmdSpinnerX,
            leftSpinner_ExecuteEvent);
         topSpinner = InitMeasurementRibbonSpinner(RibbonMarkupCommands.cmdSpinnerY,
            topSpinner_ExecuteEvent);
         widthSpinner = InitMeasurementRibbonSpinner(RibbonMarkupCommands.cmdSpinnerWidth,
            widthSpinner_ExecuteEvent);
         heightSpinner = InitMeasurementRibbonSpinner(RibbonMarkupCommands.cmdSpinnerHeight,
            heightSpinner_ExecuteEvent);
         fixedAspectRatioRibbonCheckBox = InitRibbonCheckBox(RibbonMarkupCommands.cmdFixedAspectRatio,
            fixedAspectRatioRibbonCheckBox_ExecuteEvent);

         // The four inner margin spinners, and the two stamp distance spinners after them, are
         // also measurement spinners with one handler each.
         innerMarginLeftSpinner = InitMeasurementRibbonSpinner(RibbonMarkupCommands.cmdSpinnerMarginLeft,
            innerMarginLeftSpinner_ExecuteEvent);
         innerMarginTopSpinner = InitMeasurementRibbonSpinner(RibbonMarkupCommands.cmdSpinnerMarginTop,
            innerMarginTopSpinner_ExecuteEvent);
         innerMarginRightSpinner = InitMeasurementRibbonSpinner(RibbonMarkupCommands.cmdSpinnerMarginRight,
            innerMarginRightSpinner_ExecuteEvent);
         innerMarginBottomSpinner = InitMeasurementRibbonSpinner(RibbonMarkupCommands.cmdSpinnerMarginBottom,
            innerMarginBottomSpinner_ExecuteEvent);

         stampDistanceTopSpinner = InitMeasurementRibbonSpinner(RibbonMarkupCommands.cmdSpinnerStampDistanceTop,
            stampDistanceTopSpinner_ExecuteEvent);
         stampDistanceBottomSpinner = InitMeasurementRibbonSpinner(RibbonMarkupCommands.cmdSpinnerStampDistanceBottom,
            stampDistanceBottomSpinner_ExecuteEvent);

         // Print on printer and hide border on overlap are toggles, and the overlap margin is
         // another measurement spinner.
         printOnPrinterRibbonToggleButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonPrintOnPrinter, printOnPrinterRibbonButton_ExecuteEvent);
         selectAllRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonSelectAll, selectAllRibbonButton_ExecuteEvent);
         hideBorderOnOverlapRibbonToggleButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonHideBorderOnOverlap, hideBorderOnOverlapRibbonToggleButton_ExecuteEvent);
         borderOverlapMarginSpinner = InitMeasurementRibbonSpinner(RibbonMarkupCommands.cmdSpinnerBorderOverlapMargin, borderOverlapMarginSpinner_ExecuteEvent);

         isMirrorableRibbonToggleButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonIsMirrorable, isMirrorableRibbonToggleButton_ExecuteEvent);
         // Line and fill colors each get a drop-down color picker. The line width and line style
         // galleries are built by InitRibbonDropDowGallery, which takes an items-source handler
         // first and an execute handler second, the same pair the shapes gallery subscribes to
         // inline.
         lineRibbonDropDownColorPicker = InitRibbonDropDownColorPicker(RibbonMarkupCommands.cmdDropDownColorPickerLine, lineRibbonDropDownColorPicker_ExecuteEvent);
         fillRibbonDropDownColorPicker = InitRibbonDropDownColorPicker(RibbonMarkupCommands.cmdDropDownColorPickerFill, fillRibbonDropDownColorPicker_ExecuteEvent);
         lineWidthDropDownGallery = InitRibbonDropDowGallery(RibbonMarkupCommands.cmdDropDownGalleryLineWidth, lineWidthDropDownGallery_ItemsSourceReady, lineWidthDropDownGallery_ExecuteEvent);
         lineStyleDropDownGallery = InitRibbonDropDowGallery(RibbonMarkupCommands.cmdDropDownGalleryLineStyle, lineStyleDropDownGallery_ItemsSourceReady, lineStyleDropDownGallery_ExecuteEvent);

         // The six label position toggles cover three horizontal positions (left, center, right)
         // and three vertical ones (top, center, bottom).
         labelPositionLeftRibbonButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonLabelPositionLeft, labelPositionLeftRibbonButton_ExecuteEvent);
         labelPositionCenterHorzRibbonButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonLabelPositionCenterHorz, labelPositionCenterHorzRibbonButton_ExecuteEvent);
         labelPositionRightRibbonButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonLabelPositionRight, labelPositionRightRibbonButton_ExecuteEvent);
         labelPositionTopRibbonButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonLabelPositionTop, labelPositionTopRibbonButton_ExecuteEvent);
         labelPositionCenterVertRibbonButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonLabelPositionCenterVert, labelPositionCenterVertRibbonButton_ExecuteEvent);
         labelPositionBottomRibbonButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonLabelPositionBottom, labelPositionBottomRibbonButton_ExecuteEvent);

         // Triangle and polygon orientation and corner style use the same gallery helper, each
         // with its own pair of handlers.
         triangleOrientationDropDownGallery = InitRibbonDropDowGallery(RibbonMarkupCommands.cmdDropDownGalleryTriangleOrientation, triangleOrientationDropDownGallery_ItemsSourceReady, triangleOrientationDropDownGallery_ExecuteEvent);
         polygonOrientationDropDownGallery = InitRibbonDropDowGallery(RibbonMarkupCommands.cmdDropDownGalleryPolygonOrientation, polygonOrientationDropDownGallery_ItemsSourceReady, polygonOrientationDropDownGallery_ExecuteEvent);

         cornerStyleDropDownGallery = InitRibbonDropDowGallery(RibbonMarkupCommands.cmdDropDownGalleryCornerStyle, cornerStyleDropDownGallery_ItemsSourceReady, cornerStyleDropDownGallery_ExecuteEvent);
         // The polygon edge count is configured inline as a whole number: DecimalPlaces 0, a step
         // of 1, and a range of 3 to 99 edges. "99" is therefore the widest text it has to show.
         polygonEdgesSpinner = new RibbonSpinner(ribbon, (uint)RibbonMarkupCommands.cmdSpinnerPolygonEdges);
         polygonEdgesSpinner.DecimalPlaces = 0;
         polygonEdgesSpinner.MaxValue = (decimal)99;
         polygonEdgesSpinner.MinValue = (decimal)3;
         polygonEdgesSpinner.Increment = (decimal)1;
         polygonEdgesSpinner.RepresentativeString = "99";
         polygonEdgesSpinner.ExecuteEvent += new EventHandler<RibbonLib.Controls.Events.ExecuteEventArgs>(polygonEdgesSpinner_ExecuteEvent);
         polygonEdgesSpinner.Label = GetRibbonLabelTitle(RibbonMarkupCommands.cmdSpinnerPolygonEdges);
         polygonEdgesSpinner.TooltipTitle = GetRibbonTooltipTitle(RibbonMarkupCommands.cmdSpinnerPolygonEdges);
         polygonEdgesSpinner.TooltipDescription = GetRibbonTooltipDescription(RibbonMarkupCommands.cmdSpinnerPolygonEdges);
         polygonEdgeLengthSpinner = InitMeasurementRibbonSpinner(RibbonMarkupCommands.cmdSpinnerPolygonEdgeLength, polygonEdgeLengthSpinner_ExecuteEvent);
         // These two assignments overwrite values set by InitMeasurementRibbonSpinner, so they
         // must stay after that call. In centimetres the step is 1.0 / 10.0 = 0.1 and the minimum
         // 0.5. In any other unit the step is 1.0 / 20.0 = 0.05 and the minimum 0.2. The unit is
         // read once here, while the ribbon is built.
         polygonEdgeLengthSpinner.Increment = (decimal)(ProgramSettings.MeasurementUnit == MeasurementUnitEnum.CM ? 1.0 / 10.0 : 1.0 / 20.0);
         polygonEdgeLengthSpinner.MinValue = (decimal)(ProgramSettings.MeasurementUnit == MeasurementUnitEnum.CM ? 0.5 : 0.2);
         cornerSizeSpinner = InitMeasurementRibbonSpinner(RibbonMarkupCommands.cmdSpinnerCornerSize, cornerSizeSpinner_ExecuteEvent);
         // The corner size spinner, by contrast, keeps whatever step and range
         // InitMeasurementRibbonSpinner gives it, and show rulers is a toggle.
         showRulersRibbonToggleButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonShowRulers, showRulersRibbonToggleButton_ExecuteEvent);

         // The zoom commands (100%, one page, two pages, page width) are plain buttons.
         zoom100RibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonZoom100,
            zoom100RibbonButton_ExecuteEvent);
         onePageRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonOnePage,
            onePageRibbonButton_ExecuteEvent);
         twoPagesRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonTwoPages,
            twoPagesRibbonButton_ExecuteEvent);
         pageWidthRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonPageWidth,
            pageWidthRibbonButton_ExecuteEvent);

         // Store properties, assign properties and assign settings are three separate commands
         // with their own handlers.
         storePropertiesRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonStoreProperties,
            storePropertiesRibbonButton_ExecuteEvent);
         assignPropertiesRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAssignProperties,
            assignPropertiesRibbonButton_ExecuteEvent);
         assignSettingsRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAssignSettings, 
            assignSettingsRibbonButton_ExecuteEvent);

         // The layout and arrange wizards and the acquire command are plain buttons.
         layoutWizardRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonLayoutWizard,
            layoutWizardRibbonButton_ExecuteEvent);
         arrangeWizardRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonArrangeWizard,
            arrangeWizardRibbonButton_ExecuteEvent);

         acquireRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonAcquire,
            acquireRibbonButton_ExecuteEvent);

         // Scan and analyse is a toggle with a separate plain close button, the same pairing used
         // for print preview and template selection. Catalog is a toggle too.
         scanAndAnalyseRibbonButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonScanAndAnalyse,
            scanAndAnalyseRibbonButton_ExecuteEvent);
         scanAndAnalyseCloseRibbonButton = InitRibbonButton(RibbonMarkupCommands.cmdButtonScanAndAnalyseClose,
               scanAndAnalyseCloseRibbonButton_ExecuteEvent);
         catalogRibbonToggleButton = InitRibbonToggleButton(RibbonMarkupCommands.cmdButtonCatalog,
            catalogRibbonToggleButton_ExecuteEvent);

         // InitRibbonState is called only after every field above has been assigned, so it sees
         // all controls already created and wired. Then a single application mode, 0, is passed to
         // SetModes; ribbon elements are shown according to the modes the markup assigns to them.
         InitRibbonState();

         // Set the modes of the application
         ribbon.SetModes(new byte[] { 0 });
      }
   }
}
