/*
 * Wraps a TrackBar with a percentage label and two owner-drawn buttons, so a value can be picked
 * by dragging or stepped by clicking. The range and step properties pass straight through to the
 * inner track bar. Every change goes through the track bar's ValueChanged handler, whether it
 * comes from a drag, a button or the Value setter. That handler refreshes the label and forwards
 * the change to OnValueChanged. The buttons call Increase and Decrease, which snap the value to
 * multiples of SmallChange.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SAS
{
    //Track bar controller used for zoom control
    public partial class ScaleTrackBar : UserControl
    {
        /// <summary>
        /// Subscribers receive the inner track bar as sender, not this control.
        /// </summary>
        public EventHandler<EventArgs> OnValueChanged;

        public int Value
        {
            get
            {
                return this.trackBar.Value;
            }
            set
            {
                // TrackBar throws ArgumentOutOfRangeException for values outside Minimum..Maximum.
                trackBar.Value = value;
            }
        }

        public int Minimum
        {
            get
            {
                return this.trackBar.Minimum;
            }
            set
            {
                this.trackBar.Minimum = value;
            }
        }

        public int Maximum
        {
            get
            {
                return this.trackBar.Maximum;
            }
            set
            {
                this.trackBar.Maximum = value;
            }
        }

        public int SmallChange
        {
            get
            {
                return this.trackBar.SmallChange;
            }
            set
            {
                this.trackBar.SmallChange = value;
            }
        }

        public int LargeChange
        {
            get
            {
                return this.trackBar.LargeChange;
            }
            set
            {
                this.trackBar.LargeChange = value;
            }
        }

        public ScaleTrackBar()
        {
            InitializeComponent();
            // AutoSize must be off, or the track bar keeps its own height and ignores the 22
            // below.
            trackBar.AutoSize = false;
            trackBar.Height = 22;

            trackBar.TickStyle = TickStyle.None;
            trackBar.BackColor = Color.FromArgb(241, 237, 237);
			label1.BackColor = Color.FromArgb(241, 237, 237);
        }

        private void trackBar1_ValueChanged(object sender, EventArgs e)
        {
            // Shows the raw value with a percent sign, so 100 reads "100%".
            label1.Text = String.Format("{0}%", trackBar.Value);
            if (OnValueChanged != null)
            {
                OnValueChanged.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Steps down to the previous multiple of SmallChange, clamped at Minimum: with SmallChange
        /// 10, Value 47 has remainder 7 and goes to 40, while 40 goes to 30.
        /// </summary>
        public void Decrease()
        {
            int changeBy = this.SmallChange;
            if ((trackBar.Value % this.SmallChange) != 0)
            {
                changeBy = trackBar.Value % this.SmallChange;
            }
            trackBar.Value = Math.Max(trackBar.Value - changeBy, this.Minimum);
        }

        /// <summary>
        /// Steps up to the next multiple of SmallChange, clamped at Maximum: with SmallChange 10,
        /// Value 47 moves by 10 - 7 = 3 to 50, while 50 goes to 60.
        /// </summary>
        public void Increase()
        {
            int changeBy = this.SmallChange;
            if ((trackBar.Value % this.SmallChange) != 0)
            {
                changeBy = this.SmallChange - (trackBar.Value % this.SmallChange);
            }
			trackBar.Value = Math.Min(trackBar.Value + changeBy, this.Maximum);
        }

        private void decreaseButton_Click(object sender, EventArgs e)
        {
            Decrease();
        }

        private void increaseButton_Click(object sender, EventArgs e)
        {
            Increase();
        }
    }
}
