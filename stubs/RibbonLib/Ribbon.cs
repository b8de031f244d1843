// Stand-in for the Windows Ribbon framework (a Windows COM component that cannot run here): the
// ribbon control. It is docked at the top of its form and shows each command wrapper created on it
// as a plain tool-strip item with its label, in as many rows as its width needs; past a few rows
// it scrolls. It reads no markup, lays nothing out by tabs or groups and shows no images.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RibbonLib.Controls;
using RibbonLib.Interop;

namespace RibbonLib
{
    public class Ribbon : ScrollableControl
    {
        private const int maxRows = 5;
        private readonly ToolStrip toolStrip = new ToolStrip();
        private readonly List<RibbonDropDownGallery> galleries = new List<RibbonDropDownGallery>();
        private bool minimized;

        public Ribbon()
        {
            Dock = DockStyle.Top;
            AutoScroll = true;
            toolStrip.LayoutStyle = ToolStripLayoutStyle.Flow;
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Dock = DockStyle.Top;
            Controls.Add(toolStrip);
        }

        /// <summary>
        /// A minimized ribbon hides its items.
        /// </summary>
        public bool Minimized
        {
            get { return minimized; }
            set
            {
                minimized = value;
                toolStrip.Visible = !value;
                FitHeight();
            }
        }

        /// <summary>
        /// Names the compiled markup resource of the real framework; the stand-in reads no markup.
        /// </summary>
        public string ResourceName { get; set; }

        public string ShortcutTableResourceName { get; set; }

        /// <summary>
        /// Application modes choose which tabs of the markup show. The stand-in has no markup and
        /// no tabs, so every item stays shown whatever the modes.
        /// </summary>
        public void SetModes(params byte[] modes)
        {
        }

        public IUIImage ConvertToUIImage(Bitmap bitmap)
        {
            return new UIImage(bitmap);
        }

        /// <summary>
        /// The framework shows the context popup that the markup defines under this id at (x, y).
        /// The stand-in has no markup, so it shows nothing.
        /// </summary>
        public void ShowContextPopup(uint contextPopupId, int x, int y)
        {
        }

        internal void AddItems(ToolStripItem[] items)
        {
            toolStrip.Items.AddRange(items);
            FitHeight();
        }

        /// <summary>
        /// Galleries created before the ribbon is first shown are asked for their items then;
        /// later ones when their list is first opened.
        /// </summary>
        internal void AddGallery(RibbonDropDownGallery gallery)
        {
            galleries.Add(gallery);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            BeginInvoke(new MethodInvoker(delegate
            {
                foreach (RibbonDropDownGallery gallery in galleries)
                {
                    gallery.EnsureItemsSource();
                }
            }));
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            FitHeight();
        }

        /// <summary>
        /// The items flow in rows as wide as the ribbon; the ribbon shows at most maxRows of them
        /// and scrolls to the others.
        /// </summary>
        private void FitHeight()
        {
            int rowHeight = toolStrip.GetPreferredSize(new Size(100000, 0)).Height;
            int height = toolStrip.GetPreferredSize(new Size(Width, 0)).Height;
            Height = minimized ? 0 : Math.Min(height, maxRows * rowHeight);
        }
    }
}
