/*
 * Lays out stamps on an album page, with positions and sizes in millimetres. It can build a group
 * of stamps from a configuration, find free rectangles on the page by cutting away every object
 * already on it, place a group row by row into the best free rectangle, and run a backtracking
 * pass that spreads blocks of stamps over the free spaces. ArrangeGroup goes through
 * TryArrangeGroup, GetEmptySpaceList, FindEmptySpace and ArrangeStamps, then ExecuteOptimizeOnly;
 * that method goes through GetBlocks, DoOptimizeOnly, ArrangeBlocks and TryArrangeBlocks. All
 * spacing comes from DefaultLayoutWizardSettings. Stamps being arranged are taken out with
 * RemoveRectObjList while free space is computed and put back with AddRectObjList. Trial
 * placements save stamp bounds first and restore them when a trial fails or is only a test.
 */
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Linq;

namespace SAS
{
	public partial class Page : UserControl, IXmlSerializable
	{
		#region Declaration

		protected bool dragDropEndedOnThisPage = false;

		// When a drag starts on this page, this variable will be set to True. At the end of a drag
		// this variable will indicate whether the drag started on this page or elsewhere.
		protected bool dragDropStartedOnThisPage = false;

		protected const int SHADOW_PAGE_FRAME_THICKNESS = 2;

		// Distance within which snapping occurs
		protected const int SNAP_THRESHOLD_MM = 3;

		// Stamps below this size are considered MicroStamps, and are kept at this size.
		// They may only be moved.
		protected const int MIN_SIZE = 10;

		// Grid sizes in cm
		protected const float GRID_SIZE_CM_SMALL = 5;
		protected const float GRID_SIZE_CM_MEDIUM = 10;
		protected const float GRID_SIZE_CM_LARGE = 20;

		// Grid sizes in inch
		protected const float GRID_SIZE_INCH_SMALL = 0.25f;
		protected const float GRID_SIZE_INCH_MEDIUM = 0.5f;
		protected const float GRID_SIZE_INCH_LARGE = 1;

		// Border Default Settings
		public BorderSettings DefaultBorderSettings;

		// Line Default Settings
		public LineSettings DefaultLineSettings;

		// Picture Default Settings
		public PictureSettings DefaultPictureSettings;

		// StampDiamond Default Settings
		public StampDiamondSettings DefaultStampDiamondSettings;

		// StampOval Default Settings
		public StampOvalSettings DefaultStampOvalSettings;

		// StampPolygon Default Settings
		public StampPolygonSettings DefaultStampPolygonSettings;

		// StampPolyline Default Settings
		public StampPolylineSettings DefaultStampPolylineSettings;

		// StampRect Default Settings
		public StampRectSettings DefaultStampRectSettings;

		// StampTriangle Default Settings
		public StampTriangleSettings DefaultStampTriangleSettings;

		// Text Default Settings
		public TextSettings DefaultTextSettings;

		// PageNumber Default Settings
		public PageNumberSettings DefaultPageNumberSettings;

		// LabelTop Default Settings
		public LabelTopSettings DefaultLabelTopSettings;

		// LabelMiddle Default Settings
		public LabelMiddleSettings DefaultLabelMiddleSettings;

		// LabelBottom Default Settings
		public LabelBottomSettings DefaultLabelBottomSettings;

		// AutomaticGroup Default Settings
		public LayoutWizardSettings DefaultLayoutWizardSettings;

		// Snap lines, or horizontal and vertical centerlines
		protected SnapLine currentSnapLineHorz;
		protected SnapLine currentSnapLineVert;

		// Used for resizing rectangles with the cursor
		protected ResizeList resizeList;

		// Used for dragging/dropping rectangles with the cursor
		protected DragDropList dragDropList;

		// Used while drawing or editing rectangles
		protected RectObj curRectObj;

		// Whether this page is selected. When a page is selected, it has a selection frame around it.
		protected bool isSelected = false;

		// Whether multiple rectangles can be selected
		protected bool isMultiSelectOn = false;

		protected float? dpi = null;

		protected AlbumSettings pageSettings;

		protected bool isTemplateEditing;

		protected Point startDrawPoint;

		protected DrawActionEnum drawAction;

		protected DrawStateEnum drawState;

		private bool isTextNew;

		protected Pen gridPen;

		protected bool _skipRenumbering;

		private bool rectObjAccepted;

		private IContainer components;

		private Panel pagePanel;

		private Panel shadowPanel;

		private Panel drawPanel;

