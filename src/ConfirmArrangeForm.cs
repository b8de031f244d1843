using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SAS.Properties;

namespace SAS
{
    /// <summary>
    /// The arrange wizard: asks whether the group of the selected stamps or every complete group
    /// of the page is arranged, then arranges it with the page's layout code.
    /// </summary>
    public partial class ConfirmArrangeForm : Form
    {
        public ConfirmArrangeForm()
        {
            InitializeComponent();
            Text = Resources.opArrangeWizard;
            rbCurrentGroup.Text = Resources.ConfirmArrangeForm_CurrentGroup;
            rbCompleteGroups.Text = Resources.ConfirmArrangeForm_CompleteGroups;
        }

        /// <summary>
        /// True when every complete group of the page is arranged, false for the group of the
        /// selected stamps only.
        /// </summary>
        public bool CompleteGroups
        {
            get { return rbCompleteGroups.Checked; }
            set
            {
                rbCompleteGroups.Checked = value;
                rbCurrentGroup.Checked = !value;
            }
        }

        /// <summary>
        /// Arranges as chosen, in one history entry. False when a block of stamps found no room.
        /// </summary>
        public bool Arrange(Page page, LayoutConfig layoutConfig)
        {
            if (CompleteGroups)
            {
                return ArrangeCompleteGroups(page, layoutConfig);
            }
            bool appendToHistory = false;
            // This selects the whole group of the selected stamps and arranges it.
            return page.ExecuteOptimizeOnly(layoutConfig, OperationEnum.opArrangeWizard, ref appendToHistory);
        }

        /// <summary>
        /// Arranges every group of the page (the stamps the user can select, each ungrouped stamp
        /// on its own), in one history entry. False when a block of stamps found no room.
        /// </summary>
        public static bool ArrangeCompleteGroups(Page page, LayoutConfig layoutConfig)
        {
            bool appendToHistory = false;
            List<Stamp> stampList = page.RectObjList.OfType<Stamp>().Where(s => s.CanBeSelected).ToList();
            return page.ExecuteOptimizeOnly(layoutConfig, stampList, OperationEnum.opArrangeWizard, ref appendToHistory);
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            Util.ShowHelp(Constants.HELP_ARRANGE_WIZARD);
        }
    }
}
