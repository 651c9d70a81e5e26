namespace SyvotoStructure.Enums
{
    /// <summary>
    /// State of Entry 
    /// </summary>
    public enum SyvotoEntryState
    {
        /// <summary>
        /// Entrystate is: No Entry
        /// </summary>
        None = 0,
        /// <summary>
        /// Entrystate is: Set/Existing Entry
        /// </summary>
        Set = 1,
        /// <summary>
        /// Entrystate is: Finished
        /// </summary>
        Finished = 2,
        /// <summary>
        /// Entrystate is: Did not finish (started discipline, but not finished the event)
        /// </summary>
        Dnf = 3,
        /// <summary>
        /// Entrystate is: Canceled
        /// </summary>
        Can = 4,
        /// <summary>
        /// Entrystate is: Did not begin  (Canceled the first attempt)
        /// </summary>
        Dns = 5,
        /// <summary>
        /// Entrystate is: Disqualified
        /// </summary>
        Dsq = 6,
        /// <summary>
        /// Entrystate is: Not admitted (entry exists, but is in no heat)
        /// </summary>
        NotAdmitted = 7,
        /// <summary>
        /// Entrystate is: Was running (started and scored, without a time or mark of its own)
        /// </summary>
        WasRunning = 8
    }
}
