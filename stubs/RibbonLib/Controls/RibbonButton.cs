// Stand-in for the Windows Ribbon framework: a button; clicking it raises ExecuteEvent.
using System.Windows.Forms;

namespace RibbonLib.Controls
{
    public class RibbonButton : BaseRibbonControl
    {
        public RibbonButton(Ribbon ribbon, uint commandId)
            : base(ribbon, commandId)
        {
            ToolStripButton button = new ToolStripButton();
            button.Click += delegate { Execute(null, null); };
            Show(button);
        }
    }
}
