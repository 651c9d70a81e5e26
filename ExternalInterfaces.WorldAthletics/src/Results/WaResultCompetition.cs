/*
 * Object graph that Newtonsoft serializes into the results payload. WaResultCompetition holds
 * venues, athletes, relay teams and units; each unit holds rounds, each round holds races, and
 * each race holds IndividualOrRelayResult rows. The attributes decide the wire shape:
 * NullValueHandling.Ignore drops null members from the output, and DefaultValueHandling.Ignore
 * with a DefaultValue also drops members equal to that value. Required settings make reading or
 * writing throw when a required member is missing or null. Race dates pass through
 * DateFormatConverter, so they are written as a day with no time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;

namespace ExternalInterfaces.WorldAthletics.Results
{
    /// <summary>
    /// Newtonsoft IsoDateTimeConverter fixed to the yyyy-MM-dd pattern. The time of day is dropped
    /// on write, and month and day are zero-padded, so month 3, day 5 becomes -03-05.
    /// </summary>
    internal class DateFormatConverter : Newtonsoft.Json.Converters.IsoDateTimeConverter
    {
        public DateFormatConverter()
        {
            DateTimeFormat = "yyyy-MM-dd";
        }
    }
    public class Athlete
    {
        [JsonProperty("firstName", NullValueHandling = NullValueHandling.Ignore)]
        public string FirstName { get; set; }

        [JsonProperty("lastName", NullValueHandling = NullValueHandling.Ignore)]
        public string LastName { get; set; }

        /// <summary>
        /// With Required.Always, Newtonsoft throws a JsonSerializationException when Birthdate is
        /// null, on write as well as on read, so every athlete needs a value before upload.
        /// </summary>
        [JsonProperty("birthdate", Required = Required.Always)]
        public string Birthdate { get; set; }

        [JsonProperty("sex", NullValueHandling = NullValueHandling.Ignore)]
        public string Sex { get; set; }

        /// <summary>
        /// Non-nullable int, so the null setting has no effect and the id is always written, 0
        /// included.
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }

        /// <summary>
        /// Both null and the DefaultValue of null are skipped, so an unset WaId leaves the key out
        /// entirely.
        /// </summary>
        [JsonProperty("waId", DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore)]
        [DefaultValue(null)]
        public int? WaId { get; set; }

        /// <summary>
        /// DisallowNull rejects a JSON null on read but lets the key be absent. On write,
        /// NullValueHandling.Ignore is applied first, so a null MfId is simply omitted rather than
        /// throwing.
        /// </summary>
        [JsonProperty("mfId", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string MfId { get; set; }

        [JsonProperty("country", NullValueHandling = NullValueHandling.Ignore)]
        public string Country { get; set; }
    }


    /// <summary>
    /// Id, Name and Country are Required.Always, so a team with a null name or country makes
    /// serialization throw. WaId is optional and is omitted when null.
    /// </summary>
    public class RelayTeam
    {
        [JsonProperty("id", Required = Required.Always)]
        public int Id { get; set; }

        [JsonProperty("waId", DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore)]
        [DefaultValue(null)]
        public int? WaId { get; set; }

        [JsonProperty("name", Required = Required.Always)]
        public string Name { get; set; }

        [JsonProperty("country", Required = Required.Always)]
        public string Country { get; set; }
    }

    public class Race
    {
        /// <summary>
        /// Date is a non-nullable DateTime, so the null setting never applies on write. An unset
        /// Date is written as DateTime.MinValue, formatted by the converter.
        /// </summary>
        [JsonProperty("date", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DateFormatConverter))]
        public DateTime Date { get; set; }

        /// <summary>
        /// For a bool, DisallowNull only matters on read: a JSON null for oversizedTrack throws,
        /// while a missing key leaves false.
        /// </summary>
        [JsonProperty("oversizedTrack", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool OversizedTrack { get; set; }

        [JsonProperty("results", NullValueHandling = NullValueHandling.Ignore)]
        public List<IndividualOrRelayResult> Results { get; set; }

        [JsonProperty("number", NullValueHandling = NullValueHandling.Ignore)]
        public int Number { get; set; }

        [JsonProperty("wind", NullValueHandling = NullValueHandling.Ignore)]
        public string Wind { get; set; }

        /// <summary>
        /// Start and end times are free strings. DisallowNull rejects a JSON null on read, and a
        /// null value is left out on write.
        /// </summary>
        [JsonProperty("startTime", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string StartTime { get; set; }

        [JsonProperty("endTime", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string EndTime { get; set; }

    }

    /// <summary>
    /// DetailResult has no attributes, so every member is written under its own PascalCase name,
    /// nulls included, unlike the rest of the payload.
    /// </summary>
    public class DetailResult
    {
        public string Result { get; set; }
        public string Wind { get; set; }
        public string Height { get; set; }
        public string Attempts { get; set; }
        public int Distance { get; set; }
    }

    public class IndividualOrRelayResult
    {
        [JsonProperty("result", NullValueHandling = NullValueHandling.Ignore)]
        public string Result { get; set; }

        [JsonProperty("wind", NullValueHandling = NullValueHandling.Ignore)]
        public string Wind { get; set; }

        /// <summary>
        /// PlaceInRace, PlaceInRound and AthleteId use AllowNull, so the key must be present on
        /// read, but a null value is omitted on write. A result with neither AthleteId nor
        /// RelayTeamId set is therefore written with no competitor reference.
        /// </summary>
        [JsonProperty("placeInRace", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(null)]
        public int? PlaceInRace { get; set; }

        [JsonProperty("placeInRound", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(null)]
        public int? PlaceInRound { get; set; }

        [JsonProperty("athleteId", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(null)]
        public int? AthleteId { get; set; }

        /// <summary>
        /// False is the declared default, so only true is written, and an absent key on read means
        /// false.
        /// </summary>
        [JsonProperty("outOfCompetition", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(false)]
        public bool OutOfCompetition { get; set; }

        [JsonProperty("qualified", NullValueHandling = NullValueHandling.Ignore)]
        public string Qualified { get; set; }

        [JsonProperty("reactionTime", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(null)]
        public int? ReactionTime { get; set; }

        /// <summary>
        /// No name is given, so the JSON key is the member name detail. A null list is skipped, but
        /// an empty one is still written as [].
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public List<DetailResult> detail { get; set; }

        [JsonProperty("legs", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(null)]
        public List<int> Legs { get; set; }

        [JsonProperty("relayTeamId", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(null)]
        public int? RelayTeamId { get; set; }
    }

    public class WaResultCompetition
    {
        [JsonProperty("venues", NullValueHandling = NullValueHandling.Ignore)]
        public List<Venue> Venues { get; set; }

        [JsonProperty("units", NullValueHandling = NullValueHandling.Ignore)]
        public List<CompetitionUnit> Units { get; set; }

        [JsonProperty("athletes", NullValueHandling = NullValueHandling.Ignore)]
        public List<Athlete> Athletes { get; set; }

        [JsonProperty("relayTeams", NullValueHandling = NullValueHandling.Ignore)]
        public List<RelayTeam> RelayTeams { get; set; }

        [JsonProperty("waId", NullValueHandling = NullValueHandling.Ignore)]
        public int WaId { get; set; }
    }

    public class Round
    {
        [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
        public string Type { get; set; }

        [JsonProperty("races", NullValueHandling = NullValueHandling.Ignore)]
        public List<Race> Races { get; set; }
    }

    public class CompetitionUnit
    {
        [JsonProperty("rounds", NullValueHandling = NullValueHandling.Ignore)]
        public List<Round> Rounds { get; set; }

        [JsonProperty("waEventId", NullValueHandling = NullValueHandling.Ignore)]
        public int WaEventId { get; set; }

        [JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        /// <summary>
        /// MinAge and MaxAge are non-nullable ints. DisallowNull only rejects a JSON null on read,
        /// and both are always written, 0 when unset.
        /// </summary>
        [JsonProperty("minAge", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public int MinAge { get; set; }

        [JsonProperty("maxAge", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public int MaxAge { get; set; }
    }
    public class Venue
    {
        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }

        [JsonProperty("waId", DefaultValueHandling = DefaultValueHandling.Ignore, NullValueHandling = NullValueHandling.Ignore)]
        [DefaultValue(null)]
        public int? WaId { get; set; }

        [JsonProperty("country", NullValueHandling = NullValueHandling.Ignore)]
        public string Country { get; set; }
    }
}
