/*
 * Moves rect objects while they are dragged over the draw panel, snapping the bounding box of the
 * whole dragged set to a snap line or the grid, and then commits or discards them on drop. Drags
 * that carry "SasPage" data go to the page-panel handlers instead, which raise the OnPageDrag,
 * OnPageDragDrop and OnPageDragLeave events. The shared dragDropList carries the last mouse
 * position and the snap and grid corrections from one DragOver to the next, and EndDrag always
 * clears it. The rest reads and writes the page as XML, sets z-order, prints, keeps template
 * objects in step, and replays undo and redo snapshots by matching live objects on Id or
 * TemplateItemId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;


using PointF = System.Drawing.PointF;

namespace SAS
{
    public partial class Page : UserControl, IXmlSerializable
    {
        #region drag over event

        /// <summary>
        /// A drag drop operation has been started on this or/and the other page. 
        /// If the drag and drop operation has been cancelled or not finished on this page, reset the drawing area.
        /// </summary>
        protected void drawPanel_DragToNewPosition(object sender, DragEventArgs e)
        {
            // Without a drag list, or with an empty one, the drop is refused. This also covers a
            // re-entry after DragLeave, because EndDrag has set dragDropList to null.
            if ((dragDropList == null) || (dragDropList.RectObjList.Count == 0))
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            if (dragDropList != null)
            {
                // The event gives screen coordinates. The delta is measured from the position
                // stored on the previous DragOver, so each call moves the objects only by the new
                // movement. For example, a stored position of (100,50) and a mouse at (110,45)
                // give a delta of (10,-5) pixels.
                Point mp = drawPanel.PointToClient(new Point(e.X, e.Y));
                int mouseDeltaX = mp.X - dragDropList.RelativeMousePosition.X;
                int mouseDeltaY = mp.Y - dragDropList.RelativeMousePosition.Y;

                // The snap and grid methods work in millimetres, while the free move below uses
                // the pixel deltas directly.
                float mmDeltaX = Util.PixelToMM(mouseDeltaX, DPI, PageScale);
                float mmDeltaY = Util.PixelToMM(mouseDeltaY, DPI, PageScale);

                // Stored before any moving, so the next DragOver measures only from here.
                dragDropList.RelativeMousePosition = mp;

                // Snap lines win: MoveOnSnapLine runs only when HasSnapLines is true. When it
                // finds no line, it has already undone any earlier snap, and the grid or free move
                // then applies the mouse delta.
                if (HasSnapLines == false || MoveOnSnapLine(mmDeltaX, mmDeltaY) == false)
                {
                    if (SnapToGrid == true)
                    {
                        MoveOnGrid(mmDeltaX, mmDeltaY);
                    }
                    else
                    {
                        foreach (RectObj ro in dragDropList.RectObjList)
                        {
                            ro.MoveLocation(mouseDeltaX, mouseDeltaY);
                        }
                    }
                }


                // The moved list is handed to AddRectObjList on every DragOver. ReadXml and
                // UndoDelete use the same call to put objects on the page.
                AddRectObjList(dragDropList.RectObjList);
            }

        }

        /// <summary>
        /// Works on the total bounds of the dragged objects. SnapCorrection holds the negative of
        /// the last snap, so adding it first gives the position the mouse alone would have reached.
        /// For example, a previous snap of +0.8 mm in x stored -0.8. A new mouse move of 1 mm then
        /// tests the box 0.2 mm from where it sits, so the objects can leave a line once the mouse
        /// pulls far enough.
        /// </summary>
        protected bool MoveOnSnapLine(float offsetXMM, float offsetYMM)
        {
            SnapLine slHorz = null;
            SnapLine slVert = null;

            // move first stamp to the correct grid position
            RectangleF rectOriginal = Util.CalculateTotalBounds(dragDropList.RectObjList, false);
            RectangleF rect = new RectangleF(rectOriginal.Location, rectOriginal.Size);
            rect.Offset(dragDropList.SnapCorrection);
            rect.Offset(offsetXMM, offsetYMM);

            // A horizontal line decides y and a vertical line decides x. The ref argument is left
            // null when no line is found, and only then is the matching Distance ignored.
            SnapLineResult resHorz = FindSnapLine(Orientation.Horizontal, rect, ref slHorz);
            SnapLineResult resVert = FindSnapLine(Orientation.Vertical, rect, ref slVert);

            float xSnap = slVert == null ? 0 : resVert.Distance;
            float ySnap = slHorz == null ? 0 : resHorz.Distance;

            if (slHorz != null || slVert != null)
            {
                rect.Offset(xSnap, ySnap);
            }
            else
            {
                // No line was found, so the mouse offset is taken back out. The objects then move
                // only by the old correction, back to their unsnapped place, and the caller
                // applies the mouse delta itself.
                rect.Offset(-offsetXMM, -offsetYMM);
            }
            // The move is measured against the current real bounds, so it includes both the
            // corrected mouse offset and the snap.
            float xDelta = rect.Left - rectOriginal.Left;
            float yDelta = rect.Top - rectOriginal.Top;

            foreach (RectObj ro in dragDropList.RectObjList)
            {
                ro.MoveMM(xDelta, yDelta);
            }

            // Becomes (0,0) when no line matched, so a stale correction is never carried forward.
            dragDropList.SnapCorrection = new PointF(-xSnap, -ySnap);
            // The matched lines, or null, are kept until the drop clears both.
            CurrentSnapLineHorz = slHorz;
            CurrentSnapLineVert = slVert;

            return slHorz != null || slVert != null ? true : false;
        }

        /// <summary>
        /// Snap the first rect obj in the dragdroplist to the grid and move the rest relatively to it.
        /// </summary>
        protected void MoveOnGrid(float offsetXMM, float offsetYMM)
        {
            // move first stamp to the correct grid position
            RectangleF rectOriginal = Util.CalculateTotalBounds(dragDropList.RectObjList, false);
            // Same scheme as MoveOnSnapLine, but GridCorrection keeps the unsnapped position
            // between calls. Without it, small mouse moves would be rounded away on every call and
            // the objects would never leave a grid line.
            RectangleF rect = new RectangleF(rectOriginal.Location, rectOriginal.Size);
            rect.Offset(dragDropList.GridCorrection);
            rect.Offset(offsetXMM, offsetYMM);

            // The snap is the distance from the left and top edges to the line chosen by
            // ToGridLine. For example, if ToGridLine(12.3) returned 10, xSnap is -2.3, the box
            // lands on 10, and GridCorrection.X becomes 2.3. The next call then starts again from
            // 12.3 plus the new movement.
            float xSnap = ToGridLine(rect.Left) - rect.Left;
            float ySnap = ToGridLine(rect.Top) - rect.Top;
            rect.Offset(xSnap, ySnap);

            float deltaX = rect.Left - rectOriginal.Left;
            float deltaY = rect.Top - rectOriginal.Top;

            foreach (RectObj ro in dragDropList.RectObjList)
            {
                ro.MoveMM(deltaX, deltaY);
            }

            dragDropList.GridCorrection = new PointF(-xSnap, -ySnap);
        }

        /// <summary>
        /// The panel may be scrolled before anything moves. Page drags are passed on unless a
        /// bitmap is being pasted. Otherwise the objects are moved first and the effect is chosen
        /// after.
        /// </summary>
        private void drawPanel_DragOver(object sender, DragEventArgs e)
        {
            ScrollCheck();

            if (drawAction != DrawActionEnum.daPasteBitmap && e.Data.GetDataPresent("SasPage"))
            {
                pagePanel_DragOver(sender, e);
                return;
            }

            drawPanel_DragToNewPosition(sender, e);
            drawPanel_DetermineEffect(sender, e);
        }


        #endregion

        #region drop event

        /// <summary>
        /// UnprepareTexts runs before either branch, so texts are reset for page drops as well as
        /// object drops.
        /// </summary>
        private void drawPanel_DragDrop(object sender, DragEventArgs e)
        {
            UnprepareTexts();

            if (drawAction != DrawActionEnum.daPasteBitmap && e.Data.GetDataPresent("SasPage"))
            {
                pagePanel_DragDrop(sender, e);
                return;
            }

            if (dragDropList != null)
            {
                // Only a copy needs new groups: a dropped stamp without a group shares a fresh
                // group with its original.
                if (e.Effect == DragDropEffects.Copy)
                {
                    CheckForNewGroups(dragDropList.RectObjList, e);
                }

                // The dropped objects end up selected together, each after its DragFinished call,
                // and the page becomes the selected page.
                if (e.Effect == DragDropEffects.Copy || e.Effect == DragDropEffects.Move)
                {
                    isMultiSelectOn = true;
                    foreach (RectObj ro in dragDropList.RectObjList)
                    {
                        ro.DragFinished(e);
                        ro.IsSelected = true;
                    }
                    isMultiSelectOn = false;
                    IsSelected = true;
                }

                // A move inside this same page is already in place and needs no new undo entry.
                // Copies, and objects that arrived from another page, are kept only if
                // CheckOverlap returns true.
                if (e.Effect != DragDropEffects.Move || dragDropStartedOnThisPage == false)
                {
                    if (CheckOverlap(dragDropList.RectObjList) == true)
                    {
                        if (dragDropStartedOnThisPage == false)
                        {
                            // Objects coming from another page have their groups split before they
                            // are recorded.
                            SplitGroups(dragDropList.RectObjList);
                        }
                        OperationNewDone(DrawActionToOperation(DrawAction), dragDropList.RectObjList, false, true);
                        operationNewDone = true;
                    }
                    else
                    {
                        // The objects are removed again. An effect of None tells the drag source
                        // that nothing was dropped.
                        DeleteRectObjList(dragDropList.RectObjList);
                        e.Effect = DragDropEffects.None;
                    }
                }

                CurrentSnapLineHorz = null;
                CurrentSnapLineVert = null;

                DrawAction = DrawActionEnum.daSelect;

                dragDropEndedOnThisPage = true;

                // Passing false keeps the dropped objects and only clears dragDropList and
                // restores focus.
                EndDrag(false);
            }
        }

        /// <summary>
        /// For each stamp with GroupId 0, looks up the first panel object with the same Id and
        /// gives it and the dropped stamp one new id from NextGroupId. When no object is found, the
        /// stamp stays ungrouped.
        /// </summary>
        private void CheckForNewGroups(List<RectObj> roList, DragEventArgs e)
        {
            foreach (RectObj ro in roList)
            {
                if (ro is Stamp && ro.GroupId == 0)
                {
                    RectObj roOriginal = FindRectObjById(ro.Id);
                    if (roOriginal != null)
                    {
                        int groupId = NextGroupId();
                        roOriginal.GroupId = groupId;
                        ro.GroupId = groupId;
                    }
                }
            }

        }

        #endregion

        #region drag continue event

        private void drawPanel_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Mono asks after each drag event (a held button drops, as on Windows) and when a
            // button is released, then with Drop where the page takes the drop: that Drop stands.
            if ((DragKeyState(e.KeyState) & 1) == 1 || (isMono && e.Action == DragAction.Drop))
            {
                e.Action = DragAction.Drop;
                // this drag and drop is going to be finished
                return;
            }

            // Escape cancels the drag. EndDrag(true) deletes the dragged objects when the list
            // allows deletion or rectObjAccepted is set.
            if (e.EscapePressed)
            {
                e.Action = DragAction.Cancel;
                UnprepareTexts();
                EndDrag(true);
                // this drag and drop was CANCELLED
                // reset the rect object to its original location
                return;
            }

            // the drag and drop is to be continued
            e.Action = DragAction.Continue;
        }

        #endregion

        #region drag end function

        /// <summary>
        /// With delete true, objects are removed only if dragDropList.CanBeDeleted or
        /// rectObjAccepted holds. In every case dragDropList is cleared, which ends the DragOver
        /// handling until a new list is set.
        /// </summary>
        protected void EndDrag(bool delete)
        {
            if (dragDropList != null)
            {
                if (delete == true)
                {
                    if (dragDropList.CanBeDeleted == true || rectObjAccepted == true)
                    {
                        DeleteRectObjList(dragDropList.RectObjList);
                    }
                }
                dragDropList = null;
            }

            drawPanel.Focus(); // to receive keydown events again
        }

        #endregion

        #region drag leave event

        /// <summary>
        /// Leaving the panel removes the dragged objects here when allowed. After this,
        /// dragDropList is null, so a later DragOver on this page refuses the drop.
        /// </summary>
        private void drawPanel_DragLeave(object sender, EventArgs e)
        {
            EndDrag(true);
        }

        #endregion

        #region serializer methods

        /// <summary>
        /// Returning null is what IXmlSerializable expects when no schema is supplied.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return (null);
        }

        /// <summary>
        /// Does nothing unless the reader sits on a "Page" element. Numbers are parsed with the
        /// enUS culture that WriteXml uses, so the decimal separator matches. float.Parse throws
        /// when one of those attributes is missing. Landscape and IsSelected are false for any
        /// value other than "true".
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "Page")
            {
                Landscape = reader["Landscape"] == "true" ? true : false;
                PageScale = float.Parse(reader["PageScale"], enUS);

                PageWidth = float.Parse(reader["PageWidth"], enUS);
                PageHeight = float.Parse(reader["PageHeight"], enUS);

                MarginLeft = float.Parse(reader["MarginLeft"], enUS);
                MarginRight = float.Parse(reader["MarginRight"], enUS);
                MarginTop = float.Parse(reader["MarginTop"], enUS);
                MarginBottom = float.Parse(reader["MarginBottom"], enUS);

                IsSelected = reader["IsSelected"] == "true" ? true : false;

                ShowGrid = Util.TryParseBool(reader, "ShowGrid", true);
                SnapToGrid = Util.TryParseBool(reader, "SnapToGrid", true);
                ShowSnapLines = Util.TryParseBool(reader, "ShowSnapLines", true);
                _pageNumberVisible = Util.TryParseBool(reader, "PageNumberVisible", true);
                _skipRenumbering = Util.TryParseBool(reader, "SkipRenumbering", false);

                SetPageNumber(reader["PageNumber"]);

                // Moves past the Page start tag to its first child.
                reader.Read();

                // The element name is typeof(PageItems).Name, as written by WriteXml.
                if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == typeof(PageItems).Name)
                {
                    PageItems pi = new PageItems();
                    pi.ReadXml(reader);

                    AddRectObjList(pi.RectObjList);
                }

                if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == "SnapLineList")
                {
                    reader.Read();
                    // The snap-line element name is compared with the type's FullName. Each
                    // sl.ReadXml must move the reader past its own element, or this loop would not
                    // end. Snap lines go into the page's own Controls, not into drawPanel.
                    while (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == typeof(SnapLine).FullName)
                    {
                        SnapLine sl = new SnapLine(MeasurementUnit);
                        sl.ReadXml(reader);
                        this.Controls.Add(sl);
                        sl.BringToFront();
                        sl.Visible = ShowSnapLines;
                    }
                    // Consumes the SnapLineList end tag. The final Read below consumes the Page
                    // end tag.
                    reader.Read();
                }

                reader.Read();
            }
        }

        /// <summary>
        /// XmlWriter needs every attribute written before the first child element, so all
        /// attributes come first. The Page start element itself is written by the caller, such as
        /// XmlSerializer in Serialize.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("Landscape", Landscape ? "true" : "false");
            writer.WriteAttributeString("PageScale", PageScale.ToString(enUS));

            writer.WriteAttributeString("PageWidth", PageWidth.ToString(enUS));
            writer.WriteAttributeString("PageHeight", PageHeight.ToString(enUS));

            writer.WriteAttributeString("MarginLeft", MarginLeft.ToString(enUS));
            writer.WriteAttributeString("MarginRight", MarginRight.ToString(enUS));
            writer.WriteAttributeString("MarginTop", MarginTop.ToString(enUS));
            writer.WriteAttributeString("MarginBottom", MarginBottom.ToString(enUS));

            writer.WriteAttributeString("IsSelected", IsSelected ? "true" : "false");

            writer.WriteAttributeString("ShowGrid", ShowGrid ? "true" : "false");
            writer.WriteAttributeString("SnapToGrid", SnapToGrid ? "true" : "false");
            writer.WriteAttributeString("ShowSnapLines", ShowSnapLines ? "true" : "false");
            writer.WriteAttributeString("PageNumber", PageNumber);
            writer.WriteAttributeString("PageNumberVisible", PageNumberVisible ? "true" : "false");
            writer.WriteAttributeString("SkipRenumbering", SkipRenumbering ? "true" : "false");

            // Only objects without a ParentRectObj and not marked as template are listed.
            PageItems pi = new PageItems(drawPanel.Controls.Cast<Control>()
              .OfType<RectObj>().Where(r => r.ParentRectObj == null && r.IsTemplateRectObj == false).ToList());

            writer.WriteStartElement(typeof(PageItems).Name);
            pi.WriteXml(writer);
            writer.WriteEndElement();

            List<SnapLine> slList = Controls.Cast<Control>().OfType<SnapLine>().ToList();
            // SnapLineList is written only when there is at least one line, and ReadXml treats it
            // as optional.
            if (slList.Count > 0)
            {
                writer.WriteStartElement("SnapLineList");
                foreach (SnapLine sl in slList)
                {
                    sl.WriteXml(writer);
                }
                writer.WriteEndElement();
            }
        }

        #endregion

        #region Page functions


        /// <summary>
        /// XmlSerializer calls WriteXml for a type that implements IXmlSerializable.
        /// </summary>
        public string Serialize()
        {
            StringWriter sw = new StringWriter();
            XmlSerializer x = new XmlSerializer(this.GetType());
            x.Serialize(sw, this);
            return (sw.ToString());
        }

        /// <summary>
        /// XmlSerializer constructs a Page and calls ReadXml. The "as" cast yields null if the
        /// result is not a Page.
        /// </summary>
        public static Page Deserialize(string s)
        {
            XmlSerializer x = new XmlSerializer(typeof(Page));
            StringReader sr = new StringReader(s);
            return (x.Deserialize(sr) as Page);
        }

        /// <summary>
        /// Selected objects are deleted before the control is disposed.
        /// </summary>
        public void Delete()
        {
            DeleteSelected();
            Dispose();
        }

        #endregion

        /// <summary>
        /// The change is bracketed by OperationModifyStart and OperationModifyDone with
        /// opSendToBack, so it becomes one undo step.
        /// </summary>
        public void SendRectObjsToBack()
        {
            EndEdit();
            List<RectObj> roList = GetSelected();

            OperationModifyStart(OperationEnum.opSendToBack, roList);
            SendRectObjsToBack(roList);
            OperationModifyDone(OperationEnum.opSendToBack, roList);
        }

        /// <summary>
        /// Each object is moved to index 0 in turn, so the last one in the list ends up at index 0.
        /// For example, [A,B] gives B at 0 and A at 1. Print walks the controls in index order, so
        /// index 0 prints first, under the others.
        /// </summary>
        protected void SendRectObjsToBack(List<RectObj> l)
        {
            EndEdit();
            // do not check if undo done for all children too!
            foreach (RectObj ro in l)
            {
                drawPanel.Controls.SetChildIndex(ro, 0);
                ro.InvalidateEx();
            }
        }

        /// <summary>
        /// Works on the objects on this page that share a TemplateItemId with the given ones.
        /// </summary>
        public void SendTemplateRectObjsToBack(List<RectObj> l)
        {
            SendRectObjsToBack(FindTemplateRectObjs(l));
        }

        public void BringRectObjsToFront()
        {
            EndEdit();
            List<RectObj> roList = GetSelected();

            OperationModifyStart(OperationEnum.opBringToFront, roList);
            BringRectObjsToFront(roList);
            OperationModifyDone(OperationEnum.opBringToFront, roList);
        }

        protected void BringRectObjsToFront(List<RectObj> l)
        {
            EndEdit();
            // do not check if undo done for all children too!
            foreach (RectObj ro in l)
            {
                // Each object goes to the last index in turn, so the last one in the list ends up
                // last of all.
                drawPanel.Controls.SetChildIndex(ro, drawPanel.Controls.Count - 1);

                ro.InvalidateEx();
            }
        }

        public void BringTemplateRectObjsToFront(List<RectObj> l)
        {
            BringRectObjsToFront(FindTemplateRectObjs(l));
        }

        public void Print(PrintPageEventArgs e, float dpi, float scale, Point offset, string watermark)
        {
            EndEdit();

            // muss sowieso fuer jede seite neu gemacht werden wegen landscape!
            if (string.IsNullOrEmpty(watermark) == false)
            {
                Font watermarkFont = new Font("Arial", 18, FontStyle.Bold);
                SizeF watermarkSize = e.Graphics.MeasureString(watermark, watermarkFont);

                // The watermark is centred horizontally and drawn three times: GRID_SIZE_CM_MEDIUM
                // below the top edge, vertically centred, and with its top GRID_SIZE_CM_MEDIUM
                // above the bottom edge. Each copy is placed by the transform, as the objects print:
                // on a printer Mono draws a string's point and size in the printer's own units,
                // whatever the PageUnit, and converts only the transform's offset.
                float left = Util.MMToPixel(PageWidthCorrectedForLandscape, dpi, scale) / 2F;
                using (SolidBrush b = new SolidBrush(Color.LightGray))
                {
                    e.Graphics.Transform = new Matrix(1, 0, 0, 1, left, Util.MMToPixel(GRID_SIZE_CM_MEDIUM, dpi, scale));
                    e.Graphics.DrawString(watermark, watermarkFont, b, -watermarkSize.Width / 2F, 0);
                    e.Graphics.Transform = new Matrix(1, 0, 0, 1, left, Util.MMToPixel(PageHeightCorrectedForLandscape, dpi, scale) / 2F);
                    e.Graphics.DrawString(watermark, watermarkFont, b, -watermarkSize.Width / 2F, -watermarkSize.Height / 2F);
                    e.Graphics.Transform = new Matrix(1, 0, 0, 1, left, Util.MMToPixel(PageHeightCorrectedForLandscape - GRID_SIZE_CM_MEDIUM, dpi, scale));
                    e.Graphics.DrawString(watermark, watermarkFont, b, -watermarkSize.Width / 2F, 0);
                }
                e.Graphics.ResetTransform();
            }

            CheckGaps(e.Graphics, dpi, scale);

            // Page numbers the page hides are not printed either.
            foreach (RectObj ro in drawPanel.Controls.Cast<Control>().OfType<RectObj>().Where(r => PageNumberVisible || !(r is PageNumber)))
            {
                // Objects print in panel order, so later indices are drawn over earlier ones.
                ro.Print(e.Graphics, dpi, scale, offset, Point.Empty);
            }
            // Mono prints every page on one Graphics: the next page starts without the last clip.
            e.Graphics.ResetClip();

            CheckGaps();
        }

        /// <summary>
        /// For a given list fo rect object, find the corresponding template rect objects.
        /// </summary>
        public List<RectObj> FindTemplateRectObjs(List<RectObj> l)
        {
            // Takes the first panel object with the same TemplateItemId. Entries without a match
            // are skipped, so the result can be shorter than the input, and two entries with the
            // same id give the same object twice.
            List<RectObj> roList = new List<RectObj>();
            foreach (RectObj ro in l)
            {
                RectObj ro2 = drawPanel.Controls.Cast<Control>()
                  .OfType<RectObj>().Where(r => r.TemplateItemId == ro.TemplateItemId).FirstOrDefault();
                if (ro2 != null)
                {
                    roList.Add(ro2);
                }
            }
            return roList;
        }

        /// <summary>
        /// Remove the rect objects which are template.
        /// </summary>
        public void RemoveTemplateRectObjs()
        {
            // Deletes every object on the panel that is marked as template.
            DeleteRectObjList(drawPanel.Controls.Cast<Control>().OfType<RectObj>().Where(r => r.IsTemplateRectObj == true).ToList());
        }

        /// <summary>
        /// Remove the rect objects which are template.
        /// </summary>
        public void RemoveTemplateRectObjs(List<RectObj> l)
        {
            DeleteRectObjList(FindTemplateRectObjs(l));
            CheckGaps();
        }

        /// <summary>
        /// Look at the properties of the given rect obj and apply it on the corresponding template rect obj.
        /// </summary>
        public bool AssignPropertiesToTemplateRectObj(RectObj ro, bool mirrorAfterAssign, bool isTemplateRectObj)
        {
            // The target is the first object in RectObjList with the same TemplateItemId.
            // ro.AssignProperties copies ro's properties onto it, keeping its own CanBeSelected.
            RectObj uberscheibung = RectObjList.Find(r2 => r2.TemplateItemId == ro.TemplateItemId);

            if (uberscheibung != null)
            {
                ro.AssignProperties(uberscheibung, RectObjCopyEnum.cpTemplate, uberscheibung.CanBeSelected, false, false);
                uberscheibung.IsTemplateRectObj = isTemplateRectObj;
                // A page number shows this page's number rather than the text copied from the
                // source page.
                if (ro is PageNumber)
                    (uberscheibung as PageNumber).SetTextString(this.PageNumber);
                foreach (RectObj child in ro.ChildRectObjList)
                {
                    AssignPropertiesToTemplateRectObj(child, mirrorAfterAssign, isTemplateRectObj);
                }
                // Only top-level mirrorable objects are mirrored, across the width between the
                // margins. For example, a 210 mm wide page with 20 mm margins on each side gives
                // Mirror(170).
                if (mirrorAfterAssign == true && ro.IsMirrorable == true && ro.ParentRectObj == null)
                {
                    uberscheibung.Mirror(PageWidthCorrectedForLandscape - MarginLeft - MarginRight);
                }
                CheckGaps();
            }
            // False tells the caller that no object with this TemplateItemId exists on this page.
            return uberscheibung != null;
        }

        public void EditTemplate(bool editTemplate)
        {
            EndEdit();

            // Everything is deselected first. Then only template objects can be selected while
            // editing the template, and only normal objects otherwise.
            isTemplateEditing = editTemplate;

            BackColor = BorderColor;

            DeselectAllExceptFor(null);

            foreach (RectObj ro in drawPanel.Controls.Cast<Control>().OfType<RectObj>())
            {
                if (ro.IsTemplateRectObj == true)
                {
                    ro.CanBeSelected = editTemplate;
                }
                else
                {
                    ro.CanBeSelected = !editTemplate;
                }
            }
        }

        private void drawPanel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (OnPageDoubleClick != null)
            {
                OnPageDoubleClick(sender, e);
            }
        }

        private void pagePanel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (OnPageDoubleClick != null)
            {
                OnPageDoubleClick(sender, e);
            }
        }

        #region pagePanel functions

        private void pagePanel_DragEnter(object sender, DragEventArgs e)
        {
            HandlePageDrag(sender, e); // also handle the "enter" event the same way but "set" the pointer to this page
        }

        private void pagePanel_DragOver(object sender, DragEventArgs e)
        {
            HandlePageDrag(sender, e);
        }

        protected void HandlePageDrag(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("SasPage"))
            {
                // copy option only when control key is pressed
                if ((DragKeyState(e.KeyState) & 8) == 8 && ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy))
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.Move;
                }

                if (OnPageDrag != null)
                {
                    OnPageDrag(this, e);
                }
            }
            else
            {
                // Data other than a page cannot be dropped on the page panel.
                e.Effect = DragDropEffects.None;
            }
        }

        private void pagePanel_DragLeave(object sender, EventArgs e)
        {
            if (OnPageDragLeave != null)
            {
                OnPageDragLeave(this, e);
            }
        }

        private void pagePanel_DragDrop(object sender, DragEventArgs e)
        {
            // Chooses the effect by the same rule as HandlePageDrag. Non-page data is left
            // untouched.
            if (e.Data.GetDataPresent("SasPage"))
            {
                // copy option only when control key is pressed
                if ((DragKeyState(e.KeyState) & 8) == 8 && ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy))
                {
                    e.Effect = DragDropEffects.Copy;
                }
                else
                {
                    e.Effect = DragDropEffects.Move;
                }

                if (OnPageDragDrop != null)
                {
                    OnPageDragDrop(this, e);
                }
            }

        }

        private void pagePanel_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Escape cancels here too, and EndDrag(true) removes any dragged objects as described
            // above.
            if (e.EscapePressed)
            {
                e.Action = DragAction.Cancel;
                UnprepareTexts();
                EndDrag(true);
                // this drag and drop was CANCELLED
                // reset the rect object to its original location
                return;
            }

            // the drag and drop is to be continued
            e.Action = DragAction.Continue;
        }
        #endregion

        /// <summary>
        /// Move selected Objects to another page. 
        /// </summary>
        /// <param name="page">The page, where the items should be moved to.</param>
        /// <param name="canBeSelected">True if these items should be freely selectable, false if not</param>
        /// <param name="isTemplateRectObj">Copy is to become a template item</param>
        /// <param name="mirrorAfterMove">Mirror on the horizontal line (on page width)</param>
        public List<RectObj> MoveSelectedToPage(Page page, bool canBeSelected, bool isTemplateRectObj, bool mirrorAfterMove)
        {
            // All objects are deselected before copying. The copies are placed on the target page,
            // and the originals are deleted at the end.
            EndEdit();
            List<RectObj> res = new List<RectObj>();
            List<RectObj> roList = GetSelected();

            DeselectAllExceptFor(null);

            foreach (RectObj ro in roList)
            {
                // An object is skipped when its parent is also selected, because the parent's copy
                // brings it along through ChildRectObjList. Those children are added to the target
                // page right after their parent.
                if (ro.ParentRectObj == null || roList.Contains(ro.ParentRectObj) == false)
                {
                    RectObj roCopy = ro.CreateCopy(true, RectObjCopyEnum.cpTemplate, canBeSelected);
                    roCopy.IsTemplateRectObj = isTemplateRectObj;
                    page.AddRectObj(roCopy);
                    foreach (RectObj child in roCopy.ChildRectObjList)
                    {
                        page.AddRectObj(child);
                    }

                    res.Add(roCopy);
                    if (mirrorAfterMove && roCopy.IsMirrorable)
                    {
                        // The mirror uses the target page's width and margins, not this page's.
                        roCopy.Mirror(page.PageWidthCorrectedForLandscape - page.MarginLeft - page.MarginRight);
                    }
                }
            }

            // The whole selection is deleted, skipped children included. Only the top-level copies
            // are returned.
            DeleteRectObjList(roList);
            return res;
        }

        public RectObj FindRectObjByTemplateItemId(int templateItemId)
        {
            // Returns the first match in panel order, or null.
            return drawPanel.Controls.Cast<Control>()
              .OfType<RectObj>().Where(r => r.TemplateItemId == templateItemId).FirstOrDefault();
        }

        public RectObj FindRectObjById(int id)
        {
            return drawPanel.Controls.Cast<Control>()
              .OfType<RectObj>().Where(r => r.Id == id).FirstOrDefault();
        }

        #region undo functions

        /// <summary>
        /// The list holds snapshots. Each one is applied to the live object with the same Id.
        /// CanBeSelected is true only when that object's template flag matches the editing mode.
        /// Snapshots with no live match are skipped. Redo calls this same method with the other
        /// snapshot list.
        /// </summary>
        public void UndoModify(List<RectObj> l, bool isTemplateEditing)
        {
            EndEdit();

            foreach (RectObj roBefore in l)
            {
                RectObj roUber = FindRectObjById(roBefore.Id);

                if (roUber != null)
                {
                    roUber.IsSelected = false;
                    roBefore.AssignProperties(roUber, RectObjCopyEnum.cpNormal, isTemplateEditing == roUber.IsTemplateRectObj, false, false);

                    // Text children are matched on TextPositionVert, using the first live child at
                    // the same position.
                    foreach (Text rChild in roBefore.ChildRectObjList.OfType<Text>())
                    {
                        Text tChild = roUber.ChildRectObjList.OfType<Text>()
                          .FirstOrDefault(t => t.TextPositionVert == rChild.TextPositionVert);
                        if (tChild != null)
                        {
                            rChild.AssignProperties(tChild, RectObjCopyEnum.cpNormal, isTemplateEditing == tChild.IsTemplateRectObj, false, false);
                        }
                    }

                    if (roUber is PageNumber)
                    {
                        // Restoring a page number's text also restores the page's number.
                        SetPageNumber((roUber as PageNumber).TextString);
                    }

                    if (OnPageEndEdit != null)
                    {
                        // OnPageEndEdit is raised once for each restored object, with null event
                        // arguments.
                        OnPageEndEdit(roUber, null);
                    }
                }
            }

            CheckGaps();
            ShowHideGroupIndicators();
        }

        public void UndoUndoModify(List<RectObj> l, bool isTemplateEditing)
        {
            UndoModify(l, isTemplateEditing); // the same!!
        }

        public void UndoCreate(List<RectObj> l)
        {
            EndEdit();
            List<RectObj> roDelList = new List<RectObj>();
            foreach (RectObj roBefore in l)
            {
                // While the template is being edited, objects are matched by TemplateItemId;
                // otherwise they are matched by Id. Objects that are already gone are ignored.
                RectObj roUber = null;
                if (isTemplateEditing)
                {
                    roUber = FindRectObjByTemplateItemId(roBefore.TemplateItemId);
                }
                else
                {
                    roUber = FindRectObjById(roBefore.Id);
                }
                if (roUber != null)
                {
                    roDelList.Add(roUber);
                }
            }
            DeleteRectObjList(roDelList);
            CheckGaps();
            ShowHideGroupIndicators();
        }

        public void UndoUndoCreate(List<RectObj> l, bool isTemplateEditing)
        {
            UndoDelete(l, isTemplateEditing);
        }

        public void UndoDelete(List<RectObj> l, bool isTemplateEditing)
        {
            EndEdit();

            // The snapshots themselves go back onto the page. They and their children take the
            // current editing mode as their template flag.
            AddRectObjList(l);

            foreach (RectObj ro in l)
            {
                ro.IsTemplateRectObj = isTemplateEditing;

                foreach (RectObj roChild in ro.ChildRectObjList)
                {
                    roChild.IsTemplateRectObj = isTemplateEditing;
                }

                // An object is re-attached to its last parent only if that parent is on the page
                // again. The objects are added to the page first, so a parent restored in the same
                // list can be found.
                if (ro.LatestParentId != 0)
                {
                    RectObj roParent = FindRectObjById(ro.LatestParentId);
                    if (roParent != null)
                    {
                        roParent.AddRectObj(ro);
                    }
                }
            }
            CheckGaps();
            ShowHideGroupIndicators();
        }

        public void UndoUndoDelete(List<RectObj> l)
        {
            UndoCreate(l); // the same!!
        }

        public void UndoZOrder(List<ZOrderItem> z)
        {
            EndEdit();

            // Items are applied in list order. Each SetChildIndex shifts the other controls, so a
            // different order can give a different final stacking.
            foreach (ZOrderItem item in z)
            {
                RectObj ro = FindRectObjById(item.RoId);
                if (ro != null)
                {
                    drawPanel.Controls.SetChildIndex(ro, item.ZOrder);
                    ro.InvalidateEx();
                }
            }
            CheckGaps();
            ShowHideGroupIndicators();
        }

        public void UndoUndoZOrder(List<ZOrderItem> z)
        {
            UndoZOrder(z);
        }

        public bool ZOrderTemplateRectObj(ZOrderItem item, RectObj ro)
        {
            // Same lookup as AssignPropertiesToTemplateRectObj. Returns false when this page has
            // no such template object.
            RectObj uberscheibung = RectObjList.Find(r2 => r2.TemplateItemId == ro.TemplateItemId);
            if (uberscheibung != null)
            {
                drawPanel.Controls.SetChildIndex(uberscheibung, item.ZOrder);
                uberscheibung.InvalidateEx();
            }
            return uberscheibung != null;
        }

        public int? GetZOrder(int roId)
        {
            RectObj ro = FindRectObjById(roId);
            if (ro != null)
            {
                // The value is the panel index, the same value UndoZOrder passes back to
                // SetChildIndex.
                return drawPanel.Controls.IndexOf(ro);
            }
            return (null);
        }

        public void UndoSnapLineAdd(SnapLine s)
        {
            EndEdit();
            // Snap lines are identified by orientation and position in millimetres, not by
            // instance.
            DisposeSnapLine(s.Orientation, s.PositionMM);
        }

        public void UndoUndoSnapLineAdd(SnapLine s)
        {
            EndEdit();
            _AddSnapLine(s.Orientation, s.PositionMM); // _AddSnapLine -> no undo events.
        }

        public void UndoSnapLineDelete(SnapLine s)
        {
            EndEdit();
            _AddSnapLine(s.Orientation, s.PositionMM);
        }

        public void UndoUndoSnapLineDelete(SnapLine s)
        {
            EndEdit();
            DisposeSnapLine(s.Orientation, s.PositionMM);
        }

        public void UndoSnapLineMove(SnapLineEventArgs e)
        {
            EndEdit();
            // Undo moves the line from its new position back to the old one. Redo swaps the two.
            MoveSnapLine(e.Orientation, e.PositionToMM, e.PositionFromMM);
        }

        public void UndoUndoSnapLineMove(SnapLineEventArgs e)
        {
            EndEdit();
            MoveSnapLine(e.Orientation, e.PositionFromMM, e.PositionToMM);
        }

        #endregion

        public Point GetCurrentTextLocation(out int startSelection)
        {
            List<Text> textList;
            int index = GetCurrentText(out textList);

            // With no current text, both outputs are sentinels: -1 for the selection and
            // int.MinValue for both coordinates.
            if (index == -1)
            {
                startSelection = -1; // NotValid
                return new Point(int.MinValue, int.MinValue);// NotValid;
            }

            if (textList[index].IsEditing == true)
                startSelection = textList[index].SelectionStart;
            else
                startSelection = -1; // no editing -> selection NotValid

            return textList[index].Location;
        }

        public int GetCurrentText(out List<Text> textList)
        {
            // Texts are sorted from top to bottom with RectObj.UpDown, so the returned index
            // refers to that order. A text being edited wins over a selected one, and -1 means
            // neither was found.
            textList = drawPanel.Controls.Cast<Control>()
              .OfType<Text>().ToList();

            textList.Sort(RectObj.UpDown); // von oben noch unten

            // first, find edited textbox
            int index = textList.FindIndex(t => t.IsEditing == true);

            if (index == -1)
            {
                // if no edited textbox, find selected textbox
                index = textList.FindIndex(t => t.IsSelected == true);
            }

            return index;
        }
    }
}
