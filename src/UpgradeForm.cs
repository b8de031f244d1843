/*
 * Shows a message fetched as RTF from a web server when the form loads, then lets the user either
 * postpone a reminder or download an installer. NameValues must be filled before the form loads,
 * because both loading and downloading read their URLs and the new version text from it. A
 * download creates a StatusForm and a WebClient, and the progress and completion handlers then
 * drive that status form. A successful download that the user accepts sets DialogResult to OK and
 * starts the installer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.Threading;
using System.Diagnostics;

namespace SAS
{
    // form to display a message on a remote webserver, and allow a download, or retry, later dnwnload
    public partial class UpgradeForm : Form
	{
        public Dictionary<string, string> NameValues { get; set; }
        protected StatusForm statusForm;
        protected WebClient wc;

        public UpgradeForm()
        {
            InitializeComponent();
        }

        private void UpgradeForm_Load(object sender, EventArgs e)
        {
            // With no MESSAGEURL the form closes without showing anything; otherwise the text
            // comes from RTFDIR and RTFFILE joined by a slash.
            if (!String.IsNullOrEmpty(NameValues["MESSAGEURL"]))
            {
                WebClient wc = null;
                try
                {
                    wc = new WebClient();
                    string rtfText = wc.DownloadString(string.Format("{0}/{1}", NameValues["RTFDIR"], NameValues["RTFFILE"]));

                    // Setting Rtf parses the downloaded text as RTF; a failed download or parse
                    // goes to the catch, which logs the error and closes the form.
                    richTextBox1.Rtf = rtfText;
                }
                catch(Exception exc)
                {
                    Util.WriteToLog(exc);
                    this.Close();
                }
                finally
                {
                    if (wc != null)
                    {
                        wc.Dispose();
                    }
                }
            }
            else
            {
                this.Close();
            }
        }

        private void btnRemindLater_Click(object sender, EventArgs e)
        {
            ProgramSettings settings = AlbumForm.GetProgramSettings(true);
            // Moves the reminder two days ahead, so a click at noon on Monday gives noon on
            // Wednesday; the settings are saved before the form closes.
            settings.ReminderDateTime = DateTime.Now.AddDays(2);
            AlbumForm.SetProgramSettings(settings);

            this.Close();
        }

        private void btnDownload_Click(object sender, EventArgs e)
        {
            try
            {
                statusForm = new StatusForm();
                // Sets the title and message to 0% and 0 KB before the status form is shown.
                UpdateStatusForm(0, 0, 0);
                statusForm.Progress = 0;
                statusForm.Show();

                wc = new WebClient();
                wc.DownloadProgressChanged += wc_DownloadProgressChanged;
                wc.DownloadFileCompleted += wc_DownloadFileCompleted;
                // DownloadFileAsync returns at once and writes to installFileName under
                // Constants.SAS_PATH; progress and the result arrive through the two handlers
                // attached above.
                wc.DownloadFileAsync(new Uri(string.Format("{0}/{1}", NameValues["DOWNLOADDIR"], NameValues["DOWNLOADFILE"])), installFileName);
            }
            catch(Exception exc)
            {
                Util.WriteToLog(exc);
                this.Close();
            }
            finally
            {
                if (wc != null)
                {
                    wc.Dispose();
                }
            }
         }

         void wc_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
         {
             statusForm.Progress = e.ProgressPercentage;
             UpdateStatusForm(e.ProgressPercentage, e.BytesReceived, e.TotalBytesToReceive);

             // Cancel is checked only when a progress event arrives, so a click takes effect at
             // the next event.
             if (statusForm.CancelPressed)
             {
                 wc.CancelAsync();
             }
         }

         void wc_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
         {
             // If the request was not canceled 
             statusForm.Close();
             // The question is asked only when the download was neither cancelled nor failed, and
             // the installer starts only on Yes.
             if (!e.Cancelled && e.Error == null &&
                 MessageBox.Show(string.Format(Properties.Resources.UpgradeForm_MsgNewVersionDownloaded, NameValues["NEWVERSION"]), Constants.APPLICATION_NAME, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
             {
                 DialogResult = DialogResult.OK;
                 Process.Start(installFileName);
             }
         }

         private void UpdateStatusForm(int percentage, long bytesRead, long totalBytes)
         {
             statusForm.Title = string.Format(Properties.Resources.UpgradeForm_DownloadingTitle, percentage);
             // Integer division by 1024 gives whole KB, so 1536 bytes shows as 1.
             statusForm.Message = string.Format(Thread.CurrentThread.CurrentUICulture, Properties.Resources.UpgradeForm_DownloadingMessage, bytesRead / 1024, totalBytes / 1024);
         }
    }
}
