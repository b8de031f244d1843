// Stand-in for the Windows Ribbon framework: what a command's ExecuteEvent reports. Key names the
// property that changed (SelectedItem, BooleanValue, DecimalValue, ColorType, FontProperties) and
// CurrentValue holds its new value; both are null for a plain button.
using System;
using RibbonLib.Interop;

namespace RibbonLib.Controls.Events
{
    public class ExecuteEventArgs : EventArgs
    {
        public ExecuteEventArgs(PropertyKeyRef key, PropVariantRef currentValue)
        {
            Key = key;
            CurrentValue = currentValue;
        }

        public PropertyKeyRef Key { get; private set; }

        public PropVariantRef CurrentValue { get; private set; }
    }
}
