using System;
using System.Xml;

namespace SAS
{
    /// <summary>
    /// A text bound to one album property (title, subject, author or description). The page
    /// replaces its text whenever that property changes.
    /// </summary>
    public class Field : Text
    {
        public FieldTypeEnum FieldType { get; set; }

        #region Constructors

        public Field()
            : base()
        {
            toolTip.ToolTipTitle = Properties.Resources.Field_ToolTip;
        }

        public Field(TextSettings textSettings, FieldTypeEnum fieldType, int x, int y, float scale)
            : base(textSettings, x, y, scale, null)
        {
            FieldType = fieldType;
            toolTip.ToolTipTitle = Properties.Resources.Field_ToolTip;
        }

        /// <summary>
        /// A field that takes over the text, format, place and size of an existing text.
        /// </summary>
        public Field(FieldTypeEnum fieldType, Text text)
            : this(new TextSettings(), fieldType, text.Location.X + MARGIN_SIZE, text.Location.Y + MARGIN_SIZE, text.PageScale)
        {
            text.AssignProperties(this, RectObjCopyEnum.cpNormal, true);
        }

        #endregion Constructors

        #region CreateCopy

        public override RectObj CreateCopy(bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)
        {
            Field field = new Field(new TextSettings(), FieldType, Location.X, Location.Y, PageScale);
            CopyProperties(field, newId, rectObjCopy, canBeSelected);
            CopyChildren(field, newId, rectObjCopy, canBeSelected);

            // Force Text_SizeChanged, as Text.CreateCopy does.
            field.PageScale += 0.1f;
            field.PageScale -= 0.1f;

            return field;
        }

        #endregion CreateCopy

        #region IO

        /// <summary>
        /// The field type is kept on an outer element of the same name around the element the
        /// text writes. Like a text, this leaves the reader on the end tag of the outer element.
        /// </summary>
        public override void ReadXml(XmlReader reader)
        {
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == GetType().ToString())
            {
                FieldType = (FieldTypeEnum)Enum.Parse(typeof(FieldTypeEnum), reader["FieldType"]);
                reader.Read();
                base.ReadXml(reader);
                if (reader.MoveToContent() == XmlNodeType.EndElement)
                {
                    reader.Read();
                }
                reader.MoveToContent();
            }
        }

        public override void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement(GetType().ToString());
            writer.WriteAttributeString("FieldType", Enum.GetName(typeof(FieldTypeEnum), FieldType));
            base.WriteXml(writer);
            writer.WriteEndElement();
        }

        #endregion IO
    }
}
