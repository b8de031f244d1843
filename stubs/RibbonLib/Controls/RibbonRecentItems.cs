// Stand-in for the Windows Ribbon framework: the recent items list. Its item drops down the labels
// of RecentItems; picking one raises ExecuteEvent with Key SelectedItem and its index as
// CurrentValue.
using System.Collections.Generic;
using System.Windows.Forms;
using RibbonLib.Interop;

namespace RibbonLib.Controls
{
    public class RibbonRecentItems : BaseRibbonControl
    {
        private readonly ToolStripDropDownButton button = new ToolStripDropDownButton();

        public RibbonRecentItems(Ribbon ribbon, uint commandId)
            : base(ribbon, commandId)
        {
            // The drop-down opens only when it holds an item, so it always holds one until filled.
            button.DropDownItems.Add(string.Empty);
            button.DropDownOpening += delegate { ShowItems(); };
            Show(button);
        }

        public IList<RecentItemsPropertySet> RecentItems { get; set; }

        private void ShowItems()
        {
            button.DropDownItems.Clear();
            for (int i = 0; RecentItems != null && i < RecentItems.Count; i++)
            {
                uint index = (uint)i;
                ToolStripMenuItem menuItem = new ToolStripMenuItem(RecentItems[i].Label);
                menuItem.ToolTipText = RecentItems[i].LabelDescription;
                menuItem.Click += delegate { Execute(RibbonProperties.SelectedItem, index); };
                button.DropDownItems.Add(menuItem);
            }
            if (button.DropDownItems.Count == 0)
            {
                button.DropDownItems.Add(string.Empty);
            }
        }
    }
}
