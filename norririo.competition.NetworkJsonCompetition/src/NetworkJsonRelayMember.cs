/*
 * Links a competitor to a relay entry, with an optional order position.
 */
using System;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonRelayMember : NetworkJsonEntity
    {
        public Guid? CompetitorID { get; set; }
        /// <summary>
        /// Marked Obsolete, so every use of it is flagged at build time. SingleEntryID and
        /// MultiEntryID sit beside it as separate entry references.
        /// </summary>
        [Obsolete]
        public Guid? EntryID { get; set; }
        public Guid? SingleEntryID { get; set; }
        public Guid? MultiEntryID { get; set; }
        public int? Order { get; set; }
    }
}
