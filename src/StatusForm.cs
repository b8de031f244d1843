using System;
using System.Windows.Forms;

namespace SAS
{
    /// <summary>
    /// A small window that shows the progress of a long job, with a button to cancel it. The job
    /// reads CancelPressed and stops itself.
    /// </summary>
    public partial class StatusForm : Form
    {
        public StatusForm()
        {
            InitializeComponent();
        }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public string Message
        {
            get { return lblMessage.Text; }
            set { lblMessage.Text = value; }
        }

        /// <summary>
        /// Percentage done, 0 to 100; values outside are set to the nearest bound.
        /// </summary>
        public int Progress
        {
            get { return progressBar.Value; }
            set { progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, value)); }
        }

        public bool CancelPressed { get; protected set; }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            CancelPressed = true;
            btnCancel.Enabled = false;
        }
    }
}
