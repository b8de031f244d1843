using System;
using System.Reflection;

namespace SAS
{
    /// <summary>
    /// The method that undoes or redoes one step of the history, taken from a Page or Album method
    /// (new HistoryDelegate(page.UndoModify)). Only the method is kept, not the object it was
    /// taken from: a HistorySubItem stores its name, and the replay calls the method of that name
    /// on the page or album that holds the step at that time.
    /// </summary>
    public class HistoryDelegate
    {
        public MethodInfo Method { get; private set; }

        public HistoryDelegate(Delegate method)
        {
            Method = method.Method;
        }
    }
}
