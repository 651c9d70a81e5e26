/*
 * Describes a squad start within a competition, listing the Guids of its round squads and of its
 * single and multi entries.
 */
using System;
using System.Collections.Generic;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonSquadStart : NetworkJsonEntity
    {
        public Guid? CompetitionID { get; set; }
        public List<Guid> RoundSquads { get; set; }
        /// <summary>
        /// Count is a string while Number is an int?, so no numeric type rules apply to Count here.
        /// </summary>
        public string Count { get; set; }
        public string Name { get; set; }
        public int? Number { get; set; }
        public List<Guid> SingleEntryIDs { get; set; }
        public List<Guid> MultiEntryIDs { get; set; }
    }
}
