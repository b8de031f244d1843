// Part of the plain DockPanelSuite theme (stand-in for its theme packages, see PlainTheme.cs): a
// pane's caption, its text on the caption colour with a close button (x) and an auto-hide button
// (-). Dragging it and double-clicking it are handled by the library.
using System;
using System.Drawing;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockTheme
{
    internal class PlainDockPaneCaption : DockPaneCaptionBase
    {
        /// <summary>
        /// The library's own themes draw the caption buttons as image buttons. Here each button is
        /// a Label showing a text glyph with a border, so it takes clicks but shows no hover or
        /// pressed state.
        /// </summary>
        private readonly Label closeButton = new Label();
        private readonly Label autoHideButton = new Label();

        public PlainDockPaneCaption(DockPane pane)
            : base(pane)
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            AddButton(closeButton, "x", delegate { DockPane.CloseActiveContent(); });
            AddButton(autoHideButton, "-", delegate { DockPane.DockState = DockHelper.ToggleAutoHideState(DockPane.DockState); });
        }

        protected override int MeasureHeight()
        {
            return Font.Height + 8;
        }

        protected override void OnRefreshChanges()
        {
            closeButton.Enabled = DockPane.ActiveContent == null || DockPane.ActiveContent.DockHandler.CloseButton;
            autoHideButton.Visible = !DockPane.IsFloat;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            bool active = DockPane.IsActivated;
            e.Graphics.Clear(active ? SystemColors.ActiveCaption : SystemColors.InactiveCaption);
            Rectangle text = new Rectangle(4, 0, autoHideButton.Left - 4, Height);
            TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, text,
                active ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            int size = Height - 4;
            closeButton.Bounds = new Rectangle(Width - size - 2, 2, size, size);
            autoHideButton.Bounds = new Rectangle(closeButton.Left - size - 2, 2, size, size);
            base.OnLayout(levent);
        }

        private void AddButton(Label button, string text, EventHandler click)
        {
            button.Text = text;
            button.TextAlign = ContentAlignment.MiddleCenter;
            button.BorderStyle = BorderStyle.FixedSingle;
            button.BackColor = SystemColors.Control;
            button.Click += click;
            Controls.Add(button);
        }
    }
}
