namespace SAS
{
    /// <summary>
    /// One row of a layout wizard group: Number frames of one stamp type, with the frame size in
    /// millimetres.
    /// </summary>
    public class StampConfig
    {
        public int Number { get; set; }
        public StampTypeEnum StampType { get; set; }
        public float FrameWidth { get; set; }
        public float FrameHeight { get; set; }
    }
}
