// Stands in for the maker's framework library (BRARETEC, formerly YG): sport time values.
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace BRARETEC.SportTime
{
    /// <summary>Number of fraction digits shown (m0s0mss0: minutes always shown, "m:ss.fff").</summary>
    public enum Precision
    {
        Seconds = 0,
        Tenths = 1,
        Hundredths = 2,
        hundredth = Hundredths,
        Thousandths = 3,
        Milliseconds = Thousandths,
        TenThousandths = 4,
        m0s0mss0 = 103
    }

    /// <summary>Simplified timing channels.</summary>
    public enum ChannelDescription
    {
        Start = 0,
        Intermediate1 = 1,
        Intermediate2 = 2,
        Intermediate3 = 3,
        Intermediate4 = 4,
        Intermediate5 = 5,
        Intermediate6 = 6,
        Intermediate7 = 7,
        Intermediate8 = 8
    }

    /// <summary>
    /// A time of day or running time with value semantics. new SportTime() is the "not set" value (Intitial),
    /// which differs from Zero.
    /// </summary>
    [Serializable]
    public class SportTime : IComparable<SportTime>, IComparable
    {
        private static readonly Regex TimePattern = new Regex(@"^\s*(-)?(?:(?:(\d+)[:h])?(\d+)[:'])?(\d+)(?:[.,](\d*))?\s*$", RegexOptions.Compiled);

        private long _ticks;
        private bool _isSet;

        public SportTime()
        {
        }

        public SportTime(TimeSpan span)
        {
            _ticks = span.Ticks;
            _isSet = true;
        }

        public SportTime(long ticks) : this(new TimeSpan(ticks))
        {
        }

        public static SportTime Intitial => new SportTime();

        public static SportTime Zero => new SportTime(TimeSpan.Zero);

        /// <summary>The current time of day.</summary>
        public static SportTime Now => new SportTime(DateTime.Now.TimeOfDay);

        public bool IsInitial => !_isSet;

        public long Ticks => _ticks;

        public TimeSpan BaseSpan => new TimeSpan(_ticks);

        /// <summary>This time rounded up to the next full thousandth.</summary>
        public SportTime PrecisionThousandthRoundedUp
        {
            get
            {
                if (!_isSet)
                    return new SportTime();
                const long tick = TimeSpan.TicksPerMillisecond;
                var rest = _ticks % tick;
                return new SportTime(rest > 0 ? _ticks - rest + tick : _ticks - rest);
            }
        }

        public SportTime Copy()
        {
            return (SportTime)MemberwiseClone();
        }

        /// <summary>Reads "[-][[h:]m:]s[.fraction]" (',' also as decimal mark); Intitial when not readable.</summary>
        public static SportTime Parse(string text)
        {
            return ParseFormatted(text);
        }

        /// <summary>Reads a device formatted time such as "12:34:56.7890", "1:02.345" or "9.87".</summary>
        public static SportTime ParseFormatted(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return new SportTime();
            var m = TimePattern.Match(text);
            if (!m.Success)
                return new SportTime();
            long hours = m.Groups[2].Success ? long.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture) : 0;
            long minutes = m.Groups[3].Success ? long.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture) : 0;
            long seconds = long.Parse(m.Groups[4].Value, CultureInfo.InvariantCulture);
            var fraction = (m.Groups[5].Value + "0000000").Substring(0, 7);
            long ticks = ((hours * 60 + minutes) * 60 + seconds) * TimeSpan.TicksPerSecond + long.Parse(fraction, CultureInfo.InvariantCulture);
            return new SportTime(m.Groups[1].Success ? -ticks : ticks);
        }

        /// <summary>Compact form: "9.87", "1:05.43", "1:02:03.40" (fraction cut to the precision).</summary>
        public string GetFormattedString(Precision precision)
        {
            if (!_isSet)
                return string.Empty;
            if (precision == Precision.m0s0mss0)
                return ToMinutesSecondsString(Precision.Thousandths);
            var span = BaseSpan.Duration();
            string sign = _ticks < 0 ? "-" : string.Empty;
            string result;
            if (span.TotalHours >= 1)
                result = (long)span.TotalHours + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00");
            else if (span.TotalMinutes >= 1)
                result = span.Minutes + ":" + span.Seconds.ToString("00");
            else
                result = span.Seconds.ToString(CultureInfo.InvariantCulture);
            return sign + result + Fraction(span, precision);
        }

        /// <summary>"m:ss.ff", minutes always shown (also above 59).</summary>
        public string ToMinutesSecondsString(Precision precision)
        {
            if (!_isSet)
                return string.Empty;
            var span = BaseSpan.Duration();
            return (_ticks < 0 ? "-" : string.Empty) + (long)span.TotalMinutes + ":" + span.Seconds.ToString("00") + Fraction(span, precision);
        }

        /// <summary>"h:mm:ss.fff" with all units (m0s0mss0: "m:ss.fff").</summary>
        public string ToFullString(Precision precision)
        {
            if (!_isSet)
                return string.Empty;
            if (precision == Precision.m0s0mss0)
                return ToMinutesSecondsString(Precision.Thousandths);
            var span = BaseSpan.Duration();
            return (_ticks < 0 ? "-" : string.Empty) + (long)span.TotalHours + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00") + Fraction(span, precision);
        }

        /// <summary>Time of day "HH:mm:ss.fff".</summary>
        public string ToTimeOfDayString(Precision precision = Precision.Thousandths)
        {
            if (!_isSet)
                return string.Empty;
            var span = BaseSpan.Duration();
            return ((long)span.TotalHours % 24).ToString("00") + ":" + span.Minutes.ToString("00") + ":" + span.Seconds.ToString("00") + Fraction(span, precision);
        }

        public string GetTimeOfDay(Precision precision)
        {
            return ToTimeOfDayString(precision);
        }

        public override string ToString()
        {
            return GetFormattedString(Precision.Thousandths);
        }

        private static string Fraction(TimeSpan span, Precision precision)
        {
            int digits = precision == Precision.m0s0mss0 ? 3 : (int)precision;
            if (digits <= 0)
                return string.Empty;
            var fraction = (span.Ticks % TimeSpan.TicksPerSecond).ToString("0000000");
            return "." + fraction.Substring(0, digits);
        }

        public override bool Equals(object obj)
        {
            var other = obj as SportTime;
            return !ReferenceEquals(other, null) && other._isSet == _isSet && other._ticks == _ticks;
        }

        public override int GetHashCode()
        {
            return _isSet ? _ticks.GetHashCode() : -1;
        }

        public int CompareTo(SportTime other)
        {
            if (ReferenceEquals(other, null))
                return 1;
            if (_isSet != other._isSet)
                return _isSet ? 1 : -1;
            return _ticks.CompareTo(other._ticks);
        }

        public int CompareTo(object obj)
        {
            return CompareTo(obj as SportTime);
        }

        public static bool operator ==(SportTime a, SportTime b)
        {
            return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
        }

        public static bool operator !=(SportTime a, SportTime b)
        {
            return !(a == b);
        }

        public static bool operator <(SportTime a, SportTime b)
        {
            return Comparer(a, b) < 0;
        }

        public static bool operator >(SportTime a, SportTime b)
        {
            return Comparer(a, b) > 0;
        }

        public static bool operator <=(SportTime a, SportTime b)
        {
            return Comparer(a, b) <= 0;
        }

        public static bool operator >=(SportTime a, SportTime b)
        {
            return Comparer(a, b) >= 0;
        }

        public static SportTime operator +(SportTime a, SportTime b)
        {
            return new SportTime(a._ticks + b._ticks);
        }

        public static SportTime operator -(SportTime a, SportTime b)
        {
            return new SportTime(a._ticks - b._ticks);
        }

        private static int Comparer(SportTime a, SportTime b)
        {
            return ReferenceEquals(a, null) ? (ReferenceEquals(b, null) ? 0 : -1) : a.CompareTo(b);
        }
    }
}
