namespace SAS {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using RibbonLib.Controls.Events;
    using WeifenLuo.WinFormsUI.Docking;

    /// <summary>
    /// The docked panes of the window: the image toolbar and the catalogue.
    /// </summary>
    public partial class AlbumForm : Form {

        protected DockPanel dockPanel;
        protected ImageToolbarForm imageToolbarForm;
        protected CatalogForm catalogForm;

        #region InitPanes()
        /// <summary>
        /// Makes the dock panel, puts the page view (every control of the window but the ribbon, the
        /// status bar and the MDI client) into its document area, so the panes dock beside the
        /// pages, and shows the panes the settings say are shown.
        /// </summary>
        protected void InitPanes() {
            dockPanel = new DockPanel();
            dockPanel.Theme = new DockTheme.PlainTheme();
            dockPanel.DocumentStyle = DocumentStyle.DockingWindow;
            dockPanel.Dock = DockStyle.Fill;

            Panel pageView = new Panel();
            pageView.Dock = DockStyle.Fill;
            List<Control> pageViewControls = this.Controls.Cast<Control>().Where(c => c != ribbon && c != statusStrip1 && !(c is MdiClient)).ToList();
            foreach (Control control in pageViewControls) {
                pageView.Controls.Add(control);
            }
            for (int i = 0; i < pageViewControls.Count; i++) {
                pageView.Controls.SetChildIndex(pageViewControls[i], i);
            }
            dockPanel.Controls.Add(pageView);
            this.Controls.Add(dockPanel);
            // In front, so each fills what is left: the dock panel what the ribbon and status bar
            // leave, the page view what the docked panes leave.
            dockPanel.BringToFront();
            pageView.BringToFront();

            imageToolbarForm = new ImageToolbarForm();
            imageToolbarForm.Ribbon = ribbon;
            imageToolbarForm.MeasurementUnit = ProgramSettings.MeasurementUnit;
            imageToolbarForm.ImagePath = ProgramSettings.ImagePath;

            catalogForm = new CatalogForm();
            catalogForm.Ribbon = ribbon;
            catalogForm.Language = ProgramSettings.Culture.TwoLetterISOLanguageName;
            catalogForm.OnImageSelect += catalogForm_OnImageSelect;

            if (ProgramSettings.ImageToolbarFormDockState != DockState.Hidden && ProgramSettings.ImageToolbarFormDockState != DockState.Unknown) {
                ShowPane(imageToolbarForm, ProgramSettings.ImageToolbarFormDockState, ProgramSettings.ImageToolbarFormWidth, ProgramSettings.ImageToolbarFormHeight);
            }
            if (ProgramSettings.ShowCatalogOnStartup) {
                ShowPane(catalogForm, ProgramSettings.CatalogFormDockState, ProgramSettings.CatalogFormWidth, ProgramSettings.CatalogFormHeight);
            }

            imageToolbarForm.DockStateChanged += pane_DockStateChanged;
            catalogForm.DockStateChanged += pane_DockStateChanged;
            Application.Idle += panes_Idle;
            this.FormClosed += panes_FormClosed;
        }
        #endregion

        #region pane state
        /// <summary>
        /// Shows the pane where it was last; the first time in the dock state and size the settings
        /// keep (docked right when they keep it hidden).
        /// </summary>
        protected void ShowPane(DockContent pane, DockState dockState, int width, int height) {
            if (pane.DockPanel != null) {
                pane.IsHidden = false;
                pane.Activate();
                return;
            }
            if (dockState == DockState.Hidden || dockState == DockState.Unknown) {
                dockState = DockState.DockRight;
            }
            switch (dockState) {
                case DockState.DockLeft:
                    if (width > 0) dockPanel.DockLeftPortion = width;
                    break;
                case DockState.DockRight:
                    if (width > 0) dockPanel.DockRightPortion = width;
                    break;
                case DockState.DockTop:
                    if (height > 0) dockPanel.DockTopPortion = height;
                    break;
                case DockState.DockBottom:
                    if (height > 0) dockPanel.DockBottomPortion = height;
                    break;
                case DockState.DockLeftAutoHide:
                case DockState.DockRightAutoHide:
                    if (width > 0) pane.AutoHidePortion = width;
                    break;
                case DockState.DockTopAutoHide:
                case DockState.DockBottomAutoHide:
                    if (height > 0) pane.AutoHidePortion = height;
                    break;
            }
            if (dockState == DockState.Float && width > 0 && height > 0) {
                Point center = new Point(this.Left + this.Width / 2, this.Top + this.Height / 2);
                pane.Show(dockPanel, new Rectangle(center.X - width / 2, center.Y - height / 2, width, height));
            }
            else {
                pane.Show(dockPanel, dockState);
            }
        }

