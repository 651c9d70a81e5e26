/*
 * Keeps dates within MinDateTime and MaxDateTime: Validate checks both bounds inclusively, and the
 * two getters replace an out-of-range value with null or with MinDateTime.
 */
using System;
using norririo.resources;
namespace norririo.competition.Helper
{
    public static class DateTimeHelper
    {
        // Minimum of SqlDate and Java.Date
        public static readonly DateTime MinDateTime = new DateTime(1753, 1, 1);
        /// <summary>
        /// This is midnight at the start of the last day, so any later time on that day fails
        /// Validate.
        /// </summary>
        public static readonly DateTime MaxDateTime = new DateTime(9999, 12, 31);

        public static bool Validate(DateTime dt)
        {
            if (dt < DateTimeHelper.MinDateTime || dt > DateTimeHelper.MaxDateTime)
                return false;

            return true;
        }


        public static DateTime? GetValidDateTimeOrNull(DateTime? dt)
        {
            if (dt == null)
                return null;

            if (DateTimeHelper.Validate(dt.Value))
                return dt;

            return null;
        }

        public static DateTime GetValidDateTime(DateTime dt)
        {
            if (DateTimeHelper.Validate(dt))
                return dt;

            return DateTimeHelper.MinDateTime;
        }
    }
}
