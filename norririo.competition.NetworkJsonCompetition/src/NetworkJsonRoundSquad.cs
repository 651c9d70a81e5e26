/*
 * Joins a round and a squad by Guid, giving that pairing its own state, time and optional date
 * override.
 */
using System;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonRoundSquad : NetworkJsonEntity
    {
        public Guid? RoundId { get; set; }
        public Guid? SquadId { get; set; }
        public RoundState? State { get; set; }
        /// <summary>
        /// Nullable, so an unset time stays null instead of becoming zero.
        /// </summary>
        public TimeSpan? Time { get; set; }
        public DateTime? DateOverride { get; set; }
    }
}
