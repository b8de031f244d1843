/*
 * Three polygon orientation choices; poEdgeDown is zero and therefore the default.
 */
namespace SAS
{
    public enum PolygonOrientationEnum
    {
        poEdgeDown,
        poPointDown,
        poAngle
    }
}
