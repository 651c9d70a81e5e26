namespace norririo.resources.Enums
{
    public enum EntryState
    {
        /// <summary>
        /// The numbers are explicit so they keep their meaning; None (0) is also the default of an
        /// unset field.
        /// </summary>
        None = 0,
        /// <summary>
        /// the athlete set this entry
        /// </summary>
        Set = 1,
        /// <summary>
        /// the entry was finished successfully
        /// </summary>
        Finished = 2,
        /// <summary>
        /// the entry was not finished successful. [technical datalayer]
        /// </summary>
        Dnf = 3,
        /// <summary>
        /// [Squad flag] dispensed
        /// </summary>
        Can = 4,
        /// <summary>
        /// [Squad flag]
        /// </summary>
        Dns = 5,
        /// <summary>
        /// [Squad flag]
        /// </summary>
        Dsq = 6,
    }
}
