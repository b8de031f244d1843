using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using SAS.Properties;

namespace SAS
{
    /// <summary>
    /// Owns the album windows: opens new ones, opens files in them, ends the program when the last
    /// one closes, and keeps the list of recently used files. Windows may be asked for from another
    /// thread (the pipe server); they are made on the thread this context was made on.
    /// </summary>
    public class SASAApplicationContext : ApplicationContext
    {
        protected const int MAX_RECENT_ITEMS = 10;
        protected static string recentListFullPath = Path.Combine(Constants.SAS_PATH, "SASRecentList.xml");

        protected static SASAApplicationContext instance;
        protected static List<RecentItem> recentList;
        protected static int albumCounter;
        protected static int templateCounter;

        protected List<AlbumForm> forms = new List<AlbumForm>();
        // Made on the UI thread, so calls from other threads can be handed to it
        protected Control invoker = new Control();

        /// <summary>
        /// Raised when the recent list changed, so every window shows it anew.
        /// </summary>
        public static event EventHandler RecentListChanged;

        protected SASAApplicationContext()
        {
            invoker.CreateControl();
            IntPtr handle = invoker.Handle;
        }

        public static SASAApplicationContext Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SASAApplicationContext();
                }
                return instance;
            }
        }

        /// <summary>
        /// The open album windows, in the order they were opened.
        /// </summary>
        public List<AlbumForm> Forms
        {
            get { return forms.ToList(); }
        }

        #region Windows

        /// <summary>
        /// Opens a window with a new album or template (based on e.Template when given).
        /// </summary>
        public void NewForm(object sender, NewFormEventArgs e)
        {
            if (invoker.InvokeRequired)
            {
                invoker.Invoke(new MethodInvoker(delegate { NewForm(sender, e); }));
                return;
            }
            ShowForm(new AlbumForm(e.AlbumType ?? typeof(Album), e.Template));
        }

        /// <summary>
        /// Opens the file in the newest window that holds a new, unchanged album, else in a new
        /// window. The option names the folder (or a file in it) that images are taken from.
        /// </summary>
        public void OpenForm(OpenFormEventArgs e)
        {
            if (invoker.InvokeRequired)
            {
                invoker.Invoke(new MethodInvoker(delegate { OpenForm(e); }));
                return;
            }
            AlbumForm form = forms.LastOrDefault(f => !f.IsDisposed && f.IsNewAndUnchanged);
            if (form == null)
            {
                form = new AlbumForm();
                ShowForm(form);
            }
            if (!string.IsNullOrEmpty(e.Option))
            {
                if (Directory.Exists(e.Option))
                {
                    form.ProgramSettings.ImagePath = e.Option;
                }
                else if (File.Exists(e.Option))
                {
                    form.ProgramSettings.ImagePath = Path.GetDirectoryName(Path.GetFullPath(e.Option));
                }
            }
            form.OpenAlbum(e.Filename);
            form.Activate();
        }

        protected void ShowForm(AlbumForm form)
        {
            forms.Add(form);
            form.FormClosed += new FormClosedEventHandler(form_FormClosed);
            form.Show();
        }

        protected void form_FormClosed(object sender, FormClosedEventArgs e)
        {
            forms.Remove(sender as AlbumForm);
            if (forms.Count == 0)
            {
                ExitThread();
            }
        }

        /// <summary>
        /// Closes every window (each asks about its unsaved changes); stops at the first one the
        /// user keeps open.
        /// </summary>
        public void CloseAll()
        {
            foreach (AlbumForm form in forms.ToList())
            {
                form.Close();
                if (!form.IsDisposed && form.Visible)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// The name of the next new album ("Album 1", ...) or template ("Template 1", ...).
        /// </summary>
        public static string NewAlbumName(Type albumType)
        {
            if (albumType == typeof(Template))
            {
                return string.Format(Resources.SASApplicationContext_TemplateName, ++templateCounter);
            }
            return string.Format(Resources.SASApplicationContext_AlbumName, ++albumCounter);
        }

        #endregion

        #region Recent list

        /// <summary>
        /// The files last opened or saved, newest first; kept beside the program settings.
        /// </summary>
        public static List<RecentItem> RecentList
        {
            get
            {
                if (recentList == null)
                {
                    recentList = ReadRecentList();
                }
                return recentList;
            }
        }

        protected static List<RecentItem> ReadRecentList()
        {
            try
            {
                if (File.Exists(recentListFullPath))
                {
                    using (Stream stream = File.OpenRead(recentListFullPath))
                    {
                        return (List<RecentItem>)new XmlSerializer(typeof(List<RecentItem>)).Deserialize(stream);
                    }
                }
            }
            catch (Exception exc)
            {
                Util.WriteToLog(exc);
            }
            return new List<RecentItem>();
        }

        protected static void SaveRecentList()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(recentListFullPath));
                using (Stream stream = File.Create(recentListFullPath))
                {
                    new XmlSerializer(typeof(List<RecentItem>)).Serialize(stream, RecentList);
                }
            }
            catch (Exception exc)
            {
                Util.WriteToLog(exc);
            }
        }

        /// <summary>
        /// Puts the file on top of the recent list; the oldest unpinned files drop off.
        /// </summary>
        public static void AddRecentFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }
            // Under Mono the program's folders keep their Windows '\\' (Constants), which the file
            // dialogs give back as '/': one name for both, or a file stands twice in the list
            fileName = fileName.Replace('\\', Path.DirectorySeparatorChar);
            RecentItem item = RecentList.FirstOrDefault(r => string.Equals(r.FileName, fileName, StringComparison.OrdinalIgnoreCase));
            if (item == null)
            {
                item = new RecentItem() { FileName = fileName };
            }
            RecentList.Remove(item);
            RecentList.Insert(0, item);
            while (RecentList.Count > MAX_RECENT_ITEMS && RecentList.Any(r => !r.Pinned))
            {
                RecentList.Remove(RecentList.Last(r => !r.Pinned));
            }
            SaveRecentList();
            if (RecentListChanged != null)
            {
                RecentListChanged(null, EventArgs.Empty);
            }
        }

        #endregion
    }
}
