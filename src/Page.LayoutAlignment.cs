using System.Collections.Generic;
using System.Drawing;

namespace SAS
{
	public partial class Page
	{
		#region Layout alignment

		/// <summary>
		/// Aligns the rows of one block against each other, as the layout's row alignment says.
		/// The surrounding border is the one the row of blocks was aligned in.
		/// </summary>
		private void AlignHorzRectObjList(Block block, LayoutConfig layoutConfig, RectangleF border)
		{
			block.AlignHorzIndividualRow(layoutConfig.HorzAlignmentRow);
		}

		/// <summary>
		/// Aligns all blocks between top and bottom as the layout's group alignment says, then the
		/// frames of each row within their row. VertMirror moves the blocks toward the middle of
		/// their surrounding border, but never past the given top or bottom.
		/// </summary>
		private void AlignVertBlockList(LayoutConfig layoutConfig, BlockList blockList, float left, float top, float right, float bottom)
		{
			List<RectObj> rectObjList = blockList.GetRectObjList();
			RectangleF border = FindSurroundingBorder(rectObjList);
			RectangleF totalBounds = Util.CalculateTotalBounds(rectObjList, false);
			switch (layoutConfig.VertAlignmentGroup)
			{
				case LayoutConfig.VertAlignmentGroupEnum.VertMirror:
					{
						float deltaCenterY = ((border.Top + border.Bottom) / 2) - ((totalBounds.Top + totalBounds.Bottom) / 2);
						float deltaY = deltaCenterY >= 0 ? System.Math.Min(deltaCenterY, bottom - totalBounds.Bottom) : System.Math.Max(deltaCenterY, top - totalBounds.Top);
						blockList.MoveAll(0, deltaY);
						break;
					}
				case LayoutConfig.VertAlignmentGroupEnum.Middle:
					{
						blockList.MoveAll(0, ((top + bottom) / 2) - ((totalBounds.Top + totalBounds.Bottom) / 2));
						break;
					}
				case LayoutConfig.VertAlignmentGroupEnum.Bottom:
					{
						blockList.MoveAll(0, bottom - totalBounds.Bottom);
						break;
					}
			}
			foreach (Block block in blockList)
			{
				block.AlignVertIndividualRow(layoutConfig.VertAlignmentRow);
			}
		}

		#endregion Layout alignment
	}
}
