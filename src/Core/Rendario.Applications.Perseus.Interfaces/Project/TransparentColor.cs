namespace Rendario.Applications.Perseus.Project
{
    /// <summary>
    /// The colors that a selected tile layer is shown in.
    /// </summary>
    public enum TransparentColor
    {
        Yellow,
        Grayscale,
    }
}
