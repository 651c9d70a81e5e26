using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Defines CupType
    /// </summary>
    [JsonConverter(typeof(CupTypeJsonConverter))]
    public enum CupType
    {
        /// <summary>
        /// Enum Undefined for value: Undefined
        /// </summary>
        Undefined = 1,

        /// <summary>
        /// Enum MultiEventPointsByRank for value: MultiEventPointsByRank
        /// </summary>
        MultiEventPointsByRank = 2,

        /// <summary>
        /// Enum SingleEventRanks for value: SingleEventRanks
        /// </summary>
        SingleEventRanks = 3,

        /// <summary>
        /// Enum SingleEventTimes for value: SingleEventTimes
        /// </summary>
        SingleEventTimes = 4,

        /// <summary>
        /// Enum MultiEventPointsByPerf for value: MultiEventPointsByPerf
        /// </summary>
        MultiEventPointsByPerf = 5
    }
}
