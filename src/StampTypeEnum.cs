/*
 * Five stamp shape kinds; Diamond is the zero default value.
 */
namespace SAS
{
    public enum StampTypeEnum
    {
        Diamond,
        Oval,
        Polygon,
        Rect,
        Triangle
    }
}
