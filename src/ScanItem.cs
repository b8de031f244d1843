/*
 * Represents one connected shape on the scan as a list of horizontal runs, kept in row order, plus
 * a bounding box in MinX, MaxX, MinY and MaxY. The list builder grows a shape pixel by pixel
 * through Matches and Add, which look only at the newest three runs, and joins two shapes through
 * Merge, which copies this shape's runs into the other. GetPoints turns the runs into an outline
 * polygon whose bounds GetRect returns with margins added. Rotate(Graphics) searches for the angle
 * that gives the outline the smallest upright bounding box and leaves the rotated outline in
 * RotatedPoints for GetRotatedRect.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace SAS
{
    public class ScanItem
    {
        /// <summary>
        /// Limit on outline points; n runs give GetPoints 2n+1 points, so IsTooLarge is true from
        /// 5000 runs upward.
        /// </summary>
        protected const int MAXPOINTS = 10000;

        /// <summary>
        /// Rotate(Graphics) starts with 32-degree steps and halves them while the step stays at
        /// least END_ANGLE, so the last step tried is 0.125 degrees.
        /// </summary>
        protected const float START_ANGLE = 32;
        protected const float END_ANGLE = 0.125f;

        public float DPI { get; set; }
        
        public bool IsStamp = true;

        public List<ScanItemLine> ScanItemLines = new List<ScanItemLine>();
        /// <summary>
        /// Filled only by Rotate; empty until it runs.
        /// </summary>
        protected List<Point> RotatedPoints = new List<Point>();

        public bool Grayscale;

        /// <summary>
        /// Pixel margins that GetRect adds around the outline; ProcessStamp sets them.
        /// </summary>
        public int ExtraPixelsTop;
        public int ExtraPixelsLeft;
        public int ExtraPixelsRight;
        public int ExtraPixelsBottom;

        /// <summary>
        /// Millimetre margins that GetRotatedRect converts with DPI and adds around the rotated
        /// outline.
        /// </summary>
        public float CorrectionTopMM;
        public float CorrectionLeftMM;
        public float CorrectionRightMM;
        public float CorrectionBottomMM;

        protected int CorrectionLeftPixels
        {
            get
            {
                return Util.MMToPixel(CorrectionLeftMM, DPI, 1);
            }
        }
        protected int CorrectionTopPixels
        {
            get
            {
                return Util.MMToPixel(CorrectionTopMM, DPI, 1);
            }
        }
        protected int CorrectionRightPixels
        {
            get
            {
                return Util.MMToPixel(CorrectionRightMM, DPI, 1);
            }
        }
        protected int CorrectionBottomPixels
        {
            get
            {
                return Util.MMToPixel(CorrectionBottomMM, DPI, 1);
            }
        }

        public float PerforationSizeTopMM;
        public float PerforationSizeLeftMM;
        public float PerforationSizeRightMM;
        public float PerforationSizeBottomMM;

        public int PerforationSizeLeftPixels
        {
            get
            {
                return Util.MMToPixel(PerforationSizeLeftMM, DPI, 1);
            }
        }
        public int PerforationSizeTopPixels
        {
            get
            {
                return Util.MMToPixel(PerforationSizeTopMM, DPI, 1);
            }
        }
        
        public int PerforationSizeRightPixels
        {
            get
            {
                return Util.MMToPixel(PerforationSizeRightMM, DPI, 1);
            }
        }
        public int PerforationSizeBottomPixels
        {
            get
            {
                return Util.MMToPixel(PerforationSizeBottomMM, DPI, 1);
            }
        }

        /// <summary>
        /// Bounding box of all runs, kept up to date by the constructors, Add and MergeScanLine.
        /// </summary>
        protected int MinX;
        protected int MaxX;
        protected int MinY;
        protected int MaxY;

        public float Angle;
        public bool FlipVertical;
        public bool FlipHorizontal;

        public bool IsComplete;

        public bool IsTooLarge
        {
            get
            {
                return (2 * ScanItemLines.Count + 1 > MAXPOINTS);
            }
        }

        /// <summary>
        /// Width and height are plain differences, so a single pixel gives 0 by 0; ScanItemList
        /// compares these against minSize.
        /// </summary>
        public Rectangle RectMinMax
        {
            get
            {
                return new Rectangle(MinX, MinY, MaxX - MinX, MaxY - MinY);
            }
        }

        /// <summary>
        /// Starts a shape from one foreground pixel: a one-pixel run and a box of that single
        /// point.
        /// </summary>
        public ScanItem(int row, int col, float dpi)
        {
            DPI = dpi;
            MinX = col;
            MaxX = col;
            MinY = row;
            MaxY = row;
            AddScanItemLine(row, col);
        }

        /// <summary>
        /// Builds a filled block of runs, each spanning columns 0 through r.Right, for rows 0
        /// through r.Bottom; the block is anchored at the origin and r.Left and r.Top are not read.
        /// </summary>
        public ScanItem(Rectangle r,float dpi)
        {
            DPI = dpi;
            AddScanItemLine(0, 0);
            for (int row = 0; row <= r.Bottom; row++)
            {
                Add(row, 0);
                Add(row, r.Right);
            }
        }

        /// <summary>
        /// Runs and rotated points become new objects, so merging or rotating the copy leaves the
        /// source unchanged.
        /// </summary>
        public ScanItem(ScanItem scanItem)
        {
            DPI = scanItem.DPI;
            MinX = scanItem.MinX;
            MaxX = scanItem.MaxX;
            MinY = scanItem.MinY;
            MaxY = scanItem.MaxY;
            IsStamp = scanItem.IsStamp;

            foreach (ScanItemLine line in scanItem.ScanItemLines)
            {
                ScanItemLines.Add(new ScanItemLine(line));
            }
            foreach (Point p in scanItem.RotatedPoints)
            {
                RotatedPoints.Add(new Point(p.X, p.Y));
            }
            
            Angle = scanItem.Angle;
            
            ExtraPixelsLeft = scanItem.ExtraPixelsLeft;
            ExtraPixelsTop = scanItem.ExtraPixelsTop;
            ExtraPixelsRight = scanItem.ExtraPixelsRight;
            ExtraPixelsBottom = scanItem.ExtraPixelsBottom;
            
            CorrectionLeftMM = scanItem.CorrectionLeftMM;
            CorrectionTopMM = scanItem.CorrectionTopMM;
            CorrectionRightMM = scanItem.CorrectionRightMM;
            CorrectionBottomMM = scanItem.CorrectionBottomMM;
            
            PerforationSizeLeftMM = scanItem.PerforationSizeLeftMM;
            PerforationSizeTopMM = scanItem.PerforationSizeTopMM;
            PerforationSizeRightMM = scanItem.PerforationSizeRightMM;
            PerforationSizeBottomMM = scanItem.PerforationSizeBottomMM;
            
            FlipVertical = scanItem.FlipVertical;
            FlipHorizontal = scanItem.FlipHorizontal;

            Grayscale = scanItem.Grayscale;
        }

        /// <summary>
        /// Appends a one-pixel run at (row, col) without touching the bounding box; callers update
        /// it.
        /// </summary>
        protected void AddScanItemLine(int row, int col)
        {
            ScanItemLine scanItemLine = new ScanItemLine();
            scanItemLine.LineStart = col;
            scanItemLine.LineEnd = col;
            scanItemLine.LineY = row;
            ScanItemLines.Add(scanItemLine);
        }

        /// <summary>
        /// Grows the shape by one pixel. Pixels arrive by row and left to right, so MaxY is simply
        /// the new row. A pixel on a later row than the newest run opens a new run; otherwise it
        /// becomes the newest run's end, whichever run Matches compared it with, so any gap between
        /// is filled.
        /// </summary>
        protected void Add(int row, int col)
        {
            MaxX = Math.Max(MaxX, col);
            MinX = Math.Min(MinX, col);
            MaxY = row;

            if (ScanItemLines.Count == 0)
                return;

            ScanItemLine scanItemLine =  ScanItemLines[ScanItemLines.Count - 1];
            if (row > scanItemLine.LineY)
            {
                AddScanItemLine(row, col);
                return;
            }

            scanItemLine.LineEnd = col;
            if (col > MaxX)
                MaxX = col;            
        }

        /// <summary>
        /// Checks the newest three runs, newest first. Reach depends on how far up the run lies:
        /// same row, right of LineStart and up to LineEnd+2 (a one-pixel gap); one row up, two
        /// columns past either end; two rows up, one column. Example: a run on row 10 spanning 5..8
        /// takes pixel (11, 3) because 3 &gt;= 5-2. A run three or more rows back ends the search,
        /// since older runs lie higher still.
        /// </summary>
        public bool Matches(int row, int col)
        {
            for (int i = 0; i <= 2; i++)
            {
                if (ScanItemLines.Count <= i)
                    break;

                ScanItemLine scanItemLine = ScanItemLines[ScanItemLines.Count - 1 - i];

                switch (row - scanItemLine.LineY)
                {
                    case 0:
                        if (col > scanItemLine.LineStart && col <= scanItemLine.LineEnd + 2)
                        {
                            Add(row, col);
                            return true;
                        }
                        break;
                    case 1:
                        if (col >= scanItemLine.LineStart - 2 && col <= scanItemLine.LineEnd + 2)
                        {
                            Add(row, col);
                            return true;
                        }
                        break;
                    case 2:
                        if (col >= scanItemLine.LineStart - 1 && col <= scanItemLine.LineEnd + 1)
                        {
                            Add(row, col);
                            return true;
                        }
                        break;
                    default:
                        return false;

                }

            }
            return false;
        }

        /// <summary>
        /// Picks the runs to test against r: y1 is the first run within two rows of r.Top (0 if
        /// none), y2 the first run after it lying more than two rows below r.Bottom (the last run
        /// if none); callers use both bounds inclusively.
        /// </summary>
        protected void GetScanItemIndexesByCoords( Rectangle r, out int y1, out int y2)
        {
            y1 = 0;
            y2 = ScanItemLines.Count - 1;
            for (int i = 0; i <= ScanItemLines.Count - 1; i++)
            {
                if (Math.Abs(ScanItemLines[i].LineY - r.Top) <= 2)
                {
                    y1 = i;
                    break;
                }
            }
            for (int i = y1; i <= ScanItemLines.Count - 1; i++)
            {
                if (ScanItemLines[i].LineY - r.Bottom > 2)
                {
                    y2 = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Tests whether another shape's run touches any of this shape's runs near r. Rows 0 or 1
        /// apart allow a horizontal gap of 2, rows 2 apart a gap of 1. Example: runs 10..20 on row
        /// 5 and 22..30 on row 6 have gap 2 and touch; 23..30 would not.
        /// </summary>
        protected bool Hits(ScanItemLine scanItemLine, Rectangle r)
        {
            int y1, y2;
            bool result = false;

            GetScanItemIndexesByCoords(r, out y1, out y2);

            for (int i = y1; i <= y2; i++)
            {
                ScanItemLine other = ScanItemLines[i];

                int dist = Math.Abs(other.LineY - scanItemLine.LineY);

                if (dist <= 2)
                {
                    int dist2;
                    if (other.LineEnd < scanItemLine.LineStart)
                        dist2 = scanItemLine.LineStart - other.LineEnd;
                    else if (other.LineStart > scanItemLine.LineEnd)
                        dist2 = other.LineStart - scanItemLine.LineEnd;
                    else
                        dist2 = 0;

                    switch (dist)
                    {
                        case 0: result = (dist2 <= 2); break;
                        case 1: result = (dist2 <= 2); break;
                        case 2: result = (dist2 <= 1); break;
                    }

                    if (result)
                        return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Copies one run from another shape into this one and returns the index where it landed;
        /// the caller passes that back as startIndex so row-ordered runs are placed without
        /// rescanning from the start. A run below the last row is appended, a run on an existing
        /// row widens that run to the union of both and fills any gap, and a run on a missing row
        /// is inserted before the first later row.
        /// </summary>
        protected int MergeScanLine(ScanItemLine scanItemLine, int startIndex)
        {
            int resultIndex = startIndex;
            
            ScanItemLine lastScanItemLine = ScanItemLines[ScanItemLines.Count - 1];

            if (scanItemLine.LineY > lastScanItemLine.LineY)
            {
                ScanItemLine newScanItemLine = new ScanItemLine();

                newScanItemLine.LineStart = scanItemLine.LineStart;
                newScanItemLine.LineEnd = scanItemLine.LineEnd;
                newScanItemLine.LineY = scanItemLine.LineY;
                
                MinX = Math.Min(MinX, newScanItemLine.LineStart);
                MaxX = Math.Max(MaxX, newScanItemLine.LineEnd);
                MaxY = Math.Max(MaxY, newScanItemLine.LineY);
                ScanItemLines.Add(newScanItemLine);

                return ScanItemLines.Count - 1;
            }

            for (int i = startIndex; i <= ScanItemLines.Count - 1; i++)
            {
                lastScanItemLine = ScanItemLines[i];

                if (scanItemLine.LineY == lastScanItemLine.LineY)
                {
                    lastScanItemLine.LineStart = Math.Min(lastScanItemLine.LineStart, scanItemLine.LineStart);
                    lastScanItemLine.LineEnd = Math.Max(lastScanItemLine.LineEnd, scanItemLine.LineEnd);
                    MinX = Math.Min(MinX, lastScanItemLine.LineStart);
                    MaxX = Math.Max(MaxX, lastScanItemLine.LineEnd);

                    return i;
                }
                else if (scanItemLine.LineY < lastScanItemLine.LineY)
                {
                    ScanItemLine newScanItemLine = new ScanItemLine();
                    newScanItemLine.LineStart = scanItemLine.LineStart;
                    newScanItemLine.LineEnd = scanItemLine.LineEnd;
                    newScanItemLine.LineY = scanItemLine.LineY;

                    MinX = Math.Min(MinX, newScanItemLine.LineStart);
                    MaxX = Math.Max(MaxX, newScanItemLine.LineEnd);
                    MinY = Math.Min(MinY, newScanItemLine.LineY);
                    ScanItemLines.Insert(i, newScanItemLine);

                    return i;
                }
            }

            return resultIndex;
        }

        /// <summary>
        /// Copies every run of this shape into scanItem in row order, carrying the index from one
        /// MergeScanLine call to the next.
        /// </summary>
        protected void MergeScanLines(ScanItem scanItem, int y1, int y2)
        {
            int val = 0;

            foreach (ScanItemLine scanItemLine in ScanItemLines)
            {
                val = scanItem.MergeScanLine(scanItemLine, val);
            }
        }

        /// <summary>
        /// Joins when the inflated boxes overlap and one of this shape's runs in the overlap
        /// touches a run of scanItem. The runs go into scanItem and this shape stays as it was, so
        /// the caller must drop this one afterwards.
        /// </summary>
        public bool Merge(ScanItem scanItem)
        {
            Rectangle r;
            if (NearBy(scanItem, out r))
            {
                int y1, y2;
                GetScanItemIndexesByCoords(r, out y1, out y2);

                for (int i = y1; i <= y2; i++)
                {
                    ScanItemLine scanItemLine = ScanItemLines[i];
                    if (scanItem.Hits(scanItemLine, r))
                    {
                        MergeScanLines(scanItem, y1, y2);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Both boxes grow by 2 pixels on each side, the reach Hits allows, before intersecting; r
        /// returns the overlap so Merge can narrow its run search.
        /// </summary>
        public bool NearBy(ScanItem scanItem, out Rectangle r)
        {

            Rectangle r1 = RectMinMax;
            Rectangle r2 = scanItem.RectMinMax;

            r1.Inflate(2, 2);
            r2.Inflate(2, 2);

            r = r1;
            r.Intersect(r2);

            return !r.IsEmpty;
        }

        /// <summary>
        /// Run starts top to bottom, then run ends bottom to top, then the first point again to
        /// close the outline: 2n+1 points for n runs.
        /// </summary>
        protected List<Point> GetPoints()
        {
            List<Point> points = new List<Point>();

            foreach (ScanItemLine scanItemLine in ScanItemLines)
            {
                points.Add(new Point(scanItemLine.LineStart, scanItemLine.LineY));
            }

            foreach (ScanItemLine scanItemLine in ScanItemLines.Reverse<ScanItemLine>())
            {
                points.Add(new Point(scanItemLine.LineEnd, scanItemLine.LineY));
            }

            points.Add(points[0]);

            return points;
        }

        /// <summary>
        /// Bounds of the outline polygon from a GDI+ region, widened by the extra pixel margins and
        /// truncated to integers.
        /// </summary>
        public Rectangle GetRect(Graphics g)
        {
            var points = GetPoints();

            GraphicsPath path = new GraphicsPath();
            path.AddPolygon(points.ToArray<Point>());
            Region region = new Region(path);

            RectangleF rect = region.GetBounds(g);
            rect.X -= ExtraPixelsLeft;
            rect.Y -= ExtraPixelsTop;
            rect.Width += ExtraPixelsLeft + ExtraPixelsRight;
            rect.Height += ExtraPixelsTop + ExtraPixelsBottom;

            return new Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);
        }

        /// <summary>
        /// Like GetRect, but for the outline Rotate left in RotatedPoints, widened by the
        /// correction margins converted with DPI.
        /// </summary>
        public Rectangle GetRotatedRect(Graphics g)
        {
            var points = RotatedPoints;

            GraphicsPath path = new GraphicsPath();
            path.AddPolygon(points.ToArray<Point>());
            Region region = new Region(path);

            RectangleF rect = region.GetBounds(g);
            rect.X -= CorrectionLeftPixels;
            rect.Y -= CorrectionTopPixels;
            rect.Width += CorrectionLeftPixels + CorrectionRightPixels;
            rect.Height += CorrectionTopPixels + CorrectionBottomPixels;

            return new Rectangle((int)rect.X, (int)rect.Y, (int)rect.Width, (int)rect.Height);
        }

        /// <summary>
        /// Rotates a fresh copy of the outline about the centre of GetRect, so repeated calls do
        /// not add up.
        /// </summary>
        public void Rotate(float rotateAngle, Graphics g)
        {
            Angle = rotateAngle;

            RotatedPoints = GetPoints();

            Rectangle r = GetRect(g);

            int hcenter = (r.Right + r.Left) / 2;
            int vcenter = (r.Bottom + r.Top) / 2;

            double radianAngle = -Angle * Math.PI / 180;
            double rotateMatrixt00 = Math.Cos(radianAngle);
            double rotateMatrixt01 = -Math.Sin(radianAngle);
            double rotateMatrixt10 = Math.Sin(radianAngle);
            double rotateMatrixt11 = Math.Cos(radianAngle);

            for (int i = RotatedPoints.Count - 1; i >= 0; i--)
            {
                Point p = RotatedPoints[i];

                // Coordinates are doubled and shifted by one so the centre sits between pixels and
                // the maths stays in whole units; the reverse step halves again. At angle 0,
                // cosine is 1 and sine 0, so id equals x and i2 comes back as p.X, leaving the
                // point unchanged.
                int x = 2 * (p.X - hcenter) + 1;
                int y = 2 * (p.Y - vcenter) + 1;

                double id = x * rotateMatrixt00 + y * rotateMatrixt01;
                double jd = x * rotateMatrixt10 + y * rotateMatrixt11;

                int i2 = (int)Math.Round((id - 1) / 2 + hcenter, 0, MidpointRounding.AwayFromZero);
                int j2 = (int)Math.Round((jd - 1) / 2 + vcenter, 0, MidpointRounding.AwayFromZero);

                RotatedPoints[i] = new Point(i2, j2);
            }
        }

        /// <summary>
        /// Each round tries the current angle plus and minus the step. If neither beats the best
        /// area, the step halves; otherwise the angle moves to the better side, the minus side on a
        /// tie. Each move lowers the best area, a positive integer, so every step size ends after
        /// finitely many moves.
        /// </summary>
        public void Rotate(Graphics g)
        {
            float rotateAngle = 0;
            float extraAngle = START_ANGLE;

            Rectangle r = GetRect(g);
            int prevArea = (r.Width + 1) * (r.Height + 1);

            while (extraAngle >= END_ANGLE)
            {
                Rotate(rotateAngle + extraAngle, g);
                Rectangle r2 = GetRotatedRect(g);
                int rightArea = (r2.Width + 1) * (r2.Height + 1);

                Rotate(rotateAngle - extraAngle, g);
                Rectangle r3 = GetRotatedRect(g);
                int leftArea = (r3.Width + 1) * (r3.Height + 1);

                if (rightArea >= prevArea && leftArea >= prevArea)
                {
                    extraAngle = extraAngle / 2;
                }
                else if (rightArea < leftArea)
                {
                    rotateAngle = rotateAngle + extraAngle;
                    prevArea = rightArea;
                }
                else
                {
                    rotateAngle = rotateAngle - extraAngle;
                    prevArea = leftArea;
                }                
            }

            // The last trial left RotatedPoints at a trial angle, so the chosen angle is applied
            // again to make Angle and RotatedPoints match it.
            Rotate(rotateAngle, g);
        }        
    }
}
