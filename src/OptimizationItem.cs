using System.Collections.Generic;
using System.Drawing;

namespace SAS
{
    /// <summary>
    /// A run of blocks that are placed together, with the empty spaces (in mm) they may use.
    /// </summary>
    public class OptimizationItem
    {
        public BlockList BlockList { get; set; }

        public List<RectangleF> EmptySpaceList { get; set; }

        public OptimizationItem(BlockList blockList, List<RectangleF> emptySpaceList)
        {
            BlockList = blockList;
            EmptySpaceList = emptySpaceList;
        }
    }
}
