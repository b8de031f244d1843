/*
 * Draws a triangle stamp that fills its millimetre box in one of several orientations: tip at the
 * middle of a named side, or right angle in a named corner. The orientation is its only state
 * beyond the Stamp base. GetPoints turns it and the box into a closed pixel outline, while Flip
 * and Rotate update it before handing the call on to the base class. Copying, settings and XML
 * carry the orientation along, XML storing it by enum name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;

namespace SAS
{
  public class StampTriangle : Stamp
  {
    /// <summary>
    /// Written directly by CopyProperties, Flip and Rotate, bypassing the setter's InvalidateEx.
    /// </summary>
    protected TriangleOrientationEnum triangleOrientation;

    private IContainer components;

    #region Properties

    public TriangleOrientationEnum TriangleOrientation
    {
      get
      {
        return triangleOrientation;
      }
      set
      {
        triangleOrientation = value;
        InvalidateEx();
      }
    }

    #endregion


    /// <summary>
    /// Every orientation value, in the order Enum.GetValues returns them.
    /// </summary>
    public static List<TriangleOrientationEnum> TriangleOrientations = new List<TriangleOrientationEnum>((TriangleOrientationEnum[])Enum.GetValues(typeof(TriangleOrientationEnum)));

    /// <summary>
    /// Display text for each orientation, read from the resources.
    /// </summary>
    public static Dictionary<TriangleOrientationEnum, string> TriangleOrientationToStringDictionary = new Dictionary<TriangleOrientationEnum, string>() {
       {TriangleOrientationEnum.toLeft, SAS.Properties.Resources.TriangleOrientationEnum_Left},
       {TriangleOrientationEnum.toRight, SAS.Properties.Resources.TriangleOrientationEnum_Right},
       {TriangleOrientationEnum.toTop, SAS.Properties.Resources.TriangleOrientationEnum_Top},
       {TriangleOrientationEnum.toBottom, SAS.Properties.Resources.TriangleOrientationEnum_Bottom},
       {TriangleOrientationEnum.toTopLeft, SAS.Properties.Resources.TriangleOrientationEnum_TopLeft},
       {TriangleOrientationEnum.toTopRight, SAS.Properties.Resources.TriangleOrientationEnum_TopRight},
       {TriangleOrientationEnum.toBottomLeft, SAS.Properties.Resources.TriangleOrientationEnum_BottomLeft},
       {TriangleOrientationEnum.toBottomRight, SAS.Properties.Resources.TriangleOrientationEnum_BottomRight}
     };

    public StampTriangle()
      : base()
    { }

    public StampTriangle(StampTriangleSettings stampTriangleSettings, int x, int y, float scale)
      : base(stampTriangleSettings, x, y, scale)
    { }

    public override RectObj CreateCopy(bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)
    {
      // Built from default settings at the same location and scale; CopyProperties and
      // CopyChildren then fill in this stamp's properties and children.
      StampTriangle roCopy = new StampTriangle(new StampTriangleSettings(), Location.X, Location.Y, PageScale);
      CopyProperties(roCopy, newId, rectObjCopy, canBeSelected, false);
      CopyChildren(roCopy, newId, rectObjCopy, canBeSelected);
      return roCopy;
    }

    public override void ApplySettings(RectObjSettings settings)
    {
      base.ApplySettings(settings);

      if (settings is StampTriangleSettings)
      {
        TriangleOrientation = (settings as StampTriangleSettings).TriangleOrientation;
      }
    }

    #region Overrides

    protected override void CopyProperties(RectObj ro, bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected, bool keepMainProperties = false)
    {
      base.CopyProperties(ro, newId, rectObjCopy, canBeSelected, keepMainProperties);
      if (ro is StampTriangle)
        (ro as StampTriangle).triangleOrientation = triangleOrientation;
    }

    protected override PointF[] GetPoints(float dpi, float scale, Point offset)
    {
      // Box corners in whole pixels shifted by offset; tip midpoints use integer division.
      int left = Util.MMToPixel(leftMM, dpi, scale) - offset.X;
      int top = Util.MMToPixel(topMM, dpi, scale) - offset.Y;
      int right = Util.MMToPixel(leftMM + widthMM, dpi, scale) - offset.X;
      int bottom = Util.MMToPixel(topMM + heightMM, dpi, scale) - offset.Y;

      PointF[] ptCoord = new PointF[4];
      // Side orientations put the tip mid-side with the base along the opposite side; corner
      // orientations put the right angle in that corner, so toTopRight joins (right,top) to the
      // bottom-right and top-left corners.
      switch (triangleOrientation)
      {
        case TriangleOrientationEnum.toTop:
          ptCoord[0] = new PointF((left + right) / 2, top);
          ptCoord[1] = new PointF(right, bottom);
          ptCoord[2] = new PointF(left, bottom);          
          break;
        case TriangleOrientationEnum.toTopRight:
          ptCoord[0] = new PointF(right, top);
          ptCoord[1] = new PointF(right, bottom);
          ptCoord[2] = new PointF(left, top);
          break;
        case TriangleOrientationEnum.toRight:
          ptCoord[0] = new PointF(right, (top + bottom) / 2);
          ptCoord[1] = new PointF(left, bottom);
          ptCoord[2] = new PointF(left, top);
          break;
        case TriangleOrientationEnum.toBottomRight:
          ptCoord[0] = new PointF(right, top);
          ptCoord[1] = new PointF(right, bottom);
          ptCoord[2] = new PointF(left, bottom);
          break;
        case TriangleOrientationEnum.toBottom:
          ptCoord[0] = new PointF(right, top);
          ptCoord[1] = new PointF((left + right) / 2, bottom);
          ptCoord[2] = new PointF(left, top);
          break;
        case TriangleOrientationEnum.toBottomLeft:
          ptCoord[0] = new PointF(left, bottom);
          ptCoord[1] = new PointF(left, top);
          ptCoord[2] = new PointF(right, bottom);
          break;
        case TriangleOrientationEnum.toLeft:
          ptCoord[0] = new PointF(left, (top + bottom) / 2);
          ptCoord[1] = new PointF(right, top);
          ptCoord[2] = new PointF(right, bottom);
          break;
        case TriangleOrientationEnum.toTopLeft:
          ptCoord[0] = new PointF(left, top);
          ptCoord[1] = new PointF(right, top);
          ptCoord[2] = new PointF(left, bottom);
          break;
      }
      // Repeating the first vertex closes the outline.
      ptCoord[3] = ptCoord[0];
      return ptCoord;

    }

    #endregion

    #region Disposal

    // clean up any resources being used.
    protected override void Dispose(bool disposing)
    {
      // The container is disposed only on an explicit Dispose call, never from a finalizer.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> Required method for Designer support - do not modify the contents of this method with the code editor. </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }

    #endregion

    #endregion

    #region Flip

    public override void Flip(RotateFlipType rotateFlipType)
    {
      switch (rotateFlipType)
      {
        // A left-right mirror swaps each left variant with its right one; toTop and toBottom are
        // symmetric about the vertical axis and stay.
        case RotateFlipType.RotateNoneFlipX:
          switch (triangleOrientation)
          {
            case TriangleOrientationEnum.toTopRight: triangleOrientation = TriangleOrientationEnum.toTopLeft; break;
            case TriangleOrientationEnum.toRight: triangleOrientation = TriangleOrientationEnum.toLeft; break;
            case TriangleOrientationEnum.toBottomRight: triangleOrientation = TriangleOrientationEnum.toBottomLeft; break;
            case TriangleOrientationEnum.toBottomLeft: triangleOrientation = TriangleOrientationEnum.toBottomRight; break;
            case TriangleOrientationEnum.toLeft: triangleOrientation = TriangleOrientationEnum.toRight; break;
            case TriangleOrientationEnum.toTopLeft: triangleOrientation = TriangleOrientationEnum.toTopRight; break;
          }
          break;

        // A top-bottom mirror swaps top and bottom variants; toLeft and toRight stay.
        case RotateFlipType.RotateNoneFlipY:
          switch (triangleOrientation)
          {
            case TriangleOrientationEnum.toTop: triangleOrientation = TriangleOrientationEnum.toBottom; break;
            case TriangleOrientationEnum.toTopRight: triangleOrientation = TriangleOrientationEnum.toBottomRight; break;
            case TriangleOrientationEnum.toBottomRight: triangleOrientation = TriangleOrientationEnum.toTopRight; break;
            case TriangleOrientationEnum.toBottom: triangleOrientation = TriangleOrientationEnum.toTop; break;
            case TriangleOrientationEnum.toBottomLeft: triangleOrientation = TriangleOrientationEnum.toTopLeft; break;
            case TriangleOrientationEnum.toTopLeft: triangleOrientation = TriangleOrientationEnum.toBottomLeft; break;
          }
          break;
      }

      // Other flip types leave the orientation as is; the base is called in every case.
      base.Flip(rotateFlipType);
    }

    #endregion

    #region Rotate

    public override void Rotate(RotateFlipType rotateFlipType)
    {
      int nrOfStepsToRotate;
      // Rotate90 moves 6 enum steps, Rotate180 4, Rotate270 2; any other value, including combined
      // flip types, moves none.
      switch (rotateFlipType)
      {
        case RotateFlipType.Rotate90FlipNone:
          nrOfStepsToRotate = 3; break;
        case RotateFlipType.Rotate180FlipNone:
          nrOfStepsToRotate = 2; break;
        case RotateFlipType.Rotate270FlipNone:
          nrOfStepsToRotate = 1; break;
        default:
          nrOfStepsToRotate = 0; break;
      }
      // Needs the values numbered from 0 to the count minus one in turning order, so that 2 apart
      // is a quarter turn; with eight names, value 1 under Rotate90 gives (1 + 6) % 8 = 7.
      triangleOrientation = (TriangleOrientationEnum)(((int)triangleOrientation + 2 * nrOfStepsToRotate) % Enum.GetNames(typeof(TriangleOrientationEnum)).Length);

      base.Rotate(rotateFlipType);
    }
    #endregion

    #region IO

    public override void ReadXml(XmlReader reader)
    {
      if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == this.GetType().ToString())
      {
        // The attribute holds the enum name from WriteXml and is parsed by the setter before the
        // base reads the rest of the element.
        TriangleOrientation = (TriangleOrientationEnum)Enum.Parse(typeof(TriangleOrientationEnum), reader["TriangleOrientation"]);
        base.ReadXml(reader);
      }
    }

    public override void WriteXml(XmlWriter writer)
    {
      writer.WriteStartElement(this.GetType().ToString());
      writer.WriteAttributeString("TriangleOrientation", Enum.GetName(typeof(TriangleOrientationEnum), TriangleOrientation));
      base.WriteXml(writer);
      writer.WriteEndElement();
    }

    #endregion

  }
}
