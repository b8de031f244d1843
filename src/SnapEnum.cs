/*
 * Six snap targets: four edges plus horizontal and vertical centres.
 */
namespace SAS
{
    public enum SnapEnum
    {
        snLeft,
        snRight,
        snTop,
        snBottom,
        snCenterHorz,
        snCenterVert
    }
}
