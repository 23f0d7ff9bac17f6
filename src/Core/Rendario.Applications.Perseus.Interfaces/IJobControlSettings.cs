namespace Rendario.Applications.Perseus.Interfaces
{
    /// <summary>
    /// Settings of the job list.
    /// </summary>
    public interface IJobControlSettings
    {
        /// <summary>
        /// ApplicationSettings starts this false and raises PropertyChanged when it changes.
        /// </summary>
        bool ShowCompletedJobs { get; set; }
    }
}
