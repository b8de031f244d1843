using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace SAS {
	// A page consists of Blocks, where each Block contains objects
	// that should move as a unit.
	public class Block : List<Stamp> {
		public int Id { get; set; }

		/// <summary>
		/// Pairs with RestoreAllBounds so a tentative layout can be undone.
		/// </summary>
		public void SaveAllBounds() {
			foreach (Stamp b in this)
				b.SaveBoundsMM();
		}
		public void RestoreAllBounds() {
			foreach (Stamp b in this)
				b.RestoreBoundsMM();
		}
		// Move each object in parallel
		public void MoveAll(float dx, float dy) {
			ForEach(s => s.MoveMM(dx, dy));
		}
		public void AlignHorzIndividualRow(LayoutConfig.HorzAlignmentRowEnum horzAlignment) {
			// The default enum value is treated like LeftJustify, and nothing is moved.
			if (horzAlignment == LayoutConfig.HorzAlignmentRowEnum.LeftJustify || horzAlignment == default(LayoutConfig.HorzAlignmentRowEnum))
				return;
			// Bounds are taken once, before any row moves, so every row aligns against the block's
			// original extent rather than against rows already shifted.
			RectangleF inPageBounds = Util.CalculateTotalBounds(this, false);
			List<RectObj> toDo = new List<RectObj>(this);
			// this loop could be simplified, because after the first iteration, there will be
			// only one row, but as long as correctness is maintained, it's okay if it's not
			// optimal.
			while (toDo.Count > 0) {
				List<RectObj> currentBlockTop = Util.ExtractTopRow(toDo);
				RectangleF thisRowBounds = Util.CalculateTotalBounds(currentBlockTop, false);
				float dx = 0;

				switch (horzAlignment) {
				case LayoutConfig.HorzAlignmentRowEnum.LeftJustify:
					dx = 0;
					break;
				case LayoutConfig.HorzAlignmentRowEnum.Center:
					// Centers the row within the block; e.g. block 10..110 and row 20..60 give dx
					// = 60 - 40 = 20.
					dx = (inPageBounds.Left + inPageBounds.Right) / 2 - (thisRowBounds.Left + thisRowBounds.Right) / 2;
					break;
				case LayoutConfig.HorzAlignmentRowEnum.RightJustify:
					// LeftJustify and HorzMirror leave dx at 0, so those rows never move.
					dx = inPageBounds.Right - thisRowBounds.Right;
					break;
				case LayoutConfig.HorzAlignmentRowEnum.HorzMirror:
					dx = 0;
					break;
				}

				// align the row
				currentBlockTop.ForEach(ro => ro.MoveMM(dx, 0));
			}
		}
		public void AlignVertIndividualRow(LayoutConfig.VertAlignmentRowEnum vertAlignment) {
			// The default enum value is treated like Top, and nothing is moved.
			if (vertAlignment == LayoutConfig.VertAlignmentRowEnum.Top || vertAlignment == default(LayoutConfig.VertAlignmentRowEnum))
				return;
			// this differs from AlignHorzIndividualRow in that it aligns each item in a row independently.
			List<RectObj> toDo = new List<RectObj>(this);
			// this loop could be simplified, because after the first iteration, there will be
			// only one row, but as long as correctness is maintained, it's okay if it's not
			// optimal.
			while (toDo.Count > 0) {
				List<RectObj> currentBlockTop = Util.ExtractTopRow(toDo);
				RectangleF thisRowBounds = Util.CalculateTotalBounds(currentBlockTop, false);

				foreach (RectObj ro in currentBlockTop) {
					float dy = 0;
					switch (vertAlignment) {
					case LayoutConfig.VertAlignmentRowEnum.Top:
						dy = 0;
						break;
					case LayoutConfig.VertAlignmentRowEnum.Middle:
						// Each item is centered on the row's own middle; e.g. row 0..30 and item
						// 5..15 give dy = 15 - 10 = 5.
						dy = (thisRowBounds.Top + thisRowBounds.Bottom) / 2 - (ro.TopMM + ro.BottomMM) / 2;
						break;
					case LayoutConfig.VertAlignmentRowEnum.Bottom:
						// Bottom-aligns each item to the lowest edge in its row.
						dy = thisRowBounds.Bottom - ro.BottomMM;
						break;
					case LayoutConfig.VertAlignmentRowEnum.VertMirror:
						dy = 0;
						break;
					}
					ro.MoveMM(0, dy);
				}
			}
		}
	}

	// A BlockList allows us to implement things at the Block level, rather than at
	// the RectObj level.  The top-level list of a page is naturally a BlockList.
	public class BlockList : List<Block> {
		public BlockList() {
		}
		public BlockList(BlockList blockList) {
			// Only the list is copied; both lists share the same Block instances.
			AddRange(blockList);
		}
		public BlockList Slice(int fromIndex, int toIndex) {
			// Both indices are inclusive; if toIndex is below fromIndex, the result is empty.
			List<Block> tmp = this.Skip(fromIndex).Take(toIndex - fromIndex + 1).ToList();
			BlockList newBlockList = new BlockList();
			newBlockList.AddRange(tmp);
			return newBlockList;
		}
		public List<RectObj> GetRectObjList() {
			List<RectObj> result = new List<RectObj>();
			ForEach(b => result.AddRange(b));
			return result;
		}
		public BlockList ExtractTopRow() {
			BlockList result = new BlockList();
			List<RectObj> boundingBoxes = new List<RectObj>();
			// Make a list of Border objects corresponding to the bounding boxes of each Block.
			foreach (Block currentBlock in this) {
				RectangleF blockBounds = Util.CalculateTotalBounds(currentBlock, false);
				Border bb = new Border(new BorderSettings(), 0, 0, 1.0f);
				bb.LeftMM = blockBounds.Left;
				bb.TopMM = blockBounds.Top;
				bb.WidthMM = blockBounds.Width;
				bb.HeightMM = blockBounds.Height;
				boundingBoxes.Add(bb);
				// Set the Id number of each Block equal to that of the corresponding
				// bounding rectangle, so the Block can be found again from its bounding box.
				currentBlock.Id = bb.Id;
			}
			// See if there's anything in the top row.
			List<RectObj> topBoundingBoxList = Util.ExtractTopRow(boundingBoxes);
			Util.SortNatural(topBoundingBoxList);
			// Blocks are added in the order of topBoundingBoxList after SortNatural.
			foreach (RectObj tbb in topBoundingBoxList) {
				Block tbbBlock = this.Find(b => b.Id == tbb.Id);
				result.Add(tbbBlock);
				// Removing the blocks from this list means repeated calls peel off one row at a
				// time until the list is empty.
				Remove(tbbBlock);
			}
			return result;
		}
		public void MoveAll(float dx, float dy) {
			foreach (Block b in this)
				b.MoveAll(dx, dy);
		}
	}

	public class FindStatus {
		public PageLocation Start { get; set; }
		public PageLocation FirstFound { get; set; }

		/// <summary>
		/// FirstFound starts as null.
		/// </summary>
		public FindStatus(PageLocation start) {
			Start = start;
			FirstFound = null;
		}
	}

	// A PageLocation identifies a position within the document, ordered by
	// page, then vertical and horizontal location, then selection start.
	public class PageLocation : System.IComparable {
		public int PageIndex { get; set; }
		public Point Location { get; set; }
		public int SelectionStart { get; set; }

		public PageLocation(int pageIndex, Point location, int selectionStart) {
			PageIndex = pageIndex;
			Location = location;
			SelectionStart = selectionStart;
		}
		/// <summary>
		/// A null argument sorts before any location, and any other non-PageLocation type throws.
		/// </summary>
		public int CompareTo(object obj) {
			if (obj == null)
				return 1;
			PageLocation other = obj as PageLocation;
			if (other != null) {
				if (PageIndex < other.PageIndex)
					return -1;
				else if (PageIndex > other.PageIndex)
					return 1;
				// Y is compared before X, so positions on a page are ordered top to bottom, then
				// left to right.
				if (Location.Y < other.Location.Y)
					return -1;
				else if (Location.Y > other.Location.Y)
					return 1;
				if (Location.X < other.Location.X)
					return -1;
				else if (Location.X > other.Location.X)
					return 1;
				// SelectionStart only breaks ties between positions at the same page and point.
				if (SelectionStart < other.SelectionStart)
					return -1;
				else if (SelectionStart > other.SelectionStart)
					return 1;
				else
					return 0;
			}
			else
				throw new System.ArgumentException("Object is not a PageLocation");
		}
	}
}
