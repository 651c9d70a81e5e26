namespace SyvotoStructure.Enums
{



    /// <summary>
    /// Organisation-Type or structure of Org
    /// </summary>
    public enum SyvotoClubType
    {
        /// <summary>
        /// No info available
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Organisationtype is a single Club
        /// </summary>
        Club = 1,
        /// <summary>
        /// Organisationtype is an Alliance of relays
        /// </summary>
        RelayAlliance = 2,
        /// <summary>
        /// Organisationtype is an Alliance of Clubs
        /// </summary>
        ClubAlliance = 3,
        /// <summary>
        /// Organisationtype is a City
        /// </summary>
        City = 4,
        /// <summary>
        /// Organisationtype is a Nation
        /// </summary>
        Nation = 5
    }
}
