namespace SAS
{
    /// <summary>
    /// PreserveRows keeps every row of a group as it is; SplitRowsIfNecessary keeps the rows and
    /// only wraps a row that is too wide; MinimizeRows lets the frames flow on from row to row.
    /// </summary>
    public enum LayoutMethodEnum
    {
        PreserveRows,
        SplitRowsIfNecessary,
        MinimizeRows
    }
}
