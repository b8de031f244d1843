/*
 * Holds a RoId and ZOrder integer pair; both stay settable after construction.
 */
namespace SAS
{
    public class ZOrderItem
    {
        public int RoId { get; set; }
        public int ZOrder { get; set; }
        public ZOrderItem(int roId, int zOrder)
        {
            RoId = roId;
            ZOrder = zOrder;
        }
    }
}
