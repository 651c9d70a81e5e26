/*
 * A named category of a competition that groups classes by their Guids.
 */
using System;
using System.Collections.Generic;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonCategory : NetworkJsonEntity
    {
        public Guid? CompetitionID { get; set; }
        public List<Guid> ClassIDs { get; set; }
        public string Name { get; set; }
    }
}
