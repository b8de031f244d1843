// Stand-in for the Windows Ribbon framework: a property value.
namespace RibbonLib.Interop
{
    public struct PropVariant
    {
        private readonly object value;

        internal PropVariant(object value)
        {
            this.value = value;
        }

        public object Value
        {
            get { return value; }
        }
    }
}
