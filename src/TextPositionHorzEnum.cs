/*
 * Three horizontal text positions; phLeft is the zero default value.
 */
namespace SAS
{
    public enum TextPositionHorzEnum
    {
        phLeft,
        phCenter,
        phRight
    }
}
