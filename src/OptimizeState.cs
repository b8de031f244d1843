using System.Collections.Generic;
using System.Drawing;

namespace SAS
{
    /// <summary>
    /// The optimization items of one attempt, in placing order.
    /// </summary>
    public class OptimizeState : List<OptimizationItem>
    {
        /// <summary>
        /// Copies the items with their own empty space lists, so narrowing the spaces of the copy
        /// leaves this state as it was. The blocks are shared.
        /// </summary>
        public OptimizeState Copy()
        {
            OptimizeState result = new OptimizeState();
            ForEach(o => result.Add(new OptimizationItem(o.BlockList, new List<RectangleF>(o.EmptySpaceList))));
            return result;
        }
    }
}
