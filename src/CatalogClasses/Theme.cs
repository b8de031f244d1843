/*
 * Plain data record pairing a string theme id and name with an item count.
 */
namespace SAS.CatalogClasses
{
    public class Theme
    {
        public string  ThemeId    { get; set; }
        public string  ThemeName  { get; set; }
        public int     ItemCount  { get; set; }
    }
}
