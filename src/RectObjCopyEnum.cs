/*
 * Three copy modes, cpDragDrop, cpTemplate and cpNormal; cpDragDrop is the zero default.
 */
namespace SAS
{
    public enum RectObjCopyEnum
    {
        cpDragDrop,
        cpTemplate,
        cpNormal
    }
}
