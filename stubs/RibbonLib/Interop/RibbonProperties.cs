// Stand-in for the Windows Ribbon framework: the keys of the ribbon properties the program and the
// stand-in's execute events use. They are fields (not read-only) because callers pass them by ref.
namespace RibbonLib.Interop
{
    public static class RibbonProperties
    {
        public static PropertyKey CommandID = new PropertyKey(1);
        public static PropertyKey SelectedItem = new PropertyKey(2);
        public static PropertyKey BooleanValue = new PropertyKey(3);
        public static PropertyKey DecimalValue = new PropertyKey(4);
        public static PropertyKey ColorType = new PropertyKey(5);
        public static PropertyKey FontProperties = new PropertyKey(6);
    }
}
