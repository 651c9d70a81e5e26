using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Newtonsoft.Json;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition
{
    /// <summary>
    /// Joins a round to a squad: the squad's own start time, state and (optionally) date within
    /// the round.
    /// </summary>
    [Serializable]
    [Table("RoundSquads")]
    public class RoundSquad : EntityBase
    {
        private RoundState _state;
        private long _timeSerialize;
        private DateTime? _dateOverride;
        private Round _round;

        public RoundSquad() : this(null)
        {
        }

        public RoundSquad(Serie serie)
        {
            Serie = serie;
            Serie?.RoundSquads.AddIfNotExists(this);
        }

        public int Id { get; set; }

        public virtual Serie Serie { get; set; }

        public virtual Round Round
        {
            get => _round;
            set => SetProperty(ref _round, value);
        }

        public virtual SquadStart SquadStart { get; set; }

        /// <summary>
        /// Only the ticks are stored; Time is the view on them.
        /// </summary>
        public long Time_Serialize
        {
            get => _timeSerialize;
            set => _timeSerialize = value;
        }

        [NotMapped]
        public TimeSpan Time
        {
            get => TimeSpan.FromTicks(Time_Serialize);
            set => SetProperty(ref _timeSerialize, value.Ticks, nameof(Time));
        }

        /// <summary>
        /// The state of the round for this squad. Reaching Finished stamps the official time once.
        /// </summary>
        public RoundState State
        {
            get => _state;
            set
            {
                if (SetProperty(ref _state, value) && _state >= RoundState.Finished && !OfficialTimestamp.HasValue)
                    OfficialTimestamp = DateTime.Now;
            }
        }

        /// <summary>
        /// Set only when the squad competes on another day than its round.
        /// </summary>
        public DateTime? DateOverride
        {
            get => _dateOverride;
            set => SetProperty(ref _dateOverride, value);
        }

        [NotMapped]
        [JsonIgnore]
        public DateTime? OfficialTimestamp
        {
            get => RetrieveGenericStoreItem<DateTime?>(nameof(OfficialTimestamp));
            set => UpsertGenericStoreItem(value, nameof(OfficialTimestamp));
        }

        /// <summary>
        /// Single and multi entries of the round that belong to this squad.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public List<Entry> Entries
        {
            get
            {
                if (Round == null) return new List<Entry>();
                return Round.SingleEntries.Where(e => e.Squad == SquadStart).Cast<Entry>()
                    .Concat(Round.MultiEntries.Where(e => e.Squad == SquadStart)).ToList();
            }
        }

        [NotMapped]
        [JsonIgnore]
        public TimeSpan EstimatedDuration => Round?.EstimatedDuration ?? TimeSpan.Zero;

        [NotMapped]
        [JsonIgnore]
        public TimeSpan CalculatedDuration => Round?.CalculatedDuration ?? TimeSpan.Zero;

        public override void UpdateNavigation()
        {
            Serie?.RoundSquads.AddIfNotExists(this);
            Round?.RoundSquads.AddIfNotExists(this);
            SquadStart?.RoundSquads.AddIfNotExists(this);
        }

        public override bool DeleteNavigations()
        {
            Round?.RoundSquads.Remove(this);
            Round = null;
            SquadStart?.RoundSquads.Remove(this);
            SquadStart = null;
            Serie?.RoundSquads.Remove(this);
            Serie = null;
            return true;
        }
    }
}
