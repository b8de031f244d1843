// Stand-in for the Windows Ribbon framework: the state of a font control's underline.
namespace RibbonLib.Interop
{
    public enum FontUnderline
    {
        NotAvailable,
        NotSet,
        Set
    }
}
