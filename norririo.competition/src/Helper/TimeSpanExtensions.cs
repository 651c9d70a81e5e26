using System;
using norririo.resources;

namespace norririo.competition.Helper
{
    public static class TimeSpanExtensions
    {
        /// <summary>
        /// A time span as a race time with the given number of decimals ("45.3", "1:45.3", "1:01:45.3"),
        /// laid out by TextHelper.GetTimeNormalString (SingleEntry.PursuitStartTimeText).
        /// </summary>
        public static string ToString(this TimeSpan time, int resolution)
        {
            return time.TotalSeconds.GetTimeNormalString(resolution);
        }
    }
}
