namespace norririo.competition
{
    /// <summary>
    /// Lifecycle of a heat group, in order from first set to finished.
    /// </summary>
    public enum HeatgroupState
    {
        /// <summary>
        /// Heat wurde zum ersten Mal gesetzt
        /// </summary>
        HeatSet,
        /// <summary>
        /// Startlist ist validiert
        /// </summary>
        StartlistOfficial,
        /// <summary>
        /// Heat wurde gestartet
        /// </summary>
        InProgress,
        /// <summary>
        /// Heat ist fertig
        /// </summary>
        Finished
    }
}
