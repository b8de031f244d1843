/*
 * Draws a regular polygon stamp inside the millimetre box held by the Stamp base, turned by a free
 * angle or by one of two fixed orientations. CalculateRefValues measures the polygon's bounds on a
 * unit circle and caches them, so every change to corner count, angle or orientation must re-run
 * it before drawing. GetPolygonInfo fits that reference shape into the box, anchored at its
 * top-left, and yields the pixel centre and radius that GetPoints, EdgeLengthMM and DrawFinished
 * build on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace SAS
{
  public class StampPolygon : Stamp
  {
    private IContainer components;

    /// <summary>
    /// Height-to-width ratio of the unit-circle polygon's bounds; 1 when the shape is degenerate.
    /// </summary>
    protected double Ratio = 1;
    /// <summary>
    /// Size of those bounds at radius 1, so multiplying by a pixel radius gives pixels; RefMid is
    /// the circle centre's distance from their left and top edges.
    /// </summary>
    protected double RefWidth, RefHeight;
    protected double RefMidX, RefMidY;
    protected int nrOfAngles;
    protected float angle;
    protected PolygonOrientationEnum polygonOrientation;

    // clean up any resources being used.
    protected override void Dispose(bool disposing)
    {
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

    public StampPolygon()
      : base()
    {    }

    public StampPolygon(StampPolygonSettings stampPolygonSettings, int x, int y, float scale)
      : base(stampPolygonSettings, x, y, scale)
    {
      CalculateRefValues();
    }

    #region Properties

    public int NrOfAngles
    {
      get { return nrOfAngles; }
      set
      {
        nrOfAngles = value;
        CalculateRefValues();
        InvalidateEx();
      }
    }

    public float Angle
    {
      get
      {
        // The fixed orientations hide the stored angle; with the pixel y axis pointing down, 90
        // puts the first corner straight below the centre.
        if (PolygonOrientation == PolygonOrientationEnum.poPointDown) return 90;
        if (PolygonOrientation == PolygonOrientationEnum.poEdgeDown) return -90;
        return angle;
      }
      set
      {
        // Normalised into -180..180: 370 becomes 10 and -190 becomes 170. Any angle set switches
        // to poAngle so the getter returns it.
        angle = value;

        while (angle > 180)
          angle -= 360;

        while (angle < -180)
          angle += 360;

        polygonOrientation = PolygonOrientationEnum.poAngle;

        CalculateRefValues();
        InvalidateEx();
      }
    }

    public float EdgeLengthMM
    {
      get
      {
        PointF mid = PointF.Empty;
        double radius = 0;
        GetPolygonInfo(ref mid, ref radius, DPI, PageScale, Location);
        // A regular n-gon's edge is 2r·sin(π/n); a hexagon of radius 10 px has 10 px edges.
        return SAS.Util.PixelToMM((float)(2.0 * radius * Math.Sin(Math.PI / nrOfAngles)), DPI, PageScale);
      }
      set
      {
        // Inverts that formula to a pixel radius, then sizes the box to fit the reference shape
        // exactly.
        double radius = value * PageScale * DPI / 25.4 / (2.0 * Math.Sin(Math.PI / nrOfAngles));
        WidthMM = Util.PixelToMM(radius * RefWidth, DPI, PageScale);
        HeightMM = Util.PixelToMM(radius * RefHeight, DPI, PageScale);
      }
    }

    public PolygonOrientationEnum PolygonOrientation
    {
      get { return polygonOrientation; }
      set
      {
        polygonOrientation = value;
        CalculateRefValues();
        InvalidateEx();
      }
    }

    public static Dictionary<PolygonOrientationEnum, string> PolygonOrientationToStringDictionary = new Dictionary<PolygonOrientationEnum, string>() {
       {PolygonOrientationEnum.poAngle, SAS.Properties.Resources.PolygonOrientationEnum_Angle},
       {PolygonOrientationEnum.poEdgeDown, SAS.Properties.Resources.PolygonOrientationEnum_EdgeDown},
       {PolygonOrientationEnum.poPointDown, SAS.Properties.Resources.PolygonOrientationEnum_PointDown}
    };

    #endregion

    #region Overrides

    public override void ApplySettings(RectObjSettings settings)
    {
      base.ApplySettings(settings);

      if (settings is StampPolygonSettings)
      {
        // Orientation is applied after Angle, whose setter forces poAngle, so the orientation from
        // the settings survives.
        NrOfAngles = (settings as StampPolygonSettings).NrOfAngles;
        Angle = (settings as StampPolygonSettings).Angle;
        PolygonOrientation = (settings as StampPolygonSettings).PolygonOrientation;
      }
    }

    public override RectObj CreateCopy(bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)
    {
      StampPolygon roCopy = new StampPolygon(new StampPolygonSettings(), Location.X, Location.Y, PageScale);
      CopyProperties(roCopy, newId, rectObjCopy, canBeSelected, false);
      CopyChildren(roCopy, newId, rectObjCopy, canBeSelected);
      return roCopy;
    }

    protected override void CopyProperties(RectObj ro, bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected, bool keepMainProperties = false)
    {
      base.CopyProperties(ro, newId, rectObjCopy, canBeSelected, keepMainProperties);
      // Same order as in ApplySettings; under a fixed orientation the copy's stored angle becomes
      // 90 or -90.
      if (ro is StampPolygon)
      {
        (ro as StampPolygon).NrOfAngles = NrOfAngles;
        (ro as StampPolygon).Angle = Angle;
        (ro as StampPolygon).PolygonOrientation = PolygonOrientation;
      }
    }

    public override void DrawFinished(RectObj roCopy)
    {
      base.DrawFinished(roCopy);
      // Shrinks the box to the fitted polygon's bounds; the shape is anchored top-left, so only
      // right or bottom slack is removed.
      PointF mid = PointF.Empty;
      double radius = 0;
      GetPolygonInfo(ref mid, ref radius, DPI, PageScale, Location);
      WidthMM = Util.PixelToMM(radius * RefWidth, DPI, PageScale);
      HeightMM = Util.PixelToMM(radius * RefHeight, DPI, PageScale);
    }

    #endregion

    #region Helpers

    protected void CalculateRefValues()
    {
      float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;

      // Uses the same corner angles as GetPoints, so these bounds match the drawn outline once
      // scaled.
      for (int i = 0; i < nrOfAngles; i++)
      {
        float x = (float)(Math.Cos(i * 2 * Math.PI / nrOfAngles + Util.AngleToRad(Angle)));
        float y = (float)(Math.Sin(i * 2 * Math.PI / nrOfAngles + Util.AngleToRad(Angle)));
        minX = Math.Min(minX, x);
        minY = Math.Min(minY, y);
        maxX = Math.Max(maxX, x);
        maxY = Math.Max(maxY, y);
      }

      // All corners share an x or a y value, as with a single corner; neutral values replace a
      // zero-sized ratio.
      if (minX == maxX || minY == maxY)
      {
        Ratio = 1;
        RefWidth = 0;
        RefHeight = 0;
        RefMidX = 0;
        RefMidY = 0;
        return;
      }

      // A triangle at 90 degrees has corners (0,1), (-0.866,-0.5), (0.866,-0.5): RefWidth 1.732,
      // RefHeight 1.5, Ratio 0.866, RefMidX 0.866, RefMidY 0.5.
      Ratio = (maxY - minY) / (maxX - minX);
      RefWidth = maxX - minX;
      RefHeight = maxY - minY;
      RefMidX = 0 - minX;
      RefMidY = 0 - minY;
    }

    protected void GetPolygonInfo(ref PointF mid, ref double radius, float dpi, float scale, Point offset)
    {
      double left = leftMM * scale * dpi / 25.4 - offset.X;
      double top = topMM * scale * dpi / 25.4 - offset.Y;
      double width = widthMM * scale * dpi / 25.4;
      double height = heightMM * scale * dpi / 25.4;

      double refWidth, refHeight;

      // Keeps the reference aspect: a box taller than Ratio is limited by its width, otherwise by
      // its height. A 100×200 px box holding that triangle gives refWidth 100, refHeight 86.6,
      // radius 57.7, centre 50 px right of and 28.9 px below the top-left.
      if ((heightMM / widthMM) > Ratio)
      {
        refWidth = width;
        refHeight = width * Ratio;
      }
      else
      {
        refWidth = height / Ratio;
        refHeight = height;
      }

      radius = refWidth / RefWidth;
      mid.X = (float)(left + refWidth / RefWidth * RefMidX);
      mid.Y = (float)(top + refHeight / RefHeight * RefMidY);
    }

    protected override PointF[] GetPoints(float dpi, float scale, Point offset)
    {
      PointF mid = PointF.Empty;
      double radius = 0;
      GetPolygonInfo(ref mid, ref radius, dpi, scale, offset);

      List<PointF> pointFs = new List<PointF>();

      // Each corner lies at the fitted radius from the centre; the first is appended again to
      // close the outline.
      for (int i = 0; i < nrOfAngles; i++)
        pointFs.Add(new PointF((float)(mid.X + radius * Math.Cos(i * 2 * Math.PI / NrOfAngles + Util.AngleToRad(Angle))),
                               (float)(mid.Y + radius * Math.Sin(i * 2 * Math.PI / NrOfAngles + Util.AngleToRad(Angle)))));

      pointFs.Add(pointFs[0]);

      return pointFs.ToArray();
    }

    #endregion

    #region IO

    public override void ReadXml(XmlReader reader)
    {
      if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == this.GetType().ToString())
      {
        // The angle goes straight to the field so the orientation just read is not reset to
        // poAngle, which is why CalculateRefValues is called by hand.
        PolygonOrientation = (PolygonOrientationEnum)Enum.Parse(typeof(PolygonOrientationEnum), reader["PolygonOrientation"]);
        NrOfAngles = int.Parse(reader["NrOfAngles"], enUS);
        angle = float.Parse(reader["Angle"], enUS);
        CalculateRefValues();
        base.ReadXml(reader);
      }
    }

    public override void WriteXml(XmlWriter writer)
    {
      writer.WriteStartElement(this.GetType().ToString());
      writer.WriteAttributeString("PolygonOrientation", Enum.GetName(typeof(PolygonOrientationEnum), PolygonOrientation));
      writer.WriteAttributeString("NrOfAngles", NrOfAngles.ToString(enUS));
      writer.WriteAttributeString("Angle", Angle.ToString(enUS));
      base.WriteXml(writer);
      writer.WriteEndElement();
    }

    #endregion

  }
}
