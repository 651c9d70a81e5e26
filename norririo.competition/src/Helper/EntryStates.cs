namespace norririo.competition.Helper
{
    /// <summary>
    /// Check state of an entry in the execution views (EntryStatus): good, or what is wrong.
    /// </summary>
    public enum EntryStates
    {
        Good,
        MissingData,
        NoData,
        NoComment,
        DoubleRank,
        DoubleOverridenRank,
        OutOfEntryAverage,
        OutOfEntryValue,
        OutOfRoundAverage,
        OverExtremeValue,
        UnderExtremeValue
    }
}