		/// <summary>
		/// Builds one row of stamps per StampConfig, creating Number stamps of its type in each
		/// row. Any type other than Diamond, Oval, Polygon or Rect becomes a StampTriangle.
		/// Positions are in pixels: each row starts at x = 0, and the first row starts at the page
		/// height converted to pixels. Each stamp is added to the page before its size in
		/// millimetres is set. The new stamps are passed to Group together and then returned.
		/// </summary>
		public List<Stamp> CreateGroupFromGroupConfig(GroupConfig groupConfig)
		{
			List<Stamp> groupList = new List<Stamp>();
			int xStart = 0;
			int yStart = Util.MMToPixel(PageHeightCorrectedForLandscape, DPI, PageScale);
			foreach (StampConfig stampConfig in groupConfig)
			{
				// Runs Number times, so a Number of zero or less adds no stamps for that config.
				for (int i = 0; i <= stampConfig.Number - 1; i++)
				{
					Stamp newStamp = null;
					switch (stampConfig.StampType)
					{
						case StampTypeEnum.Diamond:
							{
								newStamp = new StampDiamond(DefaultStampDiamondSettings, xStart, yStart, PageScale);
								break;
							}
						case StampTypeEnum.Oval:
							{
								newStamp = new StampOval(DefaultStampOvalSettings, xStart, yStart, PageScale);
								break;
							}
						case StampTypeEnum.Polygon:
							{
								newStamp = new StampPolygon(DefaultStampPolygonSettings, xStart, yStart, PageScale);
								break;
							}
						case StampTypeEnum.Rect:
							{
								newStamp = new StampRect(DefaultStampRectSettings, xStart, yStart, PageScale);
								break;
							}
						default:
							{
								newStamp = new StampTriangle(DefaultStampTriangleSettings, xStart, yStart, PageScale);
								break;
							}
					}
					AddRectObj(newStamp);
					newStamp.WidthMM = stampConfig.FrameWidth;
					newStamp.HeightMM = stampConfig.FrameHeight;
					groupList.Add(newStamp);
					// Example: a 30 mm frame with a 5 mm horizontal gap moves the next stamp right
					// by MMToPixel(35).
					xStart += Util.MMToPixel(stampConfig.FrameWidth + DefaultLayoutWizardSettings.DistanceBetweenStampsHorizontal, DPI, PageScale);
				}
				xStart = 0;
				// The row step uses this config's FrameHeight, so a row is as tall as its own
				// frames plus the vertical gap.
				yStart += Util.MMToPixel(stampConfig.FrameHeight + DefaultLayoutWizardSettings.DistanceBetweenStampsVertical, DPI, PageScale);
			}
			Group(groupList);
			return groupList;
		}

		/// <summary>
		/// For SplitRowsIfNecessary, rows are first kept intact, and they are split only if a stamp
		/// did not fit horizontally; any other failure is returned as it is. After a real
		/// (non-test) placement succeeds, the positions are optimized, both stamp counts are set to
		/// the group size, and the operation goes to history. appendToHistory is then true, so
		/// later steps of the same user action join the same history entry.
		/// </summary>
		public ArrangeResult ArrangeGroup(LayoutConfig layoutConfig, List<Stamp> groupToArrange, OperationEnum operation, ref bool appendToHistory)
		{
			ArrangeResult result = new ArrangeResult();
			if (layoutConfig.LayoutMethod == LayoutMethodEnum.SplitRowsIfNecessary)
			{
				result = TryArrangeGroup(LayoutMethodEnum.PreserveRows, layoutConfig.LayoutBelowTitleOnly, groupToArrange, false);
				if (result.ResultCode == ArrangeResultCodeEnum.ErrorHorizontal)
				{
					result = TryArrangeGroup(LayoutMethodEnum.SplitRowsIfNecessary, layoutConfig.LayoutBelowTitleOnly, groupToArrange, false);
				}
			}
			else
			{
				result = TryArrangeGroup(layoutConfig.LayoutMethod, layoutConfig.LayoutBelowTitleOnly, groupToArrange, false);
			}
			if (result.ResultCode == ArrangeResultCodeEnum.Success)
			{
				ExecuteOptimizeOnly(layoutConfig, groupToArrange, operation, ref appendToHistory);
				result.NumberOfStampsArranged = groupToArrange.Count;
				result.TotalNumberOfStampsArranged = groupToArrange.Count;
				OperationNewDone(operation, groupToArrange, appendToHistory, false);
				appendToHistory = true;
			}
			return result;
		}

		/// <summary>
		/// An empty group returns a new ArrangeResult without touching the page. Otherwise the
		/// search area is the rectangle FindSurroundingBorder returns for the group. Any free piece
		/// not larger than the first stamp's SurfaceMM is dropped. The pieces are sorted with
		/// Util.UpDown, so earlier (upper) spaces win ties in FindEmptySpace.
		/// </summary>
		public ArrangeResult TryArrangeGroup(LayoutMethodEnum method, bool belowTitleOnly, List<Stamp> groupToArrange, bool isTest)
		{
			ArrangeResult result = new ArrangeResult();
			if (groupToArrange.Count > 0)
			{
				List<RectObj> groupAsRectObjList = new List<RectObj>();
				groupToArrange.ForEach(s => groupAsRectObjList.Add(s));
				RectangleF firstEmptySpace = FindSurroundingBorder(groupAsRectObjList);
				List<RectangleF> emptySpaceList = GetEmptySpaceList(firstEmptySpace, groupToArrange[0].GroupId, groupToArrange[0].SurfaceMM, true, belowTitleOnly);
				emptySpaceList.Sort(Util.UpDown);
				switch (method)
				{
					case LayoutMethodEnum.PreserveRows:
						{
							result = FindEmptySpace(emptySpaceList, groupToArrange, LayoutMethodEnum.PreserveRows, isTest);
							break;
						}
					case LayoutMethodEnum.SplitRowsIfNecessary:
						{
							result = FindEmptySpace(emptySpaceList, groupToArrange, LayoutMethodEnum.SplitRowsIfNecessary, isTest);
							break;
						}
					default:
						{
							result = FindEmptySpace(emptySpaceList, groupToArrange, LayoutMethodEnum.MinimizeRows, isTest);
							break;
						}
				}
			}
			return result;
		}

