/*
 * Collects foreground pixels, fed in row order, into ScanItem shapes. Each pixel joins the first
 * shape that Matches it or starts a new one; when a new row begins, touching shapes are merged and
 * shapes that can no longer grow are closed and, if undersized, removed. Finish does the same for
 * the end of the image.
 */
using System.Collections.Generic;
using System.Drawing;

namespace SAS
{
    public class ScanItemList : List<ScanItem>
    {
        protected int lastRow;
        
        public ScanItemList() 
        {
            lastRow = 0;
        }
        
        /// <summary>
        /// Each open shape is offered to every later open shape; on success its runs now live in
        /// the later one, so it is removed and the same index is tried again.
        /// </summary>
        protected void Merge()
        {
            int i = 0;
            while (i < Count - 1)
            {
                ScanItem scanItem = this[i];
                bool deleted = false;

                if (!scanItem.IsComplete)
                {
                    for (int j = i + 1; j <= Count - 1; j++)
                    {
                        ScanItem other = this[j];
                        if (!other.IsComplete)
                        {
                            if (scanItem.Merge(other))
                            {
                                RemoveAt(i); deleted = true;
                                break;
                            }
                        }
                    }
                }
                if (!deleted)
                    i += 1;
            }
        }

        protected void CleanUp(int row, int minSize)
        {
            int i = 0;
            while (i < Count)
            {
                ScanItem scanItem = this[i];

                ScanItemLine scanItemLine = scanItem.ScanItemLines[scanItem.ScanItemLines.Count - 1];

                // Matches reaches at most two rows back, so a shape whose newest run lies further
                // up can no longer grow and is closed; row -1 closes all.
                if (row - scanItemLine.LineY > 2 || row == -1)
                {
                    scanItem.IsComplete = true;
                    Rectangle r = scanItem.RectMinMax;
                    if (r.Width < minSize || r.Height < minSize)
                        RemoveAt(i);
                    else
                        i += 1;
                }
                else
                {
                    i += 1;
                }
            }
        }

        public void Add(int row, int col, int minSize, float dpi)
        {

            // Merging and cleanup run once per new row, before that row's first pixel is matched.
            if (row > lastRow)
            {
                Merge();
                CleanUp(row, minSize);
                lastRow = row;
            }

            bool added = false;

            foreach (ScanItem scanItem in this)
            {
                if (scanItem.Matches(row, col))
                    return;
            }

            if (!added)
            {
                ScanItem newScanItem = new ScanItem(row, col, dpi);
                base.Add(newScanItem);
            }
        }

        public void Finish(int minSize)
        {
            Merge();
            CleanUp(-1, minSize);
        }
    }
}
