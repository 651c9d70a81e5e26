/*
 * Links a parent event to a child event within a competition, with an optional order.
 */
using System;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonSubevent : NetworkJsonEntity
    {
        public Guid? CompetitionID { get; set; }
        public Guid? ParentEventID { get; set; }
        public Guid? ChildEventID { get; set; }
        public int? Order { get; set; }
    }
}
