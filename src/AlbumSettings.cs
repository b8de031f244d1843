/*
 * Holds an album's page layout and editor options and stores them as attributes of one XML element
 * named after the runtime type. The parameterless constructor seeds page size, margins, paper kind
 * and orientation from the default printer, and falls back to locale-based values when that fails.
 * The copy constructor duplicates another instance. The PageSettings property turns the stored
 * values back into a System.Drawing.Printing object for printing. ReadXml and WriteXml use the
 * same attribute names and en-US number formatting, so a written element reads back to the same
 * values.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Linq;
using System.Globalization;
using System.Threading;

namespace SAS
{
    public class AlbumSettings : IXmlSerializable
    {
        /// <summary>
        /// Fixed culture for numbers in XML, so a value written as 215.9 reads back the same
        /// whatever the user's regional settings; a comma-decimal culture would otherwise write
        /// 215,9.
        /// </summary>
        protected static CultureInfo enUS = new CultureInfo("en-US");

        /// <summary>
        /// Display text for each of the three renumber options. It is read from the resources once,
        /// when the class is first used, so a later change of UI culture does not update these
        /// strings.
        /// </summary>
        public static Dictionary<PageRenumberOptionEnum, string> PageRenumberOptionToStringDictionary = new Dictionary<PageRenumberOptionEnum, string>
        {
            {PageRenumberOptionEnum.WhenConfirmed, Properties.Resources.PageRenumberOptionEnum_WhenConfirmed},
            {PageRenumberOptionEnum.Always, Properties.Resources.PageRenumberOptionEnum_Always},
            {PageRenumberOptionEnum.Never, Properties.Resources.PageRenumberOptionEnum_Never}
        };

        /// <summary>
        /// Page size and margins are held in millimetres: the constructor's fallback uses 210 by
        /// 297 for A4, and PageSettings converts them for System.Drawing.Printing.
        /// </summary>
        public float PageWidth { get; set; }
        public float PageHeight { get; set; }
        public float MarginTop { get; set; }
        public float MarginBottom { get; set; }
        public float MarginLeft { get; set; }
        public float MarginRight { get; set; }
        /// <summary>
        /// Paper kind code as used by PaperSize.RawKind. PageSettings uses it to decide whether to
        /// look the paper up on the printer or to build a custom size.
        /// </summary>
        public int RawKind { get; set; }
        public bool Landscape { get; set; }
        public bool MirrorMargins { get; set; }
        public PageTypeEnum PageType { get; set; }
        public bool ShowGrid { get; set; }
        public bool SnapToGrid { get; set; }
        public bool ShowSnapLines { get; set; }
        public PageNumberLocationEnum PageNumberLocation { get; set; }
        public PageRenumberOptionEnum PageRenumberOption { get; set; }

        public AlbumSettings()
        {
            // Any exception while querying the default printer, such as can happen when no printer
            // is available, is logged, and the catch block supplies the values instead.
            try
            {
                PrinterSettings printerSettings = new PrinterSettings();
                // PaperSize and Margins report hundredths of an inch, and each value is converted
                // before it is stored.
                PageWidth = Util.HundredsOfInchToMM(printerSettings.DefaultPageSettings.PaperSize.Width);
                PageHeight = Util.HundredsOfInchToMM(printerSettings.DefaultPageSettings.PaperSize.Height);
                MarginTop = Util.HundredsOfInchToMM(printerSettings.DefaultPageSettings.Margins.Top);
                MarginBottom = Util.HundredsOfInchToMM(printerSettings.DefaultPageSettings.Margins.Bottom);
                MarginLeft = Util.HundredsOfInchToMM(printerSettings.DefaultPageSettings.Margins.Left);
                MarginRight = Util.HundredsOfInchToMM(printerSettings.DefaultPageSettings.Margins.Right);
                RawKind = printerSettings.DefaultPageSettings.PaperSize.RawKind;
                Landscape = printerSettings.DefaultPageSettings.Landscape;
            } 
            catch(Exception e)
            {
                Util.WriteToLog(e);
                // A Dutch UI language gets A4 with 25 mm margins. Every other language gets US
                // Letter, 215.9 by 279.4 mm with 25.4 mm (one inch) margins. The language test is
                // repeated on each of the seven lines, so all seven values come from the same
                // branch.
                PageWidth = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "nl" ? 210 : 215.9f;
                PageHeight = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "nl" ? 297 : 279.4f;
                MarginTop = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "nl" ? 25 : 25.4f;
                MarginBottom = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "nl" ? 25 : 25.4f;
                MarginLeft = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "nl" ? 25 : 25.4f;
                MarginRight = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "nl" ? 25 : 25.4f;
                RawKind = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "nl" ? (int)PaperKind.A4 : (int)PaperKind.Letter;
                Landscape = false;
            }

            // These options do not depend on the printer, so they are set after either branch.
            MirrorMargins = false;
            PageType = PageTypeEnum.ptRight;
            ShowGrid = true;
            SnapToGrid = true;
            ShowSnapLines = true;
            PageNumberLocation = PageNumberLocationEnum.None;
            PageRenumberOption = PageRenumberOptionEnum.WhenConfirmed;
        }

        /// <summary>
        /// Copies every property field by field. A property added to the class must also be added
        /// here and in ReadXml and WriteXml, or it is lost on copy or save.
        /// </summary>
        public AlbumSettings(AlbumSettings albumSettings)
        {
            PageWidth = albumSettings.PageWidth;
            PageHeight = albumSettings.PageHeight;
            MarginTop = albumSettings.MarginTop;
            MarginBottom = albumSettings.MarginBottom;
            MarginLeft = albumSettings.MarginLeft;
            MarginRight = albumSettings.MarginRight;
            RawKind = albumSettings.RawKind;
            Landscape = albumSettings.Landscape;
            MirrorMargins = albumSettings.MirrorMargins;
            PageType = albumSettings.PageType;
            ShowGrid = albumSettings.ShowGrid;
            SnapToGrid = albumSettings.SnapToGrid;
            ShowSnapLines = albumSettings.ShowSnapLines;
            PageNumberLocation = albumSettings.PageNumberLocation;
            PageRenumberOption = albumSettings.PageRenumberOption;
        }

        /// <summary>
        /// Builds a new PageSettings on each read. Special or out-of-range paper kinds become a
        /// custom size built from PageWidth and PageHeight. Other kinds are matched by RawKind
        /// against the paper sizes of a new PrinterSettings.
        /// </summary>
        public PageSettings PageSettings
        {
            get
            {
                PageSettings pageSettings = new PageSettings();
                pageSettings.PaperSize.RawKind = RawKind;
                // Kinds 48 and 49, anything above 118, and zero or below take the custom branch,
                // which also sets the stored RawKind to 0, so reading this property can change the
                // object. Example: RawKind 120 leaves with RawKind 0 and a custom paper size made
                // from the millimetre width and height.
                if (RawKind == 48 || RawKind == 49 || RawKind > 118 || RawKind <= 0)
                {
                    RawKind = 0;
                    pageSettings.PaperSize = new PaperSize("Custom Size", Util.MMToHundredsOfInch(PageWidth), Util.MMToHundredsOfInch(PageHeight));
                }
                else
                {
                    // The size comes from the paper the default printer reports for this kind, not
                    // from PageWidth and PageHeight.
                    pageSettings.PaperSize = new PrinterSettings().PaperSizes.Cast<PaperSize>().FirstOrDefault(p => p.RawKind == RawKind);
                }

                // Keeps the printer settings attached to this PageSettings on the same paper as
                // the page itself.
                pageSettings.PrinterSettings.DefaultPageSettings.PaperSize = pageSettings.PaperSize;
                // Margins takes left, right, top and bottom in that order, which differs from the
                // top, bottom, left, right order used elsewhere in this class.
                pageSettings.Margins = new Margins(Util.MMToHundredsOfInch(MarginLeft), 
                    Util.MMToHundredsOfInch(MarginRight), 
                    Util.MMToHundredsOfInch(MarginTop), 
                    Util.MMToHundredsOfInch(MarginBottom));
                pageSettings.Landscape = Landscape;
                return pageSettings;
            }
        }

        /// <summary>
        /// No schema is provided; returning null is the usual IXmlSerializable implementation.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Reads only when positioned on an element whose name equals the runtime type's full
            // name, SAS.AlbumSettings for this class. Otherwise nothing is read and the properties
            // keep their values.
            if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == this.GetType().ToString())
            { 
                // The size, margin and kind attributes are required. A missing one gives null to
                // Parse, which throws, and so does text that is not an en-US number.
                PageWidth = float.Parse(reader["PageWidth"], enUS);
                PageHeight = float.Parse(reader["PageHeight"], enUS);
                MarginTop = float.Parse(reader["MarginTop"], enUS);
                MarginBottom = float.Parse(reader["MarginBottom"], enUS);
                MarginLeft = float.Parse(reader["MarginLeft"], enUS);
                MarginRight = float.Parse(reader["MarginRight"], enUS);
                RawKind = int.Parse(reader["RawKind"], enUS);
                // Only the exact lowercase text true counts; a missing attribute or any other text
                // yields false.
                Landscape = reader["Landscape"] == "true";
                MirrorMargins = reader["MirrorMargins"] == "true";

                // The enum attributes may be missing or unknown. The exception is swallowed and
                // the property keeps its current value, which is the constructor default when the
                // object is new.
                try
                {
                    PageType = (PageTypeEnum)Enum.Parse(typeof(PageTypeEnum), reader["PageType"]);
                }
                catch { }
                try
                {
                    PageNumberLocation = (PageNumberLocationEnum)Enum.Parse(typeof(PageNumberLocationEnum), reader["PageNumberLocation"]);
                }
                catch { }
                try
                {
                    PageRenumberOption = (PageRenumberOptionEnum)Enum.Parse(typeof(PageRenumberOptionEnum), reader["PageRenumberOption"]);
                }
                catch { }

                // Grid options fall back to true when their attribute cannot be used, matching the
                // constructor defaults.
                ShowGrid = Util.TryParseBool(reader, "ShowGrid", true);
                SnapToGrid = Util.TryParseBool(reader, "SnapToGrid", true);
                ShowSnapLines = Util.TryParseBool(reader, "ShowSnapLines", true);

                // Steps past the element, which carries only attributes, so the caller's reader
                // continues with what follows it.
                reader.Read();
            }
            
        }

        public void WriteXml(XmlWriter writer)
        {
            // Writes its own element named after the runtime type, which is the name ReadXml
            // checks for. Booleans go out as lowercase true or false and enums go out by name, so
            // renaming an enum member makes files that hold the old name fall back to the current
            // value for that attribute.
            writer.WriteStartElement(this.GetType().ToString());
            writer.WriteAttributeString("PageWidth", this.PageWidth.ToString(enUS));
            writer.WriteAttributeString("PageHeight", this.PageHeight.ToString(enUS));
            writer.WriteAttributeString("MarginTop", this.MarginTop.ToString(enUS));
            writer.WriteAttributeString("MarginBottom", this.MarginBottom.ToString(enUS));
            writer.WriteAttributeString("MarginLeft", this.MarginLeft.ToString(enUS));
            writer.WriteAttributeString("MarginRight", this.MarginRight.ToString(enUS));
            writer.WriteAttributeString("RawKind", this.RawKind.ToString(enUS));
            writer.WriteAttributeString("Landscape", this.Landscape ? "true" : "false");
            writer.WriteAttributeString("MirrorMargins", this.MirrorMargins ? "true" : "false");

            writer.WriteAttributeString("PageType", Enum.GetName(typeof(PageTypeEnum), this.PageType));
            writer.WriteAttributeString("ShowGrid", ShowGrid ? "true" : "false");
            writer.WriteAttributeString("SnapToGrid", SnapToGrid ? "true" : "false");
            writer.WriteAttributeString("ShowSnapLines", ShowSnapLines ? "true" : "false");
            writer.WriteAttributeString("PageNumberLocation", Enum.GetName(typeof(PageNumberLocationEnum), PageNumberLocation));
            writer.WriteAttributeString("PageRenumberOption", Enum.GetName(typeof(PageRenumberOptionEnum), PageRenumberOption));

            writer.WriteEndElement();
        }

        
    }
}
