/*
 * Text object settings: font, colour, style flags, position, alignment and angle, on top of the
 * shared rectangle settings. The parameterless constructor applies the default constants.
 * SetSettings copies all of these from another TextSettings after copying the base values. The XML
 * methods store them as attributes of one element named after the runtime type, ahead of the base
 * attributes.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;

namespace SAS
{
    public class TextSettings : RectObjSettings
    {
        #region variables

        protected static string FONT_FAMILY = "Arial";
        protected static float FONT_SIZE = 8.25f;
        protected static Color FONT_COLOR = Color.Black;
        protected static bool BOLD = false;
        protected static bool ITALIC = false;
        protected static bool UNDERLINE = false;
        protected static bool STRIKEOUT = false;
        private static TextPositionHorzEnum TEXT_POSITION_HORZ = TextPositionHorzEnum.phLeft;
        private static TextPositionVertEnum TEXT_POSITION_VERT = TextPositionVertEnum.pvBottom;
        private static HorizontalAlignment HORIZONTAL_ALIGNMENT = HorizontalAlignment.Left;

        #endregion

        #region properties
        
        public String FontFamily { get; set; }
        public float FontSize { get; set; }
        public Color FontColor { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }
        public bool Strikeout { get; set; }
        public TextPositionHorzEnum TextPositionHorz { get; set; }
        public TextPositionVertEnum TextPositionVert { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        /// <summary>
        /// Defaults to 0 and is optional in XML, so an element without it reads back as 0.
        /// </summary>
        public float Angle { get; set; }

        #endregion

        #region constructors
        public TextSettings()
        {
            FontSize = FONT_SIZE;
            FontFamily = FONT_FAMILY;
            FontColor = FONT_COLOR;
            Bold = BOLD;
            Italic = ITALIC;
            Underline = UNDERLINE;
            Strikeout = STRIKEOUT;
            TextPositionHorz = TEXT_POSITION_HORZ;
            TextPositionVert = TEXT_POSITION_VERT;
            HorizontalAlignment = HORIZONTAL_ALIGNMENT;
            Angle = 0f;
        }

        /// <summary>
        /// Copies through the base constructor only, so the text defaults of the parameterless
        /// constructor are not applied here.
        /// </summary>
        public TextSettings(RectObjSettings settings) : base(settings)
        {
        }

        /// <summary>
        /// settings must be a TextSettings or a subclass such as PageNumberSettings. With any other
        /// type the cast gives null and the first property read throws.
        /// </summary>
        public override void SetSettings(RectObjSettings settings)
        {
            base.SetSettings(settings);
            FontFamily = (settings as TextSettings).FontFamily;
            FontSize = (settings as TextSettings).FontSize;
            FontColor = (settings as TextSettings).FontColor;
            Bold = (settings as TextSettings).Bold;
            Italic = (settings as TextSettings).Italic;
            Underline = (settings as TextSettings).Underline;
            Strikeout = (settings as TextSettings).Strikeout;
            TextPositionHorz = (settings as TextSettings).TextPositionHorz;
            TextPositionVert = (settings as TextSettings).TextPositionVert;
            HorizontalAlignment = (settings as TextSettings).HorizontalAlignment;
            Angle = (settings as TextSettings).Angle;
        }
        #endregion

        #region io
        public override void ReadXml(XmlReader reader)
        {
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == this.GetType().ToString())
            {
                // FontFamily is taken as-is, so a missing attribute leaves it null. FontSize and
                // the three position and alignment names are required and throw if missing or
                // invalid.
                FontFamily = reader["FontFamily"];
                FontSize = float.Parse(reader["FontSize"], RectObjSettings.enUS);
                // Reverses ColorTranslator.ToHtml from WriteXml: a known colour is stored by name,
                // such as Black, and any other as #RRGGBB. Alpha is not kept, so only the RGB part
                // survives a round trip.
                FontColor = ColorTranslator.FromHtml(reader["FontColor"]);
                Bold = reader["Bold"] == "true";
                Italic = reader["Italic"] == "true";
                Underline = reader["Underline"] == "true";
                // Strikeout and Angle are the optional attributes here, falling back to false and
                // 0.
                Strikeout = Util.TryParseBool(reader, "Strikeout", STRIKEOUT);
                TextPositionHorz = (TextPositionHorzEnum)Enum.Parse(typeof(TextPositionHorzEnum), reader["TextPositionHorz"]);
                TextPositionVert = (TextPositionVertEnum)Enum.Parse(typeof(TextPositionVertEnum), reader["TextPositionVert"]);
                HorizontalAlignment = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), reader["HorizontalAlignment"]);
                Angle = Util.TryParseFloat(reader, "Angle", 0f, RectObjSettings.enUS);
                // The base attributes are read from the same element before reader.Read() steps
                // past it.
                base.ReadXml(reader);
                reader.Read();
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            // The class's own attributes are written before base.WriteXml adds the shared ones.
            // ReadXml looks attributes up by name, so their order does not matter.
            writer.WriteStartElement(this.GetType().ToString());
            writer.WriteAttributeString("FontFamily", this.FontFamily);
            writer.WriteAttributeString("FontSize", this.FontSize.ToString(RectObjSettings.enUS));
            writer.WriteAttributeString("FontColor", ColorTranslator.ToHtml(this.FontColor));
            writer.WriteAttributeString("Bold", this.Bold ? "true" : "false");
            writer.WriteAttributeString("Italic", this.Italic ? "true" : "false");
            writer.WriteAttributeString("Underline", this.Underline ? "true" : "false");
            writer.WriteAttributeString("Strikeout", this.Strikeout ? "true" : "false");
            writer.WriteAttributeString("TextPositionHorz", Enum.GetName(typeof(TextPositionHorzEnum), TextPositionHorz));
            writer.WriteAttributeString("TextPositionVert", Enum.GetName(typeof(TextPositionVertEnum), TextPositionVert));
            writer.WriteAttributeString("HorizontalAlignment", Enum.GetName(typeof(HorizontalAlignment), HorizontalAlignment));
            writer.WriteAttributeString("Angle", this.Angle.ToString(RectObjSettings.enUS));
            base.WriteXml(writer);
            writer.WriteEndElement();
        }
        #endregion
    }
}
