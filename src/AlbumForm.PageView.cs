/*
 * Handles the album form's ribbon file commands, page layout inside the scroll panel, ruler
 * margins and markers, the page events the form listens to, the status bar labels and keyboard
 * shortcuts. Most ribbon handlers first call CurrentPage.EndEdit and then run the form's open,
 * save or new routine. Layout runs through SetPageLocations, which places every page in rows sized
 * from the first page and then calls SetRulerOrigin to move the rulers onto the current page. Page
 * events subscribed in InitPageProperties lead back into InitRibbonState, the ruler markers and
 * the status labels. Fields shared across handlers, such as marginMoveStarted,
 * pageIndexOfAddedPageForDragDrop, preventSnapLineMarkerAdd and oldPageNumber, carry state from
 * one event to a later one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RibbonLib.Controls;

namespace SAS
{
    public partial class AlbumForm : Form
    {
        /// <summary>
        /// Ends editing on the current page before SaveAsAlbum runs, the same order the other file
        /// command handlers here use.
        /// </summary>
        protected void saveAsRibbonButton_ExecuteEvent(object sender, RibbonLib.Controls.Events.ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            SaveAsAlbum();
        }

        protected void saveAsPdfRibbonButton_ExecuteEvent(object sender, RibbonLib.Controls.Events.ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            SaveAsPdf();
        }

        /// <summary>
        /// Asks for a target file, starting in the album folder with the album title as the file
        /// name. SaveToPdf runs only when the user confirms, so cancelling writes nothing. The
        /// using block disposes the dialog either way.
        /// </summary>
        protected void SaveAsPdf()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Title = GetRibbonLabelTitle(RibbonMarkupCommands.cmdButtonSaveAsPdf);
                dialog.Filter = "PDF (*.pdf)|*.pdf";
                dialog.DefaultExt = ".pdf";
                dialog.InitialDirectory = ProgramSettings.AlbumPath;
                dialog.FileName = AlbumTitle;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    SaveToPdf(dialog.FileName);
                }
            }
        }

        protected void saveTemplateRibbonButton_ExecuteEvent(object sender, RibbonLib.Controls.Events.ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            SaveTemplate();
        }

        protected void saveRibbonButton_ExecuteEvent(object sender, RibbonLib.Controls.Events.ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            SaveAlbum();
        }

        /// <summary>
        /// BeginInvoke posts CloseForm to the message queue, so the form closes only after this
        /// ribbon execute callback has returned rather than from inside it.
        /// </summary>
        protected void closeRibbonButton_ExecuteEvent(object sender, RibbonLib.Controls.Events.ExecuteEventArgs e)
        {
            this.BeginInvoke(new MethodInvoker(CloseForm));
        }

        protected void openRibbonButton_ExecuteEvent(object sender, RibbonLib.Controls.Events.ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            OpenAlbum();
        }

        /// <summary>
        /// Ends editing and closes the template selection before opening a new form for the Album
        /// type. The template handler below follows the same order with the Template type.
        /// </summary>
        protected void newRibbonButton_ExecuteEvent(object sender, RibbonLib.Controls.Events.ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            CloseSelectTemplate();
            _NewForm(typeof(Album), null);
        }

        protected void newTemplateRibbonButton_ExecuteEvent(object sender, RibbonLib.Controls.Events.ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            CloseSelectTemplate();
            _NewForm(typeof(Template), null);
        }

        /// <summary>
        /// Builds a hidden red 2 by 1 pixel panel inside the scroll panel. page_OnPageDrag moves it
        /// through PageIndicatorPosition, and it is hidden again when the drag drops or leaves a
        /// page.
        /// </summary>
        protected Panel CreatePageIndicator()
        {
            var result = new Panel();
            result.Width = 2;
            result.Height = 1;
            result.BackColor = Color.Red;
            result.Visible = false;
            this.scrollPanel.Controls.Add(result);
            return result;
        }

        /// <summary>
        /// Writes the backup file only when the album history reports changes. Any exception is
        /// logged and swallowed, so a failed backup does not propagate out of the timer tick.
        /// </summary>
        protected void backupTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (Album.History.HasChanges)
                {
                    SaveToFile(Album, backupFilename, true);
                }
            }
            catch (Exception ex)
            {
                Util.WriteToLog(ex);
            }
        }

        /// <summary>
        /// Without Ctrl the wheel scrolls. The delta is divided by SCROLL_MARGIN with integer
        /// division, so a delta smaller in size than SCROLL_MARGIN scrolls nothing. A negative
        /// delta goes to ScrollDown, which uses its absolute value. With Ctrl held, this override
        /// zooms only while the print preview is visible; scrollPanel_MouseWheel handles Ctrl zoom
        /// for the normal page view.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (!ModifierKeys.HasFlag(Keys.Control))
            {
                if (e.Delta > 0)
                {
                    ScrollUp(e.Delta / SCROLL_MARGIN);
                }
                else
                {
                    ScrollDown(e.Delta / SCROLL_MARGIN);
                }
                SetRulerOrigin();
            }
            else
            {
                if (printPreviewControl != null && printPreviewControl.Visible)
                {
                    if (e.Delta > 0)
                    {
                        trackBar.Increase();
                    }
                    else
                    {
                        trackBar.Decrease();
                    }
                }
            }
        }

        /// <summary>
        /// The Moving events fire repeatedly during one drag. The flag makes
        /// album.MarginMoveStarted run once per drag, and the four Moved handlers below clear it.
        /// </summary>
        protected void CheckMarginMoveStarted(object sender, SplitterEventArgs e)
        {                         
            if (!marginMoveStarted)
            {
                marginMoveStarted = true;
                album.MarginMoveStarted(sender, e);
            }
        }
        
        protected void rulerHorz_OnMarginLeftMoving(object sender, SplitterEventArgs e)
        {
            CheckMarginMoveStarted(sender, e);
            // Pages whose type differs from the current page are mirrored, the margin is set, and
            // the same pages are mirrored back. This applies the left margin as seen from the
            // current page's type. ToList takes a snapshot first so that List.ForEach can run over
            // it.
            Album.PageList.Where(p => p.PageType != this.CurrentPage.PageType).ToList().ForEach(p2 => p2.Mirror());
            album.MarginLeft = rulerHorz.Margin1;
            Album.PageList.Where(p => p.PageType != this.CurrentPage.PageType).ToList().ForEach(p2 => p2.Mirror());
        }

        protected void rulerHorz_OnMarginRightMoving(object sender, SplitterEventArgs e)
        {
            CheckMarginMoveStarted(sender, e);
            // Same mirror, set, mirror back sequence as the left margin, applied to the right
            // margin.
            Album.PageList.Where(p => p.PageType != this.CurrentPage.PageType).ToList().ForEach(p2 => p2.Mirror());
            album.MarginRight = rulerHorz.Margin2;
            Album.PageList.Where(p => p.PageType != this.CurrentPage.PageType).ToList().ForEach(p2 => p2.Mirror());
        }

        /// <summary>
        /// Top and bottom margins are set directly, without mirroring, unlike the horizontal ruler
        /// handlers.
        /// </summary>
        protected void rulerVert_OnMarginLeftMoving(object sender, SplitterEventArgs e)
        {
            CheckMarginMoveStarted(sender, e);
            album.MarginTop = rulerVert.Margin1;
        }

        protected void rulerVert_OnMarginRightMoving(object sender, SplitterEventArgs e)
        {
            CheckMarginMoveStarted(sender, e);
            album.MarginBottom = rulerVert.Margin2;
        }

        /// <summary>
        /// Each of the four Moved handlers ends a drag the same way. It clears the flag so the next
        /// drag calls MarginMoveStarted again, tells the album the move finished, and refreshes the
        /// ribbon.
        /// </summary>
        protected void rulerVert_OnMargin1Moved(object sender, SplitterEventArgs e)
        {
            this.marginMoveStarted = false;
            album.MarginMoveFinished(sender, e);
            InitRibbonState();
        }

        protected void rulerVert_OnMargin2Moved(object sender, SplitterEventArgs e)
        {
            this.marginMoveStarted = false;
            album.MarginMoveFinished(sender, e);
            InitRibbonState();
        }

        protected void rulerHorz_OnMargin1Moved(object sender, SplitterEventArgs e)
        {
            this.marginMoveStarted = false;
            album.MarginMoveFinished(sender, e);
            InitRibbonState();
        }

        protected void rulerHorz_OnMargin2Moved(object sender, SplitterEventArgs e)
        {
            this.marginMoveStarted = false;
            album.MarginMoveFinished(sender, e);
            InitRibbonState();
        }

        /// <summary>
        /// The track bar holds a percentage, so a value of 150 gives PageScale 1.5. Pages are then
        /// laid out again, and the print preview is refreshed when one exists.
        /// </summary>
        protected void scale_Change(object sender, EventArgs e)
        {
            PageScale = (float)(trackBar.Value * 1.0 / 100);
            SetPageLocations();
            if (this.printPreviewControl != null)
            {
                this.PrintPreviewUpdatePages();
            }
        }

        /// <summary>
        /// Returns the scale at which nPages pages fit side by side. It takes the panel width,
        /// minus the scroll bar, both outer margins and the nPages - 1 gaps, and divides that by
        /// nPages using integer division. The result is then divided by the unscaled page width,
        /// which is WidthInPixels / PageScale. An nPages of 0 throws a divide by zero, and the
        /// album needs at least one page.
        /// </summary>
        protected float GetPageScaleHorz(int nPages)
        {
            return ((this.scrollPanel.ClientSize.Width - System.Windows.Forms.SystemInformation.VerticalScrollBarWidth - (2 * Constants.FORM_TO_PAGE_MARGIN) - ((nPages - 1) * Constants.PAGE_TO_PAGE_MARGIN)) / nPages) / (album.PageList[0].WidthInPixels / PageScale);
        }

        /// <summary>
        /// The vertical counterpart of GetPageScaleHorz, built from client height, the horizontal
        /// scroll bar height and the first page's unscaled height.
        /// </summary>
        protected float GetPageScaleVert(int nPages)
        {
            return ((this.scrollPanel.ClientSize.Height - System.Windows.Forms.SystemInformation.HorizontalScrollBarHeight - (2 * Constants.FORM_TO_PAGE_MARGIN) - ((nPages - 1) * Constants.PAGE_TO_PAGE_MARGIN)) / nPages) / (album.PageList[0].HeightInPixels / PageScale);
        }

        /// <summary>
        /// The first page needs its full width and each further page needs its width plus one gap,
        /// hence (available - width) / (width + gap) + 1. For example, 1000 available pixels, a 300
        /// pixel page and a 20 pixel gap give 700 / 320 = 2, so 3 pages, and 3*300 + 2*20 = 940
        /// fits. Integer division truncates toward zero, so a panel slightly narrower than one page
        /// still yields 1.
        /// </summary>
        protected int PagesPerRow
        {
            get
            {
                return (this.scrollPanel.ClientSize.Width - System.Windows.Forms.SystemInformation.VerticalScrollBarWidth - 2 * Constants.FORM_TO_PAGE_MARGIN - album.PageList[0].WidthInPixels) / (album.PageList[0].WidthInPixels + Constants.PAGE_TO_PAGE_MARGIN) + 1;
            }
        }

        /// <summary>
        /// Same formula as PagesPerRow applied to heights, using the first page's height for every
        /// page.
        /// </summary>
        protected int PagesPerColumn
        {
            get
            {
                return (this.scrollPanel.ClientSize.Height - System.Windows.Forms.SystemInformation.HorizontalScrollBarHeight - 2 * Constants.FORM_TO_PAGE_MARGIN - album.PageList[0].HeightInPixels) / (album.PageList[0].HeightInPixels + Constants.PAGE_TO_PAGE_MARGIN) + 1;
            }
        }

        /// <summary>
        /// Places pages left to right in rows of PagesPerRow, starting from a left edge that
        /// centres the row but never sits closer than FORM_TO_PAGE_MARGIN. After the last page of a
        /// row, left resets and top moves down by that page's height plus FORM_TO_PAGE_MARGIN.
        /// offsetY shifts every row down. An empty or missing album returns without touching the
        /// rulers.
        /// </summary>
        protected void SetPageLocations(int offsetY = 0)
        {
            if (album == null || album.PageList.Count == 0)
            {
                return;
            }
            int panelWidth = this.scrollPanel.ClientSize.Width - System.Windows.Forms.SystemInformation.VerticalScrollBarWidth;
            int pageWidth = album.PageList[0].WidthInPixels; 
            int leftMarginReduction = Math.Max(Constants.FORM_TO_PAGE_MARGIN, (panelWidth - PagesPerRow * pageWidth - (PagesPerRow - 1) * Constants.PAGE_TO_PAGE_MARGIN) / 2);
            int left = leftMarginReduction;
            int top = Constants.FORM_TO_PAGE_MARGIN + offsetY;
            int pagesPerRowCounter = 0;
            foreach (Page p in album.PageList)
            {
                // AutoScrollPosition reads as zero or negative, so adding it turns positions
                // within the scrolled content into client coordinates of the panel.
                p.Location = new Point(left + scrollPanel.AutoScrollPosition.X, top + scrollPanel.AutoScrollPosition.Y);
                pagesPerRowCounter++;
                if (pagesPerRowCounter < PagesPerRow)
                {
                    left = left + p.WidthInPixels + Constants.PAGE_TO_PAGE_MARGIN;
                }
                else
                {
                    left = leftMarginReduction;
                    top = top + p.HeightInPixels + Constants.FORM_TO_PAGE_MARGIN;
                    pagesPerRowCounter = 0;
                }
            }
            SetRulerOrigin();
        }
        
        /// <summary>
        /// Ctrl+wheel over the scroll panel steps the zoom track bar and then lays the pages out
        /// again; without Ctrl this handler does nothing.
        /// </summary>
        protected void scrollPanel_MouseWheel(object sender, MouseEventArgs e)
        {
            if ((ModifierKeys & Keys.Control) == Keys.Control)
            {
                if (e.Delta > 0)
                {
                    trackBar.Increase();
                }
                else
                {
                    trackBar.Decrease();
                }
                SetPageLocations();
            }
        }

        /// <summary>
        /// Only vertical scrolling re-lays the pages, while every scroll re-syncs the rulers with
        /// the current page's new position.
        /// </summary>
        protected void scrollPanel_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                SetPageLocations();
            }
            SetRulerOrigin();
        }

        /// <summary>
        /// Copies the current page's four margins onto the rulers and moves each ruler's origin to
        /// the page's client position plus 2. The vertical origin also adds the horizontal ruler's
        /// height. Nothing changes when there is no current page.
        /// </summary>
        protected void SetRulerOrigin()
        {
            if (CurrentPage != null)
            {
                rulerHorz.Margin1 = CurrentPage.MarginLeft;
                rulerHorz.Margin2 = CurrentPage.MarginRight;
                rulerVert.Margin1 = CurrentPage.MarginTop;
                rulerVert.Margin2 = CurrentPage.MarginBottom;
                 
                rulerHorz.RulerOrigin = CurrentPage.Left + 2;
                rulerVert.RulerOrigin = CurrentPage.Top + 2 + rulerHorz.Height;
            }
        }

        public void AddPage()
        {
            album.AddPage(false, false);
        }

        /// <summary>
        /// The new page takes the album's default settings before the album inserts it relative to
        /// page.
        /// </summary>
        public void AddPage(Page newPage, Page page, bool? before = false)
        {
            newPage.PageSettings = this.Album.DefaultAlbumSettings;
            album.AddPage(newPage, page, before, false, false);
        }

        /// <summary>
        /// The sender is the added page. It gets the form's handlers, a place in the layout and the
        /// selection. During a page drag started in this album without Ctrl, with the indicator
        /// showing, its index is stored so album_OnPageDeleted can renumber from there. Otherwise
        /// an insert anywhere but the end renumbers from the new page, either always or after a
        /// Yes, depending on the album option.
        /// </summary>
        protected void album_OnPageAdded(object sender, EventArgs e)
        {
            Page p = sender as Page;
            if (p != null)
            {
                InitPageProperties(p);
                SetPageLocations();
                p.IsSelected = true;
                if (pageIndicator.Visible && Album.PageDragStartedInThisAlbum && !ModifierKeys.HasFlag(Keys.Control))
                {
                    // remember page index for dragDrop
                    pageIndexOfAddedPageForDragDrop = Album.PageList.IndexOf(p);
                }
                else
                {
                    // renumber pages if page not added to the end and renumbering is enabled
                    if (Album.PageList.IndexOf(p) < Album.PageList.Count - 1)
                    {
                        if (Album.DefaultAlbumSettings.PageRenumberOption == PageRenumberOptionEnum.Always || 
                           (Album.DefaultAlbumSettings.PageRenumberOption == PageRenumberOptionEnum.WhenConfirmed && MessageBox.Show(Properties.Resources.AlbumForm_MsgRenumberPages, Constants.APPLICATION_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
                        { 
                            Album.RenumberPages(p, false);
                        }
                    }
                }
            }
        }
        
        protected void album_OnPageDeleted(object sender, Page.PageEventArgs e)
        {
            SetPageLocations();
            SetRulerOrigin();
            if (sender is Page)
            {
                // Renumbering starts at the lower of the deleted index and a stored drag index,
                // and int.MaxValue makes the deleted index win when none is stored. For example,
                // moving page 5 to index 2 stores 2, and the original then sits at 6 and is
                // deleted, giving min(6, 2) = 2. Deleting the last page gives an index equal to
                // Count, so no renumbering happens.
                int deletePageIndex = Math.Min(e.PageIndex, pageIndexOfAddedPageForDragDrop.GetValueOrDefault(int.MaxValue));
                //renumber pages only if deleted page not at the end
                if (deletePageIndex < Album.PageList.Count && Album.PageList.Count > 1)
                {
                    if (Album.DefaultAlbumSettings.PageRenumberOption == PageRenumberOptionEnum.Always ||
                           (Album.DefaultAlbumSettings.PageRenumberOption == PageRenumberOptionEnum.WhenConfirmed && MessageBox.Show(Properties.Resources.AlbumForm_MsgRenumberPages, Constants.APPLICATION_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
                    {
                        Album.RenumberPages(deletePageIndex, false);
                    }
                }
                // The stored drag index is cleared after every page deletion, so it applies to at
                // most one move.
                pageIndexOfAddedPageForDragDrop = null;
            }
            UpdatePageStatusLabel(CurrentPage);
        }

        /// <summary>
        /// Subscribes the form's handlers to the page's events, adds the page to the scroll panel
        /// and wires snap lines the page already holds. Each call adds another subscription, so it
        /// must run once per page.
        /// </summary>
        protected void InitPageProperties(Page page)
        {
            page.OnSelect += new EventHandler<EventArgs>(page_OnSelect);
            page.OnRectObjSelectionChanged += new EventHandler<EventArgs>(page_OnRectObjSelectionChanged);
            page.OnPageMouseUp += new EventHandler<MouseEventArgs>(page_OnPageMouseUp);
            page.OnRectObjMouseClick += new EventHandler<MouseEventArgs>(page_OnRectObjMouseClick);
            page.OnPageDrag += new EventHandler<DragEventArgs>(page_OnPageDrag);
            page.OnPageDragLeave += new EventHandler<EventArgs>(page_OnPageDragLeave);
            page.OnPageDragDrop += new EventHandler<DragEventArgs>(page_OnPageDragDrop);
            page.OnPageDragDropMove += new EventHandler<EventArgs>(page_OnPageDragDropMove);
            page.OnPageSnapLineAdded += new EventHandler<SnapLineEventArgs>(page_OnSnapLineAdded);
            page.OnPageStartEdit += new EventHandler<KeyEventArgs>(page_OnPageStartEdit);
            page.OnPageEndEdit += new EventHandler<KeyEventArgs>(page_OnEndEdit);
            page.OnTextSelectionChanged += new EventHandler<EventArgs>(page_OnTextSelectionChanged);
            page.OnPageMouseClick += new EventHandler<MouseEventArgs>(page_OnPageMouseClick);
            page.OnScrollCheck += new EventHandler<MouseEventArgs>(page_OnScrollCheck);
            // After the album's own handlers, which record the history: undo and paste follow
            page.OnOperationNewDone += new EventHandler<Page.OperationEventArgs>(page_OnOperationDone);
            page.OnOperationModifyDone += new EventHandler<Page.OperationEventArgs>(page_OnOperationDone);
            page.OnOperationDeleteDone += new EventHandler<Page.OperationEventArgs>(page_OnOperationDone);
            page.OnOperationCopyToClipboardDone += new EventHandler<EventArgs>(page_OnOperationDone);
            this.scrollPanel.Controls.Add(page);
            page.Controls.Cast<Control>().OfType<SnapLine>().ToList().ForEach(sl => AddSnapLineEventHandlers(sl));
        }

        /// <summary>
        /// Auto-scrolls while the mouse is within SCROLL_MARGIN pixels of an edge of the panel, in
        /// steps of SCROLL_SIZE clamped between 0 and the scroll maximum. The client rectangle is
        /// converted to screen coordinates because Control.MousePosition is in screen coordinates.
        /// Vertical and horizontal are checked separately, so a corner scrolls both ways.
        /// </summary>
        protected void page_OnScrollCheck(object sender, EventArgs e)
        {
            Rectangle panel = this.scrollPanel.RectangleToScreen(this.scrollPanel.ClientRectangle);
            if (Control.MousePosition.Y > panel.Bottom - SCROLL_MARGIN)
            {
                this.scrollPanel.VerticalScroll.Value = Math.Min(this.scrollPanel.VerticalScroll.Value + SCROLL_SIZE, this.scrollPanel.VerticalScroll.Maximum);
            }
            else if (Control.MousePosition.Y < panel.Top + SCROLL_MARGIN)
            {
                this.scrollPanel.VerticalScroll.Value = Math.Max(this.scrollPanel.VerticalScroll.Value - SCROLL_SIZE, 0);
            }
            if (Control.MousePosition.X > panel.Right - SCROLL_MARGIN)
            {
                this.scrollPanel.HorizontalScroll.Value = Math.Min(this.scrollPanel.HorizontalScroll.Value + SCROLL_SIZE, this.scrollPanel.HorizontalScroll.Maximum);
            }
            else if (Control.MousePosition.X < panel.Left + SCROLL_MARGIN)
            {
                this.scrollPanel.HorizontalScroll.Value = Math.Max(this.scrollPanel.HorizontalScroll.Value - SCROLL_SIZE, 0);
            }
        }
                              
        /// <summary>
        /// Clears the page under the mouse; the enter handler below sets it to the sending page.
        /// </summary>
        protected void page_OnPageMouseLeave(object sender, EventArgs e)
        {
            this.pageUnderMousePosition = null;
        }

        protected void page_OnPageMouseEnter(object sender, EventArgs e)
        {
            this.pageUnderMousePosition = sender as Page;
        }

        /// <summary>
        /// On right click, the type of the first selected object picks the context popup, and any
        /// other type gets the data popup. With nothing selected no popup appears.
        /// </summary>
        protected void page_OnRectObjMouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                List<RectObj> l = this.CurrentPage.GetSelected();
                if (l.Count > 0)
                {
                    if (l[0] is Text)
                    {
                        this.ribbon.ShowContextPopup(ContextPopup.contextTextMarker, e.X, e.Y);
                    }
                    else if (l[0] is Picture)
                    {
                        this.ribbon.ShowContextPopup(ContextPopup.contextPictureMarker, e.X, e.Y);
                    }
                    else if (l[0] is Stamp)
                    {
                        this.ribbon.ShowContextPopup(ContextPopup.contextStampMarker, e.X, e.Y);
                    }
                    else if (l[0] is Border)
                    {
                        this.ribbon.ShowContextPopup(ContextPopup.contextBorderMarker, e.X, e.Y);
                    }
                    else
                    {
                        this.ribbon.ShowContextPopup(ContextPopup.contextDataMarker, e.X, e.Y);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the ribbon state before showing the align popup so its commands match the
        /// current selection.
        /// </summary>
        protected void page_OnPageMouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                InitRibbonState();
                this.ribbon.ShowContextPopup(ContextPopup.contextAlignMarker, e.X, e.Y);
            }
        }

        protected void page_OnTextSelectionChanged(object sender, EventArgs e)
        {
            InitRibbonState();
        }

        /// <summary>
        /// The sender can be a page number control. Its text is saved so page_OnEndEdit can report
        /// the old number to PageNumberChanged. The edited control is then scrolled into view.
        /// </summary>
        protected void page_OnPageStartEdit(object sender, KeyEventArgs e)
        {
            if (sender is PageNumber)
            {
                this.oldPageNumber = (sender as PageNumber).TextString;
            }
            InitRibbonState();
            this.scrollPanel.ForceScrollControlIntoView(sender as Control);
        }

        /// <summary>
        /// Reports the page number text saved at start of edit together with the current page, then
        /// hides the symbol form and refreshes the ribbon.
        /// </summary>
        protected void page_OnEndEdit(object sender, KeyEventArgs e)
        {
            if (sender is PageNumber)
            {
                this.PageNumberChanged(CurrentPage, this.oldPageNumber);
            }
            this.symbolForm.Hide();
            InitRibbonState();
        }
        
        /// <summary>
        /// preventSnapLineMarkerAdd is one-shot. When set, this event adds neither a ruler marker
        /// nor handlers, and the flag is cleared either way. Markers appear only for the selected
        /// page: a horizontal snap line goes on the vertical ruler and a vertical one on the
        /// horizontal ruler.
        /// </summary>
        protected void page_OnSnapLineAdded(object sender, SnapLineEventArgs e)
        {
            if (!this.preventSnapLineMarkerAdd)
            {
                if ((sender as Page).IsSelected)
                {
                    if (e.SnapLine.Orientation == Orientation.Horizontal)
                    {
                        this.rulerVert.AddSnapLineMarker(e.PositionFromMM);
                    }
                    else
                    {
                        this.rulerHorz.AddSnapLineMarker(e.PositionFromMM);
                    }
                }
                AddSnapLineEventHandlers(e.SnapLine);
            }
            this.preventSnapLineMarkerAdd = false;
        }

        protected void page_OnPageDragDropMove(object sender, EventArgs e)
        {
        }

        protected void page_OnPageDragDrop(object sender, DragEventArgs e)
        {
            this.pageIndicator.Visible = false;
        }

        protected void page_OnPageDragLeave(object sender, EventArgs e)
        {
            this.pageIndicator.Visible = false;
        }

        /// <summary>
        /// DragEventArgs gives screen coordinates, hence PointToClient. A cursor in the left half
        /// of the page puts the indicator just left of the page, and the right half puts it in the
        /// gap after the page. For example, on a 200 pixel page, client x 150 is on the right side.
        /// </summary>
        protected void page_OnPageDrag(object sender, DragEventArgs e)
        {
            Page p = sender as Page;
            if (p.PointToClient(new Point(e.X, e.Y)).X < p.WidthInPixels / 2)
            {
                this.PageIndicatorPosition = new Point(p.Left - Constants.PAGE_TO_PAGE_INDICATOR_MARGIN, p.Top);
            }
            else
            {
                this.PageIndicatorPosition = new Point(p.Left + p.WidthInPixels + Constants.PAGE_TO_PAGE_MARGIN - Constants.PAGE_TO_PAGE_INDICATOR_MARGIN, p.Top);
            }
        }

        /// <summary>
        /// When the page is in picture drawing mode, a mouse up asks for an image file. A chosen
        /// file is added as a picture and its folder becomes the next starting folder.
        /// </summary>
        protected void page_OnPageMouseUp(object sender, MouseEventArgs e)
        {
            if (this.CurrentPage != null && this.CurrentPage.DrawAction == Page.DrawActionEnum.daPicture)
            {
                this.openImageDialog1.Title = Properties.Resources.AlbumForm_OpenImageFileTitle;
                this.openImageDialog1.Filter = Properties.Resources.AlbumForm_ImageFileOpenFilter;
                this.openImageDialog1.InitialDirectory = this.ProgramSettings.ImagePath;
                if (this.openImageDialog1.ShowDialog() == DialogResult.OK)
                {
                    this.CurrentPage.AddPicture(this.openImageDialog1.FileName);
                    this.ProgramSettings.ImagePath = Path.GetDirectoryName(this.openImageDialog1.FileName);
                }
            }
        }

        protected void page_OnRectObjSelectionChanged(object sender, EventArgs e)
        {
            if (CurrentPage != null)
            {
                UpdateObjectsStatusLabel();
                // The commands follow the selection made with the mouse as well.
                InitRibbonState();
            }
        }

        protected void page_OnOperationDone(object sender, EventArgs e)
        {
            InitRibbonState();
        }

        /// <summary>
        /// Collects left and right edges for the horizontal ruler and top and bottom edges for the
        /// vertical ruler, in millimetres. Drag and drop copies are checked first and become shadow
        /// markers; other selected objects become normal markers. Nothing happens while either
        /// ruler is disposed.
        /// </summary>
        protected void UpdateRulerMarkers()
        {
            if (CurrentPage != null && !this.rulerHorz.IsDisposed && !this.rulerVert.IsDisposed)
            {
                List<RectObj> l = CurrentPage.GetAll(true);
                List<float> selectedObjsHorz = new List<float>();
                List<float> selectedDragDropsHorz = new List<float>();
                List<float> selectedObjsVert = new List<float>();
                List<float> selectedDragDropsVert= new List<float>();
                foreach (RectObj r in l)
                {
                    if (r.IsDragDropCopy)
                    {
                        selectedDragDropsHorz.Add(r.LeftMM);
                        selectedDragDropsHorz.Add(r.RightMM);
                        selectedDragDropsVert.Add(r.TopMM);
                        selectedDragDropsVert.Add(r.BottomMM);
                    }
                    else  if (r.IsSelected)
                    {
                        selectedObjsHorz.Add(r.LeftMM);
                        selectedObjsHorz.Add(r.RightMM);
                        selectedObjsVert.Add(r.TopMM);
                        selectedObjsVert.Add(r.BottomMM);
                    }
                }
                this.rulerHorz.UpdateAllRulerMarkers(selectedObjsHorz);
                this.rulerHorz.UpdateAllRulerMarkerShadows(selectedDragDropsHorz);
                this.rulerVert.UpdateAllRulerMarkers(selectedObjsVert);
                this.rulerVert.UpdateAllRulerMarkerShadows(selectedDragDropsVert);
            }
        }

        /// <summary>
        /// Shows the 1-based page position and page count, so the third of ten pages reads 3 and
        /// 10. In print preview the position comes from the preview's StartPage instead. A page not
        /// in the list gives IndexOf -1, which shows as 0.
        /// </summary>
        protected void UpdatePageStatusLabel(Page page)
        {
            if (this.printPreviewControl == null)
            {
                this.pageToolStripStatusLabel.Text = string.Format(Properties.Resources.AlbumForm_CurrentPage, album.PageList.IndexOf(page) + 1, album.PageList.Count);
            }
            else
            {
                this.pageToolStripStatusLabel.Text = string.Format(Properties.Resources.AlbumForm_CurrentPage, this.printPreviewControl.StartPage + 1, album.PageList.Count);
            }
        }

        /// <summary>
        /// Shows the number of selected objects on the current page, or clears the label in print
        /// preview.
        /// </summary>
        protected void UpdateObjectsStatusLabel()
        {
            if (this.printPreviewControl == null)
            {
                this.selectedToolStripStatusLabel.Text = string.Format(Properties.Resources.AlbumForm_ItemsSelected, this.CurrentPage.GetSelected().Count);
            }
            else
            {
                this.selectedToolStripStatusLabel.Text = String.Empty;
            }
        }

        /// <summary>
        /// x and y arrive in millimetres. For CM they are passed to the format as they are,
        /// otherwise they are converted with Util.MMToInch. In print preview the label is cleared.
        /// </summary>
        protected void UpdatePositionStatusLabel(float x, float y)
        {
            if (this.printPreviewControl == null)
            {
                if (this.ProgramSettings.MeasurementUnit == MeasurementUnitEnum.CM)
                {
                    this.positionToolStripStatusLabel.Text = string.Format(Properties.Resources.AlbumForm_PositionCM, x, y);

                }
                else
                {
                    this.positionToolStripStatusLabel.Text = string.Format(Properties.Resources.AlbumForm_PositionInch, Util.MMToInch(x), Util.MMToInch(y));
                }
            }
            else
            {
                this.positionToolStripStatusLabel.Text = string.Empty;
            }
        }
        
        /// <summary>
        /// Finds the page under the screen mouse position and converts its pixel position to
        /// millimetres with the form's DPI and page scale. The result goes to both rulers and the
        /// status label. Nothing changes when no live page is under the mouse.
        /// </summary>
        protected void ShowMousePos()
        {
            if (!this.IsDisposed && this.Album != null)
            {
                Page p = this.Album.GetPageUnderMousePos(Control.MousePosition);
                if (p != null && !p.IsDisposed)
                {
                    Point pos = p.GetMousePosition();
                    float posXMM = Util.PixelToMM(pos.X, this.DPI, this.pageScale);
                    float posYMM = Util.PixelToMM(pos.Y, this.DPI, this.pageScale);
                    this.rulerHorz.MousePos = posXMM;
                    this.rulerVert.MousePos = posYMM;
                    UpdatePositionStatusLabel(posXMM, posYMM);
                }
            }
        }

        /// <summary>
        /// Rebuilds the ruler markers for the newly selected page. All markers are removed, then
        /// each snap line is added with horizontal lines on the vertical ruler and vertical lines
        /// on the horizontal ruler.
        /// </summary>
        protected void page_OnSelect(object sender, EventArgs e)
        {
            UpdatePageStatusLabel(sender as Page);
            this.SetRulerOrigin();
            this.rulerHorz.RemoveAllMarkers();
            this.rulerVert.RemoveAllMarkers();
            foreach (SnapLine sl in (sender as Page).GetAllSnapLines())
            {
                if (sl.Orientation == Orientation.Horizontal)
                {
                    this.rulerVert.AddSnapLineMarker(sl.PositionMM);
                }
                else
                {
                    this.rulerHorz.AddSnapLineMarker(sl.PositionMM);
                }
            }
        }

        protected void Align(Page.AlignEnum al)
        {
            if (CurrentPage != null)
            {
                CurrentPage.Align(al);
            }
        }

        /// <summary>
        /// The AutoScrollPosition getter returns negative values while the setter takes positive
        /// ones, hence Math.Abs. The sign of delta is ignored. For example, Y at -300, delta -2 and
        /// SmallChange 10 set the position to 320. CheckSelectNextPage then runs.
        /// </summary>
        protected void ScrollDown(int delta)
        {
            scrollPanel.AutoScrollPosition = new Point(scrollPanel.AutoScrollPosition.X, Math.Abs(scrollPanel.AutoScrollPosition.Y) + Math.Abs(delta) * scrollPanel.VerticalScroll.SmallChange);
            CheckSelectNextPage();
        }
        
        /// <summary>
        /// Same sign handling as ScrollDown, but moving up by delta times SmallChange, then
        /// CheckSelectPreviousPage runs.
        /// </summary>
        protected void ScrollUp(int delta)
        {
            scrollPanel.AutoScrollPosition = new Point(scrollPanel.AutoScrollPosition.X, Math.Abs(scrollPanel.AutoScrollPosition.Y) - Math.Abs(delta) * scrollPanel.VerticalScroll.SmallChange);
            CheckSelectPreviousPage();
        }

        /// <summary>
        /// Shortcuts apply only when there is a current page. Bold, underline and italic work even
        /// while editing. The other keys act only when no edit is running and the catalog form has
        /// no active control. The base method runs afterwards in every case, so handled keys are
        /// also passed on.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (CurrentPage != null)
            {
                switch (keyData)
                {
                    case Keys.B | Keys.Control:
                        {
                            CurrentPage.SetBold();
                            break;
                        }
                    case Keys.U | Keys.Control:
                        {
                            CurrentPage.SetUnderline();
                            break;
                        }
                    case Keys.I | Keys.Control:
                        {
                            CurrentPage.SetItalic();
                            break;
                        }
                }

                if (!CurrentPage.IsEditing && (this.catalogForm == null || this.catalogForm.ActiveControl == null))
                {
                    switch (keyData)
                    {
                        case Keys.F2:
                            {
                                CurrentPage.StartEdit();
                                break;
                            }
                        case Keys.F3:
                            {
                                FindNext();
                                break;
                            }
                        case Keys.Z | Keys.Control:
                            {
                                this.Album.Undo();
                                break;
                            }
                        case Keys.Y | Keys.Control:
                            {
                                this.Album.Redo();
                                break;
                            }
                        case Keys.X | Keys.Control:
                            {
                                this.CurrentPage.CutToClipboard();
                                break;
                            }
                        case Keys.C | Keys.Control:
                            {
                                this.CurrentPage.CopyToClipboard();
                                break;
                            }
                        case Keys.V | Keys.Control:
                            {
                                this.CurrentPage.PasteFromClipboard();
                                break;
                            }
                        case Keys.O | Keys.Control:
                            {
                                this.OpenAlbum();
                                break;
                            }
                        case Keys.S | Keys.Control:
                            {
                                this.SaveAlbum();
                                break;
                            }
                        case Keys.P | Keys.Control:
                            {
                                this.Print(true);
                                break;
                            }
                        case Keys.F | Keys.Control:
                            {
                                this.Find();
                                break;
                            }
                        case Keys.L | Keys.Control:
                            {
                                CurrentPage.SetTextAlign(HorizontalAlignment.Left);
                                break;
                            }
                        case Keys.E | Keys.Control:
                            {
                                CurrentPage.SetTextAlign(HorizontalAlignment.Center);
                                break;
                            }
                        case Keys.R | Keys.Control:
                            {
                                CurrentPage.SetTextAlign(HorizontalAlignment.Right);
                                break;
                            }
                        // Sets the zoom track bar to 100.
                        case Keys.Space | Keys.ShiftKey | Keys.Control:
                            {
                                trackBar.Value = 100;
                                break;
                            }
                        // With objects selected, arrow keys move the selection by one step along
                        // their axis, so Up gives (0, -1). Without a selection, arrow keys scroll
                        // the panel instead.
                        default:
                            {
                                if (CurrentPage.HasSelected())
                                {
                                    switch (keyData)
                                    {
                                        case Keys.Right:
                                        case Keys.Left:
                                        case Keys.Up:
                                        case Keys.Down:
                                            int xdelta = keyData == Keys.Right ? 1 : keyData == Keys.Left ? -1 : 0;
                                            int ydelta = keyData == Keys.Down ? 1 : keyData == Keys.Up ? -1 : 0;
                                            CurrentPage.MoveSelected(xdelta, ydelta);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                else
                                {
                                    switch (keyData)
                                    {
                                        case Keys.Down:
                                            ScrollDown(1);
                                            break;
                                        case Keys.Up:
                                            ScrollUp(1);
                                            break;
                                        case Keys.Right:
                                            // Horizontal scrolling uses the same Math.Abs handling
                                            // as ScrollDown, moving one SmallChange right here and
                                            // left on the next case.
                                            scrollPanel.AutoScrollPosition = new Point(Math.Abs(scrollPanel.AutoScrollPosition.X) + scrollPanel.HorizontalScroll.SmallChange, scrollPanel.AutoScrollPosition.Y);
                                            break;
                                        case Keys.Left:
                                            scrollPanel.AutoScrollPosition = new Point(Math.Abs(scrollPanel.AutoScrollPosition.X) - scrollPanel.HorizontalScroll.SmallChange, scrollPanel.AutoScrollPosition.Y);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                break;
                            }
                    }
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Page tops are client coordinates after SetPageLocations. When the current page's top has
        /// moved below the middle of the visible area, the previous page is selected.
        /// preventForceScrollControleIntoView is set only while that selection changes.
        /// </summary>
        protected void CheckSelectPreviousPage()
        {
            int panelHeight = this.scrollPanel.ClientSize.Height - System.Windows.Forms.SystemInformation.HorizontalScrollBarHeight;
            if (CurrentPage.Top > panelHeight / 2)
            {
                preventForceScrollControleIntoView = true;
                album.GetPreviousPage(1).IsSelected = true;
                preventForceScrollControleIntoView = false;
            }
        }
    }
}
