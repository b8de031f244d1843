/*
 * Eight triangle directions, listed clockwise starting from toTop, the zero default.
 */
namespace SAS
{
    public enum TriangleOrientationEnum
    {
        toTop,
        toTopRight,
        toRight,
        toBottomRight,
        toBottom,
        toBottomLeft,
        toLeft,
        toTopLeft
    }
}
