/*
 * Holds one timing point for a competitor and single entry: absolute and precision timestamps,
 * time value, gap, rank, and changes against the previous intermediate.
 */
using System;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonTimeline : NetworkJsonEntity
    {
        public bool Lapped { get; set; }
        /// <summary>
        /// Competitor, SingleEntry and IntermediateTime are nullable Guids, even though their names
        /// carry no ID suffix.
        /// </summary>
        public Guid? Competitor { get; set; }
        /// <summary>
        /// Not nullable, so an unset value reads as DateTime.MinValue, while PrecisionDateTime can
        /// be null.
        /// </summary>
        public DateTime AbsoluteDateTime { get; set; }
        public int? TimeValue { get; set; }
        public int Order { get; set; }
        public TimelineType TimelineType { get; set; }
        public DateTime? PrecisionDateTime { get; set; }
        public Guid? SingleEntry { get; set; }
        public Guid? IntermediateTime { get; set; }
        public int? Gap { get; set; }
        public int? Rank { get; set; }
        public int? RankMoveToPreviousIntermediate { get; set; }
        public int? DiffToPreviousIntermediate { get; set; }
    }
}
