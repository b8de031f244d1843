using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SAS
{
    /// <summary>
    /// Buttons that are used to scale up or down the stamp preview.
    /// </summary>
    public class ScaleButton : Button
    {
        /// <summary>
        /// Timer that is used for autoclicks when the mouse in pressed on the button.
        /// </summary>
        private static Timer repeatButtonTimer;

        /// <summary>
        /// Field used internally to see if the mouse is still pressed or not.
        /// </summary>
        private bool mousingUp;
        private string ownerDrawText;
        private int offsetY;

        private IContainer components;

        /// <summary>
        /// Gets or sets the displayed on the button that is drawn by the parent.
        /// </summary>
        /// <value>
        /// The text on a owner drawn button.
        /// </value>
        public string OwnerDrawText
        {
            get
            {
                return ownerDrawText;
            }
            set
            {
                ownerDrawText = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the vertical offset of the text that is drawn by the parent.
        /// </summary>
        /// <value>
        /// The offset Y.
        /// </value>
        public int OffsetY
        {
            get
            {
                return offsetY;
            }
            set
            {
                offsetY = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Initializes the <see cref="ScaleButton"/> class.
        /// </summary>
        static ScaleButton()
        {
            // One timer is shared by every ScaleButton. Each press attaches that button's own
            // handler, so only the pressed button repeats.
            repeatButtonTimer = new Timer();
            // 250 ms gives about four clicks a second while the left button is held.
            repeatButtonTimer.Interval = 250;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScaleButton"/> class.
        /// </summary>
        public ScaleButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Paint" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Owner-drawn text is used only when Text is empty, so a set Text always wins and the
            // two are never drawn together.
            if (string.IsNullOrEmpty(Text) && !string.IsNullOrEmpty(ownerDrawText))
            {
                StringFormat drawFormat = new StringFormat();
                drawFormat.Alignment = StringAlignment.Center;
                drawFormat.LineAlignment = StringAlignment.Center;
                Rectangle bounds = ClientRectangle;
                // The text stays centred horizontally and is moved down by OffsetY pixels, or up
                // when it is negative.
                bounds.Offset(0, offsetY);
                e.Graphics.DrawString(ownerDrawText, Font, new SolidBrush(ForeColor), bounds, drawFormat);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseDown" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left)
            {
                // Generate just one click at first
                OnClick(EventArgs.Empty);

                // The handler is removed again on left mouse-up. Without that, each press would
                // add one more handler and every tick would click several times.
                repeatButtonTimer.Tick += new EventHandler(repeatButtonTimer_Tick);
                repeatButtonTimer.Start();
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseUp" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Button raises Click from its mouse-up. This flag blocks that click, because the
            // press already gave its click on mouse down.
            mousingUp = true;

            base.OnMouseUp(e);

            if (e.Button == MouseButtons.Left)
            {
                // Only a left mouse-up ends the repetition, matching the left-only start.
                repeatButtonTimer.Stop();
                repeatButtonTimer.Tick -= repeatButtonTimer_Tick;
            }

            // Reset after base.OnMouseUp so that later ticks and calls to OnClick go through
            // again.
            mousingUp = false;
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Click" /> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnClick(EventArgs e)
        {
            if (mousingUp)
            {
                return;
            }

            base.OnClick(e);
        }

        /// <summary>
        /// Handles the Tick event of the repeatButtonTimer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void repeatButtonTimer_Tick(object sender, EventArgs e)
        {
            // Each tick counts as one more click until mouse-up stops the timer.
            OnClick(EventArgs.Empty);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
