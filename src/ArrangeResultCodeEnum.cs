namespace SAS
{
    /// <summary>
    /// Success = 0 is the default, so a fresh ArrangeResult counts as successful until a frame
    /// does not fit: ErrorHorizontal when it is too wide, ErrorVertical when it is too high.
    /// </summary>
    public enum ArrangeResultCodeEnum
    {
        Success,
        ErrorHorizontal,
        ErrorVertical
    }
}