        /// <summary>
        /// The size the pane takes: the width of the side it docks at, the height of the top or
        /// bottom, its own while it slides out, its window's when it floats.
        /// </summary>
        protected Size GetPaneSize(DockContent pane, Size size) {
            switch (pane.DockState) {
                case DockState.DockLeft:
                    return new Size(PortionToPixels(dockPanel.DockLeftPortion, dockPanel.Width), size.Height);
                case DockState.DockRight:
                    return new Size(PortionToPixels(dockPanel.DockRightPortion, dockPanel.Width), size.Height);
                case DockState.DockTop:
                    return new Size(size.Width, PortionToPixels(dockPanel.DockTopPortion, dockPanel.Height));
                case DockState.DockBottom:
                    return new Size(size.Width, PortionToPixels(dockPanel.DockBottomPortion, dockPanel.Height));
                case DockState.DockLeftAutoHide:
                case DockState.DockRightAutoHide:
                    return new Size(PortionToPixels(pane.AutoHidePortion, dockPanel.Width), size.Height);
                case DockState.DockTopAutoHide:
                case DockState.DockBottomAutoHide:
                    return new Size(size.Width, PortionToPixels(pane.AutoHidePortion, dockPanel.Height));
                case DockState.Float:
                    return pane.Pane.FloatWindow.Size;
                default:
                    return size;
            }
        }

        /// <summary>
        /// A dock portion above 1 is in pixels, else a part of the dock panel.
        /// </summary>
        protected static int PortionToPixels(double portion, int extent) {
            return (int)(portion > 1 ? portion : portion * extent);
        }

        /// <summary>
        /// Writes the dock state and size of the pane into the program settings and saves them when
        /// they changed. A pane being taken down (Unknown) writes nothing.
        /// </summary>
        protected void StorePaneState(DockContent pane) {
            if (pane.DockState == DockState.Unknown) {
                return;
            }
            if (pane == imageToolbarForm) {
                Size size = GetPaneSize(pane, new Size(ProgramSettings.ImageToolbarFormWidth, ProgramSettings.ImageToolbarFormHeight));
                if (ProgramSettings.ImageToolbarFormDockState == pane.DockState && ProgramSettings.ImageToolbarFormWidth == size.Width && ProgramSettings.ImageToolbarFormHeight == size.Height) {
                    return;
                }
                ProgramSettings.ImageToolbarFormDockState = pane.DockState;
                ProgramSettings.ImageToolbarFormWidth = size.Width;
                ProgramSettings.ImageToolbarFormHeight = size.Height;
            }
            else {
                Size size = GetPaneSize(pane, new Size(ProgramSettings.CatalogFormWidth, ProgramSettings.CatalogFormHeight));
                if (ProgramSettings.CatalogFormDockState == pane.DockState && ProgramSettings.CatalogFormWidth == size.Width && ProgramSettings.CatalogFormHeight == size.Height) {
                    return;
                }
                ProgramSettings.CatalogFormDockState = pane.DockState;
                ProgramSettings.CatalogFormWidth = size.Width;
                ProgramSettings.CatalogFormHeight = size.Height;
            }
            AlbumForm.SetProgramSettings(ProgramSettings);
        }

        protected void pane_DockStateChanged(object sender, EventArgs e) {
            StorePaneState(sender as DockContent);
            InitRibbonState();
        }

        /// <summary>
        /// The sizes the user gave the panes are kept when the window closes.
        /// </summary>
        protected void panes_FormClosed(object sender, FormClosedEventArgs e) {
            Application.Idle -= panes_Idle;
            imageToolbarForm.DockStateChanged -= pane_DockStateChanged;
            catalogForm.DockStateChanged -= pane_DockStateChanged;
            StorePaneState(imageToolbarForm);
            StorePaneState(catalogForm);
        }

        /// <summary>
        /// The image toolbar follows the image folder and unit of the settings, whichever command
        /// changed them.
        /// </summary>
        protected void panes_Idle(object sender, EventArgs e) {
            if (imageToolbarForm.MeasurementUnit != ProgramSettings.MeasurementUnit) {
                imageToolbarForm.MeasurementUnit = ProgramSettings.MeasurementUnit;
            }
            imageToolbarForm.ImagePath = ProgramSettings.ImagePath;
        }
        #endregion

        #region catalogForm_OnImageSelect(object sender, OpenFormEventArgs e)
        /// <summary>
        /// The image chosen in the catalogue goes into the selected stamps, or else onto the page
        /// as a picture.
        /// </summary>
        protected void catalogForm_OnImageSelect(object sender, OpenFormEventArgs e) {
            if (CurrentPage.GetSelected().OfType<Stamp>().Any()) {
                CurrentPage.SetImage(e.Filename);
            }
            else {
                CurrentPage.AddPicture(e.Filename);
            }
            InitRibbonState();
        }
        #endregion

        #region showImageToolbarRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        protected void showImageToolbarRibbonButton_ExecuteEvent(object sender, ExecuteEventArgs e) {
            if (showImageToolbarRibbonButton.BooleanValue) {
                ShowPane(imageToolbarForm, ProgramSettings.ImageToolbarFormDockState, ProgramSettings.ImageToolbarFormWidth, ProgramSettings.ImageToolbarFormHeight);
            }
            else {
                imageToolbarForm.IsHidden = true;
            }
            InitRibbonState();
        }
        #endregion

        #region catalogRibbonToggleButton_ExecuteEvent(object sender, ExecuteEventArgs e)
        protected void catalogRibbonToggleButton_ExecuteEvent(object sender, ExecuteEventArgs e) {
            if (catalogRibbonToggleButton.BooleanValue) {
                ShowPane(catalogForm, ProgramSettings.CatalogFormDockState, ProgramSettings.CatalogFormWidth, ProgramSettings.CatalogFormHeight);
            }
            else {
                catalogForm.IsHidden = true;
            }
            InitRibbonState();
        }
        #endregion
    }
}
