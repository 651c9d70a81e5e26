/*
 * Plain data shapes for athletics record listings. They carry no JSON attributes, so Newtonsoft
 * binds each JSON property to the member of the same name. WaRecordCategory nests itself through
 * items to form a category tree of any depth. WorldAthleticsRecordRoot describes one record mark
 * and points to a WorldAthleticsRecordCompetitor, which can in turn list WorldAthleticsTeamMember
 * entries.
 */
using System.Collections.Generic;

namespace ExternalInterfaces.WorldAthletics.Records
{
    public class WaRecordCategory
    {
        public int id { get; set; }
        public string name { get; set; }
        public string urlSlug { get; set; }
        /// <summary>
        /// Child categories of the same type. At a leaf this can be null or empty, and code walking
        /// the tree must allow for both.
        /// </summary>
        public List<WaRecordCategory> items { get; set; }
        public string countryCode { get; set; }
        public string ageCategory { get; set; }
        public string recordType { get; set; }
    }
    public class WorldAthleticsRecordCompetitor
    {
        public int id { get; set; }
        public string name { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string nationality { get; set; }
        public string sex { get; set; }
        public string birthDate { get; set; }
        public string profileUrl { get; set; }
        public string country { get; set; }
        /// <summary>
        /// Team members carry the same person fields as a competitor, except country.
        /// </summary>
        public List<WorldAthleticsTeamMember> teamMembers { get; set; }
    }

    public class WorldAthleticsRecordRoot
    {
        public int eventId { get; set; }
        /// <summary>
        /// Performance, wind and date stay raw strings, so loading them does no parsing or format
        /// check.
        /// </summary>
        public string performance { get; set; }
        public int resultEventId { get; set; }
        public bool equal { get; set; }
        public bool pending { get; set; }
        public bool setIndoor { get; set; }
        public bool womenOnly { get; set; }
        public bool mixed { get; set; }
        public bool yard { get; set; }
        public string wind { get; set; }
        public WorldAthleticsRecordCompetitor competitor { get; set; }
        public string recordCountry { get; set; }
        public string venue { get; set; }
        public string competition { get; set; }
        public string date { get; set; }
    }

    public class WorldAthleticsTeamMember
    {
        public int id { get; set; }
        public string name { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string nationality { get; set; }
        public string sex { get; set; }
        public string birthDate { get; set; }
        public string profileUrl { get; set; }
    }
}
