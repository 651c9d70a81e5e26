using System;
using System.Globalization;
using System.Linq;
using System.Text;
using norririo.resources.Printing;

namespace norririo.resources
{
    /// <summary>
    /// Formats and parses athletics values. Times are milliseconds; a resolution is the number of
    /// decimals of a second shown (0 to 3); a rounding size n rounds up to steps of 10^(n-1) ms
    /// (2: hundredths, 3: tenths, 4: full seconds), -1 or 0 meaning no extra step. Following the
    /// athletics rules, times are rounded up to the shown resolution, distances down to the
    /// centimetre and wind readings up to the next tenth.
    /// </summary>
    public static class TextHelper
    {
        #region times: formatting

        /// <summary>
        /// Rounds a time in ms up to steps of 10^(roundingSize-1) ms: 2 to hundredths, 4 to full
        /// seconds. A rounding size below 1 leaves the time as it is.
        /// </summary>
        public static double AthleticsCeilingRound(int roundingSize, double milliseconds)
        {
            if (roundingSize < 1) return milliseconds;
            double step = Math.Pow(10, roundingSize - 1);
            return Math.Ceiling(Math.Round(milliseconds / step, 6)) * step;
        }

        /// <summary>
        /// Layout by event value format: "h" hours, "m" minutes, otherwise the shortest layout that
        /// holds the time.
        /// </summary>
        public static string GetTimeString(double time, int decimals = 2, string format = null)
        {
            switch (format)
            {
                case "h": return GetTimeHoursString(time, decimals);
                case "m": return GetTimeMinutesString(time, decimals);
                default: return GetTimeNormalString(time, decimals);
            }
        }

        /// <summary>
        /// Seconds below a minute ("45.32"), minutes below an hour ("1:45.32"), else hours
        /// ("1:01:45.32").
        /// </summary>
        public static string GetTimeNormalString(this double time, int resolution = 2, int roundingSize = -1, string decimalSeparator = null)
        {
            return FormatTime(time, resolution, roundingSize, decimalSeparator, 0, PrintShortening.LeadingZeros);
        }

        /// <summary>
        /// Hours layout "h:mm:ss.ff". With shortenHours (default) zero hours are left out as the
        /// options say; without it the layout is always complete ("0:58:12").
        /// </summary>
        public static string GetTimeHoursString(this double time, int resolution = 2, int roundingSize = -1, string decimalSeparator = null,
            bool shortenHours = true, PrintShortening options = PrintShortening.TimeFormatDefault)
        {
            return FormatTime(time, resolution, roundingSize, decimalSeparator, 2, shortenHours ? options : PrintShortening.None);
        }

        /// <summary>
        /// Minutes layout "m:ss.ff", the minutes counting on past 59 ("75:12.34").
        /// </summary>
        public static string GetTimeMinutesString(double time, int resolution = 2, int roundingSize = -1, string decimalSeparator = null)
        {
            return FormatTime(time, resolution, roundingSize, decimalSeparator, 1, PrintShortening.None);
        }

        /// <summary>
        /// Seconds layout "75.32", the seconds counting on past 59.
        /// </summary>
        public static string GetTimeSecondsString(double time, int resolution = 2, int roundingSize = -1, string decimalSeparator = null)
        {
            return FormatTime(time, resolution, roundingSize, decimalSeparator, 0, PrintShortening.None, false);
        }

