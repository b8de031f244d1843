namespace SAS
{
    /// <summary>
    /// A file of the recent list; a pinned one stays on the list however many files follow.
    /// </summary>
    public class RecentItem
    {
        public string FileName { get; set; }
        public bool Pinned { get; set; }
    }
}
