/*
 * Two length units, centimetres and inches; CM is the zero default value.
 */
namespace SAS
{
    public enum MeasurementUnitEnum
    {
        CM,
        INCH
    }
}
