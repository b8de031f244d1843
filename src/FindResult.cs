/*
 * Reports a search step's outcome as a page location plus two flags: whether to confirm continuing
 * from the beginning or end, and whether searching has finished.
 */
namespace SAS
{
    public class FindResult
    {
        public PageLocation PageLocation { get; set; }
        public bool ConfirmContinueFromBeginningOrEnd { get; set; }
        public bool SearchCompleted { get; set; }

        public FindResult(PageLocation pageLocation, bool confirmContinueFromBeginningOrEnd, bool searchCompleted)
        {
            this.PageLocation = pageLocation;
            ConfirmContinueFromBeginningOrEnd = confirmContinueFromBeginningOrEnd;
            SearchCompleted = searchCompleted;
        }
    }
}
