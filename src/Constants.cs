using System;
using System.Collections.Generic;

namespace SAS {
	class Constants {
		public static int VERSION_MAJOR							= 4;
		public static int VERSION_MINOR							= 26;

		/// <summary>
		/// Written to and compared against saved documents, so changing this text affects whether
		/// existing files are recognised.
		/// </summary>
		public static string DOCUMENT_TYPE						= "Stamp Album Studio 3.0 Document";
		 
		public static int FORM_TO_PAGE_MARGIN					= 21;
		public static int PAGE_TO_PAGE_MARGIN					= 12;
		public static int PAGE_TO_PAGE_INDICATOR_MARGIN			=  3;
		public static int HANDLE_SIZE							=  6;

		public static string APPLICATION_NAME					= "Stamp Album Studio";
		public static string PUBLISHER_NAME						= "Cyravan";
		/// <summary>
		/// All four folders sit under the user's Documents folder and are resolved once, when the
		/// class is first used.
		/// </summary>
		public static string ALBUM_PATH							= System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),
																					"Stamp Album Studio\\Albums");
		public static string TEMPLATE_PATH						= System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),
																					"Stamp Album Studio\\Templates");
		public static string IMAGE_PATH							= System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),
																					"Stamp Album Studio\\Images");
		public static string SAS_PATH							= System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),
																					"Stamp Album Studio");

		public static string ALBUM_BACKUP_FILE_EXTENSION		= ".abk";
		public static string TEMPLATE_BACKUP_FILE_EXTENSION		= ".tbk";
		public static string ALBUM_XML_FILE_EXTENSION			= ".albx";
		public static string TEMPLATE_XML_FILE_EXTENSION		= ".tplx";
		public static string ALBUM_FILE_EXTENSION				= ".alb";
		public static string TEMPLATE_FILE_EXTENSION			= ".tpl";
		/// <summary>
		/// A placeholder token for the template folder, meant to be replaced with a real path
		/// rather than used as one.
		/// </summary>
		public static string TEMPLATE_DIR						= "<TEMPLATEDIR>";

		/// <summary>
		/// {0} and {1} are filled with string.Format. The help topic ids declared below are the
		/// kind of value that goes into the a= query parameter.
		/// </summary>
		public static string HELP_PATH							= "http://www.album-publisher.example/online-help/{0}/StampAlbumStudio.htm?a={1}";
		public static string HELP_INTRODUCTION_PATH				= "http://www.album-publisher.example/online-introduction/{0}/StampAlbumStudioIntroduction.htm";

		public static string CHECK_VERSION_PATH					= ServiceAddress("http://www.album-publisher.example/CheckVersion.php?{0}");
		public static string SEND_START_MESSAGE_PATH			= ServiceAddress("http://www.album-publisher.example/SendStartMessage.php?{0}");
		public static string SEND_EXIT_MESSAGE_PATH				= ServiceAddress("http://www.album-publisher.example/SendExitMessage.php?{0}");
		public static string SEND_ERROR_PATH					= ServiceAddress("http://www.album-publisher.example/SendError.php");

		public static string COLNECT_CAPI_KEY					= "YOUR_COLNECT_API_KEY";
		public static string COLNECT_COUNTRIES					= "countries";
		public static string COLNECT_THEMES						= "themes";
		public static string COLNECT_COLORS						= "colors";
		public static string COLNECT_CATALOGS					= "catalogs";
		public static string COLNECT_LIST						= "list";
		public static string COLNECT_YEARS						= "years";
		public static string COLNECT_ITEMS						= "item";
		public static string COLNECT_FIELDS						= "fields";
		/// <summary>
		/// The application name is sent as the user agent on catalogue requests, so renaming the
		/// application also changes what the service sees.
		/// </summary>
		public static string COLNECT_USER_AGENT					= APPLICATION_NAME;
		/// <summary>
		/// The {0}, {1} and {2} segments are filled in order before the request is sent. The
		/// COLNECT_* names above supply the action part of the path.
		/// </summary>
		public static string COLNECT_URL						= "https://api.colnect.net/{0}/api/{1}/{2}/cat/stamps";
		public static string COLNECT_IMAGE_URL					= "https://i.colnect.net/images/{0}/{1}/{2}/{3}.jpg";

		public static string HELP_ARRANGE_WIZARD				= "sd144";
		public static string HELP_LAYOUT_WIZARD					= "sd122";
		public static string HELP_SCAN_AND_ANALYZE				= "sd154";
		public static string HELP_IMAGE_EDIT					= "sd159";

		/// <summary>
		/// Text values tested against page setup names to detect a user-defined paper size.
		/// </summary>
		public static string[] PAGE_SETUP_CUSTOM_TEST			= { "user", "custom" };

		/// <summary>
		/// The "ServiceUrl" appSetting of the exe's config, when set, takes the place of the scheme
		/// and host of a web service address (e.g. a stand-in server on 127.0.0.1).
		/// </summary>
		static string ServiceAddress(string address) {
			string url = System.Configuration.ConfigurationManager.AppSettings["ServiceUrl"];
			return String.IsNullOrEmpty(url) ? address : System.Text.RegularExpressions.Regex.Replace(address, "^[a-z]+://[^/]+", url);
		}
	}

	/// <summary>
	/// Holds the state of one resize drag: the objects being resized, the handle that was grabbed
	/// and the mouse offset. GridCorrection starts at 0,0, which means no snap offset has been
	/// applied yet.
	/// </summary>
	public class ResizeList {
		public System.Drawing.Point						RelativeMousePosition { get; set; }
		public List<RectObj>							RectObjList { get; set; }
		public MouseHandleEnum							MouseHandleType { get; set; }
		public System.Drawing.PointF					GridCorrection { get; set; }

		public ResizeList() {
			RectObjList = new List<RectObj>();
			GridCorrection = new System.Drawing.PointF(0, 0);
		}
	}
}
