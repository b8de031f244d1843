namespace SAS
{
    using System.Collections.Generic;

    /// <summary>
    /// One step of a history entry; delegates are kept by method name only, so the invoked methods
    /// must be found by name on whatever receives the replay.
    /// </summary>
    public class HistorySubItem
    {
        public bool IsTemplateEditing { get; set; }
        public int PageIndex { get; set; }
        public object UndoData { get; set; }
        public string UndoMethod { get; set; }
        public object RedoData { get; set; }
        public string RedoMethod { get; set; }
        public object UndoUndoData { get; set; }
        public string UndoUndoMethod { get; set; }

        public HistorySubItem(bool isTemplateEditing, int pageIndex, object undoData, HistoryDelegate undoMethod, object redoData, HistoryDelegate redoMethod)
        {
            IsTemplateEditing = isTemplateEditing;
            PageIndex = pageIndex;
            UndoData = undoData;
            // Unlike redoMethod, undoMethod must be non-null or this throws.
            UndoMethod = undoMethod.Method.Name;
            RedoData = redoData;
            RedoMethod = (redoMethod == null) ? null : redoMethod.Method.Name;
            UndoUndoData = null;
            UndoUndoMethod = null;
        }

        /// <summary>
        /// Overwrites page and mode too, so later replays use the values given here, not those of
        /// the original step.
        /// </summary>
        public void AddUndoUndo(bool isTemplateEditing, int pageIndex, object data, HistoryDelegate method)
        {
            IsTemplateEditing = isTemplateEditing;
            PageIndex = pageIndex;
            UndoUndoData = data;
            UndoUndoMethod = method.Method.Name;
        }

        public void UpdateRedoData(object redoData, HistoryDelegate redoMethod)
        {
            RedoData = redoData;
            RedoMethod = (redoMethod == null) ? null: redoMethod.Method.Name;
        }

    }
    /// <summary>
    /// One undoable edit; all its steps are grouped under a single operation kind and enumerated in
    /// insertion order.
    /// </summary>
    public class HistoryItem : IEnumerable<HistorySubItem>
    {
        public OperationEnum Operation { get; set; }
        protected List<HistorySubItem> subItemList = new List<HistorySubItem>();

        public HistoryItem(OperationEnum operation, bool isTemplateEditing, int pageIndex, object undoData, HistoryDelegate undoMethod, object redoData, HistoryDelegate redoMethod)
        {
            Operation = operation;
            subItemList.Add(new HistorySubItem(isTemplateEditing, pageIndex, undoData, undoMethod, redoData, redoMethod));
        }

        /// <summary>
        /// Adds another step to the same entry so one undo covers several changes.
        /// </summary>
        public void AppendUndo(bool isTemplateEditing, int pageIndex, object undoData, HistoryDelegate undoMethod, object redoData, HistoryDelegate redoMethod)
        {
            subItemList.Add(new HistorySubItem(isTemplateEditing, pageIndex, undoData, undoMethod, redoData, redoMethod));
        }
        
        public IEnumerator<HistorySubItem> GetEnumerator()
        {
            return subItemList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return subItemList.GetEnumerator();
        }

        /// <summary>
        /// Applies only to the most recent step; does nothing on an entry with no steps.
        /// </summary>
        public void AddUndoUndo(bool isTemplateEditing, int pageIndex, object data, HistoryDelegate method)
        {
            if (subItemList.Count > 0)
            {
                subItemList[subItemList.Count - 1].AddUndoUndo(isTemplateEditing, pageIndex, data, method); 
            }
        }

        /// <summary>
        /// Replaces redo data on the last step only; a null method clears RedoMethod.
        /// </summary>
        public void UpdateRedoData(object redoData, HistoryDelegate redoMethod)
        {
            if (subItemList.Count > 0)
            {
                subItemList[subItemList.Count - 1].UpdateRedoData(redoData, redoMethod);
            }
        }
    }
}
