namespace norririo.resources.Enums
{
    /// <summary>
    /// Record is 0 and is the default subtype.
    /// </summary>
    public enum RecordSubType
    {
        Record, 
        YearBest,
        /// <summary>
        /// U18, U20 etc.
        /// </summary>
        Limit,
        Other
    }
}
