/*
 * Hosts a ScaleTrackBar in tool strips and status strips, passing range, step and value settings
 * straight through to it. The base class calls the subscribe and unsubscribe overrides, which
 * relay the hosted control's OnValueChanged to this item's own OnValueChanged with the original
 * sender.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms.Design;

namespace SAS
{
    [DesignerCategory("code")]
    [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.ToolStrip | ToolStripItemDesignerAvailability.StatusStrip)]
    public class ToolStripScaleTrackBar : ToolStripControlHost
    {
        public ToolStripScaleTrackBar() : base(CreateControlInstance())
        {

        }

        /// <summary>
        /// The base class holds the control created by CreateControlInstance, so this cast yields
        /// that ScaleTrackBar.
        /// </summary>
        public ScaleTrackBar ScaleTrackBar
        {
            get
            {
                return Control as ScaleTrackBar;
            }
        }

        static Control CreateControlInstance()
        {
            return new ScaleTrackBar();
        }


        [DefaultValue(0)]
        public int Value
        {
            get { return ScaleTrackBar.Value; }
            // Clamps into Minimum..Maximum before forwarding: with 0..100, 150 becomes 100 and -5
            // becomes 0.
            set { ScaleTrackBar.Value = Math.Min(Math.Max(value, Minimum), Maximum); }
        }

        [DefaultValue(0)]
        public int Minimum
        {
            get { return ScaleTrackBar.Minimum; }
            set { ScaleTrackBar.Minimum = value; }
        }

        [DefaultValue(100)]
        public int Maximum
        {
            get { return ScaleTrackBar.Maximum; }
            set { ScaleTrackBar.Maximum = value; }
        }

        [DefaultValue(1)]
        public int SmallChange
        {
            get { return ScaleTrackBar.SmallChange; }
            set { ScaleTrackBar.SmallChange = value; }
        }

        [DefaultValue(10)]
        public int LargeChange
        {
            get { return ScaleTrackBar.LargeChange; }
            set { ScaleTrackBar.LargeChange = value; }
        }

        /// <summary>
        /// This is a field, not an event, so callers can assign it directly as well as combine
        /// handlers with +=.
        /// </summary>
        public EventHandler<EventArgs> OnValueChanged;

        protected override void OnSubscribeControlEvents(Control control)
        {
            base.OnSubscribeControlEvents(control);
            var trackBar = ((ScaleTrackBar)control);
            trackBar.OnValueChanged += new EventHandler<EventArgs>(trackBar_ValueChanged);
        }

        protected override void OnUnsubscribeControlEvents(Control control)
        {
            base.OnUnsubscribeControlEvents(control);
            var trackBar = ((ScaleTrackBar)control);
            // A new delegate for the same instance method compares equal to the one added, so this
            // removes the earlier subscription.
            trackBar.OnValueChanged -= new EventHandler<EventArgs>(trackBar_ValueChanged);
        }

        void trackBar_ValueChanged(object sender, EventArgs e)
        {
            // Without handlers the field is null, and invoking it would throw.
            if (OnValueChanged != null)
            {
                OnValueChanged(sender, e);
            }
        }

        public void Decrease()
        {
            ScaleTrackBar.Decrease();
        }

        public void Increase()
        {
            ScaleTrackBar.Increase();
        }
    }
}
