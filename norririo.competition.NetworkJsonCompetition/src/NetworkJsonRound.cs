/*
 * Holds a round's settings along with its child collections. Heat groups, timeslots, round squads
 * and entries are Guid lists, and the parent event is a nullable Guid.
 */
using System;
using System.Collections.Generic;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonRound : NetworkJsonEntity
    {
        public Guid ClientGuid { get; set; }
        public List<Guid> HeatGroups { get; set; }
        public List<Guid> Timeslots { get; set; }
        public List<Guid> RoundSquads { get; set; }
        public List<Guid> Entries { get; set; }
        public Guid? EventID { get; set; }
        public RoundType? Type { get; set; }
        public RoundState? State { get; set; }
        public SetMode? SetMode { get; set; }
        public DateTime? Date { get; set; }
        /// <summary>
        /// Time and EndTime are not nullable, so an unset time reads as TimeSpan.Zero, while Date
        /// can be null.
        /// </summary>
        public TimeSpan Time { get; set; }
        public TimeSpan EndTime { get; set; }
        public int? BestOfHeat { get; set; }
        public int? Fastest { get; set; }
        public int? MinCompetitors { get; set; }
        public double? MinValue { get; set; }
        public string Name { get; set; }
        public int? Tries { get; set; }
        public int? CountedTries { get; set; }
        /// <summary>
        /// Plain bool, so it reads as false when not set.
        /// </summary>
        public bool triggerGenerateSingleRounds { get; set; }
    }
}
