/*
 * Two page sides; ptLeft is zero, so it is the default value.
 */
namespace SAS
{
    public enum PageTypeEnum
    {
        ptLeft,
        ptRight
    }
}
