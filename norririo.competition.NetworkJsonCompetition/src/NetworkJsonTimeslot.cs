/*
 * Names a timeslot within the round given by RoundId, with its own state and optional time.
 */
using System;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonTimeslot : NetworkJsonEntity
    {
        public Guid? RoundId { get; set; }
        public string Name { get; set; }
        public RoundState? State { get; set; }
        public TimeSpan? Time { get; set; }
    }
}
