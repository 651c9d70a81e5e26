namespace SyvotoStructure.Enums
{
    /// <summary>
    /// Type od environment for a discipline
    /// </summary>
    public enum SyvotoEnvironment
    {
        /// <summary>
        /// Discipline is indoor
        /// </summary>
        Indoor = 0,
        /// <summary>
        /// Discipline is outdoor
        /// </summary>
        Outdoor = 1,
        /// <summary>
        /// Environment is unknown
        /// </summary>
        Unknown = 2
    }
}
