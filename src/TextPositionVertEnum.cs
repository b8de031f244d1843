/*
 * Three vertical text positions; pvTop is the zero default value.
 */
namespace SAS
{
    public enum TextPositionVertEnum
    {
        pvTop,
        pvCenter,
        pvBottom
    }
}
