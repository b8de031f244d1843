// Stand-in for the Windows Ribbon framework: one item of a gallery's ItemsSource; the stand-in's
// drop-down lists it by its Label.
using RibbonLib.Interop;

namespace RibbonLib
{
    public class GalleryItemPropertySet
    {
        public string Label { get; set; }

        public IUIImage ItemImage { get; set; }
    }
}
