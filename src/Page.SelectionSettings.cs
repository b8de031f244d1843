/*
 * Applies a change to the objects selected on the page, and handles stamp grouping, text search
 * and page-number objects. Most setters run the same steps: EndEdit closes any text edit in
 * progress, GetSelected takes the selection as a list, OperationModifyStart records the operation
 * kind, that list and the new value, the value is assigned to each item, and OperationModifyDone
 * is called with the same list. Group ids come from a static counter shared by every Page,
 * advanced by NextGroupId and raised by UseGroupId; the grouping code treats id 0 as "no group".
 * Page numbers are recorded as delete and new operations rather than modify ones, with the
 * caller's append flag passed through.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using WeifenLuo.WinFormsUI.Docking;

namespace SAS
{
    public partial class Page : UserControl, IXmlSerializable
    {
        /// <summary>
        /// Only Text objects that have a ParentRectObj are changed, so free-standing text is
        /// skipped. Each parent is cast to Stamp so that its label can be placed again.
        /// </summary>
        public void SetTextPositionHorz(TextPositionHorzEnum position)
        {
            EndEdit();
            List<Text> textList = GetSelected().OfType<Text>().Where(t => t.ParentRectObj != null).ToList();
            // The start record is made before any assignment, so at that moment the objects still
            // hold their old positions.
            OperationModifyStart(OperationEnum.opSetTextPositionHorz, textList, position);
            textList.ForEach(t => t.TextPositionHorz = position);
            // A second pass runs after every text has its new position, so SetStampLabelPosition
            // reads the value just set.
            textList.ForEach(t => (t.ParentRectObj as Stamp).SetStampLabelPosition(t));
            OperationModifyDone(OperationEnum.opSetTextPositionHorz, textList);
        }

        /// <summary>
        /// Works like SetTextPositionHorz but for the vertical position.
        /// </summary>
        public void SetTextPositionVert(TextPositionVertEnum position)
        {
            EndEdit();
            List<Text> textList = GetSelected().OfType<Text>().Where(t => t.ParentRectObj != null).ToList();
            OperationModifyStart(OperationEnum.opSetTextPositionVert, textList, position);
            textList.ForEach(t => t.TextPositionVert = position);
            textList.ForEach(t => (t.ParentRectObj as Stamp).SetStampLabelPosition(t));
            OperationModifyDone(OperationEnum.opSetTextPositionVert, textList);
        }

        public void SetImageStyle(ImageStyleEnum imageStyle)
        {
            EndEdit();
            List<RectObj> roList = GetSelected();
            OperationModifyStart(OperationEnum.opSetImageStyle, roList, imageStyle);
            roList.ForEach(t => t.ImageStyle = imageStyle);
            OperationModifyDone(OperationEnum.opSetImageStyle, roList);
        }

        public void SetPenDashStyle(System.Drawing.Drawing2D.DashStyle dashStyle)
        {
            EndEdit();
            List<RectObj> roList = GetSelected();
            OperationModifyStart(OperationEnum.opSetPenDashStyle, roList, dashStyle);
            roList.ForEach(t => t.PenDashStyle = dashStyle);
            OperationModifyDone(OperationEnum.opSetPenDashStyle, roList);
        }

        public void SetPenWidth(float penWidth)
        {
            EndEdit();
            List<RectObj> roList = GetSelected();
            OperationModifyStart(OperationEnum.opSetPenWidth, roList, penWidth);
            roList.ForEach(t => t.PenWidth = penWidth);
            OperationModifyDone(OperationEnum.opSetPenWidth, roList);
        }

        public void SetBackColor(Color color)
        {
            EndEdit();
            List<RectObj> roList = GetSelected();
            OperationModifyStart(OperationEnum.opSetBackColor, roList, color);
            roList.ForEach(t => t.BackColorRectObj = color);
            OperationModifyDone(OperationEnum.opSetBackColor, roList);
        }

        public void SetPenColor(Color color)
        {
            EndEdit();
            List<RectObj> roList = GetSelected();
            OperationModifyStart(OperationEnum.opSetPenColor, roList, color);
            roList.ForEach(t => t.PenColor = color);
            OperationModifyDone(OperationEnum.opSetPenColor, roList);
        }

        /// <summary>
        /// Only Text and StampPolygon objects get an angle, and other selected kinds are left out
        /// of both the record and the change. The two typed lists are joined into one RectObj list
        /// so that the start and done calls cover both kinds.
        /// </summary>
        public void SetAngle(float angle)
        {
            EndEdit();
            List<Text> textList = GetSelected().OfType<Text>().ToList();
            List<StampPolygon> polyList = GetSelected().OfType<StampPolygon>().ToList();
            List<RectObj> rectObjList = new List<RectObj>();
            rectObjList.AddRange(textList);
            rectObjList.AddRange(polyList);
            OperationModifyStart(OperationEnum.opSetAngle, rectObjList, angle);
            textList.ForEach(t => t.Angle = angle);
            polyList.ForEach(t => t.Angle = angle);
            OperationModifyDone(OperationEnum.opSetAngle, rectObjList);
        }

        /// <summary>
        /// Each object rotates or flips itself according to the given RotateFlipType.
        /// </summary>
        public void Rotate(System.Drawing.RotateFlipType rotateFlipType)
        {
            EndEdit();
            List<RectObj> roList = GetSelected();
            OperationModifyStart(OperationEnum.opRotate, roList, rotateFlipType);
            roList.ForEach(r => r.Rotate(rotateFlipType));
            OperationModifyDone(OperationEnum.opRotate, roList);
        }

        public void SetLeftMM(float leftMM)
        {
            EndEdit();
            List<RectObj> roList = GetSelected();
            OperationModifyStart(OperationEnum.opSetLeft, roList, leftMM);
            roList.ForEach(t => t.LeftMM = leftMM);
            OperationModifyDone(OperationEnum.opSetLeft, roList);
        }

        public void SetTopMM(float topMM)
        {
            EndEdit();
            List<RectObj> roList = GetSelected();
            OperationModifyStart(OperationEnum.opSetTop, roList, topMM);
            roList.ForEach(t => t.TopMM = topMM);
            OperationModifyDone(OperationEnum.opSetTop, roList);
        }

        /// <summary>
        /// Width goes through each object's SetWidthMM method, while left and top are set as plain
        /// properties.
        /// </summary>
        public void SetWidthMM(float widthMM)
        {
            EndEdit();
            List<RectObj> roList = GetSelected();
            OperationModifyStart(OperationEnum.opSetWidth, roList, widthMM);
            roList.ForEach(t => t.SetWidthMM(widthMM));
            OperationModifyDone(OperationEnum.opSetWidth, roList);
        }

        public void SetHeightMM(float heightMM)
        {
            EndEdit();
            List<RectObj> roList = GetSelected();
            OperationModifyStart(OperationEnum.opSetHeight, roList, heightMM);
            roList.ForEach(t => t.SetHeightMM(heightMM));
            OperationModifyDone(OperationEnum.opSetHeight, roList);
        }

        public void SetFixedAspectRatio(bool isAspectRatioFixed)
        {
            EndEdit();
            List<RectObj> roList = GetSelected();
            OperationModifyStart(OperationEnum.opSetFixedAspectRatio, roList, isAspectRatioFixed);
            roList.ForEach(t => t.IsAspectRatioFixed = isAspectRatioFixed);
            OperationModifyDone(OperationEnum.opSetFixedAspectRatio, roList);
        }

        /// <summary>
        /// The value is in millimetres and is assigned to InnerMarginLeft.
        /// </summary>
        public void SetInnerMarginLefMM(float innerMarginLeftMM)
        {
            EndEdit();
            List<RectObj> roList = GetSelected();
            OperationModifyStart(OperationEnum.opSetInnerMarginLeft, roList, innerMarginLeftMM);
            roList.ForEach(t => t.InnerMarginLeft = innerMarginLeftMM);
            OperationModifyDone(OperationEnum.opSetInnerMarginLeft, roList);
        }

        public void SetInnerMarginRightMM(float innerMarginRightMM)
        {
            EndEdit();
            List<RectObj> roList = GetSelected();
            OperationModifyStart(OperationEnum.opSetInnerMarginRight, roList, innerMarginRightMM);
            roList.ForEach(t => t.InnerMarginRight = innerMarginRightMM);
            OperationModifyDone(OperationEnum.opSetInnerMarginRight, roList);
        }

        public void SetInnerMarginTopMM(float innerMarginTopMM)
        {
            EndEdit();
            List<RectObj> roList = GetSelected();
            OperationModifyStart(OperationEnum.opSetInnerMarginTop, roList, innerMarginTopMM);
            roList.ForEach(t => t.InnerMarginTop = innerMarginTopMM);
            OperationModifyDone(OperationEnum.opSetInnerMarginTop, roList);
        }

        public void SetInnerMarginBottomMM(float innerMarginBottomMM)
        {
            EndEdit();
            List<RectObj> roList = GetSelected();
            OperationModifyStart(OperationEnum.opSetInnerMarginBottom, roList, innerMarginBottomMM);
            roList.ForEach(t => t.InnerMarginBottom = innerMarginBottomMM);
            OperationModifyDone(OperationEnum.opSetInnerMarginBottom, roList);
        }

        /// <summary>
        /// Applies to the selected stamps and also to the parent stamps of selected label texts, so
        /// selecting only a label changes its stamp. Example: stamp A and its own label are both
        /// selected, so A is in the list once.
        /// </summary>
        public void SetDistanceLabelBottomMM(float distanceMM)
        {
            EndEdit();
            List<Stamp> rectObjList = GetSelected().OfType<Stamp>().ToList();
            foreach (var t in GetSelected().OfType<Text>().Where(t => t.ParentRectObj != null).ToList())
            {
                // The explicit RectObj type argument lets the List<Stamp> be searched for a
                // RectObj through LINQ's Contains. It keeps a parent that is already listed from
                // being added a second time.
                if (!rectObjList.Contains<RectObj>(t.ParentRectObj))
                {
                    rectObjList.Add((t.ParentRectObj as Stamp));
                }
            }
            OperationModifyStart(OperationEnum.opSetDistanceLabelBottom, rectObjList, distanceMM);
            rectObjList.ForEach(t => t.DistanceLabelBottomMM = distanceMM);
            OperationModifyDone(OperationEnum.opSetDistanceLabelBottom, rectObjList);
        }

        /// <summary>
        /// Builds its list the same way as SetDistanceLabelBottomMM, but sets the top distance.
        /// </summary>
        public void SetDistanceLabelTopMM(float distanceMM)
        {
            EndEdit();
            List<Stamp> rectObjList = GetSelected().OfType<Stamp>().ToList();
            foreach (var t in GetSelected().OfType<Text>().Where(t => t.ParentRectObj != null).ToList())
            {
                if (!rectObjList.Contains<RectObj>(t.ParentRectObj))
                {
                    rectObjList.Add((t.ParentRectObj as Stamp));
                }
            }
            OperationModifyStart(OperationEnum.opSetDistanceLabelTop, rectObjList, distanceMM);
            rectObjList.ForEach(t => t.DistanceLabelTopMM = distanceMM);
            OperationModifyDone(OperationEnum.opSetDistanceLabelTop, rectObjList);
        }

        public void SetPrintOnPrinter(bool printOnPrinter)
        {
            EndEdit();
            List<RectObj> roList = GetSelected();
            OperationModifyStart(OperationEnum.opSetPrintOnPrinter, roList, printOnPrinter);
            roList.ForEach(t => t.PrintOnPrinter = printOnPrinter);
            OperationModifyDone(OperationEnum.opSetPrintOnPrinter, roList);
        }

        /// <summary>
        /// The whole selection is passed through SetMirrorable between the start and done calls, so
        /// the flag change and the mirroring are recorded as one operation.
        /// </summary>
        public void SetIsMirrorable(bool isMirrorable)
        {
            EndEdit();
            List<RectObj> selectedList = GetSelected();
            OperationModifyStart(OperationEnum.opSetIsMirrorable, selectedList, isMirrorable);
            SetMirrorable(selectedList, isMirrorable);
            OperationModifyDone(OperationEnum.opSetIsMirrorable, selectedList);
        }

        /// <summary>
        /// After every flag is set, each object's Mirror is called with the printable width: the
        /// landscape-corrected page width minus the left and right margins. Example: width 210 with
        /// margins 10 and 10 gives 190.
        /// </summary>
        protected void SetMirrorable(List<RectObj> selectedList, bool isMirrorable)
        {
            selectedList.ForEach(t => t.IsMirrorable = isMirrorable);
            selectedList.ForEach(t => t.Mirror(PageWidthCorrectedForLandscape - MarginLeft - MarginRight));
        }

        public void SetHideBorderOnOverlap(bool hideBorderOnOverlap)
        {
            EndEdit();
            List<RectObj> roList = GetSelected();
            OperationModifyStart(OperationEnum.opSetHideBorderOnOverlap, roList, hideBorderOnOverlap);
            roList.ForEach(t => t.HideBorderOnOverlap = hideBorderOnOverlap);
            OperationModifyDone(OperationEnum.opSetHideBorderOnOverlap, roList);
        }

        /// <summary>
        /// CheckGaps runs after OperationModifyDone, so it sees the new margin on every selected
        /// object.
        /// </summary>
        public void SetBorderOverlapMargin(float borderOverlapMargin)
        {
            EndEdit();
            List<RectObj> roList = GetSelected();
            OperationModifyStart(OperationEnum.opSetBorderOverlapMargin, roList, borderOverlapMargin);
            roList.ForEach(t => t.BorderOverlapMargin = borderOverlapMargin);
            OperationModifyDone(OperationEnum.opSetBorderOverlapMargin, roList);
            CheckGaps();
        }

        /// <summary>
        /// GetCurrentText fills textList and returns the index of the current text, or -1 if there
        /// is none. Forwards and All search from the current text to the end. Upwards searches from
        /// the current text back to the first. Example: with five texts and curText 2, forwards
        /// tries indices 2, 3, 4 and upwards tries 2, 1, 0. With -1, forwards starts at index 0 and
        /// upwards at the last text. This method does not wrap around.
        /// </summary>
        public Point FindNext(FindEventArgs e, out int selectionStart)
        {
            int pos = -1;
            List<Text> textList;
            int curText = GetCurrentText(out textList);
            if(e.FindDirection == FindDirectionEnum.All || e.FindDirection == FindDirectionEnum.Forwards)
            {
                // Skip keeps the current text in the search, so a further match inside it can
                // still be found.
                foreach (Text t in textList.Skip(curText == -1 ? 0 : curText))
                {
                    pos = t.FindNext(e);
                    if (pos >= 0)
                    {
                        // The match is marked as a selection whose length is the search string's
                        // length. With Replace or ReplaceAll, only that one match is replaced on
                        // each call.
                        t.StartEdit(pos, e.SearchString.Length);
                        if (e.FindAction == FindActionEnum.Replace || e.FindAction == FindActionEnum.ReplaceAll)
                        {
                            t.ReplaceBy(e.ReplaceString);
                        }
                        // The match offset goes out through selectionStart, and the text's
                        // location is returned.
                        selectionStart = pos;
                        return t.Location;
                    }
                }
            }
            else // Search up
            {
                // Take(curText + 1) keeps the current text, and Reverse makes the walk go from it
                // back to the first text.
                foreach (Text t in textList.Take(curText == -1 ? textList.Count : curText + 1).Reverse<Text>())
                {
                    pos = t.FindNext(e);
                    if (pos >= 0)
                    {
                        t.StartEdit(pos, e.SearchString.Length);
                        if (e.FindAction == FindActionEnum.Replace || e.FindAction == FindActionEnum.ReplaceAll)
                        {
                            t.ReplaceBy(e.ReplaceString);
                        }
                        selectionStart = pos;
                        return t.Location;
                    }
                }
            }
            // When nothing matches, -1 and Point.Empty tell the caller that no text was found.
            selectionStart = -1;
            return System.Drawing.Point.Empty;
        }

        /// <summary>
        /// The pre-increment returns the new counter value. Every id it returns is therefore above
        /// all earlier ids and above any value passed to UseGroupId. The counter is static, so all
        /// pages share it.
        /// </summary>
        public static int NextGroupId()
        {
            return ++groupId;
        }

        /// <summary>
        /// Moves the counter past a group id read from a file, so that no new group takes it.
        /// </summary>
        public static void UseGroupId(int readGroupId)
        {
            // Example: counter 3 and read id 7 make the counter 7, so the next NextGroupId returns
            // 8. A read id of 2 leaves the counter at 3.
            groupId = Math.Max(groupId, readGroupId);
        }

        /// <summary>
        /// The selected stamps' group ids are collected. Then every stamp on the draw panel,
        /// selected or not, shows its group indicator when its id is in that set and hides it
        /// otherwise.
        /// </summary>
        protected void ShowHideGroupIndicators()
        {
            List<Stamp> stampList = GetSelected().OfType<Stamp>().ToList();
            int[] groupIds = stampList.Select((x) => x.GroupId).Distinct().ToArray();
            drawPanel.Controls.Cast<Control>().OfType<Stamp>().Where((s) => !groupIds.Contains(s.GroupId)).ToList().ForEach((s) => { s.ShowGroupIndicator = false;  });
            drawPanel.Controls.Cast<Control>().OfType<Stamp>().Where((s) => groupIds.Contains(s.GroupId)).ToList().ForEach((s) => { s.ShowGroupIndicator = true; });
        }

        /// <summary>
        /// Only selected stamps are grouped; other selected object kinds are ignored.
        /// </summary>
        public void Group()
        {
            EndEdit();
            List<Stamp> stampList = GetSelected().OfType<Stamp>().ToList();
            OperationModifyStart(OperationEnum.opGroup, stampList);
            Page.Group(stampList);
            OperationModifyDone(OperationEnum.opGroup, stampList);
        }

        /// <summary>
        /// The method is static, so it can group stamps without a Page instance. All stamps get one
        /// fresh id, which replaces any group they belonged to before. A new id is taken from the
        /// counter even if the list is empty.
        /// </summary>
        public static void Group(List<Stamp> stampList)
        {
            int groupId = Page.NextGroupId();
            stampList.ForEach((s) => { s.GroupId = groupId; });
            stampList.ForEach((s) => { s.ShowGroupIndicator = true; });
        }

        /// <summary>
        /// The selection is widened to whole groups: every stamp on the panel that shares an id
        /// with a selected stamp is reset to 0. A whole group is dissolved even when only one
        /// member is selected.
        /// </summary>
        public void Ungroup()
        {
            EndEdit();
            List<Stamp> selectedStampList = GetSelected().OfType<Stamp>().ToList();
            int[] groupIds = selectedStampList.Select((x) => x.GroupId).Distinct().ToArray();
            List<Stamp> stampList = drawPanel.Controls.Cast<Control>().OfType<Stamp>().Where((s) => groupIds.Contains(s.GroupId)).ToList();
            OperationModifyStart(OperationEnum.opUngroup, stampList);
            stampList.ForEach((s) => { s.GroupId = 0; });
            OperationModifyDone(OperationEnum.opUngroup, stampList);
        }

        /// <summary>
        /// The target group is the first selected stamp with a non-zero id. Only selected ungrouped
        /// stamps join it. When the selection covers several groups, stamps in the other groups
        /// keep their ids. If no selected stamp is grouped, nothing changes and no operation is
        /// recorded.
        /// </summary>
        public void AddToGroup()
        {
            EndEdit();
            Stamp stamp = GetSelected().OfType<Stamp>().Where((s) => s.GroupId > 0).FirstOrDefault();
            if (stamp != null)
            {
                List<Stamp> stampList = GetSelected().OfType<Stamp>().Where((s) => s.GroupId == 0).ToList();
                OperationModifyStart(OperationEnum.opAddToGroup, stampList);
                stampList.ForEach((s) => { s.GroupId = stamp.GroupId; });
                stampList.ForEach((s) => { s.ShowGroupIndicator = true; });
                OperationModifyDone(OperationEnum.opAddToGroup, stampList);
            }
        }

        /// <summary>
        /// Only the selected grouped stamps are reset to 0; the rest of their groups keep the old
        /// id.
        /// </summary>
        public void RemoveFromGroup()
        {
            EndEdit();
            List<Stamp> selectedStampList = GetSelected().OfType<Stamp>().Where((s) => s.GroupId > 0).ToList();
            OperationModifyStart(OperationEnum.opRemoveFromGroup, selectedStampList);
            selectedStampList.ForEach(t => t.GroupId = 0);
            OperationModifyDone(OperationEnum.opRemoveFromGroup, selectedStampList);
        }

        /// <summary>
        /// Every stamp on the panel that shares a group id with a selected stamp becomes selected.
        /// isMultiSelectOn is raised only while those IsSelected assignments run and is lowered
        /// afterwards.
        /// </summary>
        public void SelectGroup()
        {
            EndEdit();
            List<Stamp> selectedStampList = GetSelected().OfType<Stamp>().ToList();
            int[] groupIds = selectedStampList.Select((x) => x.GroupId).Distinct().ToArray();
            isMultiSelectOn = true;
            drawPanel.Controls.Cast<Control>().OfType<Stamp>().Where((s) => groupIds.Contains(s.GroupId)).ToList().ForEach(t => t.IsSelected = true);
            isMultiSelectOn = false;
        }

        /// <summary>
        /// Each distinct group among the given stamps gets a fresh id, so stamps that shared an id
        /// stay together but leave any stamps outside the list. Example: with ids 4, 4, 7 and the
        /// counter at 8, the two 4s become 9 and the 7 becomes 10. Stamps not in the list keep 4
        /// and 7.
        /// </summary>
        private void SplitGroups(List<RectObj> roList)
        {
            List<Stamp> stampList = roList.OfType<Stamp>().Where((s) => s.GroupId > 0).ToList();
            int[] groupIds = stampList.Select((x) => x.GroupId).Distinct().ToArray();
            for (int i = 0; i < groupIds.Length; ++i)
            {
                int groupId = groupIds[i];
                int newGroupId = Page.NextGroupId();
                stampList.Where(s => s.GroupId == groupId).ToList().ForEach(t => t.GroupId = newGroupId);
            }
        } 

        /// <summary>
        /// Only page numbers whose template flag matches the current editing mode are taken, so a
        /// template's page numbers and a page's own page numbers are removed separately.
        /// </summary>
        public List<RectObj> RemovePageNumbers(OperationEnum operation, PageNumberLocationEnum pageNumberLocation, bool append)
        {
            EndEdit();
            List<RectObj> pageNumberList = drawPanel.Controls.OfType<Control>().OfType<PageNumber>().Where(p => p.IsTemplateRectObj == isTemplateEditing).Cast<RectObj>().ToList();
            // The deletion is recorded before the objects are removed from the page. The list is
            // returned to the caller.
            OperationDeleteDone(operation, pageNumberList, append);
            DeleteRectObjList(pageNumberList);
            return pageNumberList;
        }

        /// <summary>
        /// The page number is created at 0,0 with the page's default settings and scale, and it is
        /// flagged as a template object when a template is being edited.
        /// </summary>
        public PageNumber AddPageNumber(PageNumberLocationEnum pageNumberLocation, bool append)
        {
            EndEdit();
            PageNumber pageNumber = new PageNumber(this.DefaultPageNumberSettings, 0, 0, this.PageScale);
            pageNumber.IsTemplateRectObj = isTemplateEditing;
            // TopLeft and BottomLeft align left, TopCenter and BottomCenter align to the centre,
            // and any other location aligns right.
            pageNumber.TextPositionHorz = pageNumberLocation == PageNumberLocationEnum.BottomLeft || pageNumberLocation == PageNumberLocationEnum.TopLeft ? TextPositionHorzEnum.phLeft : pageNumberLocation == PageNumberLocationEnum.BottomCenter|| pageNumberLocation == PageNumberLocationEnum.TopCenter ? TextPositionHorzEnum.phCenter : TextPositionHorzEnum.phRight;
            pageNumber.TextPositionVert = pageNumberLocation == PageNumberLocationEnum.TopLeft || pageNumberLocation == PageNumberLocationEnum.TopCenter || pageNumberLocation == PageNumberLocationEnum.TopRight ? TextPositionVertEnum.pvTop : TextPositionVertEnum.pvBottom;
            // Positions are measured inside the printable area, with a 2 mm inset from its edges.
            // Example: width 210 and height 297 with margins of 10 and 15 give marginEnd 188,
            // marginHorzCenter 95 and marginBottom 265.
            float margin = 2;
            float marginTop = 2;
            float marginEnd = this.PageWidthCorrectedForLandscape - this.PageSettings.MarginRight - this.PageSettings.MarginLeft - margin;
            float marginBottom = this.PageHeightCorrectedForLandscape - this.PageSettings.MarginTop - this.PageSettings.MarginBottom - margin;
            float marginHorzCenter = (this.PageWidthCorrectedForLandscape - this.PageSettings.MarginRight - this.PageSettings.MarginLeft) / 2;
            switch (pageNumberLocation)
            {
                case PageNumberLocationEnum.TopLeft:
                    pageNumber.TopMM = marginTop;
                    pageNumber.LeftMM = margin;
                    break;
                case PageNumberLocationEnum.TopCenter:
                    pageNumber.TopMM = marginTop;
                    pageNumber.CenterHorzMM = marginHorzCenter;
                    break;
                case PageNumberLocationEnum.TopRight:
                    pageNumber.TopMM = marginTop;
                    pageNumber.RightMM = marginEnd;
                    break;
                case PageNumberLocationEnum.BottomLeft:
                    pageNumber.BottomMM = marginBottom;
                    pageNumber.LeftMM = margin;
                    break;
                case PageNumberLocationEnum.BottomCenter:
                    pageNumber.BottomMM = marginBottom;
                    pageNumber.CenterHorzMM = marginHorzCenter;
                    break;
                case PageNumberLocationEnum.BottomRight:
                    pageNumber.BottomMM = marginBottom;
                    pageNumber.RightMM = marginEnd;
                    break;
            }
            // The text is taken from the page's own PageNumber value.
            pageNumber.SetTextString(this.PageNumber);
            pageNumber.SetEnabled(false);
            AddRectObj(pageNumber);
            // The record always uses opAddPageNumbers, and the append flag is passed through.
            OperationNewDone(OperationEnum.opAddPageNumbers, pageNumber, append);
            return pageNumber;
        }
    }
}
