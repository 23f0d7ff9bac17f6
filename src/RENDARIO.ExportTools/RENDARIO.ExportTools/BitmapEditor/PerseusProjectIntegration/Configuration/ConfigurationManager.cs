/*
 * Loads and saves an ApplicationSettings object as XML through DataContractSerializer, in a
 * per-version folder under the common application data directory. Construction works out the file
 * path and creates its folder. If the file is missing, it copies the first earlier settings file
 * it finds, then loads the file. A file that fails to load is renamed aside, and a fresh default
 * is saved if nothing was loaded. Load and save run under the invariant culture and restore the
 * thread's previous culture afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Globalization;
using System.Runtime.Serialization;
using System.Windows.Threading;
using Rendario.Applications.Perseus.Project;
using Rendario.Applications.Perseus.Interfaces;
using Rendario.Applications.Perseus.Base;
using Rendario.Logging;

namespace Rendario.Applications.Perseus.Configuration
{
    /// <summary>
    /// Typical implmentation of IConfigurationManager using DataContract serialization
    /// </summary>
    public class ConfigurationManager : IConfigurationManager
    {
        static readonly string PerseusAppDataDir = "RENDARIO\\Maps";
        private const string Perseus20AppDataFilename = "settings2.0.xml";
        private const string Perseus21AppDataFilename = "settings2.1.xml";
        private const string PerseusAppDataFilename = "settings.xml";

        readonly Version Version;
        string FullFilePath;
        ApplicationSettings applicationSettings;
        /// <summary>
        /// Shared by load and save so that ObservableDictionary&lt;string, Object&gt; values inside
        /// the settings can be written and read back.
        /// </summary>
        readonly List<System.Type> knownTypes = new List<Type>() { typeof(ObservableDictionary<string, Object>) };

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="applicationVersion">Application's version number</param>
        /// <param name="fullFilePath">Full path to where the settings will be stored. ie C:\ProgramData\Company\Product\settings.xml</param>
		public ConfigurationManager(Version applicationVersion, string fullFilePath)
        {
            Version = applicationVersion;
            FullFilePath = fullFilePath;

            // Runs last because Initialize reads Version and FullFilePath.
            Initialize();
        }

        /// <summary>
        /// Passing null makes Initialize build the default versioned path.
        /// </summary>
        public ConfigurationManager(Version applicationVersion) : this(applicationVersion, null)
        {

        }

        void Initialize()
        {
            // Example: version 3.2 gives AppDataPath\3.2\settings.xml.
            if (FullFilePath == null) FullFilePath = Path.Combine(AppDataDirectoryPath, $"{Version.Major}.{Version.Minor}", PerseusAppDataFilename);
            string dirPath = Path.GetDirectoryName(FullFilePath);
            if (!Directory.Exists(dirPath))
            {
                try
                {
                    Directory.CreateDirectory(dirPath);

                }
                catch (Exception ex)
                {
                    // A failure here is only logged, so the file operations below may still throw.
                    Log.WriteException($"Cannot create directory {dirPath}", "Developer2", "ConfigurationManager", ex);
                }
            }
            if (!File.Exists(FullFilePath))
            {
                List<string> files = new List<string>();
                // Candidates run newest first: for version 3.2 they are the 3.1 and 3.0 folders,
                // then the two legacy files in the root folder. Minor 0 adds no versioned
                // candidates.
                for (int i = Version.Minor - 1; i >= 0; i--)
                {
                    files.Add(Path.Combine(AppDataDirectoryPath, $"{Version.Major}.{i}", PerseusAppDataFilename));
                }
                files.Add(Path.Combine(AppDataDirectoryPath, Perseus21AppDataFilename));
                files.Add(Path.Combine(AppDataDirectoryPath, Perseus20AppDataFilename));

                foreach (var file in files)
                {
                    if (File.Exists(file))
                    {
                        try
                        {
                            File.Copy(file, FullFilePath);
                            // Only the first existing candidate is used, and its copy is tried
                            // once. The loop stops even when that copy fails.
                            break;
                        }
                        catch (Exception ex)
                        {
                            Log.WriteException($"Cannot copy settings to {FullFilePath}", "Developer2", "ConfigurationManager", ex);
                            break;
                        }
                    }
                }
            }
            if (File.Exists(FullFilePath))
            {
                ReloadSettings();
            }

            // Defaults get the current version and are written at once, so a file exists for later
            // runs.
            if (applicationSettings == null)
            {
                applicationSettings = new ApplicationSettings();
                applicationSettings.SettingsVersion = Version;
                SaveSettings();
            }
        }

        public void ReloadSettings()
        {
            ReloadSettings(FullFilePath, true);
        }

        /// <summary>
        /// When renameIfBad is set, a file that cannot be loaded is moved aside instead of being
        /// left in place.
        /// </summary>
        void ReloadSettings(string path, bool renameIfBad)
        {
            // Invariant culture keeps number and date text the same on any machine; the finally
            // block puts the caller's culture back.
            CultureInfo prevCult = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            // preserveObjectReferences writes object ids, so shared references and cycles survive
            // the round trip.
            DataContractSerializer serializer = new DataContractSerializer(typeof(ApplicationSettings), (System.Xml.XmlDictionaryString)null, (System.Xml.XmlDictionaryString)null, knownTypes, int.MaxValue,
                    false,// ignoreExtensionDataObject:
                    true, // preserveObjectReferences:
                    null);// dataContractSurrogate:

            try
            {
                using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    applicationSettings = (ApplicationSettings)serializer.ReadObject(stream);
                    stream.Close();
                }
                if (applicationSettings.SettingsVersion == null)
                {
                    // A file with no SettingsVersion counts as obsolete and goes through the same
                    // catch as a parse error.
                    throw new Exception($"Obsolete version of the application settings. Version found: {(applicationSettings.SettingsVersion != null ? applicationSettings.SettingsVersion.ToString() : "NONE")}");
                }
            }
            catch (Exception ex)
            {
                Log.WriteException("Exception during configuration settings load from file: " + path,
                    "InternalError", "ConfigurationManager", ex);

                if (renameIfBad)
                {
                    // The timestamp uses semicolons because colons are not allowed in Windows file
                    // names. This frees the settings path for a later save.
                    File.Move(FullFilePath, $"{path}.{DateTime.Now.ToString("MM-dd-yyyy HH;mm;ff")}.bad");
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = prevCult;
            }
        }

        public void SaveSettings()
        {
            if (applicationSettings == null)
            {
                throw new NullReferenceException("applicationSettings is null");
            }
            // The file is stamped with the version of the application that last saved it.
            applicationSettings.SettingsVersion = Version;

            CultureInfo prevCult = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            DataContractSerializer serializer = new DataContractSerializer(typeof(ApplicationSettings), (System.Xml.XmlDictionaryString)null, (System.Xml.XmlDictionaryString)null, knownTypes, int.MaxValue,
                    false,// ignoreExtensionDataObject:
                    true, // preserveObjectReferences:
                    null);// dataContractSurrogate:

            try
            {
                // FileMode.Create truncates any existing file. Write errors are not caught here
                // and reach the caller.
                using (FileStream stream = new FileStream(FullFilePath, FileMode.Create, FileAccess.Write))
                {
                    serializer.WriteObject(stream, applicationSettings);
                    stream.Flush();
                    stream.Close();
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = prevCult;
            }
        }

        public T GetSettings<T>()
        {
            // The check succeeds for ApplicationSettings or any base type or interface it has. Any
            // other T throws.
            if (applicationSettings is T)
            {
                // The cast goes through Object because a generic T cannot be cast directly from
                // ApplicationSettings.
                return (T)(Object)applicationSettings;
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        public string AppDataDirectoryPath { get => AppDataPath; }

        /// <summary>
        /// This is the common application data folder combined with RENDARIO\Maps. It is the root
        /// for the versioned folders and for the legacy files.
        /// </summary>
        public static string AppDataPath { get => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), PerseusAppDataDir);
        }
    }
}
