namespace SAS
{
    /// <summary>
    /// Text style for the label above a stamp: centred over the frame. All other text options come
    /// from TextSettings.
    /// </summary>
    public class LabelTopSettings : TextSettings
    {
        public LabelTopSettings()
        {
            TextPositionHorz = TextPositionHorzEnum.phCenter;
            TextPositionVert = TextPositionVertEnum.pvTop;
            HorizontalAlignment = System.Windows.Forms.HorizontalAlignment.Center;
        }
    }
}
