namespace SAS
{
    /// <summary>
    /// What a find request does with a match: only select it, replace it, or replace every match.
    /// </summary>
    public enum FindActionEnum
    {
        Find,
        Replace,
        ReplaceAll
    }
}
