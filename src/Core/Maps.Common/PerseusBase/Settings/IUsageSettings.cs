namespace Maps.Common.PerseusBase.Settings
{
    /// <summary>
    /// Settings of the usage tracking.
    /// </summary>
    public interface IUsageSettings
    {
        /// <summary>
        /// New settings start true, but a loaded file without this value reads false.
        /// </summary>
        bool TrackUsage { get; set; }
    }
}
