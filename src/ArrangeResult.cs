namespace SAS
{
    /// <summary>
    /// Outcome of arranging a group of stamps in the empty spaces of a page.
    /// </summary>
    public class ArrangeResult
    {
        public ArrangeResultCodeEnum ResultCode { get; set; }

        /// <summary>
        /// Index, in the list of empty spaces tried, of the space the group was (or would be)
        /// placed in.
        /// </summary>
        public int EmptySpaceIndex { get; set; }

        public int NumberOfStampsArranged { get; set; }

        public int TotalNumberOfStampsArranged { get; set; }

        /// <summary>
        /// Number of source rows whose last frame was placed.
        /// </summary>
        public int NumberOfRowsArranged { get; set; }

        /// <summary>
        /// Number of rows the arranged group takes, wrapped rows included.
        /// </summary>
        public int NewNumberOfRows { get; set; }
    }
}
