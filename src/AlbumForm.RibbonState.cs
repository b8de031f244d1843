/*
 * Keeps the album window's ribbon in step with the current page and its selection: InitRibbonState
 * first decides which commands are enabled and then fills in the values. Every Set… helper writes
 * a control property only when it differs from the last value written. That last value is cached
 * in ribbonStates under the key "CommandID.Property". This avoids repeated calls into the ribbon
 * for unchanged state. A spinner value that the control does not accept is kept in spinnerFailures
 * instead.
 */
using RibbonLib;
using RibbonLib.Controls;
using RibbonLib.Controls.Events;
using RibbonLib.Interop;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace SAS
{
    public partial class AlbumForm : Form
    {
        #region Methods
        // Set the ribbon items  to the state of the currently  selected page(s)
        protected void InitRibbonState()
        {
            // The button is used as a marker for whether the ribbon controls exist at all; when it
            // is null, no ribbon method is called.
            if (pasteRibbonButton != null)  // MIssing controls in e. g. JobWizard
            {
                // Enabled state is set before the values, then the ribbon is switched to
                // application mode 0.
                InitRibbonEnabledDisabled();
                InitRibbonValues();
                ribbon.SetModes(new byte[] { 0 });
            }
        }

        /// <summary>
        /// Turns one control on or off through the ribbonStates cache, under the key
        /// "CommandID.Enabled". For example, CommandID 1005 gives "1005.Enabled". The control is
        /// written only on the first call for that key or when the flag changes.
        /// </summary>
        protected void SetRibbonItemEnabled(BaseRibbonControl c, bool enabled)
        {
            string key = String.Format("{0}.{1}", c.CommandID, "Enabled");
            // The unboxing cast assumes this key only ever holds a bool, which holds because only
            // this method writes keys ending in ".Enabled".
            if (!ribbonStates.ContainsKey(key) || (bool)ribbonStates[key] != enabled)
            {
                // The cache is updated before the type tests below, so the flag is recorded even
                // if no branch matches c.
                ribbonStates[key] = enabled;

                // The RibbonLib control classes are tested one by one so that Enabled is set on
                // the concrete type; the first match returns.
                var spinner = c as RibbonSpinner;
                if (spinner != null)
                {
                    spinner.Enabled = enabled;
                    return;
                }
                var button = c as RibbonButton;
                if (button != null)
                {
                    button.Enabled = enabled;
                    return;
                }
                var toggleButton = c as RibbonToggleButton;
                if (toggleButton != null)
                {
                    toggleButton.Enabled = enabled;
                    return;
                }
                var gallery = c as RibbonDropDownGallery;
                if (gallery != null)
                {
                    gallery.Enabled = enabled;
                    return;
                }
                var colorPicker = c as RibbonDropDownColorPicker;
                if (colorPicker != null)
                {
                    colorPicker.Enabled = enabled;
                    return;
                }
                var checkBox = c as RibbonCheckBox;
                if (checkBox != null)
                {
                    checkBox.Enabled = enabled;
                    return;
                }
            }
        }

        /// <summary>
        /// Derives each command's enabled flag from selection counts, page position, clipboard
        /// contents and album state. It returns without changes when no page is current.
        /// </summary>
        protected void InitRibbonEnabledDisabled()
        {
            if (CurrentPage == null)
                return;

            // Page-level commands (paste, cut, add and delete page) stay off for a Template album
            // or while its template is being edited.
            bool isTemplate = album is Template || album.IsTemplateEditing;

            // Counts only stamps with a non-zero GroupId, so the ungroup and group-membership
            // commands need at least one grouped stamp in the selection.
            int selGrpItems = CurrentPage.GetSelected().OfType<Stamp>().Where(s => s.GroupId != 0).Count();    // Number of selected group items in the selection
            int selItems = CurrentPage.GetSelected().Count;

            int selTexts = CurrentPage.GetSelected().OfType<Text>().Count(); // Number of selected text items in the selection
            // A text counts as linked when ParentRectObj is set; only such texts enable the
            // label-position buttons and the stamp-distance spinners.
            int selLinkedTexts = CurrentPage.GetSelected().OfType<Text>().Where(t => t.ParentRectObj != null).Count(); // Number of text items linked to a parent stamp

            int selStamps = CurrentPage.GetSelected().OfType<Stamp>().Count(); // Number of selected stamp items in the selection
            int selStampsWithImage = CurrentPage.GetSelected().OfType<Stamp>().Where(s => s.Image != null).Count(); // Number of selected stamp items with an image in the selection
            int selStampTriangles = CurrentPage.GetSelected().OfType<StampTriangle>().Count(t => true);
            int selStampPolygons = CurrentPage.GetSelected().OfType<StampPolygon>().Count(p => true);
            int selPictures = CurrentPage.GetSelected().OfType<Picture>().Count(); // Number of selected pictures in the selection
            int selBorders = CurrentPage.GetSelected().OfType<Border>().Count(); // Number of selected borders in the selection
            int selLines = CurrentPage.GetSelected().OfType<Line>().Count(); // Number of selected lines in the selection

            // Editing Ribbons
            // Arrange
            SetRibbonItemEnabled(pasteRibbonButton, GraphicsUtil.CanPasteFromClipboard());
            // Each count is computed once from GetSelected() above, and the calls below only
            // compare those numbers.
            SetRibbonItemEnabled(deleteRibbonButton, selItems >= 1);
            SetRibbonItemEnabled(pasteBitmapRibbonButton, GraphicsUtil.CanPasteBitmapFromClipboard());
            SetRibbonItemEnabled(pastePageRibbonButton, !isTemplate && GraphicsUtil.CanPastePageFromClipboard());
            // Cut and delete page need more than one page, so with a single page both stay
            // disabled.
            SetRibbonItemEnabled(cutPageRibbonButton, !isTemplate && album.PageList.Count > 1);
            SetRibbonItemEnabled(addPageRibbonButton, !isTemplate);
            SetRibbonItemEnabled(deletePageRibbonButton, !isTemplate && album.PageList.Count > 1);
            SetRibbonItemEnabled(undoRibbonButton, album.History.CanUndo);
            SetRibbonItemEnabled(redoRibbonButton, album.History.CanRedo);
            // The align commands need at least two selected items, while the distribute commands
            // further down need three.
            SetRibbonItemEnabled(alignLeftRibbonButton, selItems >= 2);
            SetRibbonItemEnabled(alignRightRibbonButton, selItems >= 2);
            SetRibbonItemEnabled(alignTopRibbonButton, selItems >= 2);
            SetRibbonItemEnabled(alignBottomRibbonButton, selItems >= 2);
            SetRibbonItemEnabled(alignCenterHorzRibbonButton, selItems >= 2);
            SetRibbonItemEnabled(alignCenterVertRibbonButton, selItems >= 2);
            SetRibbonItemEnabled(alignWidthRibbonButton, selItems >= 2);
            SetRibbonItemEnabled(alignHeightRibbonButton, selItems >= 2);
            SetRibbonItemEnabled(distributeHorzRibbonButton, selItems >= 3);
            SetRibbonItemEnabled(distributeVertRibbonButton, selItems >= 3);
            SetRibbonItemEnabled(centerHorzRibbonButton, selItems >= 1);
            SetRibbonItemEnabled(centerVertRibbonButton, selItems >= 1);
            // Snap commands need both snap lines on the page and at least one selected item.
            SetRibbonItemEnabled(snapLeftRibbonButton, CurrentPage.HasSnapLines && selItems >= 1);
            SetRibbonItemEnabled(snapRightRibbonButton, CurrentPage.HasSnapLines && selItems >= 1);
            SetRibbonItemEnabled(snapTopRibbonButton, CurrentPage.HasSnapLines && selItems >= 1);
            SetRibbonItemEnabled(snapBottomRibbonButton, CurrentPage.HasSnapLines && selItems >= 1);
            SetRibbonItemEnabled(snapCenterHorzRibbonButton, CurrentPage.HasSnapLines && selItems >= 1);
            SetRibbonItemEnabled(snapCenterVertRibbonButton, CurrentPage.HasSnapLines && selItems >= 1);
            SetRibbonItemEnabled(decreaseIndentRibbonButton, selTexts >= 1);
            SetRibbonItemEnabled(increaseIndentRibbonButton, selTexts >= 1);
            SetRibbonItemEnabled(textAlignLeftRibbonToggleButton, selTexts >= 1);
            SetRibbonItemEnabled(textAlignCenterRibbonToggleButton, selTexts >= 1);
            SetRibbonItemEnabled(textAlignRightRibbonToggleButton, selTexts >= 1);

            // These use the page's index in PageList. With 5 pages and the current page at index
            // 4, first and previous are on, next and last are off. A page missing from the list
            // gives -1, which disables first/previous and enables next/last.
            SetRibbonItemEnabled(firstPageRibbonButton, album.PageList.IndexOf(CurrentPage) > 0);
            SetRibbonItemEnabled(previousPageRibbonButton, album.PageList.IndexOf(CurrentPage) > 0);
            SetRibbonItemEnabled(nextPageRibbonButton, album.PageList.IndexOf(CurrentPage) < album.PageList.Count - 1);
            SetRibbonItemEnabled(lastRibbonButton, album.PageList.IndexOf(CurrentPage) < album.PageList.Count - 1);
            SetRibbonItemEnabled(groupRibbonButton, selStamps >= 1);
            SetRibbonItemEnabled(ungroupRibbonButton, selGrpItems >= 1);
            SetRibbonItemEnabled(addToGroupRibbonButton, selGrpItems >= 1);
            SetRibbonItemEnabled(removeFromGroupRibbonButton, selGrpItems >= 1);
            SetRibbonItemEnabled(selectGroupRibbonButton, selGrpItems >= 1);

            //2  Stamp
            SetRibbonItemEnabled(labelTopRibbonButton, selStamps >= 1);
            SetRibbonItemEnabled(labelCenterRibbonButton, selStamps >= 1);
            SetRibbonItemEnabled(labelBottomRibbonButton, selStamps >= 1);
            SetRibbonItemEnabled(addImageFromFileRibbonButton, selStamps >= 1);
            // Adding an image from the clipboard needs both a selected stamp and a bitmap on the
            // clipboard.
            SetRibbonItemEnabled(addImageFromClipboardRibbonButton, selStamps >= 1 && GraphicsUtil.CanPasteBitmapFromClipboard());
            SetRibbonItemEnabled(removeImageRibbonButton, selStampsWithImage >= 1);
            SetRibbonItemEnabled(showImageRibbonButton, selStampsWithImage >= 1);
            SetRibbonItemEnabled(grayscaleRibbonButton, selStampsWithImage >= 1 || selPictures >= 1);
            SetRibbonItemEnabled(changeIntoStampRibbonButton, selPictures >= 1);
            SetRibbonItemEnabled(saveImageToFileRibbonButton, selStampsWithImage >= 1 || selPictures >= 1);
            SetRibbonItemEnabled(copyImageToClipboarRibbonButton, selStampsWithImage >= 1 || selPictures >= 1);
            SetRibbonItemEnabled(sendToBackRibbonButton, selItems >= 1);
            SetRibbonItemEnabled(bringToFrontRibbonButton, selItems >= 1);
            SetRibbonItemEnabled(fitRibbonButton, selStampsWithImage >= 1 || selTexts >= 1 || selBorders >= 1);
            SetRibbonItemEnabled(editTextRibbonButton, selTexts >= 1);
            SetRibbonItemEnabled(editTemplateRibbonToggleButton, album.Template != null);
            // Move to template and move to album depend on the template editing flag, so at most
            // one of them is enabled at a time.
            SetRibbonItemEnabled(moveToTemplateRibbonButton, album.Template != null && !album.IsTemplateEditing && selItems >= 1);
            SetRibbonItemEnabled(moveToAlbumRibbonButton, album.Template != null && album.IsTemplateEditing && selItems >= 1);
            SetRibbonItemEnabled(rotateRightRibbonButton, selItems >= 1);
            SetRibbonItemEnabled(rotateLeftRibbonButton, selItems >= 1);
            SetRibbonItemEnabled(flipVerticalRibbonButton, selItems >= 1);
            SetRibbonItemEnabled(flipHorizontalRibbonButton, selItems >= 1);
            // Rotation by spinner applies only to texts and polygon stamps, not to the other item
            // types.
            SetRibbonItemEnabled(rotateSpinner, selTexts >= 1 || selStampPolygons >= 1);
            SetRibbonItemEnabled(insertSymbolRibbonButton, CurrentPage.IsEditing);
            SetRibbonItemEnabled(leftSpinner, selItems >= 1);
            SetRibbonItemEnabled(topSpinner, selItems >= 1);
            SetRibbonItemEnabled(widthSpinner, selItems >= 1);
            SetRibbonItemEnabled(heightSpinner, selItems >= 1);
            SetRibbonItemEnabled(fixedAspectRatioRibbonCheckBox, selItems >= 1);
            SetRibbonItemEnabled(innerMarginLeftSpinner, selStamps >= 1 || selPictures >= 1);
            SetRibbonItemEnabled(innerMarginTopSpinner, selStamps >= 1 || selPictures >= 1);
            SetRibbonItemEnabled(innerMarginRightSpinner, selStamps >= 1 || selPictures >= 1);
            SetRibbonItemEnabled(innerMarginBottomSpinner, selStamps >= 1 || selPictures >= 1);
            SetRibbonItemEnabled(stampDistanceTopSpinner, selStamps >= 1 || selLinkedTexts >= 1);
            SetRibbonItemEnabled(stampDistanceBottomSpinner, selStamps >= 1 || selLinkedTexts >= 1);
            SetRibbonItemEnabled(printOnPrinterRibbonToggleButton, selItems >= 1);
            SetRibbonItemEnabled(hideBorderOnOverlapRibbonToggleButton, selItems >= 1);
            // Mirroring is only offered when the album uses mirrored margins.
            SetRibbonItemEnabled(isMirrorableRibbonToggleButton, selItems >= 1 && album.MirrorMargins);
            SetRibbonItemEnabled(borderOverlapMarginSpinner, selItems >= 1);
            SetRibbonItemEnabled(lineRibbonDropDownColorPicker, selStamps >= 1 || selBorders >= 1 || selLines >= 1 || selPictures >= 1);
            SetRibbonItemEnabled(fillRibbonDropDownColorPicker, selStamps >= 1);
            SetRibbonItemEnabled(lineWidthDropDownGallery, selStamps >= 1 || selBorders >= 1 || selLines >= 1 || selPictures >= 1);
            SetRibbonItemEnabled(lineStyleDropDownGallery, selStamps >= 1 || selBorders >= 1 || selLines >= 1 || selPictures >= 1);
            SetRibbonItemEnabled(resizeImageRibbonButton, selStampsWithImage >= 1 || selPictures >= 1);
            SetRibbonItemEnabled(styleCenterRibbonButton, selStampsWithImage >= 1 || selPictures >= 1);
            SetRibbonItemEnabled(styleClipRibbonButton, selStampsWithImage >= 1 || selPictures >= 1);
            SetRibbonItemEnabled(styleStretchRibbonButton, selStampsWithImage >= 1 || selPictures >= 1);
            SetRibbonItemEnabled(styleTileRibbonButton, selStampsWithImage >= 1 || selPictures >= 1);
            SetRibbonItemEnabled(labelPositionLeftRibbonButton, selLinkedTexts >= 1);
            SetRibbonItemEnabled(labelPositionCenterHorzRibbonButton, selLinkedTexts >= 1);
            SetRibbonItemEnabled(labelPositionRightRibbonButton, selLinkedTexts >= 1);
            SetRibbonItemEnabled(labelPositionTopRibbonButton, selLinkedTexts >= 1);
            SetRibbonItemEnabled(labelPositionCenterVertRibbonButton, selLinkedTexts >= 1);
            SetRibbonItemEnabled(labelPositionBottomRibbonButton, selLinkedTexts >= 1);
            SetRibbonItemEnabled(triangleOrientationDropDownGallery, selStampTriangles >= 1);
            SetRibbonItemEnabled(polygonOrientationDropDownGallery, selStampPolygons >= 1);
            SetRibbonItemEnabled(polygonEdgesSpinner, selStampPolygons >= 1);
            SetRibbonItemEnabled(polygonEdgeLengthSpinner, selStampPolygons >= 1);
            SetRibbonItemEnabled(cornerSizeSpinner, selBorders >= 1);
            SetRibbonItemEnabled(cornerStyleDropDownGallery, selBorders >= 1);
            SetRibbonItemEnabled(storePropertiesRibbonButton, selItems >= 1);
            // Assigning properties also needs properties previously stored on the album in
            // PropertiesRectObj.
            SetRibbonItemEnabled(assignPropertiesRibbonButton, selItems >= 1 && album.PropertiesRectObj != null);
            SetRibbonItemEnabled(arrangeWizardRibbonButton, selStamps >= 1);
            SetRibbonItemEnabled(saveTemplateRibbonButton, album.Template != null);
            // This button is set directly rather than through SetRibbonItemEnabled, so it skips
            // the cache and is written on every call. It is on when the printer settings are valid
            // and no visible print preview control is shown.
            printPreviewRibbonButton.Enabled = printDialog1.PrinterSettings.IsValid && (printPreviewControl == null || !printPreviewControl.Visible);
        }

        // Generic method for setting spinner values, filtering updates when no change
        // and adjusting potential overflow errors resulting from unit conversions
        protected void SetSpinnerValue(RibbonSpinner c, float value)
        {
            // The cache holds the raw float passed in, before any unit conversion.
            string key = String.Format("{0}.{1}", c.CommandID, "DecimalValue");
            if (!ribbonStates.ContainsKey(key) || (float)ribbonStates[key] != value)
            {
                ribbonStates[key] = value;
                // Spinners show the value in the current unit. The value is stored in millimetres,
                // and for inches it is converted with Util.MMToInch before it is assigned. The
                // cache keeps the raw millimetre float, so a change of unit clears the cache
                // (ApplyProgramSettings) to resend the values.
                decimal val = (ProgramSettings.MeasurementUnit == MeasurementUnitEnum.CM) ? (decimal)value : (decimal)Util.MMToInch(value);
                // The value is read back right after it is written, to see whether the control
                // kept it.
                c.DecimalValue = val;
                // Failure: save the value in a separate location
                if (c.DecimalValue != val)
                {
                    // The failed value is kept per CommandID. The cache already holds the new
                    // float, so a repeated call with the same value will not write it again.
                    spinnerFailures[c.CommandID] = val;
                    return;
                }
                else
                    spinnerFailures.Remove(c.CommandID);    // If there was a failure, remove it
            }
        }

        /// <summary>
        /// Sets a toggle button's checked state through the cache under "CommandID.BooleanValue".
        /// When adjustImage is true, the small image follows the state: SelectedItemBmp when
        /// checked, none when unchecked.
        /// </summary>
        protected void SetToggleButtonValue(RibbonToggleButton c, bool b, bool adjustImage = false)
        {
            string key = String.Format("{0}.{1}", c.CommandID, "BooleanValue");
            if (!ribbonStates.ContainsKey(key) || (bool)ribbonStates[key] != b)
            {
                ribbonStates[key] = b;
                c.BooleanValue = b;
                // The image changes only together with a value change, because it sits inside the
                // cache test.
                if (adjustImage)
                {
                    if (b == true)
                        c.SmallImage = ribbon.ConvertToUIImage(SelectedItemBmp); // New SMallImage
                    else
                        c.SmallImage = null; // Reset small image
                }
            }
        }

        // Check box differs from toggle button only when it comes to user interface feedback (white checkmark)
        protected void SetCheckBoxValue(RibbonCheckBox c, bool b)
        {
            // Uses the same key suffix as toggle buttons but always swaps the small image, whereas
            // toggle buttons only do so on request.
            string key = String.Format("{0}.{1}", c.CommandID, "BooleanValue");
            if (!ribbonStates.ContainsKey(key) || (bool)ribbonStates[key] != b)
            {
                ribbonStates[key] = b;
                c.BooleanValue = b;
                if (b == true)
                    c.SmallImage = ribbon.ConvertToUIImage(SelectedItemBmp); // New SMallImage
                else
                    c.SmallImage = null; // Reset small image
            }
        }

        /// <summary>
        /// The color type has its own cache key, separate from the color itself, so each is written
        /// only when it changes.
        /// </summary>
        protected void SetColorTypeValue(RibbonDropDownColorPicker c, SwatchColorType value)
        {
            string key = String.Format("{0}.{1}", c.CommandID, "ColorType");
            if (!ribbonStates.ContainsKey(key) || (SwatchColorType)ribbonStates[key] != value)
            {
                ribbonStates[key] = value;
                c.ColorType = value;
            }
        }
        protected void SetColor(RibbonDropDownColorPicker c, Color value)
        {
            string key = String.Format("{0}.{1}", c.CommandID, "Color");
            // System.Drawing.Color equality compares name and known-color state as well as ARGB,
            // so Color.Red and FromArgb(255, 0, 0) count as different and are written again.
            if (!ribbonStates.ContainsKey(key) || (Color)ribbonStates[key] != value)
            {
                ribbonStates[key] = value;
                c.Color = value;
            }
        }
        /// <summary>
        /// The selected gallery entry is cached as a uint index under "CommandID.SelectedItem".
        /// </summary>
        protected void SetDropDownGallerySelectedItem(RibbonDropDownGallery c, uint value)
        {
            string key = String.Format("{0}.{1}", c.CommandID, "SelectedItem");
            if (!ribbonStates.ContainsKey(key) || (uint)ribbonStates[key] != value)
            {
                ribbonStates[key] = value;
                c.SelectedItem = value;
            }
        }

        /// <summary>
        /// Works the same way as the drop-down gallery setter, but for an in-ribbon gallery.
        /// </summary>
        protected void SetRibbonInRibbonSelectedItem(RibbonInRibbonGallery c, uint value)
        {
            string key = String.Format("{0}.{1}", c.CommandID, "SelectedItem");
            if (!ribbonStates.ContainsKey(key) || (uint)ribbonStates[key] != value)
            {
                ribbonStates[key] = value;
                c.SelectedItem = value;
            }
        }
        #endregion
    }
}
