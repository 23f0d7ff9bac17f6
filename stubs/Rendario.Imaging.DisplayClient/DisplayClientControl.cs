// Stand-in for the viewer's image display control (Rendario.Imaging.DisplayClient), a renderer that is not
// rebuilt here: it only keeps the mouse bindings that it is given, so that they can be read back.
using System;
using System.Collections.Generic;

namespace Rendario.Imaging.DisplayClient
{
    /// <summary>
    /// A layer of the displayed image.
    /// </summary>
    public class Layer
    {
    }

    /// <summary>
    /// The mouse buttons that a viewer function is bound to.
    /// </summary>
    [Flags]
    public enum MouseButtons
    {
        Left = 1,
        Right = 2,
        Middle = 4,
    }

    /// <summary>
    /// The modifier keys held with the mouse buttons.
    /// </summary>
    [Flags]
    public enum MouseModifiers
    {
        Shift = 1,
        Control = 2,
        Alt = 4,
    }

    /// <summary>
    /// The image display control.
    /// </summary>
    public class DisplayClientControl
    {
        /// <summary>
        /// Gets the mouse bindings, in the order they were made.
        /// </summary>
        public List<(Layer Layer, int Function, MouseButtons Buttons, MouseModifiers? Modifiers)> MouseBindings { get; } =
            new List<(Layer Layer, int Function, MouseButtons Buttons, MouseModifiers? Modifiers)>();

        public void BindMouse(Layer layer, int function, MouseButtons buttons, MouseModifiers modifiers)
        {
            MouseBindings.Add((layer, function, buttons, modifiers));
        }

        public void BindMouse(Layer layer, int function, MouseButtons buttons)
        {
            MouseBindings.Add((layer, function, buttons, null));
        }
    }
}
