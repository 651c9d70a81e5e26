/*
 * Holds one persisted timing record for a competitor entry: a raw time value, a tick-based
 * timestamp, rank and gap data, and links to an entry, a series and an intermediate time. Most
 * setters go through SetProperty so that changes raise notifications. TimeValue also announces
 * FormattedTimeValue, and it clears the timestamp when the time is missing or negative.
 * CalculateGap finds the fastest positive time at the same intermediate across the heat group and
 * measures this record against it. SetPreviousTimelineData compares this record with the one
 * before it in the entry's intermediate list. DeleteNavigations and UpdateNavigation detach this
 * record from, or reattach it to, its three owning collections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using norririo.resources;
using norririo.resources.Annotations;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition
{
    [Serializable]
    [Table("Timelines")]
    public class Timeline : EntityBase
    {
        private DateTime _absoluteDateTime;
        private int? _timeValue;
        private int _order;
        private SingleEntry _singleEntry;
        private TimelineType _timelineType;
        /// <summary>
        /// Stored form of PrecisionDateTime as DateTime ticks; null means there is no timestamp.
        /// </summary>
        private long? _precisionDateTimeSerialize;
        private int? _diffToPreviousIntermediate;
        private bool _lapped;
        private Competitor _competitor;
        private int? _rankMoveToPreviousIntermediate;
        private IntermediateTime _intermediateTime;
        private int? _rank;
        private int? _gap;

        public virtual Serie Serie { get; set; }

        public int Id { get; set; }

        public TimelineType TimelineType
        {
            get { return _timelineType; }
            set { SetProperty(ref _timelineType, value); }
        }

        /// <summary>
        /// Value as DateTime value. Use PrecisionDateTime instead!
        /// </summary>
        [Obsolete("Use Precision DateTime instead!")]
        public DateTime AbsoluteDateTime
        {
            get { return _absoluteDateTime; }
            set { SetProperty(ref _absoluteDateTime, value); }
        }

        public long? PrecisionDateTime_Serialize
        {
            get { return _precisionDateTimeSerialize; }
            // Unlike the other setters, this one raises no change notification.
            set { _precisionDateTimeSerialize = value; }
        }

        /// <summary>
        /// Only the ticks value is stored, so rebuilding it with new DateTime(ticks) gives a
        /// DateTime of Unspecified kind.
        /// </summary>
        [NotMapped]
        public DateTime? PrecisionDateTime
        {
            get { return _precisionDateTimeSerialize == null ? (DateTime?) null : new DateTime(_precisionDateTimeSerialize.Value); }
            set { SetProperty(ref _precisionDateTimeSerialize, value?.Ticks); }
        }

        public int? DiffToPreviousIntermediate
        {
            get { return _diffToPreviousIntermediate; }
            set { SetProperty(ref _diffToPreviousIntermediate, value); }
        }

        public bool Lapped
        {
            get { return _lapped; }
            set { SetProperty(ref _lapped, value); }
        }

        [CanBeNull]
        public Competitor Competitor
        {
            get { return _competitor; }
            set { SetProperty(ref _competitor, value); }
        }

        public int? RankMoveToPreviousIntermediate
        {
            get { return _rankMoveToPreviousIntermediate; }
            set { SetProperty(ref _rankMoveToPreviousIntermediate, value); }
        }

        public int? TimeValue
        {
            get
            {
                return _timeValue;
            }
            set
            {
                // SetProperty reports whether the value changed, so the formatted text is
                // announced only on a real change.
                if (SetProperty(ref _timeValue, value))
                {
                    Notify("FormattedTimeValue");
                }

                // This check runs even when the value is unchanged, so a null or negative time
                // such as -1 always wipes the timestamp.
                if (value == null || value<0)
                {
                    PrecisionDateTime = null;
                }
            }
        }

        public string FormattedTimeValue
        {
            get
            {
                if (TimeValue.HasValue)
                {
                    // Needs SingleEntry, its Round and its Event to be set. Format "h" uses
                    // hour-based text with commas replaced by dots; every other format uses
                    // minutes text.
                    return SingleEntry.Round.Event.ValueFormat == "h"
                        ? TextHelper.GetTimeHoursString(TimeValue.Value, 2, 4, null, false).Replace(",", ".")
                        : TextHelper.GetTimeMinutesString(TimeValue.Value, 2, -1, ".");
                }
                else
                    return string.Empty;
            }
        }

        public int Order
        {
            get { return _order; }
            set { SetProperty(ref _order, value); }
        }

        public SingleEntry SingleEntry
        {
            get { return _singleEntry; }
            set { SetProperty(ref _singleEntry, value); }
        }

        public IntermediateTime IntermediateTime
        {
            get { return _intermediateTime; }
            set { SetProperty(ref _intermediateTime, value); }
        }

        public int? Rank
        {
            get { return _rank; }
            set { SetProperty(ref _rank, value); }
        }

        public int? Gap
        {
            get { return _gap; }
            set { SetProperty(ref _gap, value); }
        }

        public void CalculateGap()
        {
            // A null anywhere in this chain ends the method without touching Gap.
            var competitors = SingleEntry?.HeatGroup?.RealCompetingSingleEntries;
            if (competitors == null)
                return;

            // Candidates must share this record's IntermediateTime by reference and have a
            // positive time, and the smallest one wins. This may be this record itself, which
            // gives a gap of zero. If none qualify, best is null and the overload sets Gap to
            // null.
            var best = competitors
                .SelectMany(r => r.IntermediateTimelines.Where(i => ReferenceEquals(i.IntermediateTime, IntermediateTime) && i.TimeValue > 0))
                .OrderBy(t => t.TimeValue)
                .FirstOrDefault();

            CalculateGap(best);
        }

        public void SetPreviousTimelineData()
        {
            var timelining = SingleEntry?.IntermediateTimelines;
            if (timelining == null)
                return;

            // A result of -1 (not found) or 0 (first in the list) leaves both derived fields
            // unchanged.
            var ind = timelining.IndexOf(this);
            if (ind <= 0)
                return;

            var tp = timelining[ind - 1];
            // A positive result means this record ranks better than before; for example, rank 5
            // earlier and rank 3 now gives 2. The result is null if either rank is null.
            RankMoveToPreviousIntermediate = tp.Rank - Rank;
            if (TimeValue != null && tp.TimeValue != null)
                DiffToPreviousIntermediate = (int?)(TimeValue - tp.TimeValue);
        }

        public void CalculateGap(Timeline reference)
        {
            int? g = null;
            // Returning early keeps any earlier Gap when this record has no time of its own.
            if (TimeValue == null)
                return;

            // Both times are rounded with the same precision argument before subtracting: 4 for
            // "h" events and 2 otherwise. The difference is truncated to int, and it stays null
            // when there is no usable reference.
            if (SingleEntry.HeatGroup.Round.Event.ValueFormat == "h")
            {
                if (reference != null && reference.TimeValue != null)
                    g = (int) (TextHelper.AthleticsCeilingRound(4, TimeValue.Value*1.0) - TextHelper.AthleticsCeilingRound(4, reference.TimeValue.Value * 1.0));
            }
            else
            {
                if (reference != null && reference.TimeValue != null)
                    g = (int) (TextHelper.AthleticsCeilingRound(2, TimeValue.Value*1.0) - TextHelper.AthleticsCeilingRound(2, reference.TimeValue.Value * 1.0));
            }

            Gap = g;
        }

        public override bool DeleteNavigations()
        {
            // Each removal happens before its reference is cleared, because once the reference is
            // null the owning collection can no longer be reached.
            SingleEntry?.Timelines.Remove(this);
            SingleEntry = null;
            Serie?.Timelines.Remove(this);
            Serie = null;
            IntermediateTime?.Timelines.Remove(this);
            IntermediateTime = null;
            return true;
        }

        public override void UpdateNavigation()
        {
            // AddIfNotExists keeps repeated calls from adding duplicates.
            SingleEntry?.Timelines.AddIfNotExists(this);
            Serie?.Timelines.AddIfNotExists(this);
            IntermediateTime?.Timelines.AddIfNotExists(this);
        }

        public Timeline() : this(null)
        {
        }

        /// <summary>
        /// Registers this record with the series first, then sets the defaults: Unknown type, Order
        /// -1, the current local time for the obsolete field, and no timestamp or time.
        /// </summary>
        public Timeline(Serie serie)
        {
            Serie = serie;
            Serie?.Timelines.AddIfNotExists(this);

            TimelineType = TimelineType.Unknown;
            Order = -1;
            AbsoluteDateTime = DateTime.Now;
            PrecisionDateTime = null;
            // Setting TimeValue to null also sets PrecisionDateTime to null again through its
            // setter.
            TimeValue = null;
        }
    }
}
