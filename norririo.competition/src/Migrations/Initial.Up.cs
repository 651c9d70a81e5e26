/*
 * Builds the complete database schema of a new competition file in three passes inside Up. First
 * every table is created with an identity integer Id, or, for the six link tables, a two-column
 * key. Then all foreign keys are added, then an index for each foreign-key column. Creating every
 * table before any key lets the circular links be declared at all: Heatgroups and Weathers point
 * at each other, and Events points at itself. The whole method does nothing when SkipInitialCreate
 * is set, leaving existing tables untouched.
 */
namespace norririo.competition.Migrations
{
    using System.Data.Entity.Migrations;

    /// <summary>
    /// Up of the first migration of the competition file (its metadata and Down stand in
    /// Initial.MetadataAndDown.cs). Written as the reverse of Down: the same tables, foreign keys and indexes;
    /// each table with the columns the entities give, less those that later migrations add and
    /// plus those that later migrations drop (tables dropped later take the columns that the later
    /// migration's Down recreates), each column altered later with the type that migration's Down
    /// gives back; plus the two links of Subevents to Events (Event_Id, Event_Id1, with key and
    /// index) that ChangedSubevent drops. A file that already exists skips the creation
    /// (SkipInitialCreate, set by DataBase).
    /// </summary>
    public sealed partial class Initial
    {
        /// <summary>
        /// Only schema operations are queued here. Entity Framework applies them in the order they
        /// are called, so the table, key, index order below is the order the database sees.
        /// </summary>
        public override void Up()
        {
            // When the tables already exist, returning before any operation leaves the file's data
            // as it is. Entity Framework still records the migration as applied once Up returns,
            // so later migrations run on top of the existing tables.
            if (SkipInitialCreate)
                return;

            // AeTeams rows carry no ObjId or Serie_Id, unlike most tables here. Rank is a double
            // and Bib an integer, whereas dbo.Competitors keeps Bib as a string. Record_RecordGuid
            // is the only Record_ column that must be filled; the other Record_ values may stay
            // null. AlternativeEvaluation_Id and Club_Id are optional links, tied to their tables
            // by keys further down.
            CreateTable(
                "dbo.AeTeams",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Bib = c.Int(nullable: false),
                        Rank = c.Double(nullable: false),
                        Record_RecordGuid = c.Guid(nullable: false),
                        Record_Place = c.String(maxLength: 4000),
                        Record_Competition = c.String(maxLength: 4000),
                        Record_Nr = c.Int(),
                        Record_Year = c.Int(),
                        Record_Points = c.Int(),
                        AlternativeEvaluation_Id = c.Int(),
                        Club_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // The table name is singular, like dbo.Result, so SQL or mappings naming it must use
            // dbo.AlternativeEvaluation exactly. Order, FemaleMembers, MaleMembers and Relays may
            // be null, whereas Members, Type, Key and Calculation must hold a value. Type, Key and
            // Calculation are plain integers, so the database itself puts no range on them.
            CreateTable(
                "dbo.AlternativeEvaluation",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Name = c.String(maxLength: 4000),
                        Code = c.String(maxLength: 4000),
                        Members = c.Int(nullable: false),
                        Order = c.Int(),
                        FemaleMembers = c.Int(),
                        MaleMembers = c.Int(),
                        Relays = c.Int(),
                        Type = c.Int(nullable: false),
                        Key = c.Int(nullable: false),
                        Calculation = c.Int(nullable: false),
                        Serie_Id = c.Int(),
                        Competition_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Start, End and Gender are required integers and Official a required flag, so a class
            // row can't be stored without them. Serie_Id and Competition_Id are the optional owner
            // links that many tables here share.
            CreateTable(
                "dbo.Classes",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Order = c.Int(nullable: false),
                        Name = c.String(maxLength: 4000),
                        Gender = c.Int(nullable: false),
                        Short = c.String(maxLength: 4000),
                        Start = c.Int(nullable: false),
                        End = c.Int(nullable: false),
                        Official = c.Boolean(nullable: false),
                        Serie_Id = c.Int(),
                        Competition_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Holds only a name besides the common columns. Its classes are listed through
            // dbo.CategoryClasses rather than by a column here, so one class can sit in several
            // categories.
            CreateTable(
                "dbo.Categories",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Name = c.String(maxLength: 4000),
                        Serie_Id = c.Int(),
                        Competition_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Each row is wide: the Contact_, Organisation_, Entry_, TecDelegate_ and Printing_
            // groups are flattened into prefixed columns, all optional strings. Counts and times
            // such as Roundlanes, Sprintlanes, Callroomtime_hurdle and the Registrationtime_
            // columns are required integers, and Start, End and Entrydate are required dates.
            // Unlike the tables that belong to it, it has no Competition_Id, only the optional
            // Serie_Id.
            CreateTable(
                "dbo.Competitions",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Start = c.DateTime(nullable: false),
                        End = c.DateTime(nullable: false),
                        DetailedExecution = c.Boolean(nullable: false),
                        Country = c.String(maxLength: 4000),
                        Environment = c.Int(nullable: false),
                        Name = c.String(maxLength: 4000),
                        Town = c.String(maxLength: 4000),
                        LocationName = c.String(maxLength: 4000),
                        Regulation = c.Int(nullable: false),
                        Area = c.String(maxLength: 4000),
                        State = c.String(maxLength: 4000),
                        Contact_Organisation = c.String(maxLength: 4000),
                        District = c.String(maxLength: 4000),
                        Jurymembers = c.Int(nullable: false),
                        Managementpersons = c.Int(nullable: false),
                        Street = c.String(maxLength: 4000),
                        Workers = c.Int(nullable: false),
                        Zip = c.String(maxLength: 4000),
                        Contact_Country = c.String(maxLength: 4000),
                        Contact_Street = c.String(maxLength: 4000),
                        Contact_Town = c.String(maxLength: 4000),
                        Contact_Zip = c.String(maxLength: 4000),
                        Contact_Firstname = c.String(maxLength: 4000),
                        Contact_Lastname = c.String(maxLength: 4000),
                        Organisation_Firstname = c.String(maxLength: 4000),
                        Organisation_Lastname = c.String(maxLength: 4000),
                        Printing_text_left = c.String(maxLength: 4000),
                        Roundlanes = c.Int(nullable: false),
                        Sprintlanes = c.Int(nullable: false),
                        TecDelegate_Firstname = c.String(maxLength: 4000),
                        TecDelegate_Lastname = c.String(maxLength: 4000),
                        Comments = c.String(maxLength: 4000),
                        Contact_Mail = c.String(maxLength: 4000),
                        Contact_Tel = c.String(maxLength: 4000),
                        Entrydate = c.DateTime(nullable: false),
                        Organisation_Town = c.String(maxLength: 4000),
                        Printing_image_right = c.String(maxLength: 4000),
                        Printing_image_underFooter = c.String(maxLength: 4000),
                        TecDelegate_Town = c.String(maxLength: 4000),
                        Apparatuscheckmanufacturer = c.String(maxLength: 4000),
                        Contact_Web = c.String(maxLength: 4000),
                        Organisation_Country = c.String(maxLength: 4000),
                        Organisation_Street = c.String(maxLength: 4000),
                        Organisation_Zip = c.String(maxLength: 4000),
                        Printing_image_center = c.String(maxLength: 4000),
                        Printing_image_left = c.String(maxLength: 4000),
                        Printing_image_overHeader = c.String(maxLength: 4000),
                        Printing_image_top = c.String(maxLength: 4000),
                        Printing_text_right = c.String(maxLength: 4000),
                        Scalemanufacturer = c.String(maxLength: 4000),
                        TecDelegate_Country = c.String(maxLength: 4000),
                        TecDelegate_Street = c.String(maxLength: 4000),
                        TecDelegate_Zip = c.String(maxLength: 4000),
                        Printing_text_center = c.String(maxLength: 4000),
                        Printing_text_top = c.String(maxLength: 4000),
                        Callroomtime_hurdle = c.Int(nullable: false),
                        Callroomtime_pole = c.Int(nullable: false),
                        Contact_Fax = c.String(maxLength: 4000),
                        Entry_Country = c.String(maxLength: 4000),
                        Entry_Firstname = c.String(maxLength: 4000),
                        Entry_Lastname = c.String(maxLength: 4000),
                        Entry_Mail = c.String(maxLength: 4000),
                        Entry_Street = c.String(maxLength: 4000),
                        Entry_Tel = c.String(maxLength: 4000),
                        Entry_Town = c.String(maxLength: 4000),
                        Entry_Zip = c.String(maxLength: 4000),
                        Registrationtime_multi = c.Int(nullable: false),
                        Registrationtime_pole = c.Int(nullable: false),
                        Registrationtime_run = c.Int(nullable: false),
                        Registrationtime_tech = c.Int(nullable: false),
                        Serie_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Address and contact values are optional strings, while OrganisationPercentage and
            // Townstart are required integers. Competitors, both entry tables and AeTeams point at
            // Clubs through their Club_Id columns, so a club row can't be deleted while any of
            // them still refers to it.
            CreateTable(
                "dbo.Clubs",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Name = c.String(maxLength: 4000),
                        Nation = c.String(maxLength: 4000),
                        Region = c.String(maxLength: 4000),
                        Code = c.String(maxLength: 4000),
                        Town = c.String(maxLength: 4000),
                        Area = c.String(maxLength: 4000),
                        District = c.String(maxLength: 4000),
                        Street = c.String(maxLength: 4000),
                        OrganisationPercentage = c.Int(nullable: false),
                        Zip = c.String(maxLength: 4000),
                        Fax = c.String(maxLength: 4000),
                        Mail = c.String(maxLength: 4000),
                        Tel = c.String(maxLength: 4000),
                        Townstart = c.Int(nullable: false),
                        Web = c.String(maxLength: 4000),
                        Serie_Id = c.Int(),
                        Competition_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Yob, Mob and Dob are three separate required integers rather than one date column,
            // and ShortID is a required integer next to the string Bib. Club_Id links a competitor
            // to a club directly. The entry tables carry their own Club_Id too, and nothing in the
            // schema makes the two agree.
            CreateTable(
                "dbo.Competitors",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        ShortID = c.Int(nullable: false),
                        Transpondercode = c.String(maxLength: 4000),
                        Info1 = c.String(maxLength: 4000),
                        Info2 = c.String(maxLength: 4000),
                        Hometown = c.String(maxLength: 4000),
                        Nation = c.String(maxLength: 4000),
                        Yob = c.Int(nullable: false),
                        Mob = c.Int(nullable: false),
                        Dob = c.Int(nullable: false),
                        Type = c.Int(nullable: false),
                        Code = c.String(maxLength: 4000),
                        Firstname = c.String(maxLength: 4000),
                        Lastname = c.String(maxLength: 4000),
                        Gender = c.Int(nullable: false),
                        Bib = c.String(maxLength: 4000),
                        Serie_Id = c.Int(),
                        Competition_Id = c.Int(),
                        Club_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Its first columns repeat those of dbo.SingleEntries, with the same names, order and
            // types from State through BradaTroId. They are followed by MultiPoints,
            // Qualification, Record and the entry's own links. Roundrank, Classrank and
            // Alternativerank may be null, EntryValue, Seasonbest and Personalbest are required
            // doubles, and EntryValueMoment is the only optional date.
            CreateTable(
                "dbo.MultiEntries",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        State = c.Int(nullable: false),
                        Start = c.Boolean(nullable: false),
                        Comment = c.String(maxLength: 4000),
                        ShortID = c.Int(nullable: false),
                        Roundrank = c.Int(),
                        Type = c.Int(nullable: false),
                        EntryValue = c.Double(nullable: false),
                        Seasonbest = c.Double(nullable: false),
                        Personalbest = c.Double(nullable: false),
                        Classrank = c.Int(),
                        Alternativerank = c.Int(),
                        Info = c.String(maxLength: 4000),
                        EntryValueMoment = c.DateTime(),
                        EntryValueLocation = c.String(maxLength: 4000),
                        EntryValueEnvironment = c.Int(nullable: false),
                        EntryValueIsManual = c.Boolean(nullable: false),
                        Fee = c.Int(nullable: false),
                        RedCard = c.Boolean(nullable: false),
                        Warning = c.Boolean(nullable: false),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        MultiPoints = c.Double(nullable: false),
                        Qualification = c.String(maxLength: 4000),
                        Record = c.String(maxLength: 4000),
                        Competitor_Id = c.Int(),
                        Club_Id = c.Int(),
                        Class_Id = c.Int(),
                        Serie_Id = c.Int(),
                        Squad_Id = c.Int(),
                        Round_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Each row holds one required Points value and may point at a single entry, a multi
            // entry or both. Both links are optional, so the database requires neither.
            CreateTable(
                "dbo.MultiPoints",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Points = c.Double(nullable: false),
                        Serie_Id = c.Int(),
                        SingleEntry_Id = c.Int(),
                        MultiEntry_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Series has no link of its own, yet most other tables point their optional Serie_Id
            // at it. None of those keys cascades, so a series row can be deleted only after every
            // row referring to it has had Serie_Id cleared or been removed.
            CreateTable(
                "dbo.Series",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Name = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => t.Id);

            // AlternativeEvaluation_Id is required here while MultiEntry_Id may be null, so every
            // row belongs to an evaluation. The Record_ columns follow the pattern of dbo.AeTeams,
            // with only Record_RecordGuid required, and there is no ObjId.
            CreateTable(
                "dbo.AlternativeEvaluationMultiEntries",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        AlternativeEvaluation_Id = c.Int(nullable: false),
                        Serie_Id = c.Int(),
                        Record_RecordGuid = c.Guid(nullable: false),
                        Record_Place = c.String(maxLength: 4000),
                        Record_Competition = c.String(maxLength: 4000),
                        Record_Nr = c.Int(),
                        Record_Year = c.Int(),
                        Record_Points = c.Int(),
                        MultiEntry_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Same shape as dbo.AlternativeEvaluationMultiEntries, with SingleEntry_Id in place of
            // MultiEntry_Id.
            CreateTable(
                "dbo.AlternativeEvaluationSingleEntries",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        AlternativeEvaluation_Id = c.Int(nullable: false),
                        Serie_Id = c.Int(),
                        Record_RecordGuid = c.Guid(nullable: false),
                        Record_Place = c.String(maxLength: 4000),
                        Record_Competition = c.String(maxLength: 4000),
                        Record_Nr = c.Int(),
                        Record_Year = c.Int(),
                        Record_Points = c.Int(),
                        SingleEntry_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // After the columns shared with dbo.MultiEntries come those only single entries have.
            // HeatPosition and HeatSubPosition are required integers, and Grouprank may be null.
            // ReactionTime is a decimal with two places, so a value such as 0.137 is stored with
            // two decimals. DropStartlistAsJson is capped at 4000 characters like the other
            // strings. Startheight_Id points at dbo.Heights and HeatGroup_Id at dbo.Heatgroups;
            // both are optional.
            CreateTable(
                "dbo.SingleEntries",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        State = c.Int(nullable: false),
                        Start = c.Boolean(nullable: false),
                        Comment = c.String(maxLength: 4000),
                        ShortID = c.Int(nullable: false),
                        Roundrank = c.Int(),
                        Type = c.Int(nullable: false),
                        EntryValue = c.Double(nullable: false),
                        Seasonbest = c.Double(nullable: false),
                        Personalbest = c.Double(nullable: false),
                        Classrank = c.Int(),
                        Alternativerank = c.Int(),
                        Info = c.String(maxLength: 4000),
                        EntryValueMoment = c.DateTime(),
                        EntryValueLocation = c.String(maxLength: 4000),
                        EntryValueEnvironment = c.Int(nullable: false),
                        EntryValueIsManual = c.Boolean(nullable: false),
                        Fee = c.Int(nullable: false),
                        RedCard = c.Boolean(nullable: false),
                        Warning = c.Boolean(nullable: false),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Evaluating = c.String(maxLength: 4000),
                        Pending = c.Boolean(nullable: false),
                        HeatSubPosition = c.Int(nullable: false),
                        HeatPosition = c.Int(nullable: false),
                        DropStartlistAsJson = c.String(maxLength: 4000),
                        IsQualificationOverridden = c.Boolean(nullable: false),
                        Stand = c.Double(nullable: false),
                        Grouprank = c.Int(),
                        IsGroupRankOverridden = c.Boolean(nullable: false),
                        ReactionTime = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Compunction = c.Boolean(nullable: false),
                        OnlineDiscount = c.Boolean(nullable: false),
                        Record = c.String(maxLength: 4000),
                        Qualification = c.String(maxLength: 4000),
                        Startheight_Id = c.Int(),
                        Serie_Id = c.Int(),
                        Round_Id = c.Int(),
                        Squad_Id = c.Int(),
                        HeatGroup_Id = c.Int(),
                        Competitor_Id = c.Int(),
                        Club_Id = c.Int(),
                        Class_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Wind is an optional two-place decimal, so a heat group can be stored without a
            // reading, whereas UnofficialWinnerTime is a required double. Time_Serialize and
            // EndTime_Serialize are required 64-bit integers. Startweather_Id and Endweather_Id
            // both point at dbo.Weathers, while Weathers points back through HeatGroup_Id, so the
            // two tables reference each other.
            CreateTable(
                "dbo.Heatgroups",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Size = c.Int(nullable: false),
                        HeatNr = c.Int(nullable: false),
                        Wind = c.Decimal(precision: 18, scale: 2),
                        State = c.Int(nullable: false),
                        Name = c.String(maxLength: 4000),
                        CurrentTry = c.Int(nullable: false),
                        NextTry = c.Int(nullable: false),
                        UnofficialWinnerTime = c.Double(nullable: false),
                        ValidType = c.Int(),
                        ValidComment = c.String(maxLength: 4000),
                        Time_Serialize = c.Long(nullable: false),
                        EndTime_Serialize = c.Long(nullable: false),
                        Startweather_Id = c.Int(),
                        Squad_Id = c.Int(),
                        Serie_Id = c.Int(),
                        Round_Id = c.Int(),
                        Endweather_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Temperature, Humidity and Pressure are required doubles and Type a required integer.
            // HeatGroup_Id leads back to the heat group, and Heatgroups also points here. Neither
            // row can therefore be deleted while the other still refers to it, unless one link is
            // cleared first.
            CreateTable(
                "dbo.Weathers",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Temperature = c.Double(nullable: false),
                        Humidity = c.Double(nullable: false),
                        Pressure = c.Double(nullable: false),
                        Type = c.Int(nullable: false),
                        Serie_Id = c.Int(),
                        HeatGroup_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Value is a two-place decimal and Order a required integer, and IsJumpOff and
            // ImportJumpOff are required. Heights belong to a heat group through HeatGroup_Id, and
            // both dbo.Result.Height_Id and dbo.SingleEntries.Startheight_Id point here.
            CreateTable(
                "dbo.Heights",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Order = c.Int(nullable: false),
                        Value = c.Decimal(nullable: false, precision: 18, scale: 2),
                        IsJumpOff = c.Boolean(nullable: false),
                        ImportJumpOff = c.Int(nullable: false),
                        Serie_Id = c.Int(),
                        HeatGroup_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // The table name is singular. Each row stores one Value as a double with its required
            // Order, Resolution and Type. Wind may be null and Highjumptries is an optional
            // string. Entry_Id ties a result to a single entry and Height_Id to a height, both
            // optional at the database level.
            CreateTable(
                "dbo.Result",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Value = c.Double(nullable: false),
                        Highjumptries = c.String(maxLength: 4000),
                        Wind = c.Decimal(precision: 18, scale: 2),
                        Order = c.Int(nullable: false),
                        Resolution = c.Int(nullable: false),
                        Type = c.Int(nullable: false),
                        Serie_Id = c.Int(),
                        Height_Id = c.Int(),
                        Entry_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Each required TimeValue double may be tied to its intermediate time, its heat group
            // and its single entry, each through an optional link.
            CreateTable(
                "dbo.IntermediateTimeValues",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        TimeValue = c.Double(nullable: false),
                        Serie_Id = c.Int(),
                        IntermediateTime_Id = c.Int(),
                        HeatGroup_Id = c.Int(),
                        Entry_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // TimeStops and Round are required and Channel is an optional string. Event_Id
            // attaches the intermediate time to an event, and dbo.IntermediateTimeValues points
            // back through IntermediateTime_Id.
            CreateTable(
                "dbo.IntermediateTimes",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Order = c.Int(nullable: false),
                        Name = c.String(maxLength: 4000),
                        Type = c.Int(nullable: false),
                        Channel = c.String(maxLength: 4000),
                        TimeStops = c.Boolean(nullable: false),
                        Round = c.Int(nullable: false),
                        Serie_Id = c.Int(),
                        Event_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Most settings are required integers, flags or doubles, such as MaxStarts,
            // EvaluatedMembers, CourseLength, UseMasterFactors and Day. The cup point lists,
            // ValueFormat and PointsString are optional strings. MultiParent_Id points at a row of
            // this same table, so an event can hang under another event. That link is optional,
            // and Competition_Id ties the event to its competition.
            CreateTable(
                "dbo.Events",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Type = c.Int(nullable: false),
                        Short = c.String(maxLength: 4000),
                        Name = c.String(maxLength: 4000),
                        IsRelayEvent = c.Boolean(nullable: false),
                        CourseLength = c.Double(nullable: false),
                        ValueFormat = c.String(maxLength: 4000),
                        AvailableLanes = c.Int(nullable: false),
                        Order = c.Int(nullable: false),
                        Discipline = c.String(maxLength: 4000),
                        SetMode = c.Int(nullable: false),
                        EvaluationType = c.Int(nullable: false),
                        MaxStarts = c.Int(nullable: false),
                        EvaluatedMembers = c.Int(nullable: false),
                        ShortID = c.Int(nullable: false),
                        MaxMembers = c.Int(nullable: false),
                        EvaluateFirstRound = c.Boolean(nullable: false),
                        Callroomtime = c.Int(nullable: false),
                        CupPointsRelay = c.String(maxLength: 4000),
                        CupPointsSingle = c.String(maxLength: 4000),
                        CupFemaleScratchResultCount = c.Int(nullable: false),
                        CupMaleScratchResultCount = c.Int(nullable: false),
                        CupScratchResultCount = c.Int(nullable: false),
                        UseCupScratchResultRelay = c.Boolean(nullable: false),
                        FemaleMembers = c.Int(nullable: false),
                        MaleMembers = c.Int(nullable: false),
                        Official = c.Boolean(nullable: false),
                        SplitCupPoints = c.Boolean(nullable: false),
                        Wind = c.Boolean(nullable: false),
                        InternationalShort = c.String(maxLength: 4000),
                        PointtableId = c.String(maxLength: 4000),
                        BreakToAwardCeremony = c.Int(nullable: false),
                        MinRelayMembers = c.Int(nullable: false),
                        UseMasterFactors = c.Boolean(nullable: false),
                        Day = c.Int(nullable: false),
                        EvaluatedRelays = c.Int(nullable: false),
                        EstimatedMembers = c.Int(nullable: false),
                        PointsString = c.String(maxLength: 4000),
                        Serie_Id = c.Int(),
                        MultiParent_Id = c.Int(),
                        Competition_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Parent_Id and Child_Id are required, and both point at dbo.Events, so a row can't be
            // saved without naming two existing events. Serie_Id and Competition_Id are optional,
            // and Order is a required integer.
            CreateTable(
                "dbo.Subevents",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Order = c.Int(nullable: false),
                        Serie_Id = c.Int(),
                        Parent_Id = c.Int(nullable: false),
                        Competition_Id = c.Int(),
                        Child_Id = c.Int(nullable: false),
                        Event_Id1 = c.Int(),
                        Event_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Pairs one event with one class and holds their shared settings. Best, Worst and
            // MinValue are required doubles, and Weight and Height are two-place decimals beside
            // the HasWeight and HasHeight flags. Event_Id and Class_Id are both optional, so the
            // database accepts a row missing either side. dbo.Fees and dbo.Records point here.
            CreateTable(
                "dbo.EventsClasses",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Order = c.Int(nullable: false),
                        HasHeight = c.Boolean(nullable: false),
                        HasWeight = c.Boolean(nullable: false),
                        Best = c.Double(nullable: false),
                        Worst = c.Double(nullable: false),
                        Official = c.Boolean(nullable: false),
                        MinValue = c.Double(nullable: false),
                        Wind = c.Boolean(nullable: false),
                        Weight = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Height = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Serie_Id = c.Int(),
                        Event_Id = c.Int(),
                        Competition_Id = c.Int(),
                        Class_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Value is a required double and Type a required integer. The link column is the
            // singular EventClass_Id, pointing at dbo.EventsClasses.
            CreateTable(
                "dbo.Fees",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Value = c.Double(nullable: false),
                        Type = c.Int(nullable: false),
                        Serie_Id = c.Int(),
                        EventClass_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // A record may be linked to a multi entry (MultiEntry_Id), a single entry (Entry_Id),
            // an EventsClasses row and a competition, all optional. Date and Value are required
            // and Wind may be null. Type, SubType and Priority are required integers.
            // CompetitorName and CompetitorNation are stored as text here, since the table has no
            // link to dbo.Competitors.
            CreateTable(
                "dbo.Records",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        EventShortInternational = c.String(maxLength: 4000),
                        TypeValue = c.String(maxLength: 4000),
                        EventShort = c.String(maxLength: 4000),
                        Value = c.Double(nullable: false),
                        Gender = c.Int(nullable: false),
                        ClassShort = c.String(maxLength: 4000),
                        CompetitorNation = c.String(maxLength: 4000),
                        Wind = c.Decimal(precision: 18, scale: 2),
                        Date = c.DateTime(nullable: false),
                        Environment = c.Int(nullable: false),
                        MultiEntry_Id = c.Int(),
                        EventsClasses_Id = c.Int(),
                        Serie_Id = c.Int(),
                        Entry_Id = c.Int(),
                        Competition_Id = c.Int(),
                        Description = c.String(maxLength: 4000),
                        Type = c.Int(nullable: false),
                        SubType = c.Int(nullable: false),
                        Shortname = c.String(maxLength: 4000),
                        Name = c.String(maxLength: 4000),
                        Priority = c.Int(nullable: false),
                        Shortcode = c.String(maxLength: 4000),
                        CompetitorName = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => t.Id);

            // Carries only Code and Name besides the common columns. Its events and alternative
            // evaluations are listed through dbo.EvaluationGroupEvents and
            // dbo.EvaluationGroupAlternativeEvaluations.
            CreateTable(
                "dbo.EvaluationGroups",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Code = c.String(maxLength: 4000),
                        Name = c.String(maxLength: 4000),
                        Competition_Id = c.Int(),
                        Serie_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Date, Order, State, Type, Tries, CountedTries, BestofHeat, Fastest and
            // MinCompetitors are required, while Startlist_FreeInnerlane and Startlist_Heatorder
            // may be null. ValidType is required here but optional in dbo.Heatgroups.
            // Time_Serialize and EndTime_Serialize are 64-bit integers as in Heatgroups. Event_Id
            // attaches the round to its event, and heat groups, entries and RoundSquads point back
            // through Round_Id.
            CreateTable(
                "dbo.Rounds",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Order = c.Int(nullable: false),
                        ValidType = c.Int(nullable: false),
                        ValidComment = c.String(maxLength: 4000),
                        Startlist_FreeInnerlane = c.Boolean(),
                        Startlist_Heatorder = c.Int(),
                        ActualEditing = c.Int(nullable: false),
                        IsInActive = c.Boolean(nullable: false),
                        Name = c.String(maxLength: 4000),
                        Short = c.String(maxLength: 4000),
                        Date = c.DateTime(nullable: false),
                        EndTime_Serialize = c.Long(nullable: false),
                        Locked = c.Boolean(nullable: false),
                        State = c.Int(nullable: false),
                        Time_Serialize = c.Long(nullable: false),
                        Type = c.Int(nullable: false),
                        Tries = c.Int(nullable: false),
                        CountedTries = c.Int(nullable: false),
                        BestofHeat = c.Int(nullable: false),
                        Fastest = c.Int(nullable: false),
                        MinCompetitors = c.Int(nullable: false),
                        MinValue = c.Double(nullable: false),
                        Serie_Id = c.Int(),
                        Event_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Each row pairs a round with a squad start through the optional Round_Id and
            // SquadStart_Id. It has its own identity Id rather than a two-column key, so the
            // database itself does not keep a pair from appearing twice.
            CreateTable(
                "dbo.RoundSquads",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        SquadStart_Id = c.Int(),
                        Serie_Id = c.Int(),
                        Round_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Count is an optional string while Number is a required integer, and IsEnabled and
            // State are required. Heat groups, single entries, multi entries and RoundSquads point
            // here through their Squad_Id or SquadStart_Id columns.
            CreateTable(
                "dbo.SquadStarts",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        IsEnabled = c.Boolean(nullable: false),
                        Name = c.String(maxLength: 4000),
                        Count = c.String(maxLength: 4000),
                        Number = c.Int(nullable: false),
                        Serie_Id = c.Int(),
                        Competition_Id = c.Int(),
                        Time_Serialize = c.Long(nullable: false),
                        State = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);

            // Order is required. The links to a single entry, a multi entry and a competitor are
            // all optional, so the database accepts a member row tied to any of them or to none.
            CreateTable(
                "dbo.RelayMembers",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Order = c.Int(nullable: false),
                        SingleEntry_Id = c.Int(),
                        Serie_Id = c.Int(),
                        MultiEntry_Id = c.Int(),
                        Competitor_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Each Value is an optional string of up to 4000 characters, attached to an
            // alternative evaluation through AlternativeEvaluation_Id.
            CreateTable(
                "dbo.AlternativeEvaluationValues",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Value = c.String(maxLength: 4000),
                        Serie_Id = c.Int(),
                        AlternativeEvaluation_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // IsChecked and Multiplicator are required. The event link is named Evt_Id, beside
            // optional links to a single entry (Entry_Id), a multi entry and a competition.
            CreateTable(
                "dbo.EventItems",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        IsChecked = c.Boolean(nullable: false),
                        Multiplicator = c.Double(nullable: false),
                        Serie_Id = c.Int(),
                        MultiEntry_Id = c.Int(),
                        Evt_Id = c.Int(),
                        Entry_Id = c.Int(),
                        Competition_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // Holds only Name and a required Order besides the common columns and the optional
            // series and competition links.
            CreateTable(
                "dbo.Sessions",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Name = c.String(maxLength: 4000),
                        Order = c.Int(nullable: false),
                        Serie_Id = c.Int(),
                        Competition_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);

            // RecordType is a required integer and RecordTypeValue an optional string.
            // TVRecordTime, ViewCIS, PrintRecord and TVRecord are required booleans.
            CreateTable(
                "dbo.TrackingRecordItems",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        RecordType = c.Int(nullable: false),
                        Serie_Id = c.Int(),
                        Competition_Id = c.Int(),
                        TVRecordTime = c.Boolean(nullable: false),
                        ViewCIS = c.Boolean(nullable: false),
                        PrintRecord = c.Boolean(nullable: false),
                        TVRecord = c.Boolean(nullable: false),
                        RecordTypeValue = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => t.Id);

            // Takes part in no foreign key at all. ReferenceObject holds the guid of the row a
            // line belongs to, and since no key checks it, a line can outlive that row. Key is the
            // only string in Up that must be filled. Value is the only string without a length
            // limit, so it gets the provider's unbounded text type. AllowNetworkSync is a required
            // flag.
            CreateTable(
                "dbo.GenericStoreLines",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        AllowNetworkSync = c.Boolean(nullable: false),
                        Key = c.String(nullable: false, maxLength: 4000),
                        Value = c.String(),
                        ObjId = c.Guid(nullable: false),
                        ReferenceObject = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id);

            // This and the five link tables below have no Id. Their primary key is the pair of
            // ids, so each pair can be stored once and both columns are required. Each column also
            // gets a foreign key and an index further down.
            CreateTable(
                "dbo.ClassAlternativeEvaluations",
                c => new
                    {
                        AlternativeEvaluation_Id = c.Int(nullable: false),
                        Class_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.AlternativeEvaluation_Id, t.Class_Id });

            // Lets one class belong to several categories and one category hold several classes;
            // the key lists Class_Id first.
            CreateTable(
                "dbo.CategoryClasses",
                c => new
                    {
                        Class_Id = c.Int(nullable: false),
                        Category_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Class_Id, t.Category_Id });

            // Pairs events with alternative evaluations, one row per pair, with
            // AlternativeEvaluation_Id leading the key.
            CreateTable(
                "dbo.EventAlternativeEvaluations",
                c => new
                    {
                        AlternativeEvaluation_Id = c.Int(nullable: false),
                        Event_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.AlternativeEvaluation_Id, t.Event_Id });

            // Pairs evaluation groups with alternative evaluations, one row per pair.
            CreateTable(
                "dbo.EvaluationGroupAlternativeEvaluations",
                c => new
                    {
                        AlternativeEvaluation_Id = c.Int(nullable: false),
                        EvaluationGroup_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.AlternativeEvaluation_Id, t.EvaluationGroup_Id });

            // Pairs evaluation groups with events, one row per pair, with Event_Id leading the
            // key.
            CreateTable(
                "dbo.EvaluationGroupEvents",
                c => new
                    {
                        Event_Id = c.Int(nullable: false),
                        EvaluationGroup_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.Event_Id, t.EvaluationGroup_Id });

            // The key lists AeTeam_Id before MultiEntry_Id although the columns are declared the
            // other way round. Lookups by team can use the primary key, and the separate
            // MultiEntry_Id index below serves the other direction.
            CreateTable(
                "dbo.MultiEntryAeTeams",
                c => new
                    {
                        MultiEntry_Id = c.Int(nullable: false),
                        AeTeam_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.AeTeam_Id, t.MultiEntry_Id });

            // Each foreign key here keeps the Entity Framework default of no cascading delete, so
            // the database refuses to delete a referenced row. For example, deleting a dbo.Clubs
            // row fails while an AeTeams row still holds that club's Id in Club_Id, until that
            // value is cleared or the team row removed. Keys come only after all tables exist,
            // because many point at tables created later, as this first one does: dbo.Clubs is
            // created after dbo.AeTeams.
            AddForeignKey("dbo.AeTeams", "Club_Id", "dbo.Clubs", "Id");
            AddForeignKey("dbo.AeTeams", "AlternativeEvaluation_Id", "dbo.AlternativeEvaluation", "Id");
            AddForeignKey("dbo.EvaluationGroups", "Competition_Id", "dbo.Competitions", "Id");
            // Both columns of each link table get a key, so a pair can only name an existing team
            // and an existing multi entry.
            AddForeignKey("dbo.MultiEntryAeTeams", "AeTeam_Id", "dbo.AeTeams", "Id");
            AddForeignKey("dbo.MultiEntryAeTeams", "MultiEntry_Id", "dbo.MultiEntries", "Id");
            AddForeignKey("dbo.Records", "MultiEntry_Id", "dbo.MultiEntries", "Id");
            AddForeignKey("dbo.MultiEntries", "Competitor_Id", "dbo.Competitors", "Id");
            AddForeignKey("dbo.MultiEntries", "Club_Id", "dbo.Clubs", "Id");
            AddForeignKey("dbo.MultiEntries", "Class_Id", "dbo.Classes", "Id");
            AddForeignKey("dbo.TrackingRecordItems", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.TrackingRecordItems", "Competition_Id", "dbo.Competitions", "Id");
            AddForeignKey("dbo.Sessions", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.Sessions", "Competition_Id", "dbo.Competitions", "Id");
            AddForeignKey("dbo.MultiPoints", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.MultiEntries", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.EventItems", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.EventItems", "MultiEntry_Id", "dbo.MultiEntries", "Id");
            AddForeignKey("dbo.EventItems", "Evt_Id", "dbo.Events", "Id");
            // Entry_Id points at dbo.SingleEntries here. The same column name does so in
            // dbo.Records, dbo.Result and dbo.IntermediateTimeValues.
            AddForeignKey("dbo.EventItems", "Entry_Id", "dbo.SingleEntries", "Id");
            AddForeignKey("dbo.EventItems", "Competition_Id", "dbo.Competitions", "Id");
            AddForeignKey("dbo.Competitors", "Serie_Id", "dbo.Series", "Id");
            // Serie_Id is nullable, so a competition without a series is allowed; the key only
            // checks values that are set.
            AddForeignKey("dbo.Competitions", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.Clubs", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.Classes", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.Categories", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.AlternativeEvaluationValues", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.AlternativeEvaluationValues", "AlternativeEvaluation_Id", "dbo.AlternativeEvaluation", "Id");
            // Startheight_Id ties an entry to a row of dbo.Heights, which itself belongs to a heat
            // group.
            AddForeignKey("dbo.SingleEntries", "Startheight_Id", "dbo.Heights", "Id");
            AddForeignKey("dbo.SingleEntries", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.RelayMembers", "SingleEntry_Id", "dbo.SingleEntries", "Id");
            AddForeignKey("dbo.RelayMembers", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.RelayMembers", "MultiEntry_Id", "dbo.MultiEntries", "Id");
            AddForeignKey("dbo.RelayMembers", "Competitor_Id", "dbo.Competitors", "Id");
            AddForeignKey("dbo.MultiPoints", "SingleEntry_Id", "dbo.SingleEntries", "Id");
            // Heatgroups gets two keys into dbo.Weathers, for the start weather here and the end
            // weather further down. Together with dbo.Weathers.HeatGroup_Id they form a cycle,
            // which is why every table is created before any key.
            AddForeignKey("dbo.Heatgroups", "Startweather_Id", "dbo.Weathers", "Id");
            AddForeignKey("dbo.Heatgroups", "Squad_Id", "dbo.SquadStarts", "Id");
            AddForeignKey("dbo.Heatgroups", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.IntermediateTimeValues", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.IntermediateTimeValues", "IntermediateTime_Id", "dbo.IntermediateTimes", "Id");
            AddForeignKey("dbo.IntermediateTimes", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.Events", "Serie_Id", "dbo.Series", "Id");
            // Single entries, multi entries, heat groups and round squads all hang under
            // dbo.Rounds through Round_Id. A round can therefore only be removed after those rows
            // are detached or removed.
            AddForeignKey("dbo.SingleEntries", "Round_Id", "dbo.Rounds", "Id");
            AddForeignKey("dbo.Rounds", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.SingleEntries", "Squad_Id", "dbo.SquadStarts", "Id");
            AddForeignKey("dbo.SquadStarts", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.RoundSquads", "SquadStart_Id", "dbo.SquadStarts", "Id");
            AddForeignKey("dbo.MultiEntries", "Squad_Id", "dbo.SquadStarts", "Id");
            AddForeignKey("dbo.SquadStarts", "Competition_Id", "dbo.Competitions", "Id");
            AddForeignKey("dbo.RoundSquads", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.RoundSquads", "Round_Id", "dbo.Rounds", "Id");
            AddForeignKey("dbo.MultiEntries", "Round_Id", "dbo.Rounds", "Id");
            AddForeignKey("dbo.Heatgroups", "Round_Id", "dbo.Rounds", "Id");
            AddForeignKey("dbo.Rounds", "Event_Id", "dbo.Events", "Id");
            // This key points dbo.Events at itself: MultiParent_Id must hold the Id of an existing
            // event, or null.
            AddForeignKey("dbo.Events", "MultiParent_Id", "dbo.Events", "Id");
            AddForeignKey("dbo.IntermediateTimes", "Event_Id", "dbo.Events", "Id");
            AddForeignKey("dbo.EvaluationGroups", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.EvaluationGroupEvents", "Event_Id", "dbo.Events", "Id");
            AddForeignKey("dbo.EvaluationGroupEvents", "EvaluationGroup_Id", "dbo.EvaluationGroups", "Id");
            AddForeignKey("dbo.EvaluationGroupAlternativeEvaluations", "AlternativeEvaluation_Id", "dbo.AlternativeEvaluation", "Id");
            AddForeignKey("dbo.EvaluationGroupAlternativeEvaluations", "EvaluationGroup_Id", "dbo.EvaluationGroups", "Id");
            AddForeignKey("dbo.EventsClasses", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.Records", "EventsClasses_Id", "dbo.EventsClasses", "Id");
            AddForeignKey("dbo.Records", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.Records", "Entry_Id", "dbo.SingleEntries", "Id");
            AddForeignKey("dbo.Records", "Competition_Id", "dbo.Competitions", "Id");
            AddForeignKey("dbo.Fees", "Serie_Id", "dbo.Series", "Id");
            // EventClass_Id must name an existing dbo.EventsClasses row whenever it is set.
            AddForeignKey("dbo.Fees", "EventClass_Id", "dbo.EventsClasses", "Id");
            AddForeignKey("dbo.EventsClasses", "Event_Id", "dbo.Events", "Id");
            AddForeignKey("dbo.EventsClasses", "Competition_Id", "dbo.Competitions", "Id");
            AddForeignKey("dbo.EventsClasses", "Class_Id", "dbo.Classes", "Id");
            AddForeignKey("dbo.Events", "Competition_Id", "dbo.Competitions", "Id");
            AddForeignKey("dbo.Subevents", "Serie_Id", "dbo.Series", "Id");
            // Parent_Id and Child_Id are required, so with these keys every Subevents row names
            // two existing events. Neither event can be deleted while that row remains.
            AddForeignKey("dbo.Subevents", "Parent_Id", "dbo.Events", "Id");
            AddForeignKey("dbo.Subevents", "Competition_Id", "dbo.Competitions", "Id");
            AddForeignKey("dbo.Subevents", "Child_Id", "dbo.Events", "Id");
            AddForeignKey("dbo.Subevents", "Event_Id", "dbo.Events", "Id");
            AddForeignKey("dbo.Subevents", "Event_Id1", "dbo.Events", "Id");
            AddForeignKey("dbo.EventAlternativeEvaluations", "AlternativeEvaluation_Id", "dbo.AlternativeEvaluation", "Id");
            AddForeignKey("dbo.EventAlternativeEvaluations", "Event_Id", "dbo.Events", "Id");
            AddForeignKey("dbo.IntermediateTimeValues", "HeatGroup_Id", "dbo.Heatgroups", "Id");
            AddForeignKey("dbo.IntermediateTimeValues", "Entry_Id", "dbo.SingleEntries", "Id");
            AddForeignKey("dbo.Heights", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.Result", "Serie_Id", "dbo.Series", "Id");
            // A result can reference the height it was made at, and that height can't be deleted
            // while a result still points at it.
            AddForeignKey("dbo.Result", "Height_Id", "dbo.Heights", "Id");
            AddForeignKey("dbo.Result", "Entry_Id", "dbo.SingleEntries", "Id");
            AddForeignKey("dbo.Heights", "HeatGroup_Id", "dbo.Heatgroups", "Id");
            AddForeignKey("dbo.SingleEntries", "HeatGroup_Id", "dbo.Heatgroups", "Id");
            // This second link into dbo.Weathers closes the cycle started by Startweather_Id. To
            // delete a heat group and its weather rows, the links in one direction must be cleared
            // first.
            AddForeignKey("dbo.Heatgroups", "Endweather_Id", "dbo.Weathers", "Id");
            AddForeignKey("dbo.Weathers", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.Weathers", "HeatGroup_Id", "dbo.Heatgroups", "Id");
            AddForeignKey("dbo.AlternativeEvaluationSingleEntries", "SingleEntry_Id", "dbo.SingleEntries", "Id");
            AddForeignKey("dbo.SingleEntries", "Competitor_Id", "dbo.Competitors", "Id");
            AddForeignKey("dbo.SingleEntries", "Club_Id", "dbo.Clubs", "Id");
            AddForeignKey("dbo.SingleEntries", "Class_Id", "dbo.Classes", "Id");
            AddForeignKey("dbo.AlternativeEvaluationSingleEntries", "Serie_Id", "dbo.Series", "Id");
            // AlternativeEvaluation_Id is required in this table, so every row must name an
            // existing alternative evaluation.
            AddForeignKey("dbo.AlternativeEvaluationSingleEntries", "AlternativeEvaluation_Id", "dbo.AlternativeEvaluation", "Id");
            AddForeignKey("dbo.AlternativeEvaluation", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.AlternativeEvaluationMultiEntries", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.AlternativeEvaluationMultiEntries", "MultiEntry_Id", "dbo.MultiEntries", "Id");
            AddForeignKey("dbo.AlternativeEvaluationMultiEntries", "AlternativeEvaluation_Id", "dbo.AlternativeEvaluation", "Id");
            AddForeignKey("dbo.MultiPoints", "MultiEntry_Id", "dbo.MultiEntries", "Id");
            // A competitor may belong to a competition and a club; both columns accept null, which
            // the keys leave unchecked.
            AddForeignKey("dbo.Competitors", "Competition_Id", "dbo.Competitions", "Id");
            AddForeignKey("dbo.Competitors", "Club_Id", "dbo.Clubs", "Id");
            AddForeignKey("dbo.Clubs", "Competition_Id", "dbo.Competitions", "Id");
            AddForeignKey("dbo.Classes", "Competition_Id", "dbo.Competitions", "Id");
            AddForeignKey("dbo.Categories", "Competition_Id", "dbo.Competitions", "Id");
            AddForeignKey("dbo.AlternativeEvaluation", "Competition_Id", "dbo.Competitions", "Id");
            // The link tables' keys come last; each column of a pair must match an existing row on
            // its side.
            AddForeignKey("dbo.CategoryClasses", "Class_Id", "dbo.Classes", "Id");
            AddForeignKey("dbo.CategoryClasses", "Category_Id", "dbo.Categories", "Id");
            AddForeignKey("dbo.ClassAlternativeEvaluations", "AlternativeEvaluation_Id", "dbo.AlternativeEvaluation", "Id");
            // This is the last key: every table and key now exists, so only indexes remain.
            AddForeignKey("dbo.ClassAlternativeEvaluations", "Class_Id", "dbo.Classes", "Id");

            // Each index is a plain non-unique index on one foreign-key column, which is what
            // CreateIndex makes by default; the keys above add no indexes themselves. Indexes let
            // the database find the rows pointing at a given parent, which the non-cascading keys
            // check whenever a parent row is deleted. Their order doesn't matter, since every
            // table already exists.
            CreateIndex("dbo.MultiEntryAeTeams", new[] { "AeTeam_Id" });
            CreateIndex("dbo.MultiEntryAeTeams", new[] { "MultiEntry_Id" });
            // Link tables get an index on each pair column, even where that column already leads
            // the primary key.
            CreateIndex("dbo.EvaluationGroupEvents", new[] { "Event_Id" });
            CreateIndex("dbo.EvaluationGroupEvents", new[] { "EvaluationGroup_Id" });
            CreateIndex("dbo.EvaluationGroupAlternativeEvaluations", new[] { "AlternativeEvaluation_Id" });
            CreateIndex("dbo.EvaluationGroupAlternativeEvaluations", new[] { "EvaluationGroup_Id" });
            CreateIndex("dbo.EventAlternativeEvaluations", new[] { "AlternativeEvaluation_Id" });
            CreateIndex("dbo.EventAlternativeEvaluations", new[] { "Event_Id" });
            CreateIndex("dbo.CategoryClasses", new[] { "Class_Id" });
            CreateIndex("dbo.CategoryClasses", new[] { "Category_Id" });
            CreateIndex("dbo.ClassAlternativeEvaluations", new[] { "AlternativeEvaluation_Id" });
            CreateIndex("dbo.ClassAlternativeEvaluations", new[] { "Class_Id" });
            CreateIndex("dbo.TrackingRecordItems", new[] { "Serie_Id" });
            CreateIndex("dbo.TrackingRecordItems", new[] { "Competition_Id" });
            CreateIndex("dbo.Sessions", new[] { "Serie_Id" });
            CreateIndex("dbo.Sessions", new[] { "Competition_Id" });
            CreateIndex("dbo.EventItems", new[] { "Serie_Id" });
            CreateIndex("dbo.EventItems", new[] { "MultiEntry_Id" });
            CreateIndex("dbo.EventItems", new[] { "Evt_Id" });
            CreateIndex("dbo.EventItems", new[] { "Entry_Id" });
            CreateIndex("dbo.EventItems", new[] { "Competition_Id" });
            CreateIndex("dbo.AlternativeEvaluationValues", new[] { "Serie_Id" });
            CreateIndex("dbo.AlternativeEvaluationValues", new[] { "AlternativeEvaluation_Id" });
            CreateIndex("dbo.RelayMembers", new[] { "SingleEntry_Id" });
            CreateIndex("dbo.RelayMembers", new[] { "Serie_Id" });
            CreateIndex("dbo.RelayMembers", new[] { "MultiEntry_Id" });
            CreateIndex("dbo.RelayMembers", new[] { "Competitor_Id" });
            CreateIndex("dbo.SquadStarts", new[] { "Serie_Id" });
            CreateIndex("dbo.SquadStarts", new[] { "Competition_Id" });
            CreateIndex("dbo.RoundSquads", new[] { "SquadStart_Id" });
            CreateIndex("dbo.RoundSquads", new[] { "Serie_Id" });
            CreateIndex("dbo.RoundSquads", new[] { "Round_Id" });
            CreateIndex("dbo.Rounds", new[] { "Serie_Id" });
            CreateIndex("dbo.Rounds", new[] { "Event_Id" });
            CreateIndex("dbo.EvaluationGroups", new[] { "Competition_Id" });
            CreateIndex("dbo.EvaluationGroups", new[] { "Serie_Id" });
            CreateIndex("dbo.Records", new[] { "MultiEntry_Id" });
            CreateIndex("dbo.Records", new[] { "EventsClasses_Id" });
            CreateIndex("dbo.Records", new[] { "Serie_Id" });
            CreateIndex("dbo.Records", new[] { "Entry_Id" });
            CreateIndex("dbo.Records", new[] { "Competition_Id" });
            CreateIndex("dbo.Fees", new[] { "Serie_Id" });
            CreateIndex("dbo.Fees", new[] { "EventClass_Id" });
            CreateIndex("dbo.EventsClasses", new[] { "Serie_Id" });
            CreateIndex("dbo.EventsClasses", new[] { "Event_Id" });
            CreateIndex("dbo.EventsClasses", new[] { "Competition_Id" });
            CreateIndex("dbo.EventsClasses", new[] { "Class_Id" });
            // Parent_Id and Child_Id get separate indexes, so Subevents rows can be found from
            // either event's side.
            CreateIndex("dbo.Subevents", new[] { "Serie_Id" });
            CreateIndex("dbo.Subevents", new[] { "Parent_Id" });
            CreateIndex("dbo.Subevents", new[] { "Competition_Id" });
            CreateIndex("dbo.Subevents", new[] { "Child_Id" });
            CreateIndex("dbo.Subevents", new[] { "Event_Id" });
            CreateIndex("dbo.Subevents", new[] { "Event_Id1" });
            CreateIndex("dbo.Events", new[] { "Serie_Id" });
            CreateIndex("dbo.Events", new[] { "MultiParent_Id" });
            CreateIndex("dbo.Events", new[] { "Competition_Id" });
            CreateIndex("dbo.IntermediateTimes", new[] { "Serie_Id" });
            CreateIndex("dbo.IntermediateTimes", new[] { "Event_Id" });
            CreateIndex("dbo.IntermediateTimeValues", new[] { "Serie_Id" });
            CreateIndex("dbo.IntermediateTimeValues", new[] { "IntermediateTime_Id" });
            CreateIndex("dbo.IntermediateTimeValues", new[] { "HeatGroup_Id" });
            CreateIndex("dbo.IntermediateTimeValues", new[] { "Entry_Id" });
            CreateIndex("dbo.Result", new[] { "Serie_Id" });
            CreateIndex("dbo.Result", new[] { "Height_Id" });
            CreateIndex("dbo.Result", new[] { "Entry_Id" });
            CreateIndex("dbo.Heights", new[] { "Serie_Id" });
            CreateIndex("dbo.Heights", new[] { "HeatGroup_Id" });
            CreateIndex("dbo.Weathers", new[] { "Serie_Id" });
            CreateIndex("dbo.Weathers", new[] { "HeatGroup_Id" });
            // Both weather columns of dbo.Heatgroups are indexed, matching its two keys into
            // dbo.Weathers.
            CreateIndex("dbo.Heatgroups", new[] { "Startweather_Id" });
            CreateIndex("dbo.Heatgroups", new[] { "Squad_Id" });
            CreateIndex("dbo.Heatgroups", new[] { "Serie_Id" });
            CreateIndex("dbo.Heatgroups", new[] { "Round_Id" });
            CreateIndex("dbo.Heatgroups", new[] { "Endweather_Id" });
            // dbo.SingleEntries gets eight indexes, one for each of its link columns, more than
            // any other table here.
            CreateIndex("dbo.SingleEntries", new[] { "Startheight_Id" });
            CreateIndex("dbo.SingleEntries", new[] { "Serie_Id" });
            CreateIndex("dbo.SingleEntries", new[] { "Round_Id" });
            CreateIndex("dbo.SingleEntries", new[] { "Squad_Id" });
            CreateIndex("dbo.SingleEntries", new[] { "HeatGroup_Id" });
            CreateIndex("dbo.SingleEntries", new[] { "Competitor_Id" });
            CreateIndex("dbo.SingleEntries", new[] { "Club_Id" });
            CreateIndex("dbo.SingleEntries", new[] { "Class_Id" });
            CreateIndex("dbo.AlternativeEvaluationSingleEntries", new[] { "SingleEntry_Id" });
            CreateIndex("dbo.AlternativeEvaluationSingleEntries", new[] { "Serie_Id" });
            CreateIndex("dbo.AlternativeEvaluationSingleEntries", new[] { "AlternativeEvaluation_Id" });
            CreateIndex("dbo.AlternativeEvaluationMultiEntries", new[] { "Serie_Id" });
            CreateIndex("dbo.AlternativeEvaluationMultiEntries", new[] { "MultiEntry_Id" });
            CreateIndex("dbo.AlternativeEvaluationMultiEntries", new[] { "AlternativeEvaluation_Id" });
            CreateIndex("dbo.MultiPoints", new[] { "Serie_Id" });
            CreateIndex("dbo.MultiPoints", new[] { "SingleEntry_Id" });
            CreateIndex("dbo.MultiPoints", new[] { "MultiEntry_Id" });
            // dbo.MultiEntries gets six indexes, the same links as dbo.SingleEntries minus
            // Startheight_Id and HeatGroup_Id.
            CreateIndex("dbo.MultiEntries", new[] { "Competitor_Id" });
            CreateIndex("dbo.MultiEntries", new[] { "Club_Id" });
            CreateIndex("dbo.MultiEntries", new[] { "Class_Id" });
            CreateIndex("dbo.MultiEntries", new[] { "Serie_Id" });
            CreateIndex("dbo.MultiEntries", new[] { "Squad_Id" });
            CreateIndex("dbo.MultiEntries", new[] { "Round_Id" });
            CreateIndex("dbo.Competitors", new[] { "Serie_Id" });
            CreateIndex("dbo.Competitors", new[] { "Competition_Id" });
            CreateIndex("dbo.Competitors", new[] { "Club_Id" });
            CreateIndex("dbo.Clubs", new[] { "Serie_Id" });
            CreateIndex("dbo.Clubs", new[] { "Competition_Id" });
            CreateIndex("dbo.Competitions", new[] { "Serie_Id" });
            CreateIndex("dbo.Categories", new[] { "Serie_Id" });
            CreateIndex("dbo.Categories", new[] { "Competition_Id" });
            CreateIndex("dbo.Classes", new[] { "Serie_Id" });
            CreateIndex("dbo.Classes", new[] { "Competition_Id" });
            CreateIndex("dbo.AlternativeEvaluation", new[] { "Serie_Id" });
            CreateIndex("dbo.AlternativeEvaluation", new[] { "Competition_Id" });
            // The last two indexes cover dbo.AeTeams, the first table created.
            CreateIndex("dbo.AeTeams", new[] { "Club_Id" });
            CreateIndex("dbo.AeTeams", new[] { "AlternativeEvaluation_Id" });
        }
    }
}
