/*
 * Settings for border objects. On top of the shared rectangle settings it sets a pen width of 2
 * and turns on hide-on-overlap. It also adds a corner id and a corner size, which are copied, read
 * and written together with the base values.
 */
using System.Xml;

namespace SAS
{
    public class BorderSettings : RectObjSettings
    {
        protected static float BORDER_PEN_WIDTH = 2;
        protected static bool BORDER_HIDE_BORDER_ON_OVERLAP = true;

        protected static int CORNER_ID = 0;
        protected static float CORNER_SIZE_MM = 10;
        public int CornerId { get; set; }
        public float CornerSize { get; set; }

        public BorderSettings()
        {
            PenWidth = BORDER_PEN_WIDTH;
            HideBorderOnOverlap = BORDER_HIDE_BORDER_ON_OVERLAP;
            CornerId = CORNER_ID;
            CornerSize = CORNER_SIZE_MM;
        }

        public BorderSettings(SAS.RectObjSettings settings) : base(settings)
        {
        }

        /// <summary>
        /// settings must be a BorderSettings. With any other type the cast gives null and the
        /// property reads throw.
        /// </summary>
        public override void SetSettings(RectObjSettings settings)
        {
            base.SetSettings(settings);
            CornerId = (settings as BorderSettings).CornerId;
            CornerSize = (settings as BorderSettings).CornerSize;
        }

        public override void ReadXml(XmlReader reader)
        {
            // The corner attributes are required. They are read from the element first, and then
            // base.ReadXml reads the shared attributes from the same element.
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == this.GetType().ToString())
            {
                CornerId = int.Parse(reader["CornerId"], enUS);
                CornerSize = float.Parse(reader["CornerSize"], enUS);
                base.ReadXml(reader);
                reader.Read();
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(this.GetType().ToString());
            writer.WriteAttributeString("CornerId", this.CornerId.ToString(enUS));
            writer.WriteAttributeString("CornerSize", this.CornerSize.ToString(enUS));
            base.WriteXml(writer);
            writer.WriteEndElement();
        }
    }
}
