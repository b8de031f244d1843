// Stand-in for the Windows Ribbon framework: the item list of a gallery or the quick access toolbar.
namespace RibbonLib.Interop
{
    public interface IUICollection
    {
        void GetCount(out uint count);

        void GetItem(uint index, out object item);

        void Add(object item);

        void Clear();
    }
}
