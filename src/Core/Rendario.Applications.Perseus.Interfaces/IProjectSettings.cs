namespace Rendario.Applications.Perseus.Interfaces
{
    /// <summary>
    /// Settings of where projects are stored.
    /// </summary>
    public interface IProjectSettings
    {
        /// <summary>
        /// Only this folder is settable; DefaultProjectDataFolder stays read-only as the fallback.
        /// </summary>
        string ProjectDataFolder { get; set; }

        string DefaultProjectDataFolder { get; }

        string ProjectDataFilename { get; }

        string ProjectLaunchFilename { get; }

        string DefaultImportProjectFolder { get; set; }
    }
}
