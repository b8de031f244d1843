/*
 * Plain data record pairing a string country id and name with an item count.
 */
namespace SAS.CatalogClasses
{
    public class Country
    {
        public string  CountryId    { get; set; }
        public string  CountryName  { get; set; }
        public int     ItemCount    { get; set; }
    }
}