        /// <summary>
        /// units: 2 hours and minutes, 1 minutes, 0 seconds only (with autoUnits the units the
        /// time needs).
        /// </summary>
        private static string FormatTime(double time, int resolution, int roundingSize, string decimalSeparator, int units,
            PrintShortening options, bool autoUnits = true)
        {
            int decimals = Math.Max(0, Math.Min(3, resolution));
            if (roundingSize > 0)
            {
                time = AthleticsCeilingRound(roundingSize, time);
                decimals = Math.Min(decimals, Math.Max(0, 4 - roundingSize));
            }
            string sign = time < 0 ? "-" : "";
            long step = (long)Math.Pow(10, 3 - decimals);
            long steps = (long)Math.Ceiling(Math.Round(Math.Abs(time) / step, 6));
            long fraction = steps % (long)Math.Pow(10, decimals);
            long seconds = steps / (long)Math.Pow(10, decimals);

            if (autoUnits && (options & PrintShortening.LeadingZeros) != 0)
            {
                int needed = seconds >= 3600 ? 2 : seconds >= 60 ? 1 : 0;
                units = units == 0 ? needed : Math.Max(needed, Math.Min(units, 1));
            }

            string text;
            if (units >= 2) text = $"{seconds / 3600}:{seconds / 60 % 60:00}:{seconds % 60:00}";
            else if (units == 1) text = $"{seconds / 60}:{seconds % 60:00}";
            else text = seconds.ToString(CultureInfo.InvariantCulture);

            if (decimals > 0 && !(fraction == 0 && (options & PrintShortening.ZeroFraction) != 0))
            {
                text += (decimalSeparator ?? CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)
                        + fraction.ToString(new string('0', decimals), CultureInfo.InvariantCulture);
            }
            return sign + text;
        }

        #endregion

        #region times: parsing

        public static double TimestringToMilliseconds(string time)
        {
            int resolution = 2;
            return TimestringToMilliseconds(time, ref resolution, null);
        }

        /// <summary>
        /// Reads "h:mm:ss.fff", "m:ss.ff" or "ss.ff" ("." or "," as decimal separator, further
        /// dots or commas before it taken as ':'). resolution returns the number of decimals typed
        /// (1 marks a hand time) and stays unchanged without decimals. With format "h" bare digits
        /// are read in pairs from the right ("12345" is 1:23:45); otherwise they are seconds.
        /// An empty or blank time gives 0. Throws FormatException on other characters, more than
        /// three units, or minutes or seconds of 60 and more below a larger unit.
        /// </summary>
        public static double TimestringToMilliseconds(string time, ref int resolution, string format = null)
        {
            if (string.IsNullOrWhiteSpace(time)) return 0;
            string s = time.Trim().Replace(',', '.');
            if (s.Any(c => !char.IsDigit(c) && c != ':' && c != '.')) throw new FormatException("invalid time: " + time);

            string fraction = "";
            int lastDot = s.LastIndexOf('.');
            if (lastDot >= 0 && lastDot > s.LastIndexOf(':'))
            {
                fraction = s.Substring(lastDot + 1);
                s = s.Substring(0, lastDot);
            }
            s = s.Replace('.', ':');

            if (format == "h" && s.All(char.IsDigit) && s.Length > 2)
            {
                for (int i = s.Length - 2; i > 0; i -= 2) s = s.Insert(i, ":");
            }

            string[] parts = s.Split(':');
            if (parts.Length > 3) throw new FormatException("too many units: " + time);

            double seconds = 0;
            for (int i = 0; i < parts.Length; i++)
            {
                int value = parts[i].Length == 0 ? 0 : int.Parse(parts[i], CultureInfo.InvariantCulture);
                if (i > 0 && value >= 60) throw new FormatException("minutes or seconds out of range: " + time);
                seconds = seconds * 60 + value;
            }

            if (fraction.Length > 0)
            {
                resolution = fraction.Length;
                seconds += double.Parse("0." + fraction, CultureInfo.InvariantCulture);
            }
            return Math.Round(seconds * 1000, 3);
        }

        public static int TimestringToMillisecondsInt(string time)
        {
            return (int)Math.Round(TimestringToMilliseconds(time));
        }

        public static int TimestringToMillisecondsInt(string time, ref int resolution, string format = null)
        {
            return (int)Math.Round(TimestringToMilliseconds(time, ref resolution, format));
        }

        #endregion

        #region distances, points, wind

        /// <summary>
        /// A mark typed in metres ("7,45" or "7.45"); format "p" reads points instead.
        /// </summary>
        public static double TechStringToValue(string value, string format = null)
        {
            if (format == "p") return PointsToValue(value);
            return MeterToValue(value);
        }

        public static double MeterToValue(string value)
        {
            return ParseNumber(value);
        }

        public static double PointsToValue(string value)
        {
            return ParseNumber(value);
        }