		protected List<RectangleF> GetEmptySpaceList(RectangleF firstEmptySpace, int groupId, float minimumSize, bool useMargin, bool belowTitleOnly)
		{
			float hMargin = useMargin ? DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampHorizontal : 0;
			float vMargin = useMargin ? DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampVertical : 0;
			// Shrinks the start area on all sides. Example: a 200 x 280 area with 10 mm margins
			// becomes 180 x 260, offset by 10 in each direction.
			RectangleF emptySpace = new RectangleF(firstEmptySpace.Left + hMargin, firstEmptySpace.Top + vMargin, firstEmptySpace.Width - (2 * hMargin), firstEmptySpace.Height - (2 * vMargin));
			List<RectangleF> emptySpaceList = new List<RectangleF>();
			emptySpaceList.Add(emptySpace);
			return GetEmptySpaceList(emptySpaceList, groupId, minimumSize, useMargin, belowTitleOnly);
		}

		protected List<RectangleF> GetEmptySpaceList(List<RectangleF> inputEmptySpaceList, int groupId, float minimumSize, bool useMargin, bool belowTitleOnly)
		{
			// Every RectObj on drawPanel is an obstacle, so stamps that must not block their own
			// space have to be taken off the panel before this call.
			return GetEmptySpaceList(drawPanel.Controls.Cast<Control>().OfType<RectObj>().ToList(), inputEmptySpaceList, groupId, minimumSize, useMargin, belowTitleOnly);
		}

		/// <summary>
		/// Computes free rectangles by subtracting each obstacle, grown by a spacing, from every
		/// free rectangle it meets. Each hit rectangle is replaced by up to four maximal pieces
		/// (left, right, above, below) that span its full other dimension, so the pieces may
		/// overlap. Example: free space (0,0,100,100) and obstacle (40,30,20,20) give (0,0,40,100),
		/// (60,0,40,100), (0,0,100,30) and (0,50,100,50). The caller's avoidList is reordered in
		/// place.
		/// </summary>
		protected List<RectangleF> GetEmptySpaceList(List<RectObj> avoidList, List<RectangleF> inputEmptySpaceList, int groupId, float minimumSize, bool useMargin, bool belowTitleOnly)
		{
			float hGroupDistance = useMargin ? DefaultLayoutWizardSettings.DistanceBetweenGroupsHorizontal : 0;
			float vGroupDistance = useMargin ? DefaultLayoutWizardSettings.DistanceBetweenGroupsVertical : 0;
			float hStampDistance = useMargin ? DefaultLayoutWizardSettings.DistanceBetweenStampsHorizontal : 0;
			float vStampDistance = useMargin ? DefaultLayoutWizardSettings.DistanceBetweenStampsVertical : 0;
			float hMargin = useMargin ? DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampHorizontal : 0;
			float vMargin = useMargin ? DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampVertical : 0;
			List<Border> borders = avoidList.OfType<Border>().ToList();
			List<Field> fields = avoidList.OfType<Field>().Where(f => new List<FieldTypeEnum> { FieldTypeEnum.Title, FieldTypeEnum.Subject }.Contains(f.FieldType)).ToList();
			// Borders come first, then Title and Subject fields, then everything else. The inner
			// area a border adds back is then split by the fields and stamps inside it.
			List<RectObj> others = avoidList.OfType<RectObj>().Where(r => (!borders.Contains(r)) && (!fields.Contains(r))).ToList();
			avoidList.Clear();
			avoidList.AddRange(borders);
			avoidList.AddRange(fields);
			avoidList.AddRange(others);
			List<RectangleF> emptySpaceList = new List<RectangleF>(inputEmptySpaceList);
			foreach (RectObj arrangedRectObj in avoidList)
			{
				RectangleF r = arrangedRectObj.ActiveClientRectangleLocationMM;
				if (arrangedRectObj is Stamp)
				{
					// Stamps of other groups, or any stamp when groupId is 0, get the larger group
					// spacing. Stamps of the same group only get the stamp spacing.
					if (groupId == 0 || ((Stamp)arrangedRectObj).GroupId != groupId)
					{
						r.Inflate(hGroupDistance, vGroupDistance);
					}
					else
					{
						r.Inflate(hStampDistance, vStampDistance);
					}
				}
				else
				{
					r.Inflate(hMargin, vMargin);
				}

				// Walks backwards so RemoveAt does not shift entries still to be visited. Pieces
				// appended for this obstacle sit past i and are not rechecked against it.
				for (int i = emptySpaceList.Count - 1; i >= 0; i += -1)
				{
					RectangleF emptySpace = emptySpaceList[i];
					if (emptySpace.IntersectsWith(r))
					{
						emptySpaceList.RemoveAt(i);
						bool isTitleOrSubject = false;
						if (arrangedRectObj is Field)
						{
							isTitleOrSubject = ((Field)arrangedRectObj).FieldType == FieldTypeEnum.Title || ((Field)arrangedRectObj).FieldType == FieldTypeEnum.Subject;
						}
						// With belowTitleOnly, a title or subject field keeps only the piece below
						// it, so nothing is placed beside or above it.
						if (!(belowTitleOnly && isTitleOrSubject))
						{
							if (r.Left >= emptySpace.Left)
							{
								CheckAndAddNewSpace(emptySpaceList, minimumSize, new RectangleF(emptySpace.Left, emptySpace.Top, r.Left - emptySpace.Left, emptySpace.Height));
							}
							if (r.Right <= emptySpace.Right)
							{
								CheckAndAddNewSpace(emptySpaceList, minimumSize, new RectangleF(r.Right, emptySpace.Top, emptySpace.Right - r.Right, emptySpace.Height));
							}
							if (r.Top >= emptySpace.Top)
							{
								CheckAndAddNewSpace(emptySpaceList, minimumSize, new RectangleF(emptySpace.Left, emptySpace.Top, emptySpace.Width, r.Top - emptySpace.Top));
							}
						}
						if (r.Bottom <= emptySpace.Bottom)
						{
							CheckAndAddNewSpace(emptySpaceList, minimumSize, new RectangleF(emptySpace.Left, r.Bottom, emptySpace.Width, emptySpace.Bottom - r.Bottom));
						}
						// Add inner area to empty space list
						if (arrangedRectObj is Border)
						{
							RectangleF avoidTitleRect = new RectangleF(arrangedRectObj.LeftMM + hMargin, arrangedRectObj.TopMM + vMargin, arrangedRectObj.WidthMM - 2 * hMargin, arrangedRectObj.HeightMM - 2 * vMargin);
							avoidTitleRect.Intersect(emptySpace);
							CheckAndAddNewSpace(emptySpaceList, minimumSize, avoidTitleRect);
						}
					}
				}
			}
			return emptySpaceList;
		}

