/*
 * Defines the first Entity Framework 6 code-first migration, which creates six independent tables
 * for competitions, disciplines, appointments and entries, and removes them again. The framework's
 * migrator calls Up when the database moves forward to this migration and Down when it is rolled
 * back past it. Neither method runs SQL itself; each only queues table operations that the
 * migrator turns into provider statements. No foreign keys or indexes link the tables, so
 * identifiers such as IdCompetition or IdDiscipline are plain integer columns whose consistency
 * the database does not enforce.
 */
namespace norririo.competition.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;

    public sealed partial class Initial : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Builds the whole schema in one pass. Each CreateTable call takes the table name, a
        /// lambda whose anonymous object lists column builders such as c.Int and c.String in column
        /// order, and a PrimaryKey call naming the key columns. Setting nullable to false makes a
        /// column NOT NULL, so an insert that leaves such a value out fails. Value-type columns
        /// without that flag, such as c.Int() or c.DateTime(), accept nulls.
        /// </summary>
        public override void Up()
        {
            // Appointments are keyed by the pair IdCompetition and IdAppointment. IdAppointment is
            // an identity column, so the database assigns it on insert and the counter runs across
            // the whole table rather than restarting for each competition. With the default seed
            // and increment, the first appointment in competition 7 gets 1, and the next insert
            // gets 2 even if it belongs to competition 8. OID here is an ordinary nullable string
            // outside the key. Every string column is capped at 4000 characters, and every
            // DateTime, such as Est or RescheduledLocalFrom, must be supplied.
            CreateTable(
                "dbo.Appointments",
                c => new
                    {
                        IdCompetition = c.Int(nullable: false),
                        IdAppointment = c.Int(nullable: false, identity: true),
                        OID = c.String(maxLength: 4000),
                        IsStart = c.Boolean(nullable: false),
                        IdDiscipline = c.Int(nullable: false),
                        IdGenerationGroup = c.Int(nullable: false),
                        IdSchedulePlanEntry = c.String(maxLength: 4000),
                        IdStartList = c.String(maxLength: 4000),
                        Offset = c.Int(nullable: false),
                        Description = c.String(maxLength: 4000),
                        Est = c.DateTime(nullable: false),
                        CompileMethod = c.String(maxLength: 4000),
                        StartMethod = c.String(maxLength: 4000),
                        Hidden = c.Boolean(nullable: false),
                        IsParent = c.Boolean(nullable: false),
                        IsChild = c.Boolean(nullable: false),
                        IsDependent = c.Boolean(nullable: false),
                        IsReport = c.Boolean(nullable: false),
                        IsHurdles = c.Boolean(nullable: false),
                        TimetableLines = c.String(maxLength: 4000),
                        RoundSetting = c.String(maxLength: 4000),
                        IdRound = c.String(maxLength: 4000),
                        IdRoundRankingDiscipline = c.Int(nullable: false),
                        RoundIncrement = c.Int(nullable: false),
                        Qualification = c.Boolean(nullable: false),
                        IdConsequence = c.String(maxLength: 4000),
                        Finished = c.Boolean(nullable: false),
                        ResultStateRemark1 = c.String(maxLength: 4000),
                        ResultStateRemark2 = c.String(maxLength: 4000),
                        RescheduledLocalFrom = c.DateTime(nullable: false),
                        RescheduledLocalTo = c.DateTime(nullable: false),
                        ResultsHidden = c.Boolean(nullable: false),
                        CompletedByMethod = c.Boolean(nullable: false),
                        PointsTask = c.String(maxLength: 4000),
                        IdRanking = c.String(maxLength: 4000),
                        NeedsFocus = c.Boolean(nullable: false),
                        AppointmentTasks = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => new { t.IdCompetition, t.IdAppointment });
            
            // Disciplines use OID alone as the primary key: a required string capped at 128
            // characters, so a longer identifier cannot be stored. The other strings allow 4000
            // characters, while CompetitionOID and ApiDisciplineOID have no maxLength and are
            // therefore unbounded. IdCompetition and IdAppointment are required ints that refer to
            // other rows only by value. IdIndoor is a boolean column despite its prefix, and all
            // five Retirement dates are required.
            CreateTable(
                "dbo.Disciplines",
                c => new
                    {
                        OID = c.String(nullable: false, maxLength: 128),
                        CompetitionOID = c.String(),
                        IdDiscipline = c.Int(nullable: false),
                        IdCompetition = c.Int(nullable: false),
                        IdGameGroup = c.Int(nullable: false),
                        IdEventType = c.Int(nullable: false),
                        IdCategory = c.Int(nullable: false),
                        IdGender = c.Int(nullable: false),
                        IdIndoor = c.Boolean(nullable: false),
                        IdPointsCalculationMethod = c.Int(nullable: false),
                        IdRankingCalculationMethod = c.Int(nullable: false),
                        IdRulesOfRace = c.String(maxLength: 4000),
                        IdGenerationGroup = c.Int(nullable: false),
                        NumberInGroup = c.Int(nullable: false),
                        IdAppointment = c.Int(nullable: false),
                        AppointmentMethod = c.String(maxLength: 4000),
                        StaticTemplate = c.Boolean(nullable: false),
                        Focus = c.Boolean(nullable: false),
                        Hidden = c.Boolean(nullable: false),
                        RetirementIndividuals = c.DateTime(nullable: false),
                        RetirementCombinedEvents = c.DateTime(nullable: false),
                        RetirementTeams = c.DateTime(nullable: false),
                        RetirementNotes = c.DateTime(nullable: false),
                        RetirementStartlist = c.DateTime(nullable: false),
                        Rulebook = c.String(maxLength: 4000),
                        ShortLabel = c.String(maxLength: 4000),
                        RemarkPhases = c.String(maxLength: 4000),
                        TimetableLine = c.String(maxLength: 4000),
                        RoundSetting = c.String(maxLength: 4000),
                        Placement = c.String(maxLength: 4000),
                        RemarkOffIntervalHeat = c.String(maxLength: 4000),
                        IdDisciplineType = c.Int(nullable: false),
                        ResultState = c.Int(nullable: false),
                        IdRoundCurrent = c.String(maxLength: 4000),
                        PointsTask = c.String(maxLength: 4000),
                        PointsIds = c.String(maxLength: 4000),
                        IdRanking = c.String(maxLength: 4000),
                        ApiDisciplineOID = c.String(),
                    })
                .PrimaryKey(t => t.OID);
            
            // LocalCompetitions, also keyed by a 128-character OID, is the only table here with
            // required strings beyond its key. Name, Continent, Country and TimeZone are NOT NULL
            // with a 4000-character cap, and ApiCompetitionOID is NOT NULL with no cap.
            // ApiCompetition and OwnerId are its only nullable ints. ResultState is a string here,
            // whereas Disciplines stores ResultState as an int, so values cannot move between the
            // two columns without conversion.
            CreateTable(
                "dbo.LocalCompetitions",
                c => new
                    {
                        OID = c.String(nullable: false, maxLength: 128),
                        Name = c.String(nullable: false, maxLength: 4000),
                        CompetitionId = c.Int(nullable: false),
                        CompetitionProviderId = c.Int(nullable: false),
                        CompetitionProvider = c.String(maxLength: 4000),
                        ApiCompetition = c.Int(),
                        ApiCompetitionOID = c.String(nullable: false),
                        ApiCompetitionRevision = c.String(maxLength: 4000),
                        StartDate = c.DateTime(nullable: false),
                        EndDate = c.DateTime(nullable: false),
                        DaysCount = c.Int(nullable: false),
                        IsIndoor = c.Boolean(nullable: false),
                        IsMultiEvent = c.Boolean(nullable: false),
                        IsFocus = c.Boolean(nullable: false),
                        RuleBooks = c.String(maxLength: 4000),
                        City = c.String(maxLength: 4000),
                        Continent = c.String(nullable: false, maxLength: 4000),
                        Country = c.String(nullable: false, maxLength: 4000),
                        Region = c.String(maxLength: 4000),
                        TimeZone = c.String(nullable: false, maxLength: 4000),
                        GenderCode = c.Int(nullable: false),
                        AgeRestrictionCode = c.Int(nullable: false),
                        IsAmericanRecord = c.Boolean(nullable: false),
                        IsContinentalRecord = c.Boolean(nullable: false),
                        IsConferenceRecord = c.Boolean(nullable: false),
                        IsWorldRecord = c.Boolean(nullable: false),
                        IsWorldLeadRecord = c.Boolean(nullable: false),
                        IsRegionalRecord = c.Boolean(nullable: false),
                        IsCollegiateRecord = c.Boolean(nullable: false),
                        IsInternationalRecord = c.Boolean(nullable: false),
                        IsNationalRecord = c.Boolean(nullable: false),
                        IsNonStandardElevationWaiver = c.Boolean(nullable: false),
                        IsNoWaiver = c.Boolean(nullable: false),
                        IsNorthAmericanRecord = c.Boolean(nullable: false),
                        IsOlympicRecord = c.Boolean(nullable: false),
                        IsSouthAmericanRecord = c.Boolean(nullable: false),
                        SanctionedBy = c.String(maxLength: 4000),
                        Owner = c.String(maxLength: 4000),
                        OwnerId = c.Int(),
                        UrlLive = c.String(maxLength: 4000),
                        UrlInfo = c.String(maxLength: 4000),
                        UrlLiveId = c.String(maxLength: 4000),
                        UrlOrganizer = c.String(maxLength: 4000),
                        HashTag = c.String(maxLength: 4000),
                        AnnouncementStatus = c.String(maxLength: 4000),
                        ResultState = c.String(maxLength: 4000),
                        IndoorRemark = c.String(maxLength: 4000),
                        DateRemark = c.String(maxLength: 4000),
                        AdditionalInfos = c.String(maxLength: 4000),
                        StaticSchedule = c.Boolean(nullable: false),
                        Timestamp = c.DateTime(nullable: false),
                        TimestampDataOffice = c.DateTime(nullable: false),
                        IsParticipationClosed = c.Boolean(nullable: false),
                        ParticipationMode = c.String(maxLength: 4000),
                        Participants = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => t.OID);
            
            // BaseCompetitionDtoes holds a compact record per OID: the API identifier, name,
            // provider, revision, a required timestamp and required start and end dates. The
            // literal table name must match the one passed to DropTable in Down exactly, since the
            // drop finds the table by this string.
            CreateTable(
                "dbo.BaseCompetitionDtoes",
                c => new
                    {
                        OID = c.String(nullable: false, maxLength: 128),
                        ApiCompetitionOID = c.String(),
                        Name = c.String(maxLength: 4000),
                        CompetitionProvider = c.String(maxLength: 4000),
                        Timestamp = c.DateTime(nullable: false),
                        Revision = c.String(maxLength: 4000),
                        StartDate = c.DateTime(nullable: false),
                        EndDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.OID);
            
            // ServerCompetitions has a three-column composite key of OID, Id and
            // IdCompetitionServiceProvider. The same Id may therefore appear more than once as
            // long as the OID or provider differs; for example ("a", 5, 1) and ("a", 5, 2) are
            // distinct rows. Guid is a required GUID column with no default set here, so each
            // insert must provide one. IdOrganizer is the only nullable int, and both time zone
            // offsets are required ints.
            CreateTable(
                "dbo.ServerCompetitions",
                c => new
                    {
                        OID = c.String(nullable: false, maxLength: 128),
                        Id = c.Int(nullable: false),
                        IdCompetitionServiceProvider = c.Int(nullable: false),
                        Year = c.Int(nullable: false),
                        StartDate = c.DateTime(nullable: false),
                        EndDate = c.DateTime(nullable: false),
                        Indoor = c.Boolean(nullable: false),
                        IsMultiEvent = c.Boolean(nullable: false),
                        IdCity = c.String(maxLength: 4000),
                        IdCountry = c.String(maxLength: 4000),
                        Continent = c.String(maxLength: 4000),
                        CompetitionName = c.String(maxLength: 4000),
                        CompetitionInternet = c.String(maxLength: 4000),
                        IdLivecenter = c.String(maxLength: 4000),
                        IdShortname = c.String(maxLength: 4000),
                        HashTag = c.String(maxLength: 4000),
                        AnnouncementStatus = c.String(maxLength: 4000),
                        ResultState = c.String(maxLength: 4000),
                        IndoorRemark = c.String(maxLength: 4000),
                        DateRemark = c.String(maxLength: 4000),
                        AdditionalInfos = c.String(maxLength: 4000),
                        StaticSchedule = c.Boolean(nullable: false),
                        IdOrganizer = c.Int(),
                        Guid = c.Guid(nullable: false),
                        NameManagementSystem = c.String(maxLength: 4000),
                        DateTimeCompetitionWebManagement = c.DateTime(nullable: false),
                        DateTimeDataManagement = c.DateTime(nullable: false),
                        TimeZoneOffset = c.Int(nullable: false),
                        TimeZoneOffsetHouseTimeToDaldemexTimeSystemTime = c.Int(nullable: false),
                        OverviewUrl = c.String(maxLength: 4000),
                        ToDo = c.String(maxLength: 4000),
                        Licence = c.String(maxLength: 4000),
                        EntriesUrl = c.String(maxLength: 4000),
                        EntriesDisciplinesUrlSource = c.String(maxLength: 4000),
                        EntriesTeamUrlSource = c.String(maxLength: 4000),
                        StartDateStr = c.String(maxLength: 4000),
                        EndDateStr = c.String(maxLength: 4000),
                        MyProperty = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => new { t.OID, t.Id, t.IdCompetitionServiceProvider });
            
            // Entries is the only table with a single-column identity key, Id, which the database
            // generates on insert. Fee is a decimal with precision 18 and scale 2, which holds up
            // to 16 digits before the point and two after, such as 1234.50. Performance, Wind,
            // SeasonBest and PersonalBest are required doubles, so an unknown mark must still be
            // written as some number. Rank, BirthDate, IdGender, IdClub, IdTeam and the trailing
            // Id columns from IdAppointment to IdCombinedEvent are nullable and have no
            // foreign-key constraint.
            CreateTable(
                "dbo.Entries",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(maxLength: 4000),
                        IsActive = c.Boolean(nullable: false),
                        IdCompetition = c.Int(nullable: false),
                        IdDiscipline = c.Int(nullable: false),
                        IdAthlete = c.Int(nullable: false),
                        Bib = c.String(maxLength: 4000),
                        IsTeam = c.Boolean(nullable: false),
                        Performance = c.Double(nullable: false),
                        Rank = c.Int(),
                        IsQualified = c.Boolean(nullable: false),
                        IsDisqualified = c.Boolean(nullable: false),
                        IsOutOfCompetition = c.Boolean(nullable: false),
                        Remark = c.String(maxLength: 4000),
                        ClubName = c.String(maxLength: 4000),
                        Fee = c.Decimal(nullable: false, precision: 18, scale: 2),
                        IdClub = c.Int(),
                        Nation = c.String(maxLength: 4000),
                        Heat = c.Int(nullable: false),
                        IsPaid = c.Boolean(nullable: false),
                        FirstName = c.String(maxLength: 4000),
                        LastName = c.String(maxLength: 4000),
                        IsLicensed = c.Boolean(nullable: false),
                        BirthDate = c.DateTime(),
                        Category = c.String(maxLength: 4000),
                        SeasonBest = c.Double(nullable: false),
                        PersonalBest = c.Double(nullable: false),
                        LicenseNumber = c.String(maxLength: 4000),
                        Timestamp = c.DateTime(nullable: false),
                        Lane = c.Int(nullable: false),
                        IdTeam = c.Int(),
                        Order = c.Int(nullable: false),
                        IsLateEntry = c.Boolean(nullable: false),
                        Wind = c.Double(nullable: false),
                        IsConfirmed = c.Boolean(nullable: false),
                        IdGender = c.Int(),
                        YearOfBirth = c.Int(nullable: false),
                        IsForeign = c.Boolean(nullable: false),
                        Points = c.Int(nullable: false),
                        Guid = c.Guid(nullable: false),
                        Region = c.String(maxLength: 4000),
                        Status = c.String(maxLength: 4000),
                        IdAppointment = c.Int(),
                        IdRound = c.Int(),
                        IdHeat = c.Int(),
                        IdSeries = c.Int(),
                        IdGroup = c.Int(),
                        IdEntry = c.Int(),
                        IdRelay = c.Int(),
                        IdCombinedEvent = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
        }
        
        /// <summary>
        /// Reverses Up by dropping the six tables in the opposite order of creation. Up declares no
        /// foreign keys among them, so no drop here is blocked by another table. Dropping a table
        /// discards all its rows, so rolling back past this migration loses every stored
        /// appointment, discipline, competition and entry.
        /// </summary>
        public override void Down()
        {
            // Entries was created last in Up, so it is dropped first.
            DropTable("dbo.Entries");
            DropTable("dbo.ServerCompetitions");
            DropTable("dbo.BaseCompetitionDtoes");
            DropTable("dbo.LocalCompetitions");
            DropTable("dbo.Disciplines");
            // Appointments, created first, is dropped last, which completes the mirror of Up.
            DropTable("dbo.Appointments");
        }
    }
}
