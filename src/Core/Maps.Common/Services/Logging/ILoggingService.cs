/*
 * Declares the logging calls by severity, each taking a message and its originator, with the
 * exception added for errors.
 */
using System;

namespace Maps.Common.Services.Logging
{
    /// <summary>
    /// Writes the application's log entries.
    /// </summary>
    public interface ILoggingService
    {
        void LogInfo(string message, Originator originator);

        void LogWarning(string message, Originator originator);

        void LogError(string message, Originator originator, Exception exception);
    }
}
