/*
 * Connects the ribbon's commands to the album and to its current page: pages, page numbers, view
 * settings, the shapes gallery, editing, spinners, arranging and appearance. Most handlers do
 * their work and then call InitRibbonState, so the ribbon shows the new state after every command.
 * Handlers that change the page set, the draw action or the page numbers first call
 * CurrentPage.EndEdit, so an edit in progress is closed before anything else moves. Each gallery
 * is filled in its ItemsSourceReady handler by walking a list in order. Its ExecuteEvent handler
 * then reads that same list at the selected index, so both handlers must use the same list in the
 * same order. Spinner values pass through CheckSpinnerValue and are converted to millimetres by
 * GetSpinnerValueMM before they reach the page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using RibbonLib.Controls;
using RibbonLib.Controls.Events;
using RibbonLib.Interop;
using SAS.Properties;

namespace SAS
{
    public partial class AlbumForm : Form
    {
        #region Pages

        protected void addPageRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // The edit on the page that is current now is closed before AddPage runs. The scroll
            // then goes to whichever page is current once AddPage returns.
            CurrentPage.EndEdit();
            AddPage();
            scrollPanel.ForceScrollControlIntoView(CurrentPage);
            InitRibbonState();
        }

        protected void deletePageRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // DeletePage gets the page that is current when the button is pressed. InitRibbonState
            // runs afterwards so the ribbon matches the album without that page.
            DeletePage(CurrentPage);
            InitRibbonState();
        }

        protected void copyPageRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.CopyPageToClipboard();
            InitRibbonState();
        }

        protected void cutPageRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // The copy must come before the delete, while CurrentPage still names the page being
            // cut.
            CurrentPage.CopyPageToClipboard();
            DeletePage(CurrentPage);
            InitRibbonState();
        }

        protected void pastePageRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // A null result is skipped below, so nothing is inserted and no edit is ended. The
            // ribbon is refreshed either way.
            Page page = Page.PastePageFromClipboard();
            // The pasted page goes after the current page.
            if (page != null)
            {
                // As with adding a page, the open edit is closed before the page set changes.
                CurrentPage.EndEdit();
                AddPage(page, CurrentPage);
                scrollPanel.ForceScrollControlIntoView(CurrentPage);
            }
            InitRibbonState();
        }

        protected void firstPageRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // First() and Last() throw InvalidOperationException on an empty sequence, so these
            // two buttons need at least one page in PageList.
            SelectPage(album.PageList.First());
        }

        protected void previousPageRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            SelectPage(album.GetPreviousPage(1));
        }

        protected void nextPageRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            SelectPage(album.GetNextPage(1));
        }

        protected void lastPageRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            SelectPage(album.PageList.Last());
        }

        /// <summary>
        /// The navigation buttons all select a page through this method. It closes the edit on the
        /// current page before the target is marked selected, then scrolls the target into view and
        /// refreshes the ribbon.
        /// </summary>
        protected void SelectPage(Page page)
        {
            CurrentPage.EndEdit();
            page.IsSelected = true;
            scrollPanel.ForceScrollControlIntoView(page);
            InitRibbonState();
        }

        protected void goToPageRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            GoToPage();
        }

        #endregion

        #region Page numbers

        protected void addPageNumberTopLeftRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            AddPageNumbers(PageNumberLocationEnum.TopLeft);
        }

        protected void addPageNumberTopCenterRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            AddPageNumbers(PageNumberLocationEnum.TopCenter);
        }

        protected void addPageNumberTopRightRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            AddPageNumbers(PageNumberLocationEnum.TopRight);
        }

        protected void addPageNumberBottomLeftRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            AddPageNumbers(PageNumberLocationEnum.BottomLeft);
        }

        protected void addPageNumberBottomCenterRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            AddPageNumbers(PageNumberLocationEnum.BottomCenter);
        }

        protected void addPageNumberBottomRightRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            AddPageNumbers(PageNumberLocationEnum.BottomRight);
        }

        /// <summary>
        /// Each of the six location buttons passes its own PageNumberLocationEnum member here. The
        /// edit is closed first, then the album adds the numbers at that location.
        /// </summary>
        protected void AddPageNumbers(PageNumberLocationEnum location)
        {
            CurrentPage.EndEdit();
            album.AddPageNumbers(location);
            InitRibbonState();
        }

        protected void editPageNumberRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // EditPageNumber runs between closing the edit and refreshing the ribbon, the same
            // order the other page-number commands use.
            CurrentPage.EndEdit();
            EditPageNumber();
            InitRibbonState();
        }

        protected void removePageNumbersRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            // The removal goes through the album rather than the current page.
            album.RemovePageNumbers();
            InitRibbonState();
        }

        protected void renumberPagesRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            album.RenumberPages(0, false);
            InitRibbonState();
        }

        #endregion

        #region View

        protected void showGridRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // Each view toggle copies its own BooleanValue into the matching Album setting, so the
            // setting follows the toggle as it stands after the click.
            Album.GridVisible = showGridRibbonButton.BooleanValue;
            InitRibbonState();
        }

        protected void snapToGridRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            Album.SnapToGrid = snapToGridRibbonButton.BooleanValue;
            InitRibbonState();
        }

        protected void showSnapLinesRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            Album.SnapLinesVisible = showSnapLinesRibbonButton.BooleanValue;
            InitRibbonState();
        }

        #endregion

        #region Shapes

        /// <summary>
        /// One item for each draw action of the ribbon, with its image of imageListShapes at the
        /// same index.
        /// </summary>
        protected void shapesGallery_ItemsSourceReady(object sender, EventArgs e)
        {
            // The collection is cleared first, so it holds only the items added below, even if
            // this event is raised again.
            IUICollection itemCollection = shapesGallery.ItemsSource;
            itemCollection.Clear();
            for (int i = 0; i < ribbonDrawActions.Count; i++)
            {
                // Item i takes image i of imageListShapes and the label of draw action i. The
                // image list must therefore hold at least ribbonDrawActions.Count images, in the
                // same order as the actions.
                itemCollection.Add(new RibbonLib.GalleryItemPropertySet() { ItemImage = ribbon.ConvertToUIImage((Bitmap)imageListShapes.Images[i]), Label = Page.DrawActionToStringDictionary[ribbonDrawActions[i]] });
            }
        }

        protected void shapesGallery_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // Only a change of the selected item acts; any other property key raised through this
            // event is ignored.
            if (e.Key.PropertyKey == RibbonProperties.SelectedItem)
            {
                // The selected index comes as a uint inside the PROPVARIANT. It is the position of
                // an item added in shapesGallery_ItemsSourceReady, so the third item (index 2)
                // picks ribbonDrawActions[2].
                uint newSelected = (uint)e.CurrentValue.PropVariant.Value;
                // The edit is closed before the page's draw action changes.
                CurrentPage.EndEdit();
                CurrentPage.DrawAction = ribbonDrawActions[(int)newSelected];
                InitRibbonState();
            }
        }

        #endregion

        #region Edit

        protected void selectAllRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // ToggleSelectAll acts on the current page only, and its result is left to the page.
            CurrentPage.ToggleSelectAll();
            InitRibbonState();
        }

        protected void deleteRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.DeleteSelected();
            InitRibbonState();
        }

        protected void cutRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.CutToClipboard();
            InitRibbonState();
        }

        protected void copyRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.CopyToClipboard();
            InitRibbonState();
        }

        protected void pasteRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.PasteFromClipboard();
            InitRibbonState();
        }

        protected void pasteBitmapRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.PasteImageFromClipboard();
            InitRibbonState();
        }

        protected void undoRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // Undo and Redo go through Album, not through CurrentPage like the other edit
            // commands.
            Album.Undo();
            InitRibbonState();
        }

        protected void redoRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            Album.Redo();
            InitRibbonState();
        }

        #endregion

        #region Spinners

        /// <summary>
        /// Tells whether the value of a spinner may be given to the selection. A value outside the
        /// spinner's range (the range can change under a value, as with the measurement unit) is
        /// refused with a message, and the spinner shows the selection's value again. An accepted
        /// value is what the spinner shows from now on, so a value it could not take from the
        /// selection (kept by SetSpinnerValue in spinnerFailures) no longer stands.
        /// </summary>
        protected bool CheckSpinnerValue(RibbonSpinner spinner)
        {
            // The check uses the spinner's current bounds. With MinValue 0 and MaxValue 300, a
            // typed 350 fails here, while 0 and 300 themselves pass.
            if (spinner.DecimalValue < spinner.MinValue || spinner.DecimalValue > spinner.MaxValue)
            {
                // The resource string gets the two bounds as its first and second arguments. Each
                // bound is the number followed by the spinner's FormatString, so 0 and 300 become
                // "0" and "300" with that string appended.
                MessageBox.Show(string.Format(Resources.ResourceManager.GetString("AlbumForm_MsgSpinnerValueOutOfRange"), spinner.MinValue + spinner.FormatString, spinner.MaxValue + spinner.FormatString),
                    Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Information);
                // After the message the spinner is reset, and false tells the caller to leave the
                // selection unchanged.
                ResetSpinnerValue(spinner);
                return false;
            }
            // Only an accepted value reaches this line, so a value that was refused leaves any
            // entry for this command in spinnerFailures in place.
            spinnerFailures.Remove(spinner.CommandID);
            return true;
        }

        /// <summary>
        /// Shows the selection's value in the spinner again in place of one that was refused.
        /// </summary>
        protected void ResetSpinnerValue(RibbonSpinner spinner)
        {
            // The stored state is keyed "<CommandID>.DecimalValue", so a spinner with CommandID
            // 1010 uses "1010.DecimalValue". Dropping that entry before InitRibbonState lets the
            // spinner's value be set again, not kept from the refused input.
            ribbonStates.Remove(String.Format("{0}.{1}", spinner.CommandID, "DecimalValue"));
            InitRibbonState();
        }

        /// <summary>
        /// The value of a measurement spinner in millimetres, whatever unit it shows.
        /// </summary>
        protected float GetSpinnerValueMM(RibbonSpinner spinner)
        {
            // With the CM setting the spinner's number is returned unscaled, as millimetres. Any
            // other unit sends the number through Util.InchToMM.
            return ProgramSettings.MeasurementUnit == MeasurementUnitEnum.CM ? (float)spinner.DecimalValue : Util.InchToMM((float)spinner.DecimalValue);
        }

        protected void leftSpinner_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // A refused value stops here. CheckSpinnerValue has already shown the message and
            // reset the spinner, so the page is left unchanged.
            if (CheckSpinnerValue(leftSpinner))
            {
                CurrentPage.SetLeftMM(GetSpinnerValueMM(leftSpinner));
                InitRibbonState();
            }
        }

        protected void topSpinner_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            if (CheckSpinnerValue(topSpinner))
            {
                CurrentPage.SetTopMM(GetSpinnerValueMM(topSpinner));
                InitRibbonState();
            }
        }

        protected void widthSpinner_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            if (CheckSpinnerValue(widthSpinner))
            {
                // Width and height are converted separately; how they interact with a fixed aspect
                // ratio is left to the page.
                CurrentPage.SetWidthMM(GetSpinnerValueMM(widthSpinner));
                InitRibbonState();
            }
        }

        protected void heightSpinner_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            if (CheckSpinnerValue(heightSpinner))
            {
                CurrentPage.SetHeightMM(GetSpinnerValueMM(heightSpinner));
                InitRibbonState();
            }
        }

        protected void fixedAspectRatioRibbonCheckBox_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // A check box has no range to test, so its value goes to the page directly.
            CurrentPage.SetFixedAspectRatio(fixedAspectRatioRibbonCheckBox.BooleanValue);
            InitRibbonState();
        }

        protected void innerMarginLeftSpinner_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            if (CheckSpinnerValue(innerMarginLeftSpinner))
            {
                // Each inner-margin side has its own spinner, checked, converted and passed on in
                // the same way.
                CurrentPage.SetInnerMarginLefMM(GetSpinnerValueMM(innerMarginLeftSpinner));
                InitRibbonState();
            }
        }

        protected void innerMarginTopSpinner_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            if (CheckSpinnerValue(innerMarginTopSpinner))
            {
                CurrentPage.SetInnerMarginTopMM(GetSpinnerValueMM(innerMarginTopSpinner));
                InitRibbonState();
            }
        }

        protected void innerMarginRightSpinner_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            if (CheckSpinnerValue(innerMarginRightSpinner))
            {
                CurrentPage.SetInnerMarginRightMM(GetSpinnerValueMM(innerMarginRightSpinner));
                InitRibbonState();
            }
        }

        protected void innerMarginBottomSpinner_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            if (CheckSpinnerValue(innerMarginBottomSpinner))
            {
                CurrentPage.SetInnerMarginBottomMM(GetSpinnerValueMM(innerMarginBottomSpinner));
                InitRibbonState();
            }
        }

        protected void stampDistanceTopSpinner_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            if (CheckSpinnerValue(stampDistanceTopSpinner))
            {
                // The two stamp-distance spinners set the page's top and bottom label distances,
                // in millimetres like the other lengths.
                CurrentPage.SetDistanceLabelTopMM(GetSpinnerValueMM(stampDistanceTopSpinner));
                InitRibbonState();
            }
        }

        protected void stampDistanceBottomSpinner_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            if (CheckSpinnerValue(stampDistanceBottomSpinner))
            {
                CurrentPage.SetDistanceLabelBottomMM(GetSpinnerValueMM(stampDistanceBottomSpinner));
                InitRibbonState();
            }
        }

        protected void rotateSpinner_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // An angle in degrees: no unit to convert.
            if (CheckSpinnerValue(rotateSpinner))
            {
                CurrentPage.SetAngle((float)rotateSpinner.DecimalValue);
                InitRibbonState();
            }
        }

        protected void borderOverlapMarginSpinner_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            if (CheckSpinnerValue(borderOverlapMarginSpinner))
            {
                // The overlap margin is a length, so it is converted to millimetres like the
                // position and size spinners.
                CurrentPage.SetBorderOverlapMargin(GetSpinnerValueMM(borderOverlapMarginSpinner));
                InitRibbonState();
            }
        }

        #endregion

        #region Arrange

        protected void alignLeftRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // Each of the eight align buttons passes its own Page.AlignEnum member to Align. The
            // ribbon is refreshed here, after Align returns.
            Align(Page.AlignEnum.alLeft);
            InitRibbonState();
        }

        protected void alignRightRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            Align(Page.AlignEnum.alRight);
            InitRibbonState();
        }

        protected void alignTopRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            Align(Page.AlignEnum.alTop);
            InitRibbonState();
        }

        protected void alignBottomRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            Align(Page.AlignEnum.alBottom);
            InitRibbonState();
        }

        protected void alignCenterHorzRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            Align(Page.AlignEnum.alCenterHorz);
            InitRibbonState();
        }

        protected void alignCenterVertRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            Align(Page.AlignEnum.alCenterVert);
            InitRibbonState();
        }

        protected void alignWidthRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            Align(Page.AlignEnum.alWidth);
            InitRibbonState();
        }

        protected void alignHeightRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            Align(Page.AlignEnum.alHeight);
            InitRibbonState();
        }

        protected void distributeHorzRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // Distributing, centring, snapping, ordering and fitting act on CurrentPage with no
            // edit closed first.
            CurrentPage.DistributeHor();
            InitRibbonState();
        }

        protected void distributeVertRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.DistributeVert();
            InitRibbonState();
        }

        protected void centerHorzRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.Center(CenterEnum.ceHorizontal);
            InitRibbonState();
        }

        protected void centerVertRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.Center(CenterEnum.ceVertical);
            InitRibbonState();
        }

        protected void snapLeftRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // Each snap button passes one SnapEnum member for its own edge or centre line.
            CurrentPage.Snap(SnapEnum.snLeft);
            InitRibbonState();
        }

        protected void snapRightRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.Snap(SnapEnum.snRight);
            InitRibbonState();
        }

        protected void snapTopRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.Snap(SnapEnum.snTop);
            InitRibbonState();
        }

        protected void snapBottomRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.Snap(SnapEnum.snBottom);
            InitRibbonState();
        }

        protected void snapCenterHorzRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.Snap(SnapEnum.snCenterHorz);
            InitRibbonState();
        }

        protected void snapCenterVertRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.Snap(SnapEnum.snCenterVert);
            InitRibbonState();
        }

        protected void bringToFrontRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // Only the front-to-back order changes here: BringRectObjsToFront and
            // SendRectObjsToBack leave positions alone.
            CurrentPage.BringRectObjsToFront();
            InitRibbonState();
        }

        protected void sendToBackRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.SendRectObjsToBack();
            InitRibbonState();
        }

        protected void fitRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.Fit();
            InitRibbonState();
        }

        #endregion

        #region Appearance

        /// <summary>
        /// The picker's "no colour" gives a transparent line or fill.
        /// </summary>
        protected Color GetPickedColor(RibbonDropDownColorPicker colorPicker)
        {
            // Any swatch type other than NoColor returns colorPicker.Color unchanged.
            return colorPicker.ColorType == SwatchColorType.NoColor ? Color.Transparent : colorPicker.Color;
        }

        protected void lineRibbonDropDownColorPicker_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // The line and fill pickers share GetPickedColor, so "no colour" means transparent for
            // both.
            CurrentPage.SetPenColor(GetPickedColor(lineRibbonDropDownColorPicker));
            InitRibbonState();
        }

        protected void fillRibbonDropDownColorPicker_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.SetBackColor(GetPickedColor(fillRibbonDropDownColorPicker));
            InitRibbonState();
        }

        protected void lineWidthDropDownGallery_ItemsSourceReady(object sender, EventArgs e)
        {
            IUICollection itemCollection = lineWidthDropDownGallery.ItemsSource;
            // As with the shapes gallery, clearing first keeps repeated calls from adding
            // duplicate items.
            itemCollection.Clear();

            foreach (float width in ribbonLineWidths)
            {
                // The bitmap is 70 by 16 pixels, so each line runs at row 16 / 2 = 8 from x = 2 to
                // x = 68. Wider pens thicken around that row.
                Bitmap b = new Bitmap(70, 16);
                using (Graphics g = Graphics.FromImage(b))
                {
                    // A pen of width 0 would still draw one pixel; that width draws no line.
                    if (width > 0)
                    {
                        g.DrawLine(new Pen(Color.Black, width), 2, b.Height / 2, b.Width - 2, b.Height / 2);
                    }
                    // The label has two decimals: 0.5 shows as "0.50" and 1 as "1.00", with the
                    // current culture's decimal separator. The item is added for every width,
                    // including 0.
                    itemCollection.Add(new RibbonLib.GalleryItemPropertySet() { ItemImage = ribbon.ConvertToUIImage(b), Label = width.ToString("0.00") });
                }
            }
        }

        protected void lineWidthDropDownGallery_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            if (e.Key.PropertyKey == RibbonProperties.SelectedItem)
            {
                uint newSelected = (uint)e.CurrentValue.PropVariant.Value;
                // The index is a position in ribbonLineWidths, in the order the items were added
                // above.
                CurrentPage.SetPenWidth(ribbonLineWidths[(int)newSelected]);
                InitRibbonState();
            }
        }

        protected void lineStyleDropDownGallery_ItemsSourceReady(object sender, EventArgs e)
        {
            IUICollection itemCollection = lineStyleDropDownGallery.ItemsSource;
            itemCollection.Clear();

            // The order of RectObj.LineStyles fixes each item's index, and
            // lineStyleDropDownGallery_ExecuteEvent reads the same list back by that index.
            foreach (DashStyle dashStyle in RectObj.LineStyles)
            {
                Bitmap b = new Bitmap(70, 16);
                using (Graphics g = Graphics.FromImage(b))
                {
                    // Every sample uses the same black pen of width 2, so the items differ only in
                    // dash style.
                    Pen pen = new Pen(Color.Black, 2);
                    pen.DashStyle = dashStyle;
                    g.DrawLine(pen, 2, b.Height / 2, b.Width - 2, b.Height / 2);
                    // The label comes from RectObj.DashStyleToStringDictionary, which must hold an
                    // entry for every style in LineStyles.
                    itemCollection.Add(new RibbonLib.GalleryItemPropertySet() { ItemImage = ribbon.ConvertToUIImage(b), Label = RectObj.DashStyleToStringDictionary[dashStyle] });
                }
            }
        }

        protected void lineStyleDropDownGallery_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            if (e.Key.PropertyKey == RibbonProperties.SelectedItem)
            {
                uint newSelected = (uint)e.CurrentValue.PropVariant.Value;
                CurrentPage.SetPenDashStyle(RectObj.LineStyles[(int)newSelected]);
                InitRibbonState();
            }
        }

        protected void triangleOrientationDropDownGallery_ItemsSourceReady(object sender, EventArgs e)
        {
            IUICollection itemCollection = triangleOrientationDropDownGallery.ItemsSource;
            itemCollection.Clear();

            foreach (TriangleOrientationEnum to in StampTriangle.TriangleOrientations)
            {
                Bitmap b = new Bitmap(50, 50);
                // A fresh triangle with default settings starts at (5, 5) at scale 1.0 for each
                // item. Its end point is inset by COMBO_BOX_FONT_SIZE from the bitmap's lower
                // right corner.
                StampTriangle stampTriangle = new StampTriangle(new StampTriangleSettings(), 5, 5, 1.0f);
                stampTriangle.UpdateEndPoint(new Point(b.Width - COMBO_BOX_FONT_SIZE, b.Height - COMBO_BOX_FONT_SIZE));
                // The orientation is set after the geometry, so all the samples share one size and
                // position.
                stampTriangle.TriangleOrientation = to;
                using (Graphics g = Graphics.FromImage(b))
                {
                    // Print draws with the form's DPI, scale 1.0 and empty offsets, so the
                    // triangle lands at its own coordinates in the bitmap.
                    stampTriangle.Print(g, DPI, 1.0f, Point.Empty, Point.Empty);
                    itemCollection.Add(new RibbonLib.GalleryItemPropertySet() { ItemImage = ribbon.ConvertToUIImage(b), Label = StampTriangle.TriangleOrientationToStringDictionary[to] });
                }
            }
        }

        protected void triangleOrientationDropDownGallery_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            if (e.Key.PropertyKey == RibbonProperties.SelectedItem)
            {
                uint newSelected = (uint)e.CurrentValue.PropVariant.Value;
                // The index is a position in StampTriangle.TriangleOrientations, the list that
                // triangleOrientationDropDownGallery_ItemsSourceReady walks.
                CurrentPage.SetTriangleOrientation(StampTriangle.TriangleOrientations[(int)newSelected]);
                InitRibbonState();
            }
        }

        protected void polygonOrientationDropDownGallery_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            if (e.Key.PropertyKey == RibbonProperties.SelectedItem)
            {
                uint newSelected = (uint)e.CurrentValue.PropVariant.Value;
                // The selected index is read as a position in ribbonPolygonOrientations, so that
                // list's order must match the gallery's items.
                CurrentPage.SetPolygonOrientation(ribbonPolygonOrientations[(int)newSelected]);
                InitRibbonState();
            }
        }

        protected void printOnPrinterRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // This handler and the two below pass a toggle's BooleanValue to the matching setter
            // on CurrentPage.
            CurrentPage.SetPrintOnPrinter(printOnPrinterRibbonToggleButton.BooleanValue);
            InitRibbonState();
        }

        protected void hideBorderOnOverlapRibbonToggleButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            // Hiding the border on overlap is stored per selection, separately from the overlap
            // margin spinner.
            CurrentPage.SetHideBorderOnOverlap(hideBorderOnOverlapRibbonToggleButton.BooleanValue);
            InitRibbonState();
        }

        protected void isMirrorableRibbonToggleButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.SetIsMirrorable(isMirrorableRibbonToggleButton.BooleanValue);
            InitRibbonState();
        }

        #endregion
    }
}
