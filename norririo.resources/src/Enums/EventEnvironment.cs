namespace norririo.resources.Enums
{
    /// <summary>
    /// FollowCompetition is 0, so an unset event takes its environment from the competition.
    /// </summary>
    public enum EventEnvironment
    {
        /// <summary>
        /// Value is followed from competition
        /// </summary>
        FollowCompetition = 0,
        Indoor = 1,
        Outdoor = 2
    }
}
