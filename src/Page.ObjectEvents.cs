/*
 * Handles the events and commands that act on RectObj controls in drawPanel: resizing by handle
 * drag, mouse moves, selection, drag and drop, align, distribute, delete, snap lines, move and
 * center. Most editing commands take the current selection and drop any child whose ParentRectObj
 * is also selected, so each parent-child pair is changed once, through its parent. Changes are
 * wrapped in OperationModifyStart and OperationModifyDone, or recorded with OperationDeleteDone
 * before objects are disposed. Shared state connects the handlers. DrawAction decides where mouse
 * moves go, and IsFirstSelected marks the reference object for Align. The
 * dragDropStartedOnThisPage, dragDropEndedOnThisPage, rectObjAccepted and operationNewDone flags
 * are read after DoDragDrop returns to choose what happens to the originals and their copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Drawing.Printing;

namespace SAS
{
    public partial class Page : UserControl, IXmlSerializable
    {
        #region --- rectObj events ---

        #region --- handle mouse down ---

        /// <summary>
        /// Starts a handle resize. Each top-level selected object gets a drag-drop copy, and
        /// StartResizeRectObj is called on it with the grabbed handle type. The copies are
        /// collected in resizeList, registered as a resize operation and added to the page. Later
        /// mouse moves resize the copies, not the originals.
        /// </summary>
        protected void rectObj_OnMouseHandleDragDrop(object sender, MouseHandleEventArgs e)
        {
            resizeList = new ResizeList();
            resizeList.RelativeMousePosition = e.Location;
            resizeList.MouseHandleType = e.MouseHandleType;
            // The selection has to be captured before DeselectAllExceptFor(null) clears it, or the
            // list would be empty.
            List<RectObj> selList = GetSelected();
            DeselectAllExceptFor(null);
            foreach (RectObj rectObj in selList)
            {
                // A child whose parent is also selected gets no copy of its own. For example, if a
                // parent and its label are both selected, only the parent is copied.
                if (rectObj.ParentRectObj == null || !selList.Contains(rectObj.ParentRectObj))
                {
                    RectObj roRes = rectObj.CreateCopy(false, RectObjCopyEnum.cpDragDrop, false);
                    roRes.StartResizeRectObj(resizeList.MouseHandleType);
                    resizeList.RectObjList.Add(roRes);
                }
            }
            OperationModifyStart(OperationEnum.opResize, resizeList.RectObjList, null, false);
            AddRectObjList(resizeList.RectObjList);
            // With daResize set, left-button moves reaching rectObj_MouseMove or
            // pagePanel_MouseMove are sent to ResizeRectObjs.
            DrawAction = DrawActionEnum.daResize;
        }

        protected void rectObj_OnMouseHandleMouseDown(object sender, MouseEventArgs e)
        {
        }

        #endregion

        /// <summary>
        /// Moves reported by a child object use that object's own coordinates. They are converted
        /// through screen coordinates into drawPanel coordinates, so the resize and polyline code
        /// always gets panel positions. For example, an object at (100, 50) in the panel reporting
        /// (5, 5) becomes roughly (105, 55). Moves from an object that is already disposed are
        /// ignored.
        /// </summary>
        protected void rectObj_MouseMove(object sender, MouseEventArgs e)
        {
            if (!(sender as RectObj).IsDisposed)
            {
                Point pt = drawPanel.PointToClient((sender as RectObj).PointToScreen(new Point(e.X, e.Y)));
                MouseEventArgs meNew = new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta);
                // Resizing only follows the pointer while the left button is held. The polyline
                // branch below does not check the button, only the draw state.
                if ((e.Button & MouseButtons.Left) == MouseButtons.Left
                    && DrawAction == DrawActionEnum.daResize)
                {
                    // ScrollCheck runs before each resize or polyline step so the new position is
                    // handled after any scrolling.
                    ScrollCheck();
                    ResizeRectObjs(sender, meNew);
                }
                if (DrawAction == DrawActionEnum.daStampPolyline && drawState == DrawStateEnum.Drawing)
                {
                    ScrollCheck();
                    PolylineMouseMove(sender, meNew);
                }
            }
        }
        
        /// <summary>
        /// Detaches the page's handlers from a control leaving drawPanel, so a removed object no
        /// longer calls back into the page. The as-casts expect every removed control to be a
        /// RectObj.
        /// </summary>
        private void drawPanel_ControlRemoved(object sender, ControlEventArgs e)
        {
            (e.Control as RectObj).OnSelect -= new EventHandler<EventArgs>(rectObj_OnSelect);
            (e.Control as RectObj).OnDeselect -= new EventHandler<EventArgs>(rectObj_OnDeselect);
            (e.Control as RectObj).OnRectObjDragDrop -= new EventHandler<MouseEventArgs>(rectObj_OnDragDrop);
            (e.Control as RectObj).OnRectObjMouseDown -= new EventHandler<MouseEventArgs>(rectObj_OnMouseDown);
            (e.Control as RectObj).MouseMove -= new MouseEventHandler(rectObj_MouseMove);
            (e.Control as RectObj).OnRectObjMouseUp -= new EventHandler<MouseEventArgs>(rectObj_OnMouseUp);
            (e.Control as RectObj).OnRectObjMouseClick -= new EventHandler<MouseEventArgs>(rectObj_OnMouseClick);
            (e.Control as RectObj).OnMouseHandleMouseDown -= new EventHandler<MouseEventArgs>(rectObj_OnMouseHandleMouseDown);
            (e.Control as RectObj).OnMouseHandleDragDrop -= new EventHandler<MouseHandleEventArgs>(rectObj_OnMouseHandleDragDrop);
            (e.Control as RectObj).DragEnter -= new DragEventHandler(rectObj_DragEnter);
            (e.Control as RectObj).DragOver -= new DragEventHandler(rectObj_DragOver);
            (e.Control as RectObj).DragDrop -= new DragEventHandler(rectObj_DragDrop);
            (e.Control as RectObj).DragLeave -= new EventHandler(rectObj_DragLeave);
            // Stamp and Text controls carry extra events beyond the common RectObj set, so those
            // are detached separately.
            if (e.Control is Stamp)
            {
                (e.Control as Stamp).OnStampAccept -= new EventHandler<EventArgs>(rectObj_OnRectObjAccept);
            }
            if (e.Control is Text)
            {
                (e.Control as Text).OnStartEdit -= new EventHandler<KeyEventArgs>(Page_OnStartEdit);
                (e.Control as Text).OnEndEdit -= new EventHandler<KeyEventArgs>(Page_OnEndEdit);
                (e.Control as Text).OnSelectionChanged -= new EventHandler<EventArgs>(Page_OnSelectionChanged);
                (e.Control as Text).OnTextAccept -= new EventHandler<EventArgs>(Page_OnTextAccept);
            }
        }

        #region --- possible multiple select ---

        /// <summary>
        /// Adds the objects one at a time through AddRectObj, in list order.
        /// </summary>
        protected void AddRectObjList(List<RectObj> rectObjList)
        {
            foreach (RectObj rectObj in rectObjList)
            {
                AddRectObj(rectObj);
            }
        }

        /// <summary>
        /// Takes each object and its children out of drawPanel.Controls. Nothing is disposed here.
        /// </summary>
        protected void RemoveRectObjList(List<RectObj> rectObjList)
        {
            foreach (RectObj rectObj in rectObjList)
            {
                drawPanel.Controls.Remove(rectObj);
                foreach (RectObj co in rectObj.ChildRectObjList)
                {
                    drawPanel.Controls.Remove(co);
                }
            }
        }

        /// <summary>
        /// Stops at the first selected RectObj. Other kinds of controls in the panel are ignored.
        /// </summary>
        public bool HasSelected()
        {
            foreach (Control cont in drawPanel.Controls)
            {
                if (cont is RectObj && (cont as RectObj).IsSelected)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the selected objects in drawPanel.Controls order. Children appear next to their
        /// parents, with nothing filtered out.
        /// </summary>
        public List<RectObj> GetSelected()
        {
            List<RectObj> retList = new List<RectObj>();
            foreach (Control cont in drawPanel.Controls)
            {
                if (cont is RectObj && (cont as RectObj).IsSelected)
                {
                    retList.Add(cont as RectObj);
                }
            }
            return retList;
        }

        /// <summary>
        /// Drops any entry whose parent is also in the list. The loop runs backwards so RemoveAt
        /// never shifts an index that has not been visited yet.
        /// </summary>
        protected List<RectObj> GetSelectedWithoutStampLabels()
        {
            List<RectObj> retList = GetSelected();
            for (int i = retList.Count - 1; i >= 0; i--)
            {
                if (retList[i].ParentRectObj != null && retList.Contains(retList[i].ParentRectObj))
                {
                    retList.RemoveAt(i);
                }
            }
            return retList;
        }

        /// <summary>
        /// Includes only objects with CanBeSelected set. Drag-drop copies are added as well when
        /// includeDragList is true.
        /// </summary>
        public List<RectObj> GetAll(bool includeDragList = false)
        {
            List<RectObj> retList = new List<RectObj>();
            foreach (RectObj rectObj in drawPanel.Controls.Cast<Control>().OfType<RectObj>())
            {
                if (rectObj.CanBeSelected || (includeDragList && rectObj.IsDragDropCopy))
                {
                    retList.Add(rectObj);
                }
            }
            return retList;
        }

        /// <summary>
        /// Selecting an object also selects the page. The other objects are deselected unless
        /// SelectAll is running or Ctrl is the only modifier held. Ctrl+Shift is not equal to
        /// Keys.Control, so it still deselects the others.
        /// </summary>
        protected void rectObj_OnSelect(object sender, EventArgs e)
        {
            SelectPage();
            if (!isMultiSelectOn && Control.ModifierKeys != Keys.Control)
            {
                DeselectAllExceptFor(sender as RectObj);
            }
            (sender as RectObj).IsFirstSelected = GetSelected().Count == 1;
            // IsFirstSelected was set just above, true only when this object is now the only one
            // selected; Align uses that flag to pick its reference object.
            ShowHideGroupIndicators();
            if (OnRectObjSelectionChanged != null)
            {
                OnRectObjSelectionChanged.Invoke(sender, null);
            }
        }

        /// <summary>
        /// Deselection only refreshes the group indicators and passes the change on, with the
        /// deselected object as sender.
        /// </summary>
        protected void rectObj_OnDeselect(object sender, EventArgs e)
        {
            ShowHideGroupIndicators();
            if (OnRectObjSelectionChanged != null)
            {
                OnRectObjSelectionChanged.Invoke(sender, null);
            }
        }

        /// <summary>
        /// isMultiSelectOn stops rectObj_OnSelect from deselecting the others if setting IsSelected
        /// raises OnSelect. This selects every RectObj in the panel, not only those with
        /// CanBeSelected set.
        /// </summary>
        protected void SelectAll()
        {
            isMultiSelectOn = true;
            foreach (Control cont in drawPanel.Controls)
            {
                if (cont is RectObj)
                {
                    (cont as RectObj).IsSelected = true;
                }
            }
            isMultiSelectOn = false;
        }

        /// <summary>
        /// Passing null deselects every object in the panel.
        /// </summary>
        public void DeselectAllExceptFor(RectObj rectObj)
        {
            foreach (Control cont in drawPanel.Controls)
            {
                if (cont is RectObj && cont != rectObj)
                {
                    (cont as RectObj).IsSelected = false;
                }
            }
        }

        #endregion

        #region --- drag drop ---

        /// <summary>
        /// Builds the drag payload from a drag-drop copy of each object, plus the mouse position in
        /// drawPanel coordinates. The originals stay in the panel.
        /// </summary>
        protected DragDropList GetDragDropList(Point mousePos, List<RectObj> roList)
        {
            DragDropList ddl = new DragDropList();
            foreach (RectObj rectObj in roList)
            {
                RectObj roRes = rectObj.CreateCopy(false, RectObjCopyEnum.cpDragDrop, false);
                ddl.RectObjList.Add(roRes);
            }
            ddl.RelativeMousePosition = mousePos;
            return ddl;
        }

        /// <summary>
        /// Gives the same result as GetSelectedWithoutStampLabels. It removes entries from a copy
        /// while looping over the untouched selection.
        /// </summary>
        protected List<RectObj> SelectRectObjsForDragDrop()
        {
            List<RectObj> selList = GetSelected();
            List<RectObj> retList = new List<RectObj>(selList);
            foreach (RectObj rectObj in selList)
            {
                if (rectObj.ParentRectObj != null && selList.Contains(rectObj.ParentRectObj))
                {
                    retList.Remove(rectObj);
                }
            }
            return retList;
        }

        /// <summary>
        /// Drags the selected objects as copies and then decides what happens to the originals.
        /// DoDragDrop blocks until the drop finishes or is cancelled. The effect it returns and the
        /// flags set meanwhile choose one of these outcomes: the move was kept on this page, the
        /// move was refused on this page, another target accepted the objects, the objects moved
        /// elsewhere, or the drag was cancelled.
        /// </summary>
        protected void rectObj_OnDragDrop(object sender, MouseEventArgs e)
        {
            // Objects can only be dragged out of the page that is currently selected.
            if (!IsSelected)
            {
                return;
            }
            List<RectObj> selList = SelectRectObjsForDragDrop();
            DeselectAllExceptFor(null);
            dragDropEndedOnThisPage = false;
            DragDropList ddl = GetDragDropList(drawPanel.PointToClient((sender as RectObj).PointToScreen(new Point(e.X, e.Y))), selList);
            // Nothing to drag, so the method returns before DrawAction is reset.
            if (ddl.RectObjList.Count == 0)
            {
                return;
            }
            // This flag is true only while DoDragDrop runs. dragDropEndedOnThisPage and
            // operationNewDone are reset first so values left from an earlier drag are not read.
            dragDropStartedOnThisPage = true;
            operationNewDone = false;
            DragDropEffects result = DoDragDrop(ddl, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
            dragDropStartedOnThisPage = false;
            // A Move, or a Link outside duplicate mode, counts as a move. The originals are then
            // replaced, not kept. A Copy result falls through both branches and leaves both the
            // originals and the copies alone.
            if (result == DragDropEffects.Move || (result == DragDropEffects.Link && DrawAction != DrawActionEnum.daDuplicate))
            {
                if (dragDropEndedOnThisPage)
                {
                    // The move is kept only if CheckOverlap returns true for the copies.
                    // HandleMoveLabels disposes the originals between the start and done records,
                    // and the copies become the result.
                    if (CheckOverlap(ddl.RectObjList))
                    {
                        OperationModifyStart(OperationEnum.opDragDrop, selList);
                        HandleMoveLabels(selList, ddl);
                        OperationModifyDone(OperationEnum.opDragDrop, ddl.RectObjList);
                    }
                    else
                    {
                        // A refused move discards the copies and their children, from the end of
                        // the list. The originals were only deselected and stay where they were.
                        for (int i = ddl.RectObjList.Count - 1; i >= 0; i--)
                        {
                            foreach (RectObj co in ddl.RectObjList[i].ChildRectObjList)
                            {
                                co.Dispose();
                            }
                            ddl.RectObjList[i].Dispose();
                        }
                    }
                }
                else if (rectObjAccepted)
                {
                    // Another target accepted the objects. The originals are recorded as deleted,
                    // then each is detached from its parent and disposed with its children, and
                    // the flag is cleared for the next drag.
                    OperationDeleteDone(OperationEnum.opRectObjAccept, selList, true);
                    foreach (RectObj rectObj in selList)
                    {
                        if (rectObj.ParentRectObj != null)
                        {
                            rectObj.ParentRectObj.RemoveRectObj(rectObj);
                        }
                        foreach (RectObj co in rectObj.ChildRectObjList)
                        {
                            co.Dispose();
                        }
                        rectObj.Dispose();
                    }
                    rectObjAccepted = false;
                }
                else
                {
                    // The drop ended outside this page. The originals are recorded as deleted,
                    // using operationNewDone as set during the drag, and HandleMoveLabels then
                    // disposes them.
                    OperationDeleteDone(OperationEnum.opDragDrop, selList, operationNewDone);
                    HandleMoveLabels(selList, ddl);
                }
            }
            else if (result == DragDropEffects.None)
            {
                // The drag was cancelled or refused, so the copies are disposed and the originals
                // stay in place.
                for (int i = ddl.RectObjList.Count - 1; i >= 0; i--)
                {
                    ddl.RectObjList[i].Dispose();
                }
            }
            // Any drag that produced a payload ends back in select mode.
            DrawAction = DrawActionEnum.daSelect;
        }

        /// <summary>
        /// Disposes the dragged originals, last first, after fixing their parent links. When an
        /// original's parent was not dragged, the copy with the same Id is attached to that parent
        /// in its place, but only if the copy ended up in the same container control as the
        /// original. The original's children are detached and disposed before the original itself.
        /// </summary>
        protected void HandleMoveLabels(List<RectObj> dragList, DragDropList ddl)
        {
            for (int i = dragList.Count - 1; i >= 0; i--)
            {
                RectObj roDrag = dragList[i];
                // change parent for label if not dragged
                if (roDrag.ParentRectObj != null)
                {
                    RectObj oldParent = roDrag.ParentRectObj;
                    if (!dragList.Contains(oldParent))
                    {
                        // The copy is found by Id; newParent is null when no copy in the payload
                        // has the original's Id.
                        RectObj newParent = ddl.RectObjList.Find(r => r.Id == roDrag.Id);
                        oldParent.RemoveRectObj(roDrag);
                        // newParent.Parent is the container the copy was dropped into. If it
                        // differs from the original's container, the copy is not attached to the
                        // old parent.
                        if (newParent != null && newParent.Parent == roDrag.Parent)
                        {
                            oldParent.AddRectObj(newParent);
                        }
                    }
                    else
                    {
                        // The parent was dragged too, so the child is only detached; the parent is
                        // disposed later in this same loop.
                        oldParent.RemoveRectObj(roDrag);
                    }
                }
                for (int j = roDrag.ChildRectObjList.Count - 1; j >= 0; j--)
                {
                    RectObj roLabel = roDrag.ChildRectObjList[j];
                    roDrag.RemoveRectObj(roLabel);
                    roLabel.Dispose();
                }
                roDrag.Dispose();                
            }
        }

        #endregion

        #region --- align, distribute, snap, center ---

        /// <summary>
        /// Lines up every top-level selected object with a reference object: the one marked
        /// IsFirstSelected, or failing that the first in the list. For example, with alLeft and a
        /// reference LeftMM of 20, an object at 35 moves to 20, and the reference itself does not
        /// move. Children of selected parents are skipped.
        /// </summary>
        public void Align(AlignEnum al)
        {
            EndEdit();
            List<RectObj> selList = GetSelected();
            if (selList.Count == 0)
            {
                return;
            }
            // The align mode is passed to the start record along with the list.
            OperationModifyStart(OperationEnum.opAlign, selList, al);
            RectObj rectObjFirstSelected = selList.Find(r => r.IsFirstSelected);
            if (rectObjFirstSelected == null)
            {
                rectObjFirstSelected = selList[0];
            }
            foreach (RectObj rectObj in selList)
            {
                if (rectObj.ParentRectObj == null || !selList.Contains(rectObj.ParentRectObj))
                {
                    if (rectObj != rectObjFirstSelected)
                    {
                        switch (al)
                        {
                            case AlignEnum.alLeft:
                                rectObj.LeftMM = rectObjFirstSelected.LeftMM;
                                break;
                            case AlignEnum.alRight:
                                rectObj.RightMM = rectObjFirstSelected.RightMM;
                                break;
                            case AlignEnum.alTop:
                                rectObj.TopMM = rectObjFirstSelected.TopMM;
                                break;
                            case AlignEnum.alBottom:
                                rectObj.BottomMM = rectObjFirstSelected.BottomMM;
                                break;
                            case AlignEnum.alWidth:
                                rectObj.WidthMM = rectObjFirstSelected.WidthMM;
                                break;
                            case AlignEnum.alHeight:
                                rectObj.HeightMM = rectObjFirstSelected.HeightMM;
                                break;
                            case AlignEnum.alCenterHorz:
                                rectObj.CenterHorzMM = rectObjFirstSelected.CenterHorzMM;
                                break;
                            case AlignEnum.alCenterVert:
                                rectObj.CenterVertMM = rectObjFirstSelected.CenterVertMM;
                                break;
                        }
                    }
                }
            }
            OperationModifyDone(OperationEnum.opAlign, selList);
        }

        /// <summary>
        /// Spreads the top-level selection evenly across its current horizontal span. The gap is
        /// the free space divided by the number of gaps. For example, widths 10, 20 and 10 spanning
        /// from 0 to 100 give (100 - 0 - 40) / 2 = 30. After sorting, the second object's left edge
        /// becomes 10 + 30 = 40 and the third's becomes 40 + 20 + 30 = 90.
        /// </summary>
        public void DistributeHor()
        {
            EndEdit();
            List<RectObj> selList = GetSelectedWithoutStampLabels();
            // Fewer than two objects means there is no gap to share, and the divisor below would
            // be zero.
            if (selList.Count < 2)
            {
                return;
            }
            OperationModifyStart(OperationEnum.opDistributeHor, selList);
            selList.Sort(RectObj.LeftRight);
            float offsetLeft = selList.Min(r => r.LeftMM);
            float offsetRight = selList.Max(r => r.RightMM);
            float totalWidth = selList.Sum(r => r.WidthMM);
            // This is negative when the widths add up to more than the span, and the objects then
            // overlap evenly.
            float distance = (offsetRight - offsetLeft - totalWidth) / (selList.Count - 1);
            // The first object after sorting stays put, and each later one starts one gap after
            // the previous one's right edge.
            float posNew = selList[0].RightMM + distance;
            for (int i = 1; i <= selList.Count - 1; i++)
            {
                selList[i].LeftMM = posNew;
                posNew += selList[i].WidthMM + distance;
            }
            OperationModifyDone(OperationEnum.opDistributeHor, selList);
        }

        /// <summary>
        /// Does the same as DistributeHor on the vertical axis. It uses the UpDown order, top and
        /// bottom edges and heights, and needs at least two top-level objects.
        /// </summary>
        public void DistributeVert()
        {
            EndEdit();
            List<RectObj> selList = GetSelectedWithoutStampLabels();
            if (selList.Count < 2)
            {
                return;
            }
            OperationModifyStart(OperationEnum.opDistributeVert, selList);
            selList.Sort(RectObj.UpDown);
            float offsetTop = selList.Min(r => r.TopMM);
            float offsetBottom = selList.Max(r => r.BottomMM);
            float totalHeight = selList.Sum(r => r.HeightMM);
            float distance = (offsetBottom - offsetTop - totalHeight) / (selList.Count - 1);
            float posNew = selList[0].BottomMM + distance;
            for (int i = 1; i <= selList.Count - 1; i++)
            {
                selList[i].TopMM = posNew;
                posNew += selList[i].HeightMM + distance;
            }
            OperationModifyDone(OperationEnum.opDistributeVert, selList);
        }

        #endregion

        #region --- delete ---

        /// <summary>
        /// Does nothing while any Text control is being edited. Otherwise the deletion is recorded
        /// first, while the objects still exist, and they are then disposed.
        /// </summary>
        public void DeleteSelected()
        {
            if (((from x in drawPanel.Controls.Cast<Control>().OfType<Text>()
                where x.IsEditing
                select x).FirstOrDefault()) == null)
            {
                List<RectObj> selList = RemoveDoubleEntries(GetSelected());
                if (selList.Count > 0)
                {
                    OperationDeleteDone(OperationEnum.opDelete, selList, false);
                    DeleteRectObjList(selList);
                }
            }
        }

        /// <summary>
        /// Changes the list passed in and returns that same list, without any child whose parent is
        /// also listed. The loop runs backwards so removals do not disturb the entries not yet
        /// checked.
        /// </summary>
        public List<RectObj> RemoveDoubleEntries(List<RectObj> l)
        {
            for (int i = l.Count - 1; i >= 0; i--)
            {
                RectObj ro = l[i];
                if (ro.ParentRectObj != null && l.Contains(ro.ParentRectObj))
                {
                    l.Remove(ro);
                }
            }
            return l;
        }

        /// <summary>
        /// Deletes one object by wrapping it in a list, so it goes through the same parent and
        /// child handling as a bulk delete.
        /// </summary>
        public void DeleteRectObj(RectObj ro)
        {
            List<RectObj> rectObjList = new List<RectObj>();
            rectObjList.Add(ro);
            DeleteRectObjList(rectObjList);
        }

        /// <summary>
        /// Disposes each object in the list that is not already disposed. A child whose parent is
        /// also in the list is skipped, because the parent's child loop disposes it. Any other
        /// child is first detached from its parent. The object's own children are detached and
        /// disposed last first, because RemoveRectObj shortens ChildRectObjList.
        /// </summary>
        public void DeleteRectObjList(List<RectObj> rectObjList)
        {
            foreach (RectObj ro in rectObjList)
            {
                if (!ro.IsDisposed)
                {
                    if (ro.ParentRectObj != null)
                    {
                        if (rectObjList.Contains(ro.ParentRectObj))
                        {
                            continue;
                        }
                        ro.ParentRectObj.RemoveRectObj(ro);
                    }
                    for (int i = ro.ChildRectObjList.Count - 1; i >= 0; i--)
                    {
                        RectObj roLabel = ro.ChildRectObjList[i];
                        ro.RemoveRectObj(roLabel);
                        roLabel.Dispose();
                    }
                    // Deselecting before Hide and Dispose lets selection listeners see the object
                    // leave while it still exists.
                    ro.IsSelected = false;
                    ro.Hide();
                    ro.Dispose();
                }
            }
        }

        #endregion

        /// <summary>
        /// Handles left-button moves over the page area outside the objects. In resize mode the
        /// point is converted from pagePanel to drawPanel coordinates so resizing goes on when the
        /// pointer leaves an object. In select mode, leaving the box pageDragBoxFromMouseDown
        /// starts a drag of the whole page.
        /// </summary>
        private void pagePanel_MouseMove(object sender, MouseEventArgs e)
        {
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                if (DrawAction == DrawActionEnum.daResize)
                {
                    Point pt = drawPanel.PointToClient(pagePanel.PointToScreen(new Point(e.X, e.Y)));
                    MouseEventArgs meNew = new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta);
                    ResizeRectObjs(sender, meNew);
                }
                else if (DrawAction == DrawActionEnum.daSelect && pageDragBoxFromMouseDown != Rectangle.Empty && !pageDragBoxFromMouseDown.Contains(e.X, e.Y))
                {
                    // The box is cleared before the drag starts, so one press starts at most one
                    // page drag.
                    pageDragBoxFromMouseDown = Rectangle.Empty;
                    if (OnPageDragStart != null)
                    {
                        OnPageDragStart.Invoke(this, null);
                    }
                    // DoDragDrop blocks until the page is dropped. The move event fires only on a
                    // Move result, while the end event always fires afterwards.
                    DragDropEffects result = DoDragDrop(PageToDataObject(), DragDropEffects.Copy | DragDropEffects.Move);
                    if (result == DragDropEffects.Move)
                    {
                        if (OnPageDragDropMove != null)
                        {
                            OnPageDragDropMove.Invoke(this, null);
                        }
                    }
                    if (OnPageDragEnd != null)
                    {
                        OnPageDragEnd.Invoke(this, null);
                    }
                }
            }
        }

        #region - toggle select all ---

        /// <summary>
        /// Compares the count of selected objects with the count of selectable ones. For example, 2
        /// selected out of 3 selects all, and 3 out of 3 clears the selection. SelectAll also
        /// selects objects without CanBeSelected, so the counts may differ after it runs.
        /// </summary>
        public void ToggleSelectAll()
        {
            if (GetSelected().Count != GetAll().Count)
            {
                SelectAll();
            }
            else
            {
                DeselectAllExceptFor(null);
            }
        }

        #endregion
        
        #region --- snap line ---

        /// <summary>
        /// Creates a snap line in the page's own Controls, not in drawPanel. It is placed 2 pixels
        /// past drawPanel's top edge for a horizontal line or its left edge for a vertical one, and
        /// is as long as the page width or height corrected for landscape. It is visible only when
        /// ShowSnapLines is set, and is brought to the front so it draws over the panel.
        /// </summary>
        public SnapLine AddSnapLine(Orientation orientation, float positionMM)
        {
            EndEdit();
            SnapLine sl = new SnapLine(orientation, positionMM, (orientation == Orientation.Horizontal ? drawPanel.Top : drawPanel.Left) + 2,
                orientation == Orientation.Horizontal ? PageWidthCorrectedForLandscape : PageHeightCorrectedForLandscape, 2, PageScale, MeasurementUnit, true);
            sl.Visible = ShowSnapLines;
            sl.OnMoved += new EventHandler<SnapLineEventArgs>(SnapLine_OnMoved);
            sl.OnDispose += new EventHandler<SnapLineEventArgs>(SnapLine_OnDispose);
            Controls.Add(sl);
            sl.BringToFront();
            // Listeners receive the new line and its position in PositionFromMM.
            if (OnPageSnapLineAdded != null)
            {
                SnapLineEventArgs e = new SnapLineEventArgs();
                e.PositionFromMM = positionMM;
                e.SnapLine = sl;
                OnPageSnapLineAdded.Invoke(this, e);
            }
            return sl;
        }

        protected SnapLine _AddSnapLine(Orientation orientation, float positionMM)
        {
            return AddSnapLine(orientation, positionMM);
        }

        protected void SnapLine_OnMoved(object sender, SnapLineEventArgs e)
        {
            if (OnPageSnapLineMoved != null)
            {
                OnPageSnapLineMoved.Invoke(this, e);
            }
        }

        /// <summary>
        /// Editing is ended before listeners hear that a snap line was disposed.
        /// </summary>
        protected void SnapLine_OnDispose(object sender, SnapLineEventArgs e)
        {
            EndEdit();
            if (OnPageSnapLineDispose != null)
            {
                OnPageSnapLineDispose.Invoke(this, e);
            }
        }

        /// <summary>
        /// Finds a line by exact position after rounding to four decimals, so float values that
        /// differ only beyond 0.0001 mm still match. The first match in Controls order is returned,
        /// or null if there is none.
        /// </summary>
        protected SnapLine FindSnapLine(Orientation orientation, float positionMM)
        {
            foreach (Control cnt in Controls)
            {
                if (cnt is SnapLine)
                {
                    SnapLine sl = cnt as SnapLine;
                    if (sl.Orientation == orientation && Math.Round(sl.PositionMM, 4) == Math.Round(positionMM, 4))
                    {
                        return sl;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Does nothing if no line of that orientation sits at positionFromMM.
        /// </summary>
        public void MoveSnapLine(Orientation orientation, float positionFromMM, float positionToMM)
        {
            EndEdit();
            SnapLine sl = FindSnapLine(orientation, positionFromMM);
            if (sl != null)
            {
                sl.MovePosition(positionToMM);
            }
        }

        /// <summary>
        /// Passes a finished move to the page's moved event, with the page as sender.
        /// </summary>
        public void MoveSnapLineFinished(object sender, SnapLineEventArgs e)
        {
            SnapLine_OnMoved(this, e);
        }

        /// <summary>
        /// Does nothing if no matching line exists; otherwise the line removes itself through
        /// Delete.
        /// </summary>
        public void DisposeSnapLine(Orientation orientation, float positionMM)
        {
            EndEdit();
            SnapLine sl = FindSnapLine(orientation, positionMM);
            if (sl != null)
            {
                sl.Delete();
            }
        }

        /// <summary>
        /// Returns a new list, so later changes to Controls do not affect it.
        /// </summary>
        public IEnumerable<SnapLine> GetAllSnapLines()
        {
            List<SnapLine> retVal = new List<SnapLine>();
            foreach (Control cnt in Controls)
            {
                if (cnt is SnapLine)
                {
                    retVal.Add(cnt as SnapLine);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns the nearest line of the given orientation with no distance limit, or null if
        /// there are none. OrderBy keeps Controls order for lines at equal distance, so the first
        /// one wins a tie.
        /// </summary>
        protected SnapLine FindClosestSnapLine(Orientation orientation, float positionMM)
        {
            return (from t in Controls.Cast<Control>().OfType<SnapLine>()
                    where t.Orientation == orientation
                    orderby Math.Abs(t.PositionMM - positionMM) ascending
                    select t).FirstOrDefault();
        }

        /// <summary>
        /// Searches only within SNAP_THRESHOLD_MM. Each line is asked with the smallest distance
        /// found so far, so the limit tightens as closer lines turn up. The strict less-than keeps
        /// the earlier line on a tie. snapLineFound is null whenever the result is null.
        /// </summary>
        protected SnapLineResult FindSnapLine(Orientation orientation, RectangleF rectF, ref SnapLine snapLineFound)
        {
            SnapLineResult snResult = null;
            snapLineFound = null;
            float distanceMin = SNAP_THRESHOLD_MM;
            foreach (SnapLine sl in (from t in Controls.Cast<Control>().OfType<SnapLine>()
                                     where t.Orientation == orientation
                                     select t))
            {
                SnapLineResult tempSnapResult = sl.GetSnapResult(rectF, distanceMin);
                if (tempSnapResult != null && Math.Abs(tempSnapResult.Distance) < distanceMin)
                {
                    snapLineFound = sl;
                    snResult = tempSnapResult;
                    distanceMin = Math.Abs(tempSnapResult.Distance);
                }
            }
            return snResult;
        }

        /// <summary>
        /// Moves each top-level selected object onto the nearest snap line, whatever the distance.
        /// Left, right and horizontal-center modes use vertical lines. Every other mode uses
        /// horizontal lines, and any mode other than top or bottom is treated as vertical center.
        /// An object stays put when no line of that orientation exists.
        /// </summary>
        public void Snap(SnapEnum snap)
        {
            EndEdit();
            List<RectObj> selList = GetSelected();
            OperationModifyStart(OperationEnum.opSnap, selList, snap);
            foreach (RectObj rectObj in selList)
            {
                if (rectObj.ParentRectObj == null || !selList.Contains(rectObj.ParentRectObj))
                {
                    if (new SnapEnum[]{ SnapEnum.snLeft, SnapEnum.snRight, SnapEnum.snCenterHorz }.Contains(snap))
                    {
                        float pos = (snap == SnapEnum.snLeft ? rectObj.LeftMM : (snap == SnapEnum.snRight ? rectObj.RightMM : rectObj.CenterHorzMM));
                        SnapLine sl = FindClosestSnapLine(Orientation.Vertical, pos);
                        if (sl != null)
                        {
                            if (snap == SnapEnum.snLeft)
                            {
                                rectObj.LeftMM = sl.PositionMM;
                            }
                            else if (snap == SnapEnum.snRight)
                            {
                                rectObj.RightMM = sl.PositionMM;
                            }
                            else
                            {
                                rectObj.CenterHorzMM = sl.PositionMM;
                            }
                        }
                    }
                    else
                    {
                        float pos = (snap == SnapEnum.snTop ? rectObj.TopMM : (snap == SnapEnum.snBottom ? rectObj.BottomMM : rectObj.CenterVertMM));
                        SnapLine sl = FindClosestSnapLine(Orientation.Horizontal, pos);
                        if (sl != null)
                        {
                            if (snap == SnapEnum.snTop)
                            {
                                rectObj.TopMM = sl.PositionMM;
                            }
                            else if (snap == SnapEnum.snBottom)
                            {
                                rectObj.BottomMM = sl.PositionMM;
                            }
                            else
                            {
                                rectObj.CenterVertMM = sl.PositionMM;
                            }
                        }
                    }
                }
            }
            OperationModifyDone(OperationEnum.opSnap, selList);
        }

        #endregion

        #region --- move ---

        /// <summary>
        /// Moves top-level selected objects by integer offsets through MoveLocation; children of
        /// selected parents are skipped. Unlike the other commands, editing is not ended first.
        /// </summary>
        public void MoveSelected(int offsetX, int offsetY)
        {
            List<RectObj> selList = GetSelected();
            OperationModifyStart(OperationEnum.opMove, selList, new int[] { offsetX, offsetY });
            foreach (RectObj rectObj in selList)
            {
                if (rectObj.ParentRectObj == null || !selList.Contains(rectObj.ParentRectObj))
                {
                    rectObj.MoveLocation(offsetX, offsetY);
                }
            }
            OperationModifyDone(OperationEnum.opMove, selList);
        }

        #endregion

        #region --- center ---

        /// <summary>
        /// Only objects with no parent at all are included, not merely those whose parent is
        /// unselected. The group's overall bounds are centered inside the smallest enclosing
        /// border, or the page area inside the margins. For example, a border left of 0 and width
        /// 180, with bounds left of 10 and width 60, gives 0 + 120 / 2 - 10 = 50. The group then
        /// spans 60 to 120, centered on 90.
        /// </summary>
        public void Center(CenterEnum center)
        {
            EndEdit();
            List<RectObj> selList = GetSelected().Where(r => r.ParentRectObj == null).ToList();
            OperationModifyStart(OperationEnum.opCenter, selList, center);
            if (selList.Count > 0)
            {
                RectangleF borderRect = FindSurroundingBorder(selList);
                RectangleF totalBounds = Util.CalculateTotalBounds(selList, false);
                if (center == CenterEnum.ceHorizontal)
                {
                    float width = borderRect.Width - totalBounds.Width;
                    float offsetLeft = borderRect.Left + width / 2 - totalBounds.Left;
                    foreach (RectObj rectObj in selList)
                    {
                        rectObj.MoveMM(offsetLeft, 0);
                    }
                }
                else
                {
                    float height = borderRect.Height - totalBounds.Height;
                    float offsetTop = borderRect.Top + height / 2 - totalBounds.Top;
                    foreach (RectObj rectObj in selList)
                    {
                        rectObj.MoveMM(0, offsetTop);
                    }
                }
            }
            OperationModifyDone(OperationEnum.opCenter, selList);
        }

        /// <summary>
        /// Starts from a rectangle at the origin the size of the page minus its margins. Any border
        /// outside the list that contains every object and has a smaller area replaces it. Each
        /// replacement must be smaller than the current best, so the smallest enclosing border
        /// wins.
        /// </summary>
        protected RectangleF FindSurroundingBorder(List<RectObj> l)
        {
            RectangleF rect = new RectangleF(0f, 0f, PageWidthCorrectedForLandscape - this.PageSettings.MarginLeft - this.PageSettings.MarginRight, PageHeightCorrectedForLandscape - this.PageSettings.MarginTop - this.PageSettings.MarginBottom);
            foreach (Border b in drawPanel.Controls.Cast<Control>().OfType<Border>().ToList())
            {
                if (!l.Contains(b) && BorderContainsAllRectObjs(b, l) && b.AreaMM < rect.Width * rect.Height)
                {
                    rect = b.ActiveClientRectangleLocationMM;
                }
            }
            return rect;
        }

        protected bool BorderContainsAllRectObjs(Border b, List<RectObj> l)
        {
            // True when no object's rectangle extends outside the border's active client
            // rectangle, which also makes it true for an empty list.
            return(l.Where(r => !b.ActiveClientRectangleLocationMM.Contains(r.ActiveClientRectangleLocationMM)).Count() == 0);
        }

        #endregion

        #endregion
    }
}
