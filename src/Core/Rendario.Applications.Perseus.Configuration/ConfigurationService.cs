/*
 * Locates, migrates and saves the application's settings file. The constructor records the version
 * and file path, then Initialize does four things in order: it builds a table of older per-version
 * settings folders, makes sure the target folder exists, copies the newest older settings.xml (or
 * a 2.1/2.0 era file) when no file exists yet, and loads it. If nothing loaded, it creates fresh
 * settings and saves them. ReloadSettings and SaveSettings both work on FullFilePath and on the
 * single applicationSettings instance, which GetSettings hands out by type. The version passed in
 * stamps every save and decides which folders count as older.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Rendario.Applications.Perseus.Interfaces;
using Rendario.Applications.Perseus.Project;
using Maps.Common.Services.Logging;
using Maps.Common.Utils;

namespace Rendario.Applications.Perseus.Configuration
{
    public class ConfigurationService : IConfigurationService
    {
        /// <summary>
        /// Machine-wide folder (CommonApplicationData), where Initialize also looks for
        /// settings2.1.xml and settings2.0.xml. LegacyMapsAppDataDir is a const, so it already has
        /// its value even though it is declared further down.
        /// </summary>
        private static readonly string PerseusEarlyAppDataPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), LegacyMapsAppDataDir);

        /// <summary>
        /// Per-user, non-roaming folder with the same legacy subfolder name; it is scanned for
        /// versioned subfolders like the other two roots.
        /// </summary>
        private static readonly string Perseus320AppDataPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), LegacyMapsAppDataDir);

        private const string MapsAppDataDir = "Brimerel Scientific Maps";
        private const string LegacyMapsAppDataDir = "RENDARIO\\Maps";

        /// <summary>
        /// Current root in the roaming per-user folder; each major.minor release keeps its settings
        /// in its own subfolder here, e.g. version 3.5 uses MapsAppDataPath\3.5\settings.xml.
        /// </summary>
        private static readonly string MapsAppDataPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), MapsAppDataDir);

        private const string Perseus20AppDataFilename = "settings2.0.xml";
        private const string Perseus21AppDataFilename = "settings2.1.xml";

        private const string MapsAppDataFilename = "settings.xml";
        private readonly Version version;
        /// <summary>
        /// Settings file location, taken from the constructor or, when null, derived in Initialize;
        /// every load and save uses it.
        /// </summary>
        private string FullFilePath;

        /// <summary>
        /// Extra types passed to the serializer on save, so that values of this dictionary type
        /// inside the settings can be written.
        /// </summary>
        private readonly List<Type> knownTypes = new List<Type>
            {
                typeof(ObservableDictionary<string, object>),
            };

        // Paths to look for previous configuration
        private List<string> legacyAppDataPaths = new List<string>();
        /// <summary>
        /// Maps an older major.minor version to the folder that holds its settings; after
        /// BuildLegacyAppPaths it is ordered newest first for the copy lookup.
        /// </summary>
        private Dictionary<Version, string> legacyVersionAppDataPaths = new Dictionary<Version, string>();

        /// <summary>
        /// The one settings instance shared by load, save and GetSettings; it is null until a load
        /// assigns it or defaults are created.
        /// </summary>
        private ApplicationSettings applicationSettings;

        /// <summary>
        /// A null path selects the default versioned location under AppDataFullPath.
        /// </summary>
        public ConfigurationService(Version applicationVersion, string fullFilePath)
        {
            version = applicationVersion;
            FullFilePath = fullFilePath;
            Initialize();
        }

        public ConfigurationService(Version applicationVersion)
            : this(applicationVersion, null)
        {
        }

        private void Initialize()
        {
            // Build the list of legacy app data paths to check for previous application configuration
            BuildLegacyAppPaths();

            // Get current version
            if (FullFilePath == null)
            {
                // Only the major and minor parts name the folder, so 3.5.0 and 3.5.2 share
                // 3.5\settings.xml.
                FullFilePath = Path.Combine(AppDataFullPath, $"{version.Major}.{version.Minor}", MapsAppDataFilename);
            }

            // This is always under AppDataFullPath, even when a custom file path was given.
            CurrentVersionAppDataFullPath = Path.Combine(AppDataFullPath, $"{version.Major}.{version.Minor}");

            // Get my app directory
            var dirPath = Path.GetDirectoryName(FullFilePath);

            // Create directory
            if (!Directory.Exists(dirPath))
            {
                // A failure is only logged, and initialization goes on.
                try
                {
                    Directory.CreateDirectory(dirPath);
                }
                catch (Exception ex)
                {
                    Properties.Log.Error("Cannot create directory " + dirPath, ex);
                }
            }

            // Copy previous configuration if it exists
            if (!File.Exists(FullFilePath))
            {
                // Check if a previous configuration exists
                string previousPath = null;
                // Enumerated newest first, so the first folder with a settings.xml wins; e.g. with
                // version 3.5 and subfolders 3.2 and 3.4 present, the 3.4 file is copied.
                foreach (var appConfig in legacyVersionAppDataPaths.Values)
                {
                    var appConfigPath = Path.Combine(appConfig, MapsAppDataFilename);

                    if (File.Exists(appConfigPath))
                    {
                        previousPath = appConfigPath;
                        break;
                    }
                }

                // The 2.1 and then 2.0 named files in the machine-wide folder are tried only when
                // no versioned folder matched.
                if (previousPath == null)
                {
                    var prev21Path = Path.Combine(PerseusEarlyAppDataPath, Perseus21AppDataFilename);
                    if (File.Exists(prev21Path))
                    {
                        previousPath = prev21Path;
                    }
                    else
                    {
                        var prev20Path = Path.Combine(PerseusEarlyAppDataPath, Perseus20AppDataFilename);
                        if (File.Exists(prev20Path))
                        {
                            previousPath = prev20Path;
                        }
                    }
                }

                if (previousPath != null)
                {
                    // Copy the latest configuration to this version
                    try
                    {
                        // The target was just found to be absent, and this copy does not
                        // overwrite.
                        File.Copy(previousPath, FullFilePath);
                    }
                    catch (Exception ex)
                    {
                        Properties.Log.Error("Cannot copy settings to " + FullFilePath, ex);
                    }
                }
            }

            // Reload the settings
            if (File.Exists(FullFilePath))
            {
                ReloadSettings();
            }

            // If settings still null, create new
            if (applicationSettings == null)
            {
                // Defaults are created with the root folder and stamped with the running version,
                // then written at once so the file exists on the next start.
                applicationSettings = new ApplicationSettings(AppDataFullPath) { SettingsVersion = version };

                SaveSettings();
            }
        }

        /// <summary>
        /// Build the list of legacy app data paths to check for previous application configuration
        /// </summary>
        private void BuildLegacyAppPaths()
        {
            // The Maps 3.2.0 data dir must always be first since the later data dir may contain the latest version
            legacyAppDataPaths.Add(Perseus320AppDataPath);
            legacyAppDataPaths.Add(PerseusEarlyAppDataPath);

            // Only major and minor count here, so a subfolder named 3.5.1 is not older than 3.5
            // and is skipped.
            var currentVersion = new Version(version.Major, version.Minor);

            // Add Maps version based configuration
            AddLegacyVersionPaths(PerseusEarlyAppDataPath);
            // The roots are scanned in this order, so when two roots hold the same version, the
            // later root (finally MapsAppDataPath) overwrites the entry.
            AddLegacyVersionPaths(Perseus320AppDataPath);
            AddLegacyVersionPaths(MapsAppDataPath);

            // This is set after the scans, so the 2.1 key always points at the machine-wide folder
            // and replaces any scanned 2.1 subfolder.
            legacyVersionAppDataPaths[new Version(2, 1)] = PerseusEarlyAppDataPath;

            // The dictionary is rebuilt from its entries sorted by version, highest first, which
            // gives Initialize its newest-first search order.
            legacyVersionAppDataPaths = legacyVersionAppDataPaths
                                        .OrderByDescending(i => i.Key)
                                        .ToDictionary(i => i.Key, i => i.Value);

            void AddLegacyVersionPaths(string dirPath)
            {
                // Select the application specific directory with a version number
                if (Directory.Exists(dirPath))
                {
                    var dirInfo = new DirectoryInfo(dirPath);

                    foreach (var subDirInfo in dirInfo.GetDirectories())
                    {
                        // Version.TryParse needs at least major.minor, so names like "3" or
                        // "backup" are ignored; only versions below the current one are kept.
                        if (Version.TryParse(subDirInfo.Name, out var subDirCheckVersion)
                            && subDirCheckVersion < currentVersion)
                        {
                            legacyVersionAppDataPaths[subDirCheckVersion] = subDirInfo.FullName;
                        }
                    }
                }
            }
        }

        public void ReloadSettings()
        {
            // Passing true means a file that fails to load is moved aside.
            ReloadSettings(FullFilePath, true);
        }

        private void ReloadSettings(string path, bool renameIfBad)
        {
            try
            {
                // Read in the settings from the path
                using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    // The shared instance is replaced as soon as deserialization returns, before
                    // the version check.
                    applicationSettings = DataContractSerializer.Deserialize<ApplicationSettings>(fs);

                    fs.Close();
                }

                // Settings without a version are rejected by throwing into the catch below, which
                // logs the error and renames the file.
                if (applicationSettings.SettingsVersion == null)
                {
                    throw new Exception("Obsolete version of the application settings. Version found: " +
                        (applicationSettings.SettingsVersion != null ? applicationSettings.SettingsVersion.ToString() : "NONE"));
                }
            }
            catch (Exception ex)
            {
                Properties.Log.Error("Exception during configuration settings load from file: " + path, ex);

                // The public overload passes FullFilePath as path, so the failed file gets a
                // timestamped .bad suffix and the next start no longer finds it under its old
                // name. Semicolons stand in for colons, which Windows file names cannot contain.
                if (renameIfBad)
                {
                    // rename the file as being bad, add the date
                    File.Move(FullFilePath, path + "." + DateTime.Now.ToString("MM-dd-yyyy HH;mm;ff") + ".bad");
                }
            }
        }

        /// <summary>
        /// Overwrites FullFilePath with the current settings; settings must have been loaded or
        /// created first, otherwise it throws.
        /// </summary>
        public void SaveSettings()
        {
            if (applicationSettings == null)
            {
                throw new NullReferenceException("applicationSettings is null");
            }

            // The running version is stamped on every save, so a copied legacy file is marked
            // current once it is written.
            applicationSettings.SettingsVersion = version;

            // FileMode.Create truncates an existing file, so the whole file is replaced.
            using (var fs = new FileStream(FullFilePath, FileMode.Create, FileAccess.Write))
            {
                DataContractSerializer.Serialize(fs, applicationSettings, true, knownTypes);

                fs.Flush();
                fs.Close();
            }
        }

        /// <summary>
        /// Returns the shared instance when it is a T; any other T, or no settings at all, throws
        /// NotSupportedException.
        /// </summary>
        public T GetSettings<T>()
        {
            if (applicationSettings is T value)
            {
                return value;
            }

            throw new NotSupportedException();
        }

        public string AppDataDir => MapsAppDataDir;

        public string AppDataFullPath => MapsAppDataPath;

        public IEnumerable<string> LegacyAppDataPaths => legacyAppDataPaths;
        public IDictionary<Version, string> LegacyVersionAppDataPaths => legacyVersionAppDataPaths;

        public Version Version => version;

        public string CurrentVersionAppDataFullPath { get; private set; }
    }
}
