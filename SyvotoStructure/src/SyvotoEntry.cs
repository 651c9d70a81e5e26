/*
 * Holds one competitor's entry in an event round for Newtonsoft.Json to read and write. It links
 * to the competitor, club, agegroup and timeslot, and carries ranks, round and heat placement,
 * entry and best performances, and the attempts or sub-performances that form the result. Every
 * member is an auto-property, and its JSON shape comes from attributes alone. Every property is
 * nullable or a reference type and is left out of the JSON when null. Several also carry a
 * DefaultValue with IgnoreAndPopulate, so a value equal to that default is not written and a
 * missing property is read back as the default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using SyvotoStructure.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
namespace SyvotoStructure
{
    /// <summary>
    /// Entry of Athlete/Team into an event a certain round.
    /// Also holds the results of this athlete/team for this round, if event already finished.
    /// </summary>
    public class SyvotoEntry
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("ID inside Document or Database"), CanBeNull]
        public string Id { get; set; }

        /// <summary>
        /// DefaultValue(null) with IgnoreAndPopulate changes nothing beyond the null handling: null
        /// is omitted on write, and a missing property is populated with null on read.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate), DefaultValue(null), Description("ID reference to competitor")]
        public string CompetitorId { get; set; }

        /// <summary>
        /// Pairs with ClubOrder, which numbers several entries of the same club within one event
        /// when no competitor is linked.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate), CanBeNull]
        [DefaultValue(null), Description("ID reference to club. Only needed if no competitor present (mostly for calculated results like implicit teams, run/endurance teams). Relays or Pre-Set teams MUST be created with a competitor")]
        public string ClubId { get; set; }

        [CanBeNull, Description("ID reference to agegroup (must be part of this event)")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string AgegroupId { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), Description("If timeslots are registered in the corresponding event/round, this ID is a reference to the timeslot for entry. The timeslot must be part of this event")]
        public string TimeslotId { get; set; }

        /// <summary>
        /// With DefaultValue(0) and IgnoreAndPopulate, a rank of 0 is not written, and JSON without
        /// RoundRank deserializes to 0 rather than null. So an entry saved with a null rank reads
        /// back with RoundRank == 0.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        [DefaultValue(0), Description("Rank inside the round, disregarding agegroups and heats")]
        public int? RoundRank { get; set; }

        /// <summary>
        /// Same 0-default handling as RoundRank: null and 0 both serialize as an absent property
        /// and read back as 0.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        [DefaultValue(0), Description("Rank inside the heat, disregarding agegroup")]
        public int? HeatRank { get; set; }

        /// <summary>
        /// Same 0-default handling as RoundRank, so an unranked agegroup position reads back as 0.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        [DefaultValue(0), Description("Rank inside the agegroup of the round, disregarding heat")]
        public int? AgegroupRank { get; set; }

        /// <summary>
        /// Written as the enum member name, not its number. Renaming a member of SyvotoRoundType
        /// changes the JSON contract.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(StringEnumConverter)), Description("Type of round. If omitted will be treated as entry before start of competition")]
        public SyvotoRoundType? RoundType { get; set; }

        /// <summary>
        /// Kept as text, so heat names as well as numbers fit. It is omitted when null, which the
        /// description ties to the DNS/CAN case.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), Description("Name or number of heat. If omitted but RoundType is present: competitor should be DNS/CAN"), CanBeNull]
        public string Heat { get; set; }

        /// <summary>
        /// DefaultValueHandling.Ignore with a null default adds nothing beyond the null handling.
        /// Unlike IgnoreAndPopulate, it leaves a missing property unset on read.
        /// </summary>
        [Description("Code of the Unit (Heat) according to the Olympic Data Format")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore), DefaultValue(null), CanBeNull]
        public string ODF_UnitCode { get; set; }

        [Description("Code of the Phase (Round) according to the Olympic Data Format")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore), DefaultValue(null), CanBeNull]
        public string ODF_PhaseCode { get; set; }

        /// <summary>
        /// Stored on each entry, so every entry of a heat holds its own value, and nothing in this
        /// class keeps them in step.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Date and Time when this heat was started")]
        public DateTime? HeatDateTime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Date and Time when this round was started")]
        public DateTime? RoundDateTime { get; set; }
        /// <summary>
        /// With DefaultValue(false) and IgnoreAndPopulate, only true is written. A missing property
        /// reads back as false, so null and false cannot be told apart after a round trip.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        [DefaultValue(false), Description("If set to true, the competitor will not receive any rank, but should be still visible on lists")]
        public bool? WithoutEvaluation { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), Description("Freetext comment regarding this entry or the result")]
        public string Comment { get; set; }


        /// <summary>
        /// Written as the enum member name through StringEnumConverter, so renaming a
        /// SyvotoEntryState member changes the JSON.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("State of entry. If omitted a non-IRM will be calculated based on round and heat information")]
        public SyvotoEntryState? State { get; set; }

        /// <summary>
        /// A non-null timestamp is the only record that a card was shown. There is no separate
        /// flag, so removing a card means setting this back to null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Set the DateTime when a yellow card was shown to this competitor. If null no yellow card was shown")]
        public DateTime? YellowCard { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Set the DateTime when a red card was shown to this competitor. If null no red card was shown")]
        public DateTime? RedCard { get; set; }

        /// <summary>
        /// The three EntryValue performance fields are split by event type: time for runs, distance
        /// for technical events, points for combined events. Nothing here enforces that only one is
        /// filled.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("If entry for run event, the qualification/entry time performance. (e.g. from previous event or seasonbest)")]
        public TimeSpan? EntryValue_Time { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("If entry for technical event, the qualification/entry throwing/jumping distance/height performance. (e.g. from previous event or seasonbest)")]
        public decimal? EntryValue_Distance { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("If entry for combined event, the qualification/entry points performance. (e.g. from previous event or seasonbest)")]
        public decimal? EntryValue_Points { get; set; }

        /// <summary>
        /// Shared by whichever EntryValue performance field is filled.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("The Date and Time when the qualification/entry value was captured. If time is unknown, time part can be set to 0")]
        public DateTime? EntryValue_DateTime { get; set; }

        /// <summary>
        /// Written as the enum member name, like the event's Environment.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Environment where the qualification/entry value was captured")]
        public SyvotoEnvironment? EntryValue_Environment { get; set; }

        /// <summary>
        /// Refers to EntryValue_Time only. It follows the same false-default handling as
        /// WithoutEvaluation, so only true appears in the JSON.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        [DefaultValue(false), Description("If set to true, the EntryValue_Time was handtimed")]
        public bool? EntryValue_Handtime { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), Description("Location where the EntryValue was done"), CanBeNull]
        public string EntryValue_Location { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), Description("Remark for the EntryValue"), CanBeNull]
        public string EntryValue_Remark { get; set; }

        /// <summary>
        /// Only true is written. A missing property reads back as false.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        [DefaultValue(false), Description("If set to true, this entry was already payed (in advance)")]
        public bool? EntryFee_Payed { get; set; }

        /// <summary>
        /// Season and personal bests use the same split by event type as the EntryValue fields.
        /// Each is an independent nullable value that is omitted when null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("If entry for run event, the seasonbest time performance")]
        public TimeSpan? SeasonBest_Time { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("If entry for technical event, the seasonbest throwing/jumping distance/height performance")]
        public decimal? SeasonBest_Distance { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("If entry for combined event, the seasonbest points performance")]
        public decimal? SeasonBest_Points { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("If entry for run event, the personalbest time performance")]
        public TimeSpan? PersonalBest_Time { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("If entry for technical event, the personalbest throwing/jumping distance/height performance")]
        public decimal? PersonalBest_Distance { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("If entry for combined event, the personalbest points performance")]
        public decimal? PersonalBest_Points { get; set; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        [Description("Name or number of squad ('Riege')")]
        public string Squad { get; set; }
        /// <summary>
        /// With DefaultValue(SyvotoQualification.None) and IgnoreAndPopulate, None is not written
        /// and a missing property reads back as None, so null and None are not told apart after
        /// deserialization.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        [JsonConverter(typeof(StringEnumConverter))]
        [Description("Qualification information"), DefaultValue(SyvotoQualification.None)]
        public SyvotoQualification? Qualification { get; set; }

        /// <summary>
        /// The entry stays in its collection when marked. Readers must filter on this flag to keep
        /// it out of view. Only true is written, and a missing value reads back as false.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        [DefaultValue(false), Description("If set to true, this entry was deleted and should not show up in any system")]
        public bool? Deleted { get; set; }
        /// <summary>
        /// Same 0-default handling as the ranks, so an entry without ClubOrder in the JSON reads
        /// back as 0.
        /// </summary>
        [CanBeNull]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        [Description("Subnumber for entry inside this event and club. Use in combination with ClubId."), DefaultValue(0)]
        public int? ClubOrder { get; set; }

        /// <summary>
        /// Not initialized here, so it stays null until assigned and is then left out of the JSON.
        /// Callers must create the collection before adding attempts.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), Description("List of attempts or single performance. Can be omitted of this is only an entry before event start")]
        public ICollection<SyvotoPerformance> Attempts { get; set; }

        /// <summary>
        /// Also null until assigned. A null default with DefaultValueHandling.Ignore adds nothing
        /// beyond the null handling, and an empty collection is still written as an empty array.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore), CanBeNull]
        [Description("If this Entry and his attempts was created based on other entries or competitors, register them as SubPerformances. E.g. Relay-Members, Teamresults, Combined-Event")]
        [DefaultValue(null)]
        public ICollection<SyvotoSubPerformance> SubPerformances { get; set; }


        /// <summary>
        /// Held as text, which is what lets the shared-lane form described here be stored.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore), Description("Lane Number or Number of original Starting order in technical event. If lane is double set use 1/1 and 1/2 for lane 1 positions")]
        public string Lane { get; set; }

        /// <summary>
        /// The meaning depends on the discipline. Through DefaultValue(0) with IgnoreAndPopulate,
        /// an absent property reads back as 0, the undecided value.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        [DefaultValue(0), Description("Extra Info for TripleJump Board Distance in Meters, or Rotation for Hammer (1=left, 2=right). Zero or NULL for undecided"), CanBeNull]
        public int? ExecutionInfo { get; set; }

        /// <summary>
        /// Same 0-default handling: an absent Wildcard reads back as 0, which the description
        /// treats as the qualification round.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        [DefaultValue(0), Description("Give a Bye. Null or Zero = QualificationRound, Other numbers indicate the direct round this Entry will be placed"), CanBeNull]
        public int? Wildcard { get; set; }

        /// <summary>
        /// Nullable, so an entry without this identifier leaves the property out of the JSON.
        /// </summary>
        [Description("Dradetra Object Identifier, globally unique"), CanBeNull]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Guid? _Dradetra_Guid { get; set; }

        /// <summary>
        /// With DefaultValue(None) and IgnoreAndPopulate, None is not written and a missing
        /// property reads back as None. The value is written as the member name.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.IgnoreAndPopulate)]
        [Description("Status of Waitinglist. If not used set to None, Null or Accepted")]
        [DefaultValue(SyvotoEntryWaitinglistStatus.None)]
        [JsonConverter(typeof(StringEnumConverter))]
        public SyvotoEntryWaitinglistStatus? WaitinglistStatus { get; set; }

    }
}
