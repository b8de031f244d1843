// Stand-in for the Windows Ribbon framework: the item list behind IUICollection.
using System.Collections.Generic;
using RibbonLib.Interop;

namespace RibbonLib
{
    internal class UICollection : IUICollection
    {
        internal readonly List<object> Items = new List<object>();

        public void GetCount(out uint count)
        {
            count = (uint)Items.Count;
        }

        public void GetItem(uint index, out object item)
        {
            item = Items[(int)index];
        }

        public void Add(object item)
        {
            Items.Add(item);
        }

        public void Clear()
        {
            Items.Clear();
        }
    }
}
