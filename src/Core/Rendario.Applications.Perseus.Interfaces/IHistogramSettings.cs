namespace Rendario.Applications.Perseus.Interfaces
{
    /// <summary>
    /// Settings of the histogram tails.
    /// </summary>
    public interface IHistogramSettings
    {
        float WhiteTailPercent { get; set; }

        /// <summary>
        /// Becomes true on the first write to WhiteTailPercent, even an unchanged one, and can
        /// never be cleared.
        /// </summary>
        bool WhiteTailSet { get; }

        float BlackTailPercent { get; set; }

        bool BlackTailSet { get; }
    }
}
