// Stand-in for the Windows Ribbon framework: an image handed to the ribbon (Ribbon.ConvertToUIImage).
using System.Drawing;

namespace RibbonLib.Interop
{
    public interface IUIImage
    {
        Bitmap Bitmap { get; }
    }
}
