/*
 * Translates each application-level GlobalLogLevel value into a logger category name and a
 * Microsoft.Extensions.Logging severity, so one category can carry both normal and error messages.
 */
using Microsoft.Extensions.Logging;

namespace norririo.resources.Logging
{
    /// <summary>
    /// Maps the <see cref="GlobalLogLevel"/> enum to logger name + severity level
    /// for the ILoggerFactory pipeline.
    /// </summary>
    public static class GlobalLogLevelMap
    {
        /// <summary>
        /// Immutable pair returned by Map; as a readonly struct it is passed by value and cannot
        /// change after construction.
        /// </summary>
        public readonly struct Mapping
        {
            public Mapping(string loggerName, LogLevel severity)
            {
                LoggerName = loggerName;
                Severity = severity;
            }

            public string LoggerName { get; }
            public LogLevel Severity { get; }
        }

        /// <summary>
        /// Several values collapse onto one pair: Critical and Error both give ('Core', Error), and
        /// ImportantNotification and ImportError both give ('Import', Error). Any value not listed
        /// falls through to ('Core', Information) instead of throwing.
        /// </summary>
        public static Mapping Map(GlobalLogLevel level)
        {
            switch (level)
            {
                case GlobalLogLevel.Network:           return new Mapping("Network", LogLevel.Information);
                case GlobalLogLevel.Serial:            return new Mapping("Serial", LogLevel.Information);
                case GlobalLogLevel.Core:              return new Mapping("Core", LogLevel.Information);
                case GlobalLogLevel.Critical:          return new Mapping("Core", LogLevel.Error);
                case GlobalLogLevel.LapUpload:         return new Mapping("LapUpload", LogLevel.Information);
                case GlobalLogLevel.LapUploadError:    return new Mapping("LapUpload", LogLevel.Error);
                case GlobalLogLevel.BrivaTo:            return new Mapping("BrivaTo", LogLevel.Information);
                case GlobalLogLevel.BrivaToError:       return new Mapping("BrivaTo", LogLevel.Error);
                // ImportantNotification is logged at Error severity, not Information, under the
                // Import category.
                case GlobalLogLevel.ImportantNotification: return new Mapping("Import", LogLevel.Error);
                case GlobalLogLevel.ImportInformation: return new Mapping("Import", LogLevel.Information);
                case GlobalLogLevel.ImportError:       return new Mapping("Import", LogLevel.Error);
                case GlobalLogLevel.Error:             return new Mapping("Core", LogLevel.Error);
                case GlobalLogLevel.Warning:           return new Mapping("Core", LogLevel.Warning);
                case GlobalLogLevel.Debug:             return new Mapping("Core", LogLevel.Debug);
                case GlobalLogLevel.Trace:             return new Mapping("Core", LogLevel.Trace);
                default:                               return new Mapping("Core", LogLevel.Information);
            }
        }
    }
}
