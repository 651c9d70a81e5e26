using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Defines ResultStatus
    /// </summary>
    [JsonConverter(typeof(ResultStatusJsonConverter))]
    public enum ResultStatus
    {
        /// <summary>
        /// Enum Undefined for value: Undefined
        /// </summary>
        Undefined = 1,

        /// <summary>
        /// Enum Initial for value: Initial
        /// </summary>
        Initial = 2,

        /// <summary>
        /// Enum StartList for value: StartList
        /// </summary>
        StartList = 3,

        /// <summary>
        /// Enum Live for value: Live
        /// </summary>
        Live = 4,

        /// <summary>
        /// Enum Unofficial for value: Unofficial
        /// </summary>
        Unofficial = 5,

        /// <summary>
        /// Enum Official for value: Official
        /// </summary>
        Official = 6,

        /// <summary>
        /// Enum Protested for value: Protested
        /// </summary>
        Protested = 7,

        /// <summary>
        /// Enum Intermediate for value: Intermediate
        /// </summary>
        Intermediate = 8,

        /// <summary>
        /// Enum Partial for value: Partial
        /// </summary>
        Partial = 9,

        /// <summary>
        /// Enum Provisional for value: Provisional
        /// </summary>
        Provisional = 10
    }
}
