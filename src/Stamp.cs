/*
 * A frame object that takes the image of a single other object dropped onto it and keeps text
 * labels above, below or in the middle of the frame. Dragging over the stamp parses the dragged
 * data once into dragList, which DragEnter and DragOver both test and DragDrop consumes. DragLeave
 * and DragDrop clear that cache, so the next drag parses its own data. The label distances are
 * applied through their setters, so changing them, applying settings, copying or loading XML moves
 * an existing top or bottom label through SetStampLabelPosition. Labels are matched by vertical
 * position, and for a given position only the first matching label is used.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace SAS
{
    public class Stamp : RectObj
    {
        /// <summary>
        /// Parsed drag data, cached from the first DetermineEffect of a drag until DragLeave or
        /// DragDrop sets it back to null.
        /// </summary>
        protected DragDropList dragList;

        private System.ComponentModel.IContainer components;

        #region public event System.EventHandler<System.EventArgs> OnStampAccept;
        public event System.EventHandler<System.EventArgs> OnStampAccept;
        #endregion public event System.EventHandler<System.EventArgs> OnStampAccept;

        #region public float DistanceLabelTopMM
        /// <summary>
        /// Gap between the stamp's top edge and the bottom edge of the top label.
        /// </summary>
        protected float distanceLabelTopMM = 1f;
        public float DistanceLabelTopMM
        {
            get { return this.distanceLabelTopMM; }
            set
            {
                this.distanceLabelTopMM = value;
                // Only the first Text child at the top position is moved; any other label keeps
                // its place.
                Text topLabel = (from t in this.childRectObjList.OfType<Text>()
                                 where t.TextPositionVert == TextPositionVertEnum.pvTop
                                 select t).FirstOrDefault();
                if (topLabel != null)
                {
                    this.SetStampLabelPosition(topLabel);
                }
            }
        }
        #endregion public float DistanceLabelTopMM

        #region public float DistanceLabelBottomMM
        /// <summary>
        /// Gap between the stamp's bottom edge and the top edge of the bottom label.
        /// </summary>
        protected float distanceLabelBottomMM = 1f;
        public float DistanceLabelBottomMM
        {
            get { return this.distanceLabelBottomMM; }
            set
            {
                this.distanceLabelBottomMM = value;
                Text bottomLabel = (from t in this.childRectObjList.OfType<Text>()
                                    where t.TextPositionVert == TextPositionVertEnum.pvBottom
                                    select t).FirstOrDefault();
                if (bottomLabel != null)
                {
                    this.SetStampLabelPosition(bottomLabel);
                }
            }
        }
        #endregion public float DistanceLabelBottomMM

        #region public Stamp()
        public Stamp()
            : base()
        {
            this.SetProperties(this);
        }
        #endregion public Stamp()

        #region public Stamp(int x, int y, float scale)
        public Stamp(int x, int y, float scale)
            : base(new StampSettings(), x, y, scale)
        {
            this.SetProperties(this);
        }
        #endregion public Stamp(int x, int y, float scale)

        #region public Stamp(StampSettings, int x, int y, float scale)
        public Stamp(
            StampSettings settings,
            int x,
            int y,
            float scale)
            : base(settings, x, y, scale)
        {
            this.SetProperties(this);
        }
        #endregion public Stamp(StampSettings, int x, int y, float scale)

        #region public Stamp(Picture picture, float scale)
        public Stamp(Picture picture, float scale)
            : base(0, 0, scale)
        {
            this.SetProperties(this);

            // Add extra margin rect from w/h, with center property.
            this.LeftMM = picture.LeftMM - this.InnerMarginLeft;
            // Grows the frame by the inner margins on every side so the picture area matches the
            // picture: with LeftMM 30, WidthMM 40 and margins of 2 mm, the stamp starts at 28 mm
            // and is 44 mm wide.
            this.TopMM = picture.TopMM - this.InnerMarginTop;
            this.WidthMM = picture.WidthMM + this.InnerMarginLeft + this.InnerMarginRight;
            this.HeightMM = picture.HeightMM + this.InnerMarginTop + this.InnerMarginBottom;

            // Add image
            this.Image = picture.Image;
        }
        #endregion public Stamp(Picture picture, float scale)

        #region protected void SetProperties()
        protected void SetProperties(Stamp s)
        {
            try
            {
                // The try covers only the drag setup; the tooltip title below is set either way.
                this.AllowDrop = true;
                this.DragEnter += Stamp_DragEnter;
                this.DragLeave += Stamp_DragLeave;
                this.DragOver += Stamp_DragOver;
                this.DragDrop += Stamp_DragDrop;
            }
            catch
            {
            }

            // In every call shown, s is the instance itself.
            s.toolTip.ToolTipTitle = SAS.Properties.Resources.Stamp_ToolTip;
        }
        #endregion protected void SetProperties()

        #region protected void DetermineEffect(object sender, DragEventArgs e)
        protected void DetermineEffect(object sender, DragEventArgs e)
        {
            // Parsed only once per drag; DragOver reuses this result instead of reading e.Data
            // again.
            if (this.dragList == null)
            {
                this.dragList = GraphicsUtil.HandleDataObject(
                    e.Data,
                    this.PageScale,
                    string.Empty);
            }

            // Accepts exactly one dragged object that carries an image and is not this stamp
            // itself, compared by Id, so a stamp is never dropped onto itself.
            if ((this.dragList.RectObjList.Count == 1)
                  && (this.dragList.RectObjList[0].Image != null)
                  && (this.dragList.RectObjList[0].Id != this.Id))
            {
                (sender as RectObj).ShowOutline = true;
                // The outline marks the stamp as a target until DragLeave or DragDrop clears it;
                // Link is also the effect a successful drop reports.
                e.Effect = DragDropEffects.Link;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
        #endregion protected void DetermineEffect(object sender, DragEventArgs e)

        #region protected void Stamp_DragEnter(object sender, DragEventArgs e)
        protected void Stamp_DragEnter(object sender, DragEventArgs e)
        {
            this.DetermineEffect(sender, e);
        }
        #endregion protected void Stamp_DragEnter(object sender, DragEventArgs e)

        #region protected void Stamp_DragOver(object sender, DragEventArgs e)
        protected void Stamp_DragOver(object sender, DragEventArgs e)
        {
            this.DetermineEffect(sender, e);
        }
        #endregion protected void Stamp_DragOver(object sender, DragEventArgs e)

        #region protected void Stamp_DragLeave(object sender, EventArgs e)
        protected void Stamp_DragLeave(object sender, EventArgs e)
        {
            (sender as RectObj).ShowOutline = false;
            // Clearing the cache makes the next DragEnter parse its own data instead of reusing
            // the data from this drag.
            this.dragList = null;
        }
        #endregion protected void Stamp_DragLeave(object sender, EventArgs e)

        #region protected void Stamp_DragDrop(object sender, DragEventArgs e)
        protected void Stamp_DragDrop(object sender, DragEventArgs e)
        {
            // Repeats the test from DetermineEffect; a null dragList, as after a DragLeave, is
            // refused.
            if ((this.dragList != null)
                && (this.dragList.RectObjList.Count == 1)
                && (this.dragList.RectObjList[0].Image != null)
                && (this.dragList.RectObjList[0].Id != this.Id))
            {
                Stamp thisStamp = sender as Stamp;

                // Raised with the stamp as sender before the image is replaced, so handlers still
                // see the previous image.
                if (this.OnStampAccept != null)
                {
                    this.OnStampAccept(thisStamp, null);
                }

                if (this.dragList.RectObjList[0].Image != null)
                {
                    thisStamp.Image = this.dragList.RectObjList[0].Image;
                }

                thisStamp.ShowOutline = false;

                e.Effect = DragDropEffects.Link;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }

            // Reset after every drop, whether it was accepted or not.
            this.dragList = null;
        }
        #endregion protected void Stamp_DragDrop(object sender, DragEventArgs e)

        #region public override RectObj CreateCopy(bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)
        public override RectObj CreateCopy(bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)
        {
            // A fresh stamp with default settings at the same location; CopyProperties then brings
            // over the base properties and label distances, and CopyChildren the children.
            Stamp s = new Stamp(this.Location.X, this.Location.Y, this.PageScale);

            this.CopyProperties(s, newId, rectObjCopy, canBeSelected);

            this.CopyChildren(s, newId, rectObjCopy, canBeSelected);

            return s;
        }
        #endregion public override RectObj CreateCopy(bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)

        #region public override void AssignProperties(RectObj ro, RectObjCopyEnum rectObjCopy, bool canBeSelected, bool keepMainProperties = false, bool copyChildren = false)
        public override void AssignProperties(
            RectObj ro,
            RectObjCopyEnum rectObjCopy,
            bool canBeSelected,
            bool keepMainProperties = false,
            bool copyChildren = false)
        {
            base.AssignProperties(ro, rectObjCopy, canBeSelected, keepMainProperties, copyChildren);

            // Labels are paired by vertical position: each of this stamp's Text children takes its
            // properties from the first Text child of ro at the same position, and a label without
            // such a partner stays as it is.
            if (copyChildren)
            {
                foreach (Text thisChild in this.ChildRectObjList.OfType<Text>())
                {
                    Text otherChild = ro.ChildRectObjList.OfType<Text>().Where(
                        t => t.TextPositionVert == thisChild.TextPositionVert).FirstOrDefault();
                    if (otherChild != null)
                    {
                        thisChild.AssignProperties(otherChild, rectObjCopy, canBeSelected, keepMainProperties, copyChildren);
                    }
                }
            }
        }
        #endregion public override void AssignProperties(RectObj ro, RectObjCopyEnum rectObjCopy, bool canBeSelected, bool keepMainProperties = false, bool copyChildren = false)

        #region public override void ApplySettings(RectObjSettings settings)
        public override void ApplySettings(RectObjSettings settings)
        {
            base.ApplySettings(settings);

            // Other settings types get only the base settings; the distances go through their
            // setters so existing labels move.
            if (settings is StampSettings)
            {
                this.DistanceLabelTopMM = (settings as StampSettings).DistanceLabelTopMM;
                this.DistanceLabelBottomMM = (settings as StampSettings).DistanceLabelBottomMM;
            }
        }
        #endregion public override void ApplySettings(RectObjSettings settings)

        #region protected override void CopyProperties(RectObj ro, bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected, bool keepMainProperties = false)
        protected override void CopyProperties(RectObj ro, bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected, bool keepMainProperties = false)
        {
            base.CopyProperties(ro, newId, rectObjCopy, canBeSelected, keepMainProperties);

            // Assigned through the setters, so any top or bottom label the copy already has moves
            // to the new distance.
            if (ro is Stamp)
            {
                (ro as Stamp).DistanceLabelTopMM = this.DistanceLabelTopMM;
                (ro as Stamp).DistanceLabelBottomMM = this.DistanceLabelBottomMM;
            }
        }
        #endregion protected override void CopyProperties(RectObj ro, bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected, bool keepMainProperties = false)

        #region protected Text AddStampLabel(Text l, bool fillWithSpaces, bool startEdit)
        protected Text AddStampLabel(Text l, bool fillWithSpaces, bool startEdit)
        {
            // The label is added before it is positioned, and positioned before the optional text
            // is written.
            this.AddRectObj(l);

            this.SetStampLabelPosition(l);

            if (fillWithSpaces)
            {
                // Appends ten underscores as a blank line to write on; RemoveEmptyStampLabels
                // treats underscores as blanks, so a label left at just these is removed there.
                for (int i = 0; i < 10; i++)
                {
                    l.TextString += "_";
                }
            }

            // A label not opened for editing is disabled straight away.
            if (startEdit == false)
            {
                l.SetEnabled(false);
            }

            return l;
        }
        #endregion protected Text AddStampLabel(Text l, bool fillWithSpaces, bool startEdit)

        #region public Text AddStampLabel(TextSettings textSettings, bool fillWithSpaces, bool startEdit)
        public Text AddStampLabel(
            TextSettings textSettings,
            bool fillWithSpaces,
            bool startEdit)
        {
            // This starting pixel location is replaced by SetStampLabelPosition, which places the
            // label in millimetres from the stamp's edges.
            Text t = new Text(
                textSettings,
                this.Location.X + RectObj.MARGIN_SIZE,
                this.Location.Y,
                this.PageScale,
                this);

            return this.AddStampLabel(t, fillWithSpaces, startEdit);
        }
        #endregion public Text AddStampLabel(TextSettings textSettings, bool fillWithSpaces, bool startEdit)

        #region public void SetStampLabelPosition(Text l)
        public void SetStampLabelPosition(Text l)
        {
            // The label aligns its left edge, centre or right edge with the same edge of the
            // stamp; a value matched by no case leaves that axis unchanged.
            switch (l.TextPositionHorz)
            {
                case TextPositionHorzEnum.phLeft:
                    l.LeftMM = this.LeftMM;
                    break;

                case TextPositionHorzEnum.phCenter:
                    l.CenterHorzMM = this.CenterHorzMM;
                    break;

                case TextPositionHorzEnum.phRight:
                    l.RightMM = this.RightMM;
                    break;
            }

            // A top label ends DistanceLabelTopMM above the stamp and a bottom label starts
            // DistanceLabelBottomMM below it: with TopMM 50, BottomMM 80 and both distances 1, the
            // top label's BottomMM becomes 49 and the bottom label's TopMM becomes 81.
            switch (l.TextPositionVert)
            {
                case TextPositionVertEnum.pvTop:
                    l.BottomMM = this.TopMM - this.DistanceLabelTopMM;
                    break;

                case TextPositionVertEnum.pvCenter:
                    l.CenterVertMM = this.CenterVertMM;
                    break;

                case TextPositionVertEnum.pvBottom:
                    l.TopMM = this.BottomMM + this.DistanceLabelBottomMM;
                    break;
            }
        }
        #endregion public void SetStampLabelPosition(Text l)

        #region public Text GetStampLabel(TextPositionVertEnum textPositionVert)
        public Text GetStampLabel(
            TextPositionVertEnum textPositionVert)
        {
            // Disposed labels are skipped even while they are still in the list; the result is
            // null when none matches.
            return (from t in this.childRectObjList.OfType<Text>()
                    where (t.TextPositionVert == textPositionVert) && (t.IsDisposed == false)
                    select t).FirstOrDefault();
        }
        #endregion public Text GetStampLabel(TextPositionVertEnum textPositionVert)

        #region public bool HasStampLabel(TextPositionVertEnum textPositionVert)
        public bool HasStampLabel(
            TextPositionVertEnum textPositionVert)
        {
            return this.GetStampLabel(textPositionVert) != null;
        }
        #endregion public bool HasStampLabel(TextPositionVertEnum textPositionVert)

        #region public override void ReadXml(XmlReader reader)
        public override void ReadXml(XmlReader reader)
        {
            // Read from the current element's attributes before base.ReadXml. A missing attribute
            // gives null, and float.Parse then throws; the fixed en-US culture matches WriteXml,
            // so "1.5" reads back the same under any culture.
            this.DistanceLabelTopMM = float.Parse(reader["DistanceLabelTopMM"], RectObj.enUS);
            this.DistanceLabelBottomMM = float.Parse(reader["DistanceLabelBottomMM"], RectObj.enUS);

            base.ReadXml(reader);
        }
        #endregion public override void ReadXml(XmlReader reader)

        #region public override void WriteXml(XmlWriter writer)
        public override void WriteXml(XmlWriter writer)
        {
            // Written before base.WriteXml because attributes must precede any child content
            // written on the current element.
            writer.WriteAttributeString("DistanceLabelTopMM", this.DistanceLabelTopMM.ToString(RectObj.enUS));
            writer.WriteAttributeString("DistanceLabelBottomMM", this.DistanceLabelBottomMM.ToString(RectObj.enUS));

            base.WriteXml(writer);
        }
        #endregion public override void WriteXml(XmlWriter writer)

        #region public void RemoveEmptyStampLabels()
        public void RemoveEmptyStampLabels()
        {
            // Runs backwards so removing an item does not shift the items still to be visited.
            for (int i = this.childRectObjList.Count - 1; i >= 0; i--)
            {
                if ((this.childRectObjList[i] is Text) && (!(this.childRectObjList[i].IsDisposed)))
                {
                    Text labelRectObj = this.childRectObjList[i] as Text;

                    // Underscores count as spaces, so "__________" or "_ _ " is empty and removed,
                    // while "_A_" stays.
                    if (labelRectObj.TextString.Replace('_', ' ').Trim() == string.Empty)
                    {
                        this.RemoveRectObj(labelRectObj);
                        // Taken out of the child list first, then disposed.
                        labelRectObj.Dispose();
                    }
                }
            }
        }
        #endregion public void RemoveEmptyStampLabels()

        protected override void Dispose(bool disposing)
        {
            // Releases the container only if one was created; base.Dispose handles the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
