namespace Maps.Common.PerseusBase.Settings
{
    /// <summary>
    /// Settings of the font that the viewer writes text with.
    /// </summary>
    public interface IViewerFontSettings
    {
        /// <summary>
        /// In ApplicationSettings, unset values read as size 14, "Times New Roman", not bold, not
        /// italic.
        /// </summary>
        int FontSize { get; set; }

        bool BoldText { get; set; }

        string FontFamily { get; set; }

        bool ItalicText { get; set; }
    }
}
