namespace norririo.resources.ExternalInterfaces.InternalFormats.BaseData
{
    /// <summary>
    /// Laola1Live enum; order matters: NORRIRIO enum values must not be inserted after Seasonbest
    /// </summary>
    public enum CompetitorPerformanceType
    {
        /// <summary>
        /// Seasonbest must stay 0; Personalbest and EntryValue follow as 1 and 2.
        /// </summary>
        Seasonbest,     // 0     
        Personalbest,   // 1
        EntryValue,     // 2
    }
}
