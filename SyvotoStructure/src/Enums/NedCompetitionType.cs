namespace SyvotoStructure.Enums
{
    /// <summary>
    /// Type of competintions
    /// </summary>

    public enum NedCompetitionType
    {
        /// <summary>
        /// Competition is normal competition
        /// </summary>
        NormalCompetition = 0,
        /// <summary>
        /// Competition is a Duel of Clubs
        /// </summary>
        ClubCompetition = 1,
        /// <summary>
        /// Competition is a Duel of Clubs and AthleticsChampionships
        /// </summary>
        AthleticsChamps = 2
    }
}
