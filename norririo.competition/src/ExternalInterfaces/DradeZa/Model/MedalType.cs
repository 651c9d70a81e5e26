using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Defines MedalType
    /// </summary>
    [JsonConverter(typeof(MedalTypeJsonConverter))]
    public enum MedalType
    {
        /// <summary>
        /// Enum None for value: None
        /// </summary>
        None = 1,

        /// <summary>
        /// Enum Gold for value: Gold
        /// </summary>
        Gold = 2,

        /// <summary>
        /// Enum Silver for value: Silver
        /// </summary>
        Silver = 3,

        /// <summary>
        /// Enum Bronze for value: Bronze
        /// </summary>
        Bronze = 4
    }
}
