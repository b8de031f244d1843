/*
 * Event data pairing a search string with a find direction, both set by the constructor and left
 * writable, for a go-to-page request.
 */
using System;
using System.Windows.Forms;

namespace SAS
{
    public class GoToPageEventArgs : EventArgs
    {
        public string SearchString { get; set; }
        public FindDirectionEnum FindDirection { get; set; }

        public GoToPageEventArgs(string searchString, FindDirectionEnum findDirection)
        {
            this.SearchString = searchString;
            this.FindDirection = findDirection;
        }
    }
}
