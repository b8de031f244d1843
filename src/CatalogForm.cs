/*
 * Browses an online stamp catalogue from a docked pane, with every download made on the UI thread.
 * The first time the pane is shown, it downloads the lists of countries, themes, colours,
 * catalogues and field names into the filters. Each change of filter builds a request URL from the
 * selected ids, downloads a JSON list of items into the list view, then fetches one thumbnail per
 * item. Requests go through Request and Download, wrapped by Load, which turns any failure into a
 * message and a null result that callers check. A chosen item's values are labelled with the field
 * names from start-up, and its full image is cached as a file that double-click and drag hand on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using SAS.CatalogClasses;
using SAS.Properties;
using WeifenLuo.WinFormsUI.Docking;

namespace SAS
{
    /// <summary>
    /// Docked pane that browses the online stamp catalogue (Constants.COLNECT_*): countries, years,
    /// themes, colours, emissions, formats and catalogue codes filter the list of items; a chosen
    /// item shows its fields and image. Double-clicking an item hands its image to OnImageSelect
    /// (the window puts it on the page or into the selected stamp); dragging it drops its image
    /// file on a stamp or the page.
    /// </summary>
    public partial class CatalogForm : DockContent
    {
        /// <summary>
        /// SearchCatalogCode refuses a trimmed code shorter than this with a message and sends no
        /// request; for example "7" is refused and "7a" is searched.
        /// </summary>
        protected const int MIN_CATALOG_CODE_LENGTH = 2;
        /// <summary>
        /// Milliseconds given to HttpWebRequest.Timeout for each download, so 20 seconds per list,
        /// thumbnail or image.
        /// </summary>
        protected const int REQUEST_TIMEOUT = 20000;
        /// <summary>
        /// Size letters placed into the image URL by ImageUrl: the first for the small images of
        /// the list, the second for the cached full image file.
        /// </summary>
        protected const string THUMBNAIL_IMAGE = "t";
        protected const string FULL_IMAGE = "f";
        protected const string ITEM_COUNT_FORMAT = "{0} ({1})";

        /// <summary>
        /// Where the images of chosen items are kept, one file per item.
        /// </summary>
        protected static readonly string IMAGE_FOLDER = Path.Combine(Path.GetTempPath(), Constants.APPLICATION_NAME + " catalog");

        /// <summary>
        /// Set only when every list of LoadCatalog arrived; while it is false, the whole catalogue
        /// is asked for again each time the pane becomes visible.
        /// </summary>
        protected bool catalogLoaded = false;
        /// <summary>
        /// True while FillFilter rewrites a combo box, so the SelectedIndexChanged events raised
        /// meanwhile do not load years or items for a half-filled filter.
        /// </summary>
        protected bool fillingFilters = false;
        /// <summary>
        /// Field names in the order in which the catalogue gives an item's values; LoadItem pairs
        /// value i with name i, and the list stays empty until LoadCatalog succeeds.
        /// </summary>
        protected List<string> fields = new List<string>();
        /// <summary>
        /// Where the mouse went down on the image; pbImage_MouseMove measures from here whether the
        /// pointer moved far enough to start a drag.
        /// </summary>
        protected Point imageMouseDownPoint;

        /// <summary>
        /// Raised by SelectImage with the cached image file and the item's name; when no handler is
        /// attached, nothing is raised.
        /// </summary>
        public event EventHandler<OpenFormEventArgs> OnImageSelect;

        #region properties
        /// <summary>
        /// The ribbon that shows the pane's context menu.
        /// </summary>
        public RibbonLib.Ribbon Ribbon { get; set; }

        /// <summary>
        /// The language the catalogue answers in (two letters).
        /// </summary>
        public string Language { get; set; }
        #endregion

        /// <summary>
        /// Sets the title and language, then fills the emission and format filters from resources,
        /// which need no request.
        /// </summary>
        public CatalogForm()
        {
            InitializeComponent();
            this.Text = SAS.Ribbon.cmdButtonCatalog_LabelTitle;
            // Gives two letters such as "en"; Request places them into every URL.
            this.Language = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

            // The catalogue knows emissions and formats by number: the place in these lists.
            FillFilter(cbEmission, new KeyValuePair<string, string>(null, Resources.CatalogForm_SelectEmission), new string[] {
                Resources.CatalogForm_EmissionCommemorative, Resources.CatalogForm_EmissionDefinitive, Resources.CatalogForm_EmissionAirMail,
                Resources.CatalogForm_EmissionSemiPostals, Resources.CatalogForm_EmissionPostageDue, Resources.CatalogForm_EmissionOfficial,
                Resources.CatalogForm_EmissionParcelPost, Resources.CatalogForm_EmissionExpress, Resources.CatalogForm_EmissionMilitary,
                Resources.CatalogForm_EmissionNewspaper, Resources.CatalogForm_EmissionPostalTax, Resources.CatalogForm_EmissionPostalFiscal,
                Resources.CatalogForm_EmissionPrecancelled, Resources.CatalogForm_EmissionPrivate, Resources.CatalogForm_EmissionRegional,
                Resources.CatalogForm_EmissionTelegraph, Resources.CatalogForm_EmissionWar, Resources.CatalogForm_EmissionCinderella,
                Resources.CatalogForm_EmissionATMLabels, Resources.CatalogForm_EmissionUnknown }
                .Select((name, i) => new KeyValuePair<string, string>((i + 1).ToString(), name)));
            // Same numbering as the emissions: the first format is sent as "1" and the tenth as
            // "10"; the none entry has a null key, so no format filter is sent.
            FillFilter(cbFormat, new KeyValuePair<string, string>(null, Resources.CatalogForm_SelectFormat), new string[] {
                Resources.CatalogForm_FormatStamp, Resources.CatalogForm_FormatMiniSheet, Resources.CatalogForm_FormatSouvenirSheet,
                Resources.CatalogForm_FormatBooklet, Resources.CatalogForm_FormatBookletPane, Resources.CatalogForm_FormatSeTenant,
                Resources.CatalogForm_FormatFirstDayCover, Resources.CatalogForm_FormatMaxiCards, Resources.CatalogForm_FormatPostalStationary,
                Resources.CatalogForm_FormatRevenueStamp }
                .Select((name, i) => new KeyValuePair<string, string>((i + 1).ToString(), name)));
        }

        #region requests
        /// <summary>
        /// One action of the catalogue, narrowed by filters given as name, value, name, value...
        /// (empty values are left out). The answer is a JSON list.
        /// </summary>
        protected object[] Request(string action, params object[] filters)
        {
            // Language, key and action go into the URL template, then each filter with a value is
            // appended as /name/value.
            StringBuilder url = new StringBuilder(String.Format(Constants.COLNECT_URL, Language, Constants.COLNECT_CAPI_KEY, action));
            // Steps over pairs, and a trailing name without a value is ignored because i + 1 must
            // stay inside the array. Example: ("country", "12", "year", "", "theme", null) adds
            // only "/country/12".
            for (int i = 0; i + 1 < filters.Length; i += 2)
            {
                // Convert.ToString turns null into an empty string and an int id into its digits,
                // so ids of any type can be passed and missing ones drop out at the next check.
                string value = Convert.ToString(filters[i + 1]);
                if (!String.IsNullOrEmpty(value))
                {
                    // The value is percent-escaped, so spaces or slashes in a typed year or code
                    // cannot split the path.
                    url.Append('/').Append(filters[i]).Append('/').Append(Uri.EscapeDataString(value));
                }
            }
            // The bytes are read as UTF-8 and deserialized; JSON that is not an array, such as an
            // object, becomes null through the as cast.
            object[] answer = new JavaScriptSerializer().DeserializeObject(Encoding.UTF8.GetString(Download(url.ToString()))) as object[];
            if (answer == null)
            {
                // Callers go through Load, which catches this and shows its own message; the URL
                // becomes the exception text.
                throw new FormatException(url.ToString());
            }
            return answer;
        }

        /// <summary>
        /// Reads the whole response body into memory; network errors, HTTP error statuses and
        /// timeouts surface as a WebException from GetResponse.
        /// </summary>
        protected byte[] Download(string url)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.UserAgent = Constants.COLNECT_USER_AGENT;
            request.Timeout = REQUEST_TIMEOUT;
            using (WebResponse response = request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            using (MemoryStream result = new MemoryStream())
            {
                // Copying into a MemoryStream yields the full body even when the response length
                // is not known beforehand.
                stream.CopyTo(result);
                return result.ToArray();
            }
        }

        /// <summary>
        /// The entries of an answer read by read; null (after the error message) when the
        /// catalogue could not be asked or answered something else.
        /// </summary>
        protected List<T> Load<T>(string action, string errorMessage, Func<object, T> read, params object[] filters)
        {
            // Any failure ends here, whether from the network, the JSON or a read that meets an
            // entry of another shape (an invalid cast), so callers only test for null.
            try
            {
                // ToList runs every read inside the try, so a bad entry is caught here rather than
                // later, when the list is used.
                return Request(action, filters).Select(read).ToList();
            }
            catch (Exception)
            {
                ShowMessage(errorMessage, MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>
        /// Every error and warning of the pane passes through here; a derived class can override it
        /// to show messages another way.
        /// </summary>
        protected virtual void ShowMessage(string message, MessageBoxIcon icon)
        {
            MessageBox.Show(message, Constants.APPLICATION_NAME, MessageBoxButtons.OK, icon);
        }

        protected string ImageUrl(int id, string name, string size)
        {
            // Splits the id into thousands and remainder for the path, and turns each run of
            // non-word characters in the name into one underscore. Example: id 123456 and name
            // "Red Cross, 1st" give 123, 456 and "Red_Cross_1st".
            return String.Format(Constants.COLNECT_IMAGE_URL, size, id / 1000, id % 1000, Uri.EscapeDataString(Regex.Replace(name, @"\W+", "_")));
        }
        #endregion

        #region filters
        /// <summary>
        /// Fills the filters from the catalogue; stops at the first list that cannot be loaded (it
        /// is tried again the next time the pane is shown).
        /// </summary>
        public void LoadCatalog()
        {
            // The wait cursor covers downloads that block the UI thread until each ends.
            Cursor = Cursors.WaitCursor;
            try
            {
                // Each entry is read as an array of id, name and item count; each later list is
                // asked for only if the one before arrived, so one failure shows one message and
                // stops.
                List<Country> countries = Load(Constants.COLNECT_COUNTRIES, Resources.CatalogForm_MsgCatalogLoadCountriesError,
                    o => { object[] r = (object[])o; return new Country { CountryId = Convert.ToString(r[0]), CountryName = Convert.ToString(r[1]), ItemCount = Convert.ToInt32(r[2]) }; });
                List<Theme> themes = countries == null ? null : Load(Constants.COLNECT_THEMES, Resources.CatalogForm_MsgCatalogLoadThemesError,
                    o => { object[] r = (object[])o; return new Theme { ThemeId = Convert.ToString(r[0]), ThemeName = Convert.ToString(r[1]), ItemCount = Convert.ToInt32(r[2]) }; });
                List<ColorColnect> colors = themes == null ? null : Load(Constants.COLNECT_COLORS, Resources.CatalogForm_MsgCatalogLoadError,
                    o => { object[] r = (object[])o; return new ColorColnect { ColorId = Convert.ToString(r[0]), ColorName = Convert.ToString(r[1]), ItemCount = Convert.ToInt32(r[2]) }; });
                List<Catalog> catalogs = colors == null ? null : Load(Constants.COLNECT_CATALOGS, Resources.CatalogForm_MsgCatalogLoadCatalogsError,
                    o => { object[] r = (object[])o; return new Catalog { CatalogId = Convert.ToString(r[0]), CatalogName = Convert.ToString(r[1]), ItemCount = Convert.ToInt32(r[2]) }; });
                // Field names come as plain strings, not arrays.
                List<string> fieldNames = catalogs == null ? null : Load(Constants.COLNECT_FIELDS, Resources.CatalogForm_MsgCatalogLoadFieldsError, o => Convert.ToString(o));
                // The combo boxes change only when all five lists arrived, so a failed load leaves
                // the previous filters as they were.
                if (fieldNames != null)
                {
                    FillFilter(cbCountry, new Country { CountryName = Resources.CatalogForm_SelectCountry }, countries);
                    FillFilter(cbTheme, new Theme { ThemeName = Resources.CatalogForm_SelectTheme }, themes);
                    // The colour filter's none entry has an empty name instead of a prompt.
                    FillFilter(cbColor, new ColorColnect { ColorName = String.Empty }, colors);
                    FillFilter(cbCatalog, new Catalog { CatalogName = Resources.CatalogForm_SelectCatalog }, catalogs);
                    fields = fieldNames;
                    // Set last, so after any failure the VisibleChanged handler tries again.
                    catalogLoaded = true;
                }
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The first entry stands for "no filter" and is selected.
        /// </summary>
        protected void FillFilter<T>(ComboBox comboBox, T none, IEnumerable<T> entries)
        {
            // The flag spans the whole refill, because both Clear and selecting entry 0 can raise
            // SelectedIndexChanged.
            fillingFilters = true;
            comboBox.Items.Clear();
            comboBox.Items.Add(none);
            foreach (T entry in entries)
            {
                comboBox.Items.Add(entry);
            }
            // Even a list with no entries has the none entry, so index 0 exists.
            comboBox.SelectedIndex = 0;
            fillingFilters = false;
        }

        /// <summary>
        /// Maps the selection to the id sent in requests. The none entries carry a null id
        /// (catalogue objects built without one, pairs with a null key), so Request leaves that
        /// filter out.
        /// </summary>
        protected static string SelectedId(ComboBox comboBox)
        {
            switch (comboBox.SelectedItem)
            {
                case Country country: return country.CountryId;
                case Theme theme: return theme.ThemeId;
                case ColorColnect color: return color.ColorId;
                case Catalog catalog: return catalog.CatalogId;
                case KeyValuePair<string, string> entry: return entry.Key;
                default: return null;
            }
        }

        /// <summary>
        /// The years of the chosen country; the year typed or chosen before is cleared.
        /// </summary>
        public void LoadYears()
        {
            // Emptying Text as well keeps a year typed for another country out of the next
            // ShowList.
            cbYear.Items.Clear();
            cbYear.Text = String.Empty;
            string country = SelectedId(cbCountry);
            // With no country chosen, the year list stays empty.
            if (country != null)
            {
                // Year entries are arrays of the year and its item count only.
                List<CatalogYear> years = Load(Constants.COLNECT_YEARS, Resources.CatalogForm_MsgCatalogLoadYearsError,
                    o => { object[] r = (object[])o; return new CatalogYear { YearString = Convert.ToString(r[0]), ItemCount = Convert.ToInt32(r[1]) }; },
                    "country", country);
                if (years != null)
                {
                    cbYear.Items.AddRange(years.ToArray());
                }
            }
        }

        /// <summary>
        /// The entries the catalogue sent show how many items they hold.
        /// </summary>
        private void filter_Format(object sender, ListControlConvertEventArgs e)
        {
            // Only entries with an id get a count, so the none entries show their bare prompt.
            // Example: a country "France" with 5230 items shows "France (5230)".
            switch (e.ListItem)
            {
                case Country country when country.CountryId != null: e.Value = String.Format(ITEM_COUNT_FORMAT, country.CountryName, country.ItemCount); break;
                case Theme theme when theme.ThemeId != null: e.Value = String.Format(ITEM_COUNT_FORMAT, theme.ThemeName, theme.ItemCount); break;
                case ColorColnect color when color.ColorId != null: e.Value = String.Format(ITEM_COUNT_FORMAT, color.ColorName, color.ItemCount); break;
                case Catalog catalog when catalog.CatalogId != null: e.Value = String.Format(ITEM_COUNT_FORMAT, catalog.CatalogName, catalog.ItemCount); break;
            }
        }

        /// <summary>
        /// A new country changes the years on offer, so they are reloaded before the list; since
        /// LoadYears clears the year, the list is asked for without one.
        /// </summary>
        private void cbCountry_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!fillingFilters)
            {
                LoadYears();
                LoadList();
            }
        }

        /// <summary>
        /// Asks for the list again on a new selection, except while FillFilter is refilling.
        /// </summary>
        private void filter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!fillingFilters)
            {
                LoadList();
            }
        }

        /// <summary>
        /// Because the year can be typed, the list is asked for only on Enter; SuppressKeyPress
        /// keeps the key from reaching the control.
        /// </summary>
        private void cbYear_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                LoadList();
            }
        }

        /// <summary>
        /// The code is searched only on Enter, with the key suppressed as for the year.
        /// </summary>
        private void tbCatalogCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
                SearchCatalogCode();
            }
        }
        #endregion

        #region items
        /// <summary>
        /// Lists the items of the chosen country that pass the filters.
        /// </summary>
        public void LoadList()
        {
            // Without a country no request is sent; the list and the count label are only emptied.
            if (SelectedId(cbCountry) == null)
            {
                ClearList();
                lblItemsFound.Text = String.Empty;
            }
            else
            {
                ShowList(Resources.CatalogForm_MsgCatalogLoadListError);
            }
        }

        /// <summary>
        /// Lists the items whose code in the chosen catalogue (in any, when none is chosen) holds the
        /// code typed, within the other filters.
        /// </summary>
        public void SearchCatalogCode()
        {
            string code = tbCatalogCode.Text.Trim();
            if (code.Length < MIN_CATALOG_CODE_LENGTH)
            {
                ShowMessage(Resources.CatalogForm_MsgCatalogCodeTooShort, MessageBoxIcon.Exclamation);
                return;
            }
            // With no catalogue chosen, SelectedId is null and Request drops the catalog filter,
            // so the code is matched in any catalogue; the country and other filters from ShowList
            // still apply.
            ShowList(Resources.CatalogForm_MsgCatalogSearchError, "catalog", SelectedId(cbCatalog), "catalog_code", code);
        }

        protected void ShowList(string errorMessage, params object[] moreFilters)
        {
            int year;
            string yearText = cbYear.Text.Trim();
            // The year is only checked to be a whole number, and the text, not the parsed value,
            // is sent. An empty year sends no year filter; "19x5" is refused before anything is
            // cleared.
            if (yearText.Length > 0 && !int.TryParse(yearText, out year))
            {
                ShowMessage(Resources.CatalogForm_MsgCatalogSearchYearError, MessageBoxIcon.Exclamation);
                return;
            }

            // Clearing first leaves an empty list and an empty item view when the request fails.
            ClearList();
            lblItemsFound.Text = Resources.CatalogForm_Loading;
            // Refresh paints the loading text at once, because the download that follows blocks
            // the UI thread.
            lblItemsFound.Refresh();
            // The extra filters are appended after the common ones, so a search adds catalog and
            // catalog_code to country, year, theme, colour, emission and format.
            object[] filters = new object[] { "country", SelectedId(cbCountry), "year", yearText, "theme", SelectedId(cbTheme), "color", SelectedId(cbColor),
                "emission", SelectedId(cbEmission), "format", SelectedId(cbFormat) }.Concat(moreFilters).ToArray();
            // Each entry is read as id then name; the name becomes the text, and the id is kept in
            // Tag as an int for the item request, the image URL and the cache file name.
            List<ListViewItem> items = Load(Constants.COLNECT_LIST, errorMessage,
                o => { object[] r = (object[])o; return new ListViewItem(Convert.ToString(r[1])) { Tag = Convert.ToInt32(r[0]) }; }, filters);
            // The list was already cleared, so a failure leaves it empty with no count.
            if (items == null)
            {
                lblItemsFound.Text = String.Empty;
                return;
            }
            lvItems.Items.AddRange(items.ToArray());
            lblItemsFound.Text = String.Format(Resources.CatalogForm_ItemsFound, items.Count);
            // Thumbnails are fetched after the items and count are shown.
            LoadThumbnails(items);
        }

        protected void ClearList()
        {
            lvItems.Items.Clear();
            ClearItem();
            foreach (Image image in thumbnails.Images)
            {
                image.Dispose();
            }
            thumbnails.Images.Clear();
        }

        /// <summary>
        /// Gets the small image of each item, showing the progress; cancelling leaves the rest
        /// without one.
        /// </summary>
        protected void LoadThumbnails(List<ListViewItem> items)
        {
            // An empty answer needs no progress window.
            if (items.Count == 0)
            {
                return;
            }
            // The filters and list are disabled while DoEvents runs the message loop, so no new
            // request or selection can start during it.
            filterPanel.Enabled = false;
            lvItems.Enabled = false;
            using (StatusForm statusForm = new StatusForm())
            {
                statusForm.Title = Resources.CatalogForm_RetrievingTitle;
                statusForm.Message = Resources.CatalogForm_Retrieving;
                statusForm.StartPosition = FormStartPosition.CenterScreen;
                statusForm.Show();
                // Stops at the first failed thumbnail or when the status window reports cancel;
                // the items after it get no ImageKey and show no image.
                for (int i = 0; i < items.Count && !statusForm.CancelPressed; i++)
                {
                    try
                    {
                        // The download is scaled into a new bitmap of the list's image size, so
                        // the downloaded image can be disposed at once; the item id as text is the
                        // key.
                        using (Image image = Image.FromStream(new MemoryStream(Download(ImageUrl((int)items[i].Tag, items[i].Text, THUMBNAIL_IMAGE)))))
                        {
                            thumbnails.Images.Add(items[i].Tag.ToString(), MakeThumbnail(image, thumbnails.ImageSize));
                        }
                        items[i].ImageKey = items[i].Tag.ToString();
                    }
                    catch (Exception)
                    {
                        ShowMessage(Resources.CatalogForm_MsgCatalogLoadError, MessageBoxIcon.Error);
                        break;
                    }
                    // Percent done: with 8 items, the third gives 100 * 3 / 8 = 37 in integer
                    // division.
                    statusForm.Progress = 100 * (i + 1) / items.Count;
                    // DoEvents lets the status window paint and notice a press of its cancel
                    // button between downloads.
                    Application.DoEvents();
                }
                statusForm.Close();
            }
            filterPanel.Enabled = true;
            lvItems.Enabled = true;
        }

        /// <summary>
        /// Scales by the smaller of the two ratios so the whole image fits, centred on white.
        /// Example: a 200 x 100 image in 64 x 64 gives ratio 0.32 and size 64 x 32, drawn at (0,
        /// 16).
        /// </summary>
        protected static Bitmap MakeThumbnail(Image image, Size size)
        {
            Bitmap result = new Bitmap(size.Width, size.Height);
            float ratio = Math.Min((float)size.Width / image.Width, (float)size.Height / image.Height);
            // Max with 1 keeps a very thin image at least one pixel wide or high.
            int w = Math.Max((int)(image.Width * ratio), 1);
            int h = Math.Max((int)(image.Height * ratio), 1);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.Clear(Color.White);
                g.DrawImage(image, new Rectangle((size.Width - w) / 2, (size.Height - h) / 2, w, h));
            }
            return result;
        }

        /// <summary>
        /// Shows the fields and the image of the item.
        /// </summary>
        public void LoadItem(ListViewItem item)
        {
            // Clearing first leaves the fields and image empty when the request fails.
            ClearItem();
            // The item is asked for by the id kept in Tag; the answer is a flat list of values.
            List<string> values = Load(Constants.COLNECT_ITEMS, Resources.CatalogForm_MsgCatalogLoadItemsError, o => Convert.ToString(o), "id", item.Tag);
            if (values == null)
            {
                return;
            }
            for (int i = 0; i < values.Count; i++)
            {
                // Values beyond the known names get an empty name; with 10 names and 12 values,
                // the last two show none.
                lvFields.Items.Add(new ListViewItem(new string[] { i < fields.Count ? fields[i] : String.Empty, values[i] }));
            }
            string fileName = GetImageFile(item);
            if (fileName != null)
            {
                // The image comes from the cached file, which GetImageFile downloaded first if it
                // was missing.
                pbImage.Image = Util.LoadImage(fileName);
            }
        }

        protected void ClearItem()
        {
            lvFields.Items.Clear();
            // The shown image is disposed before it is dropped, and again each time another item
            // is shown.
            if (pbImage.Image != null)
            {
                pbImage.Image.Dispose();
                pbImage.Image = null;
            }
        }

        /// <summary>
        /// The file that holds the item's image, fetched when it is not there yet; null (after the
        /// error message) when it cannot be had.
        /// </summary>
        public string GetImageFile(ListViewItem item)
        {
            // The id alone names the file, so once downloaded it is reused by later selections,
            // drags and double-clicks, also in later runs while the temp folder keeps it.
            string fileName = Path.Combine(IMAGE_FOLDER, item.Tag + ".jpg");
            if (!File.Exists(fileName))
            {
                try
                {
                    // The folder is created only after a successful download; CreateDirectory does
                    // nothing when the folder already exists.
                    byte[] bytes = Download(ImageUrl((int)item.Tag, item.Text, FULL_IMAGE));
                    Directory.CreateDirectory(IMAGE_FOLDER);
                    File.WriteAllBytes(fileName, bytes);
                }
                catch (Exception)
                {
                    ShowMessage(Resources.CatalogForm_MsgCatalogLoadItemsError, MessageBoxIcon.Error);
                    return null;
                }
            }
            return fileName;
        }

        /// <summary>
        /// Hands the image of the chosen item to OnImageSelect.
        /// </summary>
        protected void SelectImage()
        {
            // Only a single selection is handed on; with none or several, nothing happens.
            if (lvItems.SelectedItems.Count == 1)
            {
                ListViewItem item = lvItems.SelectedItems[0];
                string fileName = GetImageFile(item);
                if (fileName != null && OnImageSelect != null)
                {
                    OnImageSelect(this, new OpenFormEventArgs(fileName, item.Text));
                }
            }
        }

        protected void DragImage(ListViewItem item)
        {
            string fileName = GetImageFile(item);
            if (fileName != null)
            {
                // The image is offered as a file path in the FileDrop format, with copy, move and
                // link allowed, so the drop target chooses.
                DoDragDrop(new DataObject(DataFormats.FileDrop, new string[] { fileName }), DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
            }
        }

        private void lvItems_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With nothing or several items selected, the fields and image of the last shown item
            // stay.
            if (lvItems.SelectedItems.Count == 1)
            {
                LoadItem(lvItems.SelectedItems[0]);
            }
        }

        private void lvItems_DoubleClick(object sender, EventArgs e)
        {
            SelectImage();
        }

        private void lvItems_ItemDrag(object sender, ItemDragEventArgs e)
        {
            DragImage(e.Item as ListViewItem);
        }

        private void lvItems_MouseUp(object sender, MouseEventArgs e)
        {
            // The context menu appears only when a ribbon was assigned, at the mouse's screen
            // position.
            if (e.Button == MouseButtons.Right && Ribbon != null)
            {
                Ribbon.ShowContextPopup((uint)RibbonMarkupCommands.cmdContextMapForCatalog, MousePosition.X, MousePosition.Y);
            }
        }

        private void pbImage_MouseDown(object sender, MouseEventArgs e)
        {
            imageMouseDownPoint = e.Location;
        }

        private void pbImage_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts when the left button is held and the pointer moved more than half the
            // system drag size on either axis. The image must be shown and exactly one item
            // selected, because that item's file is dragged.
            if (e.Button == MouseButtons.Left && pbImage.Image != null && lvItems.SelectedItems.Count == 1
                && (Math.Abs(e.X - imageMouseDownPoint.X) > SystemInformation.DragSize.Width / 2 || Math.Abs(e.Y - imageMouseDownPoint.Y) > SystemInformation.DragSize.Height / 2))
            {
                DragImage(lvItems.SelectedItems[0]);
            }
        }
        #endregion

        /// <summary>
        /// The catalogue is read when the pane is first seen, and again after it failed.
        /// </summary>
        private void CatalogForm_VisibleChanged(object sender, EventArgs e)
        {
            // Hiding the pane raises this event too, hence the Visible test.
            if (Visible && !catalogLoaded)
            {
                LoadCatalog();
            }
        }
    }
}
