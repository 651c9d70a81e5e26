/*
 * Pairs an event id with the list of athletes whose results are reported for it.
 */
using System.Collections.Generic;

namespace norririo.competition.ExternalInterfaces.GARNEMEX.NachwuchsProjekte
{
    public class KidResult
    {
        public string eventId { get; set; }

        public List<KidResultAthlete> athlete { get; set; }
    }
}
