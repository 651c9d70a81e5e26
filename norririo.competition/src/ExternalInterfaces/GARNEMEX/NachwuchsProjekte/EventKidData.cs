/*
 * Groups the kid records sent for one event under that event's id string.
 */
using System.Collections.Generic;

namespace norririo.competition.ExternalInterfaces.GARNEMEX.NachwuchsProjekte
{
    public class EventKidData
    {
        public string EventId { get; set; }

        public List<EventKidDataKid> Kids { get; set; }
    }
}
