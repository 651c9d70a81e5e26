using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Standard or unstandard race
    /// </summary>
    /// <value>Standard or unstandard race</value>
    [JsonConverter(typeof(RaceIntermediateTypeJsonConverter))]
    public enum RaceIntermediateType
    {
        /// <summary>
        /// Enum Start for value: Start
        /// </summary>
        Start = 1,

        /// <summary>
        /// Enum RoadUnofficial for value: RoadUnofficial
        /// </summary>
        RoadUnofficial = 2,

        /// <summary>
        /// Enum RoadOfficial for value: RoadOfficial
        /// </summary>
        RoadOfficial = 3,

        /// <summary>
        /// Enum StadiumUnofficial for value: StadiumUnofficial
        /// </summary>
        StadiumUnofficial = 4,

        /// <summary>
        /// Enum StadiumOfficial for value: StadiumOfficial
        /// </summary>
        StadiumOfficial = 5,

        /// <summary>
        /// Enum Finish for value: Finish
        /// </summary>
        Finish = 6
    }
}
