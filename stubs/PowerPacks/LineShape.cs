// Stand-in for Microsoft.VisualBasic.PowerPacks (not served by any registry here): a line from
// (X1, Y1) to (X2, Y2), in its container's coordinates, drawn in BorderColor.
using System.Drawing;

namespace Microsoft.VisualBasic.PowerPacks
{
    public class LineShape : Shape
    {
        private int x1;
        private int y1;
        private int x2;
        private int y2;

        public int X1
        {
            get { return x1; }
            set
            {
                x1 = value;
                Invalidate();
            }
        }

        public int Y1
        {
            get { return y1; }
            set
            {
                y1 = value;
                Invalidate();
            }
        }

        public int X2
        {
            get { return x2; }
            set
            {
                x2 = value;
                Invalidate();
            }
        }

        public int Y2
        {
            get { return y2; }
            set
            {
                y2 = value;
                Invalidate();
            }
        }

        internal override void Draw(Graphics g)
        {
            using (Pen pen = new Pen(BorderColor))
            {
                g.DrawLine(pen, x1, y1, x2, y2);
            }
        }
    }
}
