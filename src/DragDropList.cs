/*
 * Holds the state of one drag-and-drop operation: the dragged RectObj objects, a mouse offset, and
 * snap and grid corrections that the constructor sets to zero so that callers can add to them at
 * once.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows;

namespace SAS
{
    public class DragDropList
    {
        public System.Drawing.Point RelativeMousePosition { get; set; }
        public List<RectObj> RectObjList { get; set; }
        public PointF SnapCorrection { get; set; }
        public PointF GridCorrection { get; set; }
        public bool SourceIsExternal { get; set; }
        public bool CanBeDeleted { get; set; }
        public DragDropList()
        {
            RectObjList = new List<RectObj>();
            SnapCorrection = new PointF(0, 0);
            GridCorrection = new PointF(0, 0);
            RelativeMousePosition = System.Drawing.Point.Empty;
        }
    }
}
