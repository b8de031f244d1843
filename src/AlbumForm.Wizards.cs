/*
 * Runs the layout wizard and two arrange commands on the current page. Each ends any edit first
 * and refreshes the ribbon at the end. Settings from the layout wizard are kept in layoutConfig
 * only when the user confirms with OK. Both arrange commands place groups with those kept settings
 * and warn when a group cannot be positioned.
 */
using System.Linq;
using System.Windows.Forms;
using SAS.Properties;

namespace SAS
{
    public partial class AlbumForm : Form
    {
        #region Layout and arrange wizards

        // The layout options last chosen in the layout wizard; the arrange commands use them too.
        protected LayoutConfig layoutConfig = new LayoutConfig();

        protected void layoutWizardRibbonButton_ExecuteEvent(object sender, RibbonLib.Controls.Events.ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            using (LayoutWizardForm f = new LayoutWizardForm())
            {
                f.MeasurementUnit = ProgramSettings.MeasurementUnit;
                f.LayoutWizardSettings = album.DefaultLayoutWizardSettings;
                // The wizard starts from the kept config; Cancel leaves the old one in place.
                f.LayoutConfig = layoutConfig;
                // On OK the wizard creates and places its groups on the page, in one history entry.
                f.Page = CurrentPage;
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    // Only an OK result replaces the kept config with the wizard's.
                    layoutConfig = f.LayoutConfig;
                }
            }
            InitRibbonState();
        }

        protected void arrangeWizardRibbonButton_ExecuteEvent(object sender, RibbonLib.Controls.Events.ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            using (ConfirmArrangeForm f = new ConfirmArrangeForm())
            {
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    // The dialog's OK only decides whether to try. Arrange returning false means a
                    // group could not be placed.
                    if (!f.Arrange(CurrentPage, layoutConfig))
                    {
                        MessageBox.Show(Resources.AlbumForm_GroupCannotBePositioned, Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
            InitRibbonState();
        }

        protected void arrangeAllRibbonButton_ExecuteEvent(object sender, RibbonLib.Controls.Events.ExecuteEventArgs e)
        {
            CurrentPage.EndEdit();
            // Arranging needs at least one stamp that can be selected; otherwise an explanation is
            // shown instead of arranging.
            if (!CurrentPage.RectObjList.OfType<Stamp>().Any(s => s.CanBeSelected))
            {
                MessageBox.Show(Resources.AlbumForm_MsgArrangeWizard, Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (!ConfirmArrangeForm.ArrangeCompleteGroups(CurrentPage, layoutConfig))
            {
                // Shown when ArrangeCompleteGroups reports that a group could not be positioned.
                MessageBox.Show(Resources.AlbumForm_GroupCannotBePositioned, Constants.APPLICATION_NAME, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            InitRibbonState();
        }

        #endregion
    }
}
