using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SAS
{
    /// <summary>
    /// Holds the data for the entire album document: its pages, default settings, document
    /// properties, template and history. It implements the XML serialization interface.
    /// </summary>
    public class Album : IXmlSerializable
    {
        /// <summary>
        /// Reports the progress of reading or writing pages; returning false stops it.
        /// </summary>
        public delegate bool PageReadWriteMethod(int pagesDone, int numberOfPages);

        #region Declaration

        protected static CultureInfo enUS = new CultureInfo("en-US");

        // The sender of both page events is the page itself.
        public event EventHandler<EventArgs> OnPageAdded;
        public event EventHandler<Page.PageEventArgs> OnPageDeleted;
        public event EventHandler<EventArgs> OnAlbumSettingsChanged;

        // Album Default Settings; with a template these are the template's.
        public AlbumSettings DefaultAlbumSettings;

        // The album's own settings, kept while a template lends it its settings.
        public AlbumSettings BackupAlbumSettings;

        public BorderSettings DefaultBorderSettings = new BorderSettings();
        public LineSettings DefaultLineSettings = new LineSettings();
        public PictureSettings DefaultPictureSettings = new PictureSettings();
        public StampDiamondSettings DefaultStampDiamondSettings = new StampDiamondSettings();
        public StampOvalSettings DefaultStampOvalSettings = new StampOvalSettings();
        public StampPolygonSettings DefaultStampPolygonSettings = new StampPolygonSettings();
        public StampPolylineSettings DefaultStampPolylineSettings = new StampPolylineSettings();
        public StampRectSettings DefaultStampRectSettings = new StampRectSettings();
        public StampTriangleSettings DefaultStampTriangleSettings = new StampTriangleSettings();
        public TextSettings DefaultTextSettings = new TextSettings();
        public PageNumberSettings DefaultPageNumberSettings = new PageNumberSettings();
        public LabelTopSettings DefaultLabelTopSettings = new LabelTopSettings();
        public LabelMiddleSettings DefaultLabelMiddleSettings = new LabelMiddleSettings();
        public LabelBottomSettings DefaultLabelBottomSettings = new LabelBottomSettings();
        public LayoutWizardSettings DefaultLayoutWizardSettings = new LayoutWizardSettings();

        protected List<Page> pageList = new List<Page>();
        protected Page currentPage;
        protected Template template;
        protected float pageScale = 1.0f;
        protected bool isTemplateEditing;

        // Set while the history is replayed, so undo and redo record nothing themselves.
        protected bool preventHistory;

        // While set, the history items made are joined into one item of this operation.
        protected OperationEnum? historyGroupOperation;
        protected bool historyGroupStarted;

        protected FindStatus findStatus;
        protected bool findWrapped;

        #endregion

        #region Constructors

        public Album()
            : this(1.0f)
        {
        }

        public Album(float pageScale)
        {
            this.pageScale = pageScale;
            DefaultAlbumSettings = new AlbumSettings();
            BackupAlbumSettings = DefaultAlbumSettings;
            History = new History();
            Filename = string.Empty;
            Title = string.Empty;
            Subject = string.Empty;
            Author = string.Empty;
            Description = string.Empty;
            LastSavedBy = string.Empty;
            PaperName = string.Empty;
            CreateDateTime = DateTime.Now;
            StartEditingDateTime = DateTime.Now;
            RevisionNumber = 1;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The unit the measures are shown in; the page objects share it.
        /// </summary>
        public static MeasurementUnitEnum MeasurementUnit
        {
            get { return RectObj.MeasurementUnit; }
            set { RectObj.MeasurementUnit = value; }
        }

        public string Filename { get; set; }
        public string Title { get; set; }
        public string Subject { get; set; }
        public string Author { get; set; }
        public string Description { get; set; }
        public string LastSavedBy { get; set; }
        public string PaperName { get; set; }
        public DateTime CreateDateTime { get; set; }
        public DateTime? PrintDateTime { get; set; }
        public int RevisionNumber { get; set; }
        public TimeSpan TotalEditingTime { get; set; }
        public DateTime StartEditingDateTime { get; set; }

        public History History { get; set; }

        /// <summary>
        /// An object whose properties were stored to be assigned to others.
        /// </summary>
        public RectObj PropertiesRectObj { get; set; }

        /// <summary>
        /// Whether the page being dragged comes from this album, so a drop here moves it.
        /// </summary>
        public bool PageDragStartedInThisAlbum { get; protected set; }

        public List<Page> PageList
        {
            get { return pageList; }
        }

        /// <summary>
        /// The page last selected, else the first page.
        /// </summary>
        public Page CurrentPage
        {
            get { return currentPage != null && pageList.Contains(currentPage) ? currentPage : pageList.FirstOrDefault(); }
        }

        /// <summary>
        /// The template whose page's objects show on every page. Setting one lends the album the
        /// template's settings and keeps the album's own as BackupAlbumSettings; removing it gives
        /// them back.
        /// </summary>
        public Template Template
        {
            get { return template; }
            set
            {
                if (template != null)
                {
                    DefaultAlbumSettings = BackupAlbumSettings;
                }
                template = value;
                if (template != null)
                {
                    BackupAlbumSettings = DefaultAlbumSettings;
                    DefaultAlbumSettings = template.DefaultAlbumSettings;
                }
                foreach (Page page in pageList)
                {
                    page.PageSettings = DefaultAlbumSettings;
                    ApplyTemplate(page);
                }
                OnAlbumSettingsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// In template editing the template's objects on the pages are edited, and each change is
        /// carried to the template and to all other pages.
        /// </summary>
        public bool IsTemplateEditing
        {
            get { return isTemplateEditing; }
            set
            {
                isTemplateEditing = value;
                pageList.ForEach(p => p.EditTemplate(value));
            }
        }

        public float PageScale
        {
            get { return pageScale; }
            set
            {
                pageScale = value;
                pageList.ForEach(p => p.PageScale = value);
            }
        }

        public float PageWidth
        {
            get { return DefaultAlbumSettings.PageWidth; }
        }

        public bool Landscape
        {
            get { return DefaultAlbumSettings.Landscape; }
        }

        public bool MirrorMargins
        {
            get { return DefaultAlbumSettings.MirrorMargins; }
        }

        public float MarginLeft
        {
            get { return DefaultAlbumSettings.MarginLeft; }
            set { DefaultAlbumSettings.MarginLeft = value; pageList.ForEach(p => p.MarginLeft = value); }
        }

        public float MarginRight
        {
            get { return DefaultAlbumSettings.MarginRight; }
            set { DefaultAlbumSettings.MarginRight = value; pageList.ForEach(p => p.MarginRight = value); }
        }

        public float MarginTop
        {
            get { return DefaultAlbumSettings.MarginTop; }
            set { DefaultAlbumSettings.MarginTop = value; pageList.ForEach(p => p.MarginTop = value); }
        }

        public float MarginBottom
        {
            get { return DefaultAlbumSettings.MarginBottom; }
            set { DefaultAlbumSettings.MarginBottom = value; pageList.ForEach(p => p.MarginBottom = value); }
        }

        public bool GridVisible
        {
            get { return DefaultAlbumSettings.ShowGrid; }
            set
            {
                AlbumSettings albumSettings = new AlbumSettings(DefaultAlbumSettings);
                albumSettings.ShowGrid = value;
                ChangeAlbumSettings(OperationEnum.opShowGrid, albumSettings);
            }
        }

        public bool SnapToGrid
        {
            get { return DefaultAlbumSettings.SnapToGrid; }
            set
            {
                AlbumSettings albumSettings = new AlbumSettings(DefaultAlbumSettings);
                albumSettings.SnapToGrid = value;
                ChangeAlbumSettings(OperationEnum.opSnapToGrid, albumSettings);
            }
        }

        public bool SnapLinesVisible
        {
            get { return DefaultAlbumSettings.ShowSnapLines; }
            set
            {
                AlbumSettings albumSettings = new AlbumSettings(DefaultAlbumSettings);
                albumSettings.ShowSnapLines = value;
                ChangeAlbumSettings(OperationEnum.opShowSnapLines, albumSettings);
            }
        }

        #endregion

        #region Pages

        /// <summary>
        /// Adds a new page after the current page.
        /// </summary>
        public virtual Page AddPage(bool? preventHistory = false, bool? append = false)
        {
            return AddPage(new Page(DefaultAlbumSettings), CurrentPage, false, preventHistory, append);
        }

        /// <summary>
        /// Adds newPage before or after page, or at the end when page is not in the album. A page
        /// added by the user without one (a pasted or dropped page has its own) gets the album's page number object; a page being read gets none.
        /// </summary>
        public virtual Page AddPage(Page newPage, Page page, bool? before = false, bool? preventHistory = false, bool? append = false)
        {
            int index = pageList.Contains(page) ? pageList.IndexOf(page) + (before == true ? 0 : 1) : (before == true ? 0 : pageList.Count);
            bool byUser = preventHistory != true;
            if (byUser)
            {
                // The page as added, without the page number object added below in its own step.
                AddHistory(OperationEnum.opNewPage, append == true, index, null, new HistoryDelegate(UndoNewPage), newPage.Serialize(), new HistoryDelegate(UndoDeletePage));
            }
            InsertPage(newPage, index, byUser);
            if (byUser && DefaultAlbumSettings.PageNumberLocation != PageNumberLocationEnum.None && !(this is Template) && !newPage.RectObjList.OfType<PageNumber>().Any())
            {
                newPage.AddPageNumber(DefaultAlbumSettings.PageNumberLocation, true);
            }
            return newPage;
        }

        public void DeletePage(Page page, bool preventHistory, bool append = false)
        {
            int index = pageList.IndexOf(page);
            if (index < 0)
            {
                return;
            }
            page.EndEdit();
            if (!preventHistory)
            {
                AddHistory(OperationEnum.opDeletePage, append, index, page.Serialize(), new HistoryDelegate(UndoDeletePage), null, new HistoryDelegate(UndoNewPage));
            }
            RemovePage(index, !preventHistory);
        }

        /// <summary>
        /// Puts the page at index and wires it to the album. With mirror, the pages after it that
        /// change from left to right page or back have their objects mirrored.
        /// </summary>
        protected void InsertPage(Page page, int index, bool mirror)
        {
            page.DefaultBorderSettings = DefaultBorderSettings;
            page.DefaultLineSettings = DefaultLineSettings;
            page.DefaultPictureSettings = DefaultPictureSettings;
            page.DefaultStampDiamondSettings = DefaultStampDiamondSettings;
            page.DefaultStampOvalSettings = DefaultStampOvalSettings;
            page.DefaultStampPolygonSettings = DefaultStampPolygonSettings;
            page.DefaultStampPolylineSettings = DefaultStampPolylineSettings;
            page.DefaultStampRectSettings = DefaultStampRectSettings;
            page.DefaultStampTriangleSettings = DefaultStampTriangleSettings;
            page.DefaultTextSettings = DefaultTextSettings;
            page.DefaultPageNumberSettings = DefaultPageNumberSettings;
            page.DefaultLabelTopSettings = DefaultLabelTopSettings;
            page.DefaultLabelMiddleSettings = DefaultLabelMiddleSettings;
            page.DefaultLabelBottomSettings = DefaultLabelBottomSettings;
            page.DefaultLayoutWizardSettings = DefaultLayoutWizardSettings;
            page.PageScale = pageScale;
            page.PageType = PageTypeAt(index);
            if (string.IsNullOrEmpty(page.PageNumber))
            {
                page.SetPageNumber(NextPageNumber(index));
            }

            page.OnSelect += page_OnSelect;
            page.OnOperationModifyStart += page_OnOperationModifyStart;
            page.OnOperationModifyDone += page_OnOperationModifyDone;
            page.OnOperationNewDone += page_OnOperationNewDone;
            page.OnOperationDeleteDone += page_OnOperationDeleteDone;
            page.OnCustomPageSettings += page_OnCustomPageSettings;
            page.OnPageSnapLineAdded += page_OnPageSnapLineAdded;
            page.OnPageSnapLineMoved += page_OnPageSnapLineMoved;
            page.OnPageSnapLineDispose += page_OnPageSnapLineDispose;
            page.OnPageDragStart += page_OnPageDragStart;
            page.OnPageDragEnd += page_OnPageDragEnd;
            page.OnPageDragDrop += page_OnPageDragDrop;
            page.OnPageDragDropMove += page_OnPageDragDropMove;

            pageList.Insert(index, page);
            SetPageTypes(mirror);
            page.EditTemplate(isTemplateEditing);
            ApplyTemplate(page);
            OnPageAdded?.Invoke(page, EventArgs.Empty);
        }

        protected void RemovePage(int index, bool mirror)
        {
            Page page = pageList[index];
            page.OnSelect -= page_OnSelect;
            page.OnOperationModifyStart -= page_OnOperationModifyStart;
            page.OnOperationModifyDone -= page_OnOperationModifyDone;
            page.OnOperationNewDone -= page_OnOperationNewDone;
            page.OnOperationDeleteDone -= page_OnOperationDeleteDone;
            page.OnCustomPageSettings -= page_OnCustomPageSettings;
            page.OnPageSnapLineAdded -= page_OnPageSnapLineAdded;
            page.OnPageSnapLineMoved -= page_OnPageSnapLineMoved;
            page.OnPageSnapLineDispose -= page_OnPageSnapLineDispose;
            page.OnPageDragStart -= page_OnPageDragStart;
            page.OnPageDragEnd -= page_OnPageDragEnd;
            page.OnPageDragDrop -= page_OnPageDragDrop;
            page.OnPageDragDropMove -= page_OnPageDragDropMove;

            pageList.RemoveAt(index);
            SetPageTypes(mirror);
            if (pageList.Count > 0 && (currentPage == page || currentPage == null))
            {
                pageList[Math.Min(index, pageList.Count - 1)].IsSelected = true;
            }
            OnPageDeleted?.Invoke(page, new Page.PageEventArgs(index));
            page.Dispose();
        }

        /// <summary>
        /// The first page has the type of the album settings, and the types alternate after it.
        /// </summary>
        protected PageTypeEnum PageTypeAt(int index)
        {
            PageTypeEnum first = DefaultAlbumSettings.PageType;
            return index % 2 == 0 ? first : (first == PageTypeEnum.ptLeft ? PageTypeEnum.ptRight : PageTypeEnum.ptLeft);
        }

        protected void SetPageTypes(bool mirror)
        {
            for (int i = 0; i < pageList.Count; i++)
            {
                Page page = pageList[i];
                if (page.PageType != PageTypeAt(i))
                {
                    page.PageType = PageTypeAt(i);
                    if (mirror && DefaultAlbumSettings.MirrorMargins)
                    {
                        page.Mirror();
                    }
                }
            }
        }

        public virtual Page GetPreviousPage(int numberOfPages)
        {
            return pageList.Count == 0 ? null : pageList[Math.Max(0, pageList.IndexOf(CurrentPage) - numberOfPages)];
        }

        public virtual Page GetNextPage(int numberOfPages)
        {
            return pageList.Count == 0 ? null : pageList[Math.Min(pageList.Count - 1, pageList.IndexOf(CurrentPage) + numberOfPages)];
        }

        public virtual void PreviousPage()
        {
            Page page = GetPreviousPage(1);
            if (page != null)
            {
                page.IsSelected = true;
            }
        }

        public virtual void NextPage()
        {
            Page page = GetNextPage(1);
            if (page != null)
            {
                page.IsSelected = true;
            }
        }

        /// <summary>
        /// Selects the page with the number searched for, looking from the current page in the
        /// direction asked.
        /// </summary>
        public void GoToPage(GoToPageEventArgs e)
        {
            int count = pageList.Count;
            int start = pageList.IndexOf(CurrentPage);
            for (int i = 1; i <= count; i++)
            {
                int index = e.FindDirection == FindDirectionEnum.Backwards ? (start - i + 2 * count) % count : (start + i) % count;
                if (pageList[index].PageNumber == e.SearchString)
                {
                    pageList[index].IsSelected = true;
                    return;
                }
            }
        }

        public Page GetPageUnderMousePos(Point mousePosition)
        {
            return pageList.FirstOrDefault(p => !p.IsDisposed && p.RectangleToScreen(p.ClientRectangle).Contains(mousePosition));
        }

        #endregion

        #region Page numbers

        /// <summary>
        /// The number after that of the page before index that is renumbered, with its prefix;
        /// "1" when there is none.
        /// </summary>
        protected string NextPageNumber(int index)
        {
            for (int i = index - 1; i >= 0; i--)
            {
                if (!pageList[i].SkipRenumbering)
                {
                    string prefix;
                    int number = SplitPageNumber(pageList[i].PageNumber, out prefix);
                    return prefix + (number + 1).ToString(CultureInfo.InvariantCulture);
                }
            }
            return "1";
        }

        /// <summary>
        /// Splits a page number such as "A-12" into its prefix "A-" and the number 12. A number
        /// without digits at its end counts as 0 with no prefix.
        /// </summary>
        protected static int SplitPageNumber(string pageNumber, out string prefix)
        {
            string digits = new string(pageNumber.AsEnumerable().Reverse().TakeWhile(char.IsDigit).Reverse().ToArray());
            int number;
            if (digits.Length > 0 && int.TryParse(digits, NumberStyles.None, CultureInfo.InvariantCulture, out number))
            {
                prefix = pageNumber.Substring(0, pageNumber.Length - digits.Length);
                return number;
            }
            prefix = string.Empty;
            return 0;
        }

        /// <summary>
        /// Numbers the pages from startIndex on after the page before them; pages that skip
        /// renumbering keep their number.
        /// </summary>
        public void RenumberPages(int startIndex, bool append)
        {
            for (int i = Math.Max(0, startIndex); i < pageList.Count; i++)
            {
                Page page = pageList[i];
                string pageNumber = NextPageNumber(i);
                if (!page.SkipRenumbering && page.PageNumber != pageNumber)
                {
                    AddHistory(OperationEnum.opRenumberPages, append, i,
                        new Page.CustomPageSettingEventArgs(OperationEnum.opRenumberPages, page.PageNumber, page.PageNumberVisible, page.SkipRenumbering), new HistoryDelegate(page.UndoCustomPageSettings),
                        new Page.CustomPageSettingEventArgs(OperationEnum.opRenumberPages, pageNumber, page.PageNumberVisible, page.SkipRenumbering), new HistoryDelegate(page.UndoCustomPageSettings));
                    append = true;
                    page.SetCustomPageSettings(pageNumber, page.SkipRenumbering, page.PageNumberVisible, true);
                }
            }
        }

        public void RenumberPages(Page page, bool append)
        {
            RenumberPages(pageList.IndexOf(page), append);
        }

        /// <summary>
        /// After the prefix of a page's number changed, the pages after it that carried the old
        /// prefix take the new one; pages that skip renumbering keep their number.
        /// </summary>
        public void UpdatePageNumberPrefix(Page page, string oldPageNumber)
        {
            string oldPrefix, newPrefix;
            SplitPageNumber(oldPageNumber, out oldPrefix);
            SplitPageNumber(page.PageNumber, out newPrefix);
            if (oldPrefix == newPrefix)
            {
                return;
            }
            foreach (Page p in pageList.Skip(pageList.IndexOf(page) + 1).Where(p => !p.SkipRenumbering))
            {
                int i = pageList.IndexOf(p);
                string prefix;
                int number = SplitPageNumber(p.PageNumber, out prefix);
                if (prefix != oldPrefix)
                {
                    break;
                }
                string pageNumber = newPrefix + number.ToString(CultureInfo.InvariantCulture);
                AddHistory(OperationEnum.opRenumberPages, true, i,
                    new Page.CustomPageSettingEventArgs(OperationEnum.opRenumberPages, p.PageNumber, p.PageNumberVisible, p.SkipRenumbering), new HistoryDelegate(p.UndoCustomPageSettings),
                    new Page.CustomPageSettingEventArgs(OperationEnum.opRenumberPages, pageNumber, p.PageNumberVisible, p.SkipRenumbering), new HistoryDelegate(p.UndoCustomPageSettings));
                p.SetCustomPageSettings(pageNumber, p.SkipRenumbering, p.PageNumberVisible, true);
            }
        }

        /// <summary>
        /// Puts page number objects at the location on every page (in template editing, on the
        /// template) and makes it the album's page number location.
        /// </summary>
        public void AddPageNumbers(PageNumberLocationEnum location)
        {
            PageNumberLocationEnum oldLocation = DefaultAlbumSettings.PageNumberLocation;
            AlbumSettings albumSettings = new AlbumSettings(DefaultAlbumSettings);
            albumSettings.PageNumberLocation = location;
            ChangeAlbumSettings(OperationEnum.opAddPageNumbers, albumSettings);
            foreach (Page page in PagesToEdit())
            {
                page.RemovePageNumbers(OperationEnum.opAddPageNumbers, oldLocation, true);
                page.AddPageNumber(location, true);
            }
        }

        public void RemovePageNumbers()
        {
            PageNumberLocationEnum oldLocation = DefaultAlbumSettings.PageNumberLocation;
            AlbumSettings albumSettings = new AlbumSettings(DefaultAlbumSettings);
            albumSettings.PageNumberLocation = PageNumberLocationEnum.None;
            ChangeAlbumSettings(OperationEnum.opRemovePageNumbers, albumSettings);
            foreach (Page page in PagesToEdit())
            {
                page.RemovePageNumbers(OperationEnum.opRemovePageNumbers, oldLocation, true);
            }
        }

        /// <summary>
        /// The pages an album-wide change goes to: all, or in template editing the current page,
        /// whose template objects are then carried to the others.
        /// </summary>
        protected List<Page> PagesToEdit()
        {
            return isTemplateEditing ? new List<Page> { CurrentPage } : new List<Page>(pageList);
        }

        #endregion

        #region Settings

        /// <summary>
        /// Takes the settings of the page setup for the album and all its pages, and places the
        /// page numbers anew when their location, the paper, the orientation or the margins changed.
        /// </summary>
        public void SetDefaultAlbumSettings(AlbumSettings albumSettings)
        {
            AlbumSettings oldSettings = DefaultAlbumSettings;
            ChangeAlbumSettings(OperationEnum.opAlbumSettings, albumSettings);
            if (albumSettings.PageNumberLocation != oldSettings.PageNumberLocation || albumSettings.PageNumberLocation != PageNumberLocationEnum.None &&
                (albumSettings.PageWidth != oldSettings.PageWidth || albumSettings.PageHeight != oldSettings.PageHeight || albumSettings.Landscape != oldSettings.Landscape ||
                albumSettings.MarginTop != oldSettings.MarginTop || albumSettings.MarginBottom != oldSettings.MarginBottom || albumSettings.MarginLeft != oldSettings.MarginLeft || albumSettings.MarginRight != oldSettings.MarginRight))
            {
                foreach (Page page in PagesToEdit())
                {
                    page.RemovePageNumbers(OperationEnum.opAlbumSettings, oldSettings.PageNumberLocation, true);
                    if (albumSettings.PageNumberLocation != PageNumberLocationEnum.None)
                    {
                        page.AddPageNumber(albumSettings.PageNumberLocation, true);
                    }
                }
            }
        }

        /// <summary>
        /// Records the settings as they are and applies the new ones.
        /// </summary>
        protected void ChangeAlbumSettings(OperationEnum operation, AlbumSettings albumSettings)
        {
            AddHistory(operation, false, -1, new AlbumSettings(DefaultAlbumSettings), new HistoryDelegate(UndoAlbumSettings), new AlbumSettings(albumSettings), new HistoryDelegate(UndoAlbumSettings));
            UndoAlbumSettings(albumSettings);
        }

        /// <summary>
        /// Applies the settings to the album and its pages without recording them.
        /// </summary>
        public void UndoAlbumSettings(AlbumSettings albumSettings)
        {
            DefaultAlbumSettings = new AlbumSettings(albumSettings);
            foreach (Page page in pageList)
            {
                page.PageSettings = DefaultAlbumSettings;
            }
            SetPageTypes(true);
            OnAlbumSettingsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A drag of a margin on the ruler starts: the settings before it are recorded.
        /// </summary>
        public void MarginMoveStarted(object sender, EventArgs e)
        {
            AddHistory(OperationEnum.opMargin, false, -1, new AlbumSettings(DefaultAlbumSettings), new HistoryDelegate(UndoAlbumSettings), null, null);
        }

        public void MarginMoveFinished(object sender, EventArgs e)
        {
            if (!preventHistory && History.GetUndoAction() == OperationEnum.opMargin)
            {
                History.CurrentItem.UpdateRedoData(new AlbumSettings(DefaultAlbumSettings), new HistoryDelegate(UndoAlbumSettings));
            }
        }

        /// <summary>
        /// Replaces every snap line of the album (in template editing, of the current page) by
        /// lines at the positions given.
        /// </summary>
        public void ReplaceSnapLines(List<float> positionsHorzMM, List<float> positionsVertMM)
        {
            historyGroupOperation = OperationEnum.opSnapLineProperties;
            historyGroupStarted = false;
            foreach (Page page in PagesToEdit())
            {
                foreach (SnapLine snapLine in page.GetAllSnapLines().ToList())
                {
                    snapLine.Delete();
                }
                positionsHorzMM.ForEach(p => page.AddSnapLine(System.Windows.Forms.Orientation.Horizontal, p));
                positionsVertMM.ForEach(p => page.AddSnapLine(System.Windows.Forms.Orientation.Vertical, p));
            }
            historyGroupOperation = null;
        }

        #endregion

        #region Template

        /// <summary>
        /// Puts copies of the template page's objects on the page as template objects, behind the
        /// page's own objects; on a page of the other type they are mirrored.
        /// </summary>
        protected void ApplyTemplate(Page page)
        {
            page.RemoveTemplateRectObjs();
            if (template == null || template.PageList.Count == 0)
            {
                return;
            }
            Page templatePage = template.PageList[0];
            List<RectObj> copies = new List<RectObj>();
            foreach (RectObj rectObj in templatePage.RectObjList.Where(r => r.ParentRectObj == null))
            {
                RectObj copy = rectObj.CreateCopy(false, RectObjCopyEnum.cpTemplate, isTemplateEditing);
                page.AddRectObj(copy);
                if (DefaultAlbumSettings.MirrorMargins && copy.IsMirrorable && page.PageType != templatePage.PageType)
                {
                    copy.Mirror(page.PageWidthCorrectedForLandscape - page.MarginLeft - page.MarginRight);
                }
                if (copy is PageNumber)
                {
                    (copy as PageNumber).SetTextString(page.PageNumber);
                }
                // Sent to the back one by one, so listed last to first to keep the template's order
                copies.Insert(0, copy);
            }
            page.SendTemplateRectObjsToBack(copies);
            page.CheckGaps();
        }

        /// <summary>
        /// Takes the template objects of the page edited in template editing into the template,
        /// and from there to all other pages.
        /// </summary>
        protected void UpdateTemplate(Page source)
        {
            if (template == null || template.PageList.Count == 0)
            {
                return;
            }
            Page templatePage = template.PageList[0];
            templatePage.DeleteRectObjList(templatePage.RectObjList.Where(r => r.ParentRectObj == null).ToList());
            foreach (RectObj rectObj in source.RectObjList.Where(r => r.IsTemplateRectObj && r.ParentRectObj == null))
            {
                RectObj copy = rectObj.CreateCopy(false, RectObjCopyEnum.cpTemplate, true);
                copy.IsTemplateRectObj = false;
                copy.ChildRectObjList.ForEach(c => c.IsTemplateRectObj = false);
                templatePage.AddRectObj(copy);
                if (DefaultAlbumSettings.MirrorMargins && copy.IsMirrorable && source.PageType != templatePage.PageType)
                {
                    copy.Mirror(templatePage.PageWidthCorrectedForLandscape - templatePage.MarginLeft - templatePage.MarginRight);
                }
            }
            foreach (Page page in pageList.Where(p => p != source))
            {
                ApplyTemplate(page);
            }
            template.History.HasChanges = true;
        }

        #endregion

        #region History

        /// <summary>
        /// Records a done step: a new item, or with append (or within a history group) a further
        /// step of the last item.
        /// </summary>
        protected void AddHistory(OperationEnum operation, bool append, int pageIndex, object undoData, HistoryDelegate undoMethod, object redoData, HistoryDelegate redoMethod)
        {
            if (preventHistory)
            {
                return;
            }
            if (historyGroupOperation.HasValue)
            {
                append = historyGroupStarted;
                operation = historyGroupOperation.Value;
                historyGroupStarted = true;
            }
            if (append && History.CurrentItem != null)
            {
                History.CurrentItem.AppendUndo(isTemplateEditing, pageIndex, undoData, undoMethod, redoData, redoMethod);
                History.HasChanges = true;
            }
            else
            {
                History.Add(new HistoryItem(operation, isTemplateEditing, pageIndex, undoData, undoMethod, redoData, redoMethod));
            }
        }

        /// <summary>
        /// Copies of the objects as they are now, labels within their stamps, with their ids;
        /// the replay gets fresh copies of these.
        /// </summary>
        protected static List<RectObj> Snapshot(IEnumerable<RectObj> rectObjList)
        {
            List<RectObj> list = rectObjList.ToList();
            return list.Where(r => r.ParentRectObj == null || !list.Contains(r.ParentRectObj)).Select(r =>
            {
                RectObj copy = r.CreateCopy(false, RectObjCopyEnum.cpNormal, r.CanBeSelected);
                copy.TemplateItemId = r.TemplateItemId;
                return copy;
            }).ToList();
        }

        public void Undo()
        {
            if (History.CanUndo)
            {
                CurrentPage?.EndEdit();
                foreach (HistorySubItem subItem in History.Undo().Reverse())
                {
                    Replay(subItem, subItem.UndoMethod, subItem.UndoData);
                }
            }
        }

        public void Redo()
        {
            if (History.CanRedo)
            {
                CurrentPage?.EndEdit();
                foreach (HistorySubItem subItem in History.Redo())
                {
                    Replay(subItem, subItem.RedoMethod ?? subItem.UndoUndoMethod, subItem.RedoMethod != null ? subItem.RedoData : subItem.UndoUndoData);
                }
            }
        }

        /// <summary>
        /// Calls the method of that name on the album, or else on the page at the step's index,
        /// filling a bool parameter with the step's template editing mode, an int parameter with
        /// its page index and any other with the data. A page changed in template editing passes
        /// the change on to the template.
        /// </summary>
        protected void Replay(HistorySubItem subItem, string methodName, object data)
        {
            if (methodName == null)
            {
                return;
            }
            object target = this;
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance);
            if (method == null)
            {
                target = pageList[subItem.PageIndex];
                method = typeof(Page).GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance);
            }
            if (data is List<RectObj>)
            {
                data = Snapshot(data as List<RectObj>);
            }
            object[] parameters = method.GetParameters().Select(p =>
                p.ParameterType == typeof(bool) ? subItem.IsTemplateEditing :
                p.ParameterType == typeof(int) ? subItem.PageIndex : data).ToArray();
            preventHistory = true;
            try
            {
                method.Invoke(target, parameters);
                // The page's objects, put back or changed, are selectable as the editing mode now
                // has it, not as it was when the step was made
                (target as Page)?.RectObjList.ForEach(r => r.CanBeSelected = r.IsTemplateRectObj == isTemplateEditing);
                if (subItem.IsTemplateEditing && target is Page)
                {
                    UpdateTemplate(target as Page);
                }
            }
            finally
            {
                preventHistory = false;
            }
        }

        /// <summary>
        /// Removes the page at the index again (undo of a new page, redo of a deleted one).
        /// </summary>
        public void UndoNewPage(int pageIndex)
        {
            RemovePage(pageIndex, true);
        }

        /// <summary>
        /// Puts the page back at the index (undo of a deleted page, redo of a new one).
        /// </summary>
        public void UndoDeletePage(int pageIndex, string pageXml)
        {
            InsertPage(Page.Deserialize(pageXml), pageIndex, true);
        }

        #endregion

        #region Page events

        protected void page_OnSelect(object sender, EventArgs e)
        {
            currentPage = sender as Page;
            foreach (Page page in pageList.Where(p => p != sender && p.IsSelected))
            {
                page.IsSelected = false;
                page.DeselectAllExceptFor(null);
            }
        }

        protected void page_OnOperationModifyStart(object sender, Page.OperationEventArgs e)
        {
            Page page = sender as Page;
            if (e.Operation == OperationEnum.opSendToBack || e.Operation == OperationEnum.opBringToFront)
            {
                AddHistory(e.Operation, e.Append, pageList.IndexOf(page), ZOrder(page, e.RectObjList), new HistoryDelegate(page.UndoZOrder), null, null);
            }
            else
            {
                AddHistory(e.Operation, e.Append, pageList.IndexOf(page), Snapshot(e.RectObjList), new HistoryDelegate(page.UndoModify), null, null);
            }
        }

        protected void page_OnOperationModifyDone(object sender, Page.OperationEventArgs e)
        {
            Page page = sender as Page;
            if (!preventHistory && History.CurrentItem != null)
            {
                if (e.Operation == OperationEnum.opSendToBack || e.Operation == OperationEnum.opBringToFront)
                {
                    History.CurrentItem.UpdateRedoData(ZOrder(page, e.RectObjList), new HistoryDelegate(page.UndoUndoZOrder));
                }
                else
                {
                    History.CurrentItem.UpdateRedoData(Snapshot(e.RectObjList), new HistoryDelegate(page.UndoUndoModify));
                }
            }
            TemplateChanged(page);
        }

        protected void page_OnOperationNewDone(object sender, Page.OperationEventArgs e)
        {
            Page page = sender as Page;
            List<RectObj> snapshot = Snapshot(e.RectObjList);
            AddHistory(e.Operation, e.Append, pageList.IndexOf(page), snapshot, new HistoryDelegate(page.UndoCreate), snapshot, new HistoryDelegate(page.UndoUndoCreate));
            TemplateChanged(page);
        }

        protected void page_OnOperationDeleteDone(object sender, Page.OperationEventArgs e)
        {
            Page page = sender as Page;
            List<RectObj> snapshot = Snapshot(e.RectObjList);
            AddHistory(e.Operation, e.Append, pageList.IndexOf(page), snapshot, new HistoryDelegate(page.UndoDelete), snapshot, new HistoryDelegate(page.UndoUndoDelete));
            // The page raises this before it deletes the objects, so they are taken from the
            // template and the other pages by their template item id.
            if (isTemplateEditing && !preventHistory && template != null && template.PageList.Count > 0)
            {
                template.PageList[0].RemoveTemplateRectObjs(e.RectObjList.ToList());
                pageList.Where(p => p != page).ToList().ForEach(p => p.RemoveTemplateRectObjs(e.RectObjList.ToList()));
                template.History.HasChanges = true;
            }
        }

        protected void TemplateChanged(Page page)
        {
            if (isTemplateEditing && !preventHistory)
            {
                UpdateTemplate(page);
            }
        }

        protected List<ZOrderItem> ZOrder(Page page, IEnumerable<RectObj> rectObjList)
        {
            return rectObjList.Select(r => new ZOrderItem(r.Id, page.GetZOrder(r.Id).GetValueOrDefault())).ToList();
        }

        protected void page_OnCustomPageSettings(object sender, Page.CustomPageSettingEventArgs e)
        {
            Page page = sender as Page;
            AddHistory(e.Operation, false, pageList.IndexOf(page),
                new Page.CustomPageSettingEventArgs(e.Operation, page.PageNumber, page.PageNumberVisible, page.SkipRenumbering), new HistoryDelegate(page.UndoCustomPageSettings),
                e, new HistoryDelegate(page.UndoCustomPageSettings));
        }

        protected void page_OnPageSnapLineAdded(object sender, SnapLineEventArgs e)
        {
            Page page = sender as Page;
            AddHistory(OperationEnum.opSnapLineAdd, false, pageList.IndexOf(page), e.SnapLine, new HistoryDelegate(page.UndoSnapLineAdd), e.SnapLine, new HistoryDelegate(page.UndoUndoSnapLineAdd));
        }

        protected void page_OnPageSnapLineDispose(object sender, SnapLineEventArgs e)
        {
            Page page = sender as Page;
            AddHistory(OperationEnum.opSnapLineDelete, false, pageList.IndexOf(page), e.SnapLine, new HistoryDelegate(page.UndoSnapLineDelete), e.SnapLine, new HistoryDelegate(page.UndoUndoSnapLineDelete));
        }

        protected void page_OnPageSnapLineMoved(object sender, SnapLineEventArgs e)
        {
            Page page = sender as Page;
            if (e.PositionFromMM != e.PositionToMM)
            {
                AddHistory(OperationEnum.opSnapLineMove, false, pageList.IndexOf(page), e, new HistoryDelegate(page.UndoSnapLineMove), e, new HistoryDelegate(page.UndoUndoSnapLineMove));
            }
        }

        protected void page_OnPageDragStart(object sender, EventArgs e)
        {
            PageDragStartedInThisAlbum = true;
        }

        protected void page_OnPageDragEnd(object sender, EventArgs e)
        {
            PageDragStartedInThisAlbum = false;
        }

        /// <summary>
        /// A page dropped on a page is put before it when dropped on its left half, else after it.
        /// </summary>
        protected void page_OnPageDragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            Page page = sender as Page;
            Page newPage = Page.DataObjToPage(e.Data);
            if (newPage != null)
            {
                bool before = page.PointToClient(new Point(e.X, e.Y)).X < page.WidthInPixels / 2;
                AddPage(newPage, page, before, false, false);
            }
        }

        /// <summary>
        /// The dragged page was moved: it leaves its old place, in the same history item as its
        /// drop when that was in this album.
        /// </summary>
        protected void page_OnPageDragDropMove(object sender, EventArgs e)
        {
            DeletePage(sender as Page, false, PageDragStartedInThisAlbum);
        }

        #endregion

        #region Find

        /// <summary>
        /// Finds the next occurrence from the current page on (or from the page at index, after a
        /// wrap around). At the last or first page the caller is asked to go on from the other
        /// end; the search is completed when, after that, it comes back to its first find.
        /// </summary>
        public FindResult FindNext(FindEventArgs e, int? index = null)
        {
            bool forward = e.FindDirection != FindDirectionEnum.Backwards;
            int startIndex = index ?? Math.Max(0, pageList.IndexOf(CurrentPage));
            if (e.IsNewSearch || findStatus == null)
            {
                findStatus = new FindStatus(new PageLocation(startIndex, Point.Empty, -1));
                findWrapped = false;
            }
            if (index.HasValue)
            {
                findWrapped = true;
            }
            for (int i = startIndex; i >= 0 && i < pageList.Count; i += forward ? 1 : -1)
            {
                Page page = pageList[i];
                if (i != startIndex || index.HasValue)
                {
                    page.DeselectAllExceptFor(null);
                }
                int selectionStart;
                Point location = page.FindNext(e, out selectionStart);
                if (selectionStart >= 0)
                {
                    PageLocation pageLocation = new PageLocation(i, location, selectionStart);
                    if (findStatus.FirstFound == null)
                    {
                        findStatus.FirstFound = pageLocation;
                    }
                    else if (findWrapped && pageLocation.CompareTo(findStatus.FirstFound) * (forward ? 1 : -1) >= 0)
                    {
                        return new FindResult(pageLocation, false, true);
                    }
                    page.IsSelected = true;
                    return new FindResult(pageLocation, false, false);
                }
                page.EndEdit();
            }
            return new FindResult(null, !findWrapped, findWrapped);
        }

        #endregion

        #region File Input / Output

        /// <summary>
        /// Reads an album file: the XML format first, then the old binary format.
        /// </summary>
        public static Album FromFile(string fileName, bool autoAcceptDPI)
        {
            try
            {
                using (Stream stream = File.OpenRead(fileName))
                {
                    Album result = new XmlSerializer(typeof(Album)).Deserialize(stream) as Album;
                    result.Filename = fileName;
                    return result;
                }
            }
            catch (Exception exc)
            {
                Util.WriteToLog(exc);
                Album result = LegacyUtil.OpenAlbum(fileName, null, null, null, null);
                if (result != null)
                {
                    // Reading a file is no change to undo.
                    result.History = new History();
                }
                return result;
            }
        }

        /// <summary>
        /// A picture of the (first) page.
        /// </summary>
        public Bitmap GetPreviewImage()
        {
            return pageList.Count == 0 ? null : pageList[0].CreateBitmap();
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public virtual void ReadXml(XmlReader reader)
        {
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == typeof(Album).Name)
            {
                PageScale = float.Parse(reader["PageScale"], enUS);
                CreateDateTime = Util.TryParseDateTime(reader, "CreateDateTime", DateTime.Now, enUS).Value;
                PrintDateTime = Util.TryParseDateTime(reader, "PrintDateTime", null, enUS);
                LastSavedBy = reader["LastSavedBy"];
                RevisionNumber = Util.TryParseInt(reader, "RevisionNumber", 1, enUS) + 1;
                TotalEditingTime = TimeSpan.FromSeconds(Util.TryParseInt(reader, "TotalEditingTime", 0, enUS));
                StartEditingDateTime = DateTime.Now;

                reader.Read();
                Filename = reader.ReadElementString("Filename");
                try
                {
                    // Older files lack some of these; the first missing one ends their reading.
                    Title = reader.ReadElementString("Title");
                    Subject = reader.ReadElementString("Subject");
                    Author = reader.ReadElementString("Author");
                    Description = reader.ReadElementString("Description");
                }
                catch { }

                ReadSettings(reader);

                // The template is read from its own file; its objects come onto the pages as
                // these are added.
                if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "Template")
                {
                    Template t = Template.FromFile(reader.ReadElementString("Template"), true);
                    if (t != null)
                    {
                        template = t;
                    }
                }

                if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "PageList")
                {
                    reader.Read();
                    while (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "Page")
                    {
                        Page p = new Page();
                        p.ReadXml(reader);
                        AddPage(p, null, false, true);
                    }
                    reader.Read();
                }

                reader.Read();
            }
        }

        /// <summary>
        /// Reads the default settings in the order WriteSettings writes them; each is skipped when
        /// its element is missing.
        /// </summary>
        protected void ReadSettings(XmlReader reader)
        {
            DefaultAlbumSettings.ReadXml(reader);
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == typeof(AlbumSettings).ToString())
            {
                BackupAlbumSettings = new AlbumSettings();
                BackupAlbumSettings.ReadXml(reader);
            }
            else
            {
                BackupAlbumSettings = DefaultAlbumSettings;
            }
            DefaultBorderSettings.ReadXml(reader);
            DefaultLineSettings.ReadXml(reader);
            DefaultPictureSettings.ReadXml(reader);
            DefaultStampDiamondSettings.ReadXml(reader);
            DefaultStampOvalSettings.ReadXml(reader);
            DefaultStampPolygonSettings.ReadXml(reader);
            DefaultStampPolylineSettings.ReadXml(reader);
            DefaultStampRectSettings.ReadXml(reader);
            DefaultStampTriangleSettings.ReadXml(reader);
            DefaultTextSettings.ReadXml(reader);
            DefaultPageNumberSettings.ReadXml(reader);
            DefaultLabelTopSettings.ReadXml(reader);
            DefaultLabelMiddleSettings.ReadXml(reader);
            DefaultLabelBottomSettings.ReadXml(reader);
            DefaultLayoutWizardSettings.ReadXml(reader);
        }

        protected void WriteSettings(XmlWriter writer)
        {
            DefaultAlbumSettings.WriteXml(writer);
            if (BackupAlbumSettings != DefaultAlbumSettings)
            {
                BackupAlbumSettings.WriteXml(writer);
            }
            DefaultBorderSettings.WriteXml(writer);
            DefaultLineSettings.WriteXml(writer);
            DefaultPictureSettings.WriteXml(writer);
            DefaultStampDiamondSettings.WriteXml(writer);
            DefaultStampOvalSettings.WriteXml(writer);
            DefaultStampPolygonSettings.WriteXml(writer);
            DefaultStampPolylineSettings.WriteXml(writer);
            DefaultStampRectSettings.WriteXml(writer);
            DefaultStampTriangleSettings.WriteXml(writer);
            DefaultTextSettings.WriteXml(writer);
            DefaultPageNumberSettings.WriteXml(writer);
            DefaultLabelTopSettings.WriteXml(writer);
            DefaultLabelMiddleSettings.WriteXml(writer);
            DefaultLabelBottomSettings.WriteXml(writer);
            DefaultLayoutWizardSettings.WriteXml(writer);
        }

        /// <summary>
        /// Writes the album (or template) the way ReadXml reads it. The time spent since the file
        /// was opened is added to the editing time, and the current user becomes the last saver.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            LastSavedBy = Environment.UserName;
            writer.WriteAttributeString("PageScale", PageScale.ToString(enUS));
            writer.WriteAttributeString("CreateDateTime", CreateDateTime.ToString(enUS));
            if (PrintDateTime.HasValue)
            {
                writer.WriteAttributeString("PrintDateTime", PrintDateTime.Value.ToString(enUS));
            }
            writer.WriteAttributeString("LastSavedBy", LastSavedBy);
            writer.WriteAttributeString("RevisionNumber", RevisionNumber.ToString(enUS));
            writer.WriteAttributeString("TotalEditingTime", ((int)(TotalEditingTime + (DateTime.Now - StartEditingDateTime)).TotalSeconds).ToString(enUS));

            writer.WriteElementString("Filename", Filename);
            writer.WriteElementString("Title", Title);
            writer.WriteElementString("Subject", Subject);
            writer.WriteElementString("Author", Author);
            writer.WriteElementString("Description", Description);

            WriteSettings(writer);

            if (template != null)
            {
                writer.WriteElementString("Template", template.Filename);
            }

            writer.WriteStartElement("PageList");
            foreach (Page page in pageList)
            {
                writer.WriteStartElement("Page");
                page.WriteXml(writer);
                writer.WriteEndElement();
            }
            // Written in full even when empty, as ReadXml reads an end tag.
            writer.WriteFullEndElement();
        }

        #endregion
    }
}
