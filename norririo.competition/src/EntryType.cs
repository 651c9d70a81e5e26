namespace norririo.competition
{
    /// <summary>
    /// Kind of entry; the numeric values are fixed.
    /// </summary>
    public enum EntryType
    {
        /// <summary>
        /// Nicht gemeldet
        /// </summary>
        NO = 0,
        /// <summary>
        /// Online-Meldung
        /// </summary>
        OC = 1,
        /// <summary>
        /// Nachmeldung vor Ort 
        /// </summary>
        WE = 2,
    }
}
