namespace SyvotoStructure.Enums
{
    /// <summary>
    /// State of properties that shows details about the competitor
    /// </summary>
    public enum SyvotoCompetitorPerformanceType
    {
        /// <summary>
        /// Type is unknown 
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Type is Seasonbest
        /// </summary>
        Seasonbest = 1,
        /// <summary>
        /// Type is personal best
        /// </summary>
        Personalbest = 2,
        /// <summary>
        /// Type is entry value
        /// </summary>
        EntryValue = 3,
        /// <summary>
        /// Type is Limit
        /// </summary>
        Limit = 4
    }
}
