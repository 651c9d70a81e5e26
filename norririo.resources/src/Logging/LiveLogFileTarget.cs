using System.Text;
using System.Linq;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace norririo.resources.Logging
{
    /// <summary>
    /// Owns the NLog <see cref="FileTarget"/> that mirrors every log record to a UTF-8
    /// file at a caller-supplied path.
    ///
    /// Call <see cref="Configure"/> on app startup and again whenever the live-log
    /// path changes.
    /// </summary>
    internal static class LiveLogFileTarget
    {
        /// <summary>Stable target name so we can find / replace it on later reconfigures.</summary>
        private const string TargetName = "norririo-livelog";

        /// <summary>
        /// The colons in the date format are escaped because ':' separates layout-renderer options.
        /// Output looks like "14:03:07.1234 [INFO] [Core] message".
        /// </summary>
        private const string LiveLogLayout =
            "${date:format=HH\\:mm\\:ss.ffff} [${level:uppercase=true}] [${logger}] ${message}";

        /// <summary>
        /// Installs (or updates) the live-log file target pointing at <paramref name="path"/>.
        /// Pass <c>null</c> / empty to remove the target entirely.
        /// </summary>
        public static void Configure(string path)
        {
            // Make sure the shared ILoggerFactory exists so LogManager.Configuration is set.
            _ = NorririoLog.Factory;

            // Falls back to an empty configuration when NLog has none yet.
            var config = LogManager.Configuration ?? new LoggingConfiguration();

            // Drop any pre-existing rule that targets our live-log; the new one will be appended below.
            config.LoggingRules
                .Where(r => r.Targets.Any(t => t.Name == TargetName))
                .ToList()
                .ForEach(r => config.LoggingRules.Remove(r));

            // Rules are removed before the target, so no remaining rule points at it. Each call
            // leaves at most one live-log target and rule.
            if (config.FindTargetByName(TargetName) != null)
            {
                config.RemoveTarget(TargetName);
            }

            if (!string.IsNullOrEmpty(path))
            {
                // With KeepFileOpen off, the file is opened for each write and no handle is held
                // between writes.
                var target = new FileTarget(TargetName)
                {
                    FileName = path,
                    Layout = LiveLogLayout,
                    KeepFileOpen = false,
                    Encoding = Encoding.UTF8
                };
                config.AddTarget(target);
                // Covers every level from Trace to Fatal, from every logger.
                config.AddRule(LogLevel.Trace, LogLevel.Fatal, target, "*");
            }

            // Reassigning the configuration is what applies the edited rules and targets to
            // existing loggers.
            LogManager.Configuration = config;
        }
    }
}
