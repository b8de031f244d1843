// Stand-in for the Windows Ribbon framework: a gallery shown inside the ribbon. The stand-in shows
// it as a drop-down gallery.
namespace RibbonLib.Controls
{
    public class RibbonInRibbonGallery : RibbonDropDownGallery
    {
        public RibbonInRibbonGallery(Ribbon ribbon, uint commandId)
            : base(ribbon, commandId)
        {
        }
    }
}
