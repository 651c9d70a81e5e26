namespace SyvotoStructure.Enums
{
    /// <summary>
    /// Gender of a competitor or discipline
    /// </summary>
    public enum SyvotoGender
    {
        /// <summary>
        /// Discipline is: For Males
        /// </summary>
        Male = 0,
        /// <summary>
        /// Discipline is: For Females
        /// </summary>
        Female = 1,
        /// <summary>
        /// Discipline is: For Mixed-Teams
        /// </summary>
        Mixed = 2,
        /// <summary>
        /// Discipline is: For Nonbinary
        /// </summary>
        NonBinary = 3
    }
}
