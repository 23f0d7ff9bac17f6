/*
 * Checks InputsHelper against its three standard input profiles and against DisplayClientControl,
 * whose MouseBindings list records each BindMouse call in order so that the tests can compare it.
 * One test walks every DataMember property of each profile and of its four groups by reflection
 * and requires each one to be set, with mouse buttons or keys present. Two tests feed bindings
 * into a fresh control and compare the recorded tuples. A fourth test checks that unknown key
 * names and a missing modifier come back as null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Input;
using Rendario.Applications.Perseus.Configuration.InputsProfiles;
using Rendario.Imaging.DisplayClient;
using Xunit;

namespace Rendario.Applications.Perseus.Configuration.Tests
{
    public class InputsHelperTests
    {
        [Fact]
        public void GetInputsSettingsReadsEveryBindingOfTheThreeStandardProfiles()
        {
            var profiles = InputsHelper.GetInputsSettings().StandardInputs;

            // The profiles are read by the keys 0, 1 and 2, so the order of the names is part of
            // what is checked.
            Assert.Equal(new[] { "Default", "Avizo", "Classic Maps" }, new[] { profiles[0].Name, profiles[1].Name, profiles[2].Name });
            Assert.Equal(new MouseButtons?[] { MouseButtons.Left, MouseButtons.Middle, MouseButtons.Right },
                new[] { profiles[0].PanAndZoom.Pan.MouseButtons, profiles[1].PanAndZoom.Pan.MouseButtons, profiles[2].PanAndZoom.Pan.MouseButtons });
            Assert.Equal(ModifierKeys.Control | ModifierKeys.Shift, profiles[0].OpenLogs.Modifiers);

            foreach (var profile in profiles.Values)
            {
                foreach (var group in new object[] { profile, profile.PanAndZoom, profile.TileSelection, profile.ObjectSelection, profile.ObjectHandling })
                {
                    // Only properties that carry DataMemberAttribute are checked; any other
                    // property of a group is ignored.
                    foreach (var member in group.GetType().GetProperties().Where(p => p.IsDefined(typeof(DataMemberAttribute), false)))
                    {
                        var value = member.GetValue(group);
                        Assert.True(value != null, $"{profile.Name}: {member.Name} is missing");
                        // Values of any other type only need to be non-null; a binding must
                        // resolve its mouse button, a hot key its key, and a key list a key for
                        // each entry.
                        switch (value)
                        {
                            case InputViewerBinding binding:
                                Assert.NotNull(binding.MouseButtons);
                                break;
                            case InputHotKey hotKey:
                                Assert.NotNull(hotKey.Key);
                                break;
                            case InputViewerKeys hotKeys:
                                Assert.All(hotKeys, key => Assert.NotNull(key.Key));
                                break;
                        }
                    }
                }
            }
        }

        [Fact]
        public void BindInputViewerFunctionBindsMouseButtonsWithAndWithoutModifiers()
        {
            var panAndZoom = InputsHelper.GetInputsSettings().StandardInputs[0].PanAndZoom;
            var control = new DisplayClientControl();
            var layer = new Layer();

            InputsHelper.BindInputViewerFunction(control, layer, 1, panAndZoom.Pan);
            InputsHelper.BindInputViewerFunction(control, layer, 2, panAndZoom.ZoomFine);
            // The null binding and the empty InputViewerBinding are expected to add nothing, so
            // only the first two calls appear in MouseBindings.
            InputsHelper.BindInputViewerFunction(control, layer, 3, null);
            InputsHelper.BindInputViewerFunction(control, layer, 4, new InputViewerBinding());

            // Pan is expected to use the overload without modifiers, which records null, while
            // ZoomFine records Shift.
            Assert.Equal(
                new List<(Layer, int, MouseButtons, MouseModifiers?)>
                {
                    (layer, 1, MouseButtons.Left, null),
                    (layer, 2, MouseButtons.Right, MouseModifiers.Shift),
                },
                control.MouseBindings);
        }

        [Fact]
        public void BindInputViewerFunctionWithKeyRecordsTheKeyOnceForEachFunction()
        {
            var objectSelection = InputsHelper.GetInputsSettings().StandardInputs[0].ObjectSelection;
            var control = new DisplayClientControl();
            var inputKeys = new Dictionary<int, Key>();

            // Function 5 is bound twice with the same binding; the dictionary must keep one entry,
            // while each call still adds a mouse binding, for a count of three.
            InputsHelper.BindInputViewerFunction(control, null, 5, objectSelection.Multi, inputKeys);
            InputsHelper.BindInputViewerFunction(control, null, 5, objectSelection.Multi, inputKeys);
            InputsHelper.BindInputViewerFunction(control, null, 6, objectSelection.Single, inputKeys);

            // The Single binding is expected to add no key, so function 6 is absent.
            Assert.Equal(new Dictionary<int, Key> { { 5, Key.LeftCtrl } }, inputKeys);
            Assert.Equal(3, control.MouseBindings.Count);
        }

        [Fact]
        public void UnknownNamesAndMissingMouseModifiersGiveNull()
        {
            // Names that match no key or modifier must give null.
            var hotKey = new InputHotKey { InputKey = "NoSuchKey", InputModifiersKey = "NoSuchModifier" };
            var binding = new InputViewerBindingWithKey { InputMouseButtons = 1, InputKey = "NoSuchKey" };

            Assert.Null(hotKey.Key);
            Assert.Null(hotKey.Modifiers);
            Assert.Null(binding.Key);
            // Only InputMouseButtons is set, with no modifier, so MouseModifiers is expected to be
            // null.
            Assert.Null(binding.MouseModifiers);
        }
    }
}
