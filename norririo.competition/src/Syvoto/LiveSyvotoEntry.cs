using SyvotoStructure;
using SyvotoStructure.Enums;
using Newtonsoft.Json;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using Dradetra.Athletics.Enums;

namespace norririo.competition.Syvoto
{
    /// <summary>
    /// Display-only subclass of the shared entry: NotMapped keeps Entity Framework from treating it
    /// as a table. The four name and bib fields are added here for the live feed.
    /// </summary>
    [NotMapped]
    public class LiveSyvotoEntry : SyvotoEntry
    {
        /// <summary>
        /// Firstname of the competitor. Empty for relays
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Firstname of the competitor. Empty for relays")]
        [CanBeNull]
        public string CompetitorFirstname { get; set; }

        /// <summary>
        /// Lastname of the competitor. Club or nation name for relays
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Lastname of the competitor. Club or nation name for relays")]
        [CanBeNull]
        public string CompetitorLastname { get; set; }

        /// <summary>
        /// Nation of the competitor
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Nation of the competitor")]
        [CanBeNull]
        public string CompetitorNation { get; set; }

        /// <summary>
        /// Bib of the competitor
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Bib of the competitor")]
        [CanBeNull]
        public string Bib { get; set; }
    }

    /// <summary>
    /// One split or lap time inside a heat. It is serialized as is, so a null Bib or Name still
    /// appears in the JSON unless the serializer settings drop nulls.
    /// </summary>
    public class LiveSyvotoIntermediateTime
    {
        /// <summary>
        /// Bib of the competitor the time is based on. Empty for average times (i.e. 4x100m)
        /// </summary>
        public string Bib { get; set; }
        /// <summary>
        /// Time taken at the intermediate position
        /// </summary>
        public System.TimeSpan Time { get; set; }
        /// <summary>
        /// Name of the intermediate point. Free text. For relays with average times: Usually the name of the lap
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// Snapshot of one heat for a display. CurrentEntry and NextEntry carry ids while the Bib
    /// fields repeat the bib, so a display can show the athlete without resolving the id.
    /// </summary>
    public class LiveSyvotoHeat
    {
        /// <summary>
        /// ID of the current Entry (result to be entered soon or already happened).
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("ID of the current Entry (result to be entered soon or already happened).")]
        [CanBeNull]
        public string CurrentEntry { get; set; }

        /// <summary>
        /// Bib of the current Entry (result to be entered soon or already happened).
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Bib of the current Entry (result to be entered soon or already happened).")]
        [CanBeNull]
        public string CurrentEntryBib { get; set; }

        /// <summary>
        /// ID of the next Entry to come up
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("ID of the next Entry to come up")]
        [CanBeNull]
        public string NextEntry { get; set; }

        /// <summary>
        /// Bib of the next Entry to come up
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Bib of the next Entry to come up")]
        [CanBeNull]
        public string NextEntryBib { get; set; }

        /// <summary>
        /// Current attempt (1-6) or current height (in meters). Can be zero if not applicable
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Current attempt (1-6) or current height (in meters). Can be zero if not applicable")]
        public decimal CurrentAttemptOrHeight { get; set; }

        /// <summary>
        /// Next attempt (1-6) or next height (in meters). Mostly to be used together with the NextEntry. Can be zero if not applicable
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Next attempt (1-6) or next height (in meters). Mostly to be used together with the NextEntry. Can be zero if not applicable")]
        public decimal NextAttemptOrHeight { get; set; }

        /// <summary>
        /// Numeric number of the heat or run
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Numeric number of the heat or run")]
        public int HeatNumber { get; set; }

        /// <summary>
        /// Name of the heat. E.g. "Semi-Final 2", "A-Final" or "Final"
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Name of the heat. E.g. Semi-Final 2, A-Final or Final")]
        [CanBeNull]
        public string HeatName { get; set; }

        /// <summary>
        /// Start Date and Time of this heat
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Start Date and Time of this heat")]
        public System.DateTime HeatDateTime { get; set; }

        /// <summary>
        /// State of this heat
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("State of this heat")]
        public HeatgroupState HeatState { get; set; }

        /// <summary>
        /// Filled once per heat by the adapter in heat-group order. It has no JsonProperty
        /// attribute, so it relies on the serializer settings for null handling.
        /// </summary>
        public System.Collections.Generic.List<LiveSyvotoEntry> Entries { get; set; }

        /// <summary>
        /// Stays null when the heat has no intermediate times, and is then left out of the JSON by
        /// the adapter's NullValueHandling.Ignore setting.
        /// </summary>
        public System.Collections.Generic.List<LiveSyvotoIntermediateTime> IntermediateTimes { get; set; }
    }

    /// <summary>
    /// Live view of one round, extending the shared round with event, age group and heat details.
    /// NotMapped keeps it out of the Entity Framework model.
    /// </summary>
    [NotMapped]
    public class LiveSyvotoRound : SyvotoRound
    {
        /// <summary>
        /// Name of this event. E.g. 100m
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Name of this event. E.g. 100m")]
        [CanBeNull]
        public string EventName { get; set; }

        /// <summary>
        /// ID of the Event. Can be the internal ID or the External-ID
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("ID of the Event. Can be NORDAX ID oder External-ID")]
        [CanBeNull]
        public string EventId { get; set; }

        /// <summary>
        /// Name of the Agegroup/s. E.g. "Mens"
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Name of the Agegroup/s. E.g. Mens")]
        [CanBeNull]
        public string AgegroupName { get; set; }

        /// <summary>
        /// One item per heat group. It is only filled for single events with heat groups; otherwise
        /// it is an empty list, which is still serialized.
        /// </summary>
        public System.Collections.Generic.List<LiveSyvotoHeat> LiveSyvotoHeats { get; set; }

        /// <summary>
        /// Start Date and Time of this round
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Start Date and Time of this round")]
        public System.DateTime RoundDateTime { get; set; }

        /// <summary>
        /// Number of this Round, e.g. Semifinal = 1, Final = 2
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Number of this Round, e.g. Semifinal = 1, Final = 2")]
        public int RoundNumber { get; set; }

        /// <summary>
        /// State of this round
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("State of this round")]
        public Dradetra.Athletics.Enums.RoundState RoundState { get; set; }

        /// <summary>
        /// Type of this event
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Type of this event")]
        public Dradetra.Athletics.Enums.EventType EventType { get; set; }
    }
}
