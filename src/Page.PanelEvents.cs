/*
 * Commands on the page's selected objects, mouse and drag handlers, event-argument classes,
 * drawing-mode enums with their lookup tables, and the designer setup of the Page control. Most
 * commands follow the same pattern. EndEdit closes any open text edit, and the target objects are
 * gathered into a list. OperationModifyStart is called with the operation and its data before
 * anything changes, the properties are set, and OperationModifyDone is then called with the same
 * list. The two panel click handlers convert the click position to screen coordinates before
 * raising OnPageMouseClick. InitializeComponent nests drawPanel inside pagePanel, places
 * shadowPanel beside them, and wires their events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SAS
{
    public partial class Page : UserControl, IXmlSerializable
    {
        #region constants / variables

        protected static CultureInfo enUS = new CultureInfo("en-US");

        protected static Color COLOR_EDIT_TEMPLATE = Color.OrangeRed;

        protected static Color COLOR_EDIT_PAGE = Color.Turquoise;

        protected static Color COLOR_NOT_SELECTED = Color.DimGray;

        /// <summary>
        /// Read from resources once, when the class is first used, so a UI culture change after
        /// that is not reflected here.
        /// </summary>
        protected static string STAMP_TOO_SMALL = Properties.Resources.Page_MsgStampTooSmall;

        protected static string BORDER_TOO_SMALL = Properties.Resources.Page_MsgBorderTooSmall;

        /// <summary>
        /// Static, so one counter is shared by every Page instance in the process rather than one
        /// per page.
        /// </summary>
        protected static int id = 0;
        protected static int groupId = 0;

        #endregion

        #region Misc

        /// <summary>
        /// Only selected StampTriangle objects change; other selected types are filtered out. An
        /// empty selection still calls OperationModifyStart and OperationModifyDone, with an empty
        /// list.
        /// </summary>
        public void SetTriangleOrientation(TriangleOrientationEnum orientation)
        {
            EndEdit();

            // ToList materialises the selection once, so the exact list given to
            // OperationModifyStart is the one modified and then passed to OperationModifyDone.
            List<StampTriangle> stampTriangles = GetSelected().OfType<StampTriangle>().ToList<StampTriangle>();
            // The trailing false fills the same fourth argument that ApplySettings takes from its
            // historyAppend parameter.
            OperationModifyStart(OperationEnum.opSetTriangleOrientation, stampTriangles, orientation, false);
            stampTriangles.ForEach(t => { t.TriangleOrientation = orientation; });
            OperationModifyDone(OperationEnum.opSetTriangleOrientation, stampTriangles);
        }

        public void SetPolygonOrientation(PolygonOrientationEnum orientation)
        {
            EndEdit();

            List<StampPolygon> stampPolygons = GetSelected().OfType<StampPolygon>().ToList<StampPolygon>();
            OperationModifyStart(OperationEnum.opSetPolygonOrientation, stampPolygons, orientation, false);
            stampPolygons.ForEach(t => { t.PolygonOrientation = orientation; });
            OperationModifyDone(OperationEnum.opSetPolygonOrientation, stampPolygons);
        }

        /// <summary>
        /// The count is passed through unchecked; any limit on NrOfAngles lies in StampPolygon
        /// itself.
        /// </summary>
        public void SetPolygonEdges(int count)
        {
            EndEdit();

            List<StampPolygon> stampPolygons = GetSelected().OfType<StampPolygon>().ToList<StampPolygon>();
            OperationModifyStart(OperationEnum.opSetPolygonEdges, stampPolygons, count, false);
            stampPolygons.ForEach(t => { t.NrOfAngles = count; });
            OperationModifyDone(OperationEnum.opSetPolygonEdges, stampPolygons);
        }

        /// <summary>
        /// The length is recorded as the operation data before EdgeLengthMM is set on each selected
        /// polygon.
        /// </summary>
        public void SetPolygonEdgeLength(float length)
        {
            EndEdit();

            List<StampPolygon> stampPolygons = GetSelected().OfType<StampPolygon>().ToList<StampPolygon>();
            OperationModifyStart(OperationEnum.opSetPolygonEdgeLength, stampPolygons, length, false);
            stampPolygons.ForEach(t => { t.EdgeLengthMM = length; });
            OperationModifyDone(OperationEnum.opSetPolygonEdgeLength, stampPolygons);
        }

        /// <summary>
        /// Borders are the only targets here and in SetCornerId; stamps, lines and texts in the
        /// selection are ignored.
        /// </summary>
        public void SetCornerSize(float cornerSize)
        {
            EndEdit();

            List<Border> borders = GetSelected().OfType<Border>().ToList<Border>();
            OperationModifyStart(OperationEnum.opSetCornerSize, borders, cornerSize, false);
            borders.ForEach(t => { t.CornerSize = cornerSize; });
            OperationModifyDone(OperationEnum.opSetCornerSize, borders);
        }

        public void SetCornerId(int cornerId)
        {
            EndEdit();

            List<Border> borders = GetSelected().OfType<Border>().ToList<Border>();
            OperationModifyStart(OperationEnum.opSetCornerId, borders, cornerId, false);
            borders.ForEach(t => { t.CornerId = cornerId; });
            OperationModifyDone(OperationEnum.opSetCornerId, borders);
        }

        /// <summary>
        /// Returns the rich text box for whichever text the user is working on: the one being
        /// edited, else the first selected text, else a fresh detached box.
        /// </summary>
        public RichTextBox GetCurrentRichTextBox()
        {
            if (IsEditing)
            {
                // Relies on IsEditing meaning that some Text on drawPanel has IsEditing set; First
                // throws InvalidOperationException when none matches.
                return drawPanel.Controls.Cast<Control>().OfType<Text>().First<Text>(t => t.IsEditing).Rtb;
            }
            else
            {
                List<Text> texts = GetSelected().OfType<Text>().ToList<Text>();
                // With no text selected, a new empty RichTextBox is returned instead of null.
                // Callers can read its formatting, but changes to it reach no page object.
                if (texts.Count == 0) return new RichTextBox();
                else return texts[0].Rtb;
            }
        }

        #endregion

        #region events

        private void drawPanel_MouseClick(object sender, MouseEventArgs e)
        {
            if (OnPageMouseClick != null)
            {
                // The calculated point needs to be converted back to screen coordinates
                // Otherwise the context menu will appear at a wrong position
                Point point = drawPanel.PointToScreen(e.Location);
                // The page itself, not the inner panel, is passed as sender, so subscribers always
                // see a Page.
                OnPageMouseClick(this, new MouseEventArgs(e.Button, e.Clicks, point.X, point.Y, e.Delta));
            }
        }

        private void pagePanel_MouseClick(object sender, MouseEventArgs e)
        {
            if (OnPageMouseClick != null)
            {
                // The calculated point needs to be converted back to screen coordinates
                // Otherwise, the context menu will appear at a wrong position
                Point point = pagePanel.PointToScreen(e.Location);
                OnPageMouseClick(this, new MouseEventArgs(e.Button, e.Clicks, point.X, point.Y, e.Delta));
            }
        }

        /// <summary>
        /// Copies properties from a template object onto every selected object, whatever its type,
        /// and records it as one undoable operation.
        /// </summary>
        public void AssignProperties(RectObj PropertiesRectObj)
        {
            EndEdit();

            if (PropertiesRectObj != null)
            {
                List<RectObj> rectObjList = GetSelected();
                OperationModifyStart(OperationEnum.opAssignProperties, rectObjList);
                foreach (RectObj r in rectObjList)
                {
                    // The copy runs from PropertiesRectObj onto each selected object, which keeps
                    // its place, size and text. A null source leaves the page untouched and
                    // reports nothing.
                    PropertiesRectObj.AssignProperties(r, RectObjCopyEnum.cpNormal, r.CanBeSelected, true);
                }
                OperationModifyDone(OperationEnum.opAssignProperties, rectObjList);
            }
        }

        public void ResizeImage(float widthMM, float heightMM)
        {
            // Selected objects without an image are left out, so they are neither resized nor
            // included in the operation.
            List<RectObj> rectObjList = GetSelected().Where(r => r.Image != null).ToList<RectObj>();
            // Width and height travel as a two-element array, width first, e.g. { 50f, 30f } for
            // 50 by 30.
            OperationModifyStart(OperationEnum.opResizeImage, rectObjList, new float[] { widthMM, heightMM });
            foreach (RectObj r in rectObjList)
            {
                r.ResizeImage(widthMM, heightMM);
            }
            OperationModifyDone(OperationEnum.opResizeImage, rectObjList);

        }

        public void ResizeImageByPercentage(decimal percentage)
        {
            List<RectObj> rectObjList = GetSelected().Where(r => r.Image != null).ToList<RectObj>();
            // The decimal percentage is stored unchanged as the operation data; each object does
            // its own scaling.
            OperationModifyStart(OperationEnum.opResizeImageByPercentage, rectObjList, percentage);
            foreach (RectObj r in rectObjList)
            {
                r.ResizeImageByPercentage(percentage);
            }
            OperationModifyDone(OperationEnum.opResizeImageByPercentage, rectObjList);
        }

        public void ApplySettings(bool historyAppend)
        {
            // Targets every RectObj on drawPanel, not only the selection. Controls that are not
            // RectObj are skipped.
            List<RectObj> rectObjList = drawPanel.Controls.Cast<Control>().OfType<RectObj>().ToList<RectObj>();
            // historyAppend is forwarded so the caller can choose to merge this change into an
            // earlier history entry.
            OperationModifyStart(OperationEnum.opApplySettings, rectObjList, null, historyAppend);
            foreach (RectObj rectObj in rectObjList)
            {
                // The first matching branch wins, so an object that passes several type tests only
                // gets the earlier defaults. An object that passes none stays in the recorded list
                // but is unchanged.
                if (rectObj is Border)
                {
                    (rectObj as Border).ApplySettings(DefaultBorderSettings);
                }
                else if (rectObj is Line)
                {
                    (rectObj as Line).ApplySettings(DefaultLineSettings);
                }
                else if (rectObj is PageNumber)
                {
                    (rectObj as PageNumber).ApplySettings(DefaultPageNumberSettings);
                }
                else if (rectObj is Text)
                {
                    // A text with a ParentRectObj acts as a label and gets top, middle or bottom
                    // defaults by its vertical position. A free-standing text gets
                    // DefaultTextSettings.
                    if (rectObj.ParentRectObj != null)
                    {
                        // The switch has no default branch, so a label with any other
                        // TextPositionVert value keeps its current settings.
                        switch ((rectObj as Text).TextPositionVert)
                        {
                            case TextPositionVertEnum.pvTop:
                                (rectObj as Text).ApplySettings(DefaultLabelTopSettings);
                                break;
                            case TextPositionVertEnum.pvCenter:
                                (rectObj as Text).ApplySettings(DefaultLabelMiddleSettings);
                                break;
                            case TextPositionVertEnum.pvBottom:
                                (rectObj as Text).ApplySettings(DefaultLabelBottomSettings);
                                break;
                        }
                    } 
                    else
                    {
                        (rectObj as Text).ApplySettings(DefaultTextSettings);
                    }
                }
                else if (rectObj is Picture)
                {
                    (rectObj as Picture).ApplySettings(DefaultPictureSettings);
                }
                else if (rectObj is StampDiamond)
                {
                    (rectObj as StampDiamond).ApplySettings(DefaultStampDiamondSettings);
                }
                else if (rectObj is StampOval)
                {
                    (rectObj as StampOval).ApplySettings(DefaultStampOvalSettings);
                }
                else if (rectObj is StampPolygon)
                {
                    (rectObj as StampPolygon).ApplySettings(DefaultStampPolygonSettings);
                }
                else if (rectObj is StampPolyline)
                {
                    (rectObj as StampPolyline).ApplySettings(DefaultStampPolylineSettings);
                }
                else if (rectObj is StampRect)
                {
                    (rectObj as StampRect).ApplySettings(DefaultStampRectSettings);
                }
                else if (rectObj is StampTriangle)
                {
                    (rectObj as StampTriangle).ApplySettings(DefaultStampTriangleSettings);
                }
            }
            OperationModifyDone(OperationEnum.opApplySettings, rectObjList);
        }

        /// <summary>
        /// The current screen cursor position is turned into drawPanel client coordinates. When the
        /// cursor is outside the panel, the result can be negative or larger than the panel's size.
        /// </summary>
        public Point GetMousePosition()
        {
            return drawPanel.PointToClient(Control.MousePosition);
        }

        /// <summary>
        /// drawAction is set before the drag starts, so the drop handlers treat the drop as a field
        /// insertion. DrawActionToOperationDictionary maps that to opInsertField.
        /// </summary>
        public void InsertField(FieldTypeEnum fieldType, string text)
        {
            drawAction = DrawActionEnum.daInsertField;
            // Created at 0,0 with the default text settings and the current page scale; its final
            // position comes from the drop.
            Field f = new Field(DefaultTextSettings, fieldType, 0, 0, PageScale);
            f.TextString = text;
            List<RectObj> rectObjList = new List<RectObj>();
            rectObjList.Add(f);
            IDataObject dao = RectObjListToDataObject(rectObjList);
            // DoDragDrop does not return until the drag ends, by a drop or a cancel.
            drawPanel.DoDragDrop(dao, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
        }

        /// <summary>
        /// Sets the text of every field of the given type with no history operation, so the change
        /// cannot be undone. During template editing, only fields on the template are updated.
        /// </summary>
        public void UpdateFields(FieldTypeEnum fieldType, string value)
        {
            drawPanel.Controls.Cast<Control>().OfType<Field>()
                .Where<Field>(t => t.FieldType == fieldType && (t.IsTemplateRectObj || !isTemplateEditing))
                .ToList<Field>()
                .ForEach(f => { f.TextString = value; });
        }

        #region TextEditor

        public void StartEdit()
        {
            EndEdit();
            IEnumerable<Text> texts = GetSelected().OfType<Text>();
            // Only the first selected text enters edit mode; any others stay selected but not
            // editing.
            if (texts.Count<Text>() > 0)
            {
                texts.ToList<Text>()[0].StartEdit(-1, 0);
            }
        }

        /// <summary>
        /// Mirrors every mirrorable object on drawPanel, not only the selection, with no history
        /// operation.
        /// </summary>
        public void Mirror()
        {
            foreach (RectObj rectObj in drawPanel.Controls.Cast<Control>().OfType<RectObj>().Where(r => r.IsMirrorable).ToList<RectObj>())
            {
                // The width between the margins is the axis span, e.g. 297 - 15 - 10 = 272 for a
                // 297 landscape width with margins of 15 and 10.
                rectObj.Mirror(PageWidthCorrectedForLandscape - MarginLeft - MarginRight);
            }
        }
        #endregion

        private void drawPanel_MouseEnter(object sender, EventArgs e)
        {
            // Set cursor
            if ((drawAction == DrawActionEnum.daText) && (!IsEditing))
                drawPanel.Cursor = Cursors.IBeam;
            else if (drawAction == DrawActionEnum.daPicture)
                drawPanel.Cursor = Cursors.Hand;
            else if (DrawActions.Contains(drawAction))
                drawPanel.Cursor = CursorCrossHair;
            else drawPanel.Cursor = Cursors.Arrow;
        }

        private void Page_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Escape ends the drag, so prepared texts are reset here rather than in a drop
            // handler.
            if (e.EscapePressed)
            {
                UnprepareTexts();
            }
        }

        #endregion

        #region event args

        /// <summary>
        /// Carries one operation for the history: the affected objects and optional data, such as
        /// the width-and-height array from ResizeImage. Append and PreventCheckOverlap are public
        /// fields, not properties.
        /// </summary>
        public class OperationEventArgs : EventArgs
        {
            public OperationEnum Operation { get; set; }
            public IEnumerable<RectObj> RectObjList { get; set; }
            public Object Data { get; set; }
            public bool Append;
            public bool PreventCheckOverlap;

            public OperationEventArgs(OperationEnum operation, IEnumerable<RectObj> rectObjList, object data = null, bool append = false, bool prevenCheckOverlap = false)
            {
                this.Operation = operation;
                this.RectObjList = rectObjList;
                this.Data = data;
                this.Append = append;
                this.PreventCheckOverlap = prevenCheckOverlap;
            }
        }

        /// <summary>
        /// Carries a page-numbering change: the new number text, whether it shows, and whether
        /// renumbering of other pages is skipped.
        /// </summary>
        public class CustomPageSettingEventArgs : EventArgs
        {
            public OperationEnum Operation { get; set; }
            public string PageNumber { get; set; }
            public bool PageNumberVisible { get; set; }
            public bool SkipRenumbering { get; set; }

            public CustomPageSettingEventArgs(OperationEnum operation, string pageNumber, bool pageNumberVisible, bool skipRenumbering)
            {
                this.Operation = operation;
                this.PageNumber = pageNumber;
                this.PageNumberVisible = pageNumberVisible;
                this.SkipRenumbering = skipRenumbering;
            }
        }

        /// <summary>
        /// Identifies a page by its index only.
        /// </summary>
        public class PageEventArgs : EventArgs
        {
            public int PageIndex { get; set; }
            public PageEventArgs(int pageIndex)
            {
                this.PageIndex = pageIndex;
            }
        }

        public enum AlignEnum
        {
            alLeft,
            alRight,
            alTop,
            alBottom,
            alWidth,
            alHeight,
            alCenterHorz,
            alCenterVert
        }

        /// <summary>
        /// The current tool or mode on the page; it chooses the cursor in drawPanel_MouseEnter and
        /// the operation recorded for a drop.
        /// </summary>
        public enum DrawActionEnum
        {
            daSelect,
            daDuplicate,
            daResize,
            daBorder,
            daText,
            daStampRect,
            daStampOval,
            daStampTriangle,
            daStampDiamond,
            daStampPolygon,
            daStampPolyline,
            daLine,
            daPicture,
            daPaste,
            daPasteBitmap,
            daInsertField
        }

        protected enum DrawStateEnum
        {
            None,
            Drawing
        }

        /// <summary>
        /// Has no entries for daText or daPicture, so indexing it directly with either throws
        /// KeyNotFoundException. daSelect maps to a drag-drop operation.
        /// </summary>
        protected static Dictionary<DrawActionEnum, OperationEnum> DrawActionToOperationDictionary = new Dictionary<DrawActionEnum, OperationEnum>
        {
            {DrawActionEnum.daBorder, OperationEnum.opBorder},
            {DrawActionEnum.daDuplicate, OperationEnum.opDuplicate},
            {DrawActionEnum.daLine, OperationEnum.opLine},
            {DrawActionEnum.daPaste, OperationEnum.opPaste},
            {DrawActionEnum.daPasteBitmap, OperationEnum.opPasteBitmap},
            {DrawActionEnum.daResize, OperationEnum.opResize},
            {DrawActionEnum.daSelect, OperationEnum.opDragDrop},
            {DrawActionEnum.daStampDiamond, OperationEnum.opStampDiamond},
            {DrawActionEnum.daStampOval, OperationEnum.opStampOval},
            {DrawActionEnum.daStampPolygon, OperationEnum.opStampPolygon},
            {DrawActionEnum.daStampPolyline, OperationEnum.opStampPolyline},
            {DrawActionEnum.daStampRect, OperationEnum.opStampRect},
            {DrawActionEnum.daStampTriangle, OperationEnum.opStampTriangle},
            {DrawActionEnum.daInsertField, OperationEnum.opInsertField}
        };

        /// <summary>
        /// Display names for tools. This table has daText and daPicture but no daInsertField, the
        /// opposite of the operation table above.
        /// </summary>
        public static Dictionary<DrawActionEnum, string> DrawActionToStringDictionary = new Dictionary<DrawActionEnum, string>
        {
            {DrawActionEnum.daBorder, Properties.Resources.DrawActionEnum_Border},
            {DrawActionEnum.daDuplicate, Properties.Resources.DrawActionEnum_Duplicate},
            {DrawActionEnum.daLine, Properties.Resources.DrawActionEnum_Line},
            {DrawActionEnum.daPaste, Properties.Resources.DrawActionEnum_Paste},
            {DrawActionEnum.daPasteBitmap, Properties.Resources.DrawActionEnum_PasteBitmap},
            {DrawActionEnum.daResize, Properties.Resources.DrawActionEnum_Resize},
            {DrawActionEnum.daSelect, Properties.Resources.DrawActionEnum_Select},
            {DrawActionEnum.daStampDiamond, Properties.Resources.DrawActionEnum_Diamond},
            {DrawActionEnum.daStampOval, Properties.Resources.DrawActionEnum_Oval},
            {DrawActionEnum.daStampPolygon, Properties.Resources.DrawActionEnum_Polygon},
            {DrawActionEnum.daStampPolyline, Properties.Resources.DrawActionEnum_Polyline},
            {DrawActionEnum.daStampRect, Properties.Resources.DrawActionEnum_Rectangle},
            {DrawActionEnum.daStampTriangle, Properties.Resources.DrawActionEnum_Triangle},
            {DrawActionEnum.daPicture, Properties.Resources.DrawActionEnum_Picture},
            {DrawActionEnum.daText, Properties.Resources.DrawActionEnum_Text}
        };

        #endregion

        /// <summary>
        /// Owned components are disposed only on an explicit Dispose call, never during
        /// finalisation, and the base class runs last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Each panel's resources are applied before its explicit settings, so the assignments
        /// after ApplyResources override resource values. pagePanel is added before shadowPanel,
        /// which puts it in front in the z-order, above the black shadow. drawPanel is transparent,
        /// so the white pagePanel shows through it. Layout stays suspended until every child is
        /// added, and pagePanel resumes before the Page itself.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Page));
            this.pagePanel = new System.Windows.Forms.Panel();
            this.drawPanel = new System.Windows.Forms.Panel();
            this.shadowPanel = new System.Windows.Forms.Panel();
            this.pagePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // pagePanel
            // 
            resources.ApplyResources(this.pagePanel, "pagePanel");
            this.pagePanel.AllowDrop = true;
            this.pagePanel.BackColor = System.Drawing.Color.White;
            this.pagePanel.Controls.Add(this.drawPanel);
            this.pagePanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.pagePanel.Name = "pagePanel";
            this.pagePanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.pagePanel_DragDrop);
            this.pagePanel.DragEnter += new System.Windows.Forms.DragEventHandler(this.pagePanel_DragEnter);
            this.pagePanel.DragOver += new System.Windows.Forms.DragEventHandler(this.pagePanel_DragOver);
            this.pagePanel.DragLeave += new System.EventHandler(this.pagePanel_DragLeave);
            this.pagePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.pagePanel_Paint);
            this.pagePanel.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.pagePanel_QueryContinueDrag);
            this.pagePanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pagePanel_MouseClick);
            this.pagePanel.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pagePanel_MouseDoubleClick);
            this.pagePanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pagePanel_MouseDown);
            this.pagePanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pagePanel_MouseMove);
            // 
            // drawPanel
            // 
            resources.ApplyResources(this.drawPanel, "drawPanel");
            this.drawPanel.AllowDrop = true;
            this.drawPanel.BackColor = System.Drawing.Color.Transparent;
            this.drawPanel.Name = "drawPanel";
            this.drawPanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.drawPanel_DragDrop);
            this.drawPanel.DragEnter += new System.Windows.Forms.DragEventHandler(this.drawPanel_DragEnter);
            this.drawPanel.DragOver += new System.Windows.Forms.DragEventHandler(this.drawPanel_DragOver);
            this.drawPanel.DragLeave += new System.EventHandler(this.drawPanel_DragLeave);
            this.drawPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.drawPanel_Paint);
            this.drawPanel.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.drawPanel_QueryContinueDrag);
            this.drawPanel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.drawPanel_MouseClick);
            this.drawPanel.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.drawPanel_MouseDoubleClick);
            this.drawPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.drawPanel_MouseDown);
            this.drawPanel.MouseEnter += new System.EventHandler(this.drawPanel_MouseEnter);
            this.drawPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.drawPanel_MouseMove);
            this.drawPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.drawPanel_MouseUp);
            this.drawPanel.Resize += new System.EventHandler(this.drawPanel_Resize);
            // 
            // shadowPanel
            // 
            resources.ApplyResources(this.shadowPanel, "shadowPanel");
            this.shadowPanel.BackColor = System.Drawing.Color.Black;
            this.shadowPanel.Name = "shadowPanel";
            this.shadowPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.shadowPanel_MouseDown);
            // 
            // Page
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DimGray;
            this.Controls.Add(this.pagePanel);
            this.Controls.Add(this.shadowPanel);
            this.Name = "Page";
            this.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.Page_QueryContinueDrag);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Page_MouseDown);
            this.pagePanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
