/*
 * Keeps DateTime values inside the fixed range from MinDateTime to MaxDateTime. It can check a
 * value, turn an out-of-range value into null, or replace it with MinDateTime.
 */
using System;

namespace norririo.resources.Helper
{
    public static class DateTimeHelper
    {
        public static readonly DateTime MinDateTime = new DateTime(1753, 1, 1);
        /// <summary>
        /// This is midnight at the start of the last day, so a value later on that same day counts
        /// as out of range.
        /// </summary>
        public static readonly DateTime MaxDateTime = new DateTime(9999, 12, 31);

        public static bool Validate(DateTime? dt)
        {
            // Both bounds are inclusive, and null gives false.
            if (dt != null && !(dt < MinDateTime) && !(dt > MaxDateTime))
            {
                return true;
            }

            return false;
        }

        public static DateTime? GetValidDateTimeOrNull(DateTime? dt)
        {
            if (dt == null)
            {
                return null;
            }

            if (Validate(dt.Value))
            {
                return dt;
            }

            return null;
        }

        public static DateTime GetValidDateTime(DateTime? dt)
        {
            if (dt == null)
            {
                return MinDateTime;
            }

            if (Validate(dt))
            {
                return dt.Value;
            }

            // Null and out-of-range values both become MinDateTime, so callers cannot tell them
            // apart.
            return MinDateTime;
        }
    }
}
