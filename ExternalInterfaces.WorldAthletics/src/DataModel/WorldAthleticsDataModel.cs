/*
 * Plain data classes that Newtonsoft.Json fills from JSON, holding all-time best results, venues,
 * personal and season bests, and world ranking places for an athlete. WorldAthleticsAthleteBest is
 * the root: it holds lists of SeasonsPersonalBest and a WorldRankings, which holds Ranking
 * entries. Only WaAllTimeBestResult computes anything, turning its date string into a nullable
 * DateTime on each read.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;

namespace ExternalInterfaces.WorldAthletics.DataModel
{
    public class WaAllTimeBestResult
    {
        public int position { get; set; }
        public WaAllTimeBestCompetitor competitor { get; set; }
        public string venue { get; set; }
        public string result { get; set; }
        public string wind { get; set; }
        public string place { get; set; }
        public bool indoor { get; set; }
        public bool altitude { get; set; }
        public string date { get; set; }
        /// <summary>
        /// Parsed again on every read and never cached; for example "2023-07-15" gives that day,
        /// while a null date or one with a time suffix such as "2023-07-15T00:00" gives null, since
        /// the exact pattern must cover the whole string and DateTimeStyles.None allows no extra
        /// whitespace.
        /// </summary>
        public DateTime? dateParsed
        {
            get
            {
                DateTime d;
                if (DateTime.TryParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                {
                    return d;
                }
                return null;
            }
        }

    }
    public class WaVenue
    {
        public int id { get; set; }
        public string type { get; set; }
        public string country { get; set; }
        public string name { get; set; }
    }
    public class SeasonsPersonalBest
    {
        /// <summary>
        /// The @ prefix lets the C# keyword serve as the property name, and the attribute pins the
        /// JSON key to "event".
        /// </summary>
        [JsonProperty("event")]
        public string @event { get; set; }
        [JsonProperty("eventId")]
        public int eventId { get; set; }
        [JsonProperty("result")]
        public string result { get; set; }
        /// <summary>
        /// The value is kept as raw text, and nothing in this class checks or interprets it.
        /// </summary>
        [JsonProperty("record")]
        public string @record { get; set; }
    }
    public class Ranking
    {
        [JsonProperty("eventGroup")]
        public int eventGroup { get; set; }
        [JsonProperty("place")]
        public int place { get; set; }
        [JsonProperty("score")]
        public int score { get; set; }
    }
    public class WorldAthleticsAthleteBest
    {
        [JsonProperty("id")]
        public int id { get; set; }
        [JsonProperty("birthDate")]
        public string birthDate { get; set; }
        [JsonProperty("personalBests")]
        public List<SeasonsPersonalBest> personalBests { get; set; }
        [JsonProperty("seasonsBests")]
        public List<SeasonsPersonalBest> seasonsBests { get; set; }
        /// <summary>
        /// World rankings carry their own date string next to the list, separate from the athlete's
        /// birth date.
        /// </summary>
        [JsonProperty("worldRankings")]
        public WorldRankings worldRankings { get; set; }
    }
    public class WorldRankings
    {
        [JsonProperty("date")]
        public string date { get; set; }
        [JsonProperty("rankings")]
        public List<Ranking> rankings { get; set; }
    }
}