		/// <summary>
		/// Adds a piece only if its area (width times height, mm²) is strictly larger than
		/// minimumSize and no listed space already contains it. Because Contains is true for equal
		/// rectangles, duplicates are not added. Spaces already listed that lie inside the new
		/// piece are kept.
		/// </summary>
		protected void CheckAndAddNewSpace(List<RectangleF> emptySpaceList, float minimumSize, RectangleF r)
		{
			if (r.Width * r.Height > minimumSize)
			{
				foreach (RectangleF compareR in emptySpaceList)
				{
					if (compareR.Contains(r))
					{
						return;
					}
				}
				emptySpaceList.Add(r);
			}
		}

		/// <summary>
		/// Tests every space with ArrangeStamps in test mode and keeps the one that places the most
		/// stamps. The first space is always recorded. Among successful spaces, fewer resulting
		/// rows wins. Example: A succeeds with 3 rows and B with 2, so B is chosen at the row
		/// check. Only when the best result is a success and isTest is false are the stamps
		/// actually moved into the chosen space.
		/// </summary>
		private ArrangeResult FindEmptySpace(List<RectangleF> emptySpaceList, List<Stamp> groupToArrange, LayoutMethodEnum method, bool isTest)
		{
			ArrangeResult result = new ArrangeResult();
			foreach (RectangleF emptySpace in emptySpaceList)
			{
				int emptySpaceIndex = emptySpaceList.IndexOf(emptySpace);
				ArrangeResult resultPerEmptySpace = ArrangeStamps(emptySpace, groupToArrange, method, true);
				if (emptySpaceIndex == 0 || resultPerEmptySpace.NumberOfStampsArranged > result.NumberOfStampsArranged)
				{
					result.ResultCode = resultPerEmptySpace.ResultCode;
					result.NumberOfStampsArranged = resultPerEmptySpace.NumberOfStampsArranged;
					result.NumberOfRowsArranged = resultPerEmptySpace.NumberOfRowsArranged;
					result.NewNumberOfRows = resultPerEmptySpace.NewNumberOfRows;
					result.EmptySpaceIndex = emptySpaceIndex;
				}
				if (resultPerEmptySpace.ResultCode == ArrangeResultCodeEnum.Success)
				{
					if (resultPerEmptySpace.NewNumberOfRows < result.NewNumberOfRows)
					{
						result.NewNumberOfRows = resultPerEmptySpace.NewNumberOfRows;
						result.EmptySpaceIndex = emptySpaceIndex;
					}
				}
			}
			if (result.ResultCode == ArrangeResultCodeEnum.Success)
			{
				if (!isTest)
				{
					ArrangeStamps(emptySpaceList[result.EmptySpaceIndex], groupToArrange, method, false);
				}
			}
			return result;
		}

