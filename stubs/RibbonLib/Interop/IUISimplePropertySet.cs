// Stand-in for the Windows Ribbon framework: an item whose properties are read by key.
namespace RibbonLib.Interop
{
    public interface IUISimplePropertySet
    {
        void GetValue(ref PropertyKey key, out PropVariant value);
    }
}
