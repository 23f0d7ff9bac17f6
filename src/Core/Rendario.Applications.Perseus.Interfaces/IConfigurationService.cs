using System;
using System.Collections.Generic;

namespace Rendario.Applications.Perseus.Interfaces
{
    /// <summary>
    /// Finds, loads and saves the application settings and hands them out through the settings interfaces.
    /// </summary>
    public interface IConfigurationService
    {
        void ReloadSettings();

        void SaveSettings();

        /// <summary>
        /// T is expected to be one of the settings interfaces, such as IHistogramSettings or
        /// INavigationSettings, that the settings object implements.
        /// </summary>
        T GetSettings<T>();

        string AppDataDir { get; }

        string AppDataFullPath { get; }

        IEnumerable<string> LegacyAppDataPaths { get; }

        IDictionary<Version, string> LegacyVersionAppDataPaths { get; }

        Version Version { get; }

        string CurrentVersionAppDataFullPath { get; }
    }
}
