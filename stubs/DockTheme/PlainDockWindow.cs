// Part of the plain DockPanelSuite theme (stand-in for its theme packages, see PlainTheme.cs): the
// area along a side of the dock panel that holds the panes docked there.
using WeifenLuo.WinFormsUI.Docking;

namespace DockTheme
{
    internal class PlainDockWindow : DockWindow
    {
        public PlainDockWindow(DockPanel dockPanel, DockState dockState)
            : base(dockPanel, dockState)
        {
        }
    }
}
