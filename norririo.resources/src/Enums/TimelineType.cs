namespace norririo.resources.Enums
{
    /// <summary>
    /// DefinedStarttime and RealStarttime carry the same SZ code, so the code alone cannot tell
    /// them apart.
    /// </summary>
    public enum TimelineType
    {
        /// <summary>
        /// ET
        /// </summary>
        Unknown,
        /// <summary>
        /// SZ
        /// </summary>
        DefinedStarttime,
        /// <summary>
        /// SZ
        /// </summary>
        RealStarttime,
        /// <summary>
        /// ZZ
        /// </summary>
        Intermediate,
        /// <summary>
        /// I
        /// </summary>
        Finishtime,
        /// <summary>
        /// B
        /// </summary>
        NettoFinishtime
    }
}
