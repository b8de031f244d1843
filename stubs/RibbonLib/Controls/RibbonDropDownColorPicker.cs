// Stand-in for the Windows Ribbon framework: a colour picker. Clicking it opens a colour dialog;
// the colour chosen there becomes Color (with ColorType RGB) and ExecuteEvent is raised.
using System.Drawing;
using System.Windows.Forms;
using RibbonLib.Interop;

namespace RibbonLib.Controls
{
    public class RibbonDropDownColorPicker : BaseRibbonControl
    {
        public RibbonDropDownColorPicker(Ribbon ribbon, uint commandId)
            : base(ribbon, commandId)
        {
            ToolStripButton button = new ToolStripButton();
            button.Click += delegate
            {
                using (ColorDialog dialog = new ColorDialog())
                {
                    dialog.Color = Color;
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        Color = dialog.Color;
                        ColorType = SwatchColorType.RGB;
                        Execute(RibbonProperties.ColorType, (uint)ColorType);
                    }
                }
            };
            Show(button);
        }

        public Color Color { get; set; }

        public SwatchColorType ColorType { get; set; }
    }
}
