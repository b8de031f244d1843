using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RibbonLib.Controls.Events;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using RibbonLib.Interop;
using SAS.Properties;

namespace SAS
{
    public partial class AlbumForm : Form
    {
        #region File

        protected void recentItems_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            if (e.Key != null && e.Key.PropertyKey == RibbonProperties.SelectedItem)
            {
                int index = (int)(uint)e.CurrentValue.PropVariant.Value;
                if (index >= 0 && index < SASAApplicationContext.RecentList.Count)
                {
                    CurrentPage.EndEdit();
                    OpenFile(SASAApplicationContext.RecentList[index].FileName);
                }
            }
        }

        /// <summary>
        /// Opens the file in this window when it holds a new, unchanged album, else in another.
        /// </summary>
        protected void OpenFile(string fileName)
        {
            if (IsNewAndUnchanged)
            {
                OpenAlbum(fileName);
            }
            else
            {
                SASAApplicationContext.Instance.OpenForm(new OpenFormEventArgs(fileName, null));
            }
        }

        protected void exitRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            // Each window asks about its own unsaved changes as it closes
            BeginInvoke(new MethodInvoker(SASAApplicationContext.Instance.CloseAll));
        }

        protected void propertiesRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            using (AlbumPropertiesForm f = new AlbumPropertiesForm())
            {
                f.Album = this.Album;
                f.ShowDialog();
            }
            UpdateTitle();
            InitRibbonState();
        }

        protected void settingsRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            // The form edits a copy: the settings as saved, with the windows' latest folders
            SetProgramSettings(ProgramSettings);
            using (SettingsForm f = new SettingsForm())
            {
                f.ProgramSettings = GetProgramSettings(true);
                if (f.ShowDialog() == DialogResult.OK)
                {
                    foreach (AlbumForm form in SASAApplicationContext.Instance.Forms)
                    {
                        form.ApplyProgramSettings(f.ProgramSettings);
                    }
                }
            }
        }

        #endregion

        #region Print

        protected void printRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            Print(true);
        }

        protected void pageSetupRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            PageSetup();
        }

        protected void printPreviewRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            if (printPreviewRibbonButton.BooleanValue)
            {
                CloseSelectTemplate();
                InitPrintPreview();
            }
            else
            {
                ClosePrintPreview();
            }
        }

        protected void printPreviewPreviousPageButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            if (printPreviewControl != null && printPreviewControl.StartPage > 0)
            {
                printPreviewControl.StartPage--;
                PrintPreviewUpdatePages();
            }
        }

        protected void printPreviewNextPageButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            if (printPreviewControl != null && printPreviewControl.StartPage < album.PageList.Count - 1)
            {
                printPreviewControl.StartPage++;
                PrintPreviewUpdatePages();
            }
        }

        protected void printPreviewCloseButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            ClosePrintPreview();
        }

        // Resolution the pages are drawn in for a PDF
        protected const float PDF_DPI = 150.0f;

        /// <summary>
        /// Writes every page, drawn as it prints (evaluation text included while unregistered),
        /// as a page of the PDF file.
        /// </summary>
        public bool SaveToPdf(string fileName)
        {
            string regText = !IsRegistered ? Resources.AlbumForm_MsgEvaluationVersion : string.Empty;
            float savedScale = PageScale;
            Cursor = Cursors.WaitCursor;
            try
            {
                // Drawn at scale 1, as for the printer
                PageScale = 1;
                using (PdfDocument document = new PdfDocument())
                {
                    document.Info.Title = AlbumTitle;
                    foreach (Page page in album.PageList)
                    {
                        float widthMM = page.PageWidthCorrectedForLandscape;
                        float heightMM = page.PageHeightCorrectedForLandscape;
                        using (Bitmap bmp = new Bitmap(Util.MMToPixel(widthMM, PDF_DPI, 1), Util.MMToPixel(heightMM, PDF_DPI, 1)))
                        {
                            bmp.SetResolution(PDF_DPI, PDF_DPI);
                            using (Graphics g = Graphics.FromImage(bmp))
                            {
                                g.Clear(Color.White);
                                // Drawn as for the printer, on the whole sheet: the objects at their
                                // place inside the page margins
                                Point offset = new Point(-Util.MMToPixel(page.MarginLeft, PDF_DPI, 1), -Util.MMToPixel(page.MarginTop, PDF_DPI, 1));
                                page.Print(new PrintPageEventArgs(g, Rectangle.Empty, Rectangle.Empty, null), PDF_DPI, 1, offset, regText);
                            }
                            PdfPage pdfPage = document.AddPage();
                            pdfPage.Width = XUnit.FromMillimeter(widthMM);
                            pdfPage.Height = XUnit.FromMillimeter(heightMM);
                            using (MemoryStream stream = new MemoryStream())
                            {
                                bmp.Save(stream, ImageFormat.Png);
                                stream.Position = 0;
                                using (XGraphics gfx = XGraphics.FromPdfPage(pdfPage))
                                using (XImage image = XImage.FromStream(stream))
                                {
                                    gfx.DrawImage(image, 0, 0, pdfPage.Width.Point, pdfPage.Height.Point);
                                }
                            }
                        }
                    }
                    document.Save(fileName);
                }
                return true;
            }
            catch (Exception exc)
            {
                Util.WriteToLog(exc);
                MessageBox.Show(string.Format(Resources.AlbumForm_MsgSaveFile, fileName), Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            finally
            {
                PageScale = savedScale;
                Cursor = Cursors.Default;
            }
        }

        #endregion

        #region Help

        protected void helpRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            OpenAddress(string.Format(Constants.HELP_PATH, Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName, string.Empty));
        }

        protected void helpIntroductionRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            OpenAddress(string.Format(Constants.HELP_INTRODUCTION_PATH, Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName));
        }

        /// <summary>
        /// Opens the address in the browser; where none can be started, that is logged.
        /// </summary>
        protected void OpenAddress(string address)
        {
            try
            {
                Process.Start(address);
            }
            catch (Exception exc)
            {
                Util.WriteToLog(exc);
            }
        }

        protected void aboutRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            using (AboutForm f = new AboutForm())
            {
                f.AboutState = AboutForm.AboutStateEnum.About;
                f.ShowDialog();
            }
        }

        protected void registerRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            using (RegistrationForm f = new RegistrationForm())
            {
                f.ShowDialog();
            }
            registerRibbonButton.Enabled = !IsRegistered;
        }

        #endregion

        #region Select template

        protected void newAlbumWithTemplateRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            if (newAlbumWithTemplateRibbonButton.BooleanValue)
            {
                ShowSelectTemplate(false);
            }
            else
            {
                CloseSelectTemplate();
            }
        }

        protected void selectTemplateRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            ShowSelectTemplate(false);
        }

        protected void recentTemplatesRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            ShowSelectTemplate(true);
        }

        protected void selectTemplateCloseButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CloseSelectTemplate();
        }

        protected static bool IsTemplateFile(string fileName)
        {
            string extension = Path.GetExtension(fileName).ToLower();
            return extension == Constants.TEMPLATE_XML_FILE_EXTENSION || extension == Constants.TEMPLATE_FILE_EXTENSION;
        }

        /// <summary>
        /// Shows previews of the templates of the template folder, or of the templates used last,
        /// instead of the pages; a double click on one starts a new album with it.
        /// </summary>
        protected void ShowSelectTemplate(bool recent)
        {
            CurrentPage.EndEdit();
            if (printPreviewControl != null)
            {
                ClosePrintPreview();
            }
            if (templatePreviewControl != null)
            {
                viewPanel.Controls.Remove(templatePreviewControl);
                templatePreviewControl.Dispose();
            }
            List<string> fileNames;
            if (recent)
            {
                fileNames = SASAApplicationContext.RecentList.Select(r => r.FileName).Where(f => IsTemplateFile(f) && File.Exists(f)).ToList();
            }
            else
            {
                fileNames = Directory.Exists(ProgramSettings.TemplatePath) ?
                    Directory.GetFiles(ProgramSettings.TemplatePath).Where(f => IsTemplateFile(f)).OrderBy(f => f).ToList() : new List<string>();
            }
            templatePreviewControl = new TemplatePreviewControl();
            // Over the whole view, rulers too: they stay shown beneath it, since the rulers'
            // toggle button is set from their visibility whenever the ribbon is refreshed
            templatePreviewControl.Bounds = viewPanel.ClientRectangle;
            templatePreviewControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            templatePreviewControl.OnTemplateSelect += new EventHandler<OpenFormEventArgs>(templatePreviewControl_OnTemplateSelect);
            viewPanel.Controls.Add(templatePreviewControl);
            templatePreviewControl.BringToFront();
            scrollPanel.Visible = false;
            templatePreviewControl.Init(fileNames, recent ? Resources.AlbumForm_RecentTemplates : Resources.AlbumForm_AvailableTemplates);
            newAlbumWithTemplateRibbonButton.BooleanValue = true;
            selectTemplateRibbonButton.BooleanValue = !recent;
            recentTemplatesRibbonButton.BooleanValue = recent;
        }

        /// <summary>
        /// Leaves the select-template view for the pages.
        /// </summary>
        protected void CloseSelectTemplate()
        {
            if (templatePreviewControl != null)
            {
                viewPanel.Controls.Remove(templatePreviewControl);
                templatePreviewControl.Dispose();
                templatePreviewControl = null;
                scrollPanel.Visible = true;
            }
            newAlbumWithTemplateRibbonButton.BooleanValue = false;
            selectTemplateRibbonButton.BooleanValue = false;
            recentTemplatesRibbonButton.BooleanValue = false;
        }

        /// <summary>
        /// A new album based on the template: in this window when its album is new and unchanged,
        /// else in a new window.
        /// </summary>
        protected void templatePreviewControl_OnTemplateSelect(object sender, OpenFormEventArgs e)
        {
            BeginInvoke(new MethodInvoker(delegate
            {
                CloseSelectTemplate();
                if (IsNewAndUnchanged && !(album is Template))
                {
                    LoadTemplate(e.Filename, false);
                    album.History.HasChanges = false;
                    SASAApplicationContext.AddRecentFile(e.Filename);
                    InitRibbonState();
                }
                else
                {
                    _NewForm(typeof(Album), e.Filename);
                }
            }));
        }

        #endregion

        #region Template editing

        protected void editTemplateRibbonToggleButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            album.IsTemplateEditing = editTemplateRibbonToggleButton.BooleanValue && album.Template != null;
            InitRibbonState();
        }

        /// <summary>
        /// The selected objects of the page become objects of the template, on every page.
        /// </summary>
        protected void moveToTemplateRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            List<RectObj> selected = CurrentPage.GetSelected();
            if (album.Template == null || album.IsTemplateEditing || selected.Count == 0)
            {
                return;
            }
            // The new template objects are recorded as in template editing, so the album carries
            // them to the template and the other pages, in one step to undo; template editing
            // starts after the move, as it deselects the page's own objects
            CurrentPage.OperationDeleteDone(OperationEnum.opMoveToTemplate, selected, false);
            List<RectObj> moved = CurrentPage.MoveSelectedToPage(CurrentPage, true, true, false);
            album.IsTemplateEditing = true;
            CurrentPage.OperationNewDone(OperationEnum.opMoveToTemplate, moved, true);
            album.IsTemplateEditing = false;
            InitRibbonState();
        }

        /// <summary>
        /// In template editing: the selected template objects leave the template and stay on this
        /// page as its own objects.
        /// </summary>
        protected void moveToAlbumRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            List<RectObj> selected = CurrentPage.GetSelected();
            if (album.Template == null || !album.IsTemplateEditing || selected.Count == 0)
            {
                return;
            }
            CurrentPage.OperationDeleteDone(OperationEnum.opMoveToTemplate, selected, false);
            List<RectObj> moved = CurrentPage.MoveSelectedToPage(CurrentPage, false, false, false);
            // Recorded outside template editing, as a redo gives the objects it brings back the
            // step's editing mode: they come back as the page's own
            album.IsTemplateEditing = false;
            CurrentPage.OperationNewDone(OperationEnum.opMoveToTemplate, moved, true);
            album.IsTemplateEditing = true;
            InitRibbonState();
        }

        #endregion
    }
}
