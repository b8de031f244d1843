// Stand-in for the Windows Ribbon framework: the property key an execute event reports.
namespace RibbonLib.Interop
{
    public class PropertyKeyRef
    {
        internal PropertyKeyRef(PropertyKey propertyKey)
        {
            PropertyKey = propertyKey;
        }

        public PropertyKey PropertyKey { get; private set; }
    }
}
