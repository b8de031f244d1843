namespace SAS
{
    using System.Collections.Generic;

    /// <summary>
    /// The undo and redo list of an album. Items up to ItemIndex are done and can be undone; the
    /// items after it were undone and can be redone until a new item is added.
    /// </summary>
    public class History : IEnumerable<HistoryItem>
    {
        protected List<HistoryItem> itemList = new List<HistoryItem>();

        /// <summary>
        /// Index of the last done item, -1 when there is nothing to undo.
        /// </summary>
        public int ItemIndex { get; protected set; } = -1;

        /// <summary>
        /// Set by every change, undo and redo; cleared by the owner when the album is saved.
        /// </summary>
        public bool HasChanges { get; set; }

        public bool CanUndo { get { return ItemIndex >= 0; } }

        public bool CanRedo { get { return ItemIndex < itemList.Count - 1; } }

        /// <summary>
        /// The last done item, which later steps of the same operation are appended to.
        /// </summary>
        public HistoryItem CurrentItem { get { return CanUndo ? itemList[ItemIndex] : null; } }

        public OperationEnum GetUndoAction()
        {
            return CanUndo ? itemList[ItemIndex].Operation : OperationEnum.opNone;
        }

        public OperationEnum GetRedoAction()
        {
            return CanRedo ? itemList[ItemIndex + 1].Operation : OperationEnum.opNone;
        }

        /// <summary>
        /// Adds a done item; the undone items after ItemIndex can no longer be redone.
        /// </summary>
        public void Add(HistoryItem item)
        {
            itemList.RemoveRange(ItemIndex + 1, itemList.Count - ItemIndex - 1);
            itemList.Add(item);
            ItemIndex = itemList.Count - 1;
            HasChanges = true;
        }

        /// <summary>
        /// Returns the item to undo and steps back; the caller replays it.
        /// </summary>
        public HistoryItem Undo()
        {
            HasChanges = true;
            return itemList[ItemIndex--];
        }

        /// <summary>
        /// Returns the item to redo and steps forward; the caller replays it.
        /// </summary>
        public HistoryItem Redo()
        {
            HasChanges = true;
            return itemList[++ItemIndex];
        }

        public IEnumerator<HistoryItem> GetEnumerator()
        {
            return itemList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return itemList.GetEnumerator();
        }
    }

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
