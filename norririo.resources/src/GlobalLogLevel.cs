/*
 * Log channels and plain severities share one enum; Network is value 0 and the default.
 */
namespace norririo.resources
{
    public enum GlobalLogLevel
    {
        Network,
        Serial,
        Core,
        Critical,
        LapUpload,
        LapUploadError,
        BrivaTo,
        BrivaToError,
        ImportantNotification,
        ImportInformation,
        ImportError,
        // plain severities of the general (Core) log
        Error,
        /// <summary>
        /// Values continue implicitly: Error is 11, Warning 12, Info 13, Debug 14 and Trace 15.
        /// </summary>
        Warning,
        Info,
        Debug,
        Trace
    }
}