		/// <summary>
		/// Places stamps in reading order: Util.ExtractTopRow takes the next source row, which is
		/// then sorted left to right. The start is the space's top-left, with gaps between stamps
		/// and rows, and H holds the tallest stamp of the current line. Example: in a 100 mm wide
		/// space with 30 mm stamps and 5 mm gaps, stamps go at 0, 35 and 70, and the fourth wraps
		/// because 105 + 30 &gt; 100. Bounds are saved first and restored on failure or when isTest
		/// is set.
		/// </summary>
		private ArrangeResult ArrangeStamps(RectangleF emptySpace, List<Stamp> groupToArrange, LayoutMethodEnum method, bool isTest)
		{
			ArrangeResult result = new ArrangeResult();
			groupToArrange.ForEach(s => s.SaveBoundsMM());
			float x = emptySpace.X;
			float y = emptySpace.Y;
			float H = 0;
			bool newRow = false;
			List<RectObj> notArrangedStamps = new List<RectObj>(groupToArrange);
			while (notArrangedStamps.Count > 0 && result.ResultCode == ArrangeResultCodeEnum.Success)
			{
				List<RectObj> topRow = Util.ExtractTopRow(notArrangedStamps);
				topRow.Sort(RectObj.LeftRight);
				// PreserveRows and SplitRowsIfNecessary start each source row on a fresh line.
				// MinimizeRows never does, so its stamps flow on and its NewNumberOfRows counts
				// only wraps. When the previous source row wrapped, the next one continues on that
				// wrapped line.
				if (!newRow && method != LayoutMethodEnum.MinimizeRows)
				{
					x = emptySpace.Left;
					H = 0;
					result.NewNumberOfRows++;
				}
				else
				{
					newRow = false;
				}
				for (int i = 0; i <= topRow.Count - 1; i++)
				{
					RectObj r = topRow[i];
					// Only the methods other than PreserveRows wrap an overflowing stamp.
					// PreserveRows falls through to the horizontal error below.
					if (x + r.WidthMM > emptySpace.Right && method != LayoutMethodEnum.PreserveRows)
					{
						y += H + DefaultLayoutWizardSettings.DistanceBetweenStampsVertical;
						x = emptySpace.Left;
						H = 0;
						newRow = true;
						result.NewNumberOfRows++;
					}
					// Reached after any wrap as well, so a stamp wider than the whole space fails
					// with ErrorHorizontal whatever the method.
					if (x + r.WidthMM > emptySpace.Right)
					{
						result.ResultCode = ArrangeResultCodeEnum.ErrorHorizontal;
						break;
					}
					else
					{
						if (y + r.HeightMM > emptySpace.Bottom)
						{
							result.ResultCode = ArrangeResultCodeEnum.ErrorVertical;
							break;
						}
						else
						{
							r.MoveMM(x - r.LeftMM, y - r.TopMM);
							x = r.RightMM + DefaultLayoutWizardSettings.DistanceBetweenStampsHorizontal;
							H = Math.Max(H, r.HeightMM);
							result.NumberOfStampsArranged++;
							// A source row counts as arranged only once its last stamp has been
							// placed.
							if (i == topRow.Count - 1)
							{
								result.NumberOfRowsArranged++;
							}
						}
					}
				}
				if (result.ResultCode == ArrangeResultCodeEnum.Success)
				{
					// A wrapped row already moved y down when it wrapped, so y is advanced here
					// only for rows that did not wrap.
					if (!newRow && method != LayoutMethodEnum.MinimizeRows)
					{
						y += H + DefaultLayoutWizardSettings.DistanceBetweenStampsVertical;
					}
				}
			}
			if (result.ResultCode != ArrangeResultCodeEnum.Success || isTest)
			{
				groupToArrange.ForEach(s => s.RestoreBoundsMM());
			}
			return result;
		}

		private static bool operationNewDone = false;
		/// <summary>
		/// Optimizes the stamps that are selected once SelectGroup has run.
		/// </summary>
		public bool ExecuteOptimizeOnly(LayoutConfig layoutConfig, OperationEnum operation, ref bool appendToHistory)
		{
			SelectGroup();
			List<Stamp> stampList = GetSelected().OfType<Stamp>().ToList();
			return ExecuteOptimizeOnly(layoutConfig, stampList, operation, ref appendToHistory);
		}

