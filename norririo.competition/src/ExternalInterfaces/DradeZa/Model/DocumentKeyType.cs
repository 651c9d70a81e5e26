using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Defines DocumentKeyType
    /// </summary>
    [JsonConverter(typeof(DocumentKeyTypeJsonConverter))]
    public enum DocumentKeyType
    {
        /// <summary>
        /// Enum None for value: None
        /// </summary>
        None = 1,

        /// <summary>
        /// Enum Unit for value: Unit
        /// </summary>
        Unit = 2,

        /// <summary>
        /// Enum Phase for value: Phase
        /// </summary>
        Phase = 3,

        /// <summary>
        /// Enum Event for value: Event
        /// </summary>
        Event = 4,

        /// <summary>
        /// Enum CombinedEvent for value: CombinedEvent
        /// </summary>
        CombinedEvent = 5,

        /// <summary>
        /// Enum League for value: League
        /// </summary>
        League = 6,

        /// <summary>
        /// Enum Competition for value: Competition
        /// </summary>
        Competition = 7,

        /// <summary>
        /// Enum Venue for value: Venue
        /// </summary>
        Venue = 8,

        /// <summary>
        /// Enum RecordRegionType for value: RecordRegionType
        /// </summary>
        RecordRegionType = 9,

        /// <summary>
        /// Enum StaticCode for value: StaticCode
        /// </summary>
        StaticCode = 10,

        /// <summary>
        /// Enum Cup for value: Cup
        /// </summary>
        Cup = 11,

        /// <summary>
        /// Enum CupIntermediate for value: CupIntermediate
        /// </summary>
        CupIntermediate = 12
    }
}
