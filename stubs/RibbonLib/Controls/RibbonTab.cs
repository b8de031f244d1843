// Stand-in for the Windows Ribbon framework: a ribbon tab. The stand-in has no tabs; it keeps the label only.
namespace RibbonLib.Controls
{
    public class RibbonTab : BaseRibbonControl
    {
        public RibbonTab(Ribbon ribbon, uint commandId)
            : base(ribbon, commandId)
        {
        }
    }
}