        /// <summary>
        /// Metres with two decimals, cut down to the full centimetre; format "p" gives whole points.
        /// </summary>
        public static string TechResultToString(double value, string format = null)
        {
            if (format == "p") return Math.Round(value).ToString("0", CultureInfo.CurrentCulture);
            return TechMeterResultToString(value);
        }

        public static string TechMeterResultToString(double value)
        {
            return (Math.Floor(Math.Round(value * 100, 6)) / 100).ToString("0.00", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Wind in m/s ("+1,2", "-0.4"); an empty text gives null.
        /// </summary>
        public static decimal? WindToValue(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) return null;
            return decimal.Parse(value.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Wind rounded up to the next tenth (+2.03 gives +2.1, -2.03 gives -2.0); withSign puts a
        /// "+" before positive readings. No reading gives an empty text.
        /// </summary>
        public static string FormatWind(double? wind, bool withSign = true)
        {
            if (wind == null) return "";
            double rounded = Math.Ceiling(Math.Round(wind.Value * 10, 6)) / 10;
            return rounded.ToString(withSign ? "+0.0;-0.0;0.0" : "0.0", CultureInfo.CurrentCulture);
        }

        public static string FormatWind(decimal? wind, bool withSign = true)
        {
            return FormatWind((double?)wind, withSign);
        }

        private static double ParseNumber(string value)
        {
            if (string.IsNullOrWhiteSpace(value)) throw new FormatException("empty value");
            return double.Parse(value.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        #endregion

        #region numbers, dates and text

        /// <summary>
        /// 1 gives "a" (or "A" with upperCase), 26 "z", 27 "aa": the letter of a group.
        /// </summary>
        public static string Number2String(this double number, bool upperCase = false)
        {
            int n = (int)number;
            string text = "";
            while (n > 0)
            {
                n--;
                text = (char)((upperCase ? 'A' : 'a') + n % 26) + text;
                n /= 26;
            }
            return text;
        }

        public static string Number2String(this int number, bool upperCase = false)
        {
            return Number2String((double)number, upperCase);
        }

        public static string NumberToRoman(this int number)
        {
            if (number <= 0) return number.ToString();
            int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
            string[] numerals = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
            var sb = new StringBuilder();
            for (int i = 0; i < values.Length; i++)
            {
                while (number >= values[i])
                {
                    sb.Append(numerals[i]);
                    number -= values[i];
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// International printouts show "12 MAY 2024", others the short date of the current
        /// culture; withDayOfWeek puts the day name first.
        /// </summary>
        public static string ConvertInternationalDate(this DateTime date, bool international, bool withDayOfWeek = false)
        {
            CultureInfo culture = international ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture;
            string text = international ? date.ToString("d MMM yyyy", culture).ToUpperInvariant() : date.ToString("d", culture);
            if (withDayOfWeek)
            {
                string day = date.ToString("dddd", culture);
                text = (international ? day.ToUpperInvariant() : day) + " " + text;
            }
            return text;
        }

        /// <summary>
        /// One date when both fall on the same day, else "from - to".
        /// </summary>
        public static string ConvertToInternationalDateRange(DateTime from, DateTime to, bool international)
        {
            if (from.Date == to.Date) return ConvertInternationalDate(from, international);
            return ConvertInternationalDate(from, international) + " - " + ConvertInternationalDate(to, international);
        }

        /// <summary>
        /// Writes 'x' of the tries of a vertical jump as 'X' (failure) and 'o' or '0' as 'O' (clear);
        /// every other character (a pass '-', a retirement 'r', a status) stays as typed.
        /// </summary>
        public static void ReplaceVerticalJumpTries(StringBuilder tries)
        {
            tries.Replace('x', 'X').Replace('o', 'O').Replace('0', 'O');
        }

        public static string MultiTextToOneLine(string text)
        {
            if (text == null) return null;
            return string.Join(" ", text.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()));
        }

        public static string Reverse(string text)
        {
            if (text == null) return null;
            char[] chars = text.ToCharArray();
            Array.Reverse(chars);
            return new string(chars);
        }

        public static string ReplaceLastOccurrence(this string source, string find, string replace)
        {
            int index = source.LastIndexOf(find, StringComparison.Ordinal);
            if (index < 0) return source;
            return source.Remove(index, find.Length).Insert(index, replace);
        }

        #endregion
    }
}
