// Stand-in for the Windows Ribbon framework: what a colour picker shows.
namespace RibbonLib.Interop
{
    public enum SwatchColorType
    {
        NoColor,
        RGB
    }
}
