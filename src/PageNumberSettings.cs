/*
 * Text settings for page numbers. The base constructor runs first, then these lines replace its
 * font family, size and colour with Courier New, 12 and black.
 */
using System.Drawing;

namespace SAS
{
    public class PageNumberSettings : TextSettings
    {
        protected static string PAGE_NUMBER_FONT_FAMILY = "Courier New";
        protected static float PAGE_NUMBER_FONT_SIZE = 12f;
        protected static Color PAGE_NUMBER_FONT_COLOR = Color.Black;

        public PageNumberSettings()
        {
            this.FontSize = PAGE_NUMBER_FONT_SIZE;
            this.FontFamily = PAGE_NUMBER_FONT_FAMILY;
            this.FontColor = PAGE_NUMBER_FONT_COLOR;
        }
    }
}
