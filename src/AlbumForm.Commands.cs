/*
 * Carries out the album window's commands: deleting a page, printing, page setup and templates,
 * find/replace/go-to-page, page-number editing with optional renumbering, the ribbon's recent list
 * and image resizing, plus the designer setup of the status strip, dialogs and ribbon. Printing
 * runs in a fixed order: Print sets the page range on the shared printDialog1, CreatePrintDocument
 * wires four handlers, and pd_BeginPrint saves PageScale and picks the start index printPageIndex.
 * Then pd_QueryPageSettings and pd_PrintPage read and advance that index once per sheet, and
 * pd_EndPrint restores PageScale. Searching runs through FindNext, which calls itself for
 * replace-all and wrap-around and keeps its hit count in nrOfSearchStringOccurencesFound across
 * those calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RibbonLib.Controls.Events;
using RibbonLib;
using RibbonLib.Interop;
using System.Resources;
using System.Linq.Expressions;
using RibbonLib.Controls;
using Microsoft.Win32;
using System.IO;
using System.Drawing.Printing;
using SAS.Properties;
using TwainDotNet;
using TwainDotNet.WinFroms;

namespace SAS
{
    public partial class AlbumForm : Form
    {
        /// <summary>
        /// Static, so every AlbumForm shares the same settings and toolbar file paths under
        /// Constants.SAS_PATH.
        /// </summary>
        protected static string programSettingsFullPath = Path.Combine(Constants.SAS_PATH, "SASSettings.xml");
        protected static string qatFullPath = Path.Combine(Constants.SAS_PATH, "SASQuickAccessToolbar.txt");
        /// <summary>
        /// Custom page setup dialog used by PageSetup; pageSetupDialog1, built in
        /// InitializeComponent, is the standard WinForms one.
        /// </summary>
        protected SASPageSetupDialog pageSetupDialog2;

        // Private methods 
        protected void DeletePage(Page page)
        {
            // On No the page keeps its handlers and stays in the album.
            if (MessageBox.Show(Resources.AlbumForm_MsgDeletePage,
                Constants.APPLICATION_NAME,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Every handler the form attached to the page is detached before the album drops
                // it, so a deleted page can no longer call into the form. Removing with a new
                // delegate works because delegates compare equal by target and method; the four
                // operation events all share page_OnOperationDone.
                page.OnSelect -= new EventHandler<EventArgs>(page_OnSelect);
                page.OnRectObjSelectionChanged -= new EventHandler<EventArgs>(page_OnRectObjSelectionChanged);
                page.OnPageMouseUp -= new EventHandler<MouseEventArgs>(page_OnPageMouseUp);
                page.OnRectObjMouseClick -= new EventHandler<MouseEventArgs>(page_OnRectObjMouseClick);
                page.OnPageDrag -= new EventHandler<DragEventArgs>(page_OnPageDrag);
                page.OnPageDragLeave -= new EventHandler<EventArgs>(page_OnPageDragLeave);
                page.OnPageDragDrop -= new EventHandler<DragEventArgs>(page_OnPageDragDrop);
                page.OnPageDragDropMove -= new EventHandler<EventArgs>(page_OnPageDragDropMove);
                page.OnPageSnapLineAdded -= new EventHandler<SnapLineEventArgs>(page_OnSnapLineAdded);
                page.OnPageStartEdit -= new EventHandler<KeyEventArgs>(page_OnPageStartEdit);
                page.OnPageEndEdit -= new EventHandler<KeyEventArgs>(page_OnEndEdit);
                page.OnTextSelectionChanged -= new EventHandler<EventArgs>(page_OnTextSelectionChanged);
                page.OnPageMouseClick -= new EventHandler<MouseEventArgs>(page_OnPageMouseClick);
                page.OnScrollCheck -= new EventHandler<MouseEventArgs>(page_OnScrollCheck);
                page.OnOperationNewDone -= new EventHandler<Page.OperationEventArgs>(page_OnOperationDone);
                page.OnOperationModifyDone -= new EventHandler<Page.OperationEventArgs>(page_OnOperationDone);
                page.OnOperationDeleteDone -= new EventHandler<Page.OperationEventArgs>(page_OnOperationDone);
                page.OnOperationCopyToClipboardDone -= new EventHandler<EventArgs>(page_OnOperationDone);
                album.DeletePage(page, false);
            }
        }

        /// <summary>
        /// With showDialog false it prints at once with whatever range printDialog1 holds after the
        /// reset below.
        /// </summary>
        protected void Print(bool showDialog = true)
        {
            printDialog1.PrinterSettings.MinimumPage = 1;
            // The range is reset on every call to the whole album, e.g. 1 to 12 for a 12-page
            // album, so a range left from an earlier print job or album is never reused.
            printDialog1.PrinterSettings.MaximumPage = album.PageList.Count;
            printDialog1.PrinterSettings.FromPage = printDialog1.PrinterSettings.MinimumPage;
            printDialog1.PrinterSettings.ToPage = printDialog1.PrinterSettings.MaximumPage;

            if (!showDialog || printDialog1.ShowDialog() == DialogResult.OK)
            {
                CreatePrintDocument().Print();
                // Stamped only on the branch that actually printed.
                Album.PrintDateTime = DateTime.Now;
            }
        }

        /// <summary>
        /// A new PrintDocument is built for each job. Its handlers read the range from
        /// printDialog1.PrinterSettings directly, so they see the choice the user made in Print.
        /// </summary>
        protected PrintDocument CreatePrintDocument()
        {
            PrintDocument pd = new PrintDocument();
            pd.PrinterSettings = printDialog1.PrinterSettings;
            pd.OriginAtMargins = false;  // Note: set to 'false'. If set to "true" (as I had to do before I found out that the printout was not created correctly on my RICOH printer!), the printout is clipped by about 2mm on the right side (on Pages and RectObjects as well).
            pd.BeginPrint += new PrintEventHandler(pd_BeginPrint);
            pd.EndPrint += new PrintEventHandler(pd_EndPrint);
            pd.QueryPageSettings += new QueryPageSettingsEventHandler(pd_QueryPageSettings);
            pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
            // For example "<application name> - <album title>", the name spoolers show for the
            // job.
            pd.DocumentName = string.Format("{0} - {1}", Constants.APPLICATION_NAME, AlbumTitle);
            return pd;
        }

        /// <summary>
        /// Raised before each sheet's PrintPage, while printPageIndex still points at the page
        /// about to print, so each album page can bring its own paper size and orientation.
        /// </summary>
        protected void pd_QueryPageSettings(object sender, System.Drawing.Printing.QueryPageSettingsEventArgs e)
        {
            Page page = album.PageList[printPageIndex];
            e.PageSettings = album.PageList[printPageIndex].PageSettings.PageSettings;
            // Mono's preview makes each sheet from the paper's size alone, not turned for landscape.
            if (e.PageSettings.Landscape && ((PrintDocument)sender).PrintController.IsPreview && Type.GetType("Mono.Runtime") != null)
            {
                e.PageSettings.PaperSize = new PaperSize(e.PageSettings.PaperSize.PaperName, e.PageSettings.PaperSize.Height, e.PageSettings.PaperSize.Width);
            }
        }

        /// <summary>
        /// Runs once per job, before the first QueryPageSettings, so the scale and the start index
        /// are set before any sheet is laid out.
        /// </summary>
        protected void pd_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // Set PageScale to 1.0 --> so we print what we see on the Page (e.g. e.g. RectObject margins).
            // Note: Set PageScale back to the saved value again after printing completed!
            savedPageScale = PageScale;
            PageScale = 1;
            switch (printDialog1.PrinterSettings.PrintRange)
            {
                case PrintRange.AllPages:
                    printPageIndex = 0;
                    break;
                case PrintRange.CurrentPage:
                    // The page shown in the editor; its list position becomes the single page to
                    // print.
                    printPageIndex = album.PageList.IndexOf(CurrentPage);
                    break;
                case PrintRange.SomePages:
                    // The dialog counts pages from 1 and the list from 0: "from page 3" starts at
                    // index 2.
                    printPageIndex = printDialog1.PrinterSettings.FromPage - 1;
                    break;
                case PrintRange.Selection:
                    break;
            }
            // Mono makes the sheet once, from the document's page settings, before the first page.
            ((PrintDocument)sender).DefaultPageSettings = album.PageList[printPageIndex].PageSettings.PageSettings;
        }

        /// <summary>
        /// Runs once after the last sheet, so the editor goes back to the zoom it had before
        /// printing.
        /// </summary>
        protected void pd_EndPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            // Set PageScale back to the saved value
            PageScale = savedPageScale;
        }

        /// <summary>
        /// Draws one album page per call and decides from the range whether another sheet follows.
        /// </summary>
        protected void pd_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // In landscape the code takes HardMarginY as the horizontal offset and HardMarginX as
            // the vertical one, treating the hard margins as measured on the unturned sheet.
            int drawX = e.PageSettings.Landscape ? (int)e.PageSettings.HardMarginY : (int)e.PageSettings.HardMarginX;
            int drawY = e.PageSettings.Landscape ? (int)e.PageSettings.HardMarginX : (int)e.PageSettings.HardMarginY;

            // Example in hundredths of an inch: left margin 100 and hard margin 25 in portrait
            // give pt.X = -100 + 25 = -75.
            Point pt = new Point(-e.PageSettings.Margins.Left + drawX,
                                 -e.PageSettings.Margins.Top + drawY);  // draw at top left of printable area.

            // For a printer, Display means 1/100 inch, the same unit as PageSettings margins and
            // hard margins, so pt needs no conversion.
            e.Graphics.PageUnit = System.Drawing.GraphicsUnit.Display;

            // Unregistered copies pass an evaluation notice for Page.Print to draw; registered
            // copies pass an empty string.
            string regText = !IsRegistered ? Resources.AlbumForm_MsgEvaluationVersion : string.Empty;

            album.PageList[printPageIndex].Print(e, 100, 1, pt, regText);

            switch (printDialog1.PrinterSettings.PrintRange)
            {
                case PrintRange.AllPages:
                    // With 5 pages, after index 4 prints, 4 < 4 is false and the job ends.
                    e.HasMorePages = printPageIndex < (album.PageList.Count - 1);
                    break;
                case PrintRange.CurrentPage:
                    e.HasMorePages = false;
                    break;
                case PrintRange.Selection:
                    e.HasMorePages = false;
                    break;
                case PrintRange.SomePages:
                    // ToPage is 1-based: with To 3, printing index 2 gives 2 < 2, false, so page 3
                    // is the last sheet.
                    e.HasMorePages = printPageIndex < printDialog1.PrinterSettings.ToPage - 1;
                    break;
                default:
                    break;
            }

            // Advanced after HasMorePages is decided, so the next QueryPageSettings and PrintPage
            // call both see the next page.
            printPageIndex++;
        }

        protected void PageSetup()
        {
            pageSetupDialog2.MeasurementUnit = ProgramSettings.MeasurementUnit;
            // The dialog gets a new AlbumSettings built from the defaults; the album takes
            // settings back only on OK, through SetDefaultAlbumSettings.
            pageSetupDialog2.AlbumSettings = new AlbumSettings(album.DefaultAlbumSettings);
            pageSetupDialog2.BackupAlbumSettings = album.BackupAlbumSettings;
            pageSetupDialog2.TemplatePath = ProgramSettings.TemplatePath;
            // The trailing "*" turns the extension into a wildcard pattern for the template file
            // list.
            pageSetupDialog2.TemplateExtension = Constants.TEMPLATE_FILE_EXTENSION + "*";
            string filename = album.Template != null ? album.Template.Filename : String.Empty;
            pageSetupDialog2.TemplateFullPath = filename;
            // A Template being edited cannot itself get a template, so the panel is hidden.
            pageSetupDialog2.ShowTemplatePanel = !(album is Template);

            if (pageSetupDialog2.ShowDialog() == DialogResult.OK)
            {
                // The template changes only if the dialog returned a known path that differs from
                // the one it opened with. An empty path removes the template; any other path is
                // expanded and loaded.
                if (pageSetupDialog2.TemplateFullPath != SASPageSetupDialog.UNKNOWN &&
                    pageSetupDialog2.TemplateFullPath != filename)
                {
                    if (string.IsNullOrEmpty(pageSetupDialog2.TemplateFullPath))
                        RemoveTemplate();
                    else if (album.Template == null || album.Template.Filename != pageSetupDialog2.TemplateFullPath)
                        LoadTemplate(ExpandTemplateFileName(pageSetupDialog2.TemplateFullPath), false);
                }

                album.SetDefaultAlbumSettings(pageSetupDialog2.AlbumSettings);

                // The preview is rebuilt only when one is open, so it reflects the new paper
                // settings.
                if (printPreviewControl != null)
                    InitPrintPreview();

                InitRibbonState();
            }
        }

        /// <summary>
        /// In landscape width and height swap for the rulers: a 210 x 297 page gives the horizontal
        /// ruler 297 and the vertical one 210.
        /// </summary>
        protected void album_OnAlbumSettingsChanged(object sender, EventArgs e)
        {
            rulerHorz.PageExtent = Album.DefaultAlbumSettings.Landscape ? Album.DefaultAlbumSettings.PageHeight : Album.DefaultAlbumSettings.PageWidth;
            rulerVert.PageExtent = Album.DefaultAlbumSettings.Landscape ? Album.DefaultAlbumSettings.PageWidth : Album.DefaultAlbumSettings.PageHeight;
            SetPageLocations(0);
        }
  
        /// <summary>
        /// An empty filename does nothing. A file that cannot be read (null) shows an error and
        /// keeps the current template; success installs the new one and marks the album as changed.
        /// </summary>
        public void LoadTemplate(string filename, bool autoAcceptDPI)
        {
            if (!string.IsNullOrEmpty(filename))
            {
                Template template = Template.FromFile(filename, autoAcceptDPI);
                if (template == null)
                    MessageBox.Show(string.Format(Resources.AlbumForm_MsgReadFile, filename), Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                else
                {
                    album.Template = null;
                    album.Template = template;
                    // The filename is stored on the template so that PageSetup can later compare
                    // it with the dialog's path.
                    template.Filename = filename;
                    Album.History.HasChanges = true;
                }
            }
        }

        protected void RemoveTemplate()
        {
            album.Template = null;
        }

        /// <summary>
        /// Rebuilds the split button's drop-down from the history, newest entry first, and marks
        /// the current position with " *".
        /// </summary>
        protected void DisplayHistory(object sender)
        {
            ToolStripSplitButton tsbHistory = sender as ToolStripSplitButton;
            tsbHistory.DropDownItems.Clear();
            // index counts down in step with the reversed list, so each entry is compared with
            // ItemIndex at its true position. With 3 items and ItemIndex 1 the menu shows item 2,
            // then item 1 with " *", then item 0.
            int index = Album.History.Count() - 1;
            foreach (HistoryItem hi in Album.History.AsEnumerable().Reverse().ToList())
            {
                string text = hi.Operation.ToString() +
                    (Album.History.ItemIndex == index ? " *" : string.Empty);
                tsbHistory.DropDownItems.Add(text);
                index--;
            }
        }

        /// <summary>
        /// The form is shown first and then switched to the Find mode.
        /// </summary>
        protected void Find()
        {
            findAndReplaceForm.Show();
            findAndReplaceForm.Find = FindAndReplaceForm.FindOptionEnum.Find;
        }
        protected void GoToPage()
        {
            findAndReplaceForm.Show();
            findAndReplaceForm.Find = FindAndReplaceForm.FindOptionEnum.GoToPage;
        }

        /// <summary>
        /// Moves to the requested page, scrolls it into view and refreshes the ribbon for the new
        /// current page.
        /// </summary>
        protected void frm_OnGoToPage(object sender, GoToPageEventArgs e)
        {
            album.GoToPage(e);
            scrollPanel.ForceScrollControlIntoView(CurrentPage);
            InitRibbonState();
        }

        /// <summary>
        /// Entry point for searches started from the find form.
        /// </summary>
        protected void frm_OnFindNext(object sender, FindEventArgs e)
        {
            FindNext(e);
        }
        /// <summary>
        /// Repeats the search through the find form with the Find action.
        /// </summary>
        protected void FindNext()
        {
            findAndReplaceForm.FindNext(FindActionEnum.Find);
        }

        /// <summary>
        /// index null continues from the current position; 0 or the last page index restarts the
        /// search there after a wrap. Each call ends in exactly one of three branches: search
        /// completed, wrap confirmation, or a hit.
        /// </summary>
        protected void FindNext(FindEventArgs e, int? index = null)
        {
            // Only a fresh search resets the count; wrapped and replace-all continuations set
            // IsNewSearch false so their hits keep adding up.
            if (e.IsNewSearch)
                nrOfSearchStringOccurencesFound = 0;

            FindResult findResult = album.FindNext(e, index);
            // Completed: report the number of replacements for ReplaceAll, otherwise just found or
            // not found.
            if (findResult.SearchCompleted)
            {
                if (nrOfSearchStringOccurencesFound == 0)
                    MessageBox.Show(e.FindAction == FindActionEnum.ReplaceAll ?
                        string.Format(Resources.AlbumForm_MsgSearchFinishedNoReplacements, Constants.APPLICATION_NAME) :
                            string.Format(Resources.AlbumForm_MsgSearchFinishedNotFound, Constants.APPLICATION_NAME),
                        Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    MessageBox.Show(e.FindAction == FindActionEnum.ReplaceAll ?
                        string.Format(Resources.AlbumForm_MsgSearchFinishedReplacements, Constants.APPLICATION_NAME, nrOfSearchStringOccurencesFound) :
                            string.Format(Resources.AlbumForm_MsgSearchFinished, Constants.APPLICATION_NAME),
                        Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Information);

                // Reset so the next Find starts a new search.
                findAndReplaceForm.Restart();
                return;
            }

            if (findResult.ConfirmContinueFromBeginningOrEnd)
            {
                // Continue search from beginning or end of book. 
                // Confirm with user.
                if (e.FindDirection == FindDirectionEnum.Forwards || e.FindDirection == FindDirectionEnum.All)
                {
                    if (MessageBox.Show(e.FindAction == FindActionEnum.ReplaceAll ?
                        string.Format(Resources.AlbumForm_MsgSearchReachedEndReplacements, Constants.APPLICATION_NAME, nrOfSearchStringOccurencesFound) :
                            string.Format(Resources.AlbumForm_MsgSearchReachedEndNoReplacements, Constants.APPLICATION_NAME),
                        Constants.APPLICATION_NAME, 
                        MessageBoxButtons.YesNo, 
                        MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        e.IsNewSearch = false;
                        FindNext(e, 0);
                    }
                }
                else
                {
                    if (MessageBox.Show(e.FindAction == FindActionEnum.ReplaceAll ?
                        string.Format(Resources.AlbumForm_MsgSearchReachedBeginReplacements, Constants.APPLICATION_NAME, nrOfSearchStringOccurencesFound) :
                            string.Format(Resources.AlbumForm_MsgSearchReachedBeginNoReplacements, Constants.APPLICATION_NAME), 
                        Constants.APPLICATION_NAME, 
                        MessageBoxButtons.YesNo, 
                        MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        e.IsNewSearch = false;
                        FindNext(e, album.PageList.Count - 1);
                    }
                }
            }
            else
            {
                // A hit. ReplaceAll calls FindNext again straight away, one nested call per
                // replacement, until the search completes or reaches a wrap prompt.
                nrOfSearchStringOccurencesFound++;

                if (e.FindAction == FindActionEnum.ReplaceAll)
                {
                    e.IsNewSearch = false;
                    FindNext(e);
                }
                else
                {
                    // Find next occurrence of the search text; or Replace current occurrence. 
                    Point p = findResult.PageLocation.Location;
                    // Moves the dialog if it covers the found text.
                    SetPositionFindAndReplaceForm(p);
                    // After a replace the next occurrence is highlighted, for the next Replace.
                    if (e.FindAction == FindActionEnum.Replace)
                        FindNext(new FindEventArgs(FindActionEnum.Find, e.SearchString, e.ReplaceString, e.FindDirection, false, e.CaseSensitive));
                }
            }
        }

        /// <summary>
        /// Acts only when the hit's Y lies within the dialog's vertical span. The dialog then moves
        /// above the hit if there is room, otherwise below it if the screen has room. Example: Top
        /// 300, Height 200, hit at Y 400 (with SCROLL_MARGIN up to 100) gives 400 &gt; 200, so Top
        /// becomes 200.
        /// </summary>
        private void SetPositionFindAndReplaceForm(Point p)
        {
            if (p.Y - SCROLL_MARGIN >= findAndReplaceForm.Top &&  // To prevent flickering of the dialog
                p.Y <= findAndReplaceForm.Top + findAndReplaceForm.Height)     // To prevent flickering of the dialog
            {
                // Check if the Find&Replace dialog hides the found/replaced occurrence. If so, move it to a position that is not hiding it
                if (p.Y > findAndReplaceForm.Height)
                    findAndReplaceForm.Top = p.Y - findAndReplaceForm.Height;
                else if (Screen.GetBounds(this).Height - p.Y + SCROLL_MARGIN > findAndReplaceForm.Height)
                    findAndReplaceForm.Top = p.Y + SCROLL_MARGIN;
            }
        }

        /// <summary>
        /// Same pattern as Find: show the form, then select Replace mode.
        /// </summary>
        protected void Replace()
        {
            findAndReplaceForm.Show();
            findAndReplaceForm.Find = FindAndReplaceForm.FindOptionEnum.Replace;
        }

        /// <summary>
        /// The old number is kept only so PageNumberChanged can compare it after OK; on Cancel the
        /// page stays untouched.
        /// </summary>
        protected void EditPageNumber()
        {
            // Keep the original page number, since the user can push the Cancel button
            string originalPageNumber = CurrentPage.PageNumber;
            // Show the form
            pageNumberForm.PageNumber = CurrentPage.PageNumber;
            pageNumberForm.SkipRenumbering = CurrentPage.SkipRenumbering;
            pageNumberForm.ShowPageNumber = CurrentPage.PageNumberVisible;
            // The show-number option is disabled when the album places no page numbers.
            pageNumberForm.ShowPageNumberEnabled = Album.DefaultAlbumSettings.PageNumberLocation != PageNumberLocationEnum.None;
            if (pageNumberForm.ShowDialog() == DialogResult.OK)
            {
                // Update Page.
                CurrentPage.SetCustomPageSettings(pageNumberForm.PageNumber, pageNumberForm.SkipRenumbering, pageNumberForm.ShowPageNumber, false);

                // Check if pages need renumbering
                PageNumberChanged(CurrentPage, originalPageNumber);
            }
        }

        /// <summary>
        /// Renumbers the following pages only if the number really changed and the page is not the
        /// last. That needs the Always option, or WhenConfirmed with a Yes; a page at index 4
        /// renumbers from index 5 onward.
        /// </summary>
        protected void PageNumberChanged(Page page, string oldPageNumber)
        {
            if (page.PageNumber != oldPageNumber)
            {
                int index = album.PageList.IndexOf(page);
                if (index < album.PageList.Count - 1)
                {
                    if (Album.DefaultAlbumSettings.PageRenumberOption == PageRenumberOptionEnum.Always ||
                        (Album.DefaultAlbumSettings.PageRenumberOption == PageRenumberOptionEnum.WhenConfirmed &&
                        MessageBox.Show(Resources.AlbumForm_MsgRenumberPages, Constants.APPLICATION_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
                    {
                        album.UpdatePageNumberPrefix(page, oldPageNumber);
                        album.RenumberPages(index + 1, true);
                    }
                }
            }
        }

        #region Recent List

        /// <summary>
        /// Rebuilds the ribbon's recent items from the application-wide list in its order, reusing
        /// the existing list if there is one.
        /// </summary>
        public void RefreshRecentList()
        {
            if (recentItems.RecentItems != null)
                recentItems.RecentItems.Clear();
            else
                recentItems.RecentItems = new List<RibbonLib.RecentItemsPropertySet>();

            foreach (RecentItem item in SASAApplicationContext.RecentList)
            {
                recentItems.RecentItems.Add(new RibbonLib.RecentItemsPropertySet() {
                    Label = item.FileName,
                    LabelDescription = item.FileName,
                    Pinned = item.Pinned
                });
            }
        }

        #endregion

        #region Resize Image

        /// <summary>
        /// Works only on selected objects that hold an image; with none selected, no dialog opens.
        /// </summary>
        public void ResizeImage()
        {
            List<RectObj> rList = CurrentPage.GetSelected().Where(r => r.Image != null).ToList();
            if (rList.Count > 0)
            {
                // Determine variables to control initial values
                bool isAspectRatioFixed = true;
                float aspectRatio = 1;
                // -1 means not yet set and 0 means the selection differs: images 100 mm and 80 mm
                // wide give widthMM 0, so the form gets no single width.
                float widthMM = -1, heightMM = -1;

                foreach (RectObj r in rList)
                {
                    float resolutionX = r.Image.HorizontalResolution;
                    float resolutionY = r.Image.VerticalResolution;
                    // Each size is converted at the image's own resolution, so images with
                    // different DPI are compared in millimetres.
                    float newWidth = Util.PixelToMM(r.Image.Width, resolutionX, 1);
                    float newHeight = Util.PixelToMM(r.Image.Height, resolutionY, 1);

                    if (widthMM == -1)
                        widthMM = newWidth;
                    else if (widthMM != newWidth)
                        widthMM = 0; // Indicate that width differs for at least on the selected items (picture objects)
                    if (heightMM == -1)
                        heightMM = newHeight;
                    else if (heightMM != newHeight)
                        heightMM = 0;   // Indicate that height differs for at least on the selected items (picture objects)
                    // The ratio counts as fixed only if every selected image has it fixed;
                    // aspectRatio keeps the value of the last fixed one.
                    isAspectRatioFixed =
                        isAspectRatioFixed &&
                        r.IsAspectRatioFixed;
                    if (r.IsAspectRatioFixed)
                        aspectRatio = r.AspectRatio;
                }

                using (ResizeImageForm f = new ResizeImageForm())
                {
                    // Set variables to control form's initial values
                    f.IsAspectRatioFixed = isAspectRatioFixed;
                    f.AspectRatio = aspectRatio;
                    f.WidthMM = widthMM;
                    f.HeightMM = heightMM;

                    // On OK the selection is resized either to absolute millimetres or by a
                    // percentage, as chosen in the form.
                    if (f.ShowDialog() == DialogResult.OK)
                    {
                        if (f.UseWidthAndHeight)
                            CurrentPage.ResizeImage(f.WidthMM, f.HeightMM);
                        else
                            CurrentPage.ResizeImageByPercentage(f.Percentage);
                    }
                }
            }
        }
        #endregion

        private void AlbumForm_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Disposes the components container, which owns imageListShapes, before the base form
        /// cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the form's layout, with texts and sizes from resources through ApplyResources.
        /// The shape image list is keyed by index 0 to 11. The form is an MDI container with
        /// KeyPreview on, so Form1_KeyDown sees keys before child controls do, and its handlers are
        /// attached at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlbumForm));
            this.statusStrip1 = new StatusStrip();
            this.pageToolStripStatusLabel = new ToolStripStatusLabel();
            this.selectedToolStripStatusLabel = new ToolStripStatusLabel();
            this.positionToolStripStatusLabel = new ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            this.colorDialog1 = new ColorDialog();
            this.openImageDialog1 = new OpenFileDialog();
            this.saveAlbumDialog = new SaveFileDialog();
            this.openAlbumDialog = new OpenFileDialog();
            this.printDialog1 = new PrintDialog();
            this.pageSetupDialog1 = new PageSetupDialog();
            this.ribbon = new RibbonLib.Ribbon();
            this.imageListShapes = new ImageList(this.components);
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
                this.pageToolStripStatusLabel,
                this.selectedToolStripStatusLabel,
                this.positionToolStripStatusLabel,
                this.toolStripStatusLabel1});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // pageToolStripStatusLabel
            // 
            this.pageToolStripStatusLabel.BackColor = Color.Transparent;
            this.pageToolStripStatusLabel.Margin = new Padding(0, 3, 50, 2);
            this.pageToolStripStatusLabel.Name = "pageToolStripStatusLabel";
            resources.ApplyResources(this.pageToolStripStatusLabel, "pageToolStripStatusLabel");
            // 
            // selectedToolStripStatusLabel
            // 
            this.selectedToolStripStatusLabel.BackColor = Color.Transparent;
            this.selectedToolStripStatusLabel.Margin = new Padding(0, 3, 100, 2);
            this.selectedToolStripStatusLabel.Name = "selectedToolStripStatusLabel";
            resources.ApplyResources(this.selectedToolStripStatusLabel, "selectedToolStripStatusLabel");
            // 
            // positionToolStripStatusLabel
            // 
            this.positionToolStripStatusLabel.BackColor = Color.Transparent;
            this.positionToolStripStatusLabel.Name = "positionToolStripStatusLabel";
            resources.ApplyResources(this.positionToolStripStatusLabel, "positionToolStripStatusLabel");
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.BackColor = Color.Transparent;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            this.toolStripStatusLabel1.Spring = true;
            // 
            // openImageDialog1
            // 
            resources.ApplyResources(this.openImageDialog1, "openImageDialog1");
            // 
            // saveAlbumDialog
            // 
            this.saveAlbumDialog.DefaultExt = "alb";
            resources.ApplyResources(this.saveAlbumDialog, "saveAlbumDialog");
            // 
            // openAlbumDialog
            // 
            this.openAlbumDialog.DefaultExt = "alb";
            resources.ApplyResources(this.openAlbumDialog, "openAlbumDialog");
            // 
            // printDialog1
            // 
            this.printDialog1.AllowCurrentPage = true;
            this.printDialog1.AllowPrintToFile = false;
            this.printDialog1.AllowSomePages = true;
            this.printDialog1.ShowHelp = true;
            this.printDialog1.UseEXDialog = true;
            // 
            // pageSetupDialog1
            // 
            this.pageSetupDialog1.AllowPrinter = false;
            this.pageSetupDialog1.EnableMetric = true;
            // 
            // ribbon
            // 
            resources.ApplyResources(this.ribbon, "ribbon");
            this.ribbon.Minimized = false;
            this.ribbon.Name = "ribbon";
            this.ribbon.ResourceName = "SAS.Ribbon.ribbon";
            this.ribbon.ShortcutTableResourceName = null;
            // 
            // imageListShapes
            // 
            this.imageListShapes.ImageStream = (ImageListStreamer)resources.GetObject("imageListShapes.ImageStream");
            this.imageListShapes.TransparentColor = Color.Transparent;
            this.imageListShapes.Images.SetKeyName(0, "select16.png");
            this.imageListShapes.Images.SetKeyName(1, "copy16.png");
            this.imageListShapes.Images.SetKeyName(2, "Border16.png");
            this.imageListShapes.Images.SetKeyName(3, "Line16.png");
            this.imageListShapes.Images.SetKeyName(4, "picture16.png");
            this.imageListShapes.Images.SetKeyName(5, "font_type1.png");
            this.imageListShapes.Images.SetKeyName(6, "Rectangle16.png");
            this.imageListShapes.Images.SetKeyName(7, "Triangle16.png");
            this.imageListShapes.Images.SetKeyName(8, "Diamond16.png");
            this.imageListShapes.Images.SetKeyName(9, "Polygon16.png");
            this.imageListShapes.Images.SetKeyName(10, "Ellipse16.png");
            this.imageListShapes.Images.SetKeyName(11, "Freeform16.png");
            // 
            // AlbumForm
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.DimGray;
            this.Controls.Add(this.ribbon);
            this.Controls.Add(this.statusStrip1);
            this.IsMdiContainer = true;
            this.KeyPreview = true;
            this.Name = "AlbumForm";
            this.FormClosing += new FormClosingEventHandler(this.AlbumForm_FormClosing);
            this.Load += new EventHandler(this.AlbumForm_Load);
            this.Paint += new PaintEventHandler(this.AlbumForm_Paint);
            this.KeyDown += new KeyEventHandler(this.Form1_KeyDown);
            this.Resize += new EventHandler(this.AlbumForm_Resize);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
