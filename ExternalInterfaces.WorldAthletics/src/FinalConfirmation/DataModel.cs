/*
 * Data classes for Newtonsoft.Json: one per-day entry confirmation record with deadline, bib,
 * competitor codes and status, all kept as strings with no parsing, and a root object that only
 * wraps a list of athletes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;

namespace ExternalInterfaces.WorldAthletics.FinalConfirmation
{
    public class WorldAthleticsFinalConfirmation
    {
        public int dayNumber { get; set; }
        public string eventDate { get; set; }
        public string deadlineDate { get; set; }
        public string deadlineTime { get; set; }
        public bool deadlineExpired { get; set; }
        public string odfrsc { get; set; }
        public string countryCode { get; set; }
        /// <summary>
        /// Nullable so that a JSON null or a missing key gives null instead of 0 or a
        /// deserialization error.
        /// </summary>
        public int? athleteId { get; set; }
        public int? teamId { get; set; }
        public string bib { get; set; }
        public string competitorTypeCode { get; set; }
        public string odfCompetitorCode { get; set; }
        public string odfCompetitorTeamCode { get; set; }
        public string confirmationStatus { get; set; }
    }
    public class WorldAthleticsQueryRoot
    {
        public List<WorldAthleticsAthlete> athletes { get; set; }
    }
}
