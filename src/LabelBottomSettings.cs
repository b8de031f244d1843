namespace SAS
{
    /// <summary>
    /// Text style for the label below a stamp: centred under the frame. All other text
    /// options come from TextSettings.
    /// </summary>
    public class LabelBottomSettings : TextSettings
    {
        public LabelBottomSettings()
        {
            TextPositionHorz = TextPositionHorzEnum.phCenter;
            TextPositionVert = TextPositionVertEnum.pvBottom;
            HorizontalAlignment = System.Windows.Forms.HorizontalAlignment.Center;
        }
    }
}
