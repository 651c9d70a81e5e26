namespace norririo.competition.LiveCommunicator
{
    /// <summary>
    /// State of a paged ranking display (NonStadiumRankingDisplayWindow).
    /// </summary>
    public enum RankingDisplayStatus
    {
        NotStarted,
        Live,
        Browsing,
        Paused
    }

    /// <summary>
    /// How a ranking display starts: resume where it stood, or browse the pages from the top.
    /// </summary>
    public enum RankingDisplayStartMode
    {
        Resume,
        Browse
    }
}
