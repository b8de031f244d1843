// Stand-in for the Windows Ribbon framework: a drop-down gallery. Its item drops down the labels of
// its ItemsSource (GalleryItemPropertySet items), the selected one checked; picking one sets
// SelectedItem to its index and raises ExecuteEvent. ItemsSourceReady is raised once, when the
// ribbon is first shown or the list first opened, so that the program fills ItemsSource.
using System;
using System.Windows.Forms;
using RibbonLib.Interop;

namespace RibbonLib.Controls
{
    public class RibbonDropDownGallery : BaseRibbonControl
    {
        private readonly ToolStripDropDownButton button = new ToolStripDropDownButton();
        private readonly UICollection itemsSource = new UICollection();
        private bool itemsSourceReady;

        public RibbonDropDownGallery(Ribbon ribbon, uint commandId)
            : base(ribbon, commandId)
        {
            SelectedItem = uint.MaxValue;
            // The drop-down opens only when it holds an item, so it always holds one until filled.
            button.DropDownItems.Add(string.Empty);
            button.DropDownOpening += delegate { ShowItems(); };
            ribbon.AddGallery(this);
            Show(button);
        }

        public event EventHandler<EventArgs> ItemsSourceReady;

        public IUICollection ItemsSource
        {
            get { return itemsSource; }
        }

        /// <summary>
        /// The index of the selected item; uint.MaxValue when none is.
        /// </summary>
        public uint SelectedItem { get; set; }

        internal void EnsureItemsSource()
        {
            if (!itemsSourceReady)
            {
                itemsSourceReady = true;
                if (ItemsSourceReady != null)
                {
                    ItemsSourceReady(this, EventArgs.Empty);
                }
            }
        }

        private void ShowItems()
        {
            EnsureItemsSource();
            button.DropDownItems.Clear();
            for (int i = 0; i < itemsSource.Items.Count; i++)
            {
                uint index = (uint)i;
                GalleryItemPropertySet item = itemsSource.Items[i] as GalleryItemPropertySet;
                ToolStripMenuItem menuItem = new ToolStripMenuItem(item != null ? item.Label : string.Empty);
                menuItem.Checked = index == SelectedItem;
                menuItem.Click += delegate
                {
                    SelectedItem = index;
                    Execute(RibbonProperties.SelectedItem, index);
                };
                button.DropDownItems.Add(menuItem);
            }
            if (button.DropDownItems.Count == 0)
            {
                button.DropDownItems.Add(string.Empty);
            }
        }
    }
}
