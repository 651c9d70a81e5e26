/*
 * Static parsers that cut fields out of fixed-column Daldemex device lines by character position
 * and map single characters or unit text onto the timing enums. Each field parser checks the
 * string length first. When a line is too short or a field does not parse, it falls back to -1, an
 * empty string, SportTime.Zero, None or null, so device classes can call it without checking each
 * field.
 */
using System;
using BRARETEC.SportTime;

namespace Dradetra.Timing.Daldemex
{
    public static class DaldemexHelper
    {

        /// <summary>
        /// Reads the four characters at indexes 1 to 4 as the bib; for example "x0012..." gives 12.
        /// int.TryParse accepts surrounding spaces, so a padded " 12 " also gives 12, and anything
        /// non-numeric gives -1.
        /// </summary>
        public static int GetBibFromString(string s)
        {
            if (s.Length < 5)
                return -1;

            int i;
            if(int.TryParse(s.Substring(1,4), out i))
            {
                return i;
            }
            return -1;
        }

        /// <summary>
        /// The group is the two characters at indexes 24 and 25, so the line needs at least 26
        /// characters.
        /// </summary>
        public static int GetGroupFromChannelString(string s)
        {
            if (s.Length < 26)
                return -1;

            int g;
            if (int.TryParse(s.Substring(24, 2), out g))
            {
                return g;
            }
            return -1;
        }

        /// <summary>
        /// Takes the 13 characters at indexes 10 to 22, drops trailing spaces and lets
        /// SportTime.ParseFormatted read them.
        /// </summary>
        public static SportTime GetTimeFromChannelString(string s)
        {
            if (s.Length < 23)
                return SportTime.Zero;

            string h = s.Substring(10, 13).TrimEnd();
            return SportTime.ParseFormatted(h);
        }

        /// <summary>
        /// The channel is the three characters at indexes 6 to 8, trimmed and with any trailing M
        /// letters removed, so "C1M" becomes "C1"; letter case is kept.
        /// </summary>
        public static string GetChannelFromChannelString(string s)
        {
            if(s.Length < 9)
                return "";
            return s.Substring(6, 3).Trim().TrimEnd('M');
        }

        /// <summary>
        /// The string must not be empty, which the device parsers ensure by checking the length
        /// first. Matching is case-sensitive, and letters such as s or n fall to Unkown, which
        /// callers then try as a stage marker.
        /// </summary>
        public static ChannelActionType GetActionTypeFromChannelString(string s)
        {
            string actionType = s.Substring(0, 1);

            switch (actionType)
            {
                case " ":
                case "x":
                case "*":
                    return ChannelActionType.Regular;                    
                case "t":
                    return ChannelActionType.QuickOrRadio;                    
                case "m":
                    return ChannelActionType.Memory;
                case "i":
                    return ChannelActionType.Manually;
                case "c":
                case "C":
                    return ChannelActionType.Deleted;                    
                case "?":
                    return ChannelActionType.Duplicated;
                case "b":
                    return ChannelActionType.Blocked;
                default:
                    return ChannelActionType.Unkown;
            }
        }

        public static TrackIdentification GetTrackIdentificationFromString(string s)
        {
            switch (s.Trim().ToLower())
            {
                case "r":
                    return TrackIdentification.Red;
                case "b":
                case "l":
                    return TrackIdentification.Blue;
                default:
                    return TrackIdentification.None;
            }
        }

        /// <summary>
        /// The track letter is at index 5 and is matched case-insensitively; b and l both mean
        /// Blue.
        /// </summary>
        public static TrackIdentification GetTrackIdentificationFromChannelString(string s)
        {
            if(s.Length > 5)
            {
                return GetTrackIdentificationFromString(s.Substring(5, 1));
            }
            return TrackIdentification.None;
        }

        public static StageType? GetStageTypeFromChannelString(string s)
        {
            if (s.Length > 0)
            {
                return GetStageTypeFromString(s.Substring(0, 1));
            }

            return null;
        }

        public static StageType? GetStageTypeFromString(string s)
        {
            switch (s.Trim().ToLower())
            {
                case "s":
                    return StageType.Start;
                case "n":
                    return StageType.Finish;
                default:
                    return null;
            }
        }

        public static SpeedType? GetSpeedTypeFromString(string s)
        {
            switch (s.Trim().ToLower())
            {
                case "kmh":
                    return SpeedType.KilometersPerHour;
                case "mph":
                    return SpeedType.MilesPerHour;
                case "mps":
                    return SpeedType.MetersPerSecond;
                default:
                    return null;
            }
        }

    }
}
