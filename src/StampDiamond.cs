/*
 * Draws a diamond stamp whose four corners sit at the midpoints of the sides of its millimetre
 * box, and saves it as an XML element named after its runtime type. Copying and XML reading and
 * writing add no state of their own and pass everything else to the Stamp base.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml;

namespace SAS
{
  public class StampDiamond : Stamp
  {
    private IContainer components;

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

    public StampDiamond()
      : base()
    {    }

    public StampDiamond(StampDiamondSettings stampDiamondSettings, int x, int y, float scale)
      : base(stampDiamondSettings, x, y, scale)
    { }

    public override RectObj CreateCopy(bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected)
    {
      // The copy starts from default settings at the same location and page scale; CopyProperties
      // then overwrites its properties from this stamp, and CopyChildren duplicates any children.
      StampDiamond roCopy = new StampDiamond(new StampDiamondSettings(), Location.X, Location.Y, PageScale);
      CopyProperties(roCopy, newId, rectObjCopy, canBeSelected, false);
      CopyChildren(roCopy, newId, rectObjCopy, canBeSelected);
      return roCopy;
    }

    protected override void CopyProperties(RectObj ro, bool newId, RectObjCopyEnum rectObjCopy, bool canBeSelected, bool keepMainProperties = false)
    {
      base.CopyProperties(ro, newId, rectObjCopy, canBeSelected, keepMainProperties);
    }

    protected override PointF[] GetPoints(float dpi, float scale, Point offset)
    {
      // The box is rounded to whole pixels and shifted by offset; midpoints use integer division,
      // so with left 10 and right 15 the top and bottom corners land at x 12.
      int left = Util.MMToPixel(leftMM, dpi, scale) - offset.X;
      int top = Util.MMToPixel(topMM, dpi, scale) - offset.Y;
      int right = Util.MMToPixel(leftMM + widthMM, dpi, scale) - offset.X;
      int bottom = Util.MMToPixel(topMM + heightMM, dpi, scale) - offset.Y;

      PointF[] ptCoord = new PointF[5];
      ptCoord[0] = new PointF((left + right) / 2, top);
      ptCoord[1] = new PointF(right, (top + bottom) / 2);
      ptCoord[2] = new PointF((left + right) / 2, bottom);
      ptCoord[3] = new PointF(left, (top + bottom) / 2);
      // Repeating the first corner closes the outline: five points for four corners.
      ptCoord[4] = ptCoord[0];
      return ptCoord;
    }


    #region IO

    public override void ReadXml(XmlReader reader)
    {
      // Only an element named with the full type name, as WriteXml writes it, is read; any other
      // element leaves this stamp unchanged.
      if (reader.MoveToContent() == XmlNodeType.Element && reader.LocalName == this.GetType().ToString())
      {
        base.ReadXml(reader);
      }
    }

    public override void WriteXml(XmlWriter writer)
    {
      writer.WriteStartElement(this.GetType().ToString());
      base.WriteXml(writer);
      writer.WriteEndElement();
    }

    #endregion

  }
}
