/*
 * Defines the serializable shape of input profiles, mouse bindings and keyboard hot keys, and
 * loads the standard profiles from an embedded XML resource. It also applies bindings to a display
 * control or to a WPF input binding collection. Key, modifier and mouse values are stored as
 * strings or integers and parsed into enums on each read, giving null when parsing fails.
 * GetInputsSettings produces an InputsSettings whose dictionary maps an integer index to an
 * InputsProfil. The InputsHelper methods then take single bindings from a profile and register
 * them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Input;
using Rendario.Applications.Perseus.Project;
using Rendario.Imaging.DisplayClient;

namespace Rendario.Applications.Perseus.Configuration.InputsProfiles
{
    /// <summary>
    /// IsReference makes the serializer write ids, so one instance referenced twice stays one
    /// object after reading.
    /// </summary>
    [DataContractAttribute(IsReference = true)]
    public class InputHotKey
    {
        [DataMemberAttribute]
        public string InputKey { get; set; }

        [DataMemberAttribute]
        public string InputModifiersKey { get; set; }

        /// <summary>
        /// Parsed on every read; Enum.TryParse accepts a member name or a numeric string, and null
        /// or unknown text gives null.
        /// </summary>
        public Key? Key
        {
            get
            {
                if (Enum.TryParse(InputKey, out Key key))
                {
                    return key;
                }

                return null;
            }
        }

        /// <summary>
        /// A comma-separated list such as "Control, Shift" combines flags; null or unparseable text
        /// gives null.
        /// </summary>
        public ModifierKeys? Modifiers
        {
            get
            {
                if (Enum.TryParse(InputModifiersKey, out ModifierKeys keys))
                {
                    return keys;
                }

                return null;
            }
        }
    }

    public class InputsHelper
    {
        /// <summary>
        /// Returns null when the resource cannot be read or parsed, after logging the error, so
        /// callers must handle a null result.
        /// </summary>
        public static InputsSettings GetInputsSettings()
        {
            var knownTypes = new List<Type>
            {
                typeof(ObservableDictionary<string, object>)
            };
            var current = Thread.CurrentThread.CurrentCulture;
            // Reading under the invariant culture keeps parsing independent of the user's regional
            // settings; the finally block restores the previous culture.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // The null casts pick the overload that takes XmlDictionaryString, since a bare null
            // would be ambiguous with the string overload. The true argument preserves object
            // references to match the IsReference contracts, and the item limit is lifted.
            var settingsSerializer = new DataContractSerializer(
                typeof(InputsSettings),
                (System.Xml.XmlDictionaryString)null,
                (System.Xml.XmlDictionaryString)null,
                knownTypes,
                int.MaxValue,
                false,
                true,
                null);

            InputsSettings inputsSettings = null;
            const string resourceName = "Rendario.Applications.Perseus.Configuration.InputsProfiles.InputsStandardProfiles.xml";
            try
            {
                // A missing resource gives a null stream, which makes ReadObject throw into the
                // catch below.
                using (var fs = typeof(InputsSettings).Assembly.GetManifestResourceStream(resourceName))
                {
                    inputsSettings = (InputsSettings)settingsSerializer.ReadObject(fs);
                }
            }
            catch (Exception ex)
            {
                Configuration.Properties.Log.Error("Exception during configuration settings load from file: " + resourceName, ex);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = current;
            }

            return inputsSettings;
        }

        /// <summary>
        /// The key for a function is recorded only the first time that function is seen, so earlier
        /// calls win; it is recorded even when no mouse buttons are set. inputFunction is read
        /// directly and must not be null.
        /// </summary>
        public static void BindInputViewerFunction(DisplayClientControl displayClientControl, 
            Layer layer, 
            int function,
            InputViewerBindingWithKey inputFunction, 
            Dictionary<int, Key> inputKeys)
        {
            if (inputFunction.Key != null)
            {
                if (!inputKeys.ContainsKey(function))
                {
                    inputKeys.Add(function, inputFunction.Key.Value);
                }
            }

            BindInputViewerFunction(displayClientControl, layer, function, inputFunction);
        }

        /// <summary>
        /// Binds nothing when the binding or its buttons are null; modifiers are passed only when
        /// present.
        /// </summary>
        public static void BindInputViewerFunction(DisplayClientControl displayClientControl, Layer layer, int function,
            InputViewerBinding inputFunction)
        {
            if (inputFunction != null)
            {
                if (inputFunction.MouseButtons != null)
                {
                    if (inputFunction.MouseModifiers != null)
                    {
                        displayClientControl.BindMouse(layer, function, inputFunction.MouseButtons.Value,
                            inputFunction.MouseModifiers.Value);
                    }
                    else
                    {
                        displayClientControl.BindMouse(layer, function, inputFunction.MouseButtons.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one gesture per hot key, all for the same command; a null or empty list adds
        /// nothing.
        /// </summary>
        public static void BindHotKeys(InputBindingCollection inputBindings, ICommand command, InputViewerKeys hotKeys)
        {
            if (hotKeys != null && hotKeys.Count > 0)
            {
                foreach (var key in hotKeys)
                {
                    BindCommandGesture(inputBindings, command, key);
                }
            }
        }

        /// <summary>
        /// Skips null arguments and hot keys whose key does not parse, without reporting them.
        /// WPF's KeyGesture throws NotSupportedException for some combinations, such as a letter
        /// key with no modifier, and that exception is not caught here.
        /// </summary>
        public static void BindCommandGesture(InputBindingCollection inputBindings, ICommand command, InputHotKey hotKey)
        {
            if (inputBindings != null && command != null && hotKey != null)
            {
                if (hotKey.Key != null)
                {
                    KeyGesture keyGesture;
                    if (hotKey.Modifiers != null)
                    {
                        keyGesture = new KeyGesture(hotKey.Key.Value, hotKey.Modifiers.Value);
                    }
                    else
                    {
                        keyGesture = new KeyGesture(hotKey.Key.Value);
                    }

                    inputBindings.Add(new InputBinding(command, keyGesture));
                }
            }
        }
    }


    /// <summary>
    /// Order fixes the element order in the XML; the serializer expects elements in this order, so
    /// the resource must follow it.
    /// </summary>
    [DataContractAttribute(IsReference = true)]
    public class PanAndZoomInputs
    {
        [DataMemberAttribute(Order = 1)]
        public InputViewerBinding ZoomCoarse { get; set; }

        [DataMemberAttribute(Order = 2)]
        public InputViewerBinding ZoomFine { get; set; }

        [DataMemberAttribute(Order = 3)]
        public InputViewerBinding ZoomArea { get; set; }

        [DataMemberAttribute(Order = 4)]
        public InputViewerBinding Pan { get; set; }

        [DataMemberAttribute(Order = 5)]
        public InputViewerBinding RotateView { get; set; }

        [DataMemberAttribute(Order = 6)]
        public InputViewerKeys ZoomPlus { get; set; }

        [DataMemberAttribute(Order = 7)]
        public InputViewerKeys ZoomMinus { get; set; }
    }

    [DataContractAttribute(IsReference = true)]
     public class TileSelectionInputs 
    {
        [DataMemberAttribute(Order = 1)]
        public InputViewerBinding Multi { get; set; }

        [DataMemberAttribute(Order = 2)]
        public InputViewerBinding MultiByRow { get; set; }
    }

    /// <summary>
    /// These use the binding type that carries a key, so the first BindInputViewerFunction overload
    /// can record that key per function.
    /// </summary>
    [DataContractAttribute(IsReference = true)]
    public class ObjectSelectionInputs
    {
        [DataMemberAttribute(Order = 1)]
        public InputViewerBindingWithKey Single { get; set; }

        [DataMemberAttribute(Order = 2)]
        public InputViewerBindingWithKey Multi { get; set; }
    }

    [DataContractAttribute(IsReference = true)]
    public class ObjectHandlingInputs
    {
        [DataMemberAttribute(Order = 1)]
        public InputViewerBinding MoveResize { get; set; }

        [DataMemberAttribute(Order = 2)]
        public InputViewerBinding SelectRegion { get; set; }

        [DataMemberAttribute(Order = 3)]
        public InputViewerBinding MoveResize_SelectRegion { get; set; }
    }

    /// <summary>
    /// One named profile that groups mouse bindings by area and single hot keys per command;
    /// ZoomPlus and ZoomMinus allow several keys each.
    /// </summary>
    [DataContractAttribute(IsReference = true)]
    public class InputsProfil
    {
        [DataMemberAttribute(Order = 1)]
        public string Name { get; set; }

        [DataMemberAttribute(Order = 2)]
        public PanAndZoomInputs PanAndZoom { get; set; }

        [DataMemberAttribute(Order = 3)]
        public TileSelectionInputs TileSelection { get; set; }

        [DataMemberAttribute(Order = 4)]
        public ObjectSelectionInputs ObjectSelection { get; set; }

        [DataMemberAttribute(Order = 5)]
        public ObjectHandlingInputs ObjectHandling { get; set; }

        [DataMemberAttribute(Order = 6)]
        public InputHotKey SelectNone { get; set; }

        [DataMemberAttribute(Order = 7)]
        public InputHotKey ToggleGridLines { get; set; }

        [DataMemberAttribute(Order = 8)]
        public InputHotKey OpenLogs { get; set; }

        [DataMemberAttribute(Order = 9)]
        public InputHotKey OpenUserGuide { get; set; }

        [DataMemberAttribute(Order = 10)]
        public InputHotKey OpenProjectFolder { get; set; }

        [DataMemberAttribute(Order = 11)]
        public InputHotKey SaveScreenshot { get; set; }

        [DataMemberAttribute(Order = 12)]
        public InputHotKey HideAllAnnotations { get; set; }
        
        [DataMemberAttribute(Order = 13)]
        public InputHotKey CenterLayerView { get; set; }

        [DataMemberAttribute(Order = 14)]
        public InputHotKey ViewAll { get; set; }
    }

    /// <summary>
    /// Root object of the embedded resource read by GetInputsSettings.
    /// </summary>
    [DataContractAttribute(IsReference = true)]
    public class InputsSettings
    {
        [DataMemberAttribute]
        public StandardInputsIndexProfil StandardInputs { get; set; }
    }

    /// <summary>
    /// Mouse values are stored as integers and converted to the display client's enums on each
    /// read.
    /// </summary>
    [DataContractAttribute(IsReference = true)]
    public class InputViewerBinding
    {
        [DataMemberAttribute]
        public int? InputMouseButtons { get; set; }
        [DataMemberAttribute]
        public int? InputMouseModifiers { get; set; }
        /// <summary>
        /// The int is turned into a string and parsed. A null int gives an empty string, which
        /// fails and yields null, while any number parses, even one with no named member; e.g. 1
        /// gives the enum value 1.
        /// </summary>
        public MouseButtons? MouseButtons => Enum.TryParse(InputMouseButtons.ToString(), out MouseButtons mouseButtons) ? mouseButtons : (MouseButtons?)null;

        public MouseModifiers? MouseModifiers => Enum.TryParse(InputMouseModifiers.ToString(), out MouseModifiers mouseModifiers) ? mouseModifiers : (MouseModifiers?)null;

        /// <summary>
        /// Gives the same result as the MouseModifiers property.
        /// </summary>
        public MouseModifiers? GetMouseModifiers()
        {
            if(Enum.TryParse(InputMouseModifiers.ToString(), out MouseModifiers mouseModifiers))
                return mouseModifiers;
            return null;
        }
    }

    [DataContractAttribute(IsReference = true)]
    public class InputViewerBindingWithKey : InputViewerBinding
    {
        [DataMemberAttribute]
        public string InputKey { get; set; }
        
        /// <summary>
        /// Parsed like InputHotKey.Key; null or unknown text gives null.
        /// </summary>
        public Key? Key
        {
            get
            {
                if(Enum.TryParse(InputKey, out Key key))
                {
                    return key;
                }

                return null;
            }
        }
    }

    /// <summary>
    /// Each item is written as an InputHotKey element.
    /// </summary>
    [CollectionDataContractAttribute(ItemName = "InputHotKey", IsReference = true)]
    public class InputViewerKeys : List<InputHotKey> { }

    /// <summary>
    /// Each entry is written as a StandardInput element with an Index key and a Profil value.
    /// </summary>
    [CollectionDataContractAttribute(ItemName = "StandardInput", KeyName = "Index", ValueName = "Profil", IsReference = true)]
    public class StandardInputsIndexProfil : Dictionary<int, InputsProfil>
    {
    }
}
