namespace SAS
{
    /// <summary>
    /// Text style for the label in the middle of a stamp: centred on the frame. All other text
    /// options come from TextSettings.
    /// </summary>
    public class LabelMiddleSettings : TextSettings
    {
        public LabelMiddleSettings()
        {
            TextPositionHorz = TextPositionHorzEnum.phCenter;
            TextPositionVert = TextPositionVertEnum.pvCenter;
            HorizontalAlignment = System.Windows.Forms.HorizontalAlignment.Center;
        }
    }
}
