/*
 * Loads album and template files stored in a versioned binary layout into Album, Page and drawable
 * objects, converting stored pixel values to millimetres. OpenAlbum and OpenTemplate both go
 * through _OpenAlbum, which reads the whole file once at the screen DPI, estimates the DPI the
 * file was saved at from its paper size or template file name, and reads it again from the start
 * when that estimate differs. Each block is found by scanning for a text marker followed by a
 * version number, and ReadStruct fills the matching versioned struct field by field using its own
 * padding rules. A file holds the album settings, then an optional embedded template read by the
 * same code, then pages, each with a page number, drawable objects and snap lines. The
 * page-progress callbacks live in static fields, so they stay in force for later reads until
 * OpenAlbum sets them again.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Printing;
using System.Reflection;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SAS
{
    /// <summary>
    /// Holds the record layouts of every legacy version and the static readers that map them onto
    /// current settings and objects. The only shared state is the four callback fields and the
    /// candidate DPI list. Each reader advances the one stream it is given, so readers must run in
    /// the order the blocks appear in the file.
    /// </summary>
    public class LegacyUtil
    {

        /// <summary>
        /// Count of points each line block carries. ReadLineData_1 always reads exactly this many
        /// integer points, then this many x fractions, then this many y fractions, whatever point
        /// count the block's header holds. Changing it changes how many bytes are consumed per line
        /// and shifts every later read.
        /// </summary>
        protected const int MAXPOINTS = 2;

        #region Album

        /// <summary>
        /// ReadStruct reads every enum field as a single byte and converts it with Enum.ToObject. A
        /// stored value outside the named members still loads as an unnamed value rather than
        /// failing.
        /// </summary>
        public enum AlbumEnum
        {
            atNone = 0,
            atAlbum = 1,
            atTemplate = 2
        }

        /// <summary>
        /// Oldest album header, filled by ReadStruct in field order. Ints and colours are padded to
        /// 4-byte offsets and doubles to 8-byte offsets counted from the header's first byte, while
        /// strings, bools, bytes and enums are read unpadded. Field order and types must match the
        /// file byte for byte, because moving or retyping one field shifts the offset of every
        /// field after it.
        /// </summary>
        public struct AlbumData_1
        {
            public int MajorVersion;
            public int MinorVersion;
            public int Build;
            public string Name_256;
            /// <summary>
            /// Read as one byte like every enum. It is not used by the shown readers; the
            /// album-or-template choice comes from the object type passed in.
            /// </summary>
            public LegacyUtil.AlbumEnum AlbumType;
            /// <summary>
            /// Fixed 64-byte string; the number after the underscore is its length for ReadStruct.
            /// It becomes album.PaperName, which FindBestDPIByPaperSize matches against the default
            /// printer's paper names.
            /// </summary>
            public string PaperSize_64;
            /// <summary>
            /// In pixels at the DPI the file was saved with. ReadAlbum converts it with the album
            /// DPI and Scale, and the DPI search later compares the resulting width to known paper
            /// and template widths.
            /// </summary>
            public double PaperWidth;
            public double PaperHeight;
            public LegacyUtil.PrinterOrientationEnum PaperOrientation;
            public string PaperSource_24;
            public double MarginLeft;
            public double MarginTop;
            public double MarginRight;
            public double MarginBottom;
            public bool MirrorMargins;
            public LegacyUtil.PageTypeEnum FirstPage;
            public string TemplateName_256;
            /// <summary>
            /// Legacy renumber code, mapped in every ReadAlbum version to a PageRenumberOptionEnum.
            /// </summary>
            public int RenumberCondition;
            /// <summary>
            /// The page count the file claims. ReadPages passes it only to the progress callbacks;
            /// the page loop itself runs until the stream ends.
            /// </summary>
            public int NumberOfPages;
            public LegacyUtil.UnitsEnum Units;
            public bool ShowGrid;
            public bool SnapToGrid;
            public double GridSize;
            public double SnapDistance;
            public bool HideSnapLines;
            /// <summary>
            /// Page scale of the album. It becomes album.PageScale and is passed to every PixelToMM
            /// call for album-level settings, so it affects all converted margins, sizes and
            /// distances.
            /// </summary>
            public double Scale;
            /// <summary>
            /// Integer pen width in album versions 1 to 4; from AlbumData_5 on it is a double,
            /// which takes 8 bytes on an 8-byte boundary and moves every later field.
            /// </summary>
            public int StampLineWidth;
            public LegacyUtil.PenStyleEnum StampLineStyle;
            public Color StampLineColor;
            public int BorderWidth;
            public LegacyUtil.PenStyleEnum BorderStyle;
            public Color BorderColor;
            public int LineWidth;
            public LegacyUtil.PenStyleEnum LineStyle;
            public Color LineColor;
            public LegacyUtil.CornerStyleEnum BorderCornerStyle;
            public double BorderCornerSize;
            public string TopFontName_80;
            public string InnerFontName_80;
            public string BottomFontName_80;
            public string TextFontName_80;
            public string PagenrFontName_80;
            /// <summary>
            /// Only the FontSize fields are copied into label and text settings by the readers.
            /// </summary>
            public int TopFontHeight;
            public int InnerFontHeight;
            public int BottomFontHeight;
            public int TextFontHeight;
            public int PagenrFontHeight;
            public int TopFontSize;
            public int InnerFontSize;
            public int BottomFontSize;
            public int TextFontSize;
            public int PagenrFontSize;
            public Color TopFontColor;
            public Color InnerFontColor;
            public Color BottomFontColor;
            public Color TextFontColor;
            public Color PagenrFontColor;
            /// <summary>
            /// Style bits tested by HasBold (1), HasItalic (2), HasUnderline (4) and HasStrikeout
            /// (8). For example 5 gives bold with underline, and 12 gives underline with strikeout.
            /// </summary>
            public byte TopFontStyle;
            public byte InnerFontStyle;
            public byte BottomFontStyle;
            public byte TextFontStyle;
            public byte PagenrFontStyle;
            public LegacyUtil.AlignmentEnum TopHorzAlignment;
            public LegacyUtil.AlignmentEnum InnerHorzAlignment;
            public LegacyUtil.AlignmentEnum BottomHorzAlignment;
            public LegacyUtil.AlignmentEnum TextHorzAlignment;
            public LegacyUtil.AlignmentEnum PagenrHorzAlignment;
            public LegacyUtil.VertAlignmentEnum TopVertAlignment;
            public LegacyUtil.VertAlignmentEnum InnerVertAlignment;
            public LegacyUtil.VertAlignmentEnum BottomVertAlignment;
            public LegacyUtil.VertAlignmentEnum TextVertAlignment;
            public LegacyUtil.VertAlignmentEnum PagenrVertAlignment;
            /// <summary>
            /// Where the top label sits relative to its stamp; hpNone falls to the default branch
            /// of ConvertTextPositionHorz and becomes right.
            /// </summary>
            public LegacyUtil.HorzPositionEnum TopHorzPosition;
            public LegacyUtil.HorzPositionEnum InnerHorzPosition;
            public LegacyUtil.HorzPositionEnum BottomHorzPosition;
            public LegacyUtil.VertPositionEnum TopVertPosition;
            public LegacyUtil.VertPositionEnum InnerVertPosition;
            public LegacyUtil.VertPositionEnum BottomVertPosition;
            /// <summary>
            /// One width used for all four inner margins of the default stamp. Per-side widths
            /// start with AlbumData_6.
            /// </summary>
            public double InnerBorderWidth;
            public LegacyUtil.PictureStyleEnum PictureStyle;
            public bool FixedAspectRatio;
            public int PolygonAngles;
            public LegacyUtil.StampPolygonOrientationEnum PolygonOrientation;
            /// <summary>
            /// In radians. RadToDeg converts it to degrees for the default polygon settings.
            /// </summary>
            public double PolygonAngle;
            public LegacyUtil.StampTriangleOrientationEnum TriangleOrientation;
            public LegacyUtil.PictureStyleEnum FreePicPictureStyle;
            public bool FreePicFixedAspectRatio;
            public LegacyUtil.PictureStyleEnum OlePictureStyle;
            public bool OleFixedAspectRatio;
            public double HorzStampSpace;
            public double VertStampSpace;
            public double HorzSeriesSpace;
            public double VertSeriesSpace;
            public double HorzBorderSpace;
            public double VertBorderSpace;
            public double DistanceTopLabel;
            public double DistanceBottomLabel;
        }

        /// <summary>
        /// Same layout as AlbumData_1 with document properties appended after DistanceBottomLabel.
        /// Because the new fields come last, every earlier field keeps its offset.
        /// </summary>
        public struct AlbumData_2
        {
            public int MajorVersion;
            public int MinorVersion;
            public int Build;
            public string Name_256;
            public LegacyUtil.AlbumEnum AlbumType;
            public string PaperSize_64;
            public double PaperWidth;
            public double PaperHeight;
            public LegacyUtil.PrinterOrientationEnum PaperOrientation;
            public string PaperSource_24;
            public double MarginLeft;
            public double MarginTop;
            public double MarginRight;
            public double MarginBottom;
            public bool MirrorMargins;
            public LegacyUtil.PageTypeEnum FirstPage;
            public string TemplateName_256;
            public int RenumberCondition;
            public int NumberOfPages;
            public LegacyUtil.UnitsEnum Units;
            public bool ShowGrid;
            public bool SnapToGrid;
            public double GridSize;
            public double SnapDistance;
            public bool HideSnapLines;
            public double Scale;
            public int StampLineWidth;
            public LegacyUtil.PenStyleEnum StampLineStyle;
            public Color StampLineColor;
            public int BorderWidth;
            public LegacyUtil.PenStyleEnum BorderStyle;
            public Color BorderColor;
            public int LineWidth;
            public LegacyUtil.PenStyleEnum LineStyle;
            public Color LineColor;
            public LegacyUtil.CornerStyleEnum BorderCornerStyle;
            public double BorderCornerSize;
            public string TopFontName_80;
            public string InnerFontName_80;
            public string BottomFontName_80;
            public string TextFontName_80;
            public string PagenrFontName_80;
            public int TopFontHeight;
            public int InnerFontHeight;
            public int BottomFontHeight;
            public int TextFontHeight;
            public int PagenrFontHeight;
            public int TopFontSize;
            public int InnerFontSize;
            public int BottomFontSize;
            public int TextFontSize;
            public int PagenrFontSize;
            public Color TopFontColor;
            public Color InnerFontColor;
            public Color BottomFontColor;
            public Color TextFontColor;
            public Color PagenrFontColor;
            public byte TopFontStyle;
            public byte InnerFontStyle;
            public byte BottomFontStyle;
            public byte TextFontStyle;
            public byte PagenrFontStyle;
            public LegacyUtil.AlignmentEnum TopHorzAlignment;
            public LegacyUtil.AlignmentEnum InnerHorzAlignment;
            public LegacyUtil.AlignmentEnum BottomHorzAlignment;
            public LegacyUtil.AlignmentEnum TextHorzAlignment;
            public LegacyUtil.AlignmentEnum PagenrHorzAlignment;
            public LegacyUtil.VertAlignmentEnum TopVertAlignment;
            public LegacyUtil.VertAlignmentEnum InnerVertAlignment;
            public LegacyUtil.VertAlignmentEnum BottomVertAlignment;
            public LegacyUtil.VertAlignmentEnum TextVertAlignment;
            public LegacyUtil.VertAlignmentEnum PagenrVertAlignment;
            public LegacyUtil.HorzPositionEnum TopHorzPosition;
            public LegacyUtil.HorzPositionEnum InnerHorzPosition;
            public LegacyUtil.HorzPositionEnum BottomHorzPosition;
            public LegacyUtil.VertPositionEnum TopVertPosition;
            public LegacyUtil.VertPositionEnum InnerVertPosition;
            public LegacyUtil.VertPositionEnum BottomVertPosition;
            public double InnerBorderWidth;
            public LegacyUtil.PictureStyleEnum PictureStyle;
            public bool FixedAspectRatio;
            public int PolygonAngles;
            public LegacyUtil.StampPolygonOrientationEnum PolygonOrientation;
            public double PolygonAngle;
            public LegacyUtil.StampTriangleOrientationEnum TriangleOrientation;
            public LegacyUtil.PictureStyleEnum FreePicPictureStyle;
            public bool FreePicFixedAspectRatio;
            public LegacyUtil.PictureStyleEnum OlePictureStyle;
            public bool OleFixedAspectRatio;
            public double HorzStampSpace;
            public double VertStampSpace;
            public double HorzSeriesSpace;
            public double VertSeriesSpace;
            public double HorzBorderSpace;
            public double VertBorderSpace;
            public double DistanceTopLabel;
            public double DistanceBottomLabel;
            /// <summary>
            /// Fixed 256-byte string read and kept in the struct only; no shown reader assigns it.
            /// </summary>
            public string FileFormat_256;
            public string Title_256;
            public string Subject_256;
            public string Author_256;
            /// <summary>
            /// Creation time as whole seconds counted from the origin in SecondsToDateTime.
            /// </summary>
            public int Created;
            public int Modified;
            /// <summary>
            /// Zero or less leaves the album's PrintDateTime as it was, since the readers convert
            /// it only when it is above 0.
            /// </summary>
            public int Printed;
            public string LastSavedBy_256;
            public int RevisionNumber;
            /// <summary>
            /// Whole seconds of editing time, turned into a TimeSpan by the readers.
            /// </summary>
            public int TotalEditingTime;
            /// <summary>
            /// Fixed 1000-byte string; the longest text field in the header.
            /// </summary>
            public string Description_1000;
        }

        /// <summary>
        /// AlbumData_2 with DistanceInnerLabel appended at the end, so earlier offsets are
        /// unchanged.
        /// </summary>
        public struct AlbumData_3
        {
            public int MajorVersion;
            public int MinorVersion;
            public int Build;
            public string Name_256;
            public LegacyUtil.AlbumEnum AlbumType;
            public string PaperSize_64;
            public double PaperWidth;
            public double PaperHeight;
            public LegacyUtil.PrinterOrientationEnum PaperOrientation;
            public string PaperSource_24;
            public double MarginLeft;
            public double MarginTop;
            public double MarginRight;
            public double MarginBottom;
            public bool MirrorMargins;
            public LegacyUtil.PageTypeEnum FirstPage;
            public string TemplateName_256;
            public int RenumberCondition;
            public int NumberOfPages;
            public LegacyUtil.UnitsEnum Units;
            public bool ShowGrid;
            public bool SnapToGrid;
            public double GridSize;
            public double SnapDistance;
            public bool HideSnapLines;
            public double Scale;
            public int StampLineWidth;
            public LegacyUtil.PenStyleEnum StampLineStyle;
            public Color StampLineColor;
            public int BorderWidth;
            public LegacyUtil.PenStyleEnum BorderStyle;
            public Color BorderColor;
            public int LineWidth;
            public LegacyUtil.PenStyleEnum LineStyle;
            public Color LineColor;
            public LegacyUtil.CornerStyleEnum BorderCornerStyle;
            public double BorderCornerSize;
            public string TopFontName_80;
            public string InnerFontName_80;
            public string BottomFontName_80;
            public string TextFontName_80;
            public string PagenrFontName_80;
            public int TopFontHeight;
            public int InnerFontHeight;
            public int BottomFontHeight;
            public int TextFontHeight;
            public int PagenrFontHeight;
            public int TopFontSize;
            public int InnerFontSize;
            public int BottomFontSize;
            public int TextFontSize;
            public int PagenrFontSize;
            public Color TopFontColor;
            public Color InnerFontColor;
            public Color BottomFontColor;
            public Color TextFontColor;
            public Color PagenrFontColor;
            public byte TopFontStyle;
            public byte InnerFontStyle;
            public byte BottomFontStyle;
            public byte TextFontStyle;
            public byte PagenrFontStyle;
            public LegacyUtil.AlignmentEnum TopHorzAlignment;
            public LegacyUtil.AlignmentEnum InnerHorzAlignment;
            public LegacyUtil.AlignmentEnum BottomHorzAlignment;
            public LegacyUtil.AlignmentEnum TextHorzAlignment;
            public LegacyUtil.AlignmentEnum PagenrHorzAlignment;
            public LegacyUtil.VertAlignmentEnum TopVertAlignment;
            public LegacyUtil.VertAlignmentEnum InnerVertAlignment;
            public LegacyUtil.VertAlignmentEnum BottomVertAlignment;
            public LegacyUtil.VertAlignmentEnum TextVertAlignment;
            public LegacyUtil.VertAlignmentEnum PagenrVertAlignment;
            public LegacyUtil.HorzPositionEnum TopHorzPosition;
            public LegacyUtil.HorzPositionEnum InnerHorzPosition;
            public LegacyUtil.HorzPositionEnum BottomHorzPosition;
            public LegacyUtil.VertPositionEnum TopVertPosition;
            public LegacyUtil.VertPositionEnum InnerVertPosition;
            public LegacyUtil.VertPositionEnum BottomVertPosition;
            public double InnerBorderWidth;
            public LegacyUtil.PictureStyleEnum PictureStyle;
            public bool FixedAspectRatio;
            public int PolygonAngles;
            public LegacyUtil.StampPolygonOrientationEnum PolygonOrientation;
            public double PolygonAngle;
            public LegacyUtil.StampTriangleOrientationEnum TriangleOrientation;
            public LegacyUtil.PictureStyleEnum FreePicPictureStyle;
            public bool FreePicFixedAspectRatio;
            public LegacyUtil.PictureStyleEnum OlePictureStyle;
            public bool OleFixedAspectRatio;
            public double HorzStampSpace;
            public double VertStampSpace;
            public double HorzSeriesSpace;
            public double VertSeriesSpace;
            public double HorzBorderSpace;
            public double VertBorderSpace;
            public double DistanceTopLabel;
            public double DistanceBottomLabel;
            public string FileFormat_256;
            public string Title_256;
            public string Subject_256;
            public string Author_256;
            public int Created;
            public int Modified;
            public int Printed;
            public string LastSavedBy_256;
            public int RevisionNumber;
            public int TotalEditingTime;
            public string Description_1000;
            public double DistanceInnerLabel;
        }

        /// <summary>
        /// Adds UseSmoothResize after PictureStyle and FreePicUseSmoothResize after
        /// FreePicFixedAspectRatio. These one-byte fields sit mid-struct, so offsets of everything
        /// after them differ from AlbumData_3.
        /// </summary>
        public struct AlbumData_4
        {
            public int MajorVersion;
            public int MinorVersion;
            public int Build;
            public string Name_256;
            public LegacyUtil.AlbumEnum AlbumType;
            public string PaperSize_64;
            public double PaperWidth;
            public double PaperHeight;
            public LegacyUtil.PrinterOrientationEnum PaperOrientation;
            public string PaperSource_24;
            public double MarginLeft;
            public double MarginTop;
            public double MarginRight;
            public double MarginBottom;
            public bool MirrorMargins;
            public LegacyUtil.PageTypeEnum FirstPage;
            public string TemplateName_256;
            public int RenumberCondition;
            public int NumberOfPages;
            public LegacyUtil.UnitsEnum Units;
            public bool ShowGrid;
            public bool SnapToGrid;
            public double GridSize;
            public double SnapDistance;
            public bool HideSnapLines;
            public double Scale;
            public int StampLineWidth;
            public LegacyUtil.PenStyleEnum StampLineStyle;
            public Color StampLineColor;
            public int BorderWidth;
            public LegacyUtil.PenStyleEnum BorderStyle;
            public Color BorderColor;
            public int LineWidth;
            public LegacyUtil.PenStyleEnum LineStyle;
            public Color LineColor;
            public LegacyUtil.CornerStyleEnum BorderCornerStyle;
            public double BorderCornerSize;
            public string TopFontName_80;
            public string InnerFontName_80;
            public string BottomFontName_80;
            public string TextFontName_80;
            public string PagenrFontName_80;
            public int TopFontHeight;
            public int InnerFontHeight;
            public int BottomFontHeight;
            public int TextFontHeight;
            public int PagenrFontHeight;
            public int TopFontSize;
            public int InnerFontSize;
            public int BottomFontSize;
            public int TextFontSize;
            public int PagenrFontSize;
            public Color TopFontColor;
            public Color InnerFontColor;
            public Color BottomFontColor;
            public Color TextFontColor;
            public Color PagenrFontColor;
            public byte TopFontStyle;
            public byte InnerFontStyle;
            public byte BottomFontStyle;
            public byte TextFontStyle;
            public byte PagenrFontStyle;
            public LegacyUtil.AlignmentEnum TopHorzAlignment;
            public LegacyUtil.AlignmentEnum InnerHorzAlignment;
            public LegacyUtil.AlignmentEnum BottomHorzAlignment;
            public LegacyUtil.AlignmentEnum TextHorzAlignment;
            public LegacyUtil.AlignmentEnum PagenrHorzAlignment;
            public LegacyUtil.VertAlignmentEnum TopVertAlignment;
            public LegacyUtil.VertAlignmentEnum InnerVertAlignment;
            public LegacyUtil.VertAlignmentEnum BottomVertAlignment;
            public LegacyUtil.VertAlignmentEnum TextVertAlignment;
            public LegacyUtil.VertAlignmentEnum PagenrVertAlignment;
            public LegacyUtil.HorzPositionEnum TopHorzPosition;
            public LegacyUtil.HorzPositionEnum InnerHorzPosition;
            public LegacyUtil.HorzPositionEnum BottomHorzPosition;
            public LegacyUtil.VertPositionEnum TopVertPosition;
            public LegacyUtil.VertPositionEnum InnerVertPosition;
            public LegacyUtil.VertPositionEnum BottomVertPosition;
            public double InnerBorderWidth;
            public LegacyUtil.PictureStyleEnum PictureStyle;
            public bool UseSmoothResize;
            public bool FixedAspectRatio;
            public int PolygonAngles;
            public LegacyUtil.StampPolygonOrientationEnum PolygonOrientation;
            public double PolygonAngle;
            public LegacyUtil.StampTriangleOrientationEnum TriangleOrientation;
            public LegacyUtil.PictureStyleEnum FreePicPictureStyle;
            public bool FreePicFixedAspectRatio;
            public bool FreePicUseSmoothResize;
            public LegacyUtil.PictureStyleEnum OlePictureStyle;
            public bool OleFixedAspectRatio;
            public double HorzStampSpace;
            public double VertStampSpace;
            public double HorzSeriesSpace;
            public double VertSeriesSpace;
            public double HorzBorderSpace;
            public double VertBorderSpace;
            public double DistanceTopLabel;
            public double DistanceBottomLabel;
            public string FileFormat_256;
            public string Title_256;
            public string Subject_256;
            public string Author_256;
            public int Created;
            public int Modified;
            public int Printed;
            public string LastSavedBy_256;
            public int RevisionNumber;
            public int TotalEditingTime;
            public string Description_1000;
            public double DistanceInnerLabel;
        }

        /// <summary>
        /// Same as AlbumData_4 except that StampLineWidth, BorderWidth and LineWidth are doubles.
        /// ReadStruct reads each as 8 bytes after padding to an 8-byte offset, and ReadAlbum_5
        /// casts them to float.
        /// </summary>
        public struct AlbumData_5
        {
            public int MajorVersion;
            public int MinorVersion;
            public int Build;
            public string Name_256;
            public LegacyUtil.AlbumEnum AlbumType;
            public string PaperSize_64;
            public double PaperWidth;
            public double PaperHeight;
            public LegacyUtil.PrinterOrientationEnum PaperOrientation;
            public string PaperSource_24;
            public double MarginLeft;
            public double MarginTop;
            public double MarginRight;
            public double MarginBottom;
            public bool MirrorMargins;
            public LegacyUtil.PageTypeEnum FirstPage;
            public string TemplateName_256;
            public int RenumberCondition;
            public int NumberOfPages;
            public LegacyUtil.UnitsEnum Units;
            public bool ShowGrid;
            public bool SnapToGrid;
            public double GridSize;
            public double SnapDistance;
            public bool HideSnapLines;
            public double Scale;
            public double StampLineWidth;
            public LegacyUtil.PenStyleEnum StampLineStyle;
            public Color StampLineColor;
            public double BorderWidth;
            public LegacyUtil.PenStyleEnum BorderStyle;
            public Color BorderColor;
            public double LineWidth;
            public LegacyUtil.PenStyleEnum LineStyle;
            public Color LineColor;
            public LegacyUtil.CornerStyleEnum BorderCornerStyle;
            public double BorderCornerSize;
            public string TopFontName_80;
            public string InnerFontName_80;
            public string BottomFontName_80;
            public string TextFontName_80;
            public string PagenrFontName_80;
            public int TopFontHeight;
            public int InnerFontHeight;
            public int BottomFontHeight;
            public int TextFontHeight;
            public int PagenrFontHeight;
            public int TopFontSize;
            public int InnerFontSize;
            public int BottomFontSize;
            public int TextFontSize;
            public int PagenrFontSize;
            public Color TopFontColor;
            public Color InnerFontColor;
            public Color BottomFontColor;
            public Color TextFontColor;
            public Color PagenrFontColor;
            public byte TopFontStyle;
            public byte InnerFontStyle;
            public byte BottomFontStyle;
            public byte TextFontStyle;
            public byte PagenrFontStyle;
            public LegacyUtil.AlignmentEnum TopHorzAlignment;
            public LegacyUtil.AlignmentEnum InnerHorzAlignment;
            public LegacyUtil.AlignmentEnum BottomHorzAlignment;
            public LegacyUtil.AlignmentEnum TextHorzAlignment;
            public LegacyUtil.AlignmentEnum PagenrHorzAlignment;
            public LegacyUtil.VertAlignmentEnum TopVertAlignment;
            public LegacyUtil.VertAlignmentEnum InnerVertAlignment;
            public LegacyUtil.VertAlignmentEnum BottomVertAlignment;
            public LegacyUtil.VertAlignmentEnum TextVertAlignment;
            public LegacyUtil.VertAlignmentEnum PagenrVertAlignment;
            public LegacyUtil.HorzPositionEnum TopHorzPosition;
            public LegacyUtil.HorzPositionEnum InnerHorzPosition;
            public LegacyUtil.HorzPositionEnum BottomHorzPosition;
            public LegacyUtil.VertPositionEnum TopVertPosition;
            public LegacyUtil.VertPositionEnum InnerVertPosition;
            public LegacyUtil.VertPositionEnum BottomVertPosition;
            public double InnerBorderWidth;
            public LegacyUtil.PictureStyleEnum PictureStyle;
            public bool UseSmoothResize;
            public bool FixedAspectRatio;
            public int PolygonAngles;
            public LegacyUtil.StampPolygonOrientationEnum PolygonOrientation;
            public double PolygonAngle;
            public LegacyUtil.StampTriangleOrientationEnum TriangleOrientation;
            public LegacyUtil.PictureStyleEnum FreePicPictureStyle;
            public bool FreePicFixedAspectRatio;
            public bool FreePicUseSmoothResize;
            public LegacyUtil.PictureStyleEnum OlePictureStyle;
            public bool OleFixedAspectRatio;
            public double HorzStampSpace;
            public double VertStampSpace;
            public double HorzSeriesSpace;
            public double VertSeriesSpace;
            public double HorzBorderSpace;
            public double VertBorderSpace;
            public double DistanceTopLabel;
            public double DistanceBottomLabel;
            public string FileFormat_256;
            public string Title_256;
            public string Subject_256;
            public string Author_256;
            public int Created;
            public int Modified;
            public int Printed;
            public string LastSavedBy_256;
            public int RevisionNumber;
            public int TotalEditingTime;
            public string Description_1000;
            public double DistanceInnerLabel;
        }

        /// <summary>
        /// Extends AlbumData_5 with HideOtherBorder, a numeric BorderCornerId in place of the
        /// corner style enum, per-side inner border widths, an outer margin and angles for text and
        /// each label. Several of these sit mid-struct, so most offsets differ from version 5.
        /// </summary>
        public struct AlbumData_6
        {
            public int MajorVersion;
            public int MinorVersion;
            public int Build;
            public string Name_256;
            public LegacyUtil.AlbumEnum AlbumType;
            public string PaperSize_64;
            public double PaperWidth;
            public double PaperHeight;
            public LegacyUtil.PrinterOrientationEnum PaperOrientation;
            public string PaperSource_24;
            public double MarginLeft;
            public double MarginTop;
            public double MarginRight;
            public double MarginBottom;
            public bool MirrorMargins;
            public LegacyUtil.PageTypeEnum FirstPage;
            public string TemplateName_256;
            public int RenumberCondition;
            public int NumberOfPages;
            public LegacyUtil.UnitsEnum Units;
            public bool ShowGrid;
            public bool SnapToGrid;
            public double GridSize;
            public double SnapDistance;
            public bool HideSnapLines;
            public double Scale;
            public double StampLineWidth;
            public LegacyUtil.PenStyleEnum StampLineStyle;
            public Color StampLineColor;
            public double BorderWidth;
            public LegacyUtil.PenStyleEnum BorderStyle;
            public Color BorderColor;
            /// <summary>
            /// One byte, true only when it is exactly 1; becomes HideBorderOnOverlap in ReadAlbum_6
            /// and ReadAlbum_7.
            /// </summary>
            public bool HideOtherBorder;
            public double LineWidth;
            public LegacyUtil.PenStyleEnum LineStyle;
            public Color LineColor;
            /// <summary>
            /// Stored directly as the current corner id with no conversion; earlier versions store
            /// a CornerStyleEnum that ConvertCornerStyle translates.
            /// </summary>
            public int BorderCornerId;
            public double BorderCornerSize;
            public string TopFontName_80;
            public string InnerFontName_80;
            public string BottomFontName_80;
            public string TextFontName_80;
            public string PagenrFontName_80;
            public int TopFontHeight;
            public int InnerFontHeight;
            public int BottomFontHeight;
            public int TextFontHeight;
            public int PagenrFontHeight;
            public int TopFontSize;
            public int InnerFontSize;
            public int BottomFontSize;
            public int TextFontSize;
            public int PagenrFontSize;
            public Color TopFontColor;
            public Color InnerFontColor;
            public Color BottomFontColor;
            public Color TextFontColor;
            public Color PagenrFontColor;
            public byte TopFontStyle;
            public byte InnerFontStyle;
            public byte BottomFontStyle;
            public byte TextFontStyle;
            public byte PagenrFontStyle;
            public LegacyUtil.AlignmentEnum TopHorzAlignment;
            public LegacyUtil.AlignmentEnum InnerHorzAlignment;
            public LegacyUtil.AlignmentEnum BottomHorzAlignment;
            public LegacyUtil.AlignmentEnum TextHorzAlignment;
            public LegacyUtil.AlignmentEnum PagenrHorzAlignment;
            public LegacyUtil.VertAlignmentEnum TopVertAlignment;
            public LegacyUtil.VertAlignmentEnum InnerVertAlignment;
            public LegacyUtil.VertAlignmentEnum BottomVertAlignment;
            public LegacyUtil.VertAlignmentEnum TextVertAlignment;
            public LegacyUtil.VertAlignmentEnum PagenrVertAlignment;
            public LegacyUtil.HorzPositionEnum TopHorzPosition;
            public LegacyUtil.HorzPositionEnum InnerHorzPosition;
            public LegacyUtil.HorzPositionEnum BottomHorzPosition;
            public LegacyUtil.VertPositionEnum TopVertPosition;
            public LegacyUtil.VertPositionEnum InnerVertPosition;
            public LegacyUtil.VertPositionEnum BottomVertPosition;
            /// <summary>
            /// Four per-side widths that replace the single InnerBorderWidth, each converted
            /// separately to an inner margin of the default stamp.
            /// </summary>
            public double InnerBorderWidthLeft;
            public double InnerBorderWidthRight;
            public double InnerBorderWidthTop;
            public double InnerBorderWidthBottom;
            public double OuterMargin;
            /// <summary>
            /// Angle values copied unconverted into the text and label settings; earlier versions
            /// use 0.
            /// </summary>
            public double TextAngle;
            public double TopLabelAngle;
            public double InnerLabelAngle;
            public double BottomLabelAngle;
            public LegacyUtil.PictureStyleEnum PictureStyle;
            public bool UseSmoothResize;
            public bool FixedAspectRatio;
            public int PolygonAngles;
            public LegacyUtil.StampPolygonOrientationEnum PolygonOrientation;
            public double PolygonAngle;
            public LegacyUtil.StampTriangleOrientationEnum TriangleOrientation;
            public LegacyUtil.PictureStyleEnum FreePicPictureStyle;
            public bool FreePicFixedAspectRatio;
            public bool FreePicUseSmoothResize;
            public LegacyUtil.PictureStyleEnum OlePictureStyle;
            public bool OleFixedAspectRatio;
            public double HorzStampSpace;
            public double VertStampSpace;
            public double HorzSeriesSpace;
            public double VertSeriesSpace;
            public double HorzBorderSpace;
            public double VertBorderSpace;
            public double DistanceTopLabel;
            public double DistanceBottomLabel;
            public string FileFormat_256;
            public string Title_256;
            public string Subject_256;
            public string Author_256;
            public int Created;
            public int Modified;
            public int Printed;
            public string LastSavedBy_256;
            public int RevisionNumber;
            public int TotalEditingTime;
            public string Description_1000;
            public double DistanceInnerLabel;
        }

        /// <summary>
        /// AlbumData_6 plus StampTransparent and StampBGColor right after StampLineColor.
        /// ReadAlbum_7 uses the background colour only when the transparent flag is false.
        /// </summary>
        public struct AlbumData_7
        {
            public int MajorVersion;
            public int MinorVersion;
            public int Build;
            public string Name_256;
            public AlbumEnum AlbumType;
            public string PaperSize_64;
            public double PaperWidth;
            public double PaperHeight;
            public PrinterOrientationEnum PaperOrientation;
            public string PaperSource_24;
            public double MarginLeft;
            public double MarginTop;
            public double MarginRight;
            public double MarginBottom;
            public bool MirrorMargins;
            public PageTypeEnum FirstPage;
            public string TemplateName_256;
            public int RenumberCondition;
            public int NumberOfPages;
            public UnitsEnum Units;
            public bool ShowGrid;
            public bool SnapToGrid;
            public double GridSize;
            public double SnapDistance;
            public bool HideSnapLines;
            public double Scale;
            public double StampLineWidth;
            public PenStyleEnum StampLineStyle;
            public Color StampLineColor;
            public bool StampTransparent;
            /// <summary>
            /// Colour read as 4 bytes at a 4-byte offset; only the first three bytes become red,
            /// green and blue, with alpha always 255.
            /// </summary>
            public Color StampBGColor;
            public double BorderWidth;
            public PenStyleEnum BorderStyle;
            public Color BorderColor;
            public bool HideOtherBorder;
            public double LineWidth;
            public PenStyleEnum LineStyle;
            public Color LineColor;
            public int BorderCornerId;
            public double BorderCornerSize;
            public string TopFontName_80;
            public string InnerFontName_80;
            public string BottomFontName_80;
            public string TextFontName_80;
            public string PagenrFontName_80;
            public int TopFontHeight;
            public int InnerFontHeight;
            public int BottomFontHeight;
            public int TextFontHeight;
            public int PagenrFontHeight;
            public int TopFontSize;
            public int InnerFontSize;
            public int BottomFontSize;
            public int TextFontSize;
            public int PagenrFontSize;
            public Color TopFontColor;
            public Color InnerFontColor;
            public Color BottomFontColor;
            public Color TextFontColor;
            public Color PagenrFontColor;
            public byte TopFontStyle;
            public byte InnerFontStyle;
            public byte BottomFontStyle;
            public byte TextFontStyle;
            public byte PagenrFontStyle;
            public AlignmentEnum TopHorzAlignment;
            public AlignmentEnum InnerHorzAlignment;
            public AlignmentEnum BottomHorzAlignment;
            public AlignmentEnum TextHorzAlignment;
            public AlignmentEnum PagenrHorzAlignment;
            public VertAlignmentEnum TopVertAlignment;
            public VertAlignmentEnum InnerVertAlignment;
            public VertAlignmentEnum BottomVertAlignment;
            public VertAlignmentEnum TextVertAlignment;
            public VertAlignmentEnum PagenrVertAlignment;
            public HorzPositionEnum TopHorzPosition;
            public HorzPositionEnum InnerHorzPosition;
            public HorzPositionEnum BottomHorzPosition;
            public VertPositionEnum TopVertPosition;
            public VertPositionEnum InnerVertPosition;
            public VertPositionEnum BottomVertPosition;
            public double InnerBorderWidthLeft;
            public double InnerBorderWidthRight;
            public double InnerBorderWidthTop;
            public double InnerBorderWidthBottom;
            public double OuterMargin;
            public double TextAngle;
            public double TopLabelAngle;
            public double InnerLabelAngle;
            public double BottomLabelAngle;
            public PictureStyleEnum PictureStyle;
            public bool UseSmoothResize;
            public bool FixedAspectRatio;
            public int PolygonAngles;
            public StampPolygonOrientationEnum PolygonOrientation;
            public double PolygonAngle;
            public StampTriangleOrientationEnum TriangleOrientation;
            public PictureStyleEnum FreePicPictureStyle;
            public bool FreePicFixedAspectRatio;
            public bool FreePicUseSmoothResize;
            public PictureStyleEnum OlePictureStyle;
            public bool OleFixedAspectRatio;
            public double HorzStampSpace;
            public double VertStampSpace;
            public double HorzSeriesSpace;
            public double VertSeriesSpace;
            public double HorzBorderSpace;
            public double VertBorderSpace;
            public double DistanceTopLabel;
            public double DistanceBottomLabel;
            public string FileFormat_256;
            public string Title_256;
            public string Subject_256;
            public string Author_256;
            public int Created;
            public int Modified;
            public int Printed;
            public string LastSavedBy_256;
            public int RevisionNumber;
            public int TotalEditingTime;
            public string Description_1000;
            public double DistanceInnerLabel;
        }
        #endregion Album

        #region RectObj

        /// <summary>
        /// Mapped by ConvertPictureStyle; any stored value other than 0, 1 or 2 becomes tile.
        /// </summary>
        public enum PictureStyleEnum
        {
            psClip = 0,
            psCenter = 1,
            psStretch = 2,
            psTile = 3
        }

        /// <summary>
        /// Geometry and style block shared by all drawable objects. The upper-left (ul) and
        /// lower-right (dr) corners are whole pixels, each with a fractional part in the matching
        /// _diff double that the reader adds before converting, so ul_x 100 with ul_x_diff 0.25
        /// means 100.25 pixels.
        /// </summary>
        public struct RectObjData_1
        {
            public int ul_x;
            public int ul_y;
            public int dr_x;
            public int dr_y;
            public double ul_x_diff;
            public double ul_y_diff;
            public double dr_x_diff;
            public double dr_y_diff;
            public int Sequence;
            /// <summary>
            /// Integer pen width copied straight to PenWidth without conversion; it becomes a
            /// double from RectObjData_5 on.
            /// </summary>
            public int LineWidth;
            public Color LineColor;
            public PenStyleEnum LineStyle;
            public double FScaleFactor;
            public double InnerBorderWidth;
            public bool Mirrorable;
            public PictureStyleEnum PictureStyle;
            /// <summary>
            /// Read as 128 raw bytes with no padding. It is absent from RectObjData_3 onward, so
            /// later layouts are shorter at this point.
            /// </summary>
            public string filename_128;
            /// <summary>
            /// When true, image bytes follow this block directly and ReadJpeg reads them before the
            /// next marker.
            /// </summary>
            public bool HasPicture;
            public bool FActive;
            /// <summary>
            /// The readers leave the object's visibility as it was.
            /// </summary>
            public bool ROVisible;
            public RotateStyleEnum FRotateStyle;
            public bool FFlipHorizontal;
            public bool FFlipVertical;
            public bool FGrayscale;
            public bool FFixedAspectRatio;
            public double AspectRatio;
        }

        /// <summary>
        /// The int base does not change how ReadStruct reads it: still one byte. ConvertCornerStyle
        /// maps these to corner ids that do not follow these numbers, csRound (2) becoming id 3 and
        /// csInvSquare (3) becoming id 2.
        /// </summary>
        public enum CornerStyleEnum : int
        {
            csSquare = 0,
            csDiagonal = 1,
            csRound = 2,
            csInvSquare = 3
        }

        /// <summary>
        /// Border block version 1, found under the FreePicData marker after the border's rectangle
        /// block. CornerSize is in pixels and is converted with the screen DPI and the border's
        /// PageScale.
        /// </summary>
        public struct BorderData_1
        {
            public CornerStyleEnum CornerStyle;
            public double CornerSize;
        }

        /// <summary>
        /// Border block version 2: the corner id is stored directly and HideOtherBorder gives the
        /// overlap flag.
        /// </summary>
        public struct BorderData_2
        {
            public double CornerSize;
            public int CornerId;
            public bool HideOtherBorder;
        }

        /// <summary>
        /// ValidPoints is read and discarded; ReadLineData_1 always reads MAXPOINTS points after
        /// it.
        /// </summary>
        public struct LineData_1
        {
            public int ValidPoints;
        }

        /// <summary>
        /// Two 4-byte integers, 8 bytes per point. Each point is read by its own ReadStruct call,
        /// which pads relative to its own start, so no padding falls between points.
        /// </summary>
        public struct LinePoint
        {
            public int X;
            public int Y;
        }

        /// <summary>
        /// One double, the fractional part added to one coordinate of one line point.
        /// </summary>
        public struct LineDiff
        {
            public double diff;
        }

        /// <summary>
        /// Read after skipping five bytes past the SnapLineData marker. position_diff is the
        /// fraction added to the integer position taken from the Left or Top value, and Kind
        /// chooses which of the two applies.
        /// </summary>
        public struct SnapLineData_1
        {
            public double position_diff;
            public double length_diff;
            public double ScaleFactor;
            public SnapLineKindEnum Kind;
        }

        public enum SnapLineKindEnum
        {
            slHorizontal = 0,
            slVertical = 1
        }

        /// <summary>
        /// RectObjData_1 plus DrawnOnPrinter, which becomes PrintOnPrinter; version 1 always
        /// prints.
        /// </summary>
        public struct RectObjData_2
        {
            public int ul_x;
            public int ul_y;
            public int dr_x;
            public int dr_y;
            public double ul_x_diff;
            public double ul_y_diff;
            public double dr_x_diff;
            public double dr_y_diff;
            public int Sequence;
            public int LineWidth;
            public Color LineColor;
            public PenStyleEnum LineStyle;
            public double FScaleFactor;
            public double InnerBorderWidth;
            public bool Mirrorable;
            public PictureStyleEnum PictureStyle;
            public string filename_128;
            public bool HasPicture;
            public bool FActive;
            public bool ROVisible;
            public RotateStyleEnum FRotateStyle;
            public bool FFlipHorizontal;
            public bool FFlipVertical;
            public bool FGrayscale;
            public bool FFixedAspectRatio;
            public double AspectRatio;
            public bool DrawnOnPrinter;
        }

        /// <summary>
        /// SeriesID is the stamp's group id. Each LabelKnown flag says that one label block follows
        /// in the stream, in the order top, middle, bottom.
        /// </summary>
        public struct StampData_1
        {
            public bool PictureVisible;
            public int SeriesID;
            public bool LabelKnown1;
            public bool LabelKnown2;
            public bool LabelKnown3;
        }

        /// <summary>
        /// hpNone and vpNone mean keep the position the label got from the default label settings.
        /// DistanceToStamp is in pixels and is converted by the caller.
        /// </summary>
        public struct StampLabelData_1
        {
            public HorzPositionEnum HorzPosition;
            public VertPositionEnum VertPosition;
            public double DistanceToStamp;
        }

        public enum RotateStyleEnum
        {
            rs0 = 0,
            rs90 = 1,
            rs180 = 2,
            rs270 = 3
        }

        /// <summary>
        /// Only poAngle makes the readers use an angle; both other orientations get 0.
        /// </summary>
        public enum StampPolygonOrientationEnum
        {
            poEdgeDown = 0,
            poPointDown = 1,
            poAngle = 2
        }

        /// <summary>
        /// ReadStampPolygonData_1 takes only Angles, PolygonOrientation and Angle (in radians) from
        /// this block; the reference sizes are read to keep the stream in step.
        /// </summary>
        public struct StampPolygonData_1
        {
            public double Ratio;
            public double RefWidth;
            public double RefHeight;
            public double RefMidX;
            public double RefMidY;
            public int Angles;
            public double Angle;
            public StampPolygonOrientationEnum PolygonOrientation;
        }

        /// <summary>
        /// Number of StampPolylinePoint records that follow directly after this block.
        /// </summary>
        public struct StampPolylineData_1 {
            public int NumberOfPoints;
        }

        /// <summary>
        /// Each record is 24 bytes: two ints, then two doubles that already fall on an 8-byte
        /// offset, so no padding is added. DiffX and DiffY are the fractions added to X and Y.
        /// </summary>
        public struct StampPolylinePoint
        {
            public int X;
            public int Y;
            public double DiffX;
            public double DiffY;
        }

        /// <summary>
        /// Eight directions in 45-degree steps, counted from right through top.
        /// ConvertTriangleOrientation maps them by name, so the numbers need not match the current
        /// enum.
        /// </summary>
        public enum StampTriangleOrientationEnum
        {
            toRight = 0,
            toTopRight = 1,
            toTop = 2,
            toTopLeft = 3,
            toLeft = 4,
            toBottomLeft = 5,
            toBottom = 6,
            toBottomRight = 7
        }

        public struct StampTriangleData_1
        {
            public StampTriangleOrientationEnum TriangleOrientation;
        }

        /// <summary>
        /// Has no fields, so ReadStruct reads zero bytes for it and the stream does not move.
        /// </summary>
        public struct StampDiamondData_1
        {
        }

        public struct StampOvalData_1
        {
        }

        public struct StampRectData_2
        {
        }

        /// <summary>
        /// vpNone keeps the current position in ReadStampLabelData_1; ConvertTextPositionVert alone
        /// turns it into bottom.
        /// </summary>
        public enum VertPositionEnum
        {
            vpTop = 0,
            vpCenter = 1,
            vpBottom = 2,
            vpNone = 3
        }

        public enum HorzPositionEnum
        {
            hpLeft = 0,
            hpCenter = 1,
            hpRight = 2,
            hpNone = 3
        }

        /// <summary>
        /// Any type other than ttNormal turns a text object into a Field through ConvertTextType.
        /// Only TextData_2 stores a type; version 1 texts are always normal.
        /// </summary>
        public enum TextTypeEnum
        {
            ttNormal = 0,
            ttTitle = 1,
            ttSubject = 2,
            ttAuthor = 3,
            ttDescription = 4
        }

        /// <summary>
        /// After this block the stream is padded to a multiple of 8 bytes from the block's start,
        /// then NumberOfStrings zero-terminated strings follow, one per line of text.
        /// </summary>
        public struct TextData_1
        {
            public int Size;
            public string FontName_80;
            public int FontHeight;
            public int FontSize;
            public Color FontColor;
            public byte FontStyle;
            public bool ScaleFont;
            public AlignmentEnum HorzAlignment;
            public VertAlignmentEnum VertAlignment;
            public bool SizeFixed;
            public int Fixed_X;
            public int Fixed_Y;
            public double fixed_x_diff;
            public double fixed_y_diff;
            public int NumberOfStrings;
        }

        /// <summary>
        /// TextData_1 with TextType appended at the end, so the earlier offsets and the string
        /// padding rule are unchanged.
        /// </summary>
        public struct TextData_2
        {
            public int Size;
            public string FontName_80;
            public int FontHeight;
            public int FontSize;
            public Color FontColor;
            public byte FontStyle;
            public bool ScaleFont;
            public AlignmentEnum HorzAlignment;
            public VertAlignmentEnum VertAlignment;
            public bool SizeFixed;
            public int Fixed_X;
            public int Fixed_Y;
            public double fixed_x_diff;
            public double fixed_y_diff;
            public int NumberOfStrings;
            public TextTypeEnum TextType;
        }

        /// <summary>
        /// ReadPage_1 uses ScaleFactor, PageType, ShowPagenumber, SkipWhenRenumber and the two
        /// counts. RO_Count and SL_Count set how many object blocks and snap-line blocks are
        /// searched for after the page number.
        /// </summary>
        public struct PageData_1
        {
            public bool Selected;
            public double ScaleFactor;
            public PageTypeEnum PageType;
            public int PageLeft;
            public int PageTop;
            public double PageWidth;
            public double PageHeight;
            public PrinterOrientationEnum PageOrientation;
            public double MarginLeft;
            public double MarginRight;
            public double MarginTop;
            public double MarginBottom;
            public bool ShowPagenumber;
            public bool SkipWhenRenumber;
            public int RO_Count;
            public int SL_Count;
        }

        /// <summary>
        /// RectObjData_2 without filename_128, so all later fields move 128 bytes earlier plus any
        /// padding change.
        /// </summary>
        public struct RectObjData_3
        {
            public int ul_x;
            public int ul_y;
            public int dr_x;
            public int dr_y;
            public double ul_x_diff;
            public double ul_y_diff;
            public double dr_x_diff;
            public double dr_y_diff;
            public int Sequence;
            public int LineWidth;
            public Color LineColor;
            public PenStyleEnum LineStyle;
            public double FScaleFactor;
            public double InnerBorderWidth;
            public bool Mirrorable;
            public PictureStyleEnum PictureStyle;
            public bool HasPicture;
            public bool FActive;
            public bool ROVisible;
            public RotateStyleEnum FRotateStyle;
            public bool FFlipHorizontal;
            public bool FFlipVertical;
            public bool FGrayscale;
            public bool FFixedAspectRatio;
            public double AspectRatio;
            public bool DrawnOnPrinter;
        }

        /// <summary>
        /// RectObjData_3 plus FUseSmoothResize at the end.
        /// </summary>
        public struct RectObjData_4
        {
            public int ul_x;
            public int ul_y;
            public int dr_x;
            public int dr_y;
            public double ul_x_diff;
            public double ul_y_diff;
            public double dr_x_diff;
            public double dr_y_diff;
            public int Sequence;
            public int LineWidth;
            public Color LineColor;
            public PenStyleEnum LineStyle;
            public double FScaleFactor;
            public double InnerBorderWidth;
            public bool Mirrorable;
            public PictureStyleEnum PictureStyle;
            public bool HasPicture;
            public bool FActive;
            public bool ROVisible;
            public RotateStyleEnum FRotateStyle;
            public bool FFlipHorizontal;
            public bool FFlipVertical;
            public bool FGrayscale;
            public bool FFixedAspectRatio;
            public double AspectRatio;
            public bool DrawnOnPrinter;
            public bool FUseSmoothResize;
        }

        /// <summary>
        /// As RectObjData_4 but LineWidth is a double, read at an 8-byte offset, which moves every
        /// field after it.
        /// </summary>
        public struct RectObjData_5
        {
            public int ul_x;
            public int ul_y;
            public int dr_x;
            public int dr_y;
            public double ul_x_diff;
            public double ul_y_diff;
            public double dr_x_diff;
            public double dr_y_diff;
            public int Sequence;
            public double LineWidth;
            public Color LineColor;
            public PenStyleEnum LineStyle;
            public double FScaleFactor;
            public double InnerBorderWidth;
            public bool Mirrorable;
            public PictureStyleEnum PictureStyle;
            public bool HasPicture;
            public bool FActive;
            public bool ROVisible;
            public RotateStyleEnum FRotateStyle;
            public bool FFlipHorizontal;
            public bool FFlipVertical;
            public bool FGrayscale;
            public bool FFixedAspectRatio;
            public double AspectRatio;
            public bool DrawnOnPrinter;
            public bool FUseSmoothResize;
        }

        /// <summary>
        /// Replaces the single inner width with four per-side widths and adds OuterMargin and
        /// FAngle. FAngle is handed back to callers through ReadRectObj's angle output.
        /// </summary>
        public struct RectObjData_6
        {
            public int ul_x;
            public int ul_y;
            public int dr_x;
            public int dr_y;
            public double ul_x_diff;
            public double ul_y_diff;
            public double dr_x_diff;
            public double dr_y_diff;
            public int Sequence;
            public double LineWidth;
            public Color LineColor;
            public PenStyleEnum LineStyle;
            public double FScaleFactor;
            public double InnerBorderWidthLeft;
            public double InnerBorderWidthRight;
            public double InnerBorderWidthTop;
            public double InnerBorderWidthBottom;
            public double OuterMargin;
            public bool Mirrorable;
            public PictureStyleEnum PictureStyle;
            public bool HasPicture;
            public bool FActive;
            public bool ROVisible;
            public RotateStyleEnum FRotateStyle;
            public bool FFlipHorizontal;
            public bool FFlipVertical;
            public bool FGrayscale;
            public bool FFixedAspectRatio;
            public double AspectRatio;
            public bool DrawnOnPrinter;
            public bool FUseSmoothResize;
            public double FAngle;
        }

        /// <summary>
        /// RectObjData_6 plus FTransparent and FBGColor; the background colour is used only when
        /// FTransparent is false.
        /// </summary>
        public struct RectObjData_7
        {
            public int ul_x;
            public int ul_y;
            public int dr_x;
            public int dr_y;
            public double ul_x_diff;
            public double ul_y_diff;
            public double dr_x_diff;
            public double dr_y_diff;
            public int Sequence;
            public double LineWidth;
            public Color LineColor;
            public PenStyleEnum LineStyle;
            public double FScaleFactor;
            public double InnerBorderWidthLeft;
            public double InnerBorderWidthRight;
            public double InnerBorderWidthTop;
            public double InnerBorderWidthBottom;
            public double OuterMargin;
            public bool Mirrorable;
            public PictureStyleEnum PictureStyle;
            public bool HasPicture;
            public bool FActive;
            public bool ROVisible;
            public RotateStyleEnum FRotateStyle;
            public bool FFlipHorizontal;
            public bool FFlipVertical;
            public bool FGrayscale;
            public bool FFixedAspectRatio;
            public double AspectRatio;
            public bool DrawnOnPrinter;
            public bool FUseSmoothResize;
            public double FAngle;
            public bool FTransparent;
            public Color FBGColor;
        }

        /// <summary>
        /// Like StampPolygonData_1 but without Angle; for version 2 the polygon angle comes from
        /// the rectangle block's FAngle instead.
        /// </summary>
        public struct StampPolygonData_2
        {
            public double Ratio;
            public double RefWidth;
            public double RefHeight;
            public double RefMidX;
            public double RefMidY;
            public int Angles;
            public StampPolygonOrientationEnum PolygonOrientation;
        }

        /// <summary>
        /// Nine integers, 36 bytes, read by ReadPictureData_2 only to move the stream past them.
        /// </summary>
        public struct PictureData_2
        {
            public int CircleX;
            public int CircleY;
            public int CircleDiameter;
            public int ofsx;
            public int ofsy;
            public int diamwidth;
            public int diamheight;
            public int FreePicWidth;
            public int FreePicHeight;
        }

        #endregion RectObj

        #region Page

        /// <summary>
        /// ptLeft maps to the left page type; every other stored value maps to right.
        /// </summary>
        public enum PageTypeEnum
        {
            ptLeft = 0,
            ptRight = 1
        }
        #endregion Page

        /// <summary>
        /// ConvertPenStyle maps psClear, psInsideFrame and any unnamed value to a solid line.
        /// </summary>
        public enum PenStyleEnum
        {
            psSolid = 0,
            psDash = 1,
            psDot = 2,
            psDashDot = 3,
            psDashDotDot = 4,
            psClear = 5,
            psInsideFrame = 6
        }

        /// <summary>
        /// These values are the bit positions behind the masks in HasBold, HasItalic, HasUnderline
        /// and HasStrikeout: bit 0 gives 1, bit 3 gives 8.
        /// </summary>
        public enum FontStyleEnum
        {
            fsBold = 0,
            fsItalic = 1,
            fsUnderline = 2,
            fsStrikeOut = 3
        }

        public enum UnitsEnum
        {
            CM = 0,
            INCH = 1
        }

        /// <summary>
        /// Only poLandscape sets Landscape; any other byte value reads as portrait.
        /// </summary>
        public enum PrinterOrientationEnum
        {
            poPortrait = 0,
            poLandscape = 1
        }

        /// <summary>
        /// The order differs from System.Windows.Forms.HorizontalAlignment (right is 1 here, centre
        /// 2), so ConvertHorzAlignment maps by name rather than by number.
        /// </summary>
        public enum AlignmentEnum
        {
            taLeftJustify = 0,
            taRightJustify = 1,
            taCenter = 2
        }
        public enum VertAlignmentEnum
        {
            taTop = 0,
            taVertCenter = 1,
            taBottom = 2
        }

        // ReadData
        protected static Album.PageReadWriteMethod ReadPagesStart;

        /// <summary>
        /// Called before each album page with the count of pages read so far and the header's page
        /// count; returning false stops the page loop. Set only by OpenAlbum.
        /// </summary>
        protected static Album.PageReadWriteMethod ReadPageBefore;

        /// <summary>
        /// Called after each page that was read successfully, with the updated count; returning
        /// false stops the loop.
        /// </summary>
        protected static Album.PageReadWriteMethod ReadPageAfter;

        /// <summary>
        /// Called once after the page loop ends, however it ended.
        /// </summary>
        protected static Album.PageReadWriteMethod ReadPagesEnd;

        /// <summary>
        /// Candidate DPIs for the saved-file search, equal to 1, 1.25, 1.5 and 2 times 96. The
        /// search keeps an earlier entry on ties, so order matters.
        /// </summary>
        protected static List<float> dpiList = new List<float> { 96f, 120f, 144f, 192f };

        /// <summary>
        /// Entry point for one album header, also called recursively for an embedded template.
        /// albumDPI converts page size and margins, settingsDPI converts default settings
        /// distances, and templateDPI is passed on as the DPI for pages in versions 2 to 7.
        /// </summary>
        protected static void ReadAlbum(Stream stream, Album album, float albumDPI, float templateDPI, float settingsDPI)
        {
            // Any missing marker or unknown version matches no case, so the album is left
            // untouched and the stream sits wherever the search stopped.
            int version = ReadVersion(stream, "AlbumData");

            switch (version)
            {
                case 1:
                    ReadAlbum_1(stream, album, albumDPI, templateDPI, settingsDPI);
                    return;
                case 2:
                    ReadAlbum_2(stream, album, albumDPI, templateDPI, settingsDPI);
                    return;
                case 3:
                    ReadAlbum_3(stream, album, albumDPI, templateDPI, settingsDPI);
                    return;
                case 4:
                    ReadAlbum_4(stream, album, albumDPI, templateDPI, settingsDPI);
                    return;
                case 5:
                    ReadAlbum_5(stream, album, albumDPI, templateDPI, settingsDPI);
                    return;
                case 6:
                    ReadAlbum_6(stream, album, albumDPI, templateDPI, settingsDPI);
                    return;
                case 7:
                    ReadAlbum_7(stream, album, albumDPI, templateDPI, settingsDPI);
                    return;
            }
        }

        /// <summary>
        /// Finds the next block marker, skips five bytes, and reads a four-byte integer with
        /// BitConverter. The stream is left right after that integer, where the versioned struct
        /// begins. Returns -1 when the marker is not found, and every caller then reads nothing
        /// more for that block.
        /// </summary>
        protected static int ReadVersion(Stream stream, string pattern)
        {
            if (SearchPattern(stream, pattern))
            {
                // The five bytes between the marker and the version number are skipped unread.
                stream.Seek(5L, SeekOrigin.Current);
                byte[] array = new byte[4];
                stream.Read(array, 0, 4);
                return BitConverter.ToInt32(array, 0);
            }
            return -1;
        }

        /// <summary>
        /// Maps a version 1 header onto the album's default settings, then reads an optional
        /// template and the pages. Version 1 has no document properties, so title, author and dates
        /// are left as they were.
        /// </summary>
        protected static void ReadAlbum_1(Stream stream, Album album, float albumDPI, float templateDPI, float settingsDPI)
        {
            // The header follows the version number directly, so this read must come right after
            // ReadVersion.
            AlbumData_1 albumData = (AlbumData_1)SAS.LegacyUtil.ReadStruct(stream, typeof(AlbumData_1));

            // Set first so the album scale is in place; every conversion below uses
            // albumData.Scale directly, though.
            album.PageScale = (float)albumData.Scale;

            album.PaperName = albumData.PaperSize_64;

            album.DefaultAlbumSettings.Landscape = (albumData.PaperOrientation == PrinterOrientationEnum.poLandscape);
            // Page size and margins use albumDPI, while default settings below use settingsDPI;
            // the two differ only when _OpenAlbum rereads the file with a detected DPI.
            album.DefaultAlbumSettings.MarginBottom = Util.PixelToMM(albumData.MarginBottom, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MarginLeft = Util.PixelToMM(albumData.MarginLeft, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MarginRight = Util.PixelToMM(albumData.MarginRight, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MarginTop = Util.PixelToMM(albumData.MarginTop, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MirrorMargins = albumData.MirrorMargins;
            album.DefaultAlbumSettings.PageHeight = Util.PixelToMM(albumData.PaperHeight, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.PageWidth = Util.PixelToMM(albumData.PaperWidth, albumDPI, albumData.Scale);
            // Legacy renumber codes map as 0 to never, 1 to always and 2 to when confirmed.
            // Any other value also maps to always.
            album.DefaultAlbumSettings.PageRenumberOption = albumData.RenumberCondition == 0 ? SAS.PageRenumberOptionEnum.Never :
                albumData.RenumberCondition == 1 ? SAS.PageRenumberOptionEnum.Always : albumData.RenumberCondition == 2 ?
                SAS.PageRenumberOptionEnum.WhenConfirmed : SAS.PageRenumberOptionEnum.Always;
            // Any FirstPage value other than ptLeft starts the album on a right page.
            album.DefaultAlbumSettings.PageType = (albumData.FirstPage == LegacyUtil.PageTypeEnum.ptLeft ?
                SAS.PageTypeEnum.ptLeft : SAS.PageTypeEnum.ptRight);
            // -1 marks the paper kind as unresolved; _OpenAlbum later looks up a printer paper
            // with the same width and height and stores its RawKind.
            album.DefaultAlbumSettings.RawKind = -1;
            album.DefaultAlbumSettings.ShowGrid = albumData.ShowGrid;
            // Stored as a hide flag, so it is inverted to get the show setting.
            album.DefaultAlbumSettings.ShowSnapLines = !albumData.HideSnapLines;
            album.DefaultAlbumSettings.SnapToGrid = albumData.SnapToGrid;

            // Version 1 stores a corner style enum, which is translated to a corner id; see
            // ConvertCornerStyle for the mapping.
            album.DefaultBorderSettings.CornerId = ConvertCornerStyle(albumData.BorderCornerStyle);
            album.DefaultBorderSettings.CornerSize = SAS.Util.PixelToMM(albumData.BorderCornerSize, settingsDPI, albumData.Scale);
            // Version 1 has no overlap flag, so it is always off.
            album.DefaultBorderSettings.HideBorderOnOverlap = false;
            album.DefaultBorderSettings.PenColor = albumData.BorderColor;
            album.DefaultBorderSettings.PenDashStyle = ConvertPenStyle(albumData.BorderStyle);
            // Pen widths are copied as stored, without pixel conversion.
            album.DefaultBorderSettings.PenWidth = albumData.BorderWidth;

            // Version 1 has no label angles, so each label and text default starts at 0.
            album.DefaultLabelBottomSettings.Angle = 0;
            album.DefaultLabelBottomSettings.FontColor = albumData.BottomFontColor;
            album.DefaultLabelBottomSettings.FontFamily = albumData.BottomFontName_80;
            // The FontSize field is used for the size; the FontHeight field of the same label is
            // not copied.
            album.DefaultLabelBottomSettings.FontSize = albumData.BottomFontSize;
            album.DefaultLabelBottomSettings.Bold = HasBold(albumData.BottomFontStyle);
            album.DefaultLabelBottomSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.BottomHorzAlignment);
            album.DefaultLabelBottomSettings.Italic = HasItalic(albumData.BottomFontStyle);
            album.DefaultLabelBottomSettings.Strikeout = HasStrikeout(albumData.BottomFontStyle);
            // hpNone becomes right and vpNone becomes bottom here, because album defaults have no
            // keep-current option.
            album.DefaultLabelBottomSettings.TextPositionHorz = ConvertTextPositionHorz(albumData.BottomHorzPosition);
            album.DefaultLabelBottomSettings.TextPositionVert = ConvertTextPositionVert(albumData.BottomVertPosition);
            album.DefaultLabelBottomSettings.Underline = HasUnderline(albumData.BottomFontStyle);

            album.DefaultLabelMiddleSettings.Angle = 0;
            album.DefaultLabelMiddleSettings.FontColor = albumData.InnerFontColor;
            album.DefaultLabelMiddleSettings.FontFamily = albumData.InnerFontName_80;
            album.DefaultLabelMiddleSettings.FontSize = albumData.InnerFontSize;
            album.DefaultLabelMiddleSettings.Bold = HasBold(albumData.InnerFontStyle);
            album.DefaultLabelMiddleSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.InnerHorzAlignment);
            album.DefaultLabelMiddleSettings.Italic = HasItalic(albumData.InnerFontStyle);
            album.DefaultLabelMiddleSettings.Strikeout = HasStrikeout(albumData.InnerFontStyle);
            album.DefaultLabelMiddleSettings.TextPositionHorz = ConvertTextPositionHorz(albumData.InnerHorzPosition);
            album.DefaultLabelMiddleSettings.TextPositionVert = ConvertTextPositionVert(albumData.InnerVertPosition);
            album.DefaultLabelMiddleSettings.Underline = HasUnderline(albumData.InnerFontStyle);

            album.DefaultLabelTopSettings.Angle = 0;
            album.DefaultLabelTopSettings.FontColor = albumData.TopFontColor;
            album.DefaultLabelTopSettings.FontFamily = albumData.TopFontName_80;
            album.DefaultLabelTopSettings.FontSize = albumData.TopFontSize;
            album.DefaultLabelTopSettings.Bold = HasBold(albumData.TopFontStyle);
            album.DefaultLabelTopSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.TopHorzAlignment);
            album.DefaultLabelTopSettings.Italic = HasItalic(albumData.TopFontStyle);
            album.DefaultLabelTopSettings.Strikeout = HasStrikeout(albumData.TopFontStyle);
            album.DefaultLabelTopSettings.TextPositionHorz = ConvertTextPositionHorz(albumData.TopHorzPosition);
            album.DefaultLabelTopSettings.TextPositionVert = ConvertTextPositionVert(albumData.TopVertPosition);
            album.DefaultLabelTopSettings.Underline = HasUnderline(albumData.TopFontStyle);

            // Layout distances are pixel values converted with settingsDPI and the album scale.
            album.DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampHorizontal = Util.PixelToMM(albumData.HorzBorderSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampVertical = Util.PixelToMM(albumData.VertBorderSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenGroupsHorizontal = Util.PixelToMM(albumData.HorzSeriesSpace, settingsDPI, albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenGroupsVertical = Util.PixelToMM(albumData.VertSeriesSpace, settingsDPI, albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenStampsHorizontal = Util.PixelToMM(albumData.HorzStampSpace, settingsDPI, albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenStampsVertical = Util.PixelToMM(albumData.VertStampSpace, settingsDPI, albumData.Scale);
            album.DefaultLineSettings.PenColor = albumData.LineColor;
            album.DefaultLineSettings.PenDashStyle = ConvertPenStyle(albumData.LineStyle);
            album.DefaultLineSettings.PenWidth = albumData.LineWidth;

            album.DefaultPageNumberSettings.FontColor = albumData.PagenrFontColor;
            album.DefaultPageNumberSettings.FontFamily = albumData.PagenrFontName_80;
            album.DefaultPageNumberSettings.FontSize = albumData.PagenrFontSize;
            album.DefaultPageNumberSettings.Bold = HasBold(albumData.PagenrFontStyle);
            album.DefaultPageNumberSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.PagenrHorzAlignment);
            album.DefaultPageNumberSettings.Italic = HasItalic(albumData.PagenrFontStyle);
            album.DefaultPageNumberSettings.Strikeout = HasStrikeout(albumData.PagenrFontStyle);
            album.DefaultPageNumberSettings.Underline = HasUnderline(albumData.PagenrFontStyle);

            // Free pictures take their own style fields, not those of stamps.
            album.DefaultPictureSettings.ImageStyle = ConvertPictureStyle(albumData.FreePicPictureStyle);
            album.DefaultPictureSettings.IsAspectRatioFixed = albumData.FreePicFixedAspectRatio;

            // The diamond defaults are filled first and then copied to every other stamp shape, so
            // the diamond acts as the source for all stamp defaults.
            album.DefaultStampDiamondSettings.BackColorRectObj = Color.Transparent;
            album.DefaultStampDiamondSettings.DistanceLabelBottomMM = Util.PixelToMM(albumData.DistanceBottomLabel, settingsDPI,
                albumData.Scale);
            album.DefaultStampDiamondSettings.DistanceLabelTopMM = Util.PixelToMM(albumData.DistanceTopLabel, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.ImageStyle = ConvertPictureStyle(albumData.PictureStyle);
            // Version 1 stores one inner width, so all four inner margins get the same value.
            album.DefaultStampDiamondSettings.InnerMarginBottom = Util.PixelToMM(albumData.InnerBorderWidth, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.InnerMarginLeft = Util.PixelToMM(albumData.InnerBorderWidth, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.InnerMarginRight = Util.PixelToMM(albumData.InnerBorderWidth, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.InnerMarginTop = Util.PixelToMM(albumData.InnerBorderWidth, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.IsAspectRatioFixed = albumData.FixedAspectRatio;
            album.DefaultStampDiamondSettings.PenColor = albumData.StampLineColor;
            album.DefaultStampDiamondSettings.PenDashStyle = ConvertPenStyle(albumData.StampLineStyle);
            album.DefaultStampDiamondSettings.PenWidth = albumData.StampLineWidth;

            // Must run after the diamond settings are complete; later shape-specific lines set
            // only properties CopyStampSettings does not touch.
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampOvalSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampPolygonSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampPolylineSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampRectSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampTriangleSettings);

            album.DefaultTextSettings.Angle = 0;
            album.DefaultTextSettings.FontColor = albumData.TextFontColor;
            album.DefaultTextSettings.FontFamily = albumData.TextFontName_80;
            album.DefaultTextSettings.FontSize = albumData.TextFontSize;
            album.DefaultTextSettings.Bold = HasBold(albumData.TextFontStyle);
            album.DefaultTextSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.TextHorzAlignment);
            album.DefaultTextSettings.Italic = HasItalic(albumData.TextFontStyle);
            album.DefaultTextSettings.Strikeout = HasStrikeout(albumData.TextFontStyle);
            album.DefaultTextSettings.Underline = HasUnderline(albumData.TextFontStyle);

            // Stored in radians; for example 1.5708 gives about 90 degrees.
            album.DefaultStampPolygonSettings.Angle = RadToDeg(albumData.PolygonAngle);
            album.DefaultStampPolygonSettings.PolygonOrientation = ConvertPolygonOrientation(albumData.PolygonOrientation);
            album.DefaultStampPolygonSettings.NrOfAngles = albumData.PolygonAngles;

            album.DefaultStampTriangleSettings.TriangleOrientation = ConvertTriangleOrientation(albumData.TriangleOrientation);

            // A non-empty template name means a full template header with its own page follows
            // next in the stream, so it has to be read before this album's pages.
            if (!string.IsNullOrEmpty(albumData.TemplateName_256))
            {
                album.Template = new Template();
                album.Template.Filename = albumData.TemplateName_256;
                // The template is read by the same dispatcher on the same stream, leaving the
                // stream at the start of this album's pages.
                ReadAlbum(stream, album.Template, albumDPI, templateDPI, settingsDPI);
            }

            // Version 1 reads pages with albumDPI; versions 2 to 7 use templateDPI here.
            ReadPages(stream, album, albumData.NumberOfPages, albumDPI);
        }

        /// <summary>
        /// Reads pages into the album until the stream ends, calling the static progress callbacks
        /// for albums. A template takes a single page without callbacks. screenDPI converts every
        /// object position on the pages.
        /// </summary>
        protected static void ReadPages(Stream stream, Album album, int numberOfPages, float screenDPI)
        {
            // A template holds exactly one page: one page is added, read, and removed again if
            // reading failed.
            if (album is Template)
            {
                var page = album.AddPage(true, false);

                if (!ReadPage(stream, album, page, screenDPI))
                {
                    album.DeletePage(page, true);
                }

                return;
            }

            // Counts only pages read successfully; it is the first argument of every callback.
            var pagesRead = 0;

            if (ReadPagesStart != null)
            {
                ReadPagesStart(pagesRead, numberOfPages);
            }

            // numberOfPages does not bound the loop. It ends when a page search runs off the end
            // of the stream, and the empty page added for that last attempt is deleted below.
            while (stream.Position < stream.Length)
            {
                // New pages are always appended after the current last page, so pages keep file
                // order.
                var pageBefore = album.PageList.Count == 0 ? null : album.PageList.Last();
                var page = new Page(album.DefaultAlbumSettings);

                // The page is added before reading so the objects read into it belong to the album
                // at once.
                album.AddPage(page, pageBefore, false, true, false);

                // A false return stops reading at once, before this page's data is read.
                if (ReadPageBefore != null && !ReadPageBefore(pagesRead, numberOfPages))
                {
                    break;
                }

                // ReadPage fails when no PageData block with version 1 is found; the page just
                // added is removed and the loop tests the stream position again.
                if (!ReadPage(stream, album, page, screenDPI))
                {
                    album.DeletePage(page, true);
                }
                else
                {
                    // Counted before ReadPageAfter is called, so the callback sees the total
                    // including this page.
                    pagesRead++;

                    if (ReadPageAfter != null && !ReadPageAfter(pagesRead, numberOfPages))
                    {
                        break;
                    }
                }
            }

            // Runs after a normal end and after either callback stopped the loop.
            if (ReadPagesEnd != null)
            {
                ReadPagesEnd(pagesRead, numberOfPages);
            }
        }

        /// <summary>
        /// Same mapping as ReadAlbum_1 plus document properties from the header. Pages here are
        /// read with templateDPI rather than albumDPI.
        /// </summary>
        protected static void ReadAlbum_2(Stream stream, Album album, float albumDPI, float templateDPI, float settingsDPI)
        {
            AlbumData_2 albumData = (AlbumData_2)SAS.LegacyUtil.ReadStruct(stream, typeof(AlbumData_2));

            album.PageScale = (float)albumData.Scale;

            album.PaperName = albumData.PaperSize_64;

            album.DefaultAlbumSettings.Landscape = (albumData.PaperOrientation == PrinterOrientationEnum.poLandscape);
            album.DefaultAlbumSettings.MarginBottom = Util.PixelToMM(albumData.MarginBottom, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MarginLeft = Util.PixelToMM(albumData.MarginLeft, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MarginRight = Util.PixelToMM(albumData.MarginRight, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MarginTop = Util.PixelToMM(albumData.MarginTop, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MirrorMargins = albumData.MirrorMargins;
            album.DefaultAlbumSettings.PageHeight = Util.PixelToMM(albumData.PaperHeight, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.PageWidth = Util.PixelToMM(albumData.PaperWidth, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.PageRenumberOption = albumData.RenumberCondition == 0 ? SAS.PageRenumberOptionEnum.Never :
                albumData.RenumberCondition == 1 ? SAS.PageRenumberOptionEnum.Always : albumData.RenumberCondition == 2 ?
                SAS.PageRenumberOptionEnum.WhenConfirmed : SAS.PageRenumberOptionEnum.Always;
            album.DefaultAlbumSettings.PageType = (albumData.FirstPage == LegacyUtil.PageTypeEnum.ptLeft ?
                SAS.PageTypeEnum.ptLeft : SAS.PageTypeEnum.ptRight);
            album.DefaultAlbumSettings.RawKind = -1;
            album.DefaultAlbumSettings.ShowGrid = albumData.ShowGrid;
            album.DefaultAlbumSettings.ShowSnapLines = !albumData.HideSnapLines;
            album.DefaultAlbumSettings.SnapToGrid = albumData.SnapToGrid;

            album.DefaultBorderSettings.CornerId = ConvertCornerStyle(albumData.BorderCornerStyle);
            album.DefaultBorderSettings.CornerSize = SAS.Util.PixelToMM(albumData.BorderCornerSize, settingsDPI, albumData.Scale);
            album.DefaultBorderSettings.HideBorderOnOverlap = false;
            album.DefaultBorderSettings.PenColor = albumData.BorderColor;
            album.DefaultBorderSettings.PenDashStyle = ConvertPenStyle(albumData.BorderStyle);
            album.DefaultBorderSettings.PenWidth = albumData.BorderWidth;

            album.DefaultLabelBottomSettings.Angle = 0;
            album.DefaultLabelBottomSettings.FontColor = albumData.BottomFontColor;
            album.DefaultLabelBottomSettings.FontFamily = albumData.BottomFontName_80;
            album.DefaultLabelBottomSettings.FontSize = albumData.BottomFontSize;
            album.DefaultLabelBottomSettings.Bold = HasBold(albumData.BottomFontStyle);
            album.DefaultLabelBottomSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.BottomHorzAlignment);
            album.DefaultLabelBottomSettings.Italic = HasItalic(albumData.BottomFontStyle);
            album.DefaultLabelBottomSettings.Strikeout = HasStrikeout(albumData.BottomFontStyle);
            album.DefaultLabelBottomSettings.TextPositionHorz = ConvertTextPositionHorz(albumData.BottomHorzPosition);
            album.DefaultLabelBottomSettings.TextPositionVert = ConvertTextPositionVert(albumData.BottomVertPosition);
            album.DefaultLabelBottomSettings.Underline = HasUnderline(albumData.BottomFontStyle);

            album.DefaultLabelMiddleSettings.Angle = 0;
            album.DefaultLabelMiddleSettings.FontColor = albumData.InnerFontColor;
            album.DefaultLabelMiddleSettings.FontFamily = albumData.InnerFontName_80;
            album.DefaultLabelMiddleSettings.FontSize = albumData.InnerFontSize;
            album.DefaultLabelMiddleSettings.Bold = HasBold(albumData.InnerFontStyle);
            album.DefaultLabelMiddleSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.InnerHorzAlignment);
            album.DefaultLabelMiddleSettings.Italic = HasItalic(albumData.InnerFontStyle);
            album.DefaultLabelMiddleSettings.Strikeout = HasStrikeout(albumData.InnerFontStyle);
            album.DefaultLabelMiddleSettings.TextPositionHorz = ConvertTextPositionHorz(albumData.InnerHorzPosition);
            album.DefaultLabelMiddleSettings.TextPositionVert = ConvertTextPositionVert(albumData.InnerVertPosition);
            album.DefaultLabelMiddleSettings.Underline = HasUnderline(albumData.InnerFontStyle);

            album.DefaultLabelTopSettings.Angle = 0;
            album.DefaultLabelTopSettings.FontColor = albumData.TopFontColor;
            album.DefaultLabelTopSettings.FontFamily = albumData.TopFontName_80;
            album.DefaultLabelTopSettings.FontSize = albumData.TopFontSize;
            album.DefaultLabelTopSettings.Bold = HasBold(albumData.TopFontStyle);
            album.DefaultLabelTopSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.TopHorzAlignment);
            album.DefaultLabelTopSettings.Italic = HasItalic(albumData.TopFontStyle);
            album.DefaultLabelTopSettings.Strikeout = HasStrikeout(albumData.TopFontStyle);
            album.DefaultLabelTopSettings.TextPositionHorz = ConvertTextPositionHorz(albumData.TopHorzPosition);
            album.DefaultLabelTopSettings.TextPositionVert = ConvertTextPositionVert(albumData.TopVertPosition);
            album.DefaultLabelTopSettings.Underline = HasUnderline(albumData.TopFontStyle);

            album.DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampHorizontal = Util.PixelToMM(albumData.HorzBorderSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampVertical = Util.PixelToMM(albumData.VertBorderSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenGroupsHorizontal = Util.PixelToMM(albumData.HorzSeriesSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenGroupsVertical = Util.PixelToMM(albumData.VertSeriesSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenStampsHorizontal = Util.PixelToMM(albumData.HorzStampSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenStampsVertical = Util.PixelToMM(albumData.VertStampSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLineSettings.PenColor = albumData.LineColor;
            album.DefaultLineSettings.PenDashStyle = ConvertPenStyle(albumData.LineStyle);
            album.DefaultLineSettings.PenWidth = albumData.LineWidth;

            album.DefaultPageNumberSettings.FontColor = albumData.PagenrFontColor;
            album.DefaultPageNumberSettings.FontFamily = albumData.PagenrFontName_80;
            album.DefaultPageNumberSettings.FontSize = albumData.PagenrFontSize;
            album.DefaultPageNumberSettings.Bold = HasBold(albumData.PagenrFontStyle);
            album.DefaultPageNumberSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.PagenrHorzAlignment);
            album.DefaultPageNumberSettings.Italic = HasItalic(albumData.PagenrFontStyle);
            album.DefaultPageNumberSettings.Strikeout = HasStrikeout(albumData.PagenrFontStyle);
            album.DefaultPageNumberSettings.Underline = HasUnderline(albumData.PagenrFontStyle);

            album.DefaultPictureSettings.ImageStyle = ConvertPictureStyle(albumData.FreePicPictureStyle);
            album.DefaultPictureSettings.IsAspectRatioFixed = albumData.FreePicFixedAspectRatio;

            album.DefaultStampDiamondSettings.BackColorRectObj = Color.Transparent;
            album.DefaultStampDiamondSettings.DistanceLabelBottomMM = Util.PixelToMM(albumData.DistanceBottomLabel, settingsDPI,
                albumData.Scale);
            album.DefaultStampDiamondSettings.DistanceLabelTopMM = Util.PixelToMM(albumData.DistanceTopLabel, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.ImageStyle = ConvertPictureStyle(albumData.PictureStyle);
            album.DefaultStampDiamondSettings.InnerMarginBottom = Util.PixelToMM(albumData.InnerBorderWidth, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.InnerMarginLeft = Util.PixelToMM(albumData.InnerBorderWidth, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.InnerMarginRight = Util.PixelToMM(albumData.InnerBorderWidth, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.InnerMarginTop = Util.PixelToMM(albumData.InnerBorderWidth, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.IsAspectRatioFixed = albumData.FixedAspectRatio;
            album.DefaultStampDiamondSettings.PenColor = albumData.StampLineColor;
            album.DefaultStampDiamondSettings.PenDashStyle = ConvertPenStyle(albumData.StampLineStyle);
            album.DefaultStampDiamondSettings.PenWidth = albumData.StampLineWidth;

            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampOvalSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampPolygonSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampPolylineSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampRectSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampTriangleSettings);

            album.DefaultTextSettings.Angle = 0;
            album.DefaultTextSettings.FontColor = albumData.TextFontColor;
            album.DefaultTextSettings.FontFamily = albumData.TextFontName_80;
            album.DefaultTextSettings.FontSize = albumData.TextFontSize;
            album.DefaultTextSettings.Bold = HasBold(albumData.TextFontStyle);
            album.DefaultTextSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.TextHorzAlignment);
            album.DefaultTextSettings.Italic = HasItalic(albumData.TextFontStyle);
            album.DefaultTextSettings.Strikeout = HasStrikeout(albumData.TextFontStyle);
            album.DefaultTextSettings.Underline = HasUnderline(albumData.TextFontStyle);

            album.DefaultStampPolygonSettings.Angle = RadToDeg(albumData.PolygonAngle);
            album.DefaultStampPolygonSettings.PolygonOrientation = ConvertPolygonOrientation(albumData.PolygonOrientation);
            album.DefaultStampPolygonSettings.NrOfAngles = albumData.PolygonAngles;

            album.DefaultStampTriangleSettings.TriangleOrientation = ConvertTriangleOrientation(albumData.TriangleOrientation);

            // Document properties exist from version 2 onward; each string is a fixed-length field
            // with zero bytes removed.
            album.Title = albumData.Title_256;
            album.Subject = albumData.Subject_256;
            album.Author = albumData.Author_256;
            // Seconds from the fixed origin in SecondsToDateTime; 86400 gives one day after it.
            album.CreateDateTime = SecondsToDateTime(albumData.Created);
            // A value of 0 or less means the album was never printed, so PrintDateTime is left as
            // it was.
            if (albumData.Printed > 0)
            {
                album.PrintDateTime = SecondsToDateTime(albumData.Printed);
            }
            album.LastSavedBy = albumData.LastSavedBy_256;
            album.RevisionNumber = albumData.RevisionNumber;
            // Whole seconds, so 3600 gives one hour.
            album.TotalEditingTime = TimeSpan.FromSeconds(albumData.TotalEditingTime);
            album.Description = albumData.Description_1000;

            if (!string.IsNullOrEmpty(albumData.TemplateName_256))
            {
                album.Template = new Template();
                album.Template.Filename = albumData.TemplateName_256;
                ReadAlbum(stream, album.Template, albumDPI, templateDPI, settingsDPI);
            }

            // Pages use templateDPI, which _OpenAlbum sets to the album DPI when the file has no
            // template.
            ReadPages(stream, album, albumData.NumberOfPages, templateDPI);
        }

        /// <summary>
        /// Identical mapping to ReadAlbum_2; DistanceInnerLabel, added in version 3, is read with
        /// the header but not assigned.
        /// </summary>
        protected static void ReadAlbum_3(Stream stream, Album album, float albumDPI, float templateDPI, float settingsDPI)
        {
            AlbumData_3 albumData = (AlbumData_3)SAS.LegacyUtil.ReadStruct(stream, typeof(AlbumData_3));

            album.PageScale = (float)albumData.Scale;

            album.PaperName = albumData.PaperSize_64;

            album.DefaultAlbumSettings.Landscape = (albumData.PaperOrientation == PrinterOrientationEnum.poLandscape);
            album.DefaultAlbumSettings.MarginBottom = Util.PixelToMM(albumData.MarginBottom, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MarginLeft = Util.PixelToMM(albumData.MarginLeft, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MarginRight = Util.PixelToMM(albumData.MarginRight, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MarginTop = Util.PixelToMM(albumData.MarginTop, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MirrorMargins = albumData.MirrorMargins;
            album.DefaultAlbumSettings.PageHeight = Util.PixelToMM(albumData.PaperHeight, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.PageWidth = Util.PixelToMM(albumData.PaperWidth, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.PageRenumberOption = albumData.RenumberCondition == 0 ? SAS.PageRenumberOptionEnum.Never :
                albumData.RenumberCondition == 1 ? SAS.PageRenumberOptionEnum.Always : albumData.RenumberCondition == 2 ?
                SAS.PageRenumberOptionEnum.WhenConfirmed : SAS.PageRenumberOptionEnum.Always;
            album.DefaultAlbumSettings.PageType = (albumData.FirstPage == LegacyUtil.PageTypeEnum.ptLeft ?
                SAS.PageTypeEnum.ptLeft : SAS.PageTypeEnum.ptRight);
            album.DefaultAlbumSettings.RawKind = -1;
            album.DefaultAlbumSettings.ShowGrid = albumData.ShowGrid;
            album.DefaultAlbumSettings.ShowSnapLines = !albumData.HideSnapLines;
            album.DefaultAlbumSettings.SnapToGrid = albumData.SnapToGrid;

            album.DefaultBorderSettings.CornerId = ConvertCornerStyle(albumData.BorderCornerStyle);
            album.DefaultBorderSettings.CornerSize = SAS.Util.PixelToMM(albumData.BorderCornerSize, settingsDPI, albumData.Scale);
            album.DefaultBorderSettings.HideBorderOnOverlap = false;
            album.DefaultBorderSettings.PenColor = albumData.BorderColor;
            album.DefaultBorderSettings.PenDashStyle = ConvertPenStyle(albumData.BorderStyle);
            album.DefaultBorderSettings.PenWidth = albumData.BorderWidth;

            album.DefaultLabelBottomSettings.Angle = 0;
            album.DefaultLabelBottomSettings.FontColor = albumData.BottomFontColor;
            album.DefaultLabelBottomSettings.FontFamily = albumData.BottomFontName_80;
            album.DefaultLabelBottomSettings.FontSize = albumData.BottomFontSize;
            album.DefaultLabelBottomSettings.Bold = HasBold(albumData.BottomFontStyle);
            album.DefaultLabelBottomSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.BottomHorzAlignment);
            album.DefaultLabelBottomSettings.Italic = HasItalic(albumData.BottomFontStyle);
            album.DefaultLabelBottomSettings.Strikeout = HasStrikeout(albumData.BottomFontStyle);
            album.DefaultLabelBottomSettings.TextPositionHorz = ConvertTextPositionHorz(albumData.BottomHorzPosition);
            album.DefaultLabelBottomSettings.TextPositionVert = ConvertTextPositionVert(albumData.BottomVertPosition);
            album.DefaultLabelBottomSettings.Underline = HasUnderline(albumData.BottomFontStyle);

            album.DefaultLabelMiddleSettings.Angle = 0;
            album.DefaultLabelMiddleSettings.FontColor = albumData.InnerFontColor;
            album.DefaultLabelMiddleSettings.FontFamily = albumData.InnerFontName_80;
            album.DefaultLabelMiddleSettings.FontSize = albumData.InnerFontSize;
            album.DefaultLabelMiddleSettings.Bold = HasBold(albumData.InnerFontStyle);
            album.DefaultLabelMiddleSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.InnerHorzAlignment);
            album.DefaultLabelMiddleSettings.Italic = HasItalic(albumData.InnerFontStyle);
            album.DefaultLabelMiddleSettings.Strikeout = HasStrikeout(albumData.InnerFontStyle);
            album.DefaultLabelMiddleSettings.TextPositionHorz = ConvertTextPositionHorz(albumData.InnerHorzPosition);
            album.DefaultLabelMiddleSettings.TextPositionVert = ConvertTextPositionVert(albumData.InnerVertPosition);
            album.DefaultLabelMiddleSettings.Underline = HasUnderline(albumData.InnerFontStyle);

            album.DefaultLabelTopSettings.Angle = 0;
            album.DefaultLabelTopSettings.FontColor = albumData.TopFontColor;
            album.DefaultLabelTopSettings.FontFamily = albumData.TopFontName_80;
            album.DefaultLabelTopSettings.FontSize = albumData.TopFontSize;
            album.DefaultLabelTopSettings.Bold = HasBold(albumData.TopFontStyle);
            album.DefaultLabelTopSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.TopHorzAlignment);
            album.DefaultLabelTopSettings.Italic = HasItalic(albumData.TopFontStyle);
            album.DefaultLabelTopSettings.Strikeout = HasStrikeout(albumData.TopFontStyle);
            album.DefaultLabelTopSettings.TextPositionHorz = ConvertTextPositionHorz(albumData.TopHorzPosition);
            album.DefaultLabelTopSettings.TextPositionVert = ConvertTextPositionVert(albumData.TopVertPosition);
            album.DefaultLabelTopSettings.Underline = HasUnderline(albumData.TopFontStyle);

            album.DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampHorizontal = Util.PixelToMM(albumData.HorzBorderSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampVertical = Util.PixelToMM(albumData.VertBorderSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenGroupsHorizontal = Util.PixelToMM(albumData.HorzSeriesSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenGroupsVertical = Util.PixelToMM(albumData.VertSeriesSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenStampsHorizontal = Util.PixelToMM(albumData.HorzStampSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenStampsVertical = Util.PixelToMM(albumData.VertStampSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLineSettings.PenColor = albumData.LineColor;
            album.DefaultLineSettings.PenDashStyle = ConvertPenStyle(albumData.LineStyle);
            album.DefaultLineSettings.PenWidth = albumData.LineWidth;

            album.DefaultPageNumberSettings.FontColor = albumData.PagenrFontColor;
            album.DefaultPageNumberSettings.FontFamily = albumData.PagenrFontName_80;
            album.DefaultPageNumberSettings.FontSize = albumData.PagenrFontSize;
            album.DefaultPageNumberSettings.Bold = HasBold(albumData.PagenrFontStyle);
            album.DefaultPageNumberSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.PagenrHorzAlignment);
            album.DefaultPageNumberSettings.Italic = HasItalic(albumData.PagenrFontStyle);
            album.DefaultPageNumberSettings.Strikeout = HasStrikeout(albumData.PagenrFontStyle);
            album.DefaultPageNumberSettings.Underline = HasUnderline(albumData.PagenrFontStyle);

            album.DefaultPictureSettings.ImageStyle = ConvertPictureStyle(albumData.FreePicPictureStyle);
            album.DefaultPictureSettings.IsAspectRatioFixed = albumData.FreePicFixedAspectRatio;

            album.DefaultStampDiamondSettings.BackColorRectObj = Color.Transparent;
            album.DefaultStampDiamondSettings.DistanceLabelBottomMM = Util.PixelToMM(albumData.DistanceBottomLabel, settingsDPI,
                albumData.Scale);
            album.DefaultStampDiamondSettings.DistanceLabelTopMM = Util.PixelToMM(albumData.DistanceTopLabel, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.ImageStyle = ConvertPictureStyle(albumData.PictureStyle);
            album.DefaultStampDiamondSettings.InnerMarginBottom = Util.PixelToMM(albumData.InnerBorderWidth, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.InnerMarginLeft = Util.PixelToMM(albumData.InnerBorderWidth, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.InnerMarginRight = Util.PixelToMM(albumData.InnerBorderWidth, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.InnerMarginTop = Util.PixelToMM(albumData.InnerBorderWidth, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.IsAspectRatioFixed = albumData.FixedAspectRatio;
            album.DefaultStampDiamondSettings.PenColor = albumData.StampLineColor;
            album.DefaultStampDiamondSettings.PenDashStyle = ConvertPenStyle(albumData.StampLineStyle);
            album.DefaultStampDiamondSettings.PenWidth = albumData.StampLineWidth;

            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampOvalSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampPolygonSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampPolylineSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampRectSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampTriangleSettings);

            album.DefaultTextSettings.Angle = 0;
            album.DefaultTextSettings.FontColor = albumData.TextFontColor;
            album.DefaultTextSettings.FontFamily = albumData.TextFontName_80;
            album.DefaultTextSettings.FontSize = albumData.TextFontSize;
            album.DefaultTextSettings.Bold = HasBold(albumData.TextFontStyle);
            album.DefaultTextSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.TextHorzAlignment);
            album.DefaultTextSettings.Italic = HasItalic(albumData.TextFontStyle);
            album.DefaultTextSettings.Strikeout = HasStrikeout(albumData.TextFontStyle);
            album.DefaultTextSettings.Underline = HasUnderline(albumData.TextFontStyle);

            album.DefaultStampPolygonSettings.Angle = RadToDeg(albumData.PolygonAngle);
            album.DefaultStampPolygonSettings.PolygonOrientation = ConvertPolygonOrientation(albumData.PolygonOrientation);
            album.DefaultStampPolygonSettings.NrOfAngles = albumData.PolygonAngles;

            album.DefaultStampTriangleSettings.TriangleOrientation = ConvertTriangleOrientation(albumData.TriangleOrientation);

            album.Title = albumData.Title_256;
            album.Subject = albumData.Subject_256;
            album.Author = albumData.Author_256;
            album.CreateDateTime = SecondsToDateTime(albumData.Created);
            if (albumData.Printed > 0)
            {
                album.PrintDateTime = SecondsToDateTime(albumData.Printed);
            }
            album.LastSavedBy = albumData.LastSavedBy_256;
            album.RevisionNumber = albumData.RevisionNumber;
            album.TotalEditingTime = TimeSpan.FromSeconds(albumData.TotalEditingTime);
            album.Description = albumData.Description_1000;

            if (!string.IsNullOrEmpty(albumData.TemplateName_256))
            {
                album.Template = new Template();
                album.Template.Filename = albumData.TemplateName_256;
                ReadAlbum(stream, album.Template, albumDPI, templateDPI, settingsDPI);
            }

            ReadPages(stream, album, albumData.NumberOfPages, templateDPI);
        }

        /// <summary>
        /// Same mapping as ReadAlbum_3. The smooth-resize flags new in version 4 only change the
        /// header layout; they are not assigned.
        /// </summary>
        protected static void ReadAlbum_4(Stream stream, Album album, float albumDPI, float templateDPI, float settingsDPI)
        {
            AlbumData_4 albumData = (AlbumData_4)SAS.LegacyUtil.ReadStruct(stream, typeof(AlbumData_4));

            album.PageScale = (float)albumData.Scale;

            album.PaperName = albumData.PaperSize_64;

            album.DefaultAlbumSettings.Landscape = (albumData.PaperOrientation == PrinterOrientationEnum.poLandscape);
            album.DefaultAlbumSettings.MarginBottom = Util.PixelToMM(albumData.MarginBottom, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MarginLeft = Util.PixelToMM(albumData.MarginLeft, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MarginRight = Util.PixelToMM(albumData.MarginRight, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MarginTop = Util.PixelToMM(albumData.MarginTop, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MirrorMargins = albumData.MirrorMargins;
            album.DefaultAlbumSettings.PageHeight = Util.PixelToMM(albumData.PaperHeight, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.PageWidth = Util.PixelToMM(albumData.PaperWidth, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.PageRenumberOption = albumData.RenumberCondition == 0 ? SAS.PageRenumberOptionEnum.Never :
                albumData.RenumberCondition == 1 ? SAS.PageRenumberOptionEnum.Always : albumData.RenumberCondition == 2 ?
                SAS.PageRenumberOptionEnum.WhenConfirmed : SAS.PageRenumberOptionEnum.Always;
            album.DefaultAlbumSettings.PageType = (albumData.FirstPage == LegacyUtil.PageTypeEnum.ptLeft ?
                SAS.PageTypeEnum.ptLeft : SAS.PageTypeEnum.ptRight);
            album.DefaultAlbumSettings.RawKind = -1;
            album.DefaultAlbumSettings.ShowGrid = albumData.ShowGrid;
            album.DefaultAlbumSettings.ShowSnapLines = !albumData.HideSnapLines;
            album.DefaultAlbumSettings.SnapToGrid = albumData.SnapToGrid;

            album.DefaultBorderSettings.CornerId = ConvertCornerStyle(albumData.BorderCornerStyle);
            album.DefaultBorderSettings.CornerSize = SAS.Util.PixelToMM(albumData.BorderCornerSize, settingsDPI, albumData.Scale);
            album.DefaultBorderSettings.HideBorderOnOverlap = false;
            album.DefaultBorderSettings.PenColor = albumData.BorderColor;
            album.DefaultBorderSettings.PenDashStyle = ConvertPenStyle(albumData.BorderStyle);
            album.DefaultBorderSettings.PenWidth = albumData.BorderWidth;

            album.DefaultLabelBottomSettings.Angle = 0;
            album.DefaultLabelBottomSettings.FontColor = albumData.BottomFontColor;
            album.DefaultLabelBottomSettings.FontFamily = albumData.BottomFontName_80;
            album.DefaultLabelBottomSettings.FontSize = albumData.BottomFontSize;
            album.DefaultLabelBottomSettings.Bold = HasBold(albumData.BottomFontStyle);
            album.DefaultLabelBottomSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.BottomHorzAlignment);
            album.DefaultLabelBottomSettings.Italic = HasItalic(albumData.BottomFontStyle);
            album.DefaultLabelBottomSettings.Strikeout = HasStrikeout(albumData.BottomFontStyle);
            album.DefaultLabelBottomSettings.TextPositionHorz = ConvertTextPositionHorz(albumData.BottomHorzPosition);
            album.DefaultLabelBottomSettings.TextPositionVert = ConvertTextPositionVert(albumData.BottomVertPosition);
            album.DefaultLabelBottomSettings.Underline = HasUnderline(albumData.BottomFontStyle);

            album.DefaultLabelMiddleSettings.Angle = 0;
            album.DefaultLabelMiddleSettings.FontColor = albumData.InnerFontColor;
            album.DefaultLabelMiddleSettings.FontFamily = albumData.InnerFontName_80;
            album.DefaultLabelMiddleSettings.FontSize = albumData.InnerFontSize;
            album.DefaultLabelMiddleSettings.Bold = HasBold(albumData.InnerFontStyle);
            album.DefaultLabelMiddleSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.InnerHorzAlignment);
            album.DefaultLabelMiddleSettings.Italic = HasItalic(albumData.InnerFontStyle);
            album.DefaultLabelMiddleSettings.Strikeout = HasStrikeout(albumData.InnerFontStyle);
            album.DefaultLabelMiddleSettings.TextPositionHorz = ConvertTextPositionHorz(albumData.InnerHorzPosition);
            album.DefaultLabelMiddleSettings.TextPositionVert = ConvertTextPositionVert(albumData.InnerVertPosition);
            album.DefaultLabelMiddleSettings.Underline = HasUnderline(albumData.InnerFontStyle);

            album.DefaultLabelTopSettings.Angle = 0;
            album.DefaultLabelTopSettings.FontColor = albumData.TopFontColor;
            album.DefaultLabelTopSettings.FontFamily = albumData.TopFontName_80;
            album.DefaultLabelTopSettings.FontSize = albumData.TopFontSize;
            album.DefaultLabelTopSettings.Bold = HasBold(albumData.TopFontStyle);
            album.DefaultLabelTopSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.TopHorzAlignment);
            album.DefaultLabelTopSettings.Italic = HasItalic(albumData.TopFontStyle);
            album.DefaultLabelTopSettings.Strikeout = HasStrikeout(albumData.TopFontStyle);
            album.DefaultLabelTopSettings.TextPositionHorz = ConvertTextPositionHorz(albumData.TopHorzPosition);
            album.DefaultLabelTopSettings.TextPositionVert = ConvertTextPositionVert(albumData.TopVertPosition);
            album.DefaultLabelTopSettings.Underline = HasUnderline(albumData.TopFontStyle);

            album.DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampHorizontal = Util.PixelToMM(albumData.HorzBorderSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampVertical = Util.PixelToMM(albumData.VertBorderSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenGroupsHorizontal = Util.PixelToMM(albumData.HorzSeriesSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenGroupsVertical = Util.PixelToMM(albumData.VertSeriesSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenStampsHorizontal = Util.PixelToMM(albumData.HorzStampSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenStampsVertical = Util.PixelToMM(albumData.VertStampSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLineSettings.PenColor = albumData.LineColor;
            album.DefaultLineSettings.PenDashStyle = ConvertPenStyle(albumData.LineStyle);
            album.DefaultLineSettings.PenWidth = albumData.LineWidth;

            album.DefaultPageNumberSettings.FontColor = albumData.PagenrFontColor;
            album.DefaultPageNumberSettings.FontFamily = albumData.PagenrFontName_80;
            album.DefaultPageNumberSettings.FontSize = albumData.PagenrFontSize;
            album.DefaultPageNumberSettings.Bold = HasBold(albumData.PagenrFontStyle);
            album.DefaultPageNumberSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.PagenrHorzAlignment);
            album.DefaultPageNumberSettings.Italic = HasItalic(albumData.PagenrFontStyle);
            album.DefaultPageNumberSettings.Strikeout = HasStrikeout(albumData.PagenrFontStyle);
            album.DefaultPageNumberSettings.Underline = HasUnderline(albumData.PagenrFontStyle);

            album.DefaultPictureSettings.ImageStyle = ConvertPictureStyle(albumData.FreePicPictureStyle);
            album.DefaultPictureSettings.IsAspectRatioFixed = albumData.FreePicFixedAspectRatio;

            album.DefaultStampDiamondSettings.BackColorRectObj = Color.Transparent;
            album.DefaultStampDiamondSettings.DistanceLabelBottomMM = Util.PixelToMM(albumData.DistanceBottomLabel, settingsDPI,
                albumData.Scale);
            album.DefaultStampDiamondSettings.DistanceLabelTopMM = Util.PixelToMM(albumData.DistanceTopLabel, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.ImageStyle = ConvertPictureStyle(albumData.PictureStyle);
            album.DefaultStampDiamondSettings.InnerMarginBottom = Util.PixelToMM(albumData.InnerBorderWidth, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.InnerMarginLeft = Util.PixelToMM(albumData.InnerBorderWidth, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.InnerMarginRight = Util.PixelToMM(albumData.InnerBorderWidth, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.InnerMarginTop = Util.PixelToMM(albumData.InnerBorderWidth, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.IsAspectRatioFixed = albumData.FixedAspectRatio;
            album.DefaultStampDiamondSettings.PenColor = albumData.StampLineColor;
            album.DefaultStampDiamondSettings.PenDashStyle = ConvertPenStyle(albumData.StampLineStyle);
            album.DefaultStampDiamondSettings.PenWidth = albumData.StampLineWidth;

            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampOvalSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampPolygonSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampPolylineSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampRectSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampTriangleSettings);

            album.DefaultTextSettings.Angle = 0;
            album.DefaultTextSettings.FontColor = albumData.TextFontColor;
            album.DefaultTextSettings.FontFamily = albumData.TextFontName_80;
            album.DefaultTextSettings.FontSize = albumData.TextFontSize;
            album.DefaultTextSettings.Bold = HasBold(albumData.TextFontStyle);
            album.DefaultTextSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.TextHorzAlignment);
            album.DefaultTextSettings.Italic = HasItalic(albumData.TextFontStyle);
            album.DefaultTextSettings.Strikeout = HasStrikeout(albumData.TextFontStyle);
            album.DefaultTextSettings.Underline = HasUnderline(albumData.TextFontStyle);

            album.DefaultStampPolygonSettings.Angle = RadToDeg(albumData.PolygonAngle);
            album.DefaultStampPolygonSettings.PolygonOrientation = ConvertPolygonOrientation(albumData.PolygonOrientation);
            album.DefaultStampPolygonSettings.NrOfAngles = albumData.PolygonAngles;

            album.DefaultStampTriangleSettings.TriangleOrientation = ConvertTriangleOrientation(albumData.TriangleOrientation);

            album.Title = albumData.Title_256;
            album.Subject = albumData.Subject_256;
            album.Author = albumData.Author_256;
            album.CreateDateTime = SecondsToDateTime(albumData.Created);
            if (albumData.Printed > 0)
            {
                album.PrintDateTime = SecondsToDateTime(albumData.Printed);
            }
            album.LastSavedBy = albumData.LastSavedBy_256;
            album.RevisionNumber = albumData.RevisionNumber;
            album.TotalEditingTime = TimeSpan.FromSeconds(albumData.TotalEditingTime);
            album.Description = albumData.Description_1000;

            if (!string.IsNullOrEmpty(albumData.TemplateName_256))
            {
                album.Template = new Template();
                album.Template.Filename = albumData.TemplateName_256;
                ReadAlbum(stream, album.Template, albumDPI, templateDPI, settingsDPI);
            }

            ReadPages(stream, album, albumData.NumberOfPages, templateDPI);
        }

        /// <summary>
        /// Same mapping as ReadAlbum_4, except that the border, line and stamp pen widths are
        /// doubles in this version and are cast to float.
        /// </summary>
        protected static void ReadAlbum_5(Stream stream, Album album, float albumDPI, float templateDPI, float settingsDPI)
        {
            AlbumData_5 albumData = (AlbumData_5)SAS.LegacyUtil.ReadStruct(stream, typeof(AlbumData_5));

            album.PageScale = (float)albumData.Scale;

            album.PaperName = albumData.PaperSize_64;

            album.DefaultAlbumSettings.Landscape = (albumData.PaperOrientation == PrinterOrientationEnum.poLandscape);
            album.DefaultAlbumSettings.MarginBottom = Util.PixelToMM(albumData.MarginBottom, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MarginLeft = Util.PixelToMM(albumData.MarginLeft, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MarginRight = Util.PixelToMM(albumData.MarginRight, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MarginTop = Util.PixelToMM(albumData.MarginTop, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MirrorMargins = albumData.MirrorMargins;
            album.DefaultAlbumSettings.PageHeight = Util.PixelToMM(albumData.PaperHeight, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.PageWidth = Util.PixelToMM(albumData.PaperWidth, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.PageRenumberOption = albumData.RenumberCondition == 0 ? SAS.PageRenumberOptionEnum.Never :
                albumData.RenumberCondition == 1 ? SAS.PageRenumberOptionEnum.Always : albumData.RenumberCondition == 2 ?
                SAS.PageRenumberOptionEnum.WhenConfirmed : SAS.PageRenumberOptionEnum.Always;
            album.DefaultAlbumSettings.PageType = (albumData.FirstPage == LegacyUtil.PageTypeEnum.ptLeft ?
                SAS.PageTypeEnum.ptLeft : SAS.PageTypeEnum.ptRight);
            album.DefaultAlbumSettings.RawKind = -1;
            album.DefaultAlbumSettings.ShowGrid = albumData.ShowGrid;
            album.DefaultAlbumSettings.ShowSnapLines = !albumData.HideSnapLines;
            album.DefaultAlbumSettings.SnapToGrid = albumData.SnapToGrid;

            album.DefaultBorderSettings.CornerId = ConvertCornerStyle(albumData.BorderCornerStyle);
            album.DefaultBorderSettings.CornerSize = SAS.Util.PixelToMM(albumData.BorderCornerSize, settingsDPI, albumData.Scale);
            album.DefaultBorderSettings.HideBorderOnOverlap = false;
            album.DefaultBorderSettings.PenColor = albumData.BorderColor;
            album.DefaultBorderSettings.PenDashStyle = ConvertPenStyle(albumData.BorderStyle);
            // Version 5 stores pen widths as doubles; the cast to float keeps fractional widths
            // such as 0.5.
            album.DefaultBorderSettings.PenWidth = (float)albumData.BorderWidth;
            album.DefaultLabelBottomSettings.Angle = 0;
            album.DefaultLabelBottomSettings.FontColor = albumData.BottomFontColor;
            album.DefaultLabelBottomSettings.FontFamily = albumData.BottomFontName_80;
            album.DefaultLabelBottomSettings.FontSize = albumData.BottomFontSize;
            album.DefaultLabelBottomSettings.Bold = HasBold(albumData.BottomFontStyle);
            album.DefaultLabelBottomSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.BottomHorzAlignment);
            album.DefaultLabelBottomSettings.Italic = HasItalic(albumData.BottomFontStyle);
            album.DefaultLabelBottomSettings.Strikeout = HasStrikeout(albumData.BottomFontStyle);
            album.DefaultLabelBottomSettings.TextPositionHorz = ConvertTextPositionHorz(albumData.BottomHorzPosition);
            album.DefaultLabelBottomSettings.TextPositionVert = ConvertTextPositionVert(albumData.BottomVertPosition);
            album.DefaultLabelBottomSettings.Underline = HasUnderline(albumData.BottomFontStyle);

            album.DefaultLabelMiddleSettings.Angle = 0;
            album.DefaultLabelMiddleSettings.FontColor = albumData.InnerFontColor;
            album.DefaultLabelMiddleSettings.FontFamily = albumData.InnerFontName_80;
            album.DefaultLabelMiddleSettings.FontSize = albumData.InnerFontSize;
            album.DefaultLabelMiddleSettings.Bold = HasBold(albumData.InnerFontStyle);
            album.DefaultLabelMiddleSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.InnerHorzAlignment);
            album.DefaultLabelMiddleSettings.Italic = HasItalic(albumData.InnerFontStyle);
            album.DefaultLabelMiddleSettings.Strikeout = HasStrikeout(albumData.InnerFontStyle);
            album.DefaultLabelMiddleSettings.TextPositionHorz = ConvertTextPositionHorz(albumData.InnerHorzPosition);
            album.DefaultLabelMiddleSettings.TextPositionVert = ConvertTextPositionVert(albumData.InnerVertPosition);
            album.DefaultLabelMiddleSettings.Underline = HasUnderline(albumData.InnerFontStyle);

            album.DefaultLabelTopSettings.Angle = 0;
            album.DefaultLabelTopSettings.FontColor = albumData.TopFontColor;
            album.DefaultLabelTopSettings.FontFamily = albumData.TopFontName_80;
            album.DefaultLabelTopSettings.FontSize = albumData.TopFontSize;
            album.DefaultLabelTopSettings.Bold = HasBold(albumData.TopFontStyle);
            album.DefaultLabelTopSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.TopHorzAlignment);
            album.DefaultLabelTopSettings.Italic = HasItalic(albumData.TopFontStyle);
            album.DefaultLabelTopSettings.Strikeout = HasStrikeout(albumData.TopFontStyle);
            album.DefaultLabelTopSettings.TextPositionHorz = ConvertTextPositionHorz(albumData.TopHorzPosition);
            album.DefaultLabelTopSettings.TextPositionVert = ConvertTextPositionVert(albumData.TopVertPosition);
            album.DefaultLabelTopSettings.Underline = HasUnderline(albumData.TopFontStyle);

            album.DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampHorizontal = Util.PixelToMM(albumData.HorzBorderSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampVertical = Util.PixelToMM(albumData.VertBorderSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenGroupsHorizontal = Util.PixelToMM(albumData.HorzSeriesSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenGroupsVertical = Util.PixelToMM(albumData.VertSeriesSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenStampsHorizontal = Util.PixelToMM(albumData.HorzStampSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenStampsVertical = Util.PixelToMM(albumData.VertStampSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLineSettings.PenColor = albumData.LineColor;
            album.DefaultLineSettings.PenDashStyle = ConvertPenStyle(albumData.LineStyle);
            album.DefaultLineSettings.PenWidth = (float)albumData.LineWidth;

            album.DefaultPageNumberSettings.FontColor = albumData.PagenrFontColor;
            album.DefaultPageNumberSettings.FontFamily = albumData.PagenrFontName_80;
            album.DefaultPageNumberSettings.FontSize = albumData.PagenrFontSize;
            album.DefaultPageNumberSettings.Bold = HasBold(albumData.PagenrFontStyle);
            album.DefaultPageNumberSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.PagenrHorzAlignment);
            album.DefaultPageNumberSettings.Italic = HasItalic(albumData.PagenrFontStyle);
            album.DefaultPageNumberSettings.Strikeout = HasStrikeout(albumData.PagenrFontStyle);
            album.DefaultPageNumberSettings.Underline = HasUnderline(albumData.PagenrFontStyle);

            album.DefaultPictureSettings.ImageStyle = ConvertPictureStyle(albumData.FreePicPictureStyle);
            album.DefaultPictureSettings.IsAspectRatioFixed = albumData.FreePicFixedAspectRatio;

            album.DefaultStampDiamondSettings.BackColorRectObj = Color.Transparent;
            album.DefaultStampDiamondSettings.DistanceLabelBottomMM = Util.PixelToMM(albumData.DistanceBottomLabel, settingsDPI,
                albumData.Scale);
            album.DefaultStampDiamondSettings.DistanceLabelTopMM = Util.PixelToMM(albumData.DistanceTopLabel, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.ImageStyle = ConvertPictureStyle(albumData.PictureStyle);
            album.DefaultStampDiamondSettings.InnerMarginBottom = Util.PixelToMM(albumData.InnerBorderWidth, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.InnerMarginLeft = Util.PixelToMM(albumData.InnerBorderWidth, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.InnerMarginRight = Util.PixelToMM(albumData.InnerBorderWidth, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.InnerMarginTop = Util.PixelToMM(albumData.InnerBorderWidth, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.IsAspectRatioFixed = albumData.FixedAspectRatio;
            album.DefaultStampDiamondSettings.PenColor = albumData.StampLineColor;
            album.DefaultStampDiamondSettings.PenDashStyle = ConvertPenStyle(albumData.StampLineStyle);
            album.DefaultStampDiamondSettings.PenWidth = (float)albumData.StampLineWidth;

            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampOvalSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampPolygonSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampPolylineSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampRectSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampTriangleSettings);

            album.DefaultTextSettings.Angle = 0;
            album.DefaultTextSettings.FontColor = albumData.TextFontColor;
            album.DefaultTextSettings.FontFamily = albumData.TextFontName_80;
            album.DefaultTextSettings.FontSize = albumData.TextFontSize;
            album.DefaultTextSettings.Bold = HasBold(albumData.TextFontStyle);
            album.DefaultTextSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.TextHorzAlignment);
            album.DefaultTextSettings.Italic = HasItalic(albumData.TextFontStyle);
            album.DefaultTextSettings.Strikeout = HasStrikeout(albumData.TextFontStyle);
            album.DefaultTextSettings.Underline = HasUnderline(albumData.TextFontStyle);

            album.DefaultStampPolygonSettings.Angle = RadToDeg(albumData.PolygonAngle);
            album.DefaultStampPolygonSettings.PolygonOrientation = ConvertPolygonOrientation(albumData.PolygonOrientation);
            album.DefaultStampPolygonSettings.NrOfAngles = albumData.PolygonAngles;

            album.DefaultStampTriangleSettings.TriangleOrientation = ConvertTriangleOrientation(albumData.TriangleOrientation);

            album.Title = albumData.Title_256;
            album.Subject = albumData.Subject_256;
            album.Author = albumData.Author_256;
            album.CreateDateTime = SecondsToDateTime(albumData.Created);
            if (albumData.Printed > 0)
            {
                album.PrintDateTime = SecondsToDateTime(albumData.Printed);
            }
            album.LastSavedBy = albumData.LastSavedBy_256;
            album.RevisionNumber = albumData.RevisionNumber;
            album.TotalEditingTime = TimeSpan.FromSeconds(albumData.TotalEditingTime);
            album.Description = albumData.Description_1000;

            if (!string.IsNullOrEmpty(albumData.TemplateName_256))
            {
                album.Template = new Template();
                album.Template.Filename = albumData.TemplateName_256;
                ReadAlbum(stream, album.Template, albumDPI, templateDPI, settingsDPI);
            }

            ReadPages(stream, album, albumData.NumberOfPages, templateDPI);
        }

        /// <summary>
        /// First version with a stored corner id, overlap flag, per-side inner margins and text and
        /// label angles; all of these now come from the file instead of fixed values.
        /// </summary>
        protected static void ReadAlbum_6(Stream stream, Album album, float albumDPI, float templateDPI, float settingsDPI)
        {
            AlbumData_6 albumData = (AlbumData_6)SAS.LegacyUtil.ReadStruct(stream, typeof(AlbumData_6));

            album.PageScale = (float)albumData.Scale;

            album.PaperName = albumData.PaperSize_64;

            album.DefaultAlbumSettings.Landscape = (albumData.PaperOrientation == PrinterOrientationEnum.poLandscape);
            album.DefaultAlbumSettings.MarginBottom = Util.PixelToMM(albumData.MarginBottom, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MarginLeft = Util.PixelToMM(albumData.MarginLeft, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MarginRight = Util.PixelToMM(albumData.MarginRight, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MarginTop = Util.PixelToMM(albumData.MarginTop, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MirrorMargins = albumData.MirrorMargins;
            album.DefaultAlbumSettings.PageHeight = Util.PixelToMM(albumData.PaperHeight, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.PageWidth = Util.PixelToMM(albumData.PaperWidth, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.PageRenumberOption = albumData.RenumberCondition == 0 ? SAS.PageRenumberOptionEnum.Never :
                albumData.RenumberCondition == 1 ? SAS.PageRenumberOptionEnum.Always : albumData.RenumberCondition == 2 ?
                SAS.PageRenumberOptionEnum.WhenConfirmed : SAS.PageRenumberOptionEnum.Always;
            album.DefaultAlbumSettings.PageType = (albumData.FirstPage == LegacyUtil.PageTypeEnum.ptLeft ?
                SAS.PageTypeEnum.ptLeft : SAS.PageTypeEnum.ptRight);
            album.DefaultAlbumSettings.RawKind = -1;
            album.DefaultAlbumSettings.ShowGrid = albumData.ShowGrid;
            album.DefaultAlbumSettings.ShowSnapLines = !albumData.HideSnapLines;
            album.DefaultAlbumSettings.SnapToGrid = albumData.SnapToGrid;

            // Stored as the id itself, so it is not passed through ConvertCornerStyle.
            album.DefaultBorderSettings.CornerId = albumData.BorderCornerId;
            album.DefaultBorderSettings.CornerSize = SAS.Util.PixelToMM(albumData.BorderCornerSize, settingsDPI, albumData.Scale);
            // Version 6 carries the overlap flag, so it no longer defaults to false.
            album.DefaultBorderSettings.HideBorderOnOverlap = albumData.HideOtherBorder;
            album.DefaultBorderSettings.PenColor = albumData.BorderColor;
            album.DefaultBorderSettings.PenDashStyle = ConvertPenStyle(albumData.BorderStyle);
            album.DefaultBorderSettings.PenWidth = (float)albumData.BorderWidth;

            // Angles are copied as stored, with no conversion, unlike the polygon angle, which
            // goes through RadToDeg.
            album.DefaultLabelBottomSettings.Angle = (float)albumData.BottomLabelAngle;
            album.DefaultLabelBottomSettings.FontColor = albumData.BottomFontColor;
            album.DefaultLabelBottomSettings.FontFamily = albumData.BottomFontName_80;
            album.DefaultLabelBottomSettings.FontSize = albumData.BottomFontSize;
            album.DefaultLabelBottomSettings.Bold = HasBold(albumData.BottomFontStyle);
            album.DefaultLabelBottomSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.BottomHorzAlignment);
            album.DefaultLabelBottomSettings.Italic = HasItalic(albumData.BottomFontStyle);
            album.DefaultLabelBottomSettings.Strikeout = HasStrikeout(albumData.BottomFontStyle);
            album.DefaultLabelBottomSettings.TextPositionHorz = ConvertTextPositionHorz(albumData.BottomHorzPosition);
            album.DefaultLabelBottomSettings.TextPositionVert = ConvertTextPositionVert(albumData.BottomVertPosition);
            album.DefaultLabelBottomSettings.Underline = HasUnderline(albumData.BottomFontStyle);

            album.DefaultLabelMiddleSettings.Angle = (float)albumData.InnerLabelAngle;
            album.DefaultLabelMiddleSettings.FontColor = albumData.InnerFontColor;
            album.DefaultLabelMiddleSettings.FontFamily = albumData.InnerFontName_80;
            album.DefaultLabelMiddleSettings.FontSize = albumData.InnerFontSize;
            album.DefaultLabelMiddleSettings.Bold = HasBold(albumData.InnerFontStyle);
            album.DefaultLabelMiddleSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.InnerHorzAlignment);
            album.DefaultLabelMiddleSettings.Italic = HasItalic(albumData.InnerFontStyle);
            album.DefaultLabelMiddleSettings.Strikeout = HasStrikeout(albumData.InnerFontStyle);
            album.DefaultLabelMiddleSettings.TextPositionHorz = ConvertTextPositionHorz(albumData.InnerHorzPosition);
            album.DefaultLabelMiddleSettings.TextPositionVert = ConvertTextPositionVert(albumData.InnerVertPosition);
            album.DefaultLabelMiddleSettings.Underline = HasUnderline(albumData.InnerFontStyle);

            album.DefaultLabelTopSettings.Angle = (float)albumData.TopLabelAngle;
            album.DefaultLabelTopSettings.FontColor = albumData.TopFontColor;
            album.DefaultLabelTopSettings.FontFamily = albumData.TopFontName_80;
            album.DefaultLabelTopSettings.FontSize = albumData.TopFontSize;
            album.DefaultLabelTopSettings.Bold = HasBold(albumData.TopFontStyle);
            album.DefaultLabelTopSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.TopHorzAlignment);
            album.DefaultLabelTopSettings.Italic = HasItalic(albumData.TopFontStyle);
            album.DefaultLabelTopSettings.Strikeout = HasStrikeout(albumData.TopFontStyle);
            album.DefaultLabelTopSettings.TextPositionHorz = ConvertTextPositionHorz(albumData.TopHorzPosition);
            album.DefaultLabelTopSettings.TextPositionVert = ConvertTextPositionVert(albumData.TopVertPosition);
            album.DefaultLabelTopSettings.Underline = HasUnderline(albumData.TopFontStyle);

            album.DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampHorizontal = Util.PixelToMM(albumData.HorzBorderSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampVertical = Util.PixelToMM(albumData.VertBorderSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenGroupsHorizontal = Util.PixelToMM(albumData.HorzSeriesSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenGroupsVertical = Util.PixelToMM(albumData.VertSeriesSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenStampsHorizontal = Util.PixelToMM(albumData.HorzStampSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenStampsVertical = Util.PixelToMM(albumData.VertStampSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLineSettings.PenColor = albumData.LineColor;
            album.DefaultLineSettings.PenDashStyle = ConvertPenStyle(albumData.LineStyle);
            album.DefaultLineSettings.PenWidth = (float)albumData.LineWidth;

            album.DefaultPageNumberSettings.FontColor = albumData.PagenrFontColor;
            album.DefaultPageNumberSettings.FontFamily = albumData.PagenrFontName_80;
            album.DefaultPageNumberSettings.FontSize = albumData.PagenrFontSize;
            album.DefaultPageNumberSettings.Bold = HasBold(albumData.PagenrFontStyle);
            album.DefaultPageNumberSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.PagenrHorzAlignment);
            album.DefaultPageNumberSettings.Italic = HasItalic(albumData.PagenrFontStyle);
            album.DefaultPageNumberSettings.Strikeout = HasStrikeout(albumData.PagenrFontStyle);
            album.DefaultPageNumberSettings.Underline = HasUnderline(albumData.PagenrFontStyle);

            album.DefaultPictureSettings.ImageStyle = ConvertPictureStyle(albumData.FreePicPictureStyle);
            album.DefaultPictureSettings.IsAspectRatioFixed = albumData.FreePicFixedAspectRatio;

            album.DefaultStampDiamondSettings.BackColorRectObj = Color.Transparent;
            album.DefaultStampDiamondSettings.DistanceLabelBottomMM = Util.PixelToMM(albumData.DistanceBottomLabel, settingsDPI,
                albumData.Scale);
            album.DefaultStampDiamondSettings.DistanceLabelTopMM = Util.PixelToMM(albumData.DistanceTopLabel, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.ImageStyle = ConvertPictureStyle(albumData.PictureStyle);
            // Each side now has its own width, converted separately.
            album.DefaultStampDiamondSettings.InnerMarginBottom = Util.PixelToMM(albumData.InnerBorderWidthBottom, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.InnerMarginLeft = Util.PixelToMM(albumData.InnerBorderWidthLeft, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.InnerMarginRight = Util.PixelToMM(albumData.InnerBorderWidthRight, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.InnerMarginTop = Util.PixelToMM(albumData.InnerBorderWidthTop, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.IsAspectRatioFixed = albumData.FixedAspectRatio;
            album.DefaultStampDiamondSettings.PenColor = albumData.StampLineColor;
            album.DefaultStampDiamondSettings.PenDashStyle = ConvertPenStyle(albumData.StampLineStyle);
            album.DefaultStampDiamondSettings.PenWidth = (float)albumData.StampLineWidth;

            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampOvalSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampPolygonSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampPolylineSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampRectSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampTriangleSettings);

            album.DefaultTextSettings.Angle = (float)albumData.TextAngle;
            album.DefaultTextSettings.FontColor = albumData.TextFontColor;
            album.DefaultTextSettings.FontFamily = albumData.TextFontName_80;
            album.DefaultTextSettings.FontSize = albumData.TextFontSize;
            album.DefaultTextSettings.Bold = HasBold(albumData.TextFontStyle);
            album.DefaultTextSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.TextHorzAlignment);
            album.DefaultTextSettings.Italic = HasItalic(albumData.TextFontStyle);
            album.DefaultTextSettings.Strikeout = HasStrikeout(albumData.TextFontStyle);
            album.DefaultTextSettings.Underline = HasUnderline(albumData.TextFontStyle);

            album.DefaultStampPolygonSettings.Angle = RadToDeg(albumData.PolygonAngle);
            album.DefaultStampPolygonSettings.PolygonOrientation = ConvertPolygonOrientation(albumData.PolygonOrientation);
            album.DefaultStampPolygonSettings.NrOfAngles = albumData.PolygonAngles;

            album.DefaultStampTriangleSettings.TriangleOrientation = ConvertTriangleOrientation(albumData.TriangleOrientation);

            album.Title = albumData.Title_256;
            album.Subject = albumData.Subject_256;
            album.Author = albumData.Author_256;
            album.CreateDateTime = SecondsToDateTime(albumData.Created);
            if (albumData.Printed > 0)
            {
                album.PrintDateTime = SecondsToDateTime(albumData.Printed);
            }
            album.LastSavedBy = albumData.LastSavedBy_256;
            album.RevisionNumber = albumData.RevisionNumber;
            album.TotalEditingTime = TimeSpan.FromSeconds(albumData.TotalEditingTime);
            album.Description = albumData.Description_1000;

            if (!string.IsNullOrEmpty(albumData.TemplateName_256))
            {
              // Same template handling as the other versions: the template's header follows here
              // and must be read before the pages.
              album.Template = new Template();
              album.Template.Filename = albumData.TemplateName_256;
              ReadAlbum(stream, album.Template, albumDPI, templateDPI, settingsDPI);
            }

            ReadPages(stream, album, albumData.NumberOfPages, templateDPI);
        }

        /// <summary>
        /// Latest header version: as ReadAlbum_6 plus a stamp background colour. Unlike the others,
        /// it passes templateDPI as the album DPI when reading the embedded template.
        /// </summary>
        protected static void ReadAlbum_7(Stream stream, Album album, float albumDPI, float templateDPI, float settingsDPI)
        {
            AlbumData_7 albumData = (AlbumData_7)SAS.LegacyUtil.ReadStruct(stream, typeof(AlbumData_7));

            album.PageScale = (float)albumData.Scale;

            album.PaperName = albumData.PaperSize_64;

            album.DefaultAlbumSettings.Landscape = (albumData.PaperOrientation == PrinterOrientationEnum.poLandscape);
            album.DefaultAlbumSettings.MarginBottom = Util.PixelToMM(albumData.MarginBottom, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MarginLeft = Util.PixelToMM(albumData.MarginLeft, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MarginRight = Util.PixelToMM(albumData.MarginRight, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MarginTop = Util.PixelToMM(albumData.MarginTop, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.MirrorMargins = albumData.MirrorMargins;
            album.DefaultAlbumSettings.PageHeight = Util.PixelToMM(albumData.PaperHeight, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.PageWidth = Util.PixelToMM(albumData.PaperWidth, albumDPI, albumData.Scale);
            album.DefaultAlbumSettings.PageRenumberOption = albumData.RenumberCondition == 0 ? SAS.PageRenumberOptionEnum.Never :
                albumData.RenumberCondition == 1 ? SAS.PageRenumberOptionEnum.Always : albumData.RenumberCondition == 2 ?
                SAS.PageRenumberOptionEnum.WhenConfirmed : SAS.PageRenumberOptionEnum.Always;
            album.DefaultAlbumSettings.PageType = (albumData.FirstPage == LegacyUtil.PageTypeEnum.ptLeft ?
                SAS.PageTypeEnum.ptLeft : SAS.PageTypeEnum.ptRight);
            album.DefaultAlbumSettings.RawKind = -1;
            album.DefaultAlbumSettings.ShowGrid = albumData.ShowGrid;
            album.DefaultAlbumSettings.ShowSnapLines = !albumData.HideSnapLines;
            album.DefaultAlbumSettings.SnapToGrid = albumData.SnapToGrid;

            album.DefaultBorderSettings.CornerId = albumData.BorderCornerId;
            album.DefaultBorderSettings.CornerSize = SAS.Util.PixelToMM(albumData.BorderCornerSize, settingsDPI, albumData.Scale);
            album.DefaultBorderSettings.HideBorderOnOverlap = albumData.HideOtherBorder;
            album.DefaultBorderSettings.PenColor = albumData.BorderColor;
            album.DefaultBorderSettings.PenDashStyle = ConvertPenStyle(albumData.BorderStyle);
            album.DefaultBorderSettings.PenWidth = (float)albumData.BorderWidth;

            album.DefaultLabelBottomSettings.Angle = (float)albumData.BottomLabelAngle;
            album.DefaultLabelBottomSettings.FontColor = albumData.BottomFontColor;
            album.DefaultLabelBottomSettings.FontFamily = albumData.BottomFontName_80;
            album.DefaultLabelBottomSettings.FontSize = albumData.BottomFontSize;
            album.DefaultLabelBottomSettings.Bold = HasBold(albumData.BottomFontStyle);
            album.DefaultLabelBottomSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.BottomHorzAlignment);
            album.DefaultLabelBottomSettings.Italic = HasItalic(albumData.BottomFontStyle);
            album.DefaultLabelBottomSettings.Strikeout = HasStrikeout(albumData.BottomFontStyle);
            album.DefaultLabelBottomSettings.TextPositionHorz = ConvertTextPositionHorz(albumData.BottomHorzPosition);
            album.DefaultLabelBottomSettings.TextPositionVert = ConvertTextPositionVert(albumData.BottomVertPosition);
            album.DefaultLabelBottomSettings.Underline = HasUnderline(albumData.BottomFontStyle);

            album.DefaultLabelMiddleSettings.Angle = (float)albumData.InnerLabelAngle;
            album.DefaultLabelMiddleSettings.FontColor = albumData.InnerFontColor;
            album.DefaultLabelMiddleSettings.FontFamily = albumData.InnerFontName_80;
            album.DefaultLabelMiddleSettings.FontSize = albumData.InnerFontSize;
            album.DefaultLabelMiddleSettings.Bold = HasBold(albumData.InnerFontStyle);
            album.DefaultLabelMiddleSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.InnerHorzAlignment);
            album.DefaultLabelMiddleSettings.Italic = HasItalic(albumData.InnerFontStyle);
            album.DefaultLabelMiddleSettings.Strikeout = HasStrikeout(albumData.InnerFontStyle);
            album.DefaultLabelMiddleSettings.TextPositionHorz = ConvertTextPositionHorz(albumData.InnerHorzPosition);
            album.DefaultLabelMiddleSettings.TextPositionVert = ConvertTextPositionVert(albumData.InnerVertPosition);
            album.DefaultLabelMiddleSettings.Underline = HasUnderline(albumData.InnerFontStyle);

            album.DefaultLabelTopSettings.Angle = (float)albumData.TopLabelAngle;
            album.DefaultLabelTopSettings.FontColor = albumData.TopFontColor;
            album.DefaultLabelTopSettings.FontFamily = albumData.TopFontName_80;
            album.DefaultLabelTopSettings.FontSize = albumData.TopFontSize;
            album.DefaultLabelTopSettings.Bold = HasBold(albumData.TopFontStyle);
            album.DefaultLabelTopSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.TopHorzAlignment);
            album.DefaultLabelTopSettings.Italic = HasItalic(albumData.TopFontStyle);
            album.DefaultLabelTopSettings.Strikeout = HasStrikeout(albumData.TopFontStyle);
            album.DefaultLabelTopSettings.TextPositionHorz = ConvertTextPositionHorz(albumData.TopHorzPosition);
            album.DefaultLabelTopSettings.TextPositionVert = ConvertTextPositionVert(albumData.TopVertPosition);
            album.DefaultLabelTopSettings.Underline = HasUnderline(albumData.TopFontStyle);

            album.DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampHorizontal = Util.PixelToMM(albumData.HorzBorderSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenBorderAndStampVertical = Util.PixelToMM(albumData.VertBorderSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenGroupsHorizontal = Util.PixelToMM(albumData.HorzSeriesSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenGroupsVertical = Util.PixelToMM(albumData.VertSeriesSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenStampsHorizontal = Util.PixelToMM(albumData.HorzStampSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLayoutWizardSettings.DistanceBetweenStampsVertical = Util.PixelToMM(albumData.VertStampSpace, settingsDPI,
                albumData.Scale);
            album.DefaultLineSettings.PenColor = albumData.LineColor;
            album.DefaultLineSettings.PenDashStyle = ConvertPenStyle(albumData.LineStyle);
            album.DefaultLineSettings.PenWidth = (float)albumData.LineWidth;

            album.DefaultPageNumberSettings.FontColor = albumData.PagenrFontColor;
            album.DefaultPageNumberSettings.FontFamily = albumData.PagenrFontName_80;
            album.DefaultPageNumberSettings.FontSize = albumData.PagenrFontSize;
            album.DefaultPageNumberSettings.Bold = HasBold(albumData.PagenrFontStyle);
            album.DefaultPageNumberSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.PagenrHorzAlignment);
            album.DefaultPageNumberSettings.Italic = HasItalic(albumData.PagenrFontStyle);
            album.DefaultPageNumberSettings.Strikeout = HasStrikeout(albumData.PagenrFontStyle);
            album.DefaultPageNumberSettings.Underline = HasUnderline(albumData.PagenrFontStyle);

            album.DefaultPictureSettings.ImageStyle = ConvertPictureStyle(albumData.FreePicPictureStyle);
            album.DefaultPictureSettings.IsAspectRatioFixed = albumData.FreePicFixedAspectRatio;

            // Transparent when the flag is set; otherwise the stored colour, always fully opaque
            // because ReadStruct sets alpha to 255.
            album.DefaultStampDiamondSettings.BackColorRectObj = albumData.StampTransparent ? Color.Transparent : albumData.StampBGColor;
            album.DefaultStampDiamondSettings.DistanceLabelBottomMM = Util.PixelToMM(albumData.DistanceBottomLabel, settingsDPI,
                albumData.Scale);
            album.DefaultStampDiamondSettings.DistanceLabelTopMM = Util.PixelToMM(albumData.DistanceTopLabel, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.ImageStyle = ConvertPictureStyle(albumData.PictureStyle);
            album.DefaultStampDiamondSettings.InnerMarginBottom = Util.PixelToMM(albumData.InnerBorderWidthBottom, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.InnerMarginLeft = Util.PixelToMM(albumData.InnerBorderWidthLeft, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.InnerMarginRight = Util.PixelToMM(albumData.InnerBorderWidthRight, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.InnerMarginTop = Util.PixelToMM(albumData.InnerBorderWidthTop, settingsDPI, albumData.Scale);
            album.DefaultStampDiamondSettings.IsAspectRatioFixed = albumData.FixedAspectRatio;
            album.DefaultStampDiamondSettings.PenColor = albumData.StampLineColor;
            album.DefaultStampDiamondSettings.PenDashStyle = ConvertPenStyle(albumData.StampLineStyle);
            album.DefaultStampDiamondSettings.PenWidth = (float)albumData.StampLineWidth;

            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampOvalSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampPolygonSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampPolylineSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampRectSettings);
            CopyStampSettings(album.DefaultStampDiamondSettings, album.DefaultStampTriangleSettings);

            album.DefaultTextSettings.Angle = (float)albumData.TextAngle;
            album.DefaultTextSettings.FontColor = albumData.TextFontColor;
            album.DefaultTextSettings.FontFamily = albumData.TextFontName_80;
            album.DefaultTextSettings.FontSize = albumData.TextFontSize;
            album.DefaultTextSettings.Bold = HasBold(albumData.TextFontStyle);
            album.DefaultTextSettings.HorizontalAlignment = ConvertHorzAlignment(albumData.TextHorzAlignment);
            album.DefaultTextSettings.Italic = HasItalic(albumData.TextFontStyle);
            album.DefaultTextSettings.Strikeout = HasStrikeout(albumData.TextFontStyle);
            album.DefaultTextSettings.Underline = HasUnderline(albumData.TextFontStyle);

            album.DefaultStampPolygonSettings.Angle = RadToDeg(albumData.PolygonAngle);
            album.DefaultStampPolygonSettings.PolygonOrientation = ConvertPolygonOrientation(albumData.PolygonOrientation);
            album.DefaultStampPolygonSettings.NrOfAngles = albumData.PolygonAngles;

            album.DefaultStampTriangleSettings.TriangleOrientation = ConvertTriangleOrientation(albumData.TriangleOrientation);

            album.Title = albumData.Title_256;
            album.Subject = albumData.Subject_256;
            album.Author = albumData.Author_256;
            album.CreateDateTime = SecondsToDateTime(albumData.Created);
            if (albumData.Printed > 0)
            {
                album.PrintDateTime = SecondsToDateTime(albumData.Printed);
            }
            album.LastSavedBy = albumData.LastSavedBy_256;
            album.RevisionNumber = albumData.RevisionNumber;
            album.TotalEditingTime = TimeSpan.FromSeconds(albumData.TotalEditingTime);
            album.Description = albumData.Description_1000;

            if (!string.IsNullOrEmpty(albumData.TemplateName_256))
            {
                album.Template = new Template();
                album.Template.Filename = albumData.TemplateName_256;
                // The template's page size and margins are converted with templateDPI here, while
                // versions 1 to 6 use albumDPI for them.
                ReadAlbum(stream, album.Template, templateDPI, templateDPI, settingsDPI);
            }

            ReadPages(stream, album, albumData.NumberOfPages, templateDPI);
        }

        /// <summary>
        /// Copies the twelve shared stamp properties from one settings object to another.
        /// Shape-specific values such as polygon angles, corner counts and triangle orientation are
        /// not touched, so they can be set before or after the copy.
        /// </summary>
        private static void CopyStampSettings(StampSettings settingsFrom, StampSettings settingsTo)
        {
            settingsTo.BackColorRectObj = settingsFrom.BackColorRectObj;
            settingsTo.DistanceLabelBottomMM = settingsFrom.DistanceLabelBottomMM;
            settingsTo.DistanceLabelTopMM = settingsFrom.DistanceLabelTopMM;
            settingsTo.ImageStyle = settingsFrom.ImageStyle;
            settingsTo.InnerMarginBottom = settingsFrom.InnerMarginBottom;
            settingsTo.InnerMarginLeft = settingsFrom.InnerMarginLeft;
            settingsTo.InnerMarginRight = settingsFrom.InnerMarginRight;
            settingsTo.InnerMarginTop = settingsFrom.InnerMarginTop;
            settingsTo.IsAspectRatioFixed = settingsFrom.IsAspectRatioFixed;
            settingsTo.PenColor = settingsFrom.PenColor;
            settingsTo.PenDashStyle = settingsFrom.PenDashStyle;
            settingsTo.PenWidth = settingsFrom.PenWidth;
        }

        /// <summary>
        /// A border is a rectangle block followed by a border block under the FreePicData marker.
        /// The angle from the rectangle block is not used for borders.
        /// </summary>
        protected static void ReadBorder(Stream stream, Border ro, float screenDPI)
        {
            var angle = 0f;
            ReadRectObj(stream, ro, screenDPI, out angle);

            // Versions other than 1 and 2, including -1 for a missing marker, leave corner
            // settings as the defaults gave them.
            int version = ReadVersion(stream, "FreePicData");
            switch (version)
            {
                case 1:
                    ReadBorderData_1(stream, ro, screenDPI);
                    break;
                case 2:
                    ReadBorderData_2(stream, ro, screenDPI);
                    break;
            }
        }

        /// <summary>
        /// Converts the version 1 corner style to an id and the corner size from pixels using the
        /// border's own PageScale.
        /// </summary>
        protected static void ReadBorderData_1(Stream stream, Border ro, float screenDPI)
        {
            var data = (BorderData_1)LegacyUtil.ReadStruct(stream, typeof(BorderData_1));
            ro.CornerId = ConvertCornerStyle(data.CornerStyle);
            // ro.PageScale is the album scale the Border was built with in ReadRectObjs, not the
            // page's scale.
            ro.CornerSize = Util.PixelToMM(data.CornerSize, screenDPI, ro.PageScale);
            ro.HideBorderOnOverlap = false;
        }

        /// <summary>
        /// Version 2 stores the id and overlap flag directly; only the size needs conversion.
        /// </summary>
        protected static void ReadBorderData_2(Stream stream, Border ro, float screenDPI)
        {
            var data = (BorderData_2)LegacyUtil.ReadStruct(stream, typeof(BorderData_2));
            ro.CornerSize = Util.PixelToMM(data.CornerSize, screenDPI, ro.PageScale);
            ro.CornerId = data.CornerId;
            ro.HideBorderOnOverlap = data.HideOtherBorder;
        }

        /// <summary>
        /// Reads one stamp label into the given Text and returns its distance to the stamp in
        /// pixels, leaving conversion to the caller. When no TPF0 marker or no TStampLabel name
        /// follows, the Text keeps its default settings and the distance is 0.
        /// </summary>
        protected static void ReadStampLabel(Stream stream, Text ro, float screenDPI, out float distanceToStampPixels)
        {
            distanceToStampPixels = 0;
            // read TLabel
            if (SearchPattern(stream, "TPF0"))
            {
                // read header size byte
                stream.Seek(1, SeekOrigin.Current);
                // After the TPF0 marker one byte is skipped and a zero-terminated class name is
                // read; only TStampLabel continues, and any other name leaves the stream right
                // after that name.
                if (ReadString(stream) == "TStampLabel")
                {
                    LegacyUtil.TextTypeEnum textType;
                    // A label is stored as a full text object first, so its rectangle and text
                    // blocks are read before its own label block. The text type is not used for
                    // labels.
                    ReadText(stream, ro, screenDPI, out textType);
                    // The marker is matched byte for byte, so its exact spelling matters.
                    int version = ReadVersion(stream, "StamplabelData");
                    if (version == 1)
                    {
                        ReadStampLabelData_1(stream, ro, out distanceToStampPixels);
                    }
                }
            }
        }

        /// <summary>
        /// Applies a stored position only when it is set; hpNone or vpNone keeps the position the
        /// label took from the album's default label settings.
        /// </summary>
        protected static void ReadStampLabelData_1(Stream stream, Text ro, out float distanceToStampPixels)
        {
            var data = (StampLabelData_1)LegacyUtil.ReadStruct(stream, typeof(StampLabelData_1));
            if (data.HorzPosition != LegacyUtil.HorzPositionEnum.hpNone)
            {
                ro.TextPositionHorz = ConvertTextPositionHorz(data.HorzPosition);
            }
            if (data.VertPosition != LegacyUtil.VertPositionEnum.vpNone)
            {
                ro.TextPositionVert = ConvertTextPositionVert(data.VertPosition);
            }
            // Returned in pixels; ReadStampData_2 converts it with the stamp's scale.
            distanceToStampPixels = (float)data.DistanceToStamp;
        }

        /// <summary>
        /// Only one snap-line format exists, so this passes straight to version 1.
        /// </summary>
        protected static Orientation ReadSnapLine(Stream stream, out float positionPixels)
        {
            return ReadSnapLineData_1(stream, out positionPixels);
        }

        /// <summary>
        /// Reads a snap line's position and direction. It searches for the Left and then the Top
        /// value in the object data, keeping four bytes of each, then reads the SnapLineData block
        /// to learn which value applies and to get its fractional part. Left is searched first, so
        /// it must precede Top in the stream.
        /// </summary>
        protected static Orientation ReadSnapLineData_1(Stream stream, out float positionPixels)
        {
            // find the second position info read positionPixels
            SearchPattern(stream, "Left");
            // Four bytes right after the Left marker; only two of them are used below.
            var array = new byte[4];
            stream.Read(array, 0, 4);

            // Matches the end of the Top marker; it is searched only after Left, so the Left
            // marker itself cannot match here.
            SearchPattern(stream, "op");
            var array2 = new byte[4];
            stream.Read(array2, 0, 4);

            // find the type read Orientation
            SearchPattern(stream, "SnapLineData");
            // The same five-byte gap that ReadVersion skips; no version number is read, so the
            // struct follows at once.
            stream.Seek(5, SeekOrigin.Current);
            var data = (SnapLineData_1)LegacyUtil.ReadStruct(stream, typeof(SnapLineData_1));

            // Horizontal lines use the Top value and vertical lines the Left value; bytes 1 and 2
            // of the four read form the integer position.
            var position = (data.Kind == SnapLineKindEnum.slHorizontal) ? array2.Skip(1).Take(2).ToArray() : array.Skip(1).Take(2).ToArray();
            // For example, bytes 0x2C and 0x01 give 300 on a little-endian machine, and a
            // position_diff of 0.5 makes 300.5 pixels.
            positionPixels = BitConverter.ToInt16(position, 0) + (float)data.position_diff;

            if (data.Kind == SnapLineKindEnum.slHorizontal)
            {
                return Orientation.Horizontal;
            }
            return Orientation.Vertical;
        }

        /// <summary>
        /// A polyline stamp is a stamp block followed by its point list; the angle from the
        /// rectangle block is not used.
        /// </summary>
        protected static void ReadStampPolyline(Stream stream, StampPolyline ro, float screenDPI, Album album)
        {
            var angle = 0f;
            ReadStamp(stream, ro, screenDPI, album, out angle);
            int version = ReadVersion(stream, "StampPolylineData");
            if (version == 1)
            {
                ReadStampPolylineData_1(stream, ro, screenDPI);
            }
        }

        /// <summary>
        /// Replaces the stamp's points with the stored ones, each converted from pixels to
        /// millimetres with the stamp's scale.
        /// </summary>
        protected static void ReadStampPolylineData_1(Stream stream, StampPolyline ro, float screenDPI)
        {
            var data = (StampPolylineData_1)LegacyUtil.ReadStruct(stream, typeof(StampPolylineData_1));
            // Clears first so the shape's starting points do not remain alongside those read.
            ro.ClearPoints();
            for (var x = 0; x < data.NumberOfPoints; x++)
            {
                var point = (StampPolylinePoint)LegacyUtil.ReadStruct(stream, typeof(StampPolylinePoint));
                // Integer and fraction are added before conversion: X 40 with DiffX 0.5 converts
                // 40.5 pixels.
                var pointMM = Util.PixelToMM(new PointF((float)(point.X + point.DiffX), (float)(point.Y + point.DiffY)), screenDPI, ro.PageScale);
                ro.AddPointMM(pointMM);
            }
        }

        /// <summary>
        /// The angle from the rectangle block is passed on because version 2 polygon data stores
        /// none of its own.
        /// </summary>
        protected static void ReadStampPolygon(Stream stream, StampPolygon ro, float screenDPI, Album album)
        {
            float angle;
            ReadStamp(stream, ro, screenDPI, album, out angle);
            int version = ReadVersion(stream, "StampPolygonData");
            switch (version)
            {
                case 1:
                    ReadStampPolygonData_1(stream, ro, screenDPI, angle);
                    break;
                case 2:
                    ReadStampPolygonData_2(stream, ro, screenDPI, angle);
                    break;
            }
        }

        /// <summary>
        /// Version 1 keeps its own angle in the polygon block, so the angle parameter is not used
        /// here.
        /// </summary>
        protected static void ReadStampPolygonData_1(Stream stream, StampPolygon ro, float screenDPI, float angle)
        {
            var data = (StampPolygonData_1)LegacyUtil.ReadStruct(stream, typeof(StampPolygonData_1));
            ro.NrOfAngles = data.Angles;
            ro.PolygonOrientation = ConvertPolygonOrientation(data.PolygonOrientation);
            // The angle is used only for the free-angle orientation and comes from the polygon
            // data in radians. Any other orientation uses 0.
            ro.Angle = (ro.PolygonOrientation == PolygonOrientationEnum.poAngle) ? RadToDeg(data.Angle) : 0;
        }

        /// <summary>
        /// Version 2 takes the rectangle block's angle, which is 0 for rectangle versions 1 to 5.
        /// </summary>
        protected static void ReadStampPolygonData_2(Stream stream, StampPolygon ro, float screenDPI, float angle)
        {
            var data = (StampPolygonData_2)LegacyUtil.ReadStruct(stream, typeof(StampPolygonData_2));
            ro.NrOfAngles = data.Angles;
            ro.PolygonOrientation = ConvertPolygonOrientation(data.PolygonOrientation);
            // Only the free-angle orientation keeps the angle, converted from radians to degrees.
            ro.Angle = (ro.PolygonOrientation == PolygonOrientationEnum.poAngle) ? RadToDeg(angle) : 0;
        }

        /// <summary>
        /// A triangle stamp block followed by its orientation block; a missing or unknown version
        /// keeps the default orientation.
        /// </summary>
        protected static void ReadStampTriangle(Stream stream, StampTriangle ro, float screenDPI, Album album)
        {
            float angle;
            ReadStamp(stream, ro, screenDPI, album, out angle);
            int version = ReadVersion(stream, "StampTriangleData");
            if (version == 1)
            {
                ReadStampTriangleData_1(stream, ro, screenDPI);
            }
        }

        /// <summary>
        /// Maps the stored direction to the current triangle orientation by name.
        /// </summary>
        protected static void ReadStampTriangleData_1(Stream stream, StampTriangle ro, float screenDPI)
        {
            var data = (StampTriangleData_1)LegacyUtil.ReadStruct(stream, typeof(StampTriangleData_1));
            ro.TriangleOrientation = ConvertTriangleOrientation(data.TriangleOrientation);
        }

        /// <summary>
        /// A diamond has no shape data of its own; the version block is read only to keep the
        /// stream in step.
        /// </summary>
        protected static void ReadStampDiamond(Stream stream, StampDiamond ro, float screenDPI, Album album)
        {
            float angle;
            ReadStamp(stream, ro, screenDPI, album, out angle);
            int version = ReadVersion(stream, "StampDiamondData");
            if (version == 1)
            {
                ReadStampDiamondData_1(stream, ro, screenDPI);
            }
        }

        /// <summary>
        /// The struct is empty, so this reads zero bytes.
        /// </summary>
        protected static void ReadStampDiamondData_1(Stream stream, StampDiamond ro, float screenDPI)
        {
            _ = (StampDiamondData_1)LegacyUtil.ReadStruct(stream, typeof(StampDiamondData_1));
        }

        /// <summary>
        /// Ovals are stored under the StampEllipseData marker, which must match the file exactly.
        /// </summary>
        protected static void ReadStampOval(Stream stream, StampOval ro, float screenDPI, Album album)
        {
            float angle;
            ReadStamp(stream, ro, screenDPI, album, out angle);
            int version = ReadVersion(stream, "StampEllipseData");
            if (version == 1)
            {
                ReadStampOvalData_1(stream, ro, screenDPI);
            }
        }

        /// <summary>
        /// Empty struct, so no bytes are read.
        /// </summary>
        protected static void ReadStampOvalData_1(Stream stream, StampOval ro, float screenDPI)
        {
            _ = (StampOvalData_1)LegacyUtil.ReadStruct(stream, typeof(StampOvalData_1));
        }

        /// <summary>
        /// Every stamp shape begins with a rectangle block and a StampData block; angle is handed
        /// back from the rectangle block for shapes that need it.
        /// </summary>
        protected static void ReadStamp(Stream stream, Stamp ro, float screenDPI, Album album, out float angle)
        {
            ReadRectObj(stream, ro, screenDPI, out angle);
            int version = ReadVersion(stream, "StampData");
            if (version == 1)
            {
                // A StampData version 1 block is read with the StampData_1 layout despite this
                // method's name.
                ReadStampData_2(stream, ro, screenDPI, album);
            }
        }

        /// <summary>
        /// Sets the stamp's group and picture visibility, then reads up to three labels, each using
        /// the matching album label defaults. The labels follow one another in the stream, so they
        /// must be read in the order top, middle, bottom and only when their flag is set.
        /// </summary>
        protected static void ReadStampData_2(Stream stream, Stamp ro, float screenDPI, Album album)
        {
            var data = (StampData_1)LegacyUtil.ReadStruct(stream, typeof(StampData_1));
            ro.GroupId = data.SeriesID;
            // The same group id is also passed to the static Page.UseGroupId, so it is shared
            // beyond this stamp.
            Page.UseGroupId(data.SeriesID);
            ro.IsImageVisible = data.PictureVisible;

            // LabelKnown1
            var distanceToStampPixels = 0f;
            if (data.LabelKnown1)
            {
                // Built from the top-label defaults with the stamp as parent, so the label starts
                // from those settings and only stored values override them.
                var text = new Text(album.DefaultLabelTopSettings, 0, 0, ro.PageScale, ro);
                text.SetEnabled(false);
                ReadStampLabel(stream, text, screenDPI, out distanceToStampPixels);
                // Only top and bottom distances are kept on the stamp; the middle label's distance
                // is read but not stored.
                ro.DistanceLabelTopMM = Util.PixelToMM(distanceToStampPixels, screenDPI, ro.PageScale);
                ro.AddRectObj(text);
            }
            // LabelKnown2
            if (data.LabelKnown2)
            {
                // The middle label uses the middle defaults and keeps no distance.
                var text = new Text(album.DefaultLabelMiddleSettings, 0, 0, ro.PageScale, ro);
                text.SetEnabled(false);
                ReadStampLabel(stream, text, screenDPI, out distanceToStampPixels);
                ro.AddRectObj(text);
            }
            // LabelKnown3
            if (data.LabelKnown3)
            {
                // The bottom label's distance becomes the stamp's bottom label distance.
                var text = new Text(album.DefaultLabelBottomSettings, 0, 0, ro.PageScale, ro);
                text.SetEnabled(false);
                ReadStampLabel(stream, text, screenDPI, out distanceToStampPixels);
                ro.DistanceLabelBottomMM = Util.PixelToMM(distanceToStampPixels, screenDPI, ro.PageScale);
                ro.AddRectObj(text);
            }
        }
        /// <summary>
        /// A rectangle stamp has only an empty data block after the stamp block.
        /// </summary>
        protected static void ReadStampRect(Stream stream, StampRect ro, float screenDPI, Album album)
        {
            float angle;
            ReadStamp(stream, ro, screenDPI, album, out angle);
            int version = ReadVersion(stream, "StampRectData");
            if (version == 1)
            {
                ReadStampRectData_2(stream, ro, screenDPI);
            }
        }

        /// <summary>
        /// The struct is empty, so this reads zero bytes.
        /// </summary>
        protected static void ReadStampRectData_2(Stream stream, StampRect ro, float screenDPI)
        {
            _ = (StampRectData_2)LegacyUtil.ReadStruct(stream, typeof(StampRectData_2));
        }

        /// <summary>
        /// A free picture is a rectangle block, with any image bytes, followed by a data block
        /// under the StampData marker.
        /// </summary>
        protected static void ReadPicture(Stream stream, Picture ro, float screenDPI)
        {
            float angle;
            ReadRectObj(stream, ro, screenDPI, out angle);
            // Only version 2 has a data block to read; any other value reads nothing more.
            int version = ReadVersion(stream, "StampData");
            if (version == 2)
            {
                ReadPictureData_2(stream, ro, screenDPI);
            }
        }

        /// <summary>
        /// The 36 bytes of circle and size values are read only to move the stream past them.
        /// </summary>
        protected static void ReadPictureData_2(Stream stream, Picture ro, float screenDPI)
        {
            _ = (PictureData_2)LegacyUtil.ReadStruct(stream, typeof(PictureData_2));
        }

        /// <summary>
        /// A line is a rectangle block followed by its two end points; the rectangle's position and
        /// size are then followed by explicit end points.
        /// </summary>
        protected static void ReadLine(Stream stream, Line ro, float screenDPI)
        {
            float angle;
            ReadRectObj(stream, ro, screenDPI, out angle);
            int version = ReadVersion(stream, "LineData");
            if (version == 1)
            {
                ReadLineData_1(stream, ro, screenDPI);
            }
        }

        /// <summary>
        /// After the point count come MAXPOINTS integer points, then their x fractions, then their
        /// y fractions.
        /// </summary>
        protected static void ReadLineData_1(Stream stream, Line ro, float screenDPI)
        {
            // The point count is discarded; exactly MAXPOINTS points are always read.
            _ = (LineData_1)LegacyUtil.ReadStruct(stream, typeof(LineData_1));
            // Integer parts are read first for all points, then fractions, matching the order
            // described above.
            PointF[] points = new PointF[MAXPOINTS];
            for (int i = 0; i < MAXPOINTS; i++)
            {
                var point = (LinePoint)LegacyUtil.ReadStruct(stream, typeof(LinePoint));
                points[i].X = (float)point.X;
                points[i].Y = (float)point.Y;
            }
            // Each fraction is read by its own ReadStruct call, so each double starts where the
            // last one ended with no padding between them.
            for (int i = 0; i < MAXPOINTS; i++)
            {
                var diff = (LineDiff)LegacyUtil.ReadStruct(stream, typeof(LineDiff));
                points[i].X += (float)diff.diff;
            }
            for (int i = 0; i < MAXPOINTS; i++)
            {
                var diff = (LineDiff)LegacyUtil.ReadStruct(stream, typeof(LineDiff));
                points[i].Y += (float)diff.diff;
            }

            // points[0] is the start and points[1] the end; with X 10 and x fraction 0.25 the
            // start is 10.25 pixels before conversion.
            ro.FromMM = Util.PixelToMM(points[0], screenDPI, ro.PageScale);
            ro.ToMM = Util.PixelToMM(points[1], screenDPI, ro.PageScale);
        }

        /// <summary>
        /// Reads a rectangle block and then a text block into ro. textType is ttNormal unless a
        /// version 2 text block says otherwise, and stays ttNormal when the text block is missing.
        /// </summary>
        protected static void ReadText(Stream stream, Text ro, float screenDPI, out LegacyUtil.TextTypeEnum textType)
        {
            float angle;
            textType = LegacyUtil.TextTypeEnum.ttNormal;
            ReadRectObj(stream, ro, screenDPI, out angle);
            int version = ReadVersion(stream, "TextData");
            switch (version)
            {
                case 1:
                    ReadTextData_1(stream, ro, angle, out textType);
                    break;
                case 2:
                    ReadTextData_2(stream, ro, angle, out textType);
                    break;
            }
        }

        /// <summary>
        /// Fills text and font from a version 1 text block, then refits the box and re-anchors it.
        /// The box saved before any change is restored after the font is set, so after Fit the edge
        /// or centre named by the stored alignment stays where the file put it.
        /// </summary>
        protected static void ReadTextData_1(Stream stream, Text ro, float angle, out LegacyUtil.TextTypeEnum textType)
        {
            // Position of the block's first byte, needed by Align below to pad to 8 bytes from the
            // block's start.
            long position = stream.Position;
            // Saved before text or font change, because setting them may change the box.
            ro.SaveBoundsMM();
            var data = (TextData_1)LegacyUtil.ReadStruct(stream, typeof(TextData_1));
            // The strings start at the next multiple of 8 from the block's start: a block that
            // used 163 bytes skips 5 more to reach 168.
            Align(stream, 8, position);
            // Each string is one line; lines are joined with Environment.NewLine.
            for (int i = 0; i < data.NumberOfStrings; i++)
            {
                string text = ReadString(stream);
                if (text != null)
                {
                    // Appends to whatever text the object already holds, so text from the defaults
                    // would come first.
                    if (!string.IsNullOrEmpty(ro.TextString))
                    {
                        ro.TextString += Environment.NewLine;
                    }
                    ro.TextString += text;
                }
            }

            // The angle from the rectangle block is used as given, without RadToDeg.
            ro.Angle = angle;
            ro.FontFamily = data.FontName_80;
            // The stored size is used, not the height.
            ro.FontSize = (float)data.FontSize;
            ro.FontColor = data.FontColor;
            ro.Bold = HasBold(data.FontStyle);
            ro.Italic = HasItalic(data.FontStyle);
            ro.Underline = HasUnderline(data.FontStyle);
            ro.Strikeout = HasStrikeout(data.FontStyle);
            ro.HorizontalAlignment = ConvertHorzAlignment(data.HorzAlignment);
            // The size is left free so Fit can resize the box.
            ro.IsSizeFixed = false;
            // Restores the box read from the rectangle block, undoing any resize caused by the
            // font and text changes above.
            ro.RestoreBoundsMM();

            textType = LegacyUtil.TextTypeEnum.ttNormal;
            // The stored box, captured before Fit, gives the anchor points below.
            var bounds = ro.GetBounds(false);
            // Whatever size Fit gives, the following switches move the box back to its anchor.
            ro.Fit();
            // Centre keeps the vertical middle, bottom keeps the bottom edge, and top or any other
            // value keeps the top edge.
            switch (data.VertAlignment)
            {
                case LegacyUtil.VertAlignmentEnum.taVertCenter:
                    ro.CenterVertMM = bounds.Y + bounds.Height / 2;
                    break;
                case LegacyUtil.VertAlignmentEnum.taBottom:
                    ro.BottomMM = bounds.Bottom;
                    break;
                default:
                    ro.TopMM = bounds.Top;
                    break;
            }
            // Left keeps the left edge and centre the middle; right justify or any other value
            // keeps the right edge. For a stored box from 10 to 50 mm centred, the middle stays at
            // 30 mm.
            switch (data.HorzAlignment)
            {
                case LegacyUtil.AlignmentEnum.taLeftJustify:
                    ro.LeftMM = bounds.Left;
                    break;
                case LegacyUtil.AlignmentEnum.taCenter:
                    ro.CenterHorzMM = bounds.X + bounds.Width / 2;
                    break;
                default:
                    ro.RightMM = bounds.Right;
                    break;
            }
        }

        /// <summary>
        /// Same as ReadTextData_1, but the text type stored at the end of the block is returned.
        /// </summary>
        protected static void ReadTextData_2(Stream stream, Text ro, float angle, out LegacyUtil.TextTypeEnum textType)
        {
            // Start of the block for the 8-byte padding before the strings.
            long position = stream.Position;
            ro.SaveBoundsMM();
            var data = (TextData_2)LegacyUtil.ReadStruct(stream, typeof(TextData_2));
            Align(stream, 8, position);
            for (int i = 0; i < data.NumberOfStrings; i++)
            {
                string text = ReadString(stream);
                if (text != null)
                {
                    if (!string.IsNullOrEmpty(ro.TextString))
                    {
                        ro.TextString += Environment.NewLine;
                    }
                    ro.TextString += text;
                }
            }

            // Angle from the rectangle block, unconverted.
            ro.Angle = angle;
            ro.FontFamily = data.FontName_80;
            ro.FontSize = (float)data.FontSize;
            ro.FontColor = data.FontColor;
            ro.Bold = HasBold(data.FontStyle);
            ro.Italic = HasItalic(data.FontStyle);
            ro.Underline = HasUnderline(data.FontStyle);
            ro.Strikeout = HasStrikeout(data.FontStyle);
            ro.HorizontalAlignment = ConvertHorzAlignment(data.HorzAlignment);
            ro.IsSizeFixed = false;
            // Restores the stored box after font and text changes, before Fit.
            ro.RestoreBoundsMM();

            // Passed back so ReadRectObjs can turn non-normal texts into fields.
            textType = data.TextType;
            var bounds = ro.GetBounds(false);
            ro.Fit();
            // Same anchoring rules as version 1: the chosen edge or centre stays where it was
            // stored.
            switch (data.VertAlignment)
            {
                case LegacyUtil.VertAlignmentEnum.taVertCenter:
                    ro.CenterVertMM = bounds.Y + bounds.Height / 2;
                    break;
                case LegacyUtil.VertAlignmentEnum.taBottom:
                    ro.BottomMM = bounds.Bottom;
                    break;
                default:
                    ro.TopMM = bounds.Top;
                    break;
            }
            // Right justify and unknown values keep the right edge.
            switch (data.HorzAlignment)
            {
                case LegacyUtil.AlignmentEnum.taLeftJustify:
                    ro.LeftMM = bounds.Left;
                    break;
                case LegacyUtil.AlignmentEnum.taCenter:
                    ro.CenterHorzMM = bounds.X + bounds.Width / 2;
                    break;
                default:
                    ro.RightMM = bounds.Right;
                    break;
            }
        }

        /// <summary>
        /// A page number is a text object followed by an empty PagenrData block; its text is the
        /// number string.
        /// </summary>
        protected static void ReadPagenr(Stream stream, PageNumber ro, float screenDPI)
        {
            LegacyUtil.TextTypeEnum textType;
            ReadText(stream, ro, screenDPI, out textType);
            int version = ReadVersion(stream, "PagenrData");
            if (version == 1)
            {
                ReadPagenrData_1(stream, ro);
            }
        }

        /// <summary>
        /// Version 1 page number data carries nothing to apply.
        /// </summary>
        protected static void ReadPagenrData_1(Stream stream, RectObj ro)
        {
        }

        /// <summary>
        /// Reads the shared rectangle block for one object and hands back its angle. Unknown or
        /// missing versions leave the object and angle untouched, apart from angle being 0.
        /// </summary>
        protected static void ReadRectObj(Stream stream, RectObj ro, float screenDPI, out float angle)
        {
            angle = 0;
            int version = ReadVersion(stream, "RectObjData");
            switch (version)
            {
                // A missing RectObjData marker gives -1, which ends up here.
                default:
                    break;
                case 1:
                    ReadRectObjData_1(stream, ro, screenDPI, out angle);
                    break;
                case 2:
                    ReadRectObjData_2(stream, ro, screenDPI, out angle);
                    break;
                case 3:
                    ReadRectObjData_3(stream, ro, screenDPI, out angle);
                    break;
                case 4:
                    ReadRectObjData_4(stream, ro, screenDPI, out angle);
                    break;
                case 5:
                    ReadRectObjData_5(stream, ro, screenDPI, out angle);
                    break;
                case 6:
                    ReadRectObjData_6(stream, ro, screenDPI, out angle);
                    break;
                case 7:
                    ReadRectObjData_7(stream, ro, screenDPI, out angle);
                    break;
            }
        }

        /// <summary>
        /// Converts a version 1 rectangle block: corners plus fractions to position and size in
        /// millimetres, pen, inner margins and picture settings, then reads any embedded image. The
        /// object's own PageScale is used for every conversion.
        /// </summary>
        protected static void ReadRectObjData_1(Stream stream, RectObj ro, float screenDPI, out float angle)
        {
            var data = (RectObjData_1)LegacyUtil.ReadStruct(stream, typeof(RectObjData_1));

            // Integer corner plus fraction, for example ul_x 100 and ul_x_diff 0.5 gives 100.5
            // pixels before conversion.
            ro.LeftMM = Util.PixelToMM(data.ul_x + data.ul_x_diff, screenDPI, ro.PageScale);
            ro.TopMM = Util.PixelToMM(data.ul_y + data.ul_y_diff, screenDPI, ro.PageScale);
            // Width is the converted right edge minus the LeftMM just set, so LeftMM must be
            // assigned first.
            ro.WidthMM = Util.PixelToMM(data.dr_x + data.dr_x_diff, screenDPI, ro.PageScale) - ro.LeftMM;
            ro.HeightMM = Util.PixelToMM(data.dr_y + data.dr_y_diff, screenDPI, ro.PageScale) - ro.TopMM;
            // Pen widths stay in stored units and are not converted to millimetres.
            ro.PenWidth = (float)data.LineWidth;
            ro.PenColor = data.LineColor;
            ro.PenDashStyle = ConvertPenStyle(data.LineStyle);
            // One inner width serves all four sides before version 6.
            ro.InnerMarginLeft = Util.PixelToMM(data.InnerBorderWidth, screenDPI, ro.PageScale);
            ro.InnerMarginTop = Util.PixelToMM(data.InnerBorderWidth, screenDPI, ro.PageScale);
            ro.InnerMarginRight = Util.PixelToMM(data.InnerBorderWidth, screenDPI, ro.PageScale);
            ro.InnerMarginBottom = Util.PixelToMM(data.InnerBorderWidth, screenDPI, ro.PageScale);
            ro.IsMirrorable = data.Mirrorable;
            ro.ImageStyle = ConvertPictureStyle(data.PictureStyle);
            ro.IsAspectRatioFixed = data.FFixedAspectRatio;
            ro.AspectRatio = (float)data.AspectRatio;
            // Version 1 has no printer flag, so these objects always print.
            ro.PrintOnPrinter = true;
            angle = 0;
            // Backgrounds are transparent for every version before 7.
            ro.BackColorRectObj = Color.Transparent;

            // The image bytes follow this block immediately, so they must be read before any later
            // marker search.
            if (data.HasPicture)
            {
                ro.Image = LegacyUtil.ReadJpeg(stream);
            }
        }

        /// <summary>
        /// As version 1, plus the printer flag.
        /// </summary>
        protected static void ReadRectObjData_2(Stream stream, RectObj ro, float screenDPI, out float angle)
        {
            var data = (RectObjData_2)LegacyUtil.ReadStruct(stream, typeof(RectObjData_2));

            ro.LeftMM = Util.PixelToMM(data.ul_x + data.ul_x_diff, screenDPI, ro.PageScale);
            ro.TopMM = Util.PixelToMM(data.ul_y + data.ul_y_diff, screenDPI, ro.PageScale);
            ro.WidthMM = Util.PixelToMM(data.dr_x + data.dr_x_diff, screenDPI, ro.PageScale) - ro.LeftMM;
            ro.HeightMM = Util.PixelToMM(data.dr_y + data.dr_y_diff, screenDPI, ro.PageScale) - ro.TopMM;
            ro.PenWidth = (float)data.LineWidth;
            ro.PenColor = data.LineColor;
            ro.PenDashStyle = ConvertPenStyle(data.LineStyle);
            ro.InnerMarginLeft = Util.PixelToMM(data.InnerBorderWidth, screenDPI, ro.PageScale);
            ro.InnerMarginTop = Util.PixelToMM(data.InnerBorderWidth, screenDPI, ro.PageScale);
            ro.InnerMarginRight = Util.PixelToMM(data.InnerBorderWidth, screenDPI, ro.PageScale);
            ro.InnerMarginBottom = Util.PixelToMM(data.InnerBorderWidth, screenDPI, ro.PageScale);
            ro.IsMirrorable = data.Mirrorable;
            ro.ImageStyle = ConvertPictureStyle(data.PictureStyle);
            ro.IsAspectRatioFixed = data.FFixedAspectRatio;
            ro.AspectRatio = (float)data.AspectRatio;
            // From version 2 the stored flag decides printing.
            ro.PrintOnPrinter = data.DrawnOnPrinter;
            angle = 0;
            ro.BackColorRectObj = Color.Transparent;

            if (data.HasPicture)
            {
                ro.Image = LegacyUtil.ReadJpeg(stream);
            }
        }

        /// <summary>
        /// As version 2; the layout lacks the file name field but the mapping is unchanged.
        /// </summary>
        protected static void ReadRectObjData_3(Stream stream, RectObj ro, float screenDPI, out float angle)
        {
            var data = (RectObjData_3)LegacyUtil.ReadStruct(stream, typeof(RectObjData_3));

            ro.LeftMM = Util.PixelToMM(data.ul_x + data.ul_x_diff, screenDPI, ro.PageScale);
            ro.TopMM = Util.PixelToMM(data.ul_y + data.ul_y_diff, screenDPI, ro.PageScale);
            ro.WidthMM = Util.PixelToMM(data.dr_x + data.dr_x_diff, screenDPI, ro.PageScale) - ro.LeftMM;
            ro.HeightMM = Util.PixelToMM(data.dr_y + data.dr_y_diff, screenDPI, ro.PageScale) - ro.TopMM;
            ro.PenWidth = (float)data.LineWidth;
            ro.PenColor = data.LineColor;
            ro.PenDashStyle = ConvertPenStyle(data.LineStyle);
            ro.InnerMarginLeft = Util.PixelToMM(data.InnerBorderWidth, screenDPI, ro.PageScale);
            ro.InnerMarginTop = Util.PixelToMM(data.InnerBorderWidth, screenDPI, ro.PageScale);
            ro.InnerMarginRight = Util.PixelToMM(data.InnerBorderWidth, screenDPI, ro.PageScale);
            ro.InnerMarginBottom = Util.PixelToMM(data.InnerBorderWidth, screenDPI, ro.PageScale);
            ro.IsMirrorable = data.Mirrorable;
            ro.ImageStyle = ConvertPictureStyle(data.PictureStyle);
            ro.IsAspectRatioFixed = data.FFixedAspectRatio;
            ro.AspectRatio = (float)data.AspectRatio;
            ro.PrintOnPrinter = data.DrawnOnPrinter;
            angle = 0;
            ro.BackColorRectObj = Color.Transparent;

            if (data.HasPicture)
            {
                ro.Image = LegacyUtil.ReadJpeg(stream);
            }
        }

        /// <summary>
        /// As version 3; the smooth-resize flag is read with the block but not applied.
        /// </summary>
        protected static void ReadRectObjData_4(Stream stream, RectObj ro, float screenDPI, out float angle)
        {
            var data = (RectObjData_4)LegacyUtil.ReadStruct(stream, typeof(RectObjData_4));

            ro.LeftMM = Util.PixelToMM(data.ul_x + data.ul_x_diff, screenDPI, ro.PageScale);
            ro.TopMM = Util.PixelToMM(data.ul_y + data.ul_y_diff, screenDPI, ro.PageScale);
            ro.WidthMM = Util.PixelToMM(data.dr_x + data.dr_x_diff, screenDPI, ro.PageScale) - ro.LeftMM;
            ro.HeightMM = Util.PixelToMM(data.dr_y + data.dr_y_diff, screenDPI, ro.PageScale) - ro.TopMM;
            ro.PenWidth = (float)data.LineWidth;
            ro.PenColor = data.LineColor;
            ro.PenDashStyle = ConvertPenStyle(data.LineStyle);
            ro.InnerMarginLeft = Util.PixelToMM(data.InnerBorderWidth, screenDPI, ro.PageScale);
            ro.InnerMarginTop = Util.PixelToMM(data.InnerBorderWidth, screenDPI, ro.PageScale);
            ro.InnerMarginRight = Util.PixelToMM(data.InnerBorderWidth, screenDPI, ro.PageScale);
            ro.InnerMarginBottom = Util.PixelToMM(data.InnerBorderWidth, screenDPI, ro.PageScale);
            ro.IsMirrorable = data.Mirrorable;
            ro.ImageStyle = ConvertPictureStyle(data.PictureStyle);
            ro.IsAspectRatioFixed = data.FFixedAspectRatio;
            ro.AspectRatio = (float)data.AspectRatio;
            ro.PrintOnPrinter = data.DrawnOnPrinter;
            angle = 0;
            ro.BackColorRectObj = Color.Transparent;

            if (data.HasPicture)
            {
                ro.Image = LegacyUtil.ReadJpeg(stream);
            }
        }

        /// <summary>
        /// As version 4 with a double line width, cast to float for the pen.
        /// </summary>
        protected static void ReadRectObjData_5(Stream stream, RectObj ro, float screenDPI, out float angle)
        {
            var data = (RectObjData_5)LegacyUtil.ReadStruct(stream, typeof(RectObjData_5));

            ro.LeftMM = Util.PixelToMM(data.ul_x + data.ul_x_diff, screenDPI, ro.PageScale);
            ro.TopMM = Util.PixelToMM(data.ul_y + data.ul_y_diff, screenDPI, ro.PageScale);
            ro.WidthMM = Util.PixelToMM(data.dr_x + data.dr_x_diff, screenDPI, ro.PageScale) - ro.LeftMM;
            ro.HeightMM = Util.PixelToMM(data.dr_y + data.dr_y_diff, screenDPI, ro.PageScale) - ro.TopMM;
            // A fractional width such as 0.5 survives the cast.
            ro.PenWidth = (float)data.LineWidth;
            ro.PenColor = data.LineColor;
            ro.PenDashStyle = ConvertPenStyle(data.LineStyle);
            ro.InnerMarginLeft = Util.PixelToMM(data.InnerBorderWidth, screenDPI, ro.PageScale);
            ro.InnerMarginTop = Util.PixelToMM(data.InnerBorderWidth, screenDPI, ro.PageScale);
            ro.InnerMarginRight = Util.PixelToMM(data.InnerBorderWidth, screenDPI, ro.PageScale);
            ro.InnerMarginBottom = Util.PixelToMM(data.InnerBorderWidth, screenDPI, ro.PageScale);
            ro.IsMirrorable = data.Mirrorable;
            ro.ImageStyle = ConvertPictureStyle(data.PictureStyle);
            ro.IsAspectRatioFixed = data.FFixedAspectRatio;
            ro.AspectRatio = (float)data.AspectRatio;
            ro.PrintOnPrinter = data.DrawnOnPrinter;
            angle = 0;
            ro.BackColorRectObj = Color.Transparent;

            if (data.HasPicture)
            {
                ro.Image = LegacyUtil.ReadJpeg(stream);
            }
        }

        /// <summary>
        /// Adds per-side inner margins, the border overlap margin and the angle.
        /// </summary>
        protected static void ReadRectObjData_6(Stream stream, RectObj ro, float screenDPI, out float angle)
        {
            var data = (RectObjData_6)LegacyUtil.ReadStruct(stream, typeof(RectObjData_6));

            ro.LeftMM = Util.PixelToMM(data.ul_x + data.ul_x_diff, screenDPI, ro.PageScale);
            ro.TopMM = Util.PixelToMM(data.ul_y + data.ul_y_diff, screenDPI, ro.PageScale);
            ro.WidthMM = Util.PixelToMM(data.dr_x + data.dr_x_diff, screenDPI, ro.PageScale) - ro.LeftMM;
            ro.HeightMM = Util.PixelToMM(data.dr_y + data.dr_y_diff, screenDPI, ro.PageScale) - ro.TopMM;
            ro.PenWidth = (float)data.LineWidth;
            ro.PenColor = data.LineColor;
            ro.PenDashStyle = ConvertPenStyle(data.LineStyle);
            // Each side is converted separately from its own width.
            ro.InnerMarginLeft = Util.PixelToMM(data.InnerBorderWidthLeft, screenDPI, ro.PageScale);
            ro.InnerMarginTop = Util.PixelToMM(data.InnerBorderWidthTop, screenDPI, ro.PageScale);
            ro.InnerMarginRight = Util.PixelToMM(data.InnerBorderWidthRight, screenDPI, ro.PageScale);
            ro.InnerMarginBottom = Util.PixelToMM(data.InnerBorderWidthBottom, screenDPI, ro.PageScale);
            // The outer margin becomes BorderOverlapMargin in millimetres.
            ro.BorderOverlapMargin = Util.PixelToMM(data.OuterMargin, screenDPI, ro.PageScale);
            ro.IsMirrorable = data.Mirrorable;
            ro.ImageStyle = ConvertPictureStyle(data.PictureStyle);
            ro.IsAspectRatioFixed = data.FFixedAspectRatio;
            ro.AspectRatio = (float)data.AspectRatio;
            ro.PrintOnPrinter = data.DrawnOnPrinter;
            // Handed back to callers: texts use it as is, version 2 polygons convert it with
            // RadToDeg.
            angle = (float)data.FAngle;
            ro.BackColorRectObj = Color.Transparent;

            if (data.HasPicture)
            {
                ro.Image = LegacyUtil.ReadJpeg(stream);
            }
        }

        /// <summary>
        /// As version 6 plus a stored background.
        /// </summary>
        protected static void ReadRectObjData_7(Stream stream, RectObj ro, float screenDPI, out float angle)
        {
            var data = (RectObjData_7)LegacyUtil.ReadStruct(stream, typeof(RectObjData_7));

            ro.LeftMM = Util.PixelToMM(data.ul_x + data.ul_x_diff, screenDPI, ro.PageScale);
            ro.TopMM = Util.PixelToMM(data.ul_y + data.ul_y_diff, screenDPI, ro.PageScale);
            ro.WidthMM = Util.PixelToMM(data.dr_x + data.dr_x_diff, screenDPI, ro.PageScale) - ro.LeftMM;
            ro.HeightMM = Util.PixelToMM(data.dr_y + data.dr_y_diff, screenDPI, ro.PageScale) - ro.TopMM;
            ro.PenWidth = (float)data.LineWidth;
            ro.PenColor = data.LineColor;
            ro.PenDashStyle = ConvertPenStyle(data.LineStyle);
            ro.InnerMarginLeft = Util.PixelToMM(data.InnerBorderWidthLeft, screenDPI, ro.PageScale);
            ro.InnerMarginTop = Util.PixelToMM(data.InnerBorderWidthTop, screenDPI, ro.PageScale);
            ro.InnerMarginRight = Util.PixelToMM(data.InnerBorderWidthRight, screenDPI, ro.PageScale);
            ro.InnerMarginBottom = Util.PixelToMM(data.InnerBorderWidthBottom, screenDPI, ro.PageScale);
            ro.BorderOverlapMargin = Util.PixelToMM(data.OuterMargin, screenDPI, ro.PageScale);
            ro.IsMirrorable = data.Mirrorable;
            ro.ImageStyle = ConvertPictureStyle(data.PictureStyle);
            ro.IsAspectRatioFixed = data.FFixedAspectRatio;
            ro.AspectRatio = (float)data.AspectRatio;
            ro.PrintOnPrinter = data.DrawnOnPrinter;
            angle = (float)data.FAngle;
            // Transparent when the flag is set; otherwise the stored colour at full opacity.
            ro.BackColorRectObj = data.FTransparent ? Color.Transparent : data.FBGColor;

            if (data.HasPicture)
            {
                ro.Image = LegacyUtil.ReadJpeg(stream);
            }
        }

        /// <summary>
        /// Reads image bytes that start at the current position and end at the last 0xD9 byte
        /// before the next StampData marker, then decodes them. The stream is left just after that
        /// 0xD9 byte, so the following StampData search finds the marker. Any exception is logged
        /// and gives null.
        /// </summary>
        protected static Image ReadJpeg(Stream stream)
        {
            try
            {
                var filename = "StampData";
                // Start of the image bytes, right after the rectangle block.
                var currentPos = stream.Position;
                // The search moves the stream to just past the marker.
                if (SearchPattern(stream, filename))
                {
                    // Step back to the start of StampData
                    stream.Seek(-filename.Length, SeekOrigin.Current);

                    // Find JPEG End bytes:
                    var buffer = new byte[1];
                    // Scans backward: each byte that is not 0xD9 is followed by a step back of
                    // two, one before the byte just read, until 0xD9 is read and the stream sits
                    // just after it.
                    while (stream.Read(buffer, 0, 1) > 0 && buffer[0] != 0xD9)
                    {
                        stream.Seek(-2, SeekOrigin.Current);
                    }
                    var picBuffer = new byte[stream.Position - 1 - currentPos + 1]; // 0xD9 is last byte of JPGimage
                    // With the image starting at 1000 and the last 0xD9 at 4997, 3998 bytes are
                    // read, leaving the stream at 4998.
                    stream.Position = currentPos;
                    stream.Read(picBuffer, 0, picBuffer.Length);

                    var picStream = new MemoryStream(picBuffer);
                    // The MemoryStream is left open, as Image.FromStream needs its stream for the
                    // life of the image.
                    return Image.FromStream(picStream);
                }
                return null;
            }
            catch (Exception ex)
            {
                // A decoding failure gives an object with no image; the caller keeps loading.
                Util.WriteToLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Bit 0 of the style byte; 5 (binary 101) is bold.
        /// </summary>
        private static bool HasBold(byte fontStyle)
        {
            return (fontStyle & 1) == 1;
        }

        /// <summary>
        /// Bit 1; 3 is bold and italic.
        /// </summary>
        private static bool HasItalic(byte fontStyle)
        {
            return (fontStyle & 2) == 2;
        }

        /// <summary>
        /// Bit 2; 4 alone is underline.
        /// </summary>
        private static bool HasUnderline(byte fontStyle)
        {
            return (fontStyle & 4) == 4;
        }

        /// <summary>
        /// Bit 3; 8 alone is strikeout.
        /// </summary>
        private static bool HasStrikeout(byte fontStyle)
        {
            return (fontStyle & 8) == 8;
        }

        /// <summary>
        /// Top and centre map by name; vpBottom, vpNone and unnamed values all become bottom.
        /// </summary>
        private static TextPositionVertEnum ConvertTextPositionVert(LegacyUtil.VertPositionEnum vertPositionEnum)
        {
            switch (vertPositionEnum)
            {
                case VertPositionEnum.vpTop:
                    return TextPositionVertEnum.pvTop;
                case VertPositionEnum.vpCenter:
                    return TextPositionVertEnum.pvCenter;
                default:
                    return TextPositionVertEnum.pvBottom;
            }
        }

        /// <summary>
        /// Left and centre map by name; hpRight, hpNone and unnamed values all become right.
        /// </summary>
        private static TextPositionHorzEnum ConvertTextPositionHorz(LegacyUtil.HorzPositionEnum horzPositionEnum)
        {
            switch (horzPositionEnum)
            {
                case HorzPositionEnum.hpLeft:
                    return TextPositionHorzEnum.phLeft;
                case HorzPositionEnum.hpCenter:
                    return TextPositionHorzEnum.phCenter;
                default:
                    return TextPositionHorzEnum.phRight;
            }
        }

        /// <summary>
        /// Right justify and unnamed values become right.
        /// </summary>
        private static HorizontalAlignment ConvertHorzAlignment(LegacyUtil.AlignmentEnum alignmentEnum)
        {
            switch (alignmentEnum)
            {
                case AlignmentEnum.taLeftJustify:
                    return HorizontalAlignment.Left;
                case AlignmentEnum.taCenter:
                    return HorizontalAlignment.Center;
                default:
                    return HorizontalAlignment.Right;
            }
        }

        /// <summary>
        /// Divides by pi before casting to float, then multiplies by 180: pi/2 gives 0.5, then 90
        /// degrees.
        /// </summary>
        protected static float RadToDeg(double rad)
        {
            return (float)(rad / Math.PI) * 180;
        }

        /// <summary>
        /// Adds the seconds to a fixed origin with DateTimeKind unspecified; 3600 gives one hour
        /// after it, and negative values go before it.
        /// </summary>
        protected static DateTime SecondsToDateTime(int seconds)
        {
            var timeSpan = TimeSpan.FromSeconds(seconds);
            var origin = new DateTime(1970, 1, 1);

            return origin.Add(timeSpan);
        }

        /// <summary>
        /// Maps each legacy triangle direction to the current enum by name; toTopRight and any
        /// unnamed value share the default branch.
        /// </summary>
        private static TriangleOrientationEnum ConvertTriangleOrientation(LegacyUtil.StampTriangleOrientationEnum stampTriangleOrientation)
        {
            switch (stampTriangleOrientation)
            {
                case StampTriangleOrientationEnum.toBottom:
                    return TriangleOrientationEnum.toBottom;
                case StampTriangleOrientationEnum.toBottomLeft:
                    return TriangleOrientationEnum.toBottomLeft;
                case StampTriangleOrientationEnum.toBottomRight:
                    return TriangleOrientationEnum.toBottomRight;
                case StampTriangleOrientationEnum.toLeft:
                    return TriangleOrientationEnum.toLeft;
                case StampTriangleOrientationEnum.toRight:
                    return TriangleOrientationEnum.toRight;
                case StampTriangleOrientationEnum.toTop:
                    return TriangleOrientationEnum.toTop;
                case StampTriangleOrientationEnum.toTopLeft:
                    return TriangleOrientationEnum.toTopLeft;
                default: //StampTriangleOrientationEnum.toTopRight:
                    return TriangleOrientationEnum.toTopRight;
            }
        }

        /// <summary>
        /// Edge-down and free-angle map by name; point-down and any unnamed value share the default
        /// branch.
        /// </summary>
        private static PolygonOrientationEnum ConvertPolygonOrientation(LegacyUtil.StampPolygonOrientationEnum stampPolygonOrientation)
        {
            switch (stampPolygonOrientation)
            {
                case StampPolygonOrientationEnum.poEdgeDown:
                    return PolygonOrientationEnum.poEdgeDown;
                case StampPolygonOrientationEnum.poAngle:
                    return PolygonOrientationEnum.poAngle;
                default: //StampPolygonOrientationEnum.poPointDown:
                    return PolygonOrientationEnum.poPointDown;
            }
        }

        /// <summary>
        /// Clip, centre and stretch map by name; tile and any unnamed value share the default.
        /// </summary>
        private static ImageStyleEnum ConvertPictureStyle(LegacyUtil.PictureStyleEnum pictureStyleEnum)
        {
            switch (pictureStyleEnum)
            {
                case PictureStyleEnum.psCenter:
                    return ImageStyleEnum.psCenter;
                case PictureStyleEnum.psClip:
                    return ImageStyleEnum.psClip;
                case PictureStyleEnum.psStretch:
                    return ImageStyleEnum.psStretch;
                default: //PictureStyleEnum.psTile
                    return ImageStyleEnum.psTile;
            }
        }

        /// <summary>
        /// Dash styles map by name; solid, clear, inside-frame and unnamed values all draw solid.
        /// </summary>
        private static DashStyle ConvertPenStyle(LegacyUtil.PenStyleEnum penStyleEnum)
        {
            switch (penStyleEnum)
            {
                case PenStyleEnum.psDash:
                    return DashStyle.Dash;
                case PenStyleEnum.psDashDot:
                    return DashStyle.DashDot;
                case PenStyleEnum.psDashDotDot:
                    return DashStyle.DashDotDot;
                case PenStyleEnum.psDot:
                    return DashStyle.Dot;
                default: // PenStyleEnum.psSolid
                    return DashStyle.Solid;
            }
        }

        /// <summary>
        /// Returns the corner id for a legacy style: diagonal 1, inverse square 2, round 3, square
        /// or any other value 0. The ids are not the enum numbers, since csRound is 2 but gives 3.
        /// </summary>
        private static int ConvertCornerStyle(LegacyUtil.CornerStyleEnum cornerStyleEnum)
        {
            switch (cornerStyleEnum)
            {
                case CornerStyleEnum.csDiagonal:
                    return 1;
                case CornerStyleEnum.csInvSquare:
                    return 2;
                case CornerStyleEnum.csRound:
                    return 3;
                default: //CornerStyleEnum.csSquare:
                    return 0;
            }
        }

        /// <summary>
        /// Stores the four progress callbacks in the static fields before reading, then returns the
        /// album, or null when no page was read or reading failed. The callbacks stay set for later
        /// reads.
        /// </summary>
        public static Album OpenAlbum(string fileName, Album.PageReadWriteMethod readPagesStart, Album.PageReadWriteMethod readPageBefore, Album.PageReadWriteMethod readPageAfter, Album.PageReadWriteMethod readPagesEnd)
        {
            LegacyUtil.ReadPagesStart = readPagesStart;
            LegacyUtil.ReadPageBefore = readPageBefore;
            LegacyUtil.ReadPageAfter = readPageAfter;
            LegacyUtil.ReadPagesEnd = readPagesEnd;

            // A new album each call, so a failed read never returns partial data.
            var album = new Album();
            if (_OpenAlbum(album, fileName, false))
            {
                return album;
            }
            // _OpenAlbum has already logged any exception by this point.
            return null;
        }

        /// <summary>
        /// Reads a template file without touching the callback fields. With autoAcceptDPI true the
        /// file is read once at the screen DPI and no DPI dialog is shown.
        /// </summary>
        public static Template OpenTemplate(string fileName, bool autoAcceptDPI)
        {
            var template = new Template();
            if (_OpenAlbum(template, fileName, autoAcceptDPI))
            {
                return template;
            }
            return null;
        }

        /// <summary>
        /// Reads the file at the screen DPI, estimates the saved DPI, asks the user when it cannot,
        /// and rereads from the start with the new DPI when it differs. Returns true only when at
        /// least one page was read; any exception is logged and gives false, and the stream is
        /// closed in every case.
        /// </summary>
        protected static bool _OpenAlbum(Album album, string fileName, bool autoAcceptDPI)
        {
            FileStream stream = null;
            try
            {
                // The screen DPI comes from a Graphics made for a new Control; only DpiX is used,
                // for both directions.
                var dummy = new Control();
                var graphics = dummy.CreateGraphics();
                var currentDPI = graphics.DpiX;
                graphics.Dispose();

                stream = File.OpenRead(fileName);
                // First pass: album, template and settings all use the screen DPI.
                ReadAlbum(stream, album, currentDPI, currentDPI, currentDPI);
                album.Filename = fileName;
                // Both start at the screen DPI, so with no template the template value stays equal
                // to it.
                var newAlbumDPI = currentDPI;
                var newTemplateDPI = currentDPI;
                // Check DPI of saved file.
                CheckDPI(album, currentDPI, ref newAlbumDPI, ref newTemplateDPI);
                // Without auto-accept the values from CheckDPI are kept unless one of them is -1.
                if (!autoAcceptDPI)
                {
                    // Show a warning when the album or template DPI could not be calculated.
                    // It's likely that an album was loaded with wrong DPI.
                    if (newAlbumDPI == -1 || newTemplateDPI == -1)
                    {
                        using (var warning = new DPIWarningForm())
                        {
                            warning.PageWidth = album.PageWidth;
                            warning.MeasurementUnit = Album.MeasurementUnit;
                            if (warning.ShowDialog() == DialogResult.OK)
                            {
                                // The DPI is scaled by the ratio of the loaded width to the width
                                // the user gave: 280 mm loaded at 96 DPI and 210 entered give 280
                                // / 210 * 96 = 128.
                                newAlbumDPI = album.PageWidth / warning.PageWidth * currentDPI;
                                newTemplateDPI = newAlbumDPI;
                            }
                            else
                            {
                                // Cancelling keeps the screen DPI, so no second read happens.
                                newAlbumDPI = currentDPI;
                                newTemplateDPI = currentDPI;
                            }
                        }
                    }
                }
                else
                {
                    // Auto-accept discards the CheckDPI result and keeps the screen DPI.
                    newAlbumDPI = currentDPI;
                    newTemplateDPI = currentDPI;
                }

                // Rescale the album with the calculated dpi.
                if (newAlbumDPI != currentDPI || newTemplateDPI != currentDPI)
                {
                    // Remembered before the template is dropped, so the reread knows whether to
                    // use the template DPI.
                    var overrideTemplateDPI = album.Template != null;
                    if (album.Template != null)
                    {
                        // Pages from the first pass are cleared so the second read does not add to
                        // them.
                        album.Template.PageList.Clear();
                        album.Template = null;
                    }
                    album.PageList.Clear();
                    // The second pass starts from the first byte, with the same order of blocks.
                    stream.Seek(0, SeekOrigin.Begin);
                    // Settings distances use the album DPI; the template DPI applies only when the
                    // file had a template. The page callbacks run again during this pass.
                    ReadAlbum(stream, album, newAlbumDPI, overrideTemplateDPI ? newTemplateDPI : newAlbumDPI, newAlbumDPI);
                    album.Filename = fileName;
                }

                // Finally set the raw kind.
                if (album.DefaultAlbumSettings.RawKind == -1)
                {
                    // Page width and height are converted to hundredths of an inch and must match
                    // a printer paper exactly.
                    var paperSize = GetPaperSize(Util.MMToHundredsOfInch(album.DefaultAlbumSettings.PageWidth),
                                                 Util.MMToHundredsOfInch(album.DefaultAlbumSettings.PageHeight));
                    if (paperSize != null)
                    {
                        album.DefaultAlbumSettings.RawKind = paperSize.RawKind;
                    }
                }

                // A file with a header but no readable page counts as a failure.
                return album.PageList.Count > 0;
            }
            catch (Exception ex)
            {
                // Every failure, including a missing file or a dialog error, is logged and
                // reported as false.
                Util.WriteToLog(ex);
                return false;
            }
            finally
            {
                // The stream is closed even after an exception.
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Sets newAlbumDPI from the album's paper size and, when a template exists, newTemplateDPI
        /// from the template's file name with the paper size as fallback. Either can become -1 when
        /// no reference width is found; with no template, newTemplateDPI keeps the value passed in.
        /// </summary>
        protected static void CheckDPI(Album album, float currentDPI, ref float newAlbumDPI, ref float newTemplateDPI)
        {
            // -1 when the paper name is unknown to the printer or is a custom size.
            newAlbumDPI = FindBestDPIByPaperSize(album, currentDPI);
            if (album.Template != null)
            {
                newTemplateDPI = FindBestDPIByTemplateFilename(album.Template, currentDPI);
                // The file-name estimate is replaced when it is missing (-1) or equal to the
                // screen DPI; the paper size then decides.
                if (newTemplateDPI <= 0 || newTemplateDPI == currentDPI)
                {
                    newTemplateDPI = FindBestDPIByPaperSize(album.Template, currentDPI);
                }
            }
        }

        /// <summary>
        /// Picks the DPI under which the template's loaded width best matches the known width for
        /// its file name. It starts from the screen DPI and its difference and keeps a candidate
        /// only when it is strictly closer. Returns -1 when the file name is not in the table.
        /// </summary>
        protected static float FindBestDPIByTemplateFilename(Template t, float currentDPI)
        {
            var currentDPItemplate = GetTemplateSize(t);
            if (currentDPItemplate != null)
            {
                // Item2 of the table entry is the expected width in millimetres.
                var bestDPIwidthDifferenceTemplate = Math.Abs(t.DefaultAlbumSettings.PageWidth - currentDPItemplate.Item2);
                var bestDPItemplate = currentDPI;

                foreach (var dpi in dpiList)
                {
                    // The loaded width is rescaled as if saved at dpi: 280 mm at 96 becomes 224 at
                    // 120 (difference 14 from 210), 186.7 at 144 and 140 at 192, so 120 wins.
                    var widthDifferenceTemplate = Math.Abs(t.DefaultAlbumSettings.PageWidth * currentDPI / dpi - currentDPItemplate.Item2);
                    if (widthDifferenceTemplate < bestDPIwidthDifferenceTemplate)
                    {
                        bestDPIwidthDifferenceTemplate = widthDifferenceTemplate;
                        bestDPItemplate = dpi;
                    }
                }

                // Stays the screen DPI when no candidate is strictly closer.
                return bestDPItemplate;
            }
            return -1;
        }

        /// <summary>
        /// Picks the candidate DPI under which the page width best matches the width of the printer
        /// paper with the album's paper name. With a template the width comes from
        /// BackupAlbumSettings, otherwise from DefaultAlbumSettings. Returns -1 when the paper is
        /// unknown or is a custom size.
        /// </summary>
        protected static float FindBestDPIByPaperSize(Album a, float currentDPI)
        {
            var pageWidth = a.Template != null ? a.BackupAlbumSettings.PageWidth : a.DefaultAlbumSettings.PageWidth;
            var size = GetPaperSize(a);
            // Custom paper names are excluded because their width gives no fixed reference.
            if (size != null && !Util.StringArrayContains(size.PaperName, Constants.PAGE_SETUP_CUSTOM_TEST))
            {
                var bestDPIwidthDifference = Math.Abs(pageWidth - Util.HundredsOfInchToMM(size.Width));
                var bestDPI = currentDPI;

                foreach (var dpi in dpiList)
                {
                    // The paper width is in hundredths of an inch and is converted to millimetres
                    // to compare with the page width.
                    var widthDifference = Math.Abs(pageWidth * currentDPI / dpi - Util.HundredsOfInchToMM(size.Width));
                    if (widthDifference < bestDPIwidthDifference)
                    {
                        bestDPIwidthDifference = widthDifference;
                        bestDPI = dpi;
                    }
                }

                return bestDPI;
            }

            return -1;
        }

        /// <summary>
        /// Returns the first fixed entry whose file name ends the template's file name, compared
        /// case-insensitively, or null. Item2 is the expected width and Item3 the height, both in
        /// millimetres.
        /// </summary>
        protected static Tuple<string, float, float> GetTemplateSize(Template t)
        {
            // The table is built afresh on each call; a suffix match means any folder path ending
            // in a listed name matches.
            return new List<Tuple<string, float, float>>
            {
                Tuple.Create("Arvades.tpl", 210f, 297f), Tuple.Create("Comic.tpl", 210f, 297f),
                Tuple.Create("Davo.tpl", 276f, 309f), Tuple.Create("Importa.tpl", 241f, 307f),
                Tuple.Create("KaBe.tpl", 275f, 310f), Tuple.Create("Leuchtturm.tpl", 270f, 297f),
                Tuple.Create("MijnProfiel.tpl", 200f, 250f), Tuple.Create("MyProfile.tpl", 200f, 250f),
                Tuple.Create("Schaubek.tpl", 276f, 293f), Tuple.Create("Simple.tpl", 210f, 297f)
            }
            .FirstOrDefault((k) => t.Filename.ToLower().EndsWith(k.Item1.ToLower()));
        }

        /// <summary>
        /// Looks up the paper by name among the sizes of the default printer, so the result depends
        /// on the printer installed; with no printer installed no paper is known.
        /// </summary>
        protected static PaperSize GetPaperSize(Album a)
        {
            // The first paper with exactly the same name wins.
            return Util.PrinterPaperSizes().FirstOrDefault((p) => p.PaperName == a.PaperName);
        }

        /// <summary>
        /// Exact match of both width and height in hundredths of an inch, in the printer's order; a
        /// size rotated to landscape would need swapped values.
        /// </summary>
        protected static PaperSize GetPaperSize(int width, int height)
        {
            return Util.PrinterPaperSizes().FirstOrDefault((p) => p.Width == width && p.Height == height);
        }

        /// <summary>
        /// Moves the stream forward to the next multiple of nBytes counted from startPos, or not at
        /// all when already aligned: 13 bytes in with nBytes 8 gives (8 - 5) % 8 = 3, so the stream
        /// moves to offset 16.
        /// </summary>
        protected static void Align(Stream stream, int nBytes, long startPos)
        {
            stream.Seek((nBytes - (stream.Position - startPos) % nBytes) % nBytes, SeekOrigin.Current);
        }

        /// <summary>
        /// Creates an instance of t and fills its public fields from the stream one at a time, in
        /// the order GetFields returns them, which the layouts here take to be their declaration
        /// order. Padding is counted from the struct's start, so every call aligns independently of
        /// earlier reads.
        /// </summary>
        public static object ReadStruct(Stream stream, Type t)
        {
            // Alignment is measured from here, not from the start of the file.
            var startPos = stream.Position;
            object obj = Activator.CreateInstance(t);
            // The struct is boxed in obj, so each SetValue changes the returned copy.
            foreach (var fi in t.GetFields())
            {
                if (fi.FieldType == typeof(int))
                {
                    // Ints start on a 4-byte offset: after a one-byte bool at offset 0, three
                    // bytes are skipped.
                    Align(stream, 4, startPos);
                    var intBuffer = new byte[4];
                    stream.Read(intBuffer, 0, 4);
                    int value = BitConverter.ToInt32(intBuffer, 0);
                    fi.SetValue(obj, value);
                }
                else if (fi.FieldType == typeof(string))
                {
                    // The length is the number after the first underscore: FontName_80 reads 80
                    // bytes. A name with no underscore reads one byte, and a suffix that is not a
                    // number makes int.Parse throw.
                    var split = fi.Name.Split("_".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    // Strings are read with no alignment, so an odd length leaves later fields off
                    // any boundary until the next int, double or colour pads.
                    var numBytes = split.Length <= 1 ? 1 : int.Parse(split[1]);
                    var byteBuffer = new byte[numBytes];

                    stream.Read(byteBuffer, 0, numBytes);
                    // Zero bytes are removed anywhere in the string, not only at the end.
                    var value = Encoding.UTF8.GetString(byteBuffer).Replace("\0", "");
                    fi.SetValue(obj, value);
                }
                else if (fi.FieldType == typeof(double))
                {
                    // Doubles start on an 8-byte offset: after 13 bytes, 3 are skipped to reach
                    // 16.
                    Align(stream, 8, startPos);
                    var doubleBuffer = new byte[8];
                    stream.Read(doubleBuffer, 0, 8);
                    double value = BitConverter.ToDouble(doubleBuffer, 0);
                    fi.SetValue(obj, value);
                }
                else if (fi.FieldType == typeof(bool))
                {
                    var buffer = new byte[1];
                    stream.Read(buffer, 0, 1);
                    // Only the value 1 reads as true; 2 or 255 read as false.
                    bool value = buffer[0] == 1;
                    fi.SetValue(obj, value);
                }
                else if (fi.FieldType == typeof(byte))
                {
                    var buffer = new byte[1];
                    stream.Read(buffer, 0, 1);
                    byte value = buffer[0];
                    fi.SetValue(obj, value);
                }
                else if (fi.FieldType.IsEnum)
                {
                    // Every enum takes one byte whatever its underlying type, so values above 255
                    // cannot be stored this way.
                    var buffer = new byte[1];
                    stream.Read(buffer, 0, 1);
                    int value = buffer[0];

                    fi.SetValue(obj, Enum.ToObject(fi.FieldType, value));
                }
                else if (fi.FieldType == typeof(Color))
                {
                    // Colours take 4 bytes on a 4-byte offset like ints.
                    Align(stream, 4, startPos);

                    var intBuffer = new byte[4];
                    stream.Read(intBuffer, 0, 4);

                    // The first byte is red, then green, then blue; the fourth byte is skipped and
                    // alpha is always 255. Bytes 0x10, 0x20, 0x30 give red 16, green 32, blue 48.
                    var value = Color.FromArgb(255, intBuffer[0], intBuffer[1], intBuffer[2]);
                    fi.SetValue(obj, value);
                }
                else
                {
                    // Any other field type ends reading: it and every later field keep their
                    // default values and the stream stays where it is.
                    break;
                }
            }

            return obj;
        }

        /// <summary>
        /// Decodes length bytes from pos as UTF-8 with zero bytes removed; Skip and Take stop at
        /// the array's end, so a range past it gives a shorter or empty string instead of throwing.
        /// </summary>
        public static string ByteToString(byte[] readBuffer, int pos, int length)
        {
            var bufferSubSet = readBuffer.Skip(pos).Take(length).ToArray();
            return Encoding.UTF8.GetString(bufferSubSet).Replace("\0", "");
        }

        /// <summary>
        /// Scans forward one byte at a time and reports whether the pattern was found, leaving the
        /// stream just after it on success. The callers rely on that position to read the data that
        /// follows a marker.
        /// </summary>
        protected static bool SearchPattern(Stream stream, string pattern)
        {
            var patternBytes = Encoding.UTF8.GetBytes(pattern);
            var buffer = new byte[patternBytes.Length];

            // Index of the next pattern byte expected; each byte read goes into buffer at this
            // index.
            var c = 0;
            // A match advances the index and a mismatch resets it to 0. The loop stops once the
            // last pattern byte has been read, and the final comparison checks the whole buffer.
            // For "op" in "Top": T resets, o matches, p is read and the buffer equals the pattern.
            while (stream.Read(buffer, c, 1) > 0 && c < patternBytes.Length - 1)
            {
                if (buffer[c] == patternBytes[c])
                {
                    c++;
                }
                else
                {
                    c = 0;
                }
            }

            // The buffer holds the last bytes placed at each index, so the result is true only
            // when they equal the pattern.
            return patternBytes.SequenceEqual(buffer);
        }

        /// <summary>
        /// Reads bytes up to and including a zero byte, at most 1000, and decodes them as UTF-7
        /// with zero bytes removed. The terminating zero is consumed, so the stream sits at the
        /// data that follows the name.
        /// </summary>
        private static string ReadString(Stream stream)
        {
            var buffer = new byte[1000];
            // The loop body is empty; all the work is in the condition, which reads into buffer[i]
            // and stops on a zero byte or when the stream ends.
            for (int i = 0; stream.Read(buffer, i, 1) > 0 && buffer[i] != 0 && i < buffer.Length; i++)
            {
            }
            // The unused tail of the buffer is zero, so removing zero bytes leaves only the name.
            return Encoding.UTF7.GetString(buffer).Replace("\0", "");
        }

        /// <summary>
        /// Author, description and subject map by name; every other value, including ttNormal,
        /// gives Title, so callers pass only non-normal types.
        /// </summary>
        private static FieldTypeEnum ConvertTextType(LegacyUtil.TextTypeEnum textType)
        {
            switch (textType)
            {
                case TextTypeEnum.ttAuthor:
                    return FieldTypeEnum.Author;
                case TextTypeEnum.ttDescription:
                    return FieldTypeEnum.Description;
                case TextTypeEnum.ttSubject:
                    return FieldTypeEnum.Subject;
                default: //TextTypeEnum.ttTitle:
                    return FieldTypeEnum.Title;
            }
        }

        /// <summary>
        /// Only version 1 pages are known; a missing PageData marker gives -1 and the page reports
        /// failure.
        /// </summary>
        protected static bool ReadPage(Stream stream, Album album, Page p, float screenDPI)
        {
            var version = ReadVersion(stream, "PageData");
            return version == 1 && ReadPage_1(stream, album, p, screenDPI);
        }

        /// <summary>
        /// Applies a page block, then reads, in this order, the page number, the RO_Count objects
        /// and the SL_Count snap lines. Always returns true once the block is read; missing objects
        /// are simply skipped.
        /// </summary>
        protected static bool ReadPage_1(Stream stream, Album album, Page page, float screenDPI)
        {
            var data = (PageData_1)LegacyUtil.ReadStruct(stream, typeof(PageData_1));

            // Margins and orientation come from the album, so every page shares them.
            page.MarginLeft = album.MarginLeft;
            page.MarginTop = album.MarginTop;
            page.MarginRight = album.MarginRight;
            page.MarginBottom = album.MarginBottom;
            page.Landscape = album.Landscape;
            // The page's own scale is used for snap lines; objects use the album scale.
            page.PageScale = (float)data.ScaleFactor;
            page.PageType = (data.PageType == PageTypeEnum.ptLeft ? SAS.PageTypeEnum.ptLeft : SAS.PageTypeEnum.ptRight);
            // The page keeps its current number here; the stored flags control renumbering and
            // whether the number shows.
            page.SetCustomPageSettings(page.PageNumber, data.SkipWhenRenumber, data.ShowPagenumber, true);

            // The page number block always comes right after the page block. This object only
            // carries the number text and is not added to the page.
            var pageNumber = new PageNumber(album.DefaultPageNumberSettings, 0, 0, (float)album.PageScale);
            ReadPagenr(stream, pageNumber, screenDPI);
            // The page's number is the text the block stored.
            page.SetPageNumber(pageNumber.TextString);

            // Objects come before snap lines in the file, so this order must stay.
            ReadRectObjs(stream, page, data, album, screenDPI);
            ReadSnapLines(stream, page, data, screenDPI);

            return true;
        }

        /// <summary>
        /// Reads SL_Count snap lines, each after a TPF0 marker. Each position is stored relative to
        /// the page margin: the top margin for horizontal lines and the left margin for vertical
        /// ones.
        /// </summary>
        private static void ReadSnapLines(Stream stream, Page page, PageData_1 p, float screenDPI)
        {
            for (var x = 0; x < p.SL_Count; x++)
            {
                if (SearchPattern(stream, "TPF0"))
                {
                    float positionPixels;
                    var orientation = ReadSnapLine(stream, out positionPixels);
                    // A horizontal line measures down from the top margin, a vertical one across
                    // from the left margin.
                    var margin = orientation == Orientation.Horizontal ? page.MarginTop : page.MarginLeft;
                    // The position is converted with the page's scale, then the margin is
                    // subtracted, so 50 mm with a 10 mm top margin gives 40 mm.
                    page.AddSnapLine(orientation, Util.PixelToMM(positionPixels, screenDPI, page.PageScale) - margin);
                }
            }
        }

        /// <summary>
        /// Reads RO_Count objects, each after a TPF0 marker, one header byte and a class name, and
        /// adds them to the page. Each object starts from the album's matching default settings and
        /// scale and is then overwritten by stored values. An unknown class name adds nothing, and
        /// the next pass searches for the next marker.
        /// </summary>
        private static void ReadRectObjs(Stream stream, Page page, PageData_1 p, Album album, float screenDPI)
        {
            // Each pass consumes at most one object, so the count comes from the page block, not
            // from the markers found.
            for (var x = 0; x < p.RO_Count; x++)
            {
                // Read TLabel
                if (SearchPattern(stream, "TPF0"))
                {
                    // Read header size byte
                    stream.Seek(1, SeekOrigin.Current);

                    // The class name picks which object is built and which reader runs.
                    string type = ReadString(stream);

                    // Extra page number objects are read like any other object and added to the
                    // page.
                    if (type == "TPagenr")
                    {
                        var ro = new PageNumber(album.DefaultPageNumberSettings, 0, 0, (float)album.PageScale);
                        ro.SetEnabled(false);
                        ReadPagenr(stream, ro, screenDPI);
                        page.AddRectObj(ro);
                    }
                    else if (type == "TText")
                    {
                        var ro = new Text(album.DefaultTextSettings, 0, 0, (float)album.PageScale, null);
                        ro.SetEnabled(false);
                        LegacyUtil.TextTypeEnum textType;
                        ReadText(stream, ro, screenDPI, out textType);
                        // Texts with a stored type become fields of that type wrapping the text
                        // read; normal texts are added directly.
                        if (textType != LegacyUtil.TextTypeEnum.ttNormal)
                        {
                            page.AddRectObj(new Field(ConvertTextType(textType), ro));
                        }
                        else
                        {
                            page.AddRectObj(ro);
                        }
                    }
                    else if (type == "TBorder")
                    {
                        var ro = new Border(album.DefaultBorderSettings, 0, 0, (float)album.PageScale);
                        ReadBorder(stream, ro, screenDPI);
                        page.AddRectObj(ro);
                    }
                    else if (type == "TLine")
                    {
                        var ro = new Line(album.DefaultLineSettings, 0, 0, (float)album.PageScale);
                        ReadLine(stream, ro, screenDPI);
                        page.AddRectObj(ro);
                    }
                    else if (type == "TFreePic")
                    {
                        // The 1x1 bitmap is the image the picture keeps when its block carries no
                        // image bytes.
                        var ro = new Picture(album.DefaultPictureSettings, 0, 0, (float)album.PageScale, new Bitmap(1, 1));
                        ReadPicture(stream, ro, screenDPI);
                        page.AddRectObj(ro);
                    }
                    else if (type == "TStampRect")
                    {
                        var ro = new StampRect(album.DefaultStampRectSettings, 0, 0, (float)album.PageScale);
                        ReadStampRect(stream, ro, screenDPI, album);
                        page.AddRectObj(ro);
                    }
                    else if (type == "TStampEllipse")
                    {
                        var ro = new StampOval(album.DefaultStampOvalSettings, 0, 0, (float)album.PageScale);
                        ReadStampOval(stream, ro, screenDPI, album);
                        page.AddRectObj(ro);
                    }
                    else if (type == "TStampDiamond")
                    {
                        var ro = new StampDiamond(album.DefaultStampDiamondSettings, 0, 0, (float)album.PageScale);
                        ReadStampDiamond(stream, ro, screenDPI, album);
                        page.AddRectObj(ro);
                    }
                    else if (type == "TStampTriangle")
                    {
                        var ro = new StampTriangle(album.DefaultStampTriangleSettings, 0, 0, (float)album.PageScale);
                        ReadStampTriangle(stream, ro, screenDPI, album);
                        page.AddRectObj(ro);
                    }
                    else if (type == "TStampPolygon")
                    {
                        var ro = new StampPolygon(album.DefaultStampPolygonSettings, 0, 0, (float)album.PageScale);
                        ReadStampPolygon(stream, ro, screenDPI, album);
                        page.AddRectObj(ro);
                    }
                    else if (type == "TStampPolyline")
                    {
                        var ro = new StampPolyline(album.DefaultStampPolylineSettings, 0, 0, (float)album.PageScale);
                        ReadStampPolyline(stream, ro, screenDPI, album);
                        page.AddRectObj(ro);
                    }
                }
            } // for

        }
    }
}
