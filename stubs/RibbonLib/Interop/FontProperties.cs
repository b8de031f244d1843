// Stand-in for the Windows Ribbon framework: the state of a font control's bold, italic and
// strikethrough.
namespace RibbonLib.Interop
{
    public enum FontProperties
    {
        NotAvailable,
        NotSet,
        Set
    }
}
