/*
 * Models a scheduled start time within a round and serie, owning its own entries and heat groups.
 * It stores the time as ticks for persistence and derives its position from the round's other
 * timeslots. Setting its State moves the round's heat groups that use this timeslot between
 * HeatSet and StartlistOfficial.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Newtonsoft.Json;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition {
	[Serializable]
	[Table("Timeslots")]
	public class Timeslot : EntityBase {
		private Round _round;
		private long _timeSerialize;
		private string _name;
		private RoundState _state;

		public int Id { get; set; }

		public virtual Round Round {
			get => _round;
			set => SetProperty(ref _round, value, "Round");
		}

		public virtual Serie Serie { get; set; }

		/// <summary>
		/// Persisted form of Time in ticks; assigning it directly raises no change notification,
		/// unlike Time.
		/// </summary>
		public long Time_Serialize {
			get => _timeSerialize;
			set => _timeSerialize = value;
		}

		[NotMapped]
		public TimeSpan Time {
			// For example, 9 hours 30 minutes is stored as 342000000000 ticks.
			get => TimeSpan.FromTicks(Time_Serialize);
			set => SetProperty(ref _timeSerialize, value.Ticks, "Time");
		}

		public string Name {
			get => _name;
			set => SetProperty(ref _name, value, "Name");
		}

		public override string ToString() {
			// The "hh" format shows only the hours part, so 1 day 2 hours prints as "02:00"; a
			// named slot prints as, for example, "09:30 Heats".
			string strRet = Time.ToString(@"hh\:mm");

			if (!string.IsNullOrWhiteSpace(Name)) {
				strRet += " " + Name;
			}

			return strRet;
		}

        public int Order
        {
            get
            {
                if (Round != null)
                {
                    // One-based rank by Time among the round's timeslots: with slots at 08:15,
                    // 09:00 and 10:30, the 10:30 slot returns 3. A slot missing from that list
                    // gives -1 + 1 = 0.
                    return Round.Timeslots.OrderBy(r => r.Time).ToList().IndexOf(this) + 1;
                }
                return 0;
            }
        }

        public virtual ObservableList<SingleEntry> SingleEntries { get; set; }

        /// <summary>
        /// Kept in the generic item store, not in a column or the JSON output.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public DateTime? OfficialTimestamp
        {
            get => RetrieveGenericStoreItem<DateTime?>(nameof(OfficialTimestamp));
            set => UpsertGenericStoreItem(value, nameof(OfficialTimestamp));
        }

        public RoundState State
		{
			get => _state;
			set
			{
				// neuer Status ist tatsächlich neu
				if (SetProperty(ref _state, value))
				{

					// Copied with ToList before looping, and an empty list is used when there is
					// no Round or heat-group list.
					foreach (var heat in Round?.HeatGroups?.Where(h => h.Timeslot == this).ToList() ?? new System.Collections.Generic.List<HeatGroup>())
					{
						// wenn neuer Status mindestens OP und bisheriger Status bei HG noch nicht OP war, dann neu OP setzen
						if ((_state >= RoundState.StartlistOfficial) && heat.State == HeatgroupState.HeatSet)  {
							heat.State = HeatgroupState.StartlistOfficial;
						}

						// wenn neuer Status unter OP und alter nicht, dann auf HG zurückstellen
						if (_state <= RoundState.StartlistSet && heat.State == HeatgroupState.StartlistOfficial) {
							heat.State = HeatgroupState.HeatSet;
						}
					}
				}

			}
		}

		public virtual ObservableList<HeatGroup> Heatgroups { get; set; }

		public override bool DeleteNavigations() {
			Round?.Timeslots.Remove(this);
			Round = null;

			Serie?.Timeslots.Remove(this);
			Serie = null;

			return true;
		}

		public override void UpdateNavigation() {
			Round?.Timeslots.AddIfNotExists(this);
			Serie?.Timeslots.AddIfNotExists(this);
		}

		public Timeslot() : this(null) { }
		
		public Timeslot(Serie serie) {
			Serie = serie;
			if (Serie != null) {
				Serie.Timeslots.AddIfNotExists(this);
			}
			// Goes through the State setter, but with Round unset no heat groups are changed.
			this.State = 0;
			this.SingleEntries = new ObservableList<SingleEntry>();
			this.Heatgroups = new ObservableList<HeatGroup>();
			this.Time = new TimeSpan(0);
		}
	}
}
