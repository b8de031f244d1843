/*
 * Settings for picture objects. By default they have no outline pen, a fixed aspect ratio, zero
 * inner margins and a stretched image style. For XML, the base attributes are wrapped in an
 * element named after the runtime type.
 */
using System.Xml;

namespace SAS
{
    public class PictureSettings : RectObjSettings
    {
        protected static float PICTURE_PEN_WIDTH = 0f;
        protected static bool PICTURE_IS_ASPECT_RATIO_FIXED = true;
        protected static float PICTURE_INNER_MARGIN_LEFT = 0;
        protected static float PICTURE_INNER_MARGIN_RIGHT = 0;
        protected static float PICTURE_INNER_MARGIN_TOP = 0;
        protected static float PICTURE_INNER_MARGIN_BOTTOM = 0;
        protected static ImageStyleEnum PICTURE_IMAGE_STYLE = ImageStyleEnum.psStretch;

        public PictureSettings() : base()
        {
            PenWidth = PICTURE_PEN_WIDTH;
            IsAspectRatioFixed = PICTURE_IS_ASPECT_RATIO_FIXED;
            InnerMarginLeft = PICTURE_INNER_MARGIN_LEFT;
            InnerMarginRight = PICTURE_INNER_MARGIN_RIGHT;
            InnerMarginTop = PICTURE_INNER_MARGIN_TOP;
            InnerMarginBottom = PICTURE_INNER_MARGIN_BOTTOM;
            ImageStyle = PICTURE_IMAGE_STYLE;
        }

        /// <summary>
        /// Takes every value from the given settings through the base constructor, so the picture
        /// defaults above are not applied.
        /// </summary>
        public PictureSettings(RectObjSettings settings) : base(settings)
        {
        }

        public override void ReadXml(XmlReader reader)
        {
            // An element with any other name is not read, and the properties keep their current
            // values.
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
