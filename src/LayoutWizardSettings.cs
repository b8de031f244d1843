/*
 * Holds the six spacing distances in millimetres, each starting from a shared default, and saves
 * them as the attributes of one XML element. WriteXml and ReadXml must use the same element name
 * and the same attribute names for a saved value to load back. Both use the en-US culture for the
 * numbers.
 */
using System.Globalization;
using System.Xml;

namespace SAS
{
    /// <summary>
    /// Distances in millimetres that the layout wizard and the arrange code keep: between a border
    /// and the stamps inside it, between groups, and between the stamps of one group.
    /// </summary>
    public class LayoutWizardSettings
    {
        /// <summary>
        /// Fixing the culture means 2.5 is written as "2.5" and read back the same way on a machine
        /// whose own culture uses a decimal comma.
        /// </summary>
        protected static CultureInfo enUS = new CultureInfo("en-US");
        /// <summary>
        /// Each default serves both the horizontal and the vertical distance, in the constructor
        /// and as the fallback value in ReadXml.
        /// </summary>
        protected static float DISTANCE_BETWEEN_BORDER_AND_STAMP = 5f;
        protected static float DISTANCE_BETWEEN_GROUPS = 10f;
        protected static float DISTANCE_BETWEEN_STAMPS = 3f;

        public float DistanceBetweenBorderAndStampHorizontal { get; set; }
        public float DistanceBetweenBorderAndStampVertical { get; set; }
        public float DistanceBetweenGroupsHorizontal { get; set; }
        public float DistanceBetweenGroupsVertical { get; set; }
        public float DistanceBetweenStampsHorizontal { get; set; }
        public float DistanceBetweenStampsVertical { get; set; }

        public LayoutWizardSettings()
        {
            DistanceBetweenBorderAndStampHorizontal = DISTANCE_BETWEEN_BORDER_AND_STAMP;
            DistanceBetweenBorderAndStampVertical = DISTANCE_BETWEEN_BORDER_AND_STAMP;
            DistanceBetweenGroupsHorizontal = DISTANCE_BETWEEN_GROUPS;
            DistanceBetweenGroupsVertical = DISTANCE_BETWEEN_GROUPS;
            DistanceBetweenStampsHorizontal = DISTANCE_BETWEEN_STAMPS;
            DistanceBetweenStampsVertical = DISTANCE_BETWEEN_STAMPS;
        }

        /// <summary>
        /// Reads only when the current element has this type's full name; a missing distance keeps
        /// its default. The reader is stepped past the element.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // GetType().ToString() gives the namespace-qualified name, such as
            // SAS.LayoutWizardSettings, which is the name WriteXml writes. If the element does not
            // match, no value changes and the reader stays on that node.
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == this.GetType().ToString())
            {
                DistanceBetweenBorderAndStampHorizontal = Util.TryParseFloat(reader, "DistanceBetweenBorderAndStampHorizontal", DISTANCE_BETWEEN_BORDER_AND_STAMP, enUS);
                DistanceBetweenBorderAndStampVertical = Util.TryParseFloat(reader, "DistanceBetweenBorderAndStampVertical", DISTANCE_BETWEEN_BORDER_AND_STAMP, enUS);
                DistanceBetweenGroupsHorizontal = Util.TryParseFloat(reader, "DistanceBetweenGroupsHorizontal", DISTANCE_BETWEEN_GROUPS, enUS);
                DistanceBetweenGroupsVertical = Util.TryParseFloat(reader, "DistanceBetweenGroupsVertical", DISTANCE_BETWEEN_GROUPS, enUS);
                DistanceBetweenStampsHorizontal = Util.TryParseFloat(reader, "DistanceBetweenStampsHorizontal", DISTANCE_BETWEEN_STAMPS, enUS);
                DistanceBetweenStampsVertical = Util.TryParseFloat(reader, "DistanceBetweenStampsVertical", DISTANCE_BETWEEN_STAMPS, enUS);
                // The distances come only from attributes, which are read while the reader is on
                // the start element, so the reader is moved on only after they are taken.
                reader.Read();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // This name must stay equal to the one ReadXml checks, or saved settings are skipped
            // when loaded.
            writer.WriteStartElement(this.GetType().ToString());
            writer.WriteAttributeString("DistanceBetweenBorderAndStampHorizontal", DistanceBetweenBorderAndStampHorizontal.ToString(enUS));
            writer.WriteAttributeString("DistanceBetweenBorderAndStampVertical", DistanceBetweenBorderAndStampVertical.ToString(enUS));
            writer.WriteAttributeString("DistanceBetweenGroupsHorizontal", DistanceBetweenGroupsHorizontal.ToString(enUS));
            writer.WriteAttributeString("DistanceBetweenGroupsVertical", DistanceBetweenGroupsVertical.ToString(enUS));
            writer.WriteAttributeString("DistanceBetweenStampsHorizontal", DistanceBetweenStampsHorizontal.ToString(enUS));
            writer.WriteAttributeString("DistanceBetweenStampsVertical", DistanceBetweenStampsVertical.ToString(enUS));
            writer.WriteEndElement();
        }
    }
}
