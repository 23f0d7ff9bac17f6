/*
 * Holds the user's settings as one DataContract-serialized object and exposes them through many
 * settings interfaces, some members explicitly. Most setters store into a private backing field
 * and raise PropertyChanged only when the value differs, so bound views refresh only on real
 * changes. DataContractSerializer builds loaded instances without running the constructor or field
 * initializers. Nullable backing fields therefore let the code tell a member that was missing from
 * stored data apart from a stored value. Getters then substitute defaults, and the OnDeserialized
 * Upgrade hook fills nulls right after loading. DataMember Order values fix the element sequence:
 * unordered members come first, then ascending Order, with names sorted alphabetically within each
 * group.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using Rendario.Applications.Perseus.Interfaces;
using Rendario.Applications.Perseus.Project;
using Rendario.Stitching.Types;
using Maps.Common;
using Maps.Common.PerseusBase.Settings;
using Maps.Common.Utils;
using Maps.Plugins.Interfaces.Services.AutoUpdateService;

namespace Rendario.Applications.Perseus.Configuration
{
    /// <summary>
    /// This class contains the user settings and preferences. Each property is a setting. 
    /// The user can change the settings via the settings dialog.
    /// </summary>
    [DataContract(IsReference = true)]
    internal class ApplicationSettings : IProjectSettings, IProjectHistory, INotifyPropertyChanged, IViewerSettings,
        IStitchingSettings, IUserInterfaceSettings, INavigationSettings, ILicensingBehaviorSettings, ITileLayerSettings,
        ITileSetTemplatesSettings, IHistogramSettings, IJobControlSettings, IProcessingServiceSettings,
        IViewerFontSettings, IScreenSaverSettings, IUsageSettings, IAutoUpdateSettings, ILanguageSettings
    {
        /// <summary>
        /// Runs only for instances built in code. A loaded instance skips both this constructor and
        /// every field initializer, so the values set here exist after loading only if the stored
        /// data or Upgrade supplies them.
        /// </summary>
        public ApplicationSettings(string appDataPath)
        {
            // appDataPath becomes the fixed fallback folder returned by
            // IProjectSettings.DefaultProjectDataFolder, while the user-chosen folder starts out
            // null until a caller assigns it.
            defaultProjectDataFolder = appDataPath;
            projectDataFolder = null;

            DefaultHolderTypeGuid = Guid.Empty;
        }

        /// <summary>
        /// Gets or sets the settings version.
        /// </summary>
        [DataMember]
        public Version SettingsVersion { get; set; }

        /// <summary>
        /// Holds history of recent projects
        /// </summary>
        [DataMember]
        private readonly ObservableCollection<ProjectInfo> projects = new ObservableCollection<ProjectInfo>();

        /// <summary>
        /// Nullable so that a loaded file lacking this member shows up as null. Upgrade replaces
        /// that null with white, which the DefaultAnnotationColor getter depends on because it
        /// reads .Value directly.
        /// </summary>
        [DataMember(Order = 12)]
        private Color? defaultAnnotationColor = Colors.White;

        [DataMember(Order = 12)]
        private Color? defaultSiteColor = Colors.White;

        /// <summary>
        /// Because initializers are skipped on load and Upgrade does not patch this field, a file
        /// without this member yields default(Color) rather than fuchsia.
        /// </summary>
        [DataMember]
        private Color cursorColor = Colors.Fuchsia;

        [DataMember]
        private bool animatePanAndZoom = true;

        /// <summary>
        /// Upgrade turns null into true; without that, the getter's GetValueOrDefault would report
        /// false for files lacking the member.
        /// </summary>
        [DataMember(Order = 5)]
        private bool? use360ScanRotationFormat = true;

        [DataMember(Order = 16)]
        private bool? cropStitchedImage = true;

        [DataMember(Order = 16)]
        private bool? blendStitchedTiles = true;

        /// <summary>
        /// After loading, Upgrade forces this to true whenever it and stitchToFile are both false.
        /// </summary>
        [DataMember(Order = 19)]
        private bool stitchToProject = true;

        /// <summary>
        /// Stored as the string form of a TransparentColor value; Upgrade restores the same string
        /// when a loaded file leaves it null.
        /// </summary>
        [DataMember]
        private string centerTileSelectedColor = TransparentColor.Yellow.ToString();

        [DataMember]
        private string neighborTilesSelectedColor = TransparentColor.Grayscale.ToString();

        /// <summary>
        /// The list instance is kept for the object's lifetime: the NavigationImageAlignment setter
        /// refills it instead of replacing it.
        /// </summary>
        [DataMember]
        private List<TransformData> navigationImageAlignment = new List<TransformData>();

        [DataMember(Order = 6)]
        private ObservableCollection<Guid> templatesHistory = new ObservableCollection<Guid>();

        [DataMember(Order = 11)]
        private ObservableDictionary<Version, List<Guid>> importedTemplateVersion = new ObservableDictionary<Version, List<Guid>>();

        /// <summary>
        /// Field names of DataMember fields are the serialized element names, so renaming one stops
        /// existing files from loading into it.
        /// </summary>
        [DataMember] private string projectDataFolder;

        [DataMember] private readonly string defaultProjectDataFolder;

        [DataMember] private string defaultImportProjectFolder;
        /// <summary>
        /// Selected profile index; InputProfiles lists the allowed entries keyed by this number
        /// written as a string, "0" to "2".
        /// </summary>
        [DataMember(Order = 10)]
        private int inputsProfile;

        /// <summary>
        /// Null means the user never chose a value, in which case HolderAreasOpacity reports 0.8.
        /// </summary>
        [DataMember(Order = 14)]
        private double? holderAreasOpacity;
        /// <summary>
        /// A fresh instance starts at -1, but a loaded file lacking this member gives 0, since
        /// initializers are skipped on load.
        /// </summary>
        [DataMember]
        private int servicePort = -1;

        /// <summary>
        /// Returns the live collection, so callers see additions and removals through its
        /// CollectionChanged event rather than PropertyChanged.
        /// </summary>
        ObservableCollection<ProjectInfo> IProjectHistory.Projects => projects;

        string IProjectSettings.ProjectDataFolder
        {
            get { return projectDataFolder; }
            set
            {
                // If the stored folder is null, the check short-circuits, so any assignment, even
                // null, stores the value and raises the event. Otherwise string.Equals compares
                // ordinally, so "C:\A" replaced by "c:\a" counts as a change.
                if (projectDataFolder == null || !projectDataFolder.Equals(value))
                {
                    projectDataFolder = value;
                    OnPropertyChanged(nameof(IProjectSettings.ProjectDataFolder));
                }
            }
        }

        /// <summary>
        /// Gets or sets the auto-detected default holder type guid
        /// </summary>
        [DataMember]
        public Guid DefaultHolderTypeGuid { get; set; }

        string IProjectSettings.DefaultProjectDataFolder => defaultProjectDataFolder;

        /// <summary>
        /// Both file names are constants with no backing field, so they are never serialized.
        /// </summary>
        string IProjectSettings.ProjectDataFilename => @"MapsProject.xml";

        string IProjectSettings.ProjectLaunchFilename => @"Project.mapsxml";

        string IProjectSettings.DefaultImportProjectFolder
        {
            get { return defaultImportProjectFolder; }
            set
            {
                if (defaultImportProjectFolder == null || !defaultImportProjectFolder.Equals(value))
                {
                    defaultImportProjectFolder = value;
                    OnPropertyChanged(nameof(IProjectSettings.DefaultImportProjectFolder));
                }
            }
        }

        /// <summary>
        /// Gets or sets the default color for annotations.
        /// </summary>
        public Color DefaultAnnotationColor
        {
            // .Value would throw InvalidOperationException on null; the field initializer and
            // Upgrade keep the field non-null for both fresh and loaded instances.
            get { return defaultAnnotationColor.Value; }
            set
            {
                // The Color value is lifted to Color? for this comparison, so a null field always
                // counts as different.
                if (defaultAnnotationColor != value)
                {
                    defaultAnnotationColor = value;
                    OnPropertyChanged(nameof(DefaultAnnotationColor));
                }
            }
        }

        /// <summary>
        /// Gets or sets the default color for sites.
        /// </summary>
        public Color DefaultSiteColor
        {
            get { return defaultSiteColor.Value; }
            set
            {
                if (defaultSiteColor != value)
                {
                    defaultSiteColor = value;
                    OnPropertyChanged(nameof(DefaultSiteColor));
                }
            }
        }

        Color IViewerSettings.CursorColor
        {
            get { return cursorColor; }
            set
            {
                // Color.Equals compares the stored channel values, so reassigning the same color
                // raises nothing.
                if (!cursorColor.Equals(value))
                {
                    cursorColor = value;
                    OnPropertyChanged(nameof(IViewerSettings.CursorColor));
                }
            }
        }

        bool IViewerSettings.AnimatePanAndZoom
        {
            get { return animatePanAndZoom; }
            set
            {
                if (animatePanAndZoom != value)
                {
                    animatePanAndZoom = value;
                    OnPropertyChanged(nameof(IViewerSettings.AnimatePanAndZoom));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the native scan rotation is to be used on export of a stitched image.
        /// </summary>
        public bool Use360ScanRotationFormat
        {
            // Would read false on null, but both the initializer and Upgrade store true before any
            // read.
            get { return use360ScanRotationFormat.GetValueOrDefault(); }
            set
            {
                if (use360ScanRotationFormat != value)
                {
                    use360ScanRotationFormat = value;
                    OnPropertyChanged(nameof(Use360ScanRotationFormat));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating which profile to use in Quick Access Controls.
        /// </summary>
        public int InputsProfile
        {
            get { return inputsProfile; }
            set
            {
                if (inputsProfile != value)
                {
                    inputsProfile = value;
                    OnPropertyChanged(nameof(InputsProfile));
                }
            }
        }

        /// <summary>
        /// Marked as a DataMember, so the getter's dictionary is written on save. The empty setter
        /// discards whatever is read on load, and each get builds a fresh dictionary, so callers
        /// always see the same three entries and edits to a returned copy are lost.
        /// </summary>
        [DataMember]
        public Dictionary<string, string> InputProfiles
        {
            get { return new Dictionary<string, string> { { "0", "Default" }, { "1", "Avizo" }, { "2", "Classic Maps" }, }; }
            set { }
        }

        /// <summary>
        /// Gets or sets stitch holder areas opacity.
        /// </summary>
        public double HolderAreasOpacity
        {
            // An unset value reads as 0.8.
            get { return holderAreasOpacity ?? 0.8; }
            set
            {
                // This setter has no equality check: every assignment stores the value and raises
                // PropertyChanged, even if the value is the same.
                holderAreasOpacity = value;
                OnPropertyChanged(nameof(HolderAreasOpacity));
            }
        }

        /// <summary>
        /// Gets or sets the stitching profile.
        /// </summary>
        public StitchingProfile StitchingPreset
        {
            get { return stitchingPreset; }
            set
            {
                if (stitchingPreset != value)
                {
                    stitchingPreset = value;
                    OnPropertyChanged(nameof(StitchingPreset));
                }
            }
        }

        /// <summary>
        /// Declaration position has no effect on serialization order, which depends only on Order
        /// and name.
        /// </summary>
        [DataMember] private StitchingProfile stitchingPreset;

        public bool Autostitch
        {
            get { return autostitch; }
            set
            {
                if (autostitch != value)
                {
                    autostitch = value;
                    OnPropertyChanged(nameof(Autostitch));
                }
            }
        }

        [DataMember] private bool autostitch;

        /// <summary>
        /// Nullable so that InitializeAutoalignIfNeeded can tell "never stored" apart from an
        /// explicit false.
        /// </summary>
        [DataMember(Order = 15)]
        private bool? autoalign;

        /// <summary>
        /// Takes effect only while nothing is stored. For example, a loaded file without the member
        /// plus InitializeAutoalignIfNeeded(false) stores false, and a later call with true does
        /// nothing. It assigns through Autoalign, and null never equals a bool, so PropertyChanged
        /// always fires on that first store.
        /// </summary>
        public void InitializeAutoalignIfNeeded(bool initialValue)
        {
            if (!autoalign.HasValue)
            {
                Autoalign = initialValue;
            }
        }

        public bool Autoalign
        {
            // Until something is stored, reads as true.
            get { return autoalign ?? true; }
            set
            {
                if (autoalign != value)
                {
                    autoalign = value;
                    OnPropertyChanged(nameof(Autoalign));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether image crop is enabled.
        /// </summary>
        public bool CropStitchedImage
        {
            // Null reads as true, but Upgrade does not fill this field, so it stays null in
            // storage until assigned.
            get { return cropStitchedImage ?? true; }
            set
            {
                if (cropStitchedImage != value)
                {
                    cropStitchedImage = value;
                    OnPropertyChanged(nameof(CropStitchedImage));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether stitched tiles will be blended.
        /// </summary>
        public bool BlendStitchedTiles
        {
            get { return blendStitchedTiles ?? true; }
            set
            {
                if (blendStitchedTiles != value)
                {
                    blendStitchedTiles = value;
                    OnPropertyChanged(nameof(BlendStitchedTiles));
                }
            }
        }

        /// <summary>
        /// Unlike most nullable fields here, no default is substituted; null reaches callers as is.
        /// </summary>
        [DataMember(Order = 17)] private int? targetImagePixelWidth;

        /// <summary>
        /// Gets or sets the target width of an image.
        /// </summary>
        public int? TargetImagePixelWidth
        {
            get { return targetImagePixelWidth; }
            set
            {
                if (targetImagePixelWidth != value)
                {
                    targetImagePixelWidth = value;
                    OnPropertyChanged(nameof(TargetImagePixelWidth));
                }
            }
        }

        [DataMember(Order = 18)]
        private bool addScaleBar;

        /// <summary>
        /// Gets or sets a value indicating whether a scale bar should be added to the stitched image.
        /// </summary>
        public bool AddScaleBar
        {
            get { return addScaleBar; }
            set
            {
                if (addScaleBar != value)
                {
                    addScaleBar = value;
                    OnPropertyChanged(nameof(AddScaleBar));
                }
            }
        }

        public bool StitchToProject
        {
            get { return stitchToProject; }
            set
            {
                if (stitchToProject != value)
                {
                    stitchToProject = value;
                    OnPropertyChanged(nameof(StitchToProject));
                }
            }
        }

        [DataMember(Order = 20)]
        private bool stitchToFile;

        public bool StitchToFile
        {
            get { return stitchToFile; }
            set
            {
                if (stitchToFile != value)
                {
                    stitchToFile = value;
                    OnPropertyChanged(nameof(StitchToFile));
                }
            }
        }

        [DataMember(Order = 21)]
        private bool useCalculatedPositions;

        /// <summary>
        ///  Gets or sets a value determining whether calculated positions or initial positions should be used during stitching.
        /// </summary>
        public bool UseCalculatedPositions
        {
            get { return useCalculatedPositions; }
            set
            {
                if (useCalculatedPositions != value)
                {
                    useCalculatedPositions = value;
                    OnPropertyChanged(nameof(UseCalculatedPositions));
                }
            }
        }

        /// <summary>
        /// The misspelled name is the serialized element name, so renaming the field or property
        /// changes the stored format.
        /// </summary>
        [DataMember(Order = 22)]
        private bool normalizeBrightess;

        /// <summary>
        /// Gets or sets a value determining whether to normalize tiles imported from .xrm directory.
        /// </summary>
        public bool NormalizeBrightess
        {
            get { return normalizeBrightess; }
            set
            {
                if (normalizeBrightess != value)
                {
                    normalizeBrightess = value;
                    OnPropertyChanged(nameof(NormalizeBrightess));
                }
            }
        }

        /// <summary>
        /// Gets all possible stitched profiles.
        /// </summary>
        public List<StitchingProfile> StitchingProfiles
        {
            get
            {
                // A new list is built on every call, in a fixed order: Fast, Balanced,
                // HighQuality, Custom.
                return new List<StitchingProfile>
                {
                    StitchingProfile.Fast, StitchingProfile.Balanced,
                    StitchingProfile.HighQuality, StitchingProfile.Custom,
                };
            }
        }

        /// <summary>
        /// Point is a struct, so the setter's != compares X and Y by value.
        /// </summary>
        [DataMember]
        private Point lastWindowPosition;

        public Point LastWindowPosition
        {
            get { return lastWindowPosition; }
            set
            {
                if (lastWindowPosition != value)
                {
                    lastWindowPosition = value;
                    OnPropertyChanged(nameof(LastWindowPosition));
                }
            }
        }

        [DataMember] private bool useTransparencyCenterTile;

        [DataMember] private bool useTransparencyNeighborTiles;

        /// <summary>
        /// Gets or sets a value determining whether to use transparency in center tile 
        /// of layered image in specified percentage in order to align it with neighbor tiles.
        /// </summary>
        public bool UseTransparencyCenterTile
        {
            get { return useTransparencyCenterTile; }
            set
            {
                if (useTransparencyCenterTile != value)
                {
                    useTransparencyCenterTile = value;
                    OnPropertyChanged(nameof(UseTransparencyCenterTile));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value determining whether to use transparency in neighbor tiles 
        /// of layered image in specified percentage in order to align it with center tile.
        /// </summary>
        public bool UseTransparencyNeighborTiles
        {
            get { return useTransparencyNeighborTiles; }
            set
            {
                if (useTransparencyNeighborTiles != value)
                {
                    useTransparencyNeighborTiles = value;
                    OnPropertyChanged(nameof(UseTransparencyNeighborTiles));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value of selected layer color.
        /// </summary>
        public string CenterTileSelectedColor
        {
            get { return centerTileSelectedColor; }
            set
            {
                if (centerTileSelectedColor != value)
                {
                    centerTileSelectedColor = value;
                    OnPropertyChanged(nameof(CenterTileSelectedColor));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value of non selected layers color.
        /// </summary>
        public string NeighborTilesSelectedColor
        {
            get { return neighborTilesSelectedColor; }
            set
            {
                if (neighborTilesSelectedColor != value)
                {
                    neighborTilesSelectedColor = value;
                    OnPropertyChanged(nameof(NeighborTilesSelectedColor));
                }
            }
        }

        /// <summary>
        /// These three are plain auto-properties that raise no PropertyChanged. They share Order 9,
        /// so they are serialized alphabetically among themselves.
        /// </summary>
        [DataMember(Order = 9)]
        public bool TilesXYLocked { get; set; }

        [DataMember(Order = 9)]
        public bool TileHFWLocked { get; set; }

        [DataMember(Order = 9)]
        public bool TotalHFWLocked { get; set; }

        /// <summary>
        /// With EmitDefaultValue false, a false value is omitted on save and a missing element
        /// loads as false, so a round trip keeps the value. No change notification is raised.
        /// </summary>
        [DataMember(EmitDefaultValue = false, IsRequired = false)]
        public bool ShowLayerAnnotations { get; set; }

        public bool ShowAnnotationsOnTop
        {
            get { return showAnnotationsOnTop; }
            set
            {
                if (showAnnotationsOnTop != value)
                {
                    showAnnotationsOnTop = value;
                    OnPropertyChanged(nameof(ShowAnnotationsOnTop));
                }
            }
        }

        /// <summary>
        /// Order 23 together with EmitDefaultValue false means only a true value is written, after
        /// the Order 22 member.
        /// </summary>
        [DataMember(Order = 23, EmitDefaultValue = false, IsRequired = false)]
        private bool showAnnotationsOnTop;

        [DataMember(Order = 24, EmitDefaultValue = false, IsRequired = false)]
        private int[] customColors;

        public int[] CustomColors
        {
            get { return customColors; }
            set
            {
                // Arrays compare by reference: editing elements of the current array in place and
                // assigning that same array raises nothing.
                if (customColors != value)
                {
                    customColors = value;
                    OnPropertyChanged(nameof(CustomColors));
                }
            }
        }

        ///<inheritdoc/>
        public IList<TransformData> NavigationImageAlignment
        {
            // The backing list is cleared and then refilled by CopyTo from value, so holders of
            // the list keep the same instance. A null value leaves the list empty, and the event
            // fires either way.
            get { return navigationImageAlignment; }
            set
            {
                navigationImageAlignment.Clear();
                if (value != null)
                {
                    value.CopyTo(navigationImageAlignment);
                }

                OnPropertyChanged(nameof(NavigationImageAlignment));
            }
        }

        [DataMember(Order = 4), Obsolete("Moved to XT specific settings.")]
        private bool preferScanRotationForCreate = false;

        /// <summary>
        /// Shares Order 7 with blackTailPercent; within that group, the serializer sorts by name.
        /// </summary>
        [DataMember(Order = 7)]
        private float whiteTailPercent;

        [DataMember(Order = 8)]
        private bool whiteTailSet;

        public float WhiteTailPercent
        {
            get { return whiteTailPercent; }
            set
            {
                // The float difference is promoted to double and compared against double.Epsilon,
                // so any nonzero difference counts as a change; setting 0.5f over 0.5f raises
                // nothing for the percent.
                if (Math.Abs(whiteTailPercent - value) > double.Epsilon)
                {
                    whiteTailPercent = value;
                    OnPropertyChanged(nameof(WhiteTailPercent));
                }

                // Runs even when the percent is unchanged, so any assignment marks the white tail
                // as chosen. WhiteTailSet has a private setter, so this is the only path to set
                // it, and nothing here clears it again.
                WhiteTailSet = true;
            }
        }

        public bool WhiteTailSet
        {
            get { return whiteTailSet; }
            private set
            {
                if (whiteTailSet != value)
                {
                    whiteTailSet = value;
                    OnPropertyChanged(nameof(WhiteTailSet));
                }
            }
        }

        [DataMember(Order = 7)]
        private float blackTailPercent;

        [DataMember(Order = 8)]
        private bool blackTailSet;

        public float BlackTailPercent
        {
            get { return blackTailPercent; }
            set
            {
                if (Math.Abs(blackTailPercent - value) > double.Epsilon)
                {
                    blackTailPercent = value;
                    OnPropertyChanged(nameof(BlackTailPercent));
                }

                // As with the white tail: any assignment marks the black tail as chosen, even when
                // the value is unchanged.
                BlackTailSet = true;
            }
        }

        public bool BlackTailSet
        {
            get { return blackTailSet; }
            private set
            {
                if (blackTailSet != value)
                {
                    blackTailSet = value;
                    OnPropertyChanged(nameof(BlackTailSet));
                }
            }
        }

        /// <summary>
        /// Exposes the live collection; changes are observed through CollectionChanged.
        /// </summary>
        public ObservableCollection<Guid> TemplatesHistory => templatesHistory;

        public ObservableDictionary<Version, List<Guid>> ImportedTemplatesByVersion
        {
            get
            {
                return importedTemplateVersion;
            }
            set
            {
                // Compares references only: assigning a different dictionary with identical
                // contents still replaces the field and raises the event.
                if (!ReferenceEquals(importedTemplateVersion, value))
                {
                    importedTemplateVersion = value;
                    OnPropertyChanged(nameof(ImportedTemplatesByVersion));
                }
            }
        }
        public bool ShowCompletedJobs
        {
            get { return showCompletedJobs; }
            set
            {
                if (showCompletedJobs != value)
                {
                    showCompletedJobs = value;
                    OnPropertyChanged(nameof(ShowCompletedJobs));
                }
            }
        }

        [DataMember]
        private bool showCompletedJobs;

        public string ServiceAddress
        {
            get { return serviceAddress; }
            set
            {
                if (serviceAddress != value)
                {
                    serviceAddress = value;
                    OnPropertyChanged(nameof(ServiceAddress));
                }
            }
        }
        [DataMember]
        private string serviceAddress;

        public int ServicePort
        {
            get
            {
                return servicePort;
            }
            set
            {
                if(servicePort != value)
                {
                    servicePort = value;
                    OnPropertyChanged(nameof(ServicePort));
                }
            }
        }

        [DataMember(Order = 13)] private int? fontSize;

        [DataMember(Order = 13)] private bool? boldText;

        [DataMember(Order = 13)] private string fontFamily;

        [DataMember(Order = 13)] private bool? italicText;

        public int FontSize
        {
            // Null reads as 14; assigning 14 while null stores it and raises PropertyChanged even
            // though the visible value stays the same.
            get { return fontSize ?? 14; }
            set
            {
                if (fontSize != value)
                {
                    fontSize = value;
                    OnPropertyChanged(nameof(FontSize));
                }
            }
        }

        public bool BoldText
        {
            get { return boldText.GetValueOrDefault(); }
            set
            {
                if (boldText != value)
                {
                    boldText = value;
                    OnPropertyChanged(nameof(BoldText));
                }
            }
        }

        public string FontFamily
        {
            // Null reads as "Times New Roman"; as with FontSize, explicitly assigning that name
            // while the field is null still counts as a change.
            get { return fontFamily ?? "Times New Roman"; }
            set
            {
                if (fontFamily != value)
                {
                    fontFamily = value;
                    OnPropertyChanged(nameof(FontFamily));
                }
            }
        }

        public bool ItalicText
        {
            get { return italicText.GetValueOrDefault(); }
            set
            {
                if (italicText != value)
                {
                    italicText = value;
                    OnPropertyChanged(nameof(ItalicText));
                }
            }
        }

        /// <summary>
        /// Two minutes only for fresh instances; a loaded file lacking this member gives
        /// TimeSpan.Zero, and Upgrade does not correct it.
        /// </summary>
        [DataMember] private TimeSpan screenSaverTimeout = TimeSpan.FromMinutes(2);

        [DataMember] private bool screenSaverIsEnabled = true;

        public TimeSpan ScreenSaverTimeout
        {
            get { return screenSaverTimeout; }
            set
            {
                if (screenSaverTimeout != value)
                {
                    screenSaverTimeout = value;
                    OnPropertyChanged(nameof(ScreenSaverTimeout));
                }
            }
        }

        public bool ScreenSaverIsEnabled
        {
            get { return screenSaverIsEnabled; }
            set
            {
                if (screenSaverIsEnabled != value)
                {
                    screenSaverIsEnabled = value;
                    OnPropertyChanged(nameof(ScreenSaverIsEnabled));
                }
            }
        }

        [DataMember(Order = 25)]
        public bool TrialActivationPostponed { get; set; }
        
        [DataMember(Order = 26)]
        public bool IsTrialStatusDialogHidden { get; set; }

        [DataMember(Order = 26)]
        public bool IsTrialExpirationDialogHidden { get; set; }

        [DataMember] private bool? isAutoUpdateEnabledByUser = true;

        public bool IsAutoUpdateEnabledByUser
        {
            // Upgrade does not fill this field, so the getter's fallback of true covers files
            // lacking the member.
            get { return isAutoUpdateEnabledByUser ?? true; }
            set
            {
                if (isAutoUpdateEnabledByUser != value)
                {
                    isAutoUpdateEnabledByUser = value;
                    OnPropertyChanged(nameof(IsAutoUpdateEnabledByUser));
                }
            }
        }

        /// <summary>
        /// Fresh instances start true, but Upgrade turns a missing (null) value into false. A
        /// loaded file without this member therefore reads false, and GetValueOrDefault also yields
        /// false for null.
        /// </summary>
        [DataMember] private bool? trackUsage = true;
        public bool TrackUsage
        {
            get { return trackUsage.GetValueOrDefault(); }
            set
            {
                if (trackUsage != value)
                {
                    trackUsage = value;
                    OnPropertyChanged(nameof(TrackUsage));
                }
            }
        }

        /// <summary>
        /// A const is a compile-time value, so initializing from it works even though it is
        /// declared on the next line.
        /// </summary>
        [DataMember] private string language = defaultLanguage;
        private const string defaultLanguage = "en-US";
        public string Language
        {
            get
            {
                // Fills a null, such as one from a file lacking the member, on first read, without
                // raising PropertyChanged.
                if (language == null)
                {
                    language = defaultLanguage;
                }
                return language;

            }
            set
            {
                if (language != value)
                {
                    language = value;
                    OnPropertyChanged(nameof(Language));
                }
            }
        }

        /// <summary>
        /// A loaded file lacking this member gives false, since the initializer is skipped.
        /// </summary>
        [DataMember] private bool hotKeysEnabled = true;

        public bool HotKeysEnabled
        {
            get { return hotKeysEnabled; }
            set
            {
                if (hotKeysEnabled != value)
                {
                    hotKeysEnabled = value;
                    OnPropertyChanged(nameof(HotKeysEnabled));
                }
            }
        }

        [DataMember] private bool editTranslationsEnabled;
        public bool EditTranslationsEnabled
        {
            get { return editTranslationsEnabled; }
            set
            {
                if (editTranslationsEnabled != value)
                {
                    editTranslationsEnabled = value;
                    OnPropertyChanged(nameof(EditTranslationsEnabled));
                }
            }
        }

        /// <summary>
        /// The serializer calls this after all members of the loaded object have been read. It
        /// repairs fields that older or partial data left null and the code relies on, so no getter
        /// or setter has to guard against them.
        /// </summary>
        [OnDeserialized]
        internal void Upgrade(StreamingContext context)
        {
            if (centerTileSelectedColor == null)
            {
                centerTileSelectedColor = TransparentColor.Yellow.ToString();
            }

            if (neighborTilesSelectedColor == null)
            {
                neighborTilesSelectedColor = TransparentColor.Grayscale.ToString();
            }

            // The NavigationImageAlignment setter calls Clear on this list, so it must exist
            // before any assignment.
            if (navigationImageAlignment == null)
            {
                navigationImageAlignment = new List<TransformData>();
            }

            if (use360ScanRotationFormat == null)
            {
                use360ScanRotationFormat = true;
            }

            // TemplatesHistory and ImportedTemplatesByVersion return these fields directly, so
            // callers would otherwise receive null.
            if (templatesHistory == null)
            {
                templatesHistory = new ObservableCollection<Guid>();
            }

            if (importedTemplateVersion == null)
            {
                importedTemplateVersion = new ObservableDictionary<Version, List<Guid>>();
            }

            // Required because the color getters call .Value, which throws on null.
            if (defaultAnnotationColor == null)
            {
                defaultAnnotationColor = Colors.White;
            }

            if (defaultSiteColor == null)
            {
                defaultSiteColor = Colors.White;
            }

            // Unlike the initializer's true, loaded data lacking this member ends up false.
            if (trackUsage == null)
            {
                trackUsage = false;
            }

            // Guarantees at least one stitch output after loading: if both are false, project
            // output becomes true and file output stays false. The setters do not enforce this
            // while the application runs.
            if (!stitchToFile && !stitchToProject)
            {
                stitchToProject = true;
            }
        }

        /// <summary>
        /// Excluded from serialization, so a loaded instance, like a fresh one, starts with no
        /// subscribers.
        /// </summary>
        [field: NonSerialized] public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Handlers run synchronously on the calling thread; with no subscribers, the
        /// null-conditional call does nothing.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