		/// <summary>
		/// Splits the stamps into blocks and takes the stamps off the page. It then walks the
		/// blocks in order, keeping the set of free spaces that every block in the current run
		/// overlaps by at least 50%. When a block overlaps none of them, the run before it becomes
		/// one OptimizationItem, the set is reset to the full list, and the same block is tested
		/// again. Example: A overlaps {s1, s2}, B overlaps s1 only, and C misses s1, so (A, B)
		/// becomes an item and C starts a new run. The stamps are put back and the operation is
		/// closed whether or not this succeeds.
		/// </summary>
		public bool ExecuteOptimizeOnly(LayoutConfig layoutConfig, List<Stamp> stampList, OperationEnum operation, ref bool appendToHistory)
		{
			bool success = true;
			stampList.Sort(RectObj.UpDown);
			OperationModifyStart(operation, stampList, null, appendToHistory);
			appendToHistory = true;
			// GetBlocks empties the list it gets, so it is given a copy and stampList stays whole
			// for the remove and re-add calls.
			List<Stamp> groups = new List<Stamp>(stampList);
			BlockList blocks = GetBlocks(groups, layoutConfig.LayoutBelowTitleOnly);
			OptimizeState optimizeState = new OptimizeState();
			// Optimizing position of blocks
			RemoveRectObjList(stampList.Cast<RectObj>().ToList());
			// The area is the page without its margins, starting at 0,0. No spacing and no group
			// are used, so these are the raw free spaces once the stamps are removed.
			RectangleF totalArea = new RectangleF(0, 0, PageWidthCorrectedForLandscape - PageSettings.MarginLeft - PageSettings.MarginRight, PageHeightCorrectedForLandscape - PageSettings.MarginTop - PageSettings.MarginBottom); // totalArea is still in MM here
			List<RectangleF> emptySpaceList = GetEmptySpaceList(totalArea, 0, 0, false, layoutConfig.LayoutBelowTitleOnly);
			List<RectangleF> currEmptySpaceList = new List<RectangleF>(emptySpaceList);
			int currOptimizationStartIndex = 0;
			int i = 0;
			while (i <= blocks.Count - 1)
			{
				Block block = blocks[i];
				List<RectangleF> remainingEmptySpaceList = GetEmptySpaceListForRectangle(Util.CalculateTotalBounds(block, false), currEmptySpaceList, 50);
				if (remainingEmptySpaceList.Count == 0)
				{
					// A block that fits nowhere even against the full list, since its run has just
					// started, makes optimization impossible.
					if (currOptimizationStartIndex == i)
					{
						// If a block doesn't fit into the available space, no optimization is possible
						success = false;
						break;
					}
					BlockList blockSlice = blocks.Slice(currOptimizationStartIndex, i - 1);
					List<RectangleF> narrowedEmptySpaceList = NarrowEmptySpaceList(currEmptySpaceList, layoutConfig);
					OptimizationItem optimizationItem = new OptimizationItem(blockSlice, narrowedEmptySpaceList);
					optimizeState.Add(optimizationItem);
					currEmptySpaceList = new List<RectangleF>(emptySpaceList);
					currOptimizationStartIndex = i;
				}
				else
				{
					// Block fits depending on narrowing: check it in the next iteration
					if (i == blocks.Count - 1)
					{
						currEmptySpaceList = remainingEmptySpaceList;
						BlockList blockSlice = blocks.Slice(currOptimizationStartIndex, i);
						List<RectangleF> narrowedEmptySpaceList = NarrowEmptySpaceList(currEmptySpaceList, layoutConfig);
						OptimizationItem optimizationItem = new OptimizationItem(blockSlice, narrowedEmptySpaceList);
						optimizeState.Add(optimizationItem);
						i++;
					}
					else
					{
						currEmptySpaceList = remainingEmptySpaceList;
						i++;
					}
				}
			}
			if (success && optimizeState.Count > 0)
			{
				success = DoOptimizeOnly(layoutConfig, optimizeState, 0);
			}
			AddRectObjList(stampList.Cast<RectObj>().ToList());
			OperationModifyDone(operation, stampList);
			return success;
		}

		// Narrows remaining empty spaces to account for distances between stamps of the group.
		// Makes sure that there are no trailing empty small spaces caused by this narrowing.
		protected List<RectangleF> NarrowEmptySpaceList(List<RectangleF> emptySpaceList, LayoutConfig layoutConfig)
		{
			RectangleF totalArea = new RectangleF(0, 0, PageWidthCorrectedForLandscape - PageSettings.MarginLeft - PageSettings.MarginRight, PageHeightCorrectedForLandscape - PageSettings.MarginTop - PageSettings.MarginBottom); // totalArea is still in MM here
			List<RectangleF> narrowedEmptySpaceList = GetEmptySpaceList(totalArea, 0, 0, true, layoutConfig.LayoutBelowTitleOnly);
			for (int i = narrowedEmptySpaceList.Count - 1; i >= 0; i += -1)
			{
				RectangleF narrowedEmptySpace = narrowedEmptySpaceList[i];
				if (!Util.RectIn(emptySpaceList, narrowedEmptySpace))
				{
					narrowedEmptySpaceList.RemoveAt(i);
				}
			}
			return narrowedEmptySpaceList;
		}

		// Split into blocks
		protected BlockList GetBlocks(List<Stamp> stampList, bool layoutBelowTitleOnly)
		{
			BlockList blocks = new BlockList();
			while (stampList.Count > 0)
			{
				List<Stamp> group = Util.ExtractGroup(stampList);
				RemoveRectObjList(group.Cast<RectObj>().ToList());
				Util.SortNatural(group.Cast<RectObj>().ToList());
				RectangleF totalArea = new RectangleF(0, 0, PageWidthCorrectedForLandscape - PageSettings.MarginLeft - PageSettings.MarginRight, PageHeightCorrectedForLandscape - PageSettings.MarginTop - PageSettings.MarginBottom); // totalArea is still in MM here
				List<RectangleF> emptySpaceList = GetEmptySpaceList(totalArea, group[0].GroupId, 0, false, layoutBelowTitleOnly);
				List<RectangleF> remainingEmptySpaceList = new List<RectangleF>(emptySpaceList);
				Block block = new Block();
				blocks.Add(block);
				foreach (Stamp stamp in group)
				{
					RectangleF stampArea = stamp.GetBounds(false);
					// Overlap percentage 0 keeps, from the spaces left to the block, those that
					// the stamp's bounds pass Util.OverlapsByPercentage with.
					remainingEmptySpaceList = GetEmptySpaceListForRectangle(stampArea, remainingEmptySpaceList, 0);
					// A stamp lying inside none of the spaces left to the block starts a new
					// block, unless the block is still empty (a first stamp in the margin). That
					// block's spaces are searched again from the group's full list.
					if (remainingEmptySpaceList.Count == 0 && block.Count > 0)
					{
						block = new Block();
						blocks.Add(block);
						remainingEmptySpaceList = GetEmptySpaceListForRectangle(stampArea, emptySpaceList, 0);
					}
					block.Add(stamp);
				}
				AddRectObjList(group.Cast<RectObj>().ToList());
			}
			Util.SortNatural(blocks);
			return blocks;
		}

