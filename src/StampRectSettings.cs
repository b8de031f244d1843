/*
 * Stamp settings for rectangular stamps, with no values of their own. WriteXml wraps the base
 * attributes in an element named after the runtime type, and ReadXml checks that name before
 * delegating and stepping past the element.
 */
using System.Xml;

namespace SAS
{
    public class StampRectSettings : StampSettings
    {
        public StampRectSettings() : base()
        {
        }

        public StampRectSettings(RectObjSettings settings)
            : base(settings)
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
