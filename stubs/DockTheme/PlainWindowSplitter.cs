// Part of the plain DockPanelSuite theme (stand-in for its theme packages, see PlainTheme.cs): the
// splitter between a side's docked panes (or a slid-out auto-hidden pane) and the rest of the dock
// panel; dragging it resizes them.
using WeifenLuo.WinFormsUI.Docking;

namespace DockTheme
{
    internal class PlainWindowSplitter : SplitterBase
    {
        private readonly ISplitterHost host;

        public PlainWindowSplitter(ISplitterHost host)
        {
            this.host = host;
        }

        protected override int SplitterSize
        {
            get { return host.IsDockWindow ? host.DockPanel.Theme.Measures.SplitterSize : host.DockPanel.Theme.Measures.AutoHideSplitterSize; }
        }

        protected override void StartDrag()
        {
            host.DockPanel.BeginDrag(host, Parent.RectangleToScreen(Bounds));
        }
    }
}
