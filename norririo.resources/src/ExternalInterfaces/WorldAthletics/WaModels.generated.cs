using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace norririo.resources.ExternalInterfaces.WorldAthletics
{
    /// <summary>
    /// Writes and reads dates as "yyyy-MM-dd" only, so the time of day is dropped; for example
    /// 2018-12-22.
    /// </summary>
    internal class DateFormatConverter: IsoDateTimeConverter {
        public DateFormatConverter()
        {
            this.DateTimeFormat = "yyyy-MM-dd";
        }
    }
    /// <summary>
    /// Birthdate must be present in every payload. All other athlete fields are optional.
    /// </summary>
    public class Athlete
    {
        [JsonProperty("firstName", NullValueHandling = NullValueHandling.Ignore)]
        public string FirstName { get; set; }

        [JsonProperty("lastName", NullValueHandling = NullValueHandling.Ignore)]
        public string LastName { get; set; }

        /// <summary>
        /// Required.Always rejects a missing or null birthdate when deserializing. An empty string
        /// passes both this check and the validation attribute.
        /// </summary>
        [JsonProperty("birthdate", Required = Required.Always)]
        [Required(AllowEmptyStrings = true)]
        public string Birthdate { get; set; }

        [JsonProperty("sex", NullValueHandling = NullValueHandling.Ignore)]
        public string Sex { get; set; }

        /// <summary>
        /// Id is a non-nullable int, so the null rule never applies. It is always written, as 0
        /// when unset.
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }

        /// <summary>
        /// With a null default and both Ignore settings, a null WaId is left out of the JSON rather
        /// than written as null.
        /// </summary>
        [JsonProperty("waId", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(null)]
        public int? WaId { get; set; }
        /// <summary>
        /// Athlete's Membership Federation Id (Required unless Birhdate and Lastname are provided if given, overrides Id)
        /// </summary>
        [JsonProperty("mfId", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string MfId { get; set; }
        /// <summary>
        /// Athlete's country (IOC 3-Letter Code)
        /// </summary>
        [JsonProperty("country", NullValueHandling = NullValueHandling.Ignore)]
        public string Country { get; set; }
    }

    /// <summary>
    /// Id, name and country are all Required.Always. A payload missing any of them, or holding
    /// null, fails to deserialize.
    /// </summary>
    public class RelayTeam
    {
        [JsonProperty("id", Required = Required.Always)]
        public int Id { get; set; }
        /// <summary>
        /// Left out of the JSON when null.
        /// </summary>
        [JsonProperty("waId", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(null)]
        public int? WaId { get; set; }
        [JsonProperty("name", Required = Required.Always)]
        public string Name { get; set; }

        [JsonProperty("country", Required = Required.Always)]
        public string Country { get; set; }
    }

    /// <summary>
    /// All info for a specific race.
    /// </summary>
    public class Race
    {
        /// <summary>
        ///  Date the race took place
        /// </summary>
        [JsonProperty("date", NullValueHandling = NullValueHandling.Ignore)]
        [JsonConverter(typeof(DateFormatConverter))]
        public DateTime Date { get; set; }

        /// <summary>
        /// Used to indicate to WA that the track is larger than 400m
        /// </summary>
        [JsonProperty("oversizedTrack", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public bool OversizedTrack { get; set; }

        /// <summary>
        /// Left out when null. An empty list is still written as [].
        /// </summary>
        [JsonProperty("results", NullValueHandling = NullValueHandling.Ignore)]
        public List<IndividualOrRelayResult> Results { get; set; }

        /// <summary>
        ///  Race number. Set to 1 when TypeOfRound is Qualification or is missing.
        /// </summary>
        [JsonProperty("number", NullValueHandling = NullValueHandling.Ignore)]
        public int Number { get; set; }

        /// <summary>
        /// Wind, as shown in the scoreboard in the format '+2.1', '-0.3' or the special notations 'nwi' or 'ngw' (no wind intormation, no gauge working)
        /// </summary>
        [JsonProperty("wind", NullValueHandling = NullValueHandling.Ignore)]
        public string Wind { get; set; }
        /// <summary>
        /// Timestamp of the official 'Start' (date+time) if such occurrence exists. Seconds may be included but only whole numbers are allowed.
        /// Pattern: [relative date in ISO8601 format, e.g. 2018-12-22] + [time of day (hh:mm:ss), e.g. 06:43]
        /// </summary>
        [JsonProperty("startTime", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string StartTime { get; set; }
        /// <summary>
        /// Timestamp of the official 'Stop' (date+time) of the event if such occurrence exists. Seconds may be included but only whole numbers are allowed. 
        /// Pattern: [relative date in ISO8601 format, e.g. 2018-12-22] + [time of day (hh:mm:ss), e.g. 06:43]
        /// </summary>
        [JsonProperty("endTime", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public string EndTime { get; set; }
    }

    /// <summary>
    /// Detail results of throws or jumps.
    /// </summary>
    public class DetailResult
    {
        /// <summary>   
        ///  The timed result expressed in the discipline specific format. Each line may occupy a maximum length of 16 characters.   
        /// </summary>
        public string Result { get; set; }

        /// <summary>   
        /// Wind, as shown in the scoreboard in the format '+2.1', '-0.3' or the special notations 'nwi' or 'ngw' (no wind intormation, no gauge working)  
        /// </summary>
        public string Wind { get; set; }

        /// <summary>
        /// DetailResult has no JsonProperty attributes, so its members are named exactly as the C#
        /// properties, e.g. "Height", not "height".
        /// </summary>
        public string Height { get; set; }

        public string Attempts { get; set; }

        /// <summary>
        /// Non-nullable, so it is always written, as 0 when unset.
        /// </summary>
        public int Distance { get; set; }
    }

    /// <summary>
    /// All info for a particular result.<p/>
    /// For relay races - if the Relay pool is not previously populated with teams and athletes - then you must to provide, at the very minimum, the name of the relay (results[].relayTeam.name) and 3-Letter country code (results[].relayTeam.country).<p/>
    /// If for a certain stretch of the leg (e.g. one single leg lasting +/-400m on a relay track and field match), no WorldAthletics competition is occurring to document, submit '0'.<p/>
    /// In a missing competition case (0), there should not be a 'startTime', 'endTime' or 'reactionTime'.<p/>
    /// In a missing competition case (0), the data object should also contain exactly 1 record showing 'FIRSTNAME LASTNAME - COUNTRYCODE' (e.g. 'Selected Athlete - NCA')<p/>
    /// Result times are displayed in "hh:mm:ss.ss" format presuming a "event-result-format" value of 2.<p/>
    /// </summary>
    public class IndividualOrRelayResult
    {
        /// <summary>
        ///  The timed result expressed in the discipline specific format. Each line may occupy a maximum length of 16 characters. 
        /// </summary>
        [JsonProperty("result", NullValueHandling = NullValueHandling.Ignore)]
        public string Result { get; set; }

        /// <summary>
        /// Wind, as shown in the scoreboard in the format '+2.1', '-0.3' or the special notations 'nwi' or 'ngw' (no wind intormation, no gauge working)
        /// </summary>
        [JsonProperty("wind", NullValueHandling = NullValueHandling.Ignore)]
        public string Wind { get; set; }

        /// <summary>
        /// The rank among all the athletes competing in an event, regardless of when/where they competed in this event (e.g. for no-final events: the Qualification heats)
        /// </summary>
        [JsonProperty("placeInRace", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(null)]
        public int? PlaceInRace { get; set; }

        /// <summary>
        /// The rank among all the athletes competing in the same race/round in the same event to determine their advancement (e.g. for Final round, it is the place in the final heat. For Semifinals or Heats, it is the place of the athlete in any of those permutations ONLY)
        /// </summary>
        [JsonProperty("placeInRound", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(null)]
        public int? PlaceInRound { get; set; }

        /// <summary>
        /// Unique competitor identifier of **individual** events. Description Only required if no relay pool was populated in 'data.relayTeams'
        /// </summary>
        [JsonProperty("athleteId", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(null)]
        public int? AthleteId { get; set; }

        /// <summary>
        ///  Displays a whether this athlete's result may be of awards or recognition quality. Defaults to FALSE when not present or if value is not TRUE
        /// </summary>
        [JsonProperty("outOfCompetition", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(false)]
        public bool OutOfCompetition { get; set; }
        
        /// <summary>
        /// For heats: indicates which athletes have advanced to the next round (Q) or earned a guaranteed position to advance via time standards (q)
        /// </summary>
        [JsonProperty("qualified", NullValueHandling = NullValueHandling.Ignore)]
        public string Qualified { get; set; }

        /// <summary>
        ///  Starting block reaction time in ms with a resolution in the 1000ths(no rounding). Only applicable to Sprints, Hurdles, 4x100m, and the Mixed 4x400m distance format
        /// </summary>
        [JsonProperty("reactionTime", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(null)]
        public int? ReactionTime { get; set; }

        /// <summary>
        /// Details about each throw or jump
        /// </summary>
        [JsonProperty( NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public List<DetailResult> detail { get; set; }

        /// <summary>
        /// AllowNull accepts an explicit null on input. On output, a null list is left out.
        /// </summary>
        [JsonProperty("legs", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(null)]
        public List<int> Legs { get; set; }
        /// <summary>
        /// Unique relay team identifier. Description Only required if no relay pool was populated in 'data.relayTeams'
        /// </summary>
        [JsonProperty("relayTeamId", Required = Required.AllowNull, NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(null)]
        public int? RelayTeamId { get; set; }
    }

    /// <summary>
    /// Each list is left out when null. An empty list is still written as [].
    /// </summary>
    public class Competition
    {
        [JsonProperty("venues",  NullValueHandling = NullValueHandling.Ignore)]
        public List<Venue> Venues { get; set; }
        [JsonProperty("units",  NullValueHandling = NullValueHandling.Ignore)]
        public List<CompetitionUnit> Units { get; set; }

        [JsonProperty("athletes",  NullValueHandling = NullValueHandling.Ignore)]
        public List<Athlete> Athletes { get; set; }

        [JsonProperty("relayTeams",  NullValueHandling = NullValueHandling.Ignore)]
        public List<RelayTeam> RelayTeams { get; set; }

        /// <summary>
        /// A non-nullable int, so it is always written, as 0 when no id is set.
        /// </summary>
        [JsonProperty("waId",  NullValueHandling = NullValueHandling.Ignore)]
        public int WaId { get; set; }
    }

    /// <summary>
    /// Type is a free string. Nothing here limits it to the WaRoundTypes values.
    /// </summary>
    public class Round
    {
        /// <summary>
        /// Stage of the meeting where this final rank was achieved, based on the Round ENUM.If the closest round of a certain round type for the event is, for example, a qualification heat and the final placing has already been determined after the preliminaries then this will be the 'Qualfication' round; otherwise e.g. another round would be more appropriate such as 'Final'.
        /// </summary>
        [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
        public string Type { get; set; }

        [JsonProperty("races", NullValueHandling = NullValueHandling.Ignore)]
        public List<Race> Races { get; set; }
    }

    /// <summary>
    /// Overall collection of rounds in which the results comes from.
    /// </summary>
    public class CompetitionUnit
    {
        /// <summary>
        /// Left out when null.
        /// </summary>
        [JsonProperty("rounds",  NullValueHandling = NullValueHandling.Ignore)]
        public List<Round> Rounds { get; set; }

        /// <summary>
        /// Unique event identifier
        /// </summary>
        [JsonProperty("waEventId",  NullValueHandling = NullValueHandling.Ignore)]
        public int WaEventId { get; set; }

        /// <summary>
        /// Left out when null.
        /// </summary>
        [JsonProperty("title",  NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        /// <summary>
        ///  If given - at minimum event age category for whom this run  
        /// </summary>
        [JsonProperty("minAge", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public int MinAge { get; set; }

        /// <summary>
        /// If given - at maximum event age category for whom this run  
        /// </summary>
        [JsonProperty("maxAge", Required = Required.DisallowNull, NullValueHandling = NullValueHandling.Ignore)]
        public int MaxAge { get; set; }
    }

    /// <summary>
    /// Id is a non-nullable int and is always written, as 0 when unset. WaId is left out when null.
    /// </summary>
    public class Venue
    {
        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }

        /// <summary>
        /// The null default together with both Ignore settings keeps a missing federation id out of
        /// the payload.
        /// </summary>
        [JsonProperty("waId", NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        [DefaultValue(null)]
        public int? WaId { get; set; }

        [JsonProperty("country", NullValueHandling = NullValueHandling.Ignore)]
        public string Country { get; set; }
    }
}
