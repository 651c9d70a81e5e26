namespace SyvotoStructure.Enums
{
    /// <summary>
    /// State of Entry or Competitor on a waitinglist
    /// </summary>
    public enum SyvotoEntryWaitinglistStatus
    {
        /// <summary>
        /// Waitinglist info is not set (no info)
        /// </summary>
        None = 0,
        /// <summary>
        /// Waitinglist info is set to approved
        /// </summary>
        Approved = 1,
        /// <summary>
        /// Waitinglist info is set to waiting
        /// </summary>
        Waitinglist = 2,
        /// <summary>
        /// Waitinglist info is set to declined
        /// </summary>
        Declined = 3
    }
}
