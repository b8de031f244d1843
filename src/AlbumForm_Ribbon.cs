/*
 * Keeps the album window's ribbon in step with the objects selected on the current page, and
 * handles several ribbon commands. InitRibbonValues reads the selection and filters it by object
 * type. It pushes a value into each control when all matching objects share it, or a neutral value
 * when they differ or none match. It then hands font state to InitRibbonFontControl, which reads
 * the active rich text box. The zoom buttons only set the track bar, the spinner and gallery
 * handlers write the ribbon value back through CurrentPage, and the ItemsSourceReady handlers draw
 * preview bitmaps whose order must match the lists later used for index lookups.
 */
namespace SAS {
    using Microsoft.VisualBasic.Devices;
    using Microsoft.VisualBasic.PowerPacks;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using SAS.Properties;
    using Twain;

    public partial class AlbumForm : Form {

        #region InitRibbonValues()
        /// <summary>
        /// Refreshes every selection-dependent ribbon control from CurrentPage. Each block uses the
        /// same pattern: take the first matching object's value and keep it only if All() matching
        /// objects equal it, otherwise show a neutral value. For example, two pictures 40 mm and 60
        /// mm wide give a width spinner of 0, while two 40 mm pictures give 40. Gallery indices of
        /// -1 become uint.MaxValue in the default unchecked cast, the same value the empty branches
        /// pass, so "mixed" and "nothing selected" both leave no item selected.
        /// </summary>
        protected void InitRibbonValues() {
            // With no page, every control keeps whatever it showed before; nothing is reset.
            if (CurrentPage == null) {
                return;
            }

            #region initialize RectObj
            // Position, size and the flags in this block apply to every selected object regardless
            // of type.
            List<RectObj> rol = CurrentPage.GetSelected();
            if (rol.Count > 0) {
                float f = rol[0].LeftMM;
                // The spinner is given the millimetre property as it stands here; any unit
                // handling is left to SetSpinnerValue.
                SetSpinnerValue(leftSpinner, rol.All(ro => ro.LeftMM == f) ? f : 0.0f);
                f = rol[0].TopMM;
                SetSpinnerValue(topSpinner, rol.All(ro => ro.TopMM == f) ? f : 0.0f);
                f = rol[0].WidthMM;
                SetSpinnerValue(widthSpinner, rol.All(ro => ro.WidthMM == f) ? f : 0.0f);
                f = rol[0].HeightMM;
                SetSpinnerValue(heightSpinner, rol.All(ro => ro.HeightMM == f) ? f : 0.0f);
                bool b = rol[0].IsAspectRatioFixed;
                SetCheckBoxValue(fixedAspectRatioRibbonCheckBox, rol.All(ro => ro.IsAspectRatioFixed == b) ? b : false);
                b = rol[0].PrintOnPrinter;
                SetToggleButtonValue(printOnPrinterRibbonToggleButton, rol.All(ro => ro.PrintOnPrinter == b) ? b : false);
                b = rol[0].HideBorderOnOverlap;
                SetToggleButtonValue(hideBorderOnOverlapRibbonToggleButton, rol.All(ro => ro.HideBorderOnOverlap == b) ? b : false);
                f = rol[0].BorderOverlapMargin;
                SetSpinnerValue(borderOverlapMarginSpinner, rol.All(ro => ro.BorderOverlapMargin == f) ? f : 0.0f);
                b = rol[0].IsMirrorable;
                SetToggleButtonValue(isMirrorableRibbonToggleButton, rol.All(ro => ro.IsMirrorable == b) ? b : false);
            }
            else {
                SetSpinnerValue(leftSpinner, 0.0f);
                SetSpinnerValue(topSpinner, 0.0f);
                SetSpinnerValue(widthSpinner, 0.0f);
                SetSpinnerValue(heightSpinner, 0.0f);
                SetCheckBoxValue(fixedAspectRatioRibbonCheckBox, false);
                SetToggleButtonValue(printOnPrinterRibbonToggleButton, false);
                SetToggleButtonValue(hideBorderOnOverlapRibbonToggleButton, false); SetSpinnerValue(borderOverlapMarginSpinner, 0.0f);
                SetToggleButtonValue(isMirrorableRibbonToggleButton, false);
            }
            #endregion

            #region initialize Stamp/Picture
            // Inner margins only make sense for stamps and pictures, so other selected types are
            // filtered out before comparing.
            rol = CurrentPage.GetSelected().Where(r => r is Stamp || r is Picture).ToList();
            if (rol.Count > 0) {
                float f = rol[0].InnerMarginLeft;
                SetSpinnerValue(innerMarginLeftSpinner, rol.All(ro => ro.InnerMarginLeft == f) ? f : 0.0f);
                f = rol[0].InnerMarginTop;
                SetSpinnerValue(innerMarginTopSpinner, rol.All(ro => ro.InnerMarginTop == f) ? f : 0.0f);
                f = rol[0].InnerMarginRight;
                SetSpinnerValue(innerMarginRightSpinner, rol.All(ro => ro.InnerMarginRight == f) ? f : 0.0f);
                f = rol[0].InnerMarginBottom;
                SetSpinnerValue(innerMarginBottomSpinner, rol.All(ro => ro.InnerMarginBottom == f) ? f : 0.0f);
            }
            else {
                SetSpinnerValue(innerMarginLeftSpinner, 0.0f);
                SetSpinnerValue(innerMarginTopSpinner, 0.0f);
                SetSpinnerValue(innerMarginRightSpinner, 0.0f);
                SetSpinnerValue(innerMarginBottomSpinner, 0.0f);
            }
            #endregion

            #region initialize Stamp
            // Selected labels that belong to a parent contribute that parent instead of
            // themselves, so selecting only a stamp's label still shows the stamp's label
            // distances. A stamp selected together with its own label appears twice, which does
            // not change the All() comparison.
            rol = CurrentPage.GetSelected().Where(r => r is Stamp).ToList(); rol.AddRange(CurrentPage.GetSelected().Where(ro => ro is Text && ro.ParentRectObj != null).Select(s => s.ParentRectObj));
            if (rol.Count > 0) {
                float f = (rol[0] as Stamp).DistanceLabelTopMM;
                SetSpinnerValue(stampDistanceTopSpinner, rol.All(ro => (ro as Stamp).DistanceLabelTopMM == f) ? f : 0.0f);
                f = (rol[0] as Stamp).DistanceLabelBottomMM;
                SetSpinnerValue(stampDistanceBottomSpinner, rol.All(ro => (ro as Stamp).DistanceLabelBottomMM == f) ? f : 0.0f);
            }
            else {
                SetSpinnerValue(stampDistanceTopSpinner, 0.0f);
                SetSpinnerValue(stampDistanceBottomSpinner, 0.0f);
            }
            #endregion

            #region initialize angle
            // Text and StampPolygon expose Angle separately rather than through RectObj, so both
            // the first value and each comparison pick the property by type.
            rol = CurrentPage.GetSelected().Where(ro => ro is Text || ro is StampPolygon).ToList();
            if (rol.Count > 0) {
                float f = (rol[0] is Text) ? (rol[0] as Text).Angle : (rol[0] as StampPolygon).Angle;
                SetSpinnerValue(rotateSpinner, rol.All(ro => ((ro is Text) ? (ro as Text).Angle : (ro as StampPolygon).Angle) == f) ? f : 0.0f);
            }
            else {
                SetSpinnerValue(rotateSpinner, 0.0f);
            }
            #endregion

            #region initialize StampPolygon
            rol = CurrentPage.GetSelected().Where(ro => ro is StampPolygon).ToList();
            if (rol.Count > 0) {
                int i = (rol[0] as StampPolygon).NrOfAngles;
                // Mixed edge counts show 3 rather than 0, and the empty branch below uses 3 as
                // well.
                SetSpinnerValue(polygonEdgesSpinner, rol.All(ro => (ro as StampPolygon).NrOfAngles == i) ? i : 3);
                float f = (rol[0] as StampPolygon).EdgeLengthMM;
                SetSpinnerValue(polygonEdgeLengthSpinner, rol.All(ro => (ro as StampPolygon).EdgeLengthMM == f) ? f : 0.0f);
            }
            else {
                SetSpinnerValue(polygonEdgesSpinner, 3.0f);
                SetSpinnerValue(polygonEdgeLengthSpinner, 0.0f);
            }
            #endregion

            #region initialize PenColor/PenWidth/PenDashStyle
            // Pen properties are shared by lines, stamps and borders, so a mixed selection of
            // these types is compared as one group.
            rol = CurrentPage.GetSelected().Where(ro => ro is Line || ro is Stamp || ro is Border).ToList();
            if (rol.Count > 0) {
                Color c = rol[0].PenColor;
                // The colour type is RGB only when all pen colours match; otherwise NoColor tells
                // the picker no single colour applies, and black is only a placeholder value.
                SetColorTypeValue(lineRibbonDropDownColorPicker, rol.All(ro => ro.PenColor == c) ? RibbonLib.Interop.SwatchColorType.RGB : RibbonLib.Interop.SwatchColorType.NoColor);
                SetColor(lineRibbonDropDownColorPicker, rol.All(ro => ro.PenColor == c) ? c : Color.Black);
                float f = rol[0].PenWidth;
                // A width not present in ribbonLineWidths gives IndexOf -1 and therefore no
                // gallery selection, even when all objects share it.
                SetDropDownGallerySelectedItem(lineWidthDropDownGallery, (uint)(rol.All(ro => ro.PenWidth == f) ? ribbonLineWidths.IndexOf(f) : -1));
                DashStyle d = rol[0].PenDashStyle;
                // The index comes from RectObj.LineStyles, so the line style gallery items must be
                // in that list's order.
                SetDropDownGallerySelectedItem(lineStyleDropDownGallery, (uint)(rol.All(ro => ro.PenDashStyle == d) ? RectObj.LineStyles.IndexOf(d) : -1));
            }
            else {
                SetColorTypeValue(lineRibbonDropDownColorPicker, RibbonLib.Interop.SwatchColorType.NoColor);
                SetColor(lineRibbonDropDownColorPicker, Color.Black);
                SetDropDownGallerySelectedItem(lineWidthDropDownGallery, uint.MaxValue);
                SetDropDownGallerySelectedItem(lineStyleDropDownGallery, uint.MaxValue);
            }
            #endregion

            #region initialize BackColor
            rol = CurrentPage.GetSelected().Where(ro => ro is Stamp).ToList();
            if (rol.Count > 0) {
                Color c = rol[0].BackColorRectObj;
                SetColorTypeValue(fillRibbonDropDownColorPicker, rol.All(ro => ro.BackColorRectObj == c) ? RibbonLib.Interop.SwatchColorType.RGB : RibbonLib.Interop.SwatchColorType.NoColor);
                SetColor(fillRibbonDropDownColorPicker, rol.All(ro => ro.BackColorRectObj == c) ? c : Color.Black);
            }
            else {
                SetColorTypeValue(fillRibbonDropDownColorPicker, RibbonLib.Interop.SwatchColorType.NoColor);
                // With no stamp selected the placeholder fill is white, whereas a mixed stamp
                // selection above uses black.
                SetColor(fillRibbonDropDownColorPicker, Color.White);
            }
            #endregion

            #region initialize ImageStyle
            // Objects without an image are skipped, so their image style does not affect the
            // buttons.
            rol = CurrentPage.GetSelected().Where(ro => (ro is Picture || ro is Stamp) && ro.Image != null).ToList();
            if (rol.Count > 0) {
                ImageStyleEnum ies = rol[0].ImageStyle;
                // The four style buttons act as a group: at most one is on, and none is on when
                // the styles differ.
                bool b = rol.All(ro => ro.ImageStyle == ies);
                SetToggleButtonValue(styleCenterRibbonButton, b && ies == ImageStyleEnum.psCenter, true);
                SetToggleButtonValue(styleClipRibbonButton, b && ies == ImageStyleEnum.psClip, true);
                SetToggleButtonValue(styleStretchRibbonButton, b && ies == ImageStyleEnum.psStretch, true);
                SetToggleButtonValue(styleTileRibbonButton, b && ies == ImageStyleEnum.psTile, true);
            }
            else {
                SetToggleButtonValue(styleCenterRibbonButton, false, true);
                SetToggleButtonValue(styleClipRibbonButton, false, true);
                SetToggleButtonValue(styleStretchRibbonButton, false, true);
                SetToggleButtonValue(styleTileRibbonButton, false, true);
            }
            #endregion

            #region initialize IsImageVisible
            // The show-image button is only taken from stamps that hold an image; pictures are not
            // included here.
            rol = CurrentPage.GetSelected().Where(ro => ro is Stamp && ro.Image != null).ToList();
            if (rol.Count > 0) {
                bool b = rol[0].IsImageVisible;
                SetToggleButtonValue(showImageRibbonButton, rol.All(ro => ro.IsImageVisible == b) ? b : false);
            }
            else {
                SetToggleButtonValue(showImageRibbonButton, false);
            }
            #endregion

            #region initialize TextPosition
            // Only labels attached to a parent object carry a text position shown on the ribbon;
            // free text objects are excluded.
            rol = CurrentPage.GetSelected().Where(ro => ro is Text && ro.ParentRectObj != null).ToList();
            if (rol.Count > 0) {
                TextPositionHorzEnum th = (rol[0] as Text).TextPositionHorz;
                bool b = rol.All(ro => (ro as Text).TextPositionHorz == th);
                SetToggleButtonValue(labelPositionLeftRibbonButton, b && th == TextPositionHorzEnum.phLeft, true);
                SetToggleButtonValue(labelPositionCenterHorzRibbonButton, b && th == TextPositionHorzEnum.phCenter, true);
                SetToggleButtonValue(labelPositionRightRibbonButton, b && th == TextPositionHorzEnum.phRight, true);
                TextPositionVertEnum tp = (rol[0] as Text).TextPositionVert;
                b = rol.All(ro => (ro as Text).TextPositionVert == tp);
                SetToggleButtonValue(labelPositionTopRibbonButton, b && tp == TextPositionVertEnum.pvTop, true);
                SetToggleButtonValue(labelPositionCenterVertRibbonButton, b && tp == TextPositionVertEnum.pvCenter, true);
                SetToggleButtonValue(labelPositionBottomRibbonButton, b && tp == TextPositionVertEnum.pvBottom, true);
            }
            else {
                SetToggleButtonValue(labelPositionLeftRibbonButton, false, true);
                SetToggleButtonValue(labelPositionCenterHorzRibbonButton, false, true);
                SetToggleButtonValue(labelPositionRightRibbonButton, false, true);
                SetToggleButtonValue(labelPositionTopRibbonButton, false, true);
                SetToggleButtonValue(labelPositionCenterVertRibbonButton, false, true);
                SetToggleButtonValue(labelPositionBottomRibbonButton, false, true);
            }
            #endregion

            #region initialize StampTriangle
            rol = CurrentPage.GetSelected().Where(ro => ro is StampTriangle).ToList();
            if (rol.Count > 0) {
                TriangleOrientationEnum tor = (rol[0] as StampTriangle).TriangleOrientation;
                bool b = rol.All(ro => (ro as StampTriangle).TriangleOrientation == tor);
                // The index is looked up in StampTriangle.TriangleOrientations, so the triangle
                // gallery items must follow that list's order.
                SetDropDownGallerySelectedItem(triangleOrientationDropDownGallery, (uint)(b ? StampTriangle.TriangleOrientations.IndexOf(tor) : -1));
            }
            else {
                SetDropDownGallerySelectedItem(triangleOrientationDropDownGallery, uint.MaxValue);
            }
            #endregion

            #region initialize StampPolygon
            rol = CurrentPage.GetSelected().Where(ro => ro is StampPolygon).ToList();
            if (rol.Count > 0) {
                PolygonOrientationEnum pol = (rol[0] as StampPolygon).PolygonOrientation;
                bool b = rol.All(ro => (ro as StampPolygon).PolygonOrientation == pol);
                // ribbonPolygonOrientations is the same list
                // polygonOrientationDropDownGallery_ItemsSourceReady iterates, so this index
                // matches the gallery item drawn for that orientation.
                SetDropDownGallerySelectedItem(polygonOrientationDropDownGallery, (uint)(b ? ribbonPolygonOrientations.IndexOf(pol) : -1));
            }
            else {
                SetDropDownGallerySelectedItem(polygonOrientationDropDownGallery, uint.MaxValue);
            }
            #endregion

            #region initialize Border
            rol = CurrentPage.GetSelected().Where(r => r is Border).ToList();
            if (rol.Count > 0) {
                float f = (rol[0] as Border).CornerSize;
                SetSpinnerValue(cornerSizeSpinner, rol.All(ro => ((Border)ro).CornerSize == f) ? f : 0.0f);
                int i = (rol[0] as Border).CornerId;
                // AvailableCornerIds is also the order in which
                // cornerStyleDropDownGallery_ItemsSourceReady adds items, so IndexOf gives the
                // matching gallery position.
                SetDropDownGallerySelectedItem(cornerStyleDropDownGallery, (uint)(rol.All(ro => ((Border)ro).CornerId == i) ? Border.AvailableCornerIds.ToList().IndexOf(i) : -1));
            }
            else {
                SetSpinnerValue(cornerSizeSpinner, 0.0f);
                SetDropDownGallerySelectedItem(cornerStyleDropDownGallery, uint.MaxValue);
            }
            #endregion

            #region initialize RibbonInRibbonSelectedItem
            // The shapes gallery highlights the page's current draw action only if the ribbon
            // offers it; any other action leaves no item selected.
            SetRibbonInRibbonSelectedItem(shapesGallery, (uint)(ribbonDrawActions.Contains(CurrentPage.DrawAction) ? ribbonDrawActions.IndexOf(CurrentPage.DrawAction) : -1));
            #endregion

            #region initialize RichFont
            // Font controls follow the rich text box the page reports as current, which may be
            // null when no text is being edited.
            RichTextBox rtb = CurrentPage.GetCurrentRichTextBox();
            InitRibbonFontControl(rtb);
            #endregion

            #region misc
            // Both rulers are always toggled together by
            // showRulersRibbonToggleButton_ExecuteEvent, so the vertical ruler's visibility stands
            // for both.
            SetToggleButtonValue(showRulersRibbonToggleButton, rulerVert.Visible, false);
            SetToggleButtonValue(showGridRibbonButton, Album.GridVisible, false);
            SetToggleButtonValue(showSnapLinesRibbonButton, Album.SnapLinesVisible, false);
            SetToggleButtonValue(showImageToolbarRibbonButton, imageToolbarForm != null && imageToolbarForm.Visible, false);
            SetToggleButtonValue(snapToGridRibbonButton, Album.SnapToGrid, false);
            // The disposed check matters because a closed form can still be referenced here; only
            // a live, visible form turns the button on.
            SetToggleButtonValue(scanAndAnalyseRibbonButton, scanAndAnalyseForm != null && !scanAndAnalyseForm.IsDisposed && scanAndAnalyseForm.Visible, false);
            SetToggleButtonValue(editTemplateRibbonToggleButton, album.IsTemplateEditing, false);
            // This button is set directly rather than through SetToggleButtonValue.
            catalogRibbonToggleButton.BooleanValue = catalogForm != null && catalogForm.Visible;
            #endregion
        }
        #endregion
        #region OperationToString(OperationEnum op)
        /// <summary>
        /// Looks up a localized string whose resource name equals the enum member name;
        /// ResourceManager.GetString returns null when no such resource exists.
        /// </summary>
        protected string OperationToString(OperationEnum op) {
            return Resources.ResourceManager.GetString(op.ToString());
        }
        #endregion
        #region InitRibbonFontControl(RichTextBox rtb)
        /// <summary>
        /// Copies the character formatting of the rich text box's selection into the ribbon font
        /// control, then sets vertical positioning and paragraph alignment.
        /// </summary>
        protected void InitRibbonFontControl(RichTextBox rtb) {
            // RichTextBox.SelectionFont is null when the selection spans more than one font, so
            // that case falls through to the NotAvailable state below, just like having no text
            // box.
            if (rtb != null && !rtb.IsDisposed && rtb.SelectionFont != null) {
                richFont.Family = rtb.SelectionFont.FontFamily.Name;
                richFont.Size = (decimal)rtb.SelectionFont.Size;
                richFont.Bold = rtb.SelectionFont.Bold ? RibbonLib.Interop.FontProperties.Set : RibbonLib.Interop.FontProperties.NotSet;
                richFont.Italic = rtb.SelectionFont.Italic ? RibbonLib.Interop.FontProperties.Set : RibbonLib.Interop.FontProperties.NotSet;
                richFont.Underline = rtb.SelectionFont.Underline ? RibbonLib.Interop.FontUnderline.Set : RibbonLib.Interop.FontUnderline.NotSet;
                richFont.Strikethrough = rtb.SelectionFont.Strikeout ? RibbonLib.Interop.FontProperties.Set : RibbonLib.Interop.FontProperties.NotSet;

                richFont.ForegroundColor = rtb.SelectionColor;
                richFont.BackgroundColor = rtb.SelectionBackColor;
            }
            else {
                richFont.Family = string.Empty;
                richFont.Size = 0.0M;
                richFont.Bold = RibbonLib.Interop.FontProperties.NotAvailable;
                richFont.Italic = RibbonLib.Interop.FontProperties.NotAvailable;
                richFont.Underline = RibbonLib.Interop.FontUnderline.NotAvailable;
                richFont.Strikethrough = RibbonLib.Interop.FontProperties.NotAvailable;

                richFont.ForegroundColor = Color.Black;
                richFont.BackgroundColor = Color.White;
            }

            // This part needs only a live text box, not a single font, so it still runs for
            // mixed-font selections.
            if (rtb != null && !rtb.IsDisposed) {
                // Only offsets of exactly -10, 0 and 10 are mapped; any other offset leaves the
                // ribbon's previous vertical position unchanged.
                switch (rtb.SelectionCharOffset) {
                    case -10:
                        richFont.VerticalPositioning = RibbonLib.Interop.FontVerticalPosition.SubScript;
                        break;
                    case 0:
                        richFont.VerticalPositioning = RibbonLib.Interop.FontVerticalPosition.NotSet;
                        break;
                    case 10:
                        richFont.VerticalPositioning = RibbonLib.Interop.FontVerticalPosition.SuperScript;
                        break;
                }
                // Exactly one alignment button is switched on, matching the three
                // HorizontalAlignment values.
                switch (rtb.SelectionAlignment) {
                    case HorizontalAlignment.Left:
                        textAlignLeftRibbonToggleButton.BooleanValue = true;
                        textAlignCenterRibbonToggleButton.BooleanValue = false;
                        textAlignRightRibbonToggleButton.BooleanValue = false;
                        break;
                    case HorizontalAlignment.Center:
                        textAlignLeftRibbonToggleButton.BooleanValue = false;
                        textAlignCenterRibbonToggleButton.BooleanValue = true;
                        textAlignRightRibbonToggleButton.BooleanValue = false;
                        break;
                    case HorizontalAlignment.Right:
                        textAlignLeftRibbonToggleButton.BooleanValue = false;
                        textAlignCenterRibbonToggleButton.BooleanValue = false;
                        textAlignRightRibbonToggleButton.BooleanValue = true;
                        break;
                }
            }
        }
        #endregion

