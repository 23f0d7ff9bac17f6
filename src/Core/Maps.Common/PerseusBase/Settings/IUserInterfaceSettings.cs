using System.Collections.Generic;
using System.Windows;

namespace Maps.Common.PerseusBase.Settings
{
    /// <summary>
    /// Settings of the main window and of the user's inputs.
    /// </summary>
    public interface IUserInterfaceSettings
    {
        Point LastWindowPosition { get; set; }

        int[] CustomColors { get; set; }

        int InputsProfile { get; set; }

        Dictionary<string, string> InputProfiles { get; set; }

        bool HotKeysEnabled { get; set; }
    }
}
