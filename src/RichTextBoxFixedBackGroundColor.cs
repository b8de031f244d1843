using System;
using System.Drawing;
using System.Windows.Forms;

namespace SAS.Forms
{
    /// <summary>
    /// A RichTextBox whose background keeps the colour it was given when it is disabled or made
    /// read-only, instead of turning to the system's grey. Under Mono it also reports the size of
    /// its contents, at its zoom, as the Windows box does.
    /// </summary>
    public class RichTextBoxFixedBackGroundColor : RichTextBox
    {
        /// <summary>
        /// Mono's RichTextBox never raises ContentsResized, by which a Text sizes itself to its
        /// contents. There the contents are measured after each change of the text and reported
        /// the same way.
        /// </summary>
        private static readonly bool raisesContentsResized = Type.GetType("Mono.Runtime") == null;
        private static RichTextBox measureBox;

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
                    // Emptied so, Mono's box throws on reading SelectionFont until the caret is
                    // set again.
                    if (TextLength == 0)
                    {
                        Select(0, 0);
                    }
                }
            }
        }

        public new float ZoomFactor
        {
            get { return base.ZoomFactor; }
            set
            {
                base.ZoomFactor = value;
                if (!raisesContentsResized)
                {
                    OnContentsResized(new ContentsResizedEventArgs(MeasureContents()));
                }
            }
        }

        /// <summary>
        /// A change of font changes the size of the contents as a change of text does.
        /// </summary>
        public new Font SelectionFont
        {
            get { return base.SelectionFont; }
            set
            {
                base.SelectionFont = value;
                if (!raisesContentsResized)
                {
                    OnContentsResized(new ContentsResizedEventArgs(MeasureContents()));
                }
            }
        }

        /// <summary>
        /// The Windows box reports its size once it is made, so an empty text has its line's height.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (!raisesContentsResized)
            {
                OnContentsResized(new ContentsResizedEventArgs(MeasureContents()));
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (!raisesContentsResized)
            {
                OnContentsResized(new ContentsResizedEventArgs(MeasureContents()));
            }
        }

        /// <summary>
        /// The size the contents need at the box's zoom, laid out on a copy: the widest line end,
        /// and the top of the line that follows the last one.
        /// </summary>
        protected Rectangle MeasureContents()
        {
            if (measureBox == null)
            {
                measureBox = new RichTextBox { WordWrap = false, ScrollBars = RichTextBoxScrollBars.None, BorderStyle = BorderStyle.None };
                measureBox.CreateControl();
            }
            measureBox.Rtf = Rtf;
            if (!measureBox.Text.EndsWith("\n"))
            {
                measureBox.Select(measureBox.TextLength, 0);
                measureBox.SelectedText = "\n";
            }

            string text = measureBox.Text;
            int width = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\n')
                {
                    width = Math.Max(width, measureBox.GetPositionFromCharIndex(i).X);
                }
            }
            // Mono lays out without the zoom, so the size is zoomed here. The width is 3 px at least:
            // a box scrolled sideways (its text set while it was narrower) that is narrower than that
            // scrolls back by a third of its width, nothing, for ever once its caret goes to the start.
            return new Rectangle(0, 0, Math.Max(3, (int)Math.Ceiling((width + 1) * ZoomFactor)), (int)Math.Ceiling(measureBox.GetPositionFromCharIndex(text.Length).Y * ZoomFactor));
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
