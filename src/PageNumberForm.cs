using System;
using System.Windows.Forms;

namespace SAS
{
    /// <summary>
    /// Edits the number of one page, whether it is skipped when the pages are renumbered and
    /// whether its number is shown. The window renumbers the following pages after OK.
    /// </summary>
    public partial class PageNumberForm : Form
    {
        public string PageNumber
        {
            get { return txtPageNumber.Text; }
            set { txtPageNumber.Text = value; }
        }

        public bool SkipRenumbering
        {
            get { return chkSkipRenumbering.Checked; }
            set { chkSkipRenumbering.Checked = value; }
        }

        public bool ShowPageNumber
        {
            get { return chkShowPageNumber.Checked; }
            set { chkShowPageNumber.Checked = value; }
        }

        /// <summary>
        /// Off while the album places no page numbers, so showing one can't be switched on.
        /// </summary>
        public bool ShowPageNumberEnabled
        {
            get { return chkShowPageNumber.Enabled; }
            set { chkShowPageNumber.Enabled = value; }
        }

        public PageNumberForm()
        {
            InitializeComponent();
        }
    }
}
