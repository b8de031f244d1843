/*
 * Lets the ribbon open and close a modeless scan-and-analyse window and acquire pages from a TWAIN
 * scanner. The window is kept in one field and rebuilt whenever that field is null or disposed.
 * The scanner object is made on the first acquire and then reused. Each image it delivers goes to
 * the window when that is visible, otherwise straight onto the current page as a picture. Errors
 * from starting or finishing a scan are shown in a message box, and every command and window event
 * ends by refreshing the ribbon state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TwainDotNet;
using TwainDotNet.WinFroms;

namespace SAS
{
    public partial class AlbumForm : Form
    {
        /// <summary>
        /// Null until first shown, and it may still hold a disposed form after the window closes,
        /// so every use checks IsDisposed as well as null.
        /// </summary>
        protected ScanAndAnalyseForm scanAndAnalyseForm;

        /// <summary>
        /// The scanner; named in full because a namespace Twain exists too.
        /// </summary>
        protected TwainDotNet.Twain twain;

        #region scan and analyse
        protected void scanAndAnalyseRibbonButton_ExecuteEvent(object sender, RibbonLib.Controls.Events.ExecuteEventArgs e)
        {
            // Only a visible form makes the command close it; a hidden or disposed form leads to
            // the form being shown again.
            if (scanAndAnalyseForm != null && !scanAndAnalyseForm.IsDisposed && scanAndAnalyseForm.Visible)
            {
                scanAndAnalyseForm.Close();
            }
            else
            {
                ShowScanAndAnalyseForm();
            }
            // Runs after either branch, so the ribbon follows the new open or closed state.
            InitRibbonState();
        }

        protected void scanAndAnalyseCloseRibbonButton_ExecuteEvent(object sender, RibbonLib.Controls.Events.ExecuteEventArgs e)
        {
            if (scanAndAnalyseForm != null && !scanAndAnalyseForm.IsDisposed)
            {
                scanAndAnalyseForm.Close();
            }
            InitRibbonState();
        }

        /// <summary>
        /// The form is modeless and disposed when it closes; the next command makes a new one.
        /// </summary>
        protected void ShowScanAndAnalyseForm()
        {
            // Handlers and owner are attached only when a form is created, so showing a live form
            // again adds no second subscription.
            if (scanAndAnalyseForm == null || scanAndAnalyseForm.IsDisposed)
            {
                scanAndAnalyseForm = new ScanAndAnalyseForm();
                scanAndAnalyseForm.OnAddToPage += scanAndAnalyseForm_OnAddToPage;
                scanAndAnalyseForm.FormClosed += scanAndAnalyseForm_FormClosed;
                scanAndAnalyseForm.Owner = this;
            }
            // Settings are handed over on every show, so a reused form picks up changes made since
            // it was created.
            scanAndAnalyseForm.ProgramSettings = ProgramSettings;
            scanAndAnalyseForm.Show();
            scanAndAnalyseForm.Activate();
        }

        protected void scanAndAnalyseForm_OnAddToPage(object sender, EventArgs e)
        {
            if (CurrentPage != null)
            {
                // Settings are passed again just before adding, since they may have changed while
                // the form stayed open.
                scanAndAnalyseForm.ProgramSettings = ProgramSettings;
                scanAndAnalyseForm.AddToPage(CurrentPage, Album.IsTemplateEditing);
                UpdateObjectsStatusLabel();
                InitRibbonState();
            }
        }

        protected void scanAndAnalyseForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            InitRibbonState();
        }
        #endregion

        #region acquire
        /// <summary>
        /// Scans a page; the scanner hands it back through twain_TransferImage.
        /// </summary>
        protected void acquireRibbonButton_ExecuteEvent(object sender, RibbonLib.Controls.Events.ExecuteEventArgs e)
        {
            // Created once and kept; the two handlers are attached only here, so repeated scans
            // add no duplicate subscriptions.
            if (twain == null)
            {
                twain = new TwainDotNet.Twain(new WinFormsWindowMessageHook(this));
                twain.TransferImage += twain_TransferImage;
                twain.ScanningComplete += twain_ScanningComplete;
            }
            try
            {
                // Only a TwainException thrown while starting is caught here; an exception
                // reported when the scan finishes arrives in twain_ScanningComplete.
                twain.StartScanning(new ScanSettings { ShowTwainUI = true });
            }
            catch (TwainException ex)
            {
                MessageBox.Show(ex.Message, Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The scanned page goes to scan and analyse when it is open, else onto the page as a
        /// picture.
        /// </summary>
        protected void twain_TransferImage(object sender, TransferImageEventArgs e)
        {
            // An event that carries no image is ignored.
            if (e.Image == null)
            {
                return;
            }
            if (scanAndAnalyseForm != null && !scanAndAnalyseForm.IsDisposed && scanAndAnalyseForm.Visible)
            {
                scanAndAnalyseForm.SetImage(e.Image);
                scanAndAnalyseForm.Activate();
            }
            else if (CurrentPage != null)
            {
                // The single image is wrapped in a one-item list for the static AddPictures; with
                // no current page the image is dropped.
                ScanAndAnalyseForm.AddPictures(CurrentPage, new List<Image> { e.Image }, Album.IsTemplateEditing);
                UpdateObjectsStatusLabel();
                InitRibbonState();
            }
        }

        protected void twain_ScanningComplete(object sender, ScanningCompleteEventArgs e)
        {
            // Only a scan that ends with an exception shows anything; a normal end does nothing
            // here.
            if (e.Exception != null)
            {
                MessageBox.Show(e.Exception.Message, Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
    }
}
