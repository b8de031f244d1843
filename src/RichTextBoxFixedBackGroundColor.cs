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

        /// <summary>
        /// Mono's RichTextBox reads the paragraph mark that ends every RTF it writes as a line break
        /// of its own, so each copy, undo or load of a text would add an empty line; there that
        /// break is taken off again.
        /// </summary>
        public new string Rtf
        {
            get { return base.Rtf; }
            set
            {
                base.Rtf = value;
                if (Type.GetType("Mono.Runtime") != null && TextLength > 0 && Text[TextLength - 1] == '\n')
                {
                    Select(TextLength - 1, 1);
                    SelectedText = string.Empty;
                }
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