        #region zoom100RibbonButton_ExecuteEvent(object sender, EventArgs e)
        protected void zoom100RibbonButton_ExecuteEvent(object sender, EventArgs e) {
            // The track bar value is a zoom percentage; setting it is what changes the zoom.
            trackBar.Value = 100;
        }
        #endregion
        #region onePageRibbonButton_ExecuteEvent(object sender, EventArgs e)
        protected void onePageRibbonButton_ExecuteEvent(object sender, EventArgs e) {
            // The smaller of the horizontal and vertical fit scales makes one whole page visible.
            // For example, scales of 0.8 and 0.65 give 65; the int cast truncates, so 0.659 also
            // gives 65.
            trackBar.Value = (int)(Math.Min(GetPageScaleHorz(1), GetPageScaleVert(1)) * 100);
        }
        #endregion
        #region twoPagesRibbonButton_ExecuteEvent(object sender, EventArgs e)
        protected void twoPagesRibbonButton_ExecuteEvent(object sender, EventArgs e) {
            // Fits two pages side by side in width but only one page in height, taking whichever
            // needs the smaller zoom.
            trackBar.Value = (int)(Math.Min(GetPageScaleHorz(2), GetPageScaleVert(1)) * 100);
        }
        #endregion
        #region pageWidthRibbonButton_ExecuteEvent(object sender, EventArgs e)
        protected void pageWidthRibbonButton_ExecuteEvent(object sender, EventArgs e) {
            // Fits a single page's width only; the page may then be taller than the view.
            trackBar.Value = (int)(GetPageScaleHorz(1) * 100);
        }
        #endregion

