// Stand-in for the Windows Ribbon framework: what every command wrapper has. A wrapper that shows
// on the ribbon does so as plain tool-strip items, the first of which carries its label.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RibbonLib.Controls.Events;
using RibbonLib.Interop;

namespace RibbonLib.Controls
{
    public abstract class BaseRibbonControl
    {
        private readonly Ribbon ribbon;
        private readonly List<ToolStripItem> items = new List<ToolStripItem>();
        private string label;
        private string tooltipTitle;
        private string tooltipDescription;
        private bool enabled = true;

        protected BaseRibbonControl(Ribbon ribbon, uint commandId)
        {
            this.ribbon = ribbon;
            CommandID = commandId;
        }

        public event EventHandler<ExecuteEventArgs> ExecuteEvent;

        public uint CommandID { get; private set; }

        public string Label
        {
            get { return label; }
            set
            {
                label = value;
                ShowLabel();
            }
        }

        public string LabelDescription { get; set; }

        public string TooltipTitle
        {
            get { return tooltipTitle; }
            set
            {
                tooltipTitle = value;
                ShowLabel();
                ShowTooltip();
            }
        }

        public string TooltipDescription
        {
            get { return tooltipDescription; }
            set
            {
                tooltipDescription = value;
                ShowTooltip();
            }
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                enabled = value;
                items.ForEach(i => i.Enabled = value);
            }
        }

        /// <summary>
        /// The text the label item shows: the label, else the tooltip title (a ribbon shows an icon
        /// alone there), or the command id where there is neither.
        /// </summary>
        protected virtual string DisplayText
        {
            get { return label ?? (tooltipTitle != null ? tooltipTitle.Trim() : "#" + CommandID); }
        }

        /// <summary>
        /// Puts the wrapper's items on the ribbon; the first one shows the label.
        /// </summary>
        protected void Show(params ToolStripItem[] shown)
        {
            items.AddRange(shown);
            ShowLabel();
            ShowTooltip();
            ribbon.AddItems(shown);
        }

        protected void ShowLabel()
        {
            if (items.Count > 0)
            {
                items[0].Text = DisplayText.Replace("&", "&&");
            }
        }

        protected void Execute(PropertyKey? key, object currentValue)
        {
            if (ExecuteEvent != null)
            {
                ExecuteEvent(this, new ExecuteEventArgs(
                    key.HasValue ? new PropertyKeyRef(key.Value) : null,
                    key.HasValue ? new PropVariantRef(new PropVariant(currentValue)) : null));
            }
        }

        private void ShowTooltip()
        {
            string text = ((tooltipTitle ?? string.Empty).Trim() + Environment.NewLine + tooltipDescription).Trim();
            items.ForEach(i => i.ToolTipText = text);
        }
    }
}
