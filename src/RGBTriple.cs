/*
 * Mutable value type holding three byte color channels, each ranging 0 to 255.
 */
namespace SAS
{
    public struct RGBTriple
    {
        public byte Red;
        public byte Green;
        public byte Blue;
    }
}
