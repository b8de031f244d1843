/*
 * Part of the album window's form: it edits snap lines through a dialog, refreshes the Undo/Redo
 * tooltips on a timer tick, schedules automatic backups, and builds ribbon controls. Every ribbon
 * Init helper takes its label and tooltip texts from the four GetRibbon* lookups, which read
 * resources keyed by the command's enum name and give null when a text is missing or empty.
 * Measurement spinners are also added to measurementSpinners and get their unit-dependent limits
 * from SetMeasurementSettingsForRibbonSpinner. The Quick Access Toolbar is stored as
 * semicolon-separated command IDs at qatFullPath, and LoadQuickAccessToolbar reads back the format
 * that SaveQuickAccessToolbar writes; both log exceptions instead of throwing.
 */
using CanvasElements;
using RibbonLib;
using RibbonLib.Controls;
using RibbonLib.Controls.Events;
using RibbonLib.Interop;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace SAS
{
    public partial class AlbumForm : Form
    {
        /// <summary>
        /// Opens the snap line dialog preloaded with the current page's snap line positions, split
        /// by orientation. The line from the event is passed as the initial position for its own
        /// orientation, and the other orientation gets -1. On OK, the edited lists are passed to
        /// Album.ReplaceSnapLines, even though they were read from CurrentPage.
        /// </summary>
        protected void SnapLineProperties(SnapLineEventArgs e)
        {
            using (SnapLinePropertiesForm dialog = new SnapLinePropertiesForm())
            {
                dialog.MeasurementUnit = this.ProgramSettings.MeasurementUnit;
                // GetAllSnapLines is called once per orientation, and each result is filtered
                // separately.
                dialog.PositionsHorzMM = CurrentPage.GetAllSnapLines().Where(sl => sl.Orientation == Orientation.Horizontal).Select(s => s.PositionMM).ToList();
                dialog.PositionsVertMM = CurrentPage.GetAllSnapLines().Where(sl => sl.Orientation == Orientation.Vertical).Select(s => s.PositionMM).ToList();
                dialog.InitPositionHorzMM = e.Orientation == Orientation.Horizontal ? e.PositionFromMM : -1;
                dialog.InitPositionVertMM = e.Orientation == Orientation.Vertical ? e.PositionFromMM : -1;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.Album.ReplaceSnapLines(dialog.PositionsHorzMM, dialog.PositionsVertMM);
                }
            }
        }

        #region Ruler Markers

        /// <summary>
        /// Runs the periodic UI refresh. The catch keeps an exception from leaving the timer
        /// handler, but it is only logged. An exception in an earlier call also skips the later
        /// calls for that tick.
        /// </summary>
        protected void uiUpdateTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                ShowMousePos();
                UpdateRulerMarkers();
                UpdateHistoryButtons();
            }
            catch (Exception ex)
            {
                Util.WriteToLog(ex);
            }
        }

        #endregion

        #region History

        /// <summary>
        /// Updates text of Undo and Redo tooltips on Ribbon 
        /// so that it contains proper operation names.
        /// </summary>
        protected void UpdateHistoryButtons()
        {
            // Does nothing while no album or history is present, so the tooltips keep their last
            // text.
            if (Album != null && Album.History != null)
            {
                OperationEnum undoAction = Album.History.GetUndoAction();
                OperationEnum redoAction = Album.History.GetRedoAction();
                string undoActionText = OperationToString(undoAction);
                string redoActionText = OperationToString(redoAction);
                string undoDescription = string.Format(Properties.Resources.AlbumForm_ToolTipUndo, undoActionText);
                string redoDescription = string.Format(Properties.Resources.AlbumForm_ToolTipRedo, redoActionText);
                //update Undo and Redo description in tooltips
                if ((undoRibbonButton.TooltipDescription != undoDescription))
                {
                    // Each tooltip is assigned only when its text differs, so repeated ticks with
                    // an unchanged history leave the ribbon properties untouched.
                    undoRibbonButton.TooltipDescription = undoDescription;
                }
                if ((redoRibbonButton.TooltipDescription != redoDescription))
                {
                    redoRibbonButton.TooltipDescription = redoDescription;
                }
            }
        }

        #endregion

        #region Backup

        /// <summary>
        /// Sets a timer which auto backups albums.
        /// </summary>
        protected void SetBackupTimer()
        {
            // The timer is stopped first so that a new interval starts counting from zero. If
            // BackupIntervalMin is zero or negative, it stays stopped and no automatic backup
            // runs. Example: 5 minutes gives 5 * 60000 = 300000 ms.
            backupTimer.Stop();
            if (ProgramSettings.BackupIntervalMin > 0)
            {
                const int miliSecInMin = 60 * 1000;
                backupTimer.Interval = ProgramSettings.BackupIntervalMin * miliSecInMin;
                backupTimer.Start();
            }
        }

        #endregion

        #region Form Events

        /// <summary>
        /// Hides Symbol Form when any search command is executed
        /// (embedded form can be hidden).
        /// </summary>
        void findAndReplaceForm_VisibleChanged(object sender, EventArgs e)
        {
            // VisibleChanged fires both when the form is shown and when it is hidden, so the
            // symbol form is hidden in either case; the same holds for the page number handler
            // below.
            symbolForm.Hide();
        }

        /// <summary>
        /// Hides Symbol Form when any page number command is executed
        /// (embedded form can be hidden).
        /// </summary>
        void pageNumberForm_VisibleChanged(object sender, EventArgs e)
        {
            symbolForm.Hide();
        }

        #endregion
        #region Load/save resources

        /// <summary>
        /// The resource key is the command's enum name followed by "_LabelTitle". A missing or
        /// empty resource becomes null, so the control gets null rather than an empty string.
        /// </summary>
        protected string GetRibbonLabelTitle(RibbonMarkupCommands cmd)
        {
            string tooltipTitle = Ribbon.ResourceManager.GetString(string.Format("{0}_LabelTitle", cmd.ToString()));
            return (string.IsNullOrEmpty(tooltipTitle) ? null : tooltipTitle);
        }

        protected string GetRibbonLabelDescription(RibbonMarkupCommands cmd)
        {
            string subtitle = Ribbon.ResourceManager.GetString(string.Format("{0}_LabelDescription", cmd.ToString()));
            return (string.IsNullOrEmpty(subtitle) ? null : subtitle);
        }

        protected string GetRibbonTooltipTitle(RibbonMarkupCommands cmd)
        {
            string tooltipTitle = Ribbon.ResourceManager.GetString(string.Format("{0}_TooltipTitle", cmd.ToString()));
            // Unlike the other lookups, a found tooltip title gets a trailing space appended.
            return (string.IsNullOrEmpty(tooltipTitle) ? null : tooltipTitle + " ");
        }

        protected string GetRibbonTooltipDescription(RibbonMarkupCommands cmd)
        {
            string tooltipDescription = Ribbon.ResourceManager.GetString(string.Format("{0}_TooltipDescription", cmd.ToString()));
            return (string.IsNullOrEmpty(tooltipDescription) ? null : tooltipDescription);
        }

        #region ribbon controls initialization

        /// <summary>
        /// The command enum value is cast to uint and used as the ribbon command ID. A null method
        /// is allowed here, and the button is then created with no execute handler.
        /// </summary>
        protected RibbonButton InitRibbonButton(RibbonMarkupCommands cmd, RibbonButtonDelegate method)
        {
            RibbonButton btn = new RibbonButton(ribbon, (uint)cmd);
            if (method != null)
            {
                btn.ExecuteEvent += new EventHandler<ExecuteEventArgs>(method);
            }
            btn.Label = GetRibbonLabelTitle(cmd);
            btn.LabelDescription = GetRibbonLabelDescription(cmd);
            btn.TooltipTitle = GetRibbonTooltipTitle(cmd);
            btn.TooltipDescription = GetRibbonTooltipDescription(cmd);
            return btn;
        }

        /// <summary>
        /// Unlike InitRibbonButton, this helper subscribes method without a null check, as do the
        /// check box, recent items, color picker and gallery helpers.
        /// </summary>
        protected RibbonToggleButton InitRibbonToggleButton(RibbonMarkupCommands cmd, RibbonButtonDelegate method)
        {
            RibbonToggleButton btn = new RibbonToggleButton(ribbon, (uint)cmd);
            btn.ExecuteEvent += new EventHandler<ExecuteEventArgs>(method);
            btn.Label = GetRibbonLabelTitle(cmd);
            btn.LabelDescription = GetRibbonLabelDescription(cmd);
            btn.TooltipTitle = GetRibbonTooltipTitle(cmd);
            btn.TooltipDescription = GetRibbonTooltipDescription(cmd);
            return btn;
        }

        protected RibbonCheckBox InitRibbonCheckBox(RibbonMarkupCommands cmd, RibbonButtonDelegate method)
        {
            RibbonCheckBox cb = new RibbonCheckBox(ribbon, (uint)cmd);
            cb.ExecuteEvent += new EventHandler<ExecuteEventArgs>(method);
            cb.Label = GetRibbonLabelTitle(cmd);
            cb.LabelDescription = GetRibbonLabelDescription(cmd);
            cb.TooltipTitle = GetRibbonTooltipTitle(cmd);
            cb.TooltipDescription = GetRibbonTooltipDescription(cmd);
            return cb;
        }

        /// <summary>
        /// Only the execute handler is attached here, so recent items get no label or tooltip texts
        /// from resources.
        /// </summary>
        protected RibbonRecentItems InitRibbonRecentItems(RibbonMarkupCommands cmd, RibbonButtonDelegate method)
        {
            var recentItems = new RibbonRecentItems(ribbon, (uint)cmd);
            recentItems.ExecuteEvent += new EventHandler<ExecuteEventArgs>(method);
            return recentItems;
        }

        protected RibbonSpinner InitMeasurementRibbonSpinner(RibbonMarkupCommands cmd, RibbonButtonDelegate method)
        {
            RibbonSpinner spinner = new RibbonSpinner(ribbon, (uint)cmd);
            // MinValue depends on the unit but is set only here, at creation.
            // SetMeasurementSettingsForRibbonSpinner does not touch it.
            spinner.MinValue = ProgramSettings.MeasurementUnit == MeasurementUnitEnum.CM ? 0.1M : 0.01M;
            SetMeasurementSettingsForRibbonSpinner(spinner);
            // Each call adds the spinner to measurementSpinners, so calling this twice for the
            // same command adds two entries.
            measurementSpinners.Add(spinner);
            if (method != null)
            {
                spinner.ExecuteEvent += new EventHandler<ExecuteEventArgs>(method);
            }
            spinner.Label = GetRibbonLabelTitle(cmd);
            spinner.TooltipTitle = GetRibbonTooltipTitle(cmd);
            spinner.TooltipDescription = GetRibbonTooltipDescription(cmd);
            return spinner;
        }

        protected void SetMeasurementSettingsForRibbonSpinner(RibbonSpinner spinner)
        {
            // With CM the spinner shows 1 decimal, goes up to 1000 in steps of 0.1 and has the
            // suffix " mm". Any other unit gives 2 decimals, a maximum of 40, steps of 0.01 and a
            // double-quote suffix. RepresentativeString is "100 mm" for both units.
            spinner.DecimalPlaces = (uint)(ProgramSettings.MeasurementUnit == MeasurementUnitEnum.CM ? 1 : 2);
            spinner.MaxValue = ProgramSettings.MeasurementUnit == MeasurementUnitEnum.CM ? 1000M : 40M;
            spinner.Increment = ProgramSettings.MeasurementUnit == MeasurementUnitEnum.CM ? 0.1M : 0.01M;
            spinner.RepresentativeString = "100 mm";
            spinner.FormatString = ProgramSettings.MeasurementUnit == MeasurementUnitEnum.CM ? " mm" : " \"";
        }

        protected RibbonDropDownColorPicker InitRibbonDropDownColorPicker(RibbonMarkupCommands cmd, RibbonButtonDelegate method)
        {
            RibbonDropDownColorPicker colorPicker = new RibbonDropDownColorPicker(ribbon, (uint)cmd);
            colorPicker.ExecuteEvent += new EventHandler<ExecuteEventArgs>(method);
            colorPicker.Label = GetRibbonLabelTitle(cmd);
            colorPicker.TooltipTitle = GetRibbonTooltipTitle(cmd);
            colorPicker.TooltipDescription = GetRibbonTooltipDescription(cmd);
            return colorPicker;
        }

        protected RibbonTab InitRibbonTab(RibbonMarkupCommands cmd)
        {
            RibbonTab tab = new RibbonTab(ribbon, (uint)cmd);
            tab.Label = GetRibbonLabelTitle(cmd);
            tab.TooltipTitle = GetRibbonTooltipTitle(cmd);
            tab.TooltipDescription = GetRibbonTooltipDescription(cmd);
            return tab;
        }

        protected RibbonGroup InitRibbonGroup(RibbonMarkupCommands cmd)
        {
            RibbonGroup group = new RibbonGroup(ribbon, (uint)cmd);
            group.Label = GetRibbonLabelTitle(cmd);
            group.TooltipTitle = GetRibbonTooltipTitle(cmd);
            group.TooltipDescription = GetRibbonTooltipDescription(cmd);
            return group;
        }

        protected RibbonDropDownButton InitRibbonDropDownButton(RibbonMarkupCommands cmd)
        {
            RibbonDropDownButton ddb = new RibbonDropDownButton(ribbon, (uint)cmd);
            ddb.Label = GetRibbonLabelTitle(cmd);
            ddb.LabelDescription = GetRibbonLabelDescription(cmd);
            ddb.TooltipTitle = GetRibbonTooltipTitle(cmd);
            ddb.TooltipDescription = GetRibbonTooltipDescription(cmd);
            return ddb;
        }

        /// <summary>
        /// Both handlers are subscribed without null checks. ItemsSourceReady is wired before
        /// ExecuteEvent, and the gallery gets no label description.
        /// </summary>
        protected RibbonDropDownGallery InitRibbonDropDowGallery(RibbonMarkupCommands cmd, EventHandler methodSourceReady, RibbonButtonDelegate methodExecuteEvent)
        {
            RibbonDropDownGallery dg = new RibbonDropDownGallery(ribbon, (uint)cmd);
            dg.ItemsSourceReady += new EventHandler<EventArgs>(methodSourceReady);
            dg.ExecuteEvent += new EventHandler<ExecuteEventArgs>(methodExecuteEvent);
            dg.Label = GetRibbonLabelTitle(cmd);
            dg.TooltipTitle = GetRibbonTooltipTitle(cmd);
            dg.TooltipDescription = GetRibbonTooltipDescription(cmd);
            return dg;
        }

        protected RibbonMenuGroup InitRibbonMenuGroup(RibbonMarkupCommands cmd)
        {
            RibbonMenuGroup menu = new RibbonMenuGroup(ribbon, (uint)cmd);
            menu.Label = GetRibbonLabelTitle(cmd);
            menu.TooltipTitle = GetRibbonTooltipTitle(cmd);
            menu.TooltipDescription = GetRibbonTooltipDescription(cmd);
            return menu;
        }

        #endregion

        #region qat resources

        /// <summary>
        /// Loads Quick Access Toolbar from a text file if it exists.
        /// If the file cannot be opened or read, default QAT will be loaded.
        /// </summary>
        protected void LoadQuickAccessToolbar()
        {
            try
            {
                // A missing or unreadable file throws, and the exception is caught below, leaving
                // the toolbar's current items unchanged. The split drops empty entries, so
                // "12;;7;" yields "12" and "7". An empty file or one with only separators also
                // leaves the toolbar as it is.
                string[] ids = File.ReadAllText(qatFullPath).Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (ids.Length > 0)
                {
                    // The toolbar is cleared before any entry is parsed. A file whose entries all
                    // fail to parse therefore leaves the toolbar empty.
                    this.ribbonQuickAccessToolbar.ItemsSource.Clear();
                    foreach (string s in ids)
                    {
                        uint id;
                        // Entries that are not unsigned integers are skipped, so "12;abc;7"
                        // restores the commands 12 and 7.
                        if (uint.TryParse(s, out id))
                        {
                            this.ribbonQuickAccessToolbar.ItemsSource.Add(new GalleryCommandPropertySet { CommandID = id });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Util.WriteToLog(ex);
            }
        }

        /// <summary>
        /// Saves Quick Access Toolbar to a text file.
        /// </summary>
        protected void SaveQuickAccessToolbar()
        {
            try
            {
                uint count = 0;
                List<uint> ids = new List<uint>();
                // Walks the toolbar items by index. For each non-null item, the CommandID property
                // is read through IUISimplePropertySet and its PropVariant value is cast to uint.
                this.ribbonQuickAccessToolbar.ItemsSource.GetCount(out count);
                for (uint i = 0; i < count; i++)
                {
                    object o = null;
                    this.ribbonQuickAccessToolbar.ItemsSource.GetItem(i, out o);
                    if (o != null)
                    {
                        PropVariant id;
                        (o as IUISimplePropertySet).GetValue(ref RibbonProperties.CommandID, out id);
                        ids.Add((uint)id.Value);
                    }
                }
                // Produces the format LoadQuickAccessToolbar expects: for example, IDs 12 and 7
                // become "12;7", and WriteAllText replaces any earlier file. With no items the
                // file is written empty, and on the next load the toolbar keeps its current items.
                string idsText = String.Join(";", ids);
                File.WriteAllText(qatFullPath, idsText);
            }
            catch (Exception ex)
            {
                Util.WriteToLog(ex);
            }
        }

        #endregion

        #endregion
    }
}
