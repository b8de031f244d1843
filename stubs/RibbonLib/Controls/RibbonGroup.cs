// Stand-in for the Windows Ribbon framework: a group of commands on a tab. The stand-in has no groups; it keeps the label only.
namespace RibbonLib.Controls
{
    public class RibbonGroup : BaseRibbonControl
    {
        public RibbonGroup(Ribbon ribbon, uint commandId)
            : base(ribbon, commandId)
        {
        }
    }
}
