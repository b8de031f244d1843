/*
 * Lets the user build groups of frame rows and lays them out on a page when OK is pressed. Editing
 * works on groupConfigList. Each change redraws through FillGroups, which calls FillFrames, which
 * calls UpdateButtons, so the list boxes and button states always follow the data. The measurement
 * unit is shared state: it sets the unit of the measure fields and the format of the row texts,
 * and EnteredDistance uses it. On OK, empty groups stop the close. Otherwise the distances are
 * written into the settings object, every group is created and arranged on Page, and each failure
 * is reported by its group name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SAS.Properties;

namespace SAS
{
    /// <summary>
    /// The layout wizard: the user builds one or more groups, each a list of rows of frames, and
    /// picks how they are laid out. On OK each group is created on the page and placed in its
    /// free space; a group that does not fit is reported and taken off the page again.
    /// </summary>
    public partial class LayoutWizardForm : Form
    {
        #region Declaration

        /// <summary>
        /// Chosen in btnOk_Click: ErrorHorizontal gives this text, and any other unsuccessful code
        /// gives the next one; {0} is the group name.
        /// </summary>
        protected const string MSG_GROUP_TOO_WIDE = "{0} does not fit on this page: its frames are too wide for the free space.";
        protected const string MSG_GROUP_TOO_HIGH = "{0} does not fit on this page: its frames are too high for the free space.";
        /// <summary>
        /// Numbered from 1, so the group at index 0 is "Group 1".
        /// </summary>
        protected const string GROUP_NAME = "Group {0}";

        // The stamp types in the order of the stamp type list.
        protected static readonly StampTypeEnum[] stampTypes = (StampTypeEnum[])Enum.GetValues(typeof(StampTypeEnum));

        /// <summary>
        /// Each GroupConfig is used as a list of StampConfig rows. Its order must match the items
        /// of lbGroups, because SelectedGroup indexes this list by the list box's selected index.
        /// </summary>
        protected List<GroupConfig> groupConfigList = new List<GroupConfig>();

        /// <summary>
        /// Replaced, not copied, by the setter, so ApplyLayoutWizardSettings writes into the
        /// caller's object.
        /// </summary>
        protected LayoutWizardSettings layoutWizardSettings = new LayoutWizardSettings();

        /// <summary>
        /// While this is CM the fields and labels show millimetres, and stored frame sizes are
        /// shown unconverted.
        /// </summary>
        protected MeasurementUnitEnum measurementUnit = MeasurementUnitEnum.CM;

        #endregion

        #region Properties

        /// <summary>
        /// The page the groups are laid out on.
        /// </summary>
        public Page Page { get; set; }

        /// <summary>
        /// The groups built, each a list of rows from top to bottom.
        /// </summary>
        public List<GroupConfig> GroupConfigList
        {
            get { return groupConfigList; }
        }

        public MeasurementUnitEnum MeasurementUnit
        {
            get { return measurementUnit; }
            set
            {
                measurementUnit = value;
                // Each measure control takes the new unit, so the fields show the same stored
                // values in it.
                foreach (MeasurementNumericUpDown nu in MeasurementControls())
                {
                    nu.MeasurementUnit = value;
                }
                string unit = value == MeasurementUnitEnum.CM ? "mm" : "inch";
                lblUnit.Text = unit;
                lblDistanceUnit.Text = unit;
                // The row texts are formatted in the unit, so they are redrawn; the group list
                // shows only counts and stays as it is.
                FillFrames();
            }
        }

        /// <summary>
        /// The distances shown; the object given (the album's) takes the distances entered when the
        /// form is closed with OK.
        /// </summary>
        public LayoutWizardSettings LayoutWizardSettings
        {
            get { return layoutWizardSettings; }
            set
            {
                layoutWizardSettings = value;
                // The fields show these values in the current unit; EnteredDistance later compares
                // against them.
                nuBorderHorz.Measure = value.DistanceBetweenBorderAndStampHorizontal;
                nuBorderVert.Measure = value.DistanceBetweenBorderAndStampVertical;
                nuGroupsHorz.Measure = value.DistanceBetweenGroupsHorizontal;
                nuGroupsVert.Measure = value.DistanceBetweenGroupsVertical;
                nuStampsHorz.Measure = value.DistanceBetweenStampsHorizontal;
                nuStampsVert.Measure = value.DistanceBetweenStampsVertical;
            }
        }

        /// <summary>
        /// The layout options as they are chosen.
        /// </summary>
        public LayoutConfig LayoutConfig
        {
            get
            {
                LayoutConfig layoutConfig = new LayoutConfig();
                // If MinimizeRows is checked it wins, then SplitRows; with neither checked the
                // method is PreserveRows.
                layoutConfig.LayoutMethod = rbMinimizeRows.Checked ? LayoutMethodEnum.MinimizeRows :
                    (rbSplitRows.Checked ? LayoutMethodEnum.SplitRowsIfNecessary : LayoutMethodEnum.PreserveRows);
                // The selected index i becomes the enum value numbered i, so the items must be in
                // enum order, as FillEnumComboBox adds them.
                layoutConfig.HorzAlignmentRow = (LayoutConfig.HorzAlignmentRowEnum)cbHorzAlignmentRow.SelectedIndex;
                layoutConfig.VertAlignmentRow = (LayoutConfig.VertAlignmentRowEnum)cbVertAlignmentRow.SelectedIndex;
                layoutConfig.HorzAlignmentGroup = (LayoutConfig.HorzAlignmentGroupEnum)cbHorzAlignmentGroup.SelectedIndex;
                layoutConfig.VertAlignmentGroup = (LayoutConfig.VertAlignmentGroupEnum)cbVertAlignmentGroup.SelectedIndex;
                layoutConfig.LayoutBelowTitleOnly = cbxBelowTitleOnly.Checked;
                return layoutConfig;
            }
            set
            {
                rbPreserveRows.Checked = value.LayoutMethod == LayoutMethodEnum.PreserveRows;
                rbSplitRows.Checked = value.LayoutMethod == LayoutMethodEnum.SplitRowsIfNecessary;
                rbMinimizeRows.Checked = value.LayoutMethod == LayoutMethodEnum.MinimizeRows;
                // The reverse of the getter: each enum value selects the item at its number.
                cbHorzAlignmentRow.SelectedIndex = (int)value.HorzAlignmentRow;
                cbVertAlignmentRow.SelectedIndex = (int)value.VertAlignmentRow;
                cbHorzAlignmentGroup.SelectedIndex = (int)value.HorzAlignmentGroup;
                cbVertAlignmentGroup.SelectedIndex = (int)value.VertAlignmentGroup;
                cbxBelowTitleOnly.Checked = value.LayoutBelowTitleOnly;
            }
        }

        #endregion

        public LayoutWizardForm()
        {
            InitializeComponent();
            Text = Resources.opLayoutWizard;
            btnOptions.Text = Resources.LayoutWizardForm_OptionsRight;
            toolTip1.SetToolTip(btnAddGroup, Resources.LayoutWizardForm_AddGroupToolTip);
            toolTip1.SetToolTip(btnRemoveGroup, Resources.LayoutWizardForm_RemoveGroupToolTip);
            toolTip1.SetToolTip(btnClearGroups, Resources.LayoutWizardForm_ClearGroupToolTip);
            toolTip1.SetToolTip(btnMoveGroupUp, Resources.LayoutWizardForm_MoveGroupUpToolTip);
            toolTip1.SetToolTip(btnMoveGroupDown, Resources.LayoutWizardForm_MoveGroupDownToolTip);
            toolTip1.SetToolTip(btnAddFrame, Resources.LayoutWizardForm_AddFrameToolTip);
            toolTip1.SetToolTip(btnReplaceFrame, Resources.LayoutWizardForm_ReplaceFrameToolTip);
            toolTip1.SetToolTip(btnRemoveFrame, Resources.LayoutWizardForm_RemoveFrameToolTip);
            toolTip1.SetToolTip(btnClearFrames, Resources.LayoutWizardForm_ClearFrameToolTip);
            toolTip1.SetToolTip(btnMoveFramesUp, Resources.LayoutWizardForm_MoveFramesUpToolTip);
            toolTip1.SetToolTip(btnMoveFramesDown, Resources.LayoutWizardForm_MoveFramesDownToolTip);
            // The items are added in the order of stampTypes, so a combo index is also an index
            // into that array.
            cbStampType.Items.AddRange(stampTypes.Select(t => (object)StampTypeToString(t)).ToArray());
            cbStampType.SelectedIndex = Array.IndexOf(stampTypes, StampTypeEnum.Rect);
            FillEnumComboBox(cbHorzAlignmentRow, typeof(LayoutConfig.HorzAlignmentRowEnum));
            FillEnumComboBox(cbVertAlignmentRow, typeof(LayoutConfig.VertAlignmentRowEnum));
            FillEnumComboBox(cbHorzAlignmentGroup, typeof(LayoutConfig.HorzAlignmentGroupEnum));
            FillEnumComboBox(cbVertAlignmentGroup, typeof(LayoutConfig.VertAlignmentGroupEnum));
            // Runs after the combo boxes are filled, since setting SelectedIndex needs the items
            // to exist.
            LayoutConfig = new LayoutConfig();
            // Passes the default settings through the setter so the distance fields show them.
            LayoutWizardSettings = layoutWizardSettings;
            // The wizard starts with one empty group to add frames to.
            AddGroup();
        }

        #region Layout

        /// <summary>
        /// Creates each group on the page and places it in the page's free space, all in one
        /// history entry. A group that does not fit is taken off the page again. Returns the
        /// result of each group, in the order of the groups.
        /// </summary>
        public List<ArrangeResult> LayoutGroups()
        {
            List<ArrangeResult> resultList = new List<ArrangeResult>();
            LayoutConfig layoutConfig = LayoutConfig;
            // Passed by ref to every ArrangeGroup call, so a change one call makes to it is seen
            // by the next.
            bool appendToHistory = false;
            foreach (GroupConfig groupConfig in groupConfigList)
            {
                List<Stamp> group = Page.CreateGroupFromGroupConfig(groupConfig);
                ArrangeResult result = Page.ArrangeGroup(layoutConfig, group, OperationEnum.opLayoutWizard, ref appendToHistory);
                if (result.ResultCode != ArrangeResultCodeEnum.Success)
                {
                    // A group that did not fit is removed, so only successful groups stay on the
                    // page.
                    Page.DeleteRectObjList(group.Cast<RectObj>().ToList());
                }
                // Failed results are added too, so result i belongs to group i, which btnOk_Click
                // relies on for names.
                resultList.Add(result);
            }
            return resultList;
        }

        /// <summary>
        /// Writes the distances entered into the settings object given.
        /// </summary>
        protected void ApplyLayoutWizardSettings()
        {
            // Each distance keeps its stored value unless the user changed the field; see
            // EnteredDistance.
            layoutWizardSettings.DistanceBetweenBorderAndStampHorizontal = EnteredDistance(nuBorderHorz, layoutWizardSettings.DistanceBetweenBorderAndStampHorizontal);
            layoutWizardSettings.DistanceBetweenBorderAndStampVertical = EnteredDistance(nuBorderVert, layoutWizardSettings.DistanceBetweenBorderAndStampVertical);
            layoutWizardSettings.DistanceBetweenGroupsHorizontal = EnteredDistance(nuGroupsHorz, layoutWizardSettings.DistanceBetweenGroupsHorizontal);
            layoutWizardSettings.DistanceBetweenGroupsVertical = EnteredDistance(nuGroupsVert, layoutWizardSettings.DistanceBetweenGroupsVertical);
            layoutWizardSettings.DistanceBetweenStampsHorizontal = EnteredDistance(nuStampsHorz, layoutWizardSettings.DistanceBetweenStampsHorizontal);
            layoutWizardSettings.DistanceBetweenStampsVertical = EnteredDistance(nuStampsVert, layoutWizardSettings.DistanceBetweenStampsVertical);
        }

        /// <summary>
        /// The distance entered, or the old one while the field still shows it (rounded to the
        /// field's unit), so that showing 5 mm as 0.20 inch does not make it 5.08 mm.
        /// </summary>
        protected float EnteredDistance(MeasurementNumericUpDown nu, float oldDistance)
        {
            Util.TakeTypedValue(nu); // Mono workaround, see there
            // Example with two decimal places in inch: an old value of 5 mm is about 0.19685 inch,
            // which rounds to 0.20. If the field still shows 0.20, 5 is returned instead of the
            // 5.08 mm the field would give. In CM mode the old value is rounded in millimetres the
            // same way.
            decimal shown = Math.Round((decimal)(measurementUnit == MeasurementUnitEnum.CM ? oldDistance : Util.MMToInch(oldDistance)), nu.DecimalPlaces);
            return nu.Value == shown ? oldDistance : nu.Measure;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The check runs before anything is written or laid out. The first empty group is
            // selected, the message is shown and the form stays open.
            GroupConfig emptyGroup = groupConfigList.FirstOrDefault(g => g.Count == 0);
            if (emptyGroup != null)
            {
                lbGroups.SelectedIndex = groupConfigList.IndexOf(emptyGroup);
                MessageBox.Show(Resources.LayoutWizardForm_MsgGroupEmpty, Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            // The settings are written before the layout, and they are kept even if some groups
            // fail.
            ApplyLayoutWizardSettings();
            List<ArrangeResult> resultList = LayoutGroups();
            // Each failed group gets its own message, named by its position in the list.
            for (int i = 0; i < resultList.Count; i++)
            {
                if (resultList[i].ResultCode != ArrangeResultCodeEnum.Success)
                {
                    string msg = resultList[i].ResultCode == ArrangeResultCodeEnum.ErrorHorizontal ? MSG_GROUP_TOO_WIDE : MSG_GROUP_TOO_HIGH;
                    MessageBox.Show(string.Format(msg, GroupName(i)), Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
            // Closes the dialog with OK, even when some groups were reported as not fitting.
            DialogResult = DialogResult.OK;
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            Util.ShowHelp(Constants.HELP_LAYOUT_WIZARD);
        }

        private void btnOptions_Click(object sender, EventArgs e)
        {
            pnlOptions.Visible = !pnlOptions.Visible;
            // Shown, the form reaches 12 pixels past the panel; hidden, it ends where the panel
            // starts, so the panel lies outside the client area.
            ClientSize = new System.Drawing.Size(pnlOptions.Visible ? pnlOptions.Right + 12 : pnlOptions.Left, ClientSize.Height);
            btnOptions.Text = pnlOptions.Visible ? Resources.LayoutWizardForm_OptionsLeft : Resources.LayoutWizardForm_OptionsRight;
        }

        #endregion

        #region Groups

        protected GroupConfig SelectedGroup
        {
            // Null when no group is selected, for example after the groups are cleared.
            get { return lbGroups.SelectedIndex >= 0 ? groupConfigList[lbGroups.SelectedIndex] : null; }
        }

        protected void AddGroup()
        {
            groupConfigList.Add(new GroupConfig());
            // The new group becomes the selected one.
            FillGroups(groupConfigList.Count - 1);
        }

        /// <summary>
        /// Shows the groups, selecting the one at the index (clamped to the list).
        /// </summary>
        protected void FillGroups(int selectedIndex)
        {
            lbGroups.BeginUpdate();
            lbGroups.Items.Clear();
            for (int i = 0; i < groupConfigList.Count; i++)
            {
                // The count is the sum of the rows' numbers, so rows of 3 and 2 stamps show "Group
                // 1 (5)".
                lbGroups.Items.Add(string.Format("{0} ({1})", GroupName(i), groupConfigList[i].Sum(s => s.Number)));
            }
            lbGroups.EndUpdate();
            // The index is clamped to the list. After removing the last of three groups,
            // FillGroups(2) selects min(2, 1) = 1. With no groups it stays -1 and nothing is
            // selected.
            lbGroups.SelectedIndex = Math.Min(selectedIndex, groupConfigList.Count - 1);
            // Also called directly, so the rows are redrawn even when the selection does not
            // change, such as when the list stays empty.
            FillFrames();
        }

        protected string GroupName(int index)
        {
            return string.Format(GROUP_NAME, index + 1);
        }

        private void btnAddGroup_Click(object sender, EventArgs e)
        {
            AddGroup();
        }

        private void btnRemoveGroup_Click(object sender, EventArgs e)
        {
            int index = lbGroups.SelectedIndex;
            // The remove button is enabled only with a selection, so the index is not -1 here.
            groupConfigList.RemoveAt(index);
            FillGroups(index);
        }

        private void btnClearGroups_Click(object sender, EventArgs e)
        {
            groupConfigList.Clear();
            // -1 leaves no group selected, so FillFrames clears the rows.
            FillGroups(-1);
        }

        private void btnMoveGroupUp_Click(object sender, EventArgs e)
        {
            MoveGroup(-1);
        }

        private void btnMoveGroupDown_Click(object sender, EventArgs e)
        {
            MoveGroup(1);
        }

        protected void MoveGroup(int delta)
        {
            int index = lbGroups.SelectedIndex;
            // The up and down buttons are disabled at the ends, so index + delta stays in range.
            // Example: the group at 1 moved down is removed and inserted at 2, after its old
            // neighbour.
            GroupConfig group = groupConfigList[index];
            groupConfigList.RemoveAt(index);
            groupConfigList.Insert(index + delta, group);
            FillGroups(index + delta);
        }

        private void lbGroups_SelectedIndexChanged(object sender, EventArgs e)
        {
            FillFrames();
        }

        #endregion

        #region Frames

        /// <summary>
        /// Shows the rows of the selected group.
        /// </summary>
        protected void FillFrames()
        {
            // Keeps the current row index; the overload clamps it to the new rows.
            FillFrames(lbFrames.SelectedIndex);
        }

        protected void FillFrames(int selectedIndex)
        {
            GroupConfig group = SelectedGroup;
            lbFrames.BeginUpdate();
            lbFrames.Items.Clear();
            if (group != null)
            {
                group.ForEach(s => lbFrames.Items.Add(StampConfigToString(s)));
            }
            lbFrames.EndUpdate();
            // Clamped as in FillGroups: a removed last row moves the selection to the new last
            // row, and no rows give -1.
            lbFrames.SelectedIndex = Math.Min(selectedIndex, lbFrames.Items.Count - 1);
            UpdateButtons();
        }

        /// <summary>
        /// E.g. "3 x Rectangle  30.0 x 25.0 mm".
        /// </summary>
        protected string StampConfigToString(StampConfig stampConfig)
        {
            bool mm = measurementUnit == MeasurementUnitEnum.CM;
            // Sizes are kept in mm. Millimetres show one decimal and inches two, so 30 mm shows as
            // "30.0" or "1.18".
            string format = mm ? "{0} x {1}  {2:0.0} x {3:0.0} mm" : "{0} x {1}  {2:0.00} x {3:0.00} inch";
            return string.Format(format, stampConfig.Number, StampTypeToString(stampConfig.StampType),
                mm ? stampConfig.FrameWidth : Util.MMToInch(stampConfig.FrameWidth),
                mm ? stampConfig.FrameHeight : Util.MMToInch(stampConfig.FrameHeight));
        }

        protected static string StampTypeToString(StampTypeEnum stampType)
        {
            // The resource key is "DrawActionEnum_" plus the type name, except that Rect uses
            // "Rectangle".
            return Resources.ResourceManager.GetString("DrawActionEnum_" + (stampType == StampTypeEnum.Rect ? "Rectangle" : stampType.ToString()));
        }

        /// <summary>
        /// The row as entered: number, stamp type and frame size (kept in mm).
        /// </summary>
        protected StampConfig EnteredStampConfig()
        {
            // Mono workaround: the typed texts are read (see Util.TakeTypedValue).
            Util.TakeTypedValue(nuNumber);
            Util.TakeTypedValue(nuWidth);
            Util.TakeTypedValue(nuHeight);
            StampConfig stampConfig = new StampConfig();
            // The fractional part of the decimal is dropped by the cast.
            stampConfig.Number = (int)nuNumber.Value;
            stampConfig.StampType = stampTypes[cbStampType.SelectedIndex];
            stampConfig.FrameWidth = nuWidth.Measure;
            stampConfig.FrameHeight = nuHeight.Measure;
            return stampConfig;
        }

        private void btnAddFrame_Click(object sender, EventArgs e)
        {
            // Add is enabled only with a group selected. FillGroups updates the count, and
            // FillFrames then selects the new last row.
            SelectedGroup.Add(EnteredStampConfig());
            FillGroups(lbGroups.SelectedIndex);
            FillFrames(SelectedGroup.Count - 1);
        }

        private void btnReplaceFrame_Click(object sender, EventArgs e)
        {
            int index = lbFrames.SelectedIndex;
            // Replace is enabled only with a row selected; the row keeps its position and stays
            // selected.
            SelectedGroup[index] = EnteredStampConfig();
            FillGroups(lbGroups.SelectedIndex);
            FillFrames(index);
        }

        private void btnRemoveFrame_Click(object sender, EventArgs e)
        {
            int index = lbFrames.SelectedIndex;
            // The row at the same index, or the new last row, is selected afterwards.
            SelectedGroup.RemoveAt(index);
            FillGroups(lbGroups.SelectedIndex);
            FillFrames(index);
        }

        private void btnClearFrames_Click(object sender, EventArgs e)
        {
            SelectedGroup.Clear();
            // FillGroups updates the count, and through FillFrames it empties the row list.
            FillGroups(lbGroups.SelectedIndex);
        }

        private void btnMoveFramesUp_Click(object sender, EventArgs e)
        {
            MoveFrames(-1);
        }

        private void btnMoveFramesDown_Click(object sender, EventArgs e)
        {
            MoveFrames(1);
        }

        protected void MoveFrames(int delta)
        {
            int index = lbFrames.SelectedIndex;
            // Buttons keep index + delta in range, as in MoveGroup. FillGroups is not called
            // because the group's count does not change.
            StampConfig stampConfig = SelectedGroup[index];
            SelectedGroup.RemoveAt(index);
            SelectedGroup.Insert(index + delta, stampConfig);
            FillFrames(index + delta);
        }

        /// <summary>
        /// The selected row is shown in the fields, to be changed and replaced.
        /// </summary>
        private void lbFrames_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lbFrames.SelectedIndex >= 0)
            {
                StampConfig stampConfig = SelectedGroup[lbFrames.SelectedIndex];
                // The number is clamped into the field's range, since setting a NumericUpDown
                // value outside Minimum..Maximum throws.
                nuNumber.Value = Math.Max(nuNumber.Minimum, Math.Min(nuNumber.Maximum, stampConfig.Number));
                // The stamp type is found by its position in stampTypes, which matches the combo
                // items.
                cbStampType.SelectedIndex = Array.IndexOf(stampTypes, stampConfig.StampType);
                nuWidth.Measure = stampConfig.FrameWidth;
                nuHeight.Measure = stampConfig.FrameHeight;
            }
            // Also runs with no row selected, so the row buttons get disabled.
            UpdateButtons();
        }

        #endregion

        #region Helpers

        protected void UpdateButtons()
        {
            int group = lbGroups.SelectedIndex;
            int frame = lbFrames.SelectedIndex;
            // The handlers index the lists by selection without checks; these states keep every
            // enabled action in range, for example up only from index 1 and down only before the
            // last item.
            btnRemoveGroup.Enabled = group >= 0;
            btnClearGroups.Enabled = groupConfigList.Count > 0;
            btnMoveGroupUp.Enabled = group > 0;
            btnMoveGroupDown.Enabled = group >= 0 && group < groupConfigList.Count - 1;
            btnAddFrame.Enabled = group >= 0;
            btnReplaceFrame.Enabled = frame >= 0;
            btnRemoveFrame.Enabled = frame >= 0;
            btnClearFrames.Enabled = lbFrames.Items.Count > 0;
            btnMoveFramesUp.Enabled = frame > 0;
            btnMoveFramesDown.Enabled = frame >= 0 && frame < lbFrames.Items.Count - 1;
        }

        /// <summary>
        /// Fills the list with the enum's values in their order, named by the resources
        /// "&lt;enum type&gt;_&lt;value&gt;".
        /// </summary>
        protected static void FillEnumComboBox(ComboBox comboBox, Type enumType)
        {
            foreach (object value in Enum.GetValues(enumType))
            {
                // Type.Name of a nested enum is its own name, so keys look like
                // "HorzAlignmentRowEnum_" followed by the value name.
                comboBox.Items.Add(Resources.ResourceManager.GetString(enumType.Name + "_" + value.ToString()));
            }
        }

        protected IEnumerable<MeasurementNumericUpDown> MeasurementControls()
        {
            // The controls that hold lengths and follow the unit; nuNumber holds a count and is
            // left out.
            return new MeasurementNumericUpDown[] { nuWidth, nuHeight, nuBorderHorz, nuBorderVert, nuGroupsHorz, nuGroupsVert, nuStampsHorz, nuStampsVert };
        }

        #endregion
    }
}
