/*
 * These classes hold the drawing settings of an object: pen, fill, inner margins, image style,
 * printing and border overlap. Stamp shape subclasses add fields of their own. Every class gets
 * its values in three ways: static defaults in the parameterless constructor, a copy constructor
 * that goes through the virtual SetSettings, and XML. SetSettings chains through base.SetSettings,
 * and each level copies only the fields it owns when the source has its type. A shape's WriteXml
 * opens an element named after the full type name, adds its own attributes, lets StampSettings and
 * RectObjSettings add theirs, and then closes the element. ReadXml checks that name, reads every
 * attribute from the same element, and then moves past it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SAS {
	public class StampPolygonSettings : StampSettings {
		/// <summary>
		/// Only the parameterless constructor copies these defaults. The copy constructor does not
		/// run it.
		/// </summary>
		protected static int				NR_OF_ANGLES = 7;
		protected static float				ANGLE = 0;
		protected static PolygonOrientationEnum	POLYGON_ORIENTATION = PolygonOrientationEnum.poPointDown;

		public int						NrOfAngles { get; set; }
		public float					Angle { get; set; }
		public PolygonOrientationEnum	PolygonOrientation { get; set; }

		public StampPolygonSettings() {
			NrOfAngles			= NR_OF_ANGLES;
			Angle				= ANGLE;
			PolygonOrientation	= POLYGON_ORIENTATION;
		}

		/// <summary>
		/// The base chain ends in RectObjSettings(settings), which calls SetSettings virtually, so
		/// the override below runs. When the source is not a polygon, NrOfAngles and Angle stay 0
		/// and PolygonOrientation keeps its enum's zero value.
		/// </summary>
		public StampPolygonSettings(RectObjSettings settings) : base(settings) {
		}

		public override void SetSettings(RectObjSettings settings) {
			base.SetSettings(settings);
			// The type check lets a plain RectObjSettings or another StampSettings be copied in.
			// In that case only the shared fields are taken.
			if (settings is StampPolygonSettings) {
				NrOfAngles			= (settings as StampPolygonSettings).NrOfAngles;
				Angle				= (settings as StampPolygonSettings).Angle;
				PolygonOrientation	= (settings as StampPolygonSettings).PolygonOrientation;
			}
		}

		public override void ReadXml(XmlReader reader) {
			// The element name must equal the full type name, such as "SAS.StampPolygonSettings",
			// as written by WriteXml. If it does not match, nothing is read, the reader does not
			// move, and every field keeps its value.
			if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == GetType().ToString()) {
				// Attributes are looked up by name, so their order does not matter. Enum.Parse is
				// case-sensitive and throws when the attribute is missing or unknown.
				PolygonOrientation	= (PolygonOrientationEnum)Enum.Parse(typeof(PolygonOrientationEnum), reader["PolygonOrientation"]);
				NrOfAngles			= int.Parse(reader["NrOfAngles"], RectObjSettings.enUS);
				Angle				= float.Parse(reader["Angle"], RectObjSettings.enUS);
				// The reader is still on the start element, so the base reads the remaining
				// attributes from the same element.
				base.ReadXml(reader);
				// Read moves past this element, so the caller continues at the next node.
				reader.Read();
			}
		}
      
		public override void WriteXml(XmlWriter writer) {
			// GetType gives the runtime type, so ReadXml must compare against that same name.
			writer.WriteStartElement(GetType().ToString());
			writer.WriteAttributeString("PolygonOrientation", Enum.GetName(typeof(PolygonOrientationEnum), PolygonOrientation));
			writer.WriteAttributeString("NrOfAngles", NrOfAngles.ToString(RectObjSettings.enUS));
			writer.WriteAttributeString("Angle", Angle.ToString(RectObjSettings.enUS));
			// Attributes can only be written right after the start tag, so the base attributes
			// must come before WriteEndElement and before any child content.
			base.WriteXml(writer);
			writer.WriteEndElement();
		}
	}


	/// <summary>
	/// This class adds no fields. Its only XML of its own is the element named after the type,
	/// which ReadXml checks.
	/// </summary>
	public class StampDiamondSettings : StampSettings {
		public StampDiamondSettings() {
		}

		public StampDiamondSettings(RectObjSettings settings) : base(settings) {
		}

		public override void ReadXml(XmlReader reader) {
			if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == GetType().ToString()) {
				base.ReadXml(reader);
				reader.Read();
			}
		}

		public override void WriteXml(XmlWriter writer) {
			writer.WriteStartElement(GetType().ToString());
			base.WriteXml(writer);
			writer.WriteEndElement();
		}
  	}


	/// <summary>
	/// This class has no fields beyond StampSettings and follows the same wrapping pattern as
	/// StampDiamondSettings.
	/// </summary>
	public class StampOvalSettings : StampSettings {
		public StampOvalSettings() {
		}

		public StampOvalSettings(RectObjSettings settings) : base(settings) {
		}

		public override void ReadXml(XmlReader reader) {
			if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == GetType().ToString()) {
				base.ReadXml(reader);
				reader.Read();
			}
		}

		public override void WriteXml(XmlWriter writer) {
			writer.WriteStartElement(GetType().ToString());
			base.WriteXml(writer);
			writer.WriteEndElement();
		}
	}


	public class StampTriangleSettings : StampSettings {
		/// <summary>
		/// The field has no initializer, so it holds the enum's zero value.
		/// </summary>
		protected static TriangleOrientationEnum TRIANGLE_ORIENTATION;

		public TriangleOrientationEnum	TriangleOrientation { get; set; }

		public StampTriangleSettings() {
			TriangleOrientation	= TRIANGLE_ORIENTATION;
		}

		public StampTriangleSettings(RectObjSettings settings) : base(settings) {
		}

		public override void SetSettings(RectObjSettings settings) {
			base.SetSettings(settings);
			if (settings is StampTriangleSettings ) {
				TriangleOrientation	= (settings as StampTriangleSettings).TriangleOrientation;
			}
		}

		public override void ReadXml(XmlReader reader) {
			if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == GetType().ToString()) {
				TriangleOrientation	= (TriangleOrientationEnum)Enum.Parse(typeof(TriangleOrientationEnum), reader["TriangleOrientation"]);
				base.ReadXml(reader);
				reader.Read();
			}
		}

		public override void WriteXml(XmlWriter writer) {
			writer.WriteStartElement(GetType().ToString());
			writer.WriteAttributeString("TriangleOrientation", Enum.GetName(typeof(TriangleOrientationEnum), TriangleOrientation));
			base.WriteXml(writer);
			writer.WriteEndElement();
		}
	}


	public class RectObjSettings {
		/// <summary>
		/// All numbers are formatted and parsed with this culture, so 0.5 is stored as "0.5" even
		/// where the user's culture writes "0,5". Reading must use the same culture.
		/// </summary>
		protected static CultureInfo	enUS							= new CultureInfo("en-US");
		protected static Color			PEN_COLOR						= Color.Black;
		protected static Color			BACK_COLOR_RECT_OBJ				= Color.Transparent;
		protected static float			PEN_WIDTH						= 1.0f;
		protected static bool			IS_ASPECT_RATIO_FIXED			= false;
		protected static float			INNER_MARGIN_LEFT				= 4.0f;
		protected static float			INNER_MARGIN_RIGHT				= 4.0f;
		protected static float			INNER_MARGIN_TOP				= 4.0f;
		protected static float			INNER_MARGIN_BOTTOM				= 4.0f;
		protected static ImageStyleEnum	IMAGE_STYLE						= ImageStyleEnum.psStretch;
		protected static bool			PRINT_ON_PRINTER				= true;
		protected static DashStyle		PEN_DASH_STYLE					= DashStyle.Solid;
		protected static bool			HIDE_BORDER_ON_OVERLAP			= true;
		/// <summary>
		/// This value, together with HIDE_BORDER_ON_OVERLAP, also serves as the fallback passed to
		/// Util when ReadXml reads those two attributes.
		/// </summary>
		protected static float			BORDER_OVERLAP_MARGIN			= 2.0f;

		public Color						PenColor { get; set; }
		public Color						BackColorRectObj { get; set; }
		public float						PenWidth { get; set; }
		public bool							IsAspectRatioFixed { get; set; }
		public float						InnerMarginLeft { get; set; }
		public float						InnerMarginRight { get; set; }
		public float						InnerMarginTop { get; set; }
		public float						InnerMarginBottom { get; set; }
		public ImageStyleEnum				ImageStyle { get; set; }
		public bool							PrintOnPrinter { get; set; }
		public DashStyle					PenDashStyle { get; set; }
		public bool							HideBorderOnOverlap { get; set; }
		public float						BorderOverlapMargin { get; set; }

		public RectObjSettings() {
			PenColor					= PEN_COLOR;
			BackColorRectObj			= BACK_COLOR_RECT_OBJ;
			PenWidth					= PEN_WIDTH;
			IsAspectRatioFixed			= IS_ASPECT_RATIO_FIXED;
			InnerMarginLeft				= INNER_MARGIN_LEFT;
			InnerMarginRight			= INNER_MARGIN_RIGHT;
			InnerMarginTop				= INNER_MARGIN_TOP;
			InnerMarginBottom			= INNER_MARGIN_BOTTOM;
			ImageStyle					= IMAGE_STYLE;
			PrintOnPrinter				= PRINT_ON_PRINTER;
			PenDashStyle				= PEN_DASH_STYLE;
			HideBorderOnOverlap			= HIDE_BORDER_ON_OVERLAP;
			BorderOverlapMargin			= BORDER_OVERLAP_MARGIN;
		}

		/// <summary>
		/// SetSettings is virtual, so the most-derived override runs here even before the derived
		/// constructor bodies.
		/// </summary>
		public RectObjSettings(RectObjSettings settings) {
			SetSettings(settings);
		}

		/// <summary>
		/// Overrides call this method first and then copy their own fields. A null argument throws
		/// NullReferenceException on the first assignment.
		/// </summary>
		public virtual void SetSettings(RectObjSettings settings) {
			PenColor					= settings.PenColor;
			BackColorRectObj			= settings.BackColorRectObj;
			PenWidth					= settings.PenWidth;
			IsAspectRatioFixed			= settings.IsAspectRatioFixed;
			InnerMarginLeft				= settings.InnerMarginLeft;
			InnerMarginRight			= settings.InnerMarginRight;
			InnerMarginTop				= settings.InnerMarginTop;
			InnerMarginBottom			= settings.InnerMarginBottom;
			ImageStyle					= settings.ImageStyle;
			PrintOnPrinter				= settings.PrintOnPrinter;
			PenDashStyle				= settings.PenDashStyle;
			HideBorderOnOverlap			= settings.HideBorderOnOverlap;
			BorderOverlapMargin			= settings.BorderOverlapMargin;
		}

		/// <summary>
		/// No schema is supplied; the method returns null.
		/// </summary>
		public XmlSchema GetSchema() {
			return null;
		}

		/// <summary>
		/// The first eleven attributes are required. float.Parse and Enum.Parse throw when one is
		/// missing. The two booleans become false when they are missing or spelled in any other
		/// way. The last two go through Util with the class defaults as fallback arguments.
		/// </summary>
		public virtual void ReadXml(XmlReader reader) {
			PenColor					= ColorTranslator.FromHtml(reader["PenColor"]);
			BackColorRectObj			= ColorTranslator.FromHtml(reader["BackColorRectObj"]);
			PenWidth					= float.Parse(reader["PenWidth"], enUS);
			// Only the exact lowercase text "true" sets the flag. This matches what WriteXml
			// emits.
			IsAspectRatioFixed			= reader["IsAspectRatioFixed"] == "true";
			InnerMarginLeft				= float.Parse(reader["InnerMarginLeft"], enUS);
			InnerMarginRight			= float.Parse(reader["InnerMarginRight"], enUS);
			InnerMarginTop				= float.Parse(reader["InnerMarginTop"], enUS);
			InnerMarginBottom			= float.Parse(reader["InnerMarginBottom"], enUS);
			ImageStyle					= (ImageStyleEnum)Enum. Parse(typeof(ImageStyleEnum), reader["ImageStyle"]);
			PrintOnPrinter				= reader["PrintOnPrinter"] == "true";
			PenDashStyle				= (DashStyle)Enum.Parse(typeof(DashStyle), reader["PenDashStyle"]);
			HideBorderOnOverlap			= Util.TryParseBool(reader, "HideBorderOnOverlap", HIDE_BORDER_ON_OVERLAP);
			BorderOverlapMargin			= Util.TryParseFloat(reader, "BorderOverlapMargin", BORDER_OVERLAP_MARGIN, enUS);
		}

		public virtual void WriteXml(XmlWriter writer)
		{
			// ToHtml writes a named color such as Transparent by its name. An unnamed color is
			// written as #RRGGBB, which carries no alpha channel.
			writer.WriteAttributeString("PenColor", ColorTranslator.ToHtml(PenColor));
			writer.WriteAttributeString("BackColorRectObj", ColorTranslator.ToHtml(BackColorRectObj));
			writer.WriteAttributeString("PenWidth", PenWidth.ToString(enUS));
			writer.WriteAttributeString("IsAspectRatioFixed", IsAspectRatioFixed ? "true" : "false");
			writer.WriteAttributeString("InnerMarginLeft", InnerMarginLeft.ToString(enUS));
			writer.WriteAttributeString("InnerMarginRight", InnerMarginRight.ToString(enUS));
			writer.WriteAttributeString("InnerMarginTop", InnerMarginTop.ToString(enUS));
			writer.WriteAttributeString("InnerMarginBottom", InnerMarginBottom.ToString(enUS));
			writer.WriteAttributeString("ImageStyle", Enum.GetName(typeof(ImageStyleEnum), ImageStyle));
			writer.WriteAttributeString("PrintOnPrinter", PrintOnPrinter ? "true" : "false");
			writer.WriteAttributeString("PenDashStyle", Enum.GetName(typeof(DashStyle), PenDashStyle));
			// These last two attributes are the ones ReadXml reads through Util with fallbacks
			// rather than parsing directly.
			writer.WriteAttributeString("HideBorderOnOverlap", HideBorderOnOverlap ? "true" : "false");
			writer.WriteAttributeString("BorderOverlapMargin", BorderOverlapMargin.ToString(enUS));
		}
	}
}
