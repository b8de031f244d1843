// Stand-in for the Windows Ribbon framework: a group of commands in a menu. The stand-in has no menus; it keeps the label only.
namespace RibbonLib.Controls
{
    public class RibbonMenuGroup : BaseRibbonControl
    {
        public RibbonMenuGroup(Ribbon ribbon, uint commandId)
            : base(ribbon, commandId)
        {
        }
    }
}