		/// <summary>
		/// Returns the spaces that pass Util.OverlapsByPercentage against r at the given
		/// percentage. The input list is not changed.
		/// </summary>
		protected List<RectangleF> GetEmptySpaceListForRectangle(RectangleF r, List<RectangleF> emptySpaceList, int overlappingPercentage)
		{
			List<RectangleF> result = new List<RectangleF>();
			foreach (RectangleF compareR in emptySpaceList)
			{
				if (Util.OverlapsByPercentage(r, compareR, overlappingPercentage))
				{
					result.Add(compareR);
				}
			}
			return result;
		}

		/// <summary>
		/// Backtracking search. Item startIndex is placed into its space j, and the remaining
		/// spaces of later items are updated with a forked copy of the state before recursing. If a
		/// later item cannot be placed, the next space of this item is tried. When ArrangeBlocks
		/// returns -1, no space is left, so this item's bounds are restored and false is returned.
		/// Placing the last item completes the search.
		/// </summary>
		protected bool DoOptimizeOnly(LayoutConfig layoutConfig, OptimizeState optimizeState, int startIndex)
		{
			bool done = false;
			OptimizationItem optimizationItem = optimizeState[startIndex];
			optimizationItem.BlockList.ForEach(b => b.SaveAllBounds());
			int j = 0;
			while (!done && j != -1)
			{
				j = ArrangeBlocks(layoutConfig, optimizationItem, j);
				if (j != -1)
				{
					if (startIndex < (optimizeState.Count - 1))
					{
						OptimizeState nextOptimizeState = ForkOptimizeState(optimizeState, startIndex, layoutConfig);
						done = DoOptimizeOnly(layoutConfig, nextOptimizeState, startIndex + 1);
					}
					else
					{
						done = true;
					}
					j++;
				}
				else
				{
					optimizationItem.BlockList.ForEach(b => b.RestoreAllBounds());
				}
			}
			return done;
		}

		/// <summary>
		/// Works on a copy of the state. Each later item's spaces lose the area of the stamps this
		/// item has just placed, with groupId 0, so full group spacing separates them.
		/// arrangedBlocks is a fresh list, and it is reordered by GetEmptySpaceList.
		/// </summary>
		protected OptimizeState ForkOptimizeState(OptimizeState optimizeState, int startIndex, LayoutConfig layoutConfig)
		{
			OptimizeState result = optimizeState.Copy();
			OptimizationItem optimizationItem = optimizeState[startIndex];
			List<RectObj> arrangedBlocks = optimizationItem.BlockList.GetRectObjList();
			for (int i = startIndex + 1; i <= optimizeState.Count - 1; i++)
			{
				optimizationItem = result[i];
				List<RectangleF> emptySpaceList = GetEmptySpaceList(arrangedBlocks, optimizationItem.EmptySpaceList, 0, 0, true, layoutConfig.LayoutBelowTitleOnly);
				optimizationItem.EmptySpaceList = emptySpaceList;
			}
			return result;
		}

		/// <summary>
		/// Spaces are tried from startIndex on. TryArrangeBlocks reports an index into the sublist
		/// it was given, so startIndex is added back. Example: with widths [120, 90, 60], a failure
		/// at sublist index 0 leaves [90, 60] and startIndex 1; a success there overwrites
		/// EmptySpaceList[1] with the space left over and returns 1.
		/// </summary>
		protected int ArrangeBlocks(LayoutConfig layoutConfig, OptimizationItem optimizationItem, int startIndex)
		{
			int triedIndex = -1;
			// The widest spaces are tried first. The index returned is that of the space used in this
			// sorted list.
			optimizationItem.EmptySpaceList.Sort(Util.WidthDesc);
			List<RectangleF> emptySpaceToTry = optimizationItem.EmptySpaceList.Skip(startIndex).ToList();
			bool done = false;
			int index = -1;
			while (emptySpaceToTry.Count > 0 && !done)
			{
				if (TryArrangeBlocks(layoutConfig, optimizationItem.BlockList, emptySpaceToTry, ref index))
				{
					optimizationItem.EmptySpaceList[startIndex + index] = emptySpaceToTry[index];
					triedIndex = startIndex + index;
					done = true;
				}
				else
				{
					// -1 means even the first block found no space, so no later space can help.
					if (index == -1)
					{
						optimizationItem.BlockList.ForEach(b => b.RestoreAllBounds());
						done = true;
					}
					else
					{
						// Spaces up to the one that failed are skipped, startIndex follows them,
						// and the blocks are restored before the next try.
						emptySpaceToTry = emptySpaceToTry.Skip(index + 1).ToList();
						startIndex += index + 1;
						if (emptySpaceToTry.Count > 0)
						{
							optimizationItem.BlockList.ForEach(b => b.RestoreAllBounds());
							done = false;
						}
					}
				}
			}
			return triedIndex;
		}

