using System.Text.Json.Serialization;

namespace norririo.competition.ExternalInterfaces.DradeZa.Model
{
    /// <summary>
    /// Defines TournamentNodeType
    /// </summary>
    [JsonConverter(typeof(TournamentNodeTypeJsonConverter))]
    public enum TournamentNodeType
    {
        /// <summary>
        /// Enum Competition for value: Competition
        /// </summary>
        Competition = 1,

        /// <summary>
        /// Enum Discipline for value: Discipline
        /// </summary>
        Discipline = 2,

        /// <summary>
        /// Enum Gender for value: Gender
        /// </summary>
        Gender = 3,

        /// <summary>
        /// Enum Event for value: Event
        /// </summary>
        Event = 4,

        /// <summary>
        /// Enum Phase for value: Phase
        /// </summary>
        Phase = 5,

        /// <summary>
        /// Enum Unit for value: Unit
        /// </summary>
        Unit = 6,

        /// <summary>
        /// Enum Session for value: Session
        /// </summary>
        Session = 7,

        /// <summary>
        /// Enum Season for value: Season
        /// </summary>
        Season = 8,

        /// <summary>
        /// Enum Cup for value: Cup
        /// </summary>
        Cup = 9
    }
}
