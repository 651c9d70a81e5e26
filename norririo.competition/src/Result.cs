using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition
{
    /// <summary>
    /// Resolution of a result: the number of decimals of its value (times: of a second). 1 (tenths)
    /// marks a hand time, 2 hundredths, 3 thousandths.
    /// </summary>
    public static class Resolution
    {
        public const int Meter = 0;
        public const int Centimeter = 1;
        public const int Millimeter = 2;
    }

    /// <summary>
    /// One attempt or the result of an entry. Value is milliseconds for times, metres for
    /// technical marks and points for point results; -1 is a foul ("x"), -2 a pass ("-") and 0 no
    /// value yet. Vertical jumps keep the tries at a height in Highjumptries ("XO", "XXX", "-").
    /// </summary>
    [Serializable]
    [Table("Result")]
    public class Result : EntityBase, ICloneable
    {
        /// <summary>Deviation from a reference that is reported as a warning (10 %).</summary>
        public const double WarningDeviation = 0.10;
        /// <summary>Deviation from a reference that is reported as a problem (20 %).</summary>
        public const double ExtremeDeviation = 0.20;

        private double _value;
        private string _highjumptries;
        private decimal? _wind;
        private int _order;
        private int _resolution;
        private ResultType _type;
        private SingleEntry _entry;
        private Height _height;

        public Result() : this(null)
        {
        }

        public Result(Serie serie)
        {
            Serie = serie;
            Serie?.Results.AddIfNotExists(this);
            Highjumptries = "";
            Resolution = 2;
        }

        public int Id { get; set; }

        public virtual Serie Serie { get; set; }

        public virtual SingleEntry Entry
        {
            get => _entry;
            set => SetProperty(ref _entry, value);
        }

        public virtual Height Height
        {
            get => _height;
            set => SetProperty(ref _height, value);
        }

        public double Value
        {
            get => _value;
            set
            {
                if (SetProperty(ref _value, value))
                {
                    Notify(nameof(RoundedValue));
                    Notify(nameof(ResolutionValue));
                    Notify(nameof(SortValue));
                }
            }
        }

        public string Highjumptries
        {
            get => _highjumptries;
            set
            {
                if (SetProperty(ref _highjumptries, value))
                {
                    Notify(nameof(oCount));
                    Notify(nameof(xCount));
                }
            }
        }

        public decimal? Wind
        {
            get => _wind;
            set
            {
                if (SetProperty(ref _wind, value))
                    Notify(nameof(WindString));
            }
        }

        public int Order { get => _order; set => SetProperty(ref _order, value); }

        public int Resolution { get => _resolution; set => SetProperty(ref _resolution, value); }

        public ResultType Type { get => _type; set => SetProperty(ref _type, value); }

        /// <summary>
        /// The judge's flag for the attempt (valid / invalid), null while not judged.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public bool? JudgeValidity
        {
            get => RetrieveGenericStoreItem<bool?>();
            set => UpsertGenericStoreItem(value);
        }

        private Event Event => Entry?.Round?.Event;

        private bool IsRun => Type == ResultType.Time || (Event != null && EventTypeHelper.isRun(Event.Type) && !Event.ValueFormatIsMeterOrPoints);

        #region values
        /// <summary>
        /// The value rounded as the rules print it: times up to the resolution (10.231 s with
        /// resolution 2 is 10.24 s), marks down to the centimetre, points unchanged.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public double RoundedValueWithoutCorrection
        {
            get
            {
                if (Value <= 0) return Value;
                if (Type == ResultType.Points) return Value;
                if (IsRun)
                    return TextHelper.AthleticsCeilingRound(4 - Math.Max(0, Math.Min(3, Resolution)), Value);
                return Math.Floor(Math.Round(Value * 100, 6)) / 100;
            }
        }

        /// <summary>
        /// Rounded value; a hand time (resolution 1) of a run gets the hand-time correction so that
        /// it compares with fully automatic times.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public double RoundedValue
        {
            get
            {
                double v = RoundedValueWithoutCorrection;
                if (v > 0 && IsRun && Resolution == competition.Resolution.Centimeter && Event != null && !(Event.Competition?.Handtimed ?? false))
                    return GetHandTimeCorrectedResolutionValue(v / 1000.0, Event) * 1000.0;
                return v;
            }
        }

        /// <summary>
        /// The rounded value in the unit of the tables: seconds for times, metres for marks, points.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public double ResolutionValue
        {
            get
            {
                double v = RoundedValueWithoutCorrection;
                if (v <= 0) return 0;
                return IsRun ? v / 1000.0 : v;
            }
        }

        /// <summary>
        /// Value to sort by: the corrected rounded value (times ascending, marks descending at the
        /// callers); no-values and fouls keep their negative/zero value.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public double SortValue => Value <= 0 ? Value : RoundedValue;

        /// <summary>
        /// Adds the hand-time correction of the combined-event tables to a time in seconds: 0.24 s
        /// for races up to 400 m, 0.14 s for longer ones.
        /// </summary>
        public static double GetHandTimeCorrectedResolutionValue(double seconds, Event ev)
        {
            if (seconds <= 0) return seconds;
            double correction = ev != null && ev.CourseLength > 400 ? 0.14 : 0.24;
            return Math.Round(seconds + correction, 3);
        }
        #endregion

        #region tries
        /// <summary>Cleared attempts ("O") in the tries of a height; a result with neither height
        /// nor tries (a time, a measured mark) counts its valid mark as one.</summary>
        [NotMapped]
        [JsonIgnore]
        public int oCount => Height == null && string.IsNullOrEmpty(Highjumptries) ? (Value > 0 ? 1 : 0)
            : (Highjumptries ?? "").Count(c => c == 'o' || c == 'O');

        /// <summary>Failed attempts ("X") in the tries of a height.</summary>
        [NotMapped]
        [JsonIgnore]
        public int xCount => (Highjumptries ?? "").Count(c => c == 'x' || c == 'X');

        /// <summary>
        /// What the athlete faces next at this height: the next try ("2. try") while the height
        /// is open, the next height once it is cleared, empty when out.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public string NextTryHeight
        {
            get
            {
                if (Height == null) return "";
                if (oCount > 0 || (Highjumptries ?? "").Contains("-"))
                {
                    var next = Height.HeatGroup?.Heights?.Where(h => h.Value > Height.Value).OrderBy(h => h.Value).FirstOrDefault();
                    return next == null ? "" : next.Value.ToString("0.00", CultureInfo.CurrentCulture);
                }
                if (xCount >= 3) return "";
                return (xCount + 1) + ". " + Height.Value.ToString("0.00", CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// The entry's attempts from this one on, in order.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public List<Result> ResultsListFromThis => Entry?.OrderedResults?.Where(r => r.Order >= Order).OrderBy(r => r.Order).ToList() ?? new List<Result> { this };

        /// <summary>
        /// An attempt can be typed when the entry competes and every attempt before it has a value.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public bool IsEnabled
        {
            get
            {
                if (Entry == null) return true;
                if (Entry.HasFailState()) return false;
                return Entry.OrderedResults?.Where(r => r.Order < Order).All(r => r.IsSubmitted()) ?? true;
            }
        }

        /// <summary>
        /// An attempt entered for the entry: Order 0 and up. Results with a negative Order are no attempts
        /// (SingleEntry.generateOrderedResults leaves them out of the attempt order too).
        /// </summary>
        [NotMapped, JsonIgnore]
        public bool IsInputResult => Order >= 0;

        /// <summary>
        /// True once the attempt has a value, a foul/pass or tries.
        /// </summary>
        public bool IsSubmitted() => Value != 0 || !string.IsNullOrEmpty(Highjumptries);

        /// <summary>
        /// A valid mark: a positive value, for vertical jumps a cleared height; null while the attempt
        /// says nothing yet (no value, no tries), so that the judge's validity decides.
        /// </summary>
        public bool? ValueIsValid()
        {
            if (!IsSubmitted())
                return null;
            if (!string.IsNullOrEmpty(Highjumptries) && Height != null)
                return oCount > 0;
            return Value > 0;
        }
        #endregion

        #region text
        [NotMapped]
        [JsonIgnore]
        public string WindString => GetWindString(CultureInfo.CurrentCulture);

        public string GetWindString(CultureInfo culture)
        {
            if (Wind == null) return "";
            string s = TextHelper.FormatWind((double)Wind.Value, true);
            var sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            return culture == null ? s : s.Replace(sep, culture.NumberFormat.NumberDecimalSeparator);
        }

        [NotMapped]
        [JsonIgnore]
        public string ResolutionValueString => GetResolutionValueString(CultureInfo.CurrentCulture);

        /// <summary>
        /// The resolution value with its decimals ("10.24", "7.45", "6012"); empty without value.
        /// </summary>
        public string GetResolutionValueString(CultureInfo culture)
        {
            if (Value <= 0) return "";
            int decimals = Type == ResultType.Points ? 0 : IsRun ? Math.Max(0, Math.Min(3, Resolution)) : 2;
            return ResolutionValue.ToString("F" + decimals, culture ?? CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// As ResolutionValueString, with "x" for a foul and "-" for a pass.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public string ResolutionValueStringWithFails
        {
            get
            {
                if (Value == -1) return "x";
                if (Value == -2) return "-";
                return ResolutionValueString;
            }
        }

        public string GetTimeString() => GetTimeString(false);

        /// <summary>
        /// The time in the event's layout ("h", "m" or the shortest) at the result's resolution;
        /// roundingSize forces a rounding step (see TextHelper.AthleticsCeilingRound); withHand
        /// adds the hand-time mark.
        /// </summary>
        public string GetTimeString(bool withHand, int roundingSize = -1, string format = null)
        {
            if (Value <= 0) return "";
            string f = format ?? Event?.ValueFormat;
            string text = f == "h"
                ? TextHelper.GetTimeHoursString(Value, Resolution, roundingSize)
                : f == "m"
                    ? TextHelper.GetTimeMinutesString(Value, Resolution, roundingSize)
                    : TextHelper.GetTimeNormalString(Value, Resolution, roundingSize);
            if (withHand && Resolution == competition.Resolution.Centimeter)
                text += "h";
            return text;
        }

        public string GetTimeHoursString(int roundingSize = -1) => Value <= 0 ? "" : TextHelper.GetTimeHoursString(Value, Resolution, roundingSize);

        public string GetTimeSecondsString() => GetTimeSecondsString(-1, null);

        public string GetTimeSecondsString(int roundingSize, string decimalSeparator) => Value <= 0 ? "" : TextHelper.GetTimeSecondsString(Value, Resolution, roundingSize, decimalSeparator);

        public string PrintString(CultureInfo culture) => PrintString(true, false, culture);

        /// <summary>
        /// The result as printed: a time, a mark or points in the current (or given) culture; a foul
        /// prints "x" and a pass "-". withFails is true for a best: an entry's best without any
        /// valid mark then prints "ogV" (no valid attempt); attempts pass false. withMarks adds "*"
        /// to a hand time.
        /// </summary>
        public string PrintString(bool withFails = true, bool withMarks = false, CultureInfo culture = null)
        {
            culture = culture ?? CultureInfo.CurrentCulture;
            if (Value < 0)
            {
                if (withFails && Entry != null && ReferenceEquals(Entry.Best, this) && !Entry.OrderedResults.Any(r => r.Value > 0))
                    return "ogV";
                return Value == -2 ? "-" : "x";
            }
            if (Value == 0)
            {
                return !string.IsNullOrEmpty(Highjumptries) && Height != null ? Highjumptries : "";
            }

            string text;
            if (Type == ResultType.Points || Event?.ValueFormatIsPoints == true)
                text = Math.Round(Value).ToString("0", culture);
            else if (IsRun)
            {
                text = GetTimeString(false);
                text = text.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, culture.NumberFormat.NumberDecimalSeparator);
                if (withMarks && Resolution == competition.Resolution.Centimeter)
                    text += "*";
            }
            else
                text = (Math.Floor(Math.Round(Value * 100, 6)) / 100).ToString("0.00", culture);
            return text;
        }

        /// <summary>
        /// Reads a typed time into the result. Returns true when the result changed from no value
        /// to a value or back (callers then recount relays and teams).
        /// </summary>
        public bool SetTimeResult(string time) => SetTimeResult(time, Event?.ValueFormat);

        public bool SetTimeResult(string time, string format)
        {
            bool hadValue = Value > 0;
            if (string.IsNullOrWhiteSpace(time))
            {
                Value = 0;
                return hadValue;
            }
            int resolution = Resolution;
            double ms;
            try
            {
                ms = TextHelper.TimestringToMilliseconds(time, ref resolution, format);
            }
            catch (FormatException ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "Invalid time '" + time + "': " + ex.Message, GlobalLogLevel.Warning);
                return false;
            }
            Resolution = resolution;
            Value = ms;
            Type = ResultType.Time;
            if (Value > 0 && Entry != null) Entry.State = EntryState.Set;
            return hadValue != (Value > 0);
        }
        #endregion

        #region plausibility
        private double DeviationFrom(double reference)
        {
            if (Value <= 0 || reference <= 0) return 0;
            return Math.Abs(Value - reference) / reference;
        }

        private double EntryReference => Entry == null ? 0 : Entry.Average;

        private double RoundReference => Entry?.HeatGroup == null ? 0 : Entry.HeatGroup.Average;

        /// <summary>
        /// The entry value in the unit of Value (entry values of runs are milliseconds too).
        /// </summary>
        private double EntryValueReference => Entry == null ? 0 : Entry.EntryValue;

        public bool isOutofRoundAverage() => DeviationFrom(RoundReference) > WarningDeviation;
        public bool isExtremeOutofRoundAverage() => DeviationFrom(RoundReference) > ExtremeDeviation;
        public bool isOutofEntryAverage() => DeviationFrom(EntryReference) > WarningDeviation;
        public bool isExtremeOutofEntryAverage() => DeviationFrom(EntryReference) > ExtremeDeviation;
        public bool isOutofEntryValue() => DeviationFrom(EntryValueReference) > WarningDeviation;
        public bool isExtremeOutofEntryValue() => DeviationFrom(EntryValueReference) > ExtremeDeviation;

        /// <summary>
        /// Better than humanly possible: a race faster than 10.5 m/s on average, a mark above the
        /// event group's limit (vertical 6.5 m, horizontal 19 m, throws 100 m).
        /// </summary>
        public bool isOverExtremeValue()
        {
            if (Value <= 0 || Event == null) return false;
            if (IsRun)
                return Event.CourseLength > 0 && Event.CourseLength / (Value / 1000.0) > 10.5;
            switch (Event.Type)
            {
                case EventType.VerticalJump: return Value > 6.5;
                case EventType.HorizontalJump: return Value > 19;
                case EventType.Throw: return Value > 100;
                default: return false;
            }
        }

        /// <summary>
        /// Worse than a plausible result: a race slower than 1 m/s on average, a mark below 0.5 m.
        /// </summary>
        public bool isUnderExtremeValue()
        {
            if (Value <= 0 || Event == null) return false;
            if (IsRun)
                return Event.CourseLength > 0 && Event.CourseLength / (Value / 1000.0) < 1;
            if (Type == ResultType.Points || Event.ValueFormatIsPoints) return false;
            return Value < 0.5;
        }
        #endregion

        public object Clone()
        {
            var r = (Result)MemberwiseClone();
            r.ObjId = Guid.NewGuid();
            r.Id = 0;
            return r;
        }

        public override void UpdateNavigation()
        {
            Serie?.Results.AddIfNotExists(this);
            Entry?.Results.AddIfNotExists(this);
        }

        public override bool DeleteNavigations()
        {
            Entry?.Results.Remove(this);
            Entry = null;
            Height = null;
            Serie?.Results.Remove(this);
            Serie = null;
            return true;
        }

        public override string ToString() => PrintString();
    }
}
