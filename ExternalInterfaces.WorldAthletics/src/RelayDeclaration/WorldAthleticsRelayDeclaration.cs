/*
 * One relay declaration row: it ties a team (teamId, odfTeamCode) and a leg position (relayOrder)
 * to an athlete, with race and deadline times kept as strings.
 */
namespace ExternalInterfaces.WorldAthletics.RelayDeclaration
{
    public class WorldAthleticsRelayDeclaration
    {
        public int dayNumber { get; set; }
        public string raceDate { get; set; }
        public string raceTime { get; set; }
        public string deadlineDate { get; set; }
        public string deadlineTime { get; set; }
        public bool deadlineExpired { get; set; }
        public string odfrsc { get; set; }
        public string countryCode { get; set; }
        public int teamId { get; set; }
        public string odfTeamCode { get; set; }
        public int relayOrder { get; set; }
        /// <summary>
        /// Nullable, so a declared position can exist without an athlete id.
        /// </summary>
        public int? athleteId { get; set; }
        public string odfCompetitorCode { get; set; }
        public string bib { get; set; }
    }
}
