// Stand-in for the Windows Ribbon framework: a spinner, shown as its label and a text box holding
// DecimalValue with DecimalPlaces decimals and FormatString after it. A value entered there (Enter
// or leaving the box), or stepped by Increment with the Up and Down keys, becomes DecimalValue and
// raises ExecuteEvent when it changes it. Values are kept between MinValue and MaxValue.
using System;
using System.Globalization;
using System.Windows.Forms;
using RibbonLib.Interop;

namespace RibbonLib.Controls
{
    public class RibbonSpinner : BaseRibbonControl
    {
        private readonly ToolStripTextBox textBox = new ToolStripTextBox();
        private decimal decimalValue;
        private uint decimalPlaces;
        private string formatString;
        private string representativeString;

        public RibbonSpinner(Ribbon ribbon, uint commandId)
            : base(ribbon, commandId)
        {
            MinValue = decimal.MinValue;
            MaxValue = decimal.MaxValue;
            textBox.KeyDown += textBox_KeyDown;
            textBox.Leave += delegate { Commit(ParseText()); };
            // This stub shows no spin buttons, unlike the Windows Ribbon spinner, which has up and
            // down buttons beside its box; here only the Up and Down keys in the text box step the
            // value by Increment.
            Show(new ToolStripLabel(), textBox);
            ShowValue();
        }

        public decimal DecimalValue
        {
            get { return decimalValue; }
            set
            {
                decimalValue = Math.Min(MaxValue, Math.Max(MinValue, value));
                ShowValue();
            }
        }

        public decimal MinValue { get; set; }

        public decimal MaxValue { get; set; }

        public decimal Increment { get; set; }

        public uint DecimalPlaces
        {
            get { return decimalPlaces; }
            set
            {
                decimalPlaces = value;
                ShowValue();
            }
        }

        public string FormatString
        {
            get { return formatString; }
            set
            {
                formatString = value;
                ShowValue();
                FitWidth();
            }
        }

        /// <summary>
        /// The widest text the spinner shows; it sets the width of the text box.
        /// </summary>
        public string RepresentativeString
        {
            get { return representativeString; }
            set
            {
                representativeString = value;
                FitWidth();
            }
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
            {
                decimal? value = ParseText();
                if (value.HasValue && e.KeyCode != Keys.Enter)
                {
                    value += e.KeyCode == Keys.Up ? Increment : -Increment;
                }
                Commit(value);
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private decimal? ParseText()
        {
            string text = textBox.Text;
            if (!string.IsNullOrEmpty(formatString) && formatString.Trim().Length > 0)
            {
                text = text.Replace(formatString.Trim(), string.Empty);
            }
            decimal value;
            return decimal.TryParse(text.Trim(), NumberStyles.Number, CultureInfo.CurrentCulture, out value) ? value : (decimal?)null;
        }

        private void Commit(decimal? value)
        {
            decimal oldValue = decimalValue;
            if (value.HasValue)
            {
                DecimalValue = value.Value;
            }
            ShowValue();
            if (decimalValue != oldValue)
            {
                Execute(RibbonProperties.DecimalValue, decimalValue);
            }
        }

        private void ShowValue()
        {
            textBox.Text = decimalValue.ToString("F" + decimalPlaces, CultureInfo.CurrentCulture) + formatString;
        }

        private void FitWidth()
        {
            if (!string.IsNullOrEmpty(representativeString))
            {
                textBox.AutoSize = false;
                textBox.Width = TextRenderer.MeasureText(representativeString + formatString, textBox.Font).Width + 20;
            }
        }
    }
}
