/*
 * Keeps two sorted lists of snap-line positions in millimetres, one shown in each list box. Each
 * list box mirrors its list item for item, so a list box index is also an index into the list.
 * Every edit changes the list first and then rebuilds the list box through FillList. Selecting an
 * item copies its position into the matching numeric box, and the add and change buttons read that
 * box back. Switching the unit only rebuilds the display text, so the stored millimetre values are
 * never converted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace SAS
{
    /// <summary>
    /// Edits the positions of the horizontal and the vertical snap lines. The positions are shown
    /// in the unit set and kept in millimetres; a position that is not changed keeps its exact
    /// value.
    /// </summary>
    public partial class SnapLinePropertiesForm : Form
    {
        /// <summary>
        /// Only CM gives millimetre text in PositionToString; every other unit shows inches.
        /// </summary>
        protected MeasurementUnitEnum measurementUnit = MeasurementUnitEnum.CM;
        /// <summary>
        /// Kept in ascending order: the setters sort, and AddPosition inserts each value in its
        /// place.
        /// </summary>
        protected List<float> positionsHorzMM = new List<float>();
        protected List<float> positionsVertMM = new List<float>();

        public MeasurementUnitEnum MeasurementUnit
        {
            get { return measurementUnit; }
            set
            {
                measurementUnit = value;
                nuHorz.MeasurementUnit = value;
                nuVert.MeasurementUnit = value;
                // Passing the current index keeps the selection across the rebuild, which would
                // otherwise clear it.
                FillList(lbHorz, positionsHorzMM, lbHorz.SelectedIndex);
                FillList(lbVert, positionsVertMM, lbVert.SelectedIndex);
            }
        }

        public List<float> PositionsHorzMM
        {
            // A copy, so a caller cannot change the form's list without going through the setter.
            get { return new List<float>(positionsHorzMM); }
            set
            {
                positionsHorzMM = value.OrderBy(p => p).ToList();
                FillList(lbHorz, positionsHorzMM, -1);
            }
        }

        public List<float> PositionsVertMM
        {
            get { return new List<float>(positionsVertMM); }
            set
            {
                positionsVertMM = value.OrderBy(p => p).ToList();
                FillList(lbVert, positionsVertMM, -1);
            }
        }

        /// <summary>
        /// The position of the horizontal line to select when the form opens; -1 selects none.
        /// </summary>
        public float InitPositionHorzMM
        {
            // Must be set after PositionsHorzMM, since it searches the list that is current at
            // that moment.
            set { SelectPosition(lbHorz, positionsHorzMM, value); }
        }

        /// <summary>
        /// The position of the vertical line to select when the form opens; -1 selects none.
        /// </summary>
        public float InitPositionVertMM
        {
            set { SelectPosition(lbVert, positionsVertMM, value); }
        }

        public SnapLinePropertiesForm()
        {
            InitializeComponent();
            toolTip.SetToolTip(btnAddHorz, Properties.Resources.SnapLinePropertiesForm_AddHorizontalToolTip);
            toolTip.SetToolTip(btnRemoveHorz, Properties.Resources.SnapLinePropertiesForm_RemoveHorizontalToolTip);
            toolTip.SetToolTip(btnClearHorz, Properties.Resources.SnapLinePropertiesForm_ClearHorizontalToolTip);
            toolTip.SetToolTip(btnAddVert, Properties.Resources.SnapLinePropertiesForm_AddVerticalToolTip);
            toolTip.SetToolTip(btnRemoveVert, Properties.Resources.SnapLinePropertiesForm_RemoveVerticalToolTip);
            toolTip.SetToolTip(btnClearVert, Properties.Resources.SnapLinePropertiesForm_ClearVerticalToolTip);
        }

        #region List handling

        protected string PositionToString(float positionMM)
        {
            // The text is rounded for display only, so 12.34 shows as "12.3 mm" while the list
            // keeps 12.34.
            return measurementUnit == MeasurementUnitEnum.CM ?
                string.Format("{0:0.0} mm", positionMM) :
                string.Format("{0:0.00} in", Util.MMToInch(positionMM));
        }

        protected void FillList(ListBox listBox, List<float> positionsMM, int selectedIndex)
        {
            listBox.BeginUpdate();
            listBox.Items.Clear();
            positionsMM.ForEach(p => listBox.Items.Add(PositionToString(p)));
            // Math.Min caps an index past the end at the last item. A request of -1 stays -1, and
            // on an empty list the cap is -1, so nothing is selected.
            listBox.SelectedIndex = Math.Min(selectedIndex, listBox.Items.Count - 1);
            listBox.EndUpdate();
        }

        protected void SelectPosition(ListBox listBox, List<float> positionsMM, float positionMM)
        {
            if (positionMM < 0 || positionsMM.Count == 0)
            {
                listBox.SelectedIndex = -1;
                return;
            }
            // The nearest line, since the clicked one may carry a rounded position.
            float nearest = positionsMM.OrderBy(p => Math.Abs(p - positionMM)).First();
            // IndexOf finds the first equal value, so with duplicates the first copy is selected.
            // With lines at 10, 20 and 30, a request of 15 ties between 10 and 20; OrderBy keeps
            // list order, so 10 wins.
            listBox.SelectedIndex = positionsMM.IndexOf(nearest);
            ActiveControl = listBox;
        }

        /// <summary>
        /// Puts the position in its place in the sorted list and selects it.
        /// </summary>
        protected void AddPosition(ListBox listBox, List<float> positionsMM, float positionMM)
        {
            // Counting the positions not greater than the new one places it after any equal ones:
            // inserting 20 into 10, 20, 30 gives index 2.
            int index = positionsMM.Count(p => p <= positionMM);
            positionsMM.Insert(index, positionMM);
            FillList(listBox, positionsMM, index);
        }

        protected void ChangePosition(ListBox listBox, List<float> positionsMM, float positionMM)
        {
            if (listBox.SelectedIndex >= 0)
            {
                // Removing first and then inserting puts the changed value back in sorted order.
                // Without a selection the button does nothing.
                positionsMM.RemoveAt(listBox.SelectedIndex);
                AddPosition(listBox, positionsMM, positionMM);
            }
        }

        protected void RemovePosition(ListBox listBox, List<float> positionsMM)
        {
            int index = listBox.SelectedIndex;
            if (index >= 0)
            {
                positionsMM.RemoveAt(index);
                // The selection moves to the item that slid into the removed slot, or to the new
                // last item when the last was removed. An emptied list gives -1.
                FillList(listBox, positionsMM, Math.Min(index, positionsMM.Count - 1));
            }
        }

        #endregion

        #region Control events

        private void lbHorz_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Skips -1, which FillList and Clear set, since indexing the list with it would throw.
            if (lbHorz.SelectedIndex >= 0)
                nuHorz.Measure = positionsHorzMM[lbHorz.SelectedIndex];
        }

        private void lbVert_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lbVert.SelectedIndex >= 0)
                nuVert.Measure = positionsVertMM[lbVert.SelectedIndex];
        }

        private void btnAddHorz_Click(object sender, EventArgs e)
        {
            Util.TakeTypedValue(nuHorz); // Mono workaround, see there
            // Duplicates are allowed: the new line goes after any equal one and becomes selected.
            AddPosition(lbHorz, positionsHorzMM, nuHorz.Measure);
        }

        private void btnChangeHorz_Click(object sender, EventArgs e)
        {
            Util.TakeTypedValue(nuHorz); // Mono workaround, see there
            ChangePosition(lbHorz, positionsHorzMM, nuHorz.Measure);
        }

        private void btnRemoveHorz_Click(object sender, EventArgs e)
        {
            RemovePosition(lbHorz, positionsHorzMM);
        }

        private void btnClearHorz_Click(object sender, EventArgs e)
        {
            positionsHorzMM.Clear();
            // With -1 nothing is selected, so nuHorz keeps its last value.
            FillList(lbHorz, positionsHorzMM, -1);
        }

        private void btnAddVert_Click(object sender, EventArgs e)
        {
            Util.TakeTypedValue(nuVert); // Mono workaround, see there
            AddPosition(lbVert, positionsVertMM, nuVert.Measure);
        }

        private void btnChangeVert_Click(object sender, EventArgs e)
        {
            Util.TakeTypedValue(nuVert); // Mono workaround, see there
            ChangePosition(lbVert, positionsVertMM, nuVert.Measure);
        }

        private void btnRemoveVert_Click(object sender, EventArgs e)
        {
            RemovePosition(lbVert, positionsVertMM);
        }

        private void btnClearVert_Click(object sender, EventArgs e)
        {
            positionsVertMM.Clear();
            FillList(lbVert, positionsVertMM, -1);
        }

        #endregion
    }
}
