namespace Maps.Common.PerseusBase.Settings
{
    /// <summary>
    /// Settings of the user interface language.
    /// </summary>
    public interface ILanguageSettings
    {
        /// <summary>
        /// ApplicationSettings never returns null here; an unset value reads as "en-US".
        /// </summary>
        string Language { get; set; }

        bool EditTranslationsEnabled { get; set; }
    }
}
