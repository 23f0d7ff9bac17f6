namespace Rendario.Stitching.Types
{
    /// <summary>
    /// The presets of the stitching.
    /// </summary>
    public enum StitchingProfile
    {
        Fast,
        Balanced,
        HighQuality,
        Custom,
    }
}
