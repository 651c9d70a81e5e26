namespace norririo.competition.StartlistModes
{
    /// <summary>
    /// Which value a results label prints for each participant, and which value a start-list mode
    /// seeds by (moved here from norririo's norririo.UI so the start-list modes of norririo.competition can use it).
    /// </summary>
    public enum EntryValueSelection
    {
        SingleEventEntryValue,
        Points,
        /// <summary>Same as SingleEventEntryValue (the spelling the start list uses).</summary>
        EntryValue = SingleEventEntryValue,
        /// <summary>Same as Points (the spelling the start list uses).</summary>
        MultiPoints = Points,
        /// <summary>The result of the previous round.</summary>
        PreviousRound = 2,
        /// <summary>The qualification (place, then result) of the previous round.</summary>
        PreviousRoundQualification = 3,
        /// <summary>The Swiss championship seeding order.</summary>
        SwissAthletics = 4,
        /// <summary>Same as SwissAthletics (the spelling the start-list modes use).</summary>
        SwissAthleticsChampionshipOrder = SwissAthletics,
        /// <summary>The World Athletics qualification order.</summary>
        WorldAthletics = 6,
        /// <summary>Same as WorldAthletics (the spelling the start-list modes use).</summary>
        WorldAthleticsQualification = WorldAthletics
    }
}
