/*
 * Describes one timing point of an event, with its name, channels, distance and lap, finish or
 * kilometre flags, and ranks the timelines recorded at that point. CalculateRanking collects the
 * timelines whose IntermediateTime is this object, from a heat group or from the event's first
 * round when no group is given. It ranks them by time and can also fill in gap and
 * previous-timeline data. The Serie constructor and UpdateNavigation add the object to its owners'
 * collections, and DeleteNavigations removes it from both and detaches its timelines.
 * SetDefaultFlagsFromType maps the older IntermediateType value onto the newer boolean flags.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Xml.Serialization;
using norririo.resources;
using Dradetra.Athletics.Enums;

namespace norririo.competition
{
    [Serializable]
    [Table("IntermediateTimes")]
    public class IntermediateTime : EntityBase, ICloneable
    {
        #region Memeber Variables
        private string _channel;
        private Event _event;
        private string _name;
        private int _round;
        private bool _timeStops;
        private IntermediateType _type;
        private bool _isOfficial;
        #endregion Member Variables

        #region Navigation Properties
        public virtual Serie Serie { get; set; }
        public virtual Event Event { get { return _event; } set { SetProperty(ref _event, value, nameof(Event)); } }
        #endregion Navigation Properties

        #region IIdentifiable Members
        public int Id { get; set; }
        public bool IsOfficial { get { return _isOfficial; } set { SetProperty(ref _isOfficial, value, nameof(IsOfficial)); } }
        #endregion IIdentifiable Members

        #region Properties
        //Noch benötigt für Migration von alten Syvoto Versionen
        private int _order;
        [Obsolete("Use the Distance, this should be replaced by an Auto Prop based on Distance without Setter")]
        public int Order { get { return _order; } set { SetProperty(ref _order, value, nameof(Order)); } }

        /// <summary>
        /// Timelines with no positive time, or whose single entry is in a fail state, get a null
        /// rank and are not returned. The rest are sorted by ascending TimeValue and ranked with
        /// shared places for ties and gaps after them. For example, times 10.0, 10.0 and 12.0 get
        /// ranks 1, 1 and 3, because rank counts every entry while a tied entry copies its
        /// predecessor's rank.
        /// </summary>
        public List<Timeline> CalculateRanking(HeatGroup hg, bool executeGapMoveCalc = true)
        {
            List<Timeline> entries;
            if (hg == null)
                entries = Event.FirstRound.RealCompetingSingleEntries.SelectMany(r => r.IntermediateTimelines.Where(i => i.IntermediateTime == this)).ToList();
            else
                entries = hg.RealCompetingSingleEntries.SelectMany(r => r.IntermediateTimelines.Where(i => i.IntermediateTime == this)).ToList();

            // Ranks are cleared first so that entries dropped by the filter below do not keep a
            // rank from an earlier run.
            entries.ForEach(t => { t.Rank = null; });

            int rank = 1;
            var sortedEntries = entries.Where(t => t.TimeValue > 0 && !t.SingleEntry.HasFailState()).OrderBy(t => t.TimeValue).ToList();
            Timeline firstTS = sortedEntries.FirstOrDefault();
            Timeline prevEntry = null;
            foreach (var entry in sortedEntries)
            {
                if (prevEntry == null)
                    entry.Rank = rank;
                else if (entry.TimeValue == prevEntry.TimeValue)
                    entry.Rank = prevEntry.Rank;
                else
                {
                    entry.Rank = rank;
                    prevEntry = entry;
                }

                prevEntry = entry;
                rank++;

                // Gaps are measured against the fastest valid timeline, the first in the sorted
                // list. Pass false to only assign ranks.
                if (executeGapMoveCalc)
                {
                    entry.CalculateGap(firstTS);
                    entry.SetPreviousTimelineData();
                }
            }

            // OrderBy is stable, so entries that share a rank keep the order they had after
            // sorting by time.
            return sortedEntries.OrderBy(i => i.Rank).ToList();
        }
        /// <summary>
        /// Gives the zero-based position of this point among the event's intermediate times ordered
        /// by Distance, or -1 if the event's list does not contain it. The value is recomputed on
        /// each read.
        /// </summary>
        public int DynamicOrder { get { return Event.IntermediateTimes.OrderBy(i => i.Distance).ToList().IndexOf(this); } }

        public string Name { get { return _name; } set { SetProperty(ref _name, value, nameof(Name)); } }
        /// <summary>
        /// Use the new bools instead
        /// </summary>
        [Obsolete("Use the new bools instead")]
        public IntermediateType Type { get { return _type; } set { SetProperty(ref _type, value, nameof(Type)); } }
        public string Channel { get { return _channel; } set { SetProperty(ref _channel, value, nameof(Channel)); } }
        public string DecoderChannel { get => _decoderChannel; set => SetProperty(ref _decoderChannel, value); }
        /// <summary>
        /// True when DecoderChannel holds any non-whitespace text. It is derived on each read, so
        /// it is neither mapped nor serialized.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public bool IsDecoderIntermediate => !string.IsNullOrWhiteSpace(DecoderChannel);
        public bool TimeStops { get { return _timeStops; } set { SetProperty(ref _timeStops, value, nameof(TimeStops)); } }
        public int Round { get { return _round; } set { SetProperty(ref _round, value, nameof(Round)); } }
        public bool IsLap { get => _isLap; set => SetProperty(ref _isLap, value); }
        public bool IsFinish { get => _isFinish; set => SetProperty(ref _isFinish, value); }
        public bool IsKilometer { get => _isKilometer; set => SetProperty(ref _isKilometer, value); }
        public int Distance { get => _distance; set => SetProperty(ref _distance, value); }
        public bool PrintRaceAnalysis { get => _printRaceAnalysis; set => SetProperty(ref _printRaceAnalysis, value); }
        /// <summary>
        /// These two texts have no backing field. They are read from and written to the base
        /// class's generic store, and they are excluded from mapping and JSON.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public string LapsToGoText { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        [NotMapped]
        [JsonIgnore]
        public string InfoText { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        #endregion Properties

        #region Collections
        public virtual ObservableList<Timeline> Timelines { get; set; }

        private bool _isLap;
        private bool _isFinish;
        private bool _isKilometer;
        private string _decoderChannel;
        private int _distance;
        private bool _printRaceAnalysis;

        #endregion Collections

        #region Methods

        /// <summary>
        /// Copies only Order, Name, Round, Type, TimeStops, Channel and the two store texts. The
        /// clone gets no Serie or Event, starts with an empty timelines list, and is not added to
        /// any collection.
        /// </summary>
        public object Clone()
        {
            var clone = new IntermediateTime()
            {
                Order = Order,
                Name = Name,
                Round = Round,
                Type = Type,
                TimeStops = TimeStops,
                Channel = Channel,
                LapsToGoText = LapsToGoText,
                InfoText = InfoText
            };
            return clone;
        }
        public override void UpdateNavigation()
        {
            Event?.IntermediateTimes.AddIfNotExists(this);
            Serie?.IntermediateTimes.AddIfNotExists(this);
        }

        /// <summary>
        /// Unlinks from Event and Serie first. Each timeline then detaches itself, from last to
        /// first, before the collection is emptied.
        /// </summary>
        public override bool DeleteNavigations()
        {
            Event?.IntermediateTimes.Remove(this);
            Event = null;
            Serie?.IntermediateTimes.Remove(this);
            Serie = null;

            #region Timelines

            foreach (var entry in Timelines.Reverse())
            {
                entry.DeleteNavigations();
            }
            Timelines.Clear();

            #endregion Timelines

            return true;
        }

        #endregion Methods

        public IntermediateTime()
            : this(null)
        { }

        /// <summary>
        /// When a serie is given, the object joins its IntermediateTimes at once. The defaults are
        /// a finish point where the time stops, with an empty name and order and round both 0.
        /// </summary>
        public IntermediateTime(Serie serie)
        {
            Serie = serie;
            if (Serie != null)
            {
                Serie.IntermediateTimes.AddIfNotExists(this);
            }

            Order = 0;
            Name = "";
            Round = 0;
            Type = Dradetra.Athletics.Enums.IntermediateType.Finish;
            TimeStops = true;
            Timelines = new ObservableList<Timeline>();
        }

        /// <summary>
        /// Copies every setting of source, including Distance, the flags and IsOfficial, but not
        /// Event or the timelines. Unlike the Serie constructor, it does not add itself to
        /// serie.IntermediateTimes; UpdateNavigation does that.
        /// </summary>
        public IntermediateTime(IntermediateTime source, Serie serie)
        {
            Serie = serie;
            Order = source.Order;
            Name = source.Name;
            Round = source.Round;
            Type = source.Type;
            TimeStops = source.TimeStops;
            Channel = source.Channel;
            LapsToGoText = source.LapsToGoText;
            InfoText = source.InfoText;
            Distance = source.Distance;
            IsLap = source.IsLap;
            IsFinish = source.IsFinish;
            IsKilometer = source.IsKilometer;
            DecoderChannel = source.DecoderChannel;
            PrintRaceAnalysis = source.PrintRaceAnalysis;
            IsOfficial = source.IsOfficial;
            Timelines = new ObservableList<Timeline>();
        }

        public void SetDefaultFlagsFromType()
        {
            SetDefaultFlagsFromType(Type);
        }

        /// <summary>
        /// Resets the three flags and TimeStops, then sets the flags for the given type; Mixed sets
        /// both IsLap and IsKilometer. Every type except Other also marks the point official, while
        /// Other leaves all flags false and IsOfficial unchanged.
        /// </summary>
        public void SetDefaultFlagsFromType(IntermediateType itType)
        {
            IsFinish = false;
            IsLap = false;
            IsKilometer = false;

            TimeStops = true;

            switch (itType)
            {
                case IntermediateType.Finish:
                    IsFinish = true;
                    IsOfficial = true;
                    break;
                case IntermediateType.Round:
                    IsLap = true;
                    IsOfficial = true;
                    break;
                case IntermediateType.km:
                    IsKilometer = true;
                    IsOfficial = true;
                    break;
                case IntermediateType.Mixed:
                    IsLap = true;
                    IsKilometer = true;
                    IsOfficial = true;
                    break;
                case IntermediateType.Other:
                    break;
            }
        }

    }
}
