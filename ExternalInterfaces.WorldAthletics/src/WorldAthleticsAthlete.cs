/*
 * Data shapes for athlete lookups. WorldAthleticsAthlete is what SearchAthleteByWaId deserializes
 * from the service. AthleteSearchRequest holds search criteria, and AthleteSearchReturn extends it
 * with the identifiers, club and activity found for a match.
 */
using System.Net.Http;
using ExternalInterfaces.WorldAthletics.DataModel;
using ExternalInterfaces.WorldAthletics.FinalConfirmation;
using ExternalInterfaces.WorldAthletics.FinalEntry;
using ExternalInterfaces.WorldAthletics.RelayDeclaration;
using ExternalInterfaces.WorldAthletics.Results;
using Newtonsoft.Json;
using NLog;
using norririo.resources;
using Enums = norririo.resources.Enums;

namespace ExternalInterfaces.WorldAthletics
{
    public class WorldAthleticsAthlete
    {
        public int id { get; set; }
        public string name { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string nationality { get; set; }
        public string sex { get; set; }
        public string birthDate { get; set; }
        public string profileUrl { get; set; }
        /// <summary>
        /// Disciplines arrive as a single string, not a list, so any splitting is left to whoever
        /// reads it.
        /// </summary>
        public string disciplines { get; set; }
    }

    public class AthleteSearchRequest
    {
        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public Dradetra.Athletics.Enums.Gender Gender { get; set; }
        /// <summary>
        /// Nullable, so each of these parts can be left out of a search.
        /// </summary>
        public int? DoB { get; set; }
        public int? MoB { get; set; }
        public int? YoB { get; set; }
        public string Nation  {get; set; }
        public string NationalId { get; set; }
    }

    /// <summary>
    /// Inheriting the request fields lets a result echo the same name, gender, birth parts and
    /// nation alongside the extra ids.
    /// </summary>
    public class AthleteSearchReturn : AthleteSearchRequest
    {
        public string TilastopajaId { get; set; }
        public string WorldAthleticsId { get; set; }
        public string Club { get; set; }
        public string LastActiveYear { get; set; }
        public string Disciplines { get; set; }
    }
}
