namespace Maps.Common.PerseusBase.Settings
{
    /// <summary>
    /// Settings of the trial activation and licensing dialogs.
    /// </summary>
    public interface ILicensingBehaviorSettings
    {
        /// <summary>
        /// ApplicationSettings stores these as plain properties that raise no change notification.
        /// </summary>
        bool TrialActivationPostponed { get; set; }

        bool IsTrialStatusDialogHidden { get; set; }

        bool IsTrialExpirationDialogHidden { get; set; }
    }
}
