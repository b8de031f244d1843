// Part of the plain DockPanelSuite theme (stand-in for its theme packages, see PlainTheme.cs): the
// docking targets shown while a pane is dragged. The theme offers none, so it is empty and never
// hit; a dragged pane floats where it is dropped.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockTheme
{
    internal class PlainDropIndicator : Control, DockPanel.IPaneIndicator, DockPanel.IPanelIndicator
    {
        private readonly GraphicsPath displayingGraphicsPath = new GraphicsPath();

        public PlainDropIndicator()
        {
            Size = Size.Empty;
        }

        public GraphicsPath DisplayingGraphicsPath
        {
            get { return displayingGraphicsPath; }
        }

        public DockStyle Status { get; set; }

        public DockStyle HitTest(Point pt)
        {
            return DockStyle.None;
        }
    }
}
