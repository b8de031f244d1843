// Stand-in for the Windows Ribbon framework: an image made by Ribbon.ConvertToUIImage. The stand-in
// keeps it but shows no images.
using System.Drawing;
using RibbonLib.Interop;

namespace RibbonLib
{
    internal class UIImage : IUIImage
    {
        internal UIImage(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; private set; }
    }
}
