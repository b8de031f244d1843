namespace SAS
{
    /// <summary>
    /// Search direction. All searches forwards through the whole album; Backwards searches up.
    /// </summary>
    public enum FindDirectionEnum
    {
        Forwards,
        Backwards,
        All
    }
}
