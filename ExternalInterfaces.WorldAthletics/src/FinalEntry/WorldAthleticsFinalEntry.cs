/*
 * One flat record per athlete event entry, filled by Newtonsoft.Json, holding identity, event, pb,
 * sb and qb marks, qualification and ranking positions. Nothing here validates or converts the
 * values.
 */
using Newtonsoft.Json;
using System.Net.Http;

namespace ExternalInterfaces.WorldAthletics.FinalEntry
{
    public class WorldAthleticsFinalEntry
    {
        public int waId { get; set; }
        public string memberFederation { get; set; }
        public string familyName { get; set; }
        public string givenName { get; set; }
        public string gender { get; set; }
        public string dateOfBirth { get; set; }
        /// <summary>
        /// The nullable ints here and below take null when the JSON value is null, where a plain
        /// int would fail to deserialize.
        /// </summary>
        public int? eventId { get; set; }
        public string @event { get; set; }
        /// <summary>
        /// Each of pb, sb and qb comes with its own venue and date, all plain strings, so comparing
        /// marks needs parsing elsewhere.
        /// </summary>
        public string pb { get; set; }
        public string pbVenue { get; set; }
        public string pbDate { get; set; }
        public string sb { get; set; }
        public string sbVenue { get; set; }
        public string sbDate { get; set; }
        public string qb { get; set; }
        public string qbVenue { get; set; }
        public string qbDate { get; set; }
        public bool qualified { get; set; }
        public int? qualifyingEventId { get; set; }
        public string qualifyingEvent { get; set; }
        public string bib { get; set; }
        public int? worldRankingsPosition { get; set; }
        public int? europeanRankingsPosition { get; set; }
        public string ageCategory { get; set; }
    }
}
