// Stand-in for the Windows Ribbon framework: the key that names a ribbon property.
namespace RibbonLib.Interop
{
    /// <summary>
    /// The Windows PROPERTYKEY pairs a GUID with an id; this stub keeps one id.
    /// </summary>
    public struct PropertyKey
    {
        private readonly uint id;

        internal PropertyKey(uint id)
        {
            this.id = id;
        }

        public static bool operator ==(PropertyKey a, PropertyKey b)
        {
            return a.id == b.id;
        }

        public static bool operator !=(PropertyKey a, PropertyKey b)
        {
            return a.id != b.id;
        }

        public override bool Equals(object obj)
        {
            return obj is PropertyKey && ((PropertyKey)obj).id == id;
        }

        public override int GetHashCode()
        {
            return (int)id;
        }
    }
}
