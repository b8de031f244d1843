// Stand-in for the Windows Ribbon framework: the font control. Its item shows the font family and
// size; clicking it opens a font dialog, whose choice becomes Family, Size, Bold, Italic,
// Underline, Strikethrough and ForegroundColor before ExecuteEvent is raised (Key FontProperties).
using System.Drawing;
using System.Windows.Forms;
using RibbonLib.Interop;

namespace RibbonLib.Controls
{
    /// <summary>
    /// The Windows Ribbon font control shows family and size boxes and style buttons on the ribbon
    /// itself. This stub shows one button that opens a font dialog instead, and the dialog never
    /// changes VerticalPositioning or BackgroundColor.
    /// </summary>
    public class RibbonFontControl : BaseRibbonControl
    {
        private string family = string.Empty;
        private decimal size;

        public RibbonFontControl(Ribbon ribbon, uint commandId)
            : base(ribbon, commandId)
        {
            ToolStripButton button = new ToolStripButton();
            button.Click += delegate { ChooseFont(); };
            Show(button);
        }

        public string Family
        {
            get { return family; }
            set
            {
                family = value;
                ShowLabel();
            }
        }

        public decimal Size
        {
            get { return size; }
            set
            {
                size = value;
                ShowLabel();
            }
        }

        public FontProperties Bold { get; set; }

        public FontProperties Italic { get; set; }

        public FontUnderline Underline { get; set; }

        public FontProperties Strikethrough { get; set; }

        public FontVerticalPosition VerticalPositioning { get; set; }

        public Color ForegroundColor { get; set; }

        public Color BackgroundColor { get; set; }

        protected override string DisplayText
        {
            get { return string.IsNullOrEmpty(family) ? Label ?? "Aa" : family + " " + size.ToString("0.#"); }
        }

        private void ChooseFont()
        {
            using (FontDialog dialog = new FontDialog())
            {
                dialog.ShowColor = true;
                dialog.Color = ForegroundColor;
                if (!string.IsNullOrEmpty(family) && size > 0)
                {
                    FontStyle style = (Bold == FontProperties.Set ? FontStyle.Bold : 0)
                        | (Italic == FontProperties.Set ? FontStyle.Italic : 0)
                        | (Underline == FontUnderline.Set ? FontStyle.Underline : 0)
                        | (Strikethrough == FontProperties.Set ? FontStyle.Strikeout : 0);
                    dialog.Font = new Font(family, (float)size, style);
                }
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    Font font = dialog.Font;
                    Family = font.FontFamily.Name;
                    Size = (decimal)font.SizeInPoints;
                    Bold = font.Bold ? FontProperties.Set : FontProperties.NotSet;
                    Italic = font.Italic ? FontProperties.Set : FontProperties.NotSet;
                    Underline = font.Underline ? FontUnderline.Set : FontUnderline.NotSet;
                    Strikethrough = font.Strikeout ? FontProperties.Set : FontProperties.NotSet;
                    ForegroundColor = dialog.Color;
                    Execute(RibbonProperties.FontProperties, null);
                }
            }
        }
    }
}
