using System.Xml;

namespace SAS
{
    /// <summary>
    /// Rectangular stamp frame. The outline, fill, clip and hit region are the base rectangle.
    /// </summary>
    public class StampRect : Stamp
    {
        #region StampRect()
        public StampRect()
            : base()
        {
        }
        #endregion StampRect()

        #region StampRect(StampRectSettings stampRectSettings, int x, int y, float scale)
        public StampRect(
            StampRectSettings stampRectSettings,
            int x,
            int y,
            float scale)
            : base(stampRectSettings, x, y, scale)
        {
        }
        #endregion StampRect(StampRectSettings stampRectSettings, int x, int y, float scale)

        #region StampRect(Picture picture, float scale)
        /// <summary>
        /// A frame around an existing picture, which keeps its place inside the inner margins.
        /// </summary>
        public StampRect(Picture picture, float scale)
            : base(picture, scale)
        {
        }
        #endregion StampRect(Picture picture, float scale)

        #region public override RectObj CreateCopy(bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)
        public override RectObj CreateCopy(bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)
        {
            StampRect sr = new StampRect(new StampRectSettings(), this.Location.X, this.Location.Y, this.PageScale);

            CopyProperties(sr, newId, rectObjCopy, canBeSelected);
            CopyChildren(sr, newId, rectObjCopy, canBeSelected);
            return sr;
        }
        #endregion public override RectObj CreateCopy(bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)

        #region public override void ReadXml(XmlReader reader)
        public override void ReadXml(XmlReader reader)
        {
            // Reads only when the current element is named after the runtime type's full name, as
            // WriteXml writes it.
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == this.GetType().ToString())
            {
                base.ReadXml(reader);
            }
        }
        #endregion public override void ReadXml(XmlReader reader)

        #region public override void WriteXml(XmlWriter writer)
        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(this.GetType().ToString());

            base.WriteXml(writer);

            writer.WriteEndElement();
        }
        #endregion public override void WriteXml(XmlWriter writer)
    }
}
