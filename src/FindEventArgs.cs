/*
 * Carries one find or replace request as event data: the action, search and replacement text,
 * direction, case sensitivity and whether a new search starts.
 */
using System;
using System.Windows.Forms;

namespace SAS
{
    public class FindEventArgs : EventArgs
    {
        public FindActionEnum FindAction { get; set; }
        public string SearchString { get; set; }
        public string ReplaceString { get; set; }
        public FindDirectionEnum FindDirection { get; set; }
        public bool IsNewSearch { get; set; }
        public bool CaseSensitive { get; set; }

        /// <summary>
        /// Each argument is copied straight into its matching property without checks, so null
        /// strings pass through unchanged.
        /// </summary>
        public FindEventArgs(FindActionEnum findAction, string searchString, string replaceString, FindDirectionEnum findDirection, bool isNewSearch, bool caseSensative)
        {
            this.FindAction = findAction;
            this.IsNewSearch = isNewSearch;
            this.SearchString = searchString;
            this.ReplaceString = replaceString;
            this.FindDirection = findDirection;
            this.CaseSensitive = caseSensative;
        }
    }
}
