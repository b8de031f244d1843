using System;
using System.Drawing;
using System.Windows.Forms;

namespace SAS.Forms
{
    /// <summary>
    /// A RichTextBox whose background keeps the colour it was given when it is disabled or made
    /// read-only, instead of turning to the system's grey.
    /// </summary>
    public class RichTextBoxFixedBackGroundColor : RichTextBox
    {
        protected Color fixedBackColor = SystemColors.Window;

        public override Color BackColor
        {
            get { return fixedBackColor; }
            set
            {
                fixedBackColor = value;
                base.BackColor = value;
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            RestoreBackColor();
        }

        protected override void OnReadOnlyChanged(EventArgs e)
        {
            base.OnReadOnlyChanged(e);
            RestoreBackColor();
        }

        /// <summary>
        /// The control sets its own grey when its state changes; the colour is set again, through
        /// another value, because setting an equal colour does nothing.
        /// </summary>
        protected void RestoreBackColor()
        {
            base.BackColor = (fixedBackColor == Color.Black) ? Color.White : Color.Black;
            base.BackColor = fixedBackColor;
        }
    }
}
