namespace Maps.Plugins.Interfaces.Services.AutoUpdateService
{
    /// <summary>
    /// Settings of the automatic update.
    /// </summary>
    public interface IAutoUpdateSettings
    {
        /// <summary>
        /// In ApplicationSettings, an unset or missing stored value reads as enabled.
        /// </summary>
        bool IsAutoUpdateEnabledByUser { get; set; }
    }
}
