/*
 * None, the zero default, plus six top or bottom, left, center or right positions.
 */
namespace SAS
{
    public enum PageNumberLocationEnum
    {
        None,
        TopLeft,
        TopCenter,
        TopRight,
        BottomLeft,
        BottomCenter,
        BottomRight
    }
}
