// Stand-in for the Windows Ribbon framework: the quick access toolbar. It keeps the commands placed
// on it in ItemsSource (GalleryCommandPropertySet items); the stand-in does not show them.
using RibbonLib.Interop;

namespace RibbonLib.Controls
{
    public class RibbonQuickAccessToolbar : BaseRibbonControl
    {
        private readonly UICollection itemsSource = new UICollection();

        public RibbonQuickAccessToolbar(Ribbon ribbon, uint commandId)
            : base(ribbon, commandId)
        {
        }

        public IUICollection ItemsSource
        {
            get { return itemsSource; }
        }
    }
}
