/*
 * Stamp settings for polyline stamps that add nothing to the base values. WriteXml wraps the base
 * attributes in an element named after this runtime type, and ReadXml reads only an element with
 * that name.
 */
using System.Xml;

namespace SAS
{
    public class StampPolylineSettings : StampSettings
    {
        public StampPolylineSettings() : base()
        {
        }

        public StampPolylineSettings(RectObjSettings settings) : base(settings)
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
