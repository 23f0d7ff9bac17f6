/*
 * Sends this assembly's messages to the registered logging service, tagging each with
 * Originator.Maps.
 */
using System;
using Maps.Common.Services;
using Maps.Common.Services.Logging;

namespace Rendario.Applications.Perseus.Configuration.Properties
{
    internal static class Log
    {
         /// <summary>
         /// Looked up on every access rather than cached, so each call uses whichever service is
         /// registered at that moment.
         /// </summary>
         private static ILoggingService loggingService => MapsServices.GetService<ILoggingService>();

        public static void Info(string logMessage)
        {
            loggingService.LogInfo(logMessage, Originator.Maps);
        }

        public static void Warning(string logMessage)
        {
            loggingService.LogWarning(logMessage, Originator.Maps);
        }

        public static void Error(string logMessage, Exception exception = null)
        {
            loggingService.LogError(logMessage, Originator.Maps, exception);
        }
    }
}
