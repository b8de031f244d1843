/*
 * Eight handle positions around a rectangle, listed clockwise starting from its top-left corner.
 */
namespace SAS
{
    public enum MouseHandleEnum
    {
        TopLeft,
        Top,
        TopRight,
        Right,
        BottomRight,
        Bottom,
        BottomLeft,
        Left
    }
}
