namespace SyvotoStructure.Enums
{
    /// <summary>
    /// Single is 0, so an unset value means a single athlete.
    /// </summary>
    public enum SyvotoCompetitorType
    {
        /// <summary>
        /// Competitor is a single athlete
        /// </summary>
        Single = 0,
        /// <summary>
        /// Competitor is a relay
        /// </summary>
        Relay = 1,
        /// <summary>
        /// Competitor is a team
        /// </summary>
        Team = 2
    }
}
