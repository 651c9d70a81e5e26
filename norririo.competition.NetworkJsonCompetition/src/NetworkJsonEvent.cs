using System;
using System.Collections.Generic;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    /// <summary>
    /// Event definition; rounds, split points, sub-events and class links are held by identifier.
    /// </summary>
    public class NetworkJsonEvent : NetworkJsonEntity
    {
        /// <summary>
        /// Will be used to let the official sponsor become associated with a specific event between event types.
        /// </summary>
        public string SponsorName { set; get; }

        /// <summary>
        /// Points to an image file. Will be used to display sponsor images in displays.
        /// </summary>
        public string SponsorImagePath { set; get; }

        /// <summary>
        /// ID of the competition in which the Event is used
        /// </summary>
        public Guid? CompetitionID { get; set; }

        /// <summary>
        /// Names of the event, e.g. 100m
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Namen kurz
        /// </summary>
        public string Short { get; set; }

        /// <summary>
        /// 01: Normal event
        /// 02: Match
        /// 03: Medley
        /// 04: Cross country
        /// </summary>
        public EventType? Type { get; set; }

        /// <summary>
        /// E.g. Sprints, Hurdles, Jumps, Relays,
        /// </summary>
        public string Discipline { get; set; }

        /// <summary>
        /// Maximum available lanes for this event
        /// </summary>
        public int? AvailableLanes { get; set; }

        /// <summary>
        /// 01: field event
        /// 02: track event
        /// 03: combination
        /// </summary>
        public EventEnvironment Environment { get; set; }

        /// <summary>
        /// Short to describe the Event for international published sheets e. g. "100mH" 
        /// will be converted to"110mH" for describing the event
        /// </summary>
        public string InternationalShort { set; get; }

        /// <summary>
        /// Points, cup points and value format are opaque strings that other code interprets.
        /// </summary>
        public string PointtableId { set; get; }

        public string ValueFormat { get; set; }

        public string CupPointsSingle { get; set; }

        public string CupPointsRelay { get; set; }

        public string PointsString { set; get; }

        /// <summary>
        /// Non-nullable bools and ints below read as false or 0 when absent from the JSON.
        /// </summary>
        public bool UseParentForRankingPointsCount { set; get; }

        /// <summary>
        ///  DEPRECATED! must be "false"
        /// </summary>
        public bool SwapRankingPointsDirection { set; get; }

        /// <summary>
        /// If set, equals to parent event
        /// </summary>
        public Guid? MultiParentID { get; set; }

        /// <summary>
        /// Non-nullable enum; a missing value reads as its zero member.
        /// </summary>
        public SetMode SetMode { get; set; }

        /// <summary>
        ///     are at least 2 starts per athlete required bevore the official starttime
        /// </summary>
        public TimeSpan? LeadTime { get; set; }

        /// <summary>
        ///     Estimated time to execute one try in this event
        /// </summary>
        public TimeSpan? EstimatedTryDuration { get; set; }

        public EvaluationType EvaluationType { get; set; }

        /// <summary>
        /// Sort position among events; 0 when missing.
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Non-nullable here, unlike the competitor's nullable ShortID.
        /// </summary>
        public int ShortID { get; set; }

        /// <summary>
        /// Callroomtime in minutes
        /// </summary>
        public int Callroomtime { get; set; }

        /// <summary>
        /// Three separate counts; which one is used is selected by SplitCupPoints.
        /// </summary>
        public int CupFemaleScratchResultCount { set; get; }

        public int CupMaleScratchResultCount { set; get; }

        public int CupScratchResultCount { set; get; }

        /// <summary>
        /// Meeting day as a number, not a date.
        /// </summary>
        public int Day { set; get; }

        /// <summary>
        /// Whole number; its unit is not stated here.
        /// </summary>
        public int BreakToAwardCeremony { set; get; }

        public int MinRelayMembers { set; get; }

        /// <summary>
        /// Member limits and counts; 0 when absent, so 0 cannot mean "unlimited" unless readers
        /// treat it that way.
        /// </summary>
        public int MaxMembers { get; set; }

        public int EvaluatedMembers { get; set; }

        public int EvaluatedRelays { set; get; }

        public int MaleMembers { get; set; }

        public int FemaleMembers { get; set; }

        public int MaxStarts { get; set; }

        public int EstimatedMembers { set; get; }

        /// <summary>
        /// Legacy from startlist: should be replaced later with the new EventsClass master factors
        /// </summary>
        public bool UseMasterFactors { set; get; }

        /// <summary>
        /// Flag wether the event is supposed to be included in results exports e.g. PerformanceDatabase
        /// </summary>
        public bool Official { get; set; }

        /// <summary>
        ///    Flag wether the event is supposed to use 3 different cup scratch result counts (gender-based)
        /// </summary>
        public bool SplitCupPoints { get; set; }

        /// <summary>
        /// Non-nullable flag; absent reads as false.
        /// </summary>
        public bool EvaluateFirstRound { get; set; }

        /// <summary>
        /// Wether the first result of relays will be used for competition-overarching results overview or not
        /// </summary>
        public bool UseCupScratchResultRelay { get; set; }

        /// <summary>
        /// Indicates whether the Event is following the wind evaluation routine (multi-events only)
        /// </summary>
        public bool Wind { set; get; }

        /// <summary>
        /// Flag wether the event is supposed to behave like a relay (4x400m, etc) or not (simple 100m, 800m, 3000m)
        /// </summary>
        public bool IsRelayEvent { get; set; }

        /// <summary>
        /// Nullable, unlike the alternative evaluation's IsMedalEvent, so "not set" is kept.
        /// </summary>
        public bool? IsMedalEvent { get; set; }

        /// <summary>
        /// Independent of the Environment property, what is the event's actual course length (used for pacemaker report)
        /// </summary>
        public double CourseLength { get; set; }

        /// <summary>
        /// Per event flag; a competition-level UseFalseStart exists as well.
        /// </summary>
        public bool UseFalseStart { get; set; }

        /// <summary>
        /// List<eventID>
        /// </summary>
        public List<Guid> ChildSubevents { get; set; }

        /// <summary>
        /// List<eventID>
        /// </summary>
        public List<Guid> ParentSubevents { get; set; }

        /// <summary>
        /// List<roundID>
        /// </summary>
        public List<Guid> Rounds { set; get; }

        /// <summary>
        /// List<intermediateTimeID>
        /// </summary>
        public List<Guid> IntermediateTimes { set; get; }

        /// <summary>
        /// Required by new IOC-like awarding concept (multi-class-events)
        /// </summary>
        public List<Guid> EventsClasses { set; get; }

        /// <summary>
        /// Free text category, parallel to the identifier lists.
        /// </summary>
        public string CategoryString { set; get; }

        /// <summary>
        /// External identifier from other applications
        /// </summary>
        public string EventCode { set; get; }

        /// <summary>
        /// Ceremony date and time of day are held separately; a missing date reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime CeremonyDate { set; get; }

        public TimeSpan CeremonyTime { set; get; }

        /// <summary>
        /// Nullable, so "not set" stays distinct from false.
        /// </summary>
        public bool? AllowPoolMerge { set; get; }

        public string SecondaryName { get; set; }

        /// <summary>
        /// Non-nullable flag; absent reads as false.
        /// </summary>
        public bool IsPerformanceDatabaseEvent { get; set; }
    }
}
