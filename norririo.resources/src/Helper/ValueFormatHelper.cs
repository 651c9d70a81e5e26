namespace norririo.resources.Helper
{
    /// <summary>
    /// Value formats of an event: "d" distance in metres, "p" points, and the time layouts "s"
    /// (seconds), "m" (minutes) and "h" (hours).
    /// </summary>
    public static class ValueFormatHelper
    {
        /// <summary>
        /// True when values are metres or points, so a run measured that way (e.g. the hour run in
        /// metres) is not read as a time.
        /// </summary>
        public static bool ValueFormatIsMeterOrPoints(string valueFormat)
        {
            return valueFormat == "d" || valueFormat == "p";
        }
    }
}
