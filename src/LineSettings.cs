/*
 * Settings for line objects; only the default pen width of 3 differs from the base. WriteXml wraps
 * the base attributes in an element named after the runtime type, and ReadXml requires that name
 * before delegating.
 */
using System.Xml;

namespace SAS
{
    public class LineSettings : RectObjSettings
    {
        protected static float LINE_PEN_WIDTH = 3;

        public LineSettings()
        {
            PenWidth = LINE_PEN_WIDTH;
        }

        public LineSettings(RectObjSettings settings) : base(settings)
        {
        }

        public override void ReadXml(XmlReader reader)
        {
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == this.GetType().ToString())
            {
                base.ReadXml(reader);
                reader.Read();
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(this.GetType().ToString());
            base.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}