		/// <summary>
		/// Places blocks row by row. Each block moves for real through FindEmptySpace with
		/// PreserveRows. The first block may use any listed space. Each later block in the row gets
		/// only the strip to the right of the previous block, and each new row starts below the
		/// tallest block of the row above. Any failed block, horizontal or vertical, sets
		/// blockTooHigh. triedIndex gives the space the first block used, and on success that entry
		/// is replaced by the space still unused.
		/// </summary>
		protected bool TryArrangeBlocks(LayoutConfig layoutConfig, BlockList blockList, List<RectangleF> emptySpaceList, ref int triedIndex)
		{
			triedIndex = -1;
			bool blockTooHigh = false;
			int i = 0;
			float H = 0;
			RectangleF emptySpace = RectangleF.Empty;
			RectangleF firstEmptySpace = RectangleF.Empty;
			List<RectangleF> currEmptySpaceList = new List<RectangleF>(emptySpaceList);
			BlockList blocksToArrange = new BlockList(blockList);
			while (blocksToArrange.Count > 0 && !blockTooHigh)
			{
				BlockList topBlocks = blocksToArrange.ExtractTopRow();
				H = 0;
				foreach (Block block in topBlocks)
				{
					ArrangeResult rowResult = FindEmptySpace(currEmptySpaceList, block, LayoutMethodEnum.PreserveRows, false);
					if (rowResult.ResultCode != ArrangeResultCodeEnum.Success)
					{
						blockTooHigh = true;
						break;
					}
					else
					{
						emptySpace = currEmptySpaceList[rowResult.EmptySpaceIndex];
						RectangleF rowLastBlockBounds = Util.CalculateTotalBounds(block, false);
						H = Math.Max(H, rowLastBlockBounds.Height);
						if (i == 0)
						{
							firstEmptySpace = emptySpace;
							triedIndex = rowResult.EmptySpaceIndex;
						}
						// Example: a first space (10,20,180,100) and a 50 mm block at x 10 with an
						// 8 mm gap leave (68,20,122,100) for the next block.
						emptySpace.X = rowLastBlockBounds.Right + DefaultLayoutWizardSettings.DistanceBetweenGroupsHorizontal;
						emptySpace.Width -= rowLastBlockBounds.Width + DefaultLayoutWizardSettings.DistanceBetweenGroupsHorizontal;
						currEmptySpaceList.Clear();
						currEmptySpaceList.Add(emptySpace);
						i++;
					}
				}
				if (!blockTooHigh)
				{
					AlignHorzBlockList(layoutConfig, topBlocks, firstEmptySpace.Left, emptySpace.Top, firstEmptySpace.Right, emptySpace.Bottom);
					emptySpace.X = firstEmptySpace.Left;
					// Continuing the example: with H = 40 and a 6 mm gap, the next row gets
					// (10,66,180,54), back at the first space's left edge and width.
					emptySpace.Y += H + DefaultLayoutWizardSettings.DistanceBetweenGroupsVertical;
					emptySpace.Width = firstEmptySpace.Width;
					emptySpace.Height -= H + DefaultLayoutWizardSettings.DistanceBetweenGroupsVertical;
					currEmptySpaceList.Clear();
					currEmptySpaceList.Add(emptySpace);
				}
			}
			if (!blockTooHigh)
			{
				AlignVertBlockList(layoutConfig, blockList, firstEmptySpace.Left, firstEmptySpace.Top, firstEmptySpace.Right, firstEmptySpace.Bottom);
				if (triedIndex != -1)
				{
					emptySpaceList[triedIndex] = emptySpace;
				}
			}
			return !blockTooHigh;
		}

		/// <summary>
		/// Moves the whole row of blocks according to HorzAlignmentGroup, then aligns each block on
		/// its own against the rectangle FindSurroundingBorder returns. Any other alignment value
		/// leaves the row where it is.
		/// </summary>
		private void AlignHorzBlockList(LayoutConfig layoutConfig, BlockList blockList, float left, float top, float right, float bottom)
		{
			List<RectObj> rectObjList = blockList.GetRectObjList();
			RectangleF border = FindSurroundingBorder(rectObjList);
			RectangleF totalBounds = Util.CalculateTotalBounds(rectObjList, false);
			switch (layoutConfig.HorzAlignmentGroup)
			{
				case LayoutConfig.HorzAlignmentGroupEnum.HorzMirror:
					{
						float borderCenterX = (border.Left + border.Right) / 2;
						float boundsCenterX = (totalBounds.Left + totalBounds.Right) / 2;
						// HorzMirror moves the row toward the border's centre but keeps it inside
						// left..right. Example: a border centre of 100, a bounds centre of 90 and
						// 4 mm left before the right edge give a move of 4.
						float deltaCenterX = borderCenterX - boundsCenterX;
						float deltaX = 0;
						if (deltaCenterX >= 0)
						{
							deltaX = Math.Min(deltaCenterX, right - totalBounds.Right);
						}
						else
						{
							deltaX = Math.Max(deltaCenterX, left - totalBounds.Left);
						}
						blockList.MoveAll(deltaX, 0);
						break;
					}
				case LayoutConfig.HorzAlignmentGroupEnum.Center:
					{
						blockList.MoveAll(((left + right) / 2) - ((totalBounds.Left + totalBounds.Right) / 2), 0);
						break;
					}
				case LayoutConfig.HorzAlignmentGroupEnum.RightJustify:
					{
						blockList.MoveAll(right - totalBounds.Right, 0);
						break;
					}
			}
			foreach (Block block in blockList)
			{
				AlignHorzRectObjList(block, layoutConfig, border);
			}
		}

		#endregion Declaration
	}
}
