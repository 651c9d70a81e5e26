/*
 * Carries one multi-entry's state as flat properties on top of NetworkJsonEntity. Links to the
 * competitor, class, heat group, round, squad and interview are nullable Guids. Child collections
 * (relay members, multi points, records and extra fees) are Guid lists rather than embedded
 * objects. Every value-type property is nullable except EntryValueEnvironment, so an absent value
 * stays distinct from zero or false.
 */
using System;
using System.Collections.Generic;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonMultiEntry : NetworkJsonEntity
    {
        public Guid? CompetitorID { get; set; }
        public Guid? ClassID { get; set; }
        public Guid? HeatgroupID { get; set; }
        public Guid? RoundID { get; set; }
        public Guid? SquadID { get; set; }
        public Guid? InterviewID { get; set; }
        /// <summary>
        /// Holds Guids of relay members, not member objects. It has no initializer, so it is null
        /// until set, like the other Guid lists here.
        /// </summary>
        public List<Guid> RelayMembers { get; set; }
        /// <summary>
        /// Kept as an opaque string; nothing in this class parses or checks it.
        /// </summary>
        public string FreeEvaluationsSerialized { get; set; }
        public double? PointsCorrectionValue { get; set; }
        public double? PointsOverrideValue { get; set; }
        public int? ShortID { get; set; }
        public int? HeatPosition { get; set; }
        public int? HeatSubPosition { get; set; }
        public EntryType? Type { get; set; }
        public double? EntryValue { get; set; }
        public bool? EntryValueIsManual { get; set; }
        public int? Grouprank { get; set; }
        public int? Roundrank { get; set; }
        public int? Classrank { get; set; }
        public bool? IsGrouprankOverridden { get; set; }
        public bool? IsGrouprankUnique { get; set; }
        public string Qualification { get; set; }
        public bool? IsQualificationOverridden { get; set; }
        public string Info { get; set; }
        public string Comment { get; set; }
        public EntryState? State { get; set; }
        public bool? Start { get; set; }
        public DateTime? StartChangedDateTime { get; set; }
        public EntryEditor? StartChangedEditor { get; set; }
        public bool? IsTeamEntry { get; set; }
        public double? Seasonbest { get; set; }
        public double? Personalbest { get; set; }
        public List<Guid> MultiPointIDs { get; set; }
        public decimal? ReactionTime { get; set; }
        public List<Guid> Records { get; set; }
        public bool? Warning { get; set; }
        public bool? RedCard { get; set; }
        public bool? FeePayed { get; set; }
        public int? Alternativerank { get; set; }
        public int? Squadrank { get; set; }
        public double? MultiPoints { get; set; }
        public List<Guid> EntryExtraFees { get; set; }
        public string EntryValueLocation { get; set; }
        /// <summary>
        /// Unlike its neighbours this enum is not nullable, so an unset value reads as the zero
        /// member of CompetitionEnvironment rather than null.
        /// </summary>
        public CompetitionEnvironment EntryValueEnvironment { get; set; }
        public DateTime? EntryValueMoment { get; set; }
        public FeeType? Fee { get; set; }
        /// <summary>
        /// A single string, separate from the Records list of Guids above.
        /// </summary>
        public string Record { get; set; }
    }
}
