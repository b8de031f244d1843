using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SAS
{
    /// <summary>
    /// The objects of a page, or a part of them, as XML: one element per object, named by its full
    /// type name as each object's WriteXml writes it. Used for the page in album files and for
    /// objects on the clipboard.
    /// </summary>
    public class PageItems : IXmlSerializable
    {
        public List<RectObj> RectObjList { get; set; }

        public PageItems()
        {
            RectObjList = new List<RectObj>();
        }

        public PageItems(List<RectObj> rectObjList)
        {
            RectObjList = rectObjList;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the PageItems element and the objects in it, creating each by its element name,
        /// and leaves the reader after the element.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == typeof(PageItems).Name)
            {
                if (reader.IsEmptyElement)
                {
                    reader.Read();
                    return;
                }
                reader.Read();
                while (reader.MoveToContent() == XmlNodeType.Element)
                {
                    Type type = Type.GetType(reader.LocalName);
                    if (type == null || !type.IsSubclassOf(typeof(RectObj)))
                    {
                        reader.Skip();
                        continue;
                    }
                    RectObj rectObj = (RectObj)Activator.CreateInstance(type);
                    rectObj.ReadXml(reader);
                    RectObjList.Add(rectObj);
                    // An object whose ReadXml stopped on its own end tag is stepped past it.
                    if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == type.ToString())
                    {
                        reader.Read();
                    }
                }
                reader.Read();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            foreach (RectObj rectObj in RectObjList)
            {
                rectObj.WriteXml(writer);
            }
        }
    }
}
