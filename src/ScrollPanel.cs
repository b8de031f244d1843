using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SAS
{
    /// <summary>
    /// This class adds a special method for scrolling content  into the view.
    /// </summary>
    public class ScrollPanel : Panel
    {
        /// <summary>
        /// Used internally to allow ScrollControlIntoView if enabled manually.
        /// </summary>
        public bool scrollControlIntoViewEnabled = false;

        private IContainer components;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScrollPanel"/> class.
        /// </summary>
        public ScrollPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Scrolls the specified child control into view.
        /// </summary>
        /// <param name="activeControl">The activeControl.</param>
        /// <returns></returns>
        protected override Point ScrollToControl(Control activeControl)
        {
            if (scrollControlIntoViewEnabled)
            {
                return base.ScrollToControl(activeControl);
            }
            else
            {
                return DisplayRectangle.Location;
            }
        }

        /// <summary>
        /// Forces the control into the view.
        /// </summary>
        /// <param name="control">The control.</param>
        public void ForceScrollControlIntoView(Control control)
        {
            scrollControlIntoViewEnabled = true;
            ScrollControlIntoView(control);
            scrollControlIntoViewEnabled = false;
            // Reported as a scroll by the user is, so what follows the view (the rulers) follows it
            OnScroll(new ScrollEventArgs(ScrollEventType.ThumbPosition, VerticalScroll.Value, ScrollOrientation.VerticalScroll));
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.Paint" /> event.
        /// </summary>
        /// <param name="pe">A  <see cref="T:System.Windows.Forms.PaintEventArgs" /> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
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
