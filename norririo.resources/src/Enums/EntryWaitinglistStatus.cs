namespace norririo.resources.Enums
{
    /// <summary>
    /// None (0) is the default, so an entry that has never been through a waiting list counts as a
    /// normal entry.
    /// </summary>
    public enum EntryWaitinglistStatus
    {
        /// <summary>
        /// stands for normal entries
        /// </summary>
        None = 0,
        /// <summary>
        /// entries that are allowed
        /// </summary>
        Approved = 1,
        /// <summary>
        /// entries that are in waitinglist
        /// </summary>
        Waitinglist = 2,
        /// <summary>
        /// entries that were denied
        /// </summary>
        Declined = 3
    }
}