        #region showRulersRibbonToggleButton_ExecuteEvent(object sender, EventArgs e)
        protected void showRulersRibbonToggleButton_ExecuteEvent(object sender, EventArgs e) {
            rulerHorz.Visible = showRulersRibbonToggleButton.BooleanValue;
            rulerVert.Visible = showRulersRibbonToggleButton.BooleanValue;
        }
        #endregion

        #region cornerStyleDropDownGallery_ItemsSourceReady(object sender, EventArgs e)
        /// <summary>
        /// Rebuilds the corner style gallery by drawing one sample border for each id in
        /// Border.AvailableCornerIds, in that order, which the index lookups in InitRibbonValues
        /// and cornerStyleDropDownGallery_ExecuteEvent depend on.
        /// </summary>
        protected void cornerStyleDropDownGallery_ItemsSourceReady(object sender, EventArgs e) {
            RibbonLib.Interop.IUICollection itemCollection = cornerStyleDropDownGallery.ItemsSource;
            // Clearing first prevents duplicate items if the ribbon asks for the items source
            // again.
            itemCollection.Clear();

            foreach (int i in Border.AvailableCornerIds) {
                Bitmap b = new Bitmap(70, 70); // to create bitmap
                Border border = new Border(new BorderSettings(), 5, 5, 1.0f);
                border.PenWidth = 1.0f;
                // The end point lies at twice the bitmap size, so the 70×70 image clips the border
                // and shows mainly the corner near the 5,5 start point, which is where the corner
                // style is visible.
                border.UpdateEndPoint(new Point(b.Width * 2, b.Height * 2));
                border.CornerId = i;
                border.CornerSize = 10.0f;
                using (Graphics g = Graphics.FromImage(b)) {
                    // The sample is drawn at scale 1 with no offset, so the border's own
                    // coordinates map directly onto the bitmap.
                    border.Print(g, DPI, 1.0f, Point.Empty, Point.Empty);
                    itemCollection.Add(new RibbonLib.GalleryItemPropertySet() { ItemImage = ribbon.ConvertToUIImage(b), Label = Border.CornerIdToString(i) });
                }
            }
        }
        #endregion
        #region polygonEdgesSpinner_ExecuteEvent(object sender, EventArgs e)
        protected void polygonEdgesSpinner_ExecuteEvent(object sender, EventArgs e) {
            // The new edge count is only applied when CheckSpinnerValue accepts the spinner value;
            // the decimal is truncated to an int.
            if (CheckSpinnerValue(polygonEdgesSpinner)) {
                CurrentPage.SetPolygonEdges((int)polygonEdgesSpinner.DecimalValue);
            }
        }
        #endregion
        #region polygonEdgeLengthSpinner_ExecuteEvent(object sender, EventArgs e)
        protected void polygonEdgeLengthSpinner_ExecuteEvent(object sender, EventArgs e) {
            if (CheckSpinnerValue(polygonEdgeLengthSpinner)) {
                // In CM mode the spinner value is passed unchanged; otherwise it is read as inches
                // and converted with Util.InchToMM before reaching the page.
                CurrentPage.SetPolygonEdgeLength(ProgramSettings.MeasurementUnit == MeasurementUnitEnum.CM ? (float)polygonEdgeLengthSpinner.DecimalValue : Util.InchToMM((float)polygonEdgeLengthSpinner.DecimalValue));
            }
        }
        #endregion
        #region cornerStyleDropDownGallery_ExecuteEvent(object sender, RibbonLib.Controls.Events.ExecuteEventArgs e)
        protected void cornerStyleDropDownGallery_ExecuteEvent(object sender, RibbonLib.Controls.Events.ExecuteEventArgs e) {
            // The gallery raises this event for several property keys; only a change of the
            // selected item is acted on.
            if (e.Key.PropertyKey == RibbonLib.Interop.RibbonProperties.SelectedItem) {
                uint newSelected = (uint)e.CurrentValue.PropVariant.Value;
                // The selected position is mapped back through AvailableCornerIds, which relies on
                // the gallery being filled in that same order.
                CurrentPage.SetCornerId(Border.AvailableCornerIds[(int)newSelected]);
            }
        }
        #endregion
        #region cornerSizeSpinner_ExecuteEvent(object sender, EventArgs e)
        protected void cornerSizeSpinner_ExecuteEvent(object sender, EventArgs e) {
            if (CheckSpinnerValue(cornerSizeSpinner)) {
                // Same unit rule as the edge length: unchanged in CM mode, converted from inches
                // otherwise.
                CurrentPage.SetCornerSize(ProgramSettings.MeasurementUnit == MeasurementUnitEnum.CM ? (float)cornerSizeSpinner.DecimalValue : Util.InchToMM((float)cornerSizeSpinner.DecimalValue));
            }
        }
        #endregion
        #region polygonOrientationDropDownGallery_ItemsSourceReady(object sender, EventArgs e)
        /// <summary>
        /// Rebuilds the polygon orientation gallery with one preview per entry of
        /// ribbonPolygonOrientations, in the order InitRibbonValues uses for its index lookup.
        /// </summary>
        protected void polygonOrientationDropDownGallery_ItemsSourceReady(object sender, EventArgs e) {
            RibbonLib.Interop.IUICollection itemCollection = polygonOrientationDropDownGallery.ItemsSource;
            itemCollection.Clear();

            foreach (PolygonOrientationEnum po in ribbonPolygonOrientations) {
                Bitmap b = new Bitmap(50, 50); // to create bitmap
                StampPolygon stampPolygon = new StampPolygon(new StampPolygonSettings(), 5, 5, 1.0f);
                // The shape stops COMBO_BOX_FONT_SIZE short of the right and bottom edges of the
                // 50×50 bitmap.
                stampPolygon.UpdateEndPoint(new Point(b.Width - COMBO_BOX_FONT_SIZE, b.Height - COMBO_BOX_FONT_SIZE));
                stampPolygon.PolygonOrientation = po;
                // Every preview uses a five-sided polygon, so only the orientation differs between
                // items.
                stampPolygon.NrOfAngles = 5;
                using (Graphics g = Graphics.FromImage(b)) {
                    stampPolygon.Print(g, DPI, 1.0f, Point.Empty, Point.Empty);
                    // The label comes from PolygonOrientationToStringDictionary, so every
                    // orientation in ribbonPolygonOrientations needs an entry there.
                    itemCollection.Add(new RibbonLib.GalleryItemPropertySet() { ItemImage = ribbon.ConvertToUIImage(b), Label = StampPolygon.PolygonOrientationToStringDictionary[po] });
                }
            }
        }
        #endregion
    }
}
