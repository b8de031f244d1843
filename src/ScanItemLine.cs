/*
 * Holds one horizontal run of a shape: row LineY, columns LineStart through LineEnd, plus a
 * copying constructor.
 */
namespace SAS
{
    public class ScanItemLine
    {
        public int LineStart;
        public int LineEnd;
        public int LineY;

        public ScanItemLine()
        {
        }
        public ScanItemLine(ScanItemLine scanItemLine)
        {
            LineStart = scanItemLine.LineStart;
            LineEnd = scanItemLine.LineEnd;
            LineY = scanItemLine.LineY;
        }
    }
}
