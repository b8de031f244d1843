// Stand-in for a DockPanelSuite theme package (the themes are separate packages that are not served
// here; without one, DockContent.Show throws "DockPanel.Theme must be set to a valid theme"). The
// smallest theme that lets docked panes show: docked to a side, floating or auto-hidden, each with
// a caption (close and auto-hide buttons), tabs when a pane holds more than one content, and tabs
// on the edges for auto-hidden panes. It draws plain rectangles in system colours and offers no
// docking targets while a pane is dragged; double-clicking a docked pane's caption floats it.
// Use: dockPanel.Theme = new DockTheme.PlainTheme();
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockTheme
{
    public class PlainTheme : ThemeBase,
        DockPanelExtender.IDockPaneCaptionFactory,
        DockPanelExtender.IDockPaneStripFactory,
        DockPanelExtender.IAutoHideStripFactory,
        DockPanelExtender.IAutoHideWindowFactory,
        DockPanelExtender.IDockWindowFactory,
        DockPanelExtender.IWindowSplitterControlFactory,
        DockPanelExtender.IDockPaneSplitterControlFactory,
        DockPanelExtender.IDockIndicatorFactory,
        DockPanelExtender.IDockOutlineFactory,
        DockPanelExtender.IPaneIndicatorFactory,
        DockPanelExtender.IPanelIndicatorFactory
    {
        public PlainTheme()
        {
            Extender.DockPaneCaptionFactory = this;
            Extender.DockPaneStripFactory = this;
            Extender.AutoHideStripFactory = this;
            Extender.AutoHideWindowFactory = this;
            Extender.DockWindowFactory = this;
            Extender.WindowSplitterControlFactory = this;
            Extender.DockPaneSplitterControlFactory = this;
            Extender.DockIndicatorFactory = this;
            Extender.DockOutlineFactory = this;
            Extender.PaneIndicatorFactory = this;
            Extender.PanelIndicatorFactory = this;
        }

        DockPaneCaptionBase DockPanelExtender.IDockPaneCaptionFactory.CreateDockPaneCaption(DockPane pane)
        {
            return new PlainDockPaneCaption(pane);
        }

        DockPaneStripBase DockPanelExtender.IDockPaneStripFactory.CreateDockPaneStrip(DockPane pane)
        {
            return new PlainDockPaneStrip(pane);
        }

        AutoHideStripBase DockPanelExtender.IAutoHideStripFactory.CreateAutoHideStrip(DockPanel panel)
        {
            return new PlainAutoHideStrip(panel);
        }

        DockPanel.AutoHideWindowControl DockPanelExtender.IAutoHideWindowFactory.CreateAutoHideWindow(DockPanel panel)
        {
            return new PlainAutoHideWindow(panel);
        }

        DockWindow DockPanelExtender.IDockWindowFactory.CreateDockWindow(DockPanel dockPanel, DockState dockState)
        {
            return new PlainDockWindow(dockPanel, dockState);
        }

        SplitterBase DockPanelExtender.IWindowSplitterControlFactory.CreateSplitterControl(ISplitterHost host)
        {
            return new PlainWindowSplitter(host);
        }

        DockPane.SplitterControlBase DockPanelExtender.IDockPaneSplitterControlFactory.CreateSplitterControl(DockPane pane)
        {
            return new DockPane.SplitterControlBase(pane);
        }

        DockPanel.DockDragHandler.DockIndicator DockPanelExtender.IDockIndicatorFactory.CreateDockIndicator(DockPanel.DockDragHandler dockDragHandler)
        {
            return new DockPanel.DockDragHandler.DockIndicator(dockDragHandler);
        }

        DockOutlineBase DockPanelExtender.IDockOutlineFactory.CreateDockOutline()
        {
            return new PlainDockOutline();
        }

        DockPanel.IPaneIndicator DockPanelExtender.IPaneIndicatorFactory.CreatePaneIndicator(ThemeBase theme)
        {
            return new PlainDropIndicator();
        }

        DockPanel.IPanelIndicator DockPanelExtender.IPanelIndicatorFactory.CreatePanelIndicator(DockStyle style, ThemeBase theme)
        {
            return new PlainDropIndicator();
        }
    }
}
