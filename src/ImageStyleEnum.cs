namespace SAS
{
    /// <summary>
    /// How a picture fills the area inside an object's inner margins.
    /// </summary>
    public enum ImageStyleEnum
    {
        psCenter,
        psClip,
        psStretch,
        psTile
    }
}
