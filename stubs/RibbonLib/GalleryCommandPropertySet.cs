// Stand-in for the Windows Ribbon framework: a command placed in a collection, such as the quick
// access toolbar's ItemsSource.
using RibbonLib.Interop;

namespace RibbonLib
{
    public class GalleryCommandPropertySet : IUISimplePropertySet
    {
        public uint CommandID { get; set; }

        public void GetValue(ref PropertyKey key, out PropVariant value)
        {
            value = key == RibbonProperties.CommandID ? new PropVariant(CommandID) : new PropVariant(null);
        }
    }
}
