// Stand-in for the Windows Ribbon framework: the property value an execute event reports.
namespace RibbonLib.Interop
{
    public class PropVariantRef
    {
        internal PropVariantRef(PropVariant propVariant)
        {
            PropVariant = propVariant;
        }

        public PropVariant PropVariant { get; private set; }
    }
}
