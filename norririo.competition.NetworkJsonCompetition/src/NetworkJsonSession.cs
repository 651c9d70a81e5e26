/*
 * Describes one session of a competition, with a name, an order and optional start and end dates
 * and times.
 */
using System;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonSession : NetworkJsonEntity
    {
        public Guid? CompetitionID { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Plain int, so an unset order reads as 0.
        /// </summary>
        public int Order { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public TimeSpan? StartTime { get; set; }
        public TimeSpan? EndTime { get; set; }
    }
}
