/*
 * Plain data record holding a catalog's string id, name and item count.
 */
namespace SAS.CatalogClasses
{
    public class Catalog
    {
        public string  CatalogId   { get; set; }
        public string  CatalogName { get; set; }
        public int     ItemCount   { get; set; }
    }
}
