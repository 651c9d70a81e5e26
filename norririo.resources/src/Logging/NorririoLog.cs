using Microsoft.Extensions.Logging;
using NLog.Extensions.Logging;

namespace norririo.resources.Logging
{
    /// <summary>
    /// Singleton holder for the application-wide <see cref="ILoggerFactory"/>.
    /// All loggers in this process are obtained via <see cref="CreateLogger(string)"/>.
    /// </summary>
    public static class NorririoLog
    {
        private static readonly object Gate = new object();
        /// <summary>
        /// volatile ensures a thread that skips the lock sees the fully built factory.
        /// </summary>
        private static volatile ILoggerFactory _factory;

        /// <summary>
        /// Lazily creates the factory on first access. Per the LoggerFactory docs,
        /// ILoggerFactory instances are heavy-weight (they create background services)
        /// so we only want one per process.
        /// </summary>
        public static ILoggerFactory Factory
        {
            get
            {
                // This is double-checked locking. The outer test avoids taking the lock once the
                // factory exists. The inner test stops two racing threads from each creating a
                // factory.
                if (_factory is null)
                {
                    lock (Gate)
                    {
                        if (_factory is null)
                        {
                            _factory = LoggerFactory.Create(builder =>
                            {
                                // Only NLog receives records. Trace as the minimum leaves all
                                // filtering to the NLog rules, such as the live-log rule.
                                builder.ClearProviders();
                                builder.SetMinimumLevel(LogLevel.Trace);
                                builder.AddNLog();
                            });
                        }
                    }
                }
                return _factory;
            }
        }

        /// <summary>Untyped logger factory entry point.</summary>
        public static ILogger CreateLogger(string categoryName)
            => Factory.CreateLogger(categoryName);

        /// <summary>Typed convenience overload — category defaults to the type's full name.</summary>
        public static ILogger<T> For<T>()
            => Factory.CreateLogger<T>();

        /// <summary>
        /// Updates the application short-code stored as 'appname' in the global diagnostics context.
        /// Safe to call multiple times.
        /// </summary>
        public static void SetAppName(string shortCode)
        {
            // Null or blank codes are ignored, so the previous appname stays in place.
            if (!string.IsNullOrWhiteSpace(shortCode))
            {
                NLog.GlobalDiagnosticsContext.Set("appname", shortCode);
            }
        }

        /// <summary>
        /// Flushes pending writes and closes targets. Call from the application shutdown handler.
        /// </summary>
        public static void Shutdown()
        {
            NLog.LogManager.Shutdown();
        }
    }
}
