// Stand-in for the Windows Ribbon framework: a font control's superscript or subscript state.
namespace RibbonLib.Interop
{
    public enum FontVerticalPosition
    {
        NotSet,
        SuperScript,
        SubScript
    }
}
