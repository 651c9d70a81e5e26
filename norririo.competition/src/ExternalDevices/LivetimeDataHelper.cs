/*
 * Converts timer readings, given either as a count of microseconds or as display text such as
 * 1:23.45, into LivetimeData with hours, minutes, seconds and milliseconds. Text is split by a
 * regular expression and passed to GenerateLTD, which also infers IsRunning from the number of
 * fraction digits. Both paths end in SetIsReset, which flags an all-zero time.
 */
using System;
using System.Text.RegularExpressions;
using norririo.competition.ExternalDevices.Livetime;

namespace norririo.competition.ExternalDevices
{
    public static class LivetimeDataHelper
    {
        /// <summary>
        /// Not anchored, so the time may sit inside other text. Groups 1 and 2 are optional
        /// "digits:" parts, group 3 is one or two seconds digits with the dot, and group 4 is one
        /// to three fraction digits.
        /// </summary>
        private readonly static Regex LiveTimeRegex = new Regex(@"(\d+:)?(\d+:)?(\d{1,2}\.)(\d{1,3})");

        public static LivetimeData MicroSecondsToLiveTimeData(long microseconds, bool? isRunning = null)
        {
            // Dividing by 1000 turns microseconds into milliseconds: 1,500,000 gives 1500 ms. An
            // explicit isRunning then overrides whatever FromTimeSpan set.
            var ltd = LivetimeData.FromTimeSpan(TimeSpan.FromMilliseconds(microseconds / 1000d));
            if (isRunning.HasValue)
            {
                ltd.IsRunning = isRunning.Value;
            }

            SetIsReset(ltd);

            return ltd;
        }

        public static LivetimeData TimeTextToLiveTimeData(string timeText, bool? isRunning = null)
        {
            if (timeText == null) return null;
            timeText = timeText.Trim();
            if (string.IsNullOrWhiteSpace(timeText)) return null;
            Match match = LiveTimeRegex.Match(timeText);

            if (!match.Success)
            {
                return null;
            }

            GroupCollection gc = match.Groups;
            // For this pattern a match always has five groups, the whole match plus four;
            // unmatched optional groups give empty strings.
            if (gc.Count == 5)
            {
                var ltd = GenerateLTD(gc[1].ToString(), gc[2].ToString(), gc[3].ToString(), gc[4].ToString());
                // An explicit isRunning replaces the value GenerateLTD inferred from the fraction
                // length.
                if (isRunning.HasValue)
                {
                    ltd.IsRunning = isRunning.Value;
                }
                return ltd;
            }

            return null;
        }

        /// <summary>
        /// With only the first group filled it is minutes; with both, they are hours and minutes.
        /// Separators are stripped before parsing, and the fraction is scaled by its length to
        /// milliseconds. "1:23.45" gives 1 min, 23 s, 450 ms and not running, while "1:02:03.4"
        /// gives 1 h, 2 min, 3 s, 400 ms and running.
        /// </summary>
        public static LivetimeData GenerateLTD(string firstgroup,
                                               string secondgroup,
                                               string thirdgroup,
                                               string forthgroup)
        {
            LivetimeData ltd = new LivetimeData();
            if (string.IsNullOrEmpty(secondgroup))
            {
                if (!string.IsNullOrEmpty(firstgroup))
                {
                    ltd.Minutes = Convert.ToInt32(firstgroup.Replace(":", "").Replace(".", ""));
                }
            }
            else
            {
                ltd.Hours   = Convert.ToInt32(firstgroup.Replace(":", "").Replace(".", ""));
                ltd.Minutes = Convert.ToInt32(secondgroup.Replace(":", "").Replace(".", ""));
            }

            ltd.Seconds = Convert.ToInt32(thirdgroup.Replace(":", "").Replace(".", ""));

            var fourth = forthgroup.Replace(":", "").Replace(".", "");

            // A fraction of any other length leaves Milliseconds and IsRunning at their defaults.
            switch (fourth.Length)
            {
                case 1:
                    ltd.Milliseconds = Convert.ToInt32(fourth) * 100;
                    ltd.IsRunning = true;
                    break;
                case 2:
                    ltd.Milliseconds = Convert.ToInt32(fourth) * 10;
                    ltd.IsRunning = false;
                    break;
                case 3:
                    ltd.Milliseconds = Convert.ToInt32(fourth);
                    ltd.IsRunning = false;
                    break;
            }

            SetIsReset(ltd);

            return ltd;
        }

        /// <summary>
        /// Only ever sets IsReset to true; a non-zero time leaves any earlier value in place.
        /// </summary>
        public static void SetIsReset(LivetimeData ltd)
        {
            if (ltd.Hours == 0 && ltd.Minutes == 0 && ltd.Seconds == 0 && ltd.Milliseconds == 0)
            {
                ltd.IsReset = true;
            }
        }
    }
}
