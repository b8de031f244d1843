namespace SAS
{
    /// <summary>
    /// The album property a field shows. Title = 0 is the default.
    /// </summary>
    public enum FieldTypeEnum
    {
        Title,
        Subject,
        Author,
        Description
    }
}
