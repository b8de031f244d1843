/*
 * StampSettings adds two label distances and a white default fill to RectObjSettings. It extends
 * copying and the XML attributes to carry the distances, and leaves the element wrapping to the
 * shape subclasses.
 */
using System.Xml;
using System.Drawing;

namespace SAS
{
  public class StampSettings : RectObjSettings
  {
    #region Properties

    public float DistanceLabelTopMM { get; set; }

    public float DistanceLabelBottomMM { get; set; }

    #endregion

    protected static float DISTANCE_LABEL_TOP_MM = 1.0f;
    protected static float DISTANCE_LABEL_MIDDLE_MM = 1.0f;
    protected static float DISTANCE_LABEL_BOTTOM_MM = 1.0f;

    protected static Color STAMP_BACK_COLOR_RECT_OBJ = Color.White;

    public StampSettings()
    {
      DistanceLabelTopMM = DISTANCE_LABEL_TOP_MM;
      DistanceLabelBottomMM = DISTANCE_LABEL_BOTTOM_MM;
      // This line runs after the base constructor, so white replaces the transparent default fill
      // for stamps.
      BackColorRectObj = STAMP_BACK_COLOR_RECT_OBJ;
    }

    /// <summary>
    /// The base constructor calls the virtual SetSettings, which reaches the override below, so the
    /// label distances are copied too.
    /// </summary>
    public StampSettings(RectObjSettings settings)
    : base(settings)
    { }

    public override void SetSettings(RectObjSettings settings)
    {
      base.SetSettings(settings);

      // The label distances are copied only when the settings passed in are StampSettings.
      StampSettings stampSettings = settings as StampSettings;
      if (stampSettings != null)
      {
        DistanceLabelTopMM = stampSettings.DistanceLabelTopMM;
        DistanceLabelBottomMM = stampSettings.DistanceLabelBottomMM;
      }
    }

    #region IO

    public override void ReadXml(XmlReader reader)
    {
      // A missing attribute makes float.Parse throw. The reader stays on the element, so the base
      // can read the remaining attributes from the same element afterwards.
      DistanceLabelTopMM = float.Parse(reader["DistanceLabelTopMM"], enUS);
      DistanceLabelBottomMM = float.Parse(reader["DistanceLabelBottomMM"], enUS);

      base.ReadXml(reader);
    }

    public override void WriteXml(XmlWriter writer)
    {
      // Only attributes are written here, so the caller must already have opened the element and
      // must not have written child content yet.
      writer.WriteAttributeString("DistanceLabelTopMM", DistanceLabelTopMM.ToString(enUS));
      writer.WriteAttributeString("DistanceLabelBottomMM", DistanceLabelBottomMM.ToString(enUS));

      base.WriteXml(writer);
    }

    #endregion
  }

}
