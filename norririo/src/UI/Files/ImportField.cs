/*
 * Lists sixty-eight field identifiers as one enumeration, with None fixed at zero and every later
 * member numbered implicitly in declaration order.
 */
namespace norririo.UI.Files
{
    public enum ImportField {
        /// <summary>
        /// Because None is zero, it is also the value of default(ImportField).
        /// </summary>
        None = 0,
        /// <summary>
        /// Values count up from here: Firstname is 1, Lastname is 2 and GuideSide is 67. Inserting
        /// or reordering members shifts every value after that point.
        /// </summary>
        Firstname,
        Lastname,
        FirstnameLastname,
        LastnameFirstname,
        LastnameFirstnameSeparated,
        Gender,
        Yob,
        Mob,
        Dob,
        Birthdate,
        Nation,
        Bib,
        CompetitorCode,
        Clubname,
        ClubCode,
        ClassCode,
        EventCode,
        EntryNotCompetitive,
        EntryValue,
        EntryValueDate,
        EntryValueLocation,
        EntryValueEnvironment,
        SeasonBest,
        PersonalBest,
        EntryInfo,
        ClubRegion,
        ClubDistrict,
        ClubArea,
        ClubNation,
        RelayNumber,
        RelayName,
        ClubTown,
        ParaClassification,
        GuideFirstname,
        GuideLastname,
        CompetitorTransponder,
        CourseLength,
        EventInfo,
        EventExtraCode,
        KidId,
        Street,
        Email,
        Town,
        Zip,
        CompetitorRegion,
        TeamName,
        TeamNumber,
        SquadNumber,
        TimeSlotTime,
        TimeSlotName,
        WorldAthleticsId,
        SdmsId,
        SpeakerComment,
        GerGuid,
        WorldRank,
        CompetitorSecondaryTransponder,
        CompetitorTertiaryTransponder,
        CompetitorQuaternaryTransponder,
        GuideYob,
        GuideNation,
        GuideBib,
        Guide2Firstname,
        Guide2Lastname,
        Guide2Yob,
        Guide2Nation,
        Guide2Bib,
        /// <summary>
        /// New members appended after this one leave existing numeric values unchanged.
        /// </summary>
        GuideSide
    }
}
