/*
 * Carries one single entry's state as flat properties on top of NetworkJsonEntity. Links to the
 * competitor, class, heat group, round, squad, timeslot and interview are nullable Guids. Relay
 * members, multi points, results, records, timelines, extra fees and para guides are Guid lists.
 * It shares most fields with NetworkJsonMultiEntry and adds timeslot, original heat-group,
 * drop-startlist, execution-info, result, timeline and para-guide fields.
 */
using System;
using System.Collections.Generic;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonSingleEntry : NetworkJsonEntity
    {
        /// <summary>
        /// OriginalHeatgroupID and OriginalHeatgroupPosition are separate values from HeatgroupID
        /// and HeatPosition.
        /// </summary>
        public int? OriginalHeatgroupPosition { get; set; }
        /// <summary>
        /// Plain bool, so it reads as false when not set, unlike the nullable flags below.
        /// </summary>
        public bool GuidePositionRight { get; set; }
        public string Record { get; set; }
        public bool? StartlistCheck { get; set; }
        public Guid? OriginalHeatgroupID { get; set; }
        public Guid? CompetitorID { get; set; }
        public Guid? ClassID { get; set; }
        public Guid? HeatgroupID { get; set; }
        public Guid? RoundID { get; set; }
        public Guid? SquadID { get; set; }
        public Guid? TimeslotID { get; set; }
        public Guid? InterviewID { get; set; }
        public List<Guid> RelayMembers { get; set; }
        public string FreeEvaluationsSerialized { get; set; }
        public double? PointsCorrectionValue { get; set; }
        public double? PointsOverrideValue { get; set; }
        public int? HeatPosition { get; set; }
        public int? HeatSubPosition { get; set; }
        public EntryType? Type { get; set; }
        public double? EntryValue { get; set; }
        public bool? EntryValueIsManual { get; set; }
        public int? Grouprank { get; set; }
        public bool? IsGrouprankOverridden { get; set; }
        public bool? IsGrouprankUnique { get; set; }
        public string Qualification { get; set; }
        public bool? IsQualificationOverridden { get; set; }
        public string Info { get; set; }
        public string Comment { get; set; }
        public EntryState? State { get; set; }
        public bool? Start { get; set; }
        public bool? IsTeamEntry { get; set; }
        public double? Seasonbest { get; set; }
        public double? Personalbest { get; set; }
        public DateTime? StartChangedDateTime { get; set; }
        public EntryEditor? StartChangedEditor { get; set; }
        public int? ShortID { get; set; }
        public string EntryValueLocation { get; set; }
        /// <summary>
        /// Non-nullable enum, so an unset value reads as the zero member of CompetitionEnvironment.
        /// </summary>
        public CompetitionEnvironment EntryValueEnvironment { get; set; }
        public DateTime? EntryValueMoment { get; set; }
        public List<Guid> MultiPointIDs { get; set; }
        public decimal? ReactionTime { get; set; }
        public bool? Warning { get; set; }
        public bool? RedCard { get; set; }
        public bool? FeePayed { get; set; }
        public int? Roundrank { get; set; }
        public int? Squadrank { get; set; }
        public int? Classrank { get; set; }
        public int? ExecutionInfo { get; set; }
        /// <summary>
        /// An int-to-int map with no initializer, so it is null until assigned.
        /// </summary>
        public Dictionary<int, int> DropStartlist { get; set; }
        /// <summary>
        /// Holds Guids of results, not result objects.
        /// </summary>
        public List<Guid> Results { get; set; }
        public List<Guid> Records { get; set; }
        public List<Guid> Timelines { get; set; }
        public List<Guid> EntryExtraFees { get; set; }
        /// <summary>
        /// Guids of para guides; each NetworkJsonParaGuide carries its own SingleEntryId and Order.
        /// </summary>
        public List<Guid> ParaGuides { get; set; }
        public FeeType? Fee { get; set; }
    }
}
