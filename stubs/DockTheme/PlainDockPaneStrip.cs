// Part of the plain DockPanelSuite theme (stand-in for its theme packages, see PlainTheme.cs): a
// pane's tabs, one per content, side by side; the active one is drawn raised. A tool window pane
// shows them only when it holds more than one content. Clicking and dragging tabs is handled by
// the library.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockTheme
{
    internal class PlainDockPaneStrip : DockPaneStripBase
    {
        public PlainDockPaneStrip(DockPane pane)
            : base(pane)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public override GraphicsPath GetOutline(int index)
        {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(RectangleToScreen(GetTabBounds(Tabs[index])));
            return path;
        }

        protected override int MeasureHeight()
        {
            return Appearance == DockPane.AppearanceStyle.Document || Tabs.Count > 1 ? Font.Height + 8 : 0;
        }

        /// <summary>
        /// Every tab is always laid out, so making one visible only needs a repaint.
        /// </summary>
        protected override void EnsureTabVisible(IDockContent content)
        {
            Invalidate();
        }

        protected override int HitTest(Point point)
        {
            for (int i = 0; i < Tabs.Count; i++)
            {
                if (GetTabBounds(Tabs[i]).Contains(point))
                {
                    return i;
                }
            }
            return -1;
        }

        protected override Rectangle GetTabBounds(Tab tab)
        {
            int x = 0;
            foreach (Tab t in Tabs)
            {
                int width = TextRenderer.MeasureText(t.Content.DockHandler.TabText, Font).Width + 12;
                if (t == tab)
                {
                    return new Rectangle(x, 0, width, Height - 1);
                }
                x += width;
            }
            return Rectangle.Empty;
        }

        protected override void OnRefreshChanges()
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.Control);
            foreach (Tab tab in Tabs)
            {
                Rectangle bounds = GetTabBounds(tab);
                bool active = tab.Content == DockPane.ActiveContent;
                e.Graphics.FillRectangle(active ? SystemBrushes.ControlLightLight : SystemBrushes.Control, bounds);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds);
                TextRenderer.DrawText(e.Graphics, tab.Content.DockHandler.TabText, Font, bounds, SystemColors.ControlText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }
        }
    }
}
