// Part of the plain DockPanelSuite theme (stand-in for its theme packages, see PlainTheme.cs): the
// tabs of auto-hidden panes along the edges of the dock panel. Pointing at or clicking a tab
// slides its pane out (handled by the library).
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockTheme
{
    /// <summary>
    /// Lays out, hit-tests and paints the tabs of auto-hidden panes along the four edges of the
    /// dock panel. GetTabBounds places each tab end to end along its edge strip, 12 pixels wider or
    /// taller than its text, and gives an empty rectangle for a tab it does not find. HitTest and
    /// OnPaint walk the same edges, panes and tabs and reuse those bounds, with text turned 90
    /// degrees on the left and right edges.
    /// </summary>
    internal class PlainAutoHideStrip : AutoHideStripBase
    {
        private static readonly DockState[] states =
        {
            DockState.DockTopAutoHide, DockState.DockBottomAutoHide, DockState.DockLeftAutoHide, DockState.DockRightAutoHide
        };

        public PlainAutoHideStrip(DockPanel panel)
            : base(panel)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// The strip spans the whole dock panel and relies on a window region to show only its
        /// edges; Mono ignores window regions, so it keeps itself behind the panes, which leave its
        /// edges free anyway.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (Parent != null && Parent.Controls.GetChildIndex(this) < Parent.Controls.Count - 1)
            {
                SendToBack();
            }
        }

        protected override int MeasureHeight()
        {
            return Font.Height + 8;
        }

        protected override Rectangle GetTabBounds(Tab tab)
        {
            foreach (DockState state in states)
            {
                Rectangle strip = GetTabStripRectangle(state);
                bool vertical = state == DockState.DockLeftAutoHide || state == DockState.DockRightAutoHide;
                int offset = 0;
                foreach (Pane pane in GetPanes(state))
                {
                    foreach (Tab t in pane.AutoHideTabs)
                    {
                        int length = TextRenderer.MeasureText(t.Content.DockHandler.TabText, Font).Width + 12;
                        if (t == tab)
                        {
                            return vertical
                                ? new Rectangle(strip.X, strip.Y + offset, strip.Width - 1, length)
                                : new Rectangle(strip.X + offset, strip.Y, length, strip.Height - 1);
                        }
                        offset += length;
                    }
                }
            }
            return Rectangle.Empty;
        }

        protected override IDockContent HitTest(Point point)
        {
            foreach (DockState state in states)
            {
                foreach (Pane pane in GetPanes(state))
                {
                    foreach (Tab tab in pane.AutoHideTabs)
                    {
                        if (GetTabBounds(tab).Contains(point))
                        {
                            return tab.Content;
                        }
                    }
                }
            }
            return null;
        }

        protected override void OnRefreshChanges()
        {
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.Control);
            foreach (DockState state in states)
            {
                bool vertical = state == DockState.DockLeftAutoHide || state == DockState.DockRightAutoHide;
                foreach (Pane pane in GetPanes(state))
                {
                    foreach (Tab tab in pane.AutoHideTabs)
                    {
                        Rectangle bounds = GetTabBounds(tab);
                        e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds);
                        // Text on the left and right edges runs downwards.
                        GraphicsState saved = e.Graphics.Save();
                        e.Graphics.TranslateTransform(bounds.X, bounds.Y);
                        if (vertical)
                        {
                            e.Graphics.TranslateTransform(bounds.Width, 0);
                            e.Graphics.RotateTransform(90);
                        }
                        Rectangle text = vertical ? new Rectangle(0, 0, bounds.Height, bounds.Width) : new Rectangle(0, 0, bounds.Width, bounds.Height);
                        TextRenderer.DrawText(e.Graphics, tab.Content.DockHandler.TabText, Font, text, SystemColors.ControlText,
                            TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
                        e.Graphics.Restore(saved);
                    }
                }
            }
        }
    }
}
