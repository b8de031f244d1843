using System;
using System.Windows.Forms;

namespace SAS
{
    /// <summary>
    /// The modeless find, replace and go-to-page box. It finds nothing itself: each request is
    /// handed to the window through OnFindNext or OnGoToPage. Closing it only hides it, so the
    /// search is kept for the next find.
    /// </summary>
    public partial class FindAndReplaceForm : Form
    {
        public enum FindOptionEnum
        {
            Find,
            Replace,
            GoToPage
        }

        public event EventHandler<FindEventArgs> OnFindNext;
        public event EventHandler<GoToPageEventArgs> OnGoToPage;

        /// <summary>
        /// True until the first request after the search text or an option changed, or after
        /// Restart, so that the album starts a new search.
        /// </summary>
        protected bool isNewSearch = true;

        /// <summary>
        /// The mode, which is the tab shown: find, replace or go to page.
        /// </summary>
        public FindOptionEnum Find
        {
            get { return (FindOptionEnum)tabControl.SelectedIndex; }
            set
            {
                tabControl.SelectedIndex = (int)value;
                // Setting the tab that is shown raises no change, so the mode is set here too.
                SetMode();
            }
        }

        public FindAndReplaceForm()
        {
            InitializeComponent();
            // In the order of FindDirectionEnum.
            cbDirection.Items.AddRange(new object[] { "Down", "Up", "All" });
            cbDirection.SelectedIndex = (int)FindDirectionEnum.All;
            SetMode();
        }

        #region Find

        /// <summary>
        /// Hands the current search with the action to the window; replace all starts a search of
        /// its own. Without a search text the box is shown to enter one.
        /// </summary>
        public void FindNext(FindActionEnum findAction)
        {
            if (string.IsNullOrEmpty(txtFind.Text))
            {
                Show();
                if (Find == FindOptionEnum.GoToPage)
                    Find = FindOptionEnum.Find;
                txtFind.Focus();
                return;
            }
            FindEventArgs e = new FindEventArgs(findAction, txtFind.Text, txtReplace.Text,
                (FindDirectionEnum)cbDirection.SelectedIndex, isNewSearch || findAction == FindActionEnum.ReplaceAll, chkMatchCase.Checked);
            isNewSearch = false;
            OnFindNext?.Invoke(this, e);
        }

        /// <summary>
        /// The search came round: the next request starts a new one.
        /// </summary>
        public void Restart()
        {
            isNewSearch = true;
        }

        /// <summary>
        /// Puts the search fields on the tab shown and shows the buttons of its mode.
        /// </summary>
        protected void SetMode()
        {
            FindOptionEnum mode = Find;
            if (mode != FindOptionEnum.GoToPage)
                (mode == FindOptionEnum.Find ? tabFind : tabReplace).Controls.Add(pnlSearch);
            lblReplace.Visible = mode == FindOptionEnum.Replace;
            txtReplace.Visible = mode == FindOptionEnum.Replace;
            btnReplace.Visible = mode == FindOptionEnum.Replace;
            btnReplaceAll.Visible = mode == FindOptionEnum.Replace;
            btnFindNext.Visible = mode != FindOptionEnum.GoToPage;
            btnGoTo.Visible = mode == FindOptionEnum.GoToPage;
            AcceptButton = mode == FindOptionEnum.GoToPage ? btnGoTo : btnFindNext;
            Text = tabControl.SelectedTab.Text;
            if (mode == FindOptionEnum.GoToPage)
                txtGoToPage.Focus();
            else
                txtFind.Focus();
        }

        #endregion

        #region Control events

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetMode();
        }

        private void txtFind_TextChanged(object sender, EventArgs e)
        {
            isNewSearch = true;
        }

        private void chkMatchCase_CheckedChanged(object sender, EventArgs e)
        {
            isNewSearch = true;
        }

        private void cbDirection_SelectedIndexChanged(object sender, EventArgs e)
        {
            isNewSearch = true;
        }

        private void btnFindNext_Click(object sender, EventArgs e)
        {
            FindNext(FindActionEnum.Find);
        }

        private void btnReplace_Click(object sender, EventArgs e)
        {
            FindNext(FindActionEnum.Replace);
        }

        private void btnReplaceAll_Click(object sender, EventArgs e)
        {
            FindNext(FindActionEnum.ReplaceAll);
        }

        private void btnGoTo_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtGoToPage.Text))
                OnGoToPage?.Invoke(this, new GoToPageEventArgs(txtGoToPage.Text, FindDirectionEnum.Forwards));
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Hide();
        }

        private void FindAndReplaceForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closed by the user it is only hidden; it goes with its owner.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        #endregion
    }
}
