using System.Windows.Forms;

namespace SAS
{
    /// <summary>
    /// Tells the user that the program met a fatal error and asks what they were doing; OK sends
    /// the report with that description, Cancel does not.
    /// </summary>
    public partial class ExceptionForm : Form
    {
        public ExceptionForm()
        {
            InitializeComponent();
            Text = Constants.APPLICATION_NAME;
        }
    }
}
