using System;

namespace Maps.Common.PerseusBase.Settings
{
    /// <summary>
    /// Settings of the screen saver.
    /// </summary>
    public interface IScreenSaverSettings
    {
        /// <summary>
        /// ApplicationSettings starts new settings with a two-minute timeout and the screen saver
        /// enabled.
        /// </summary>
        TimeSpan ScreenSaverTimeout { get; set; }

        bool ScreenSaverIsEnabled { get; set; }
    }
}
