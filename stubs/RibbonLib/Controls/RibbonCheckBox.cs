// Stand-in for the Windows Ribbon framework: a check box. It keeps BooleanValue (shown as the item's
// checked state); clicking it toggles the value, then raises ExecuteEvent.
using System.Windows.Forms;
using RibbonLib.Interop;

namespace RibbonLib.Controls
{
    public class RibbonCheckBox : BaseRibbonControl
    {
        private readonly ToolStripButton button = new ToolStripButton();

        public RibbonCheckBox(Ribbon ribbon, uint commandId)
            : base(ribbon, commandId)
        {
            button.Click += delegate
            {
                BooleanValue = !BooleanValue;
                Execute(RibbonProperties.BooleanValue, BooleanValue);
            };
            Show(button);
        }

        public bool BooleanValue
        {
            get { return button.Checked; }
            set { button.Checked = value; }
        }

        /// <summary>
        /// Kept, not shown: the stand-in shows no images.
        /// </summary>
        public IUIImage SmallImage { get; set; }
    }
}
