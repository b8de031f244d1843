/*
 * Holds a year as text plus an item count; Year parses the text, giving 0 for null, blank,
 * non-numeric or out-of-range input, so "1998" yields 1998.
 */
namespace SAS.CatalogClasses
{
    public class CatalogYear
    {
        public string  YearString { get; set; }
        public int     ItemCount  { get; set; }

        public int Year 
        { 
            get 
            { 
                int result;
                if (!int.TryParse(YearString, out result))
                    return 0;
                return result;
            } 
        }
    }
}
