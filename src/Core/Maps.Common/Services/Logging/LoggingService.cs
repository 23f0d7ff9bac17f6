using System;
using System.Diagnostics;

namespace Maps.Common.Services.Logging
{
    /// <summary>
    /// Writes each log entry, with its originator and exception, to <see cref="Trace"/>.
    /// </summary>
    public class LoggingService : ILoggingService
    {
        public void LogInfo(string message, Originator originator)
        {
            Trace.TraceInformation("{0}: {1}", originator, message);
        }

        public void LogWarning(string message, Originator originator)
        {
            Trace.TraceWarning("{0}: {1}", originator, message);
        }

        public void LogError(string message, Originator originator, Exception exception)
        {
            Trace.TraceError("{0}: {1} {2}", originator, message, exception);
        }
    }
}
