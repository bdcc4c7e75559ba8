/*
 * Application Insights calls Initialize on each telemetry item before it is sent.
 */
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using TaltaVel.Logging;

namespace TaltaVel.Logging
{
    public class ValsadexTelemetryInitializer : ITelemetryInitializer
    {
        private LoggingSettings appLoggingSettings;

        public ValsadexTelemetryInitializer(LoggingSettings loggingSettings)
        {
            appLoggingSettings = loggingSettings;
        }   

        public void Initialize(ITelemetry telemetry)
        {
            // app telemetry (default configuration)
            if (telemetry is RequestTelemetry requestTelemetry)
            {
                // Only request telemetry is stamped with AppCategory and AppName from
                // LoggingSettings; all other items pass through unchanged. The indexer overwrites
                // an existing key instead of throwing.
                requestTelemetry.Properties["AppCategory"] = appLoggingSettings.AppCategory;
                requestTelemetry.Properties["AppName"] = appLoggingSettings.AppName; 
            }
        }
    }
}
