// Stand-in for the Windows Ribbon framework: one entry of RibbonRecentItems.RecentItems.
namespace RibbonLib
{
    public class RecentItemsPropertySet
    {
        public string Label { get; set; }

        public string LabelDescription { get; set; }

        public bool Pinned { get; set; }
    }
}
