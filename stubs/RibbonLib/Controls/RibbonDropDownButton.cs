// Stand-in for the Windows Ribbon framework: a button that drops down the commands the markup puts under it. The stand-in has no markup; it keeps the label only.
namespace RibbonLib.Controls
{
    public class RibbonDropDownButton : BaseRibbonControl
    {
        public RibbonDropDownButton(Ribbon ribbon, uint commandId)
            : base(ribbon, commandId)
        {
        }
    }
}
