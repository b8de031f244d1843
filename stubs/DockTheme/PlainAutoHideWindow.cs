// Part of the plain DockPanelSuite theme (stand-in for its theme packages, see PlainTheme.cs): the
// window an auto-hidden pane slides out in, showing the active pane with a splitter on its inner
// edge.
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockTheme
{
    internal class PlainAutoHideWindow : DockPanel.AutoHideWindowControl
    {
        public PlainAutoHideWindow(DockPanel dockPanel)
            : base(dockPanel)
        {
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            DockPadding.All = 0;
            switch (DockState)
            {
                case DockState.DockLeftAutoHide:
                    m_splitter.Dock = DockStyle.Right;
                    break;
                case DockState.DockRightAutoHide:
                    m_splitter.Dock = DockStyle.Left;
                    break;
                case DockState.DockTopAutoHide:
                    m_splitter.Dock = DockStyle.Bottom;
                    break;
                case DockState.DockBottomAutoHide:
                    m_splitter.Dock = DockStyle.Top;
                    break;
            }
            Rectangle shown = DisplayingRectangle;
            foreach (Control control in Controls)
            {
                DockPane pane = control as DockPane;
                if (pane != null)
                {
                    pane.Bounds = pane == ActivePane ? shown : new Rectangle(-shown.Width, shown.Y, shown.Width, shown.Height);
                }
            }
            base.OnLayout(levent);
        }
    }
}
