using System.Windows.Forms;

namespace SAS
{
    /// <summary>
    /// Asks for the real page width of an old album whose resolution cannot be told from the file.
    /// The width is shown and entered in the unit set, and kept in millimetres.
    /// </summary>
    public partial class DPIWarningForm : Form
    {
        public DPIWarningForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The page width in millimetres: the width read from the file when the form opens, the
        /// width entered when it is closed with OK.
        /// </summary>
        public float PageWidth
        {
            get
            {
                Util.TakeTypedValue(nuPageWidth); // Mono workaround, see there
                return nuPageWidth.Measure;
            }
            set { nuPageWidth.Measure = value; }
        }

        public MeasurementUnitEnum MeasurementUnit
        {
            get { return nuPageWidth.MeasurementUnit; }
            set
            {
                nuPageWidth.MeasurementUnit = value;
                lblUnit.Text = value == MeasurementUnitEnum.CM ? "mm" : "inch";
            }
        }

        /// <summary>
        /// A width of 0 would make the resolution infinite, so OK needs a positive width.
        /// </summary>
        private void nuPageWidth_ValueChanged(object sender, System.EventArgs e)
        {
            btnOk.Enabled = nuPageWidth.Value > 0;
        }
    }
}
