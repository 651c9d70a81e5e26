using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Defines DocumentType
    /// </summary>
    [JsonConverter(typeof(DocumentTypeJsonConverter))]
    public enum DocumentType
    {
        /// <summary>
        /// Enum Undefined for value: Undefined
        /// </summary>
        Undefined = 1,

        /// <summary>
        /// Enum Competitions for value: Competitions
        /// </summary>
        Competitions = 2,

        /// <summary>
        /// Enum CompetitionFormat for value: CompetitionFormat
        /// </summary>
        CompetitionFormat = 3,

        /// <summary>
        /// Enum Participants for value: Participants
        /// </summary>
        Participants = 4,

        /// <summary>
        /// Enum Schedule for value: Schedule
        /// </summary>
        Schedule = 5,

        /// <summary>
        /// Enum Results for value: Results
        /// </summary>
        Results = 6,

        /// <summary>
        /// Enum ExtendedResults for value: ExtendedResults
        /// </summary>
        ExtendedResults = 7,

        /// <summary>
        /// Enum Ranking for value: Ranking
        /// </summary>
        Ranking = 8,

        /// <summary>
        /// Enum LiveRanking for value: LiveRanking
        /// </summary>
        LiveRanking = 9,

        /// <summary>
        /// Enum Records for value: Records
        /// </summary>
        Records = 10,

        /// <summary>
        /// Enum NewRecords for value: NewRecords
        /// </summary>
        NewRecords = 11,

        /// <summary>
        /// Enum WeatherConditions for value: WeatherConditions
        /// </summary>
        WeatherConditions = 12,

        /// <summary>
        /// Enum Communications for value: Communications
        /// </summary>
        Communications = 13,

        /// <summary>
        /// Enum PHOTOFINISH for value: PHOTOFINISH
        /// </summary>
        PHOTOFINISH = 14,

        /// <summary>
        /// Enum CommonCodes for value: CommonCodes
        /// </summary>
        CommonCodes = 15
    }
}
