namespace SAS
{
    /// <summary>
    /// Axis along which a selection is centred in its surrounding border or on the page.
    /// </summary>
    public enum CenterEnum
    {
        ceHorizontal,
        ceVertical
    }
}
