/*
 * Plain data record pairing a string color id and name with an item count.
 */
namespace SAS.CatalogClasses
{
    public class ColorColnect
    {
        public string  ColorId    { get; set; }
        public string  ColorName  { get; set; }
        public int     ItemCount  { get; set; }
    }
}
