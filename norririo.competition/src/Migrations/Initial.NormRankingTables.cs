/*
 * Creates and removes the initial database schema as an Entity Framework 6 code-based migration:
 * Up builds 41 tables and Down takes them away again. Up adds each table with CreateTable, where
 * the property names of the anonymous type become column names and the builder call on c sets each
 * column's type and nullability. It then chains the primary key, the foreign keys and the indexes
 * onto that table. Down works in three passes: first all foreign keys, then all indexes, then all
 * tables. Many tables repeat the columns acrm, value, idRecordUpdated, idRecordCreated and moment.
 * EF derives constraint and index names from the table and column names, and Down relies on those
 * derived names to find what Up created.
 */
namespace norririo.competition.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class Initial : DbMigration
    {
        /// <summary>
        /// Runs when the database is migrated forward to this migration. EF records each
        /// CreateTable, foreign key and index call as an operation and turns it into SQL for the
        /// configured provider. On SQL Server, Guid becomes uniqueidentifier, Double becomes float,
        /// Boolean becomes bit and DateTime becomes datetime. When nullable is left out, the column
        /// accepts null. Any column, key or index added or renamed here needs the same change in
        /// Down, or reverting will fail to find or remove it.
        /// </summary>
        public override void Up()
        {
            // Rows are keyed by a Guid and carry ten integer columns, value0 to value9, beside
            // value. None of these columns accepts null and none declares a default, so a raw
            // INSERT that leaves any of them out is rejected. main_id is a required Guid, but no
            // foreign key is declared for it, so the database never checks that it names an
            // existing row. name is capped at 50 characters.
            CreateTable(
                "dbo.activePartial",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        number = c.Int(nullable: false),
                        name = c.String(maxLength: 50),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                        main_id = c.Guid(nullable: false),
                        modus = c.Int(nullable: false),
                        value1 = c.Int(nullable: false),
                        value2 = c.Int(nullable: false),
                        value3 = c.Int(nullable: false),
                        value4 = c.Int(nullable: false),
                        value5 = c.Int(nullable: false),
                        value6 = c.Int(nullable: false),
                        value7 = c.Int(nullable: false),
                        value8 = c.Int(nullable: false),
                        value9 = c.Int(nullable: false),
                        value0 = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.id);
            
            // club_id is the only outgoing link. Because it is nullable, an athlete can exist
            // without a club, while the foreign key to dbo.club rejects any id that is not present
            // there. No cascade is requested, so deleting a club that athletes still reference
            // fails until their club_id is cleared or changed. The index on club_id supports both
            // listing a club's athletes and the constraint check when a club is deleted. birthday
            // and moment are required, and the text columns are capped at 4000, the largest
            // bounded nvarchar length.
            CreateTable(
                "dbo.athlete",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        birthday = c.DateTime(nullable: false),
                        doping = c.String(maxLength: 4000),
                        firstname = c.String(maxLength: 4000),
                        gender = c.Int(nullable: false),
                        info = c.String(maxLength: 4000),
                        lastname = c.String(maxLength: 4000),
                        licenceid = c.String(maxLength: 4000),
                        mobile = c.String(maxLength: 4000),
                        rfidcode = c.String(maxLength: 4000),
                        rfidcode2 = c.String(maxLength: 4000),
                        sicard = c.String(maxLength: 4000),
                        sicard2 = c.String(maxLength: 4000),
                        uciid = c.String(maxLength: 4000),
                        acrm = c.Int(nullable: false),
                        club_id = c.Guid(),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                        countryofbirth = c.String(maxLength: 4000),
                        email = c.String(maxLength: 4000),
                        home = c.String(maxLength: 4000),
                        iaafid = c.String(maxLength: 4000),
                        nationalityorig = c.String(maxLength: 4000),
                        nationalitytroy = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.club", t => t.club_id)
                .Index(t => t.club_id);
            
            // athleteentry_id is required, so every entry must name an existing athlete.
            // clubofentry_id, clubofselection_id, comment_id and round_id are optional. Both club
            // columns point at dbo.club, which yields two separate constraints, each with its own
            // index. competition_id, event_id, openentry_id, source_id and samedaykit_id are Guids
            // with no declared foreign key, so the database does not check them. bestentry,
            // bestresult and bestindoors go through the string builder, but their storeType names
            // decimal as the database type. selectionstatus is a float.
            CreateTable(
                "dbo.athleteOpenEntry",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        competition_id = c.Guid(nullable: false),
                        event_id = c.Guid(nullable: false),
                        selectionstatus = c.Double(nullable: false),
                        acrm = c.Int(nullable: false),
                        openentry_id = c.Guid(),
                        source_id = c.Guid(),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                        seed = c.Int(nullable: false),
                        notecalc = c.String(maxLength: 4000),
                        notetyped = c.String(maxLength: 4000),
                        bestthisyear = c.String(maxLength: 4000),
                        entrance = c.DateTime(nullable: false),
                        notempty = c.Boolean(nullable: false),
                        heat = c.Int(nullable: false),
                        uuid = c.String(maxLength: 4000),
                        samedaykit_id = c.Guid(),
                        relayselection = c.String(maxLength: 4000),
                        remarks = c.String(maxLength: 4000),
                        bestentry = c.String(maxLength: 18, fixedLength: true, unicode: false, storeType: "decimal"),
                        bestresult = c.String(maxLength: 18, fixedLength: true, unicode: false, storeType: "decimal"),
                        bestindoors = c.String(maxLength: 18, fixedLength: true, unicode: false, storeType: "decimal"),
                        bestresultthisyear = c.String(maxLength: 4000),
                        urlsplits = c.String(maxLength: 4000),
                        exportRotatingClapp = c.String(maxLength: 4000),
                        athleteentry_id = c.Guid(nullable: false),
                        clubofentry_id = c.Guid(),
                        clubofselection_id = c.Guid(),
                        assignedlane = c.Int(nullable: false),
                        comment_id = c.Guid(),
                        entrysetup = c.Int(nullable: false),
                        heatseeding = c.Int(nullable: false),
                        mannounce = c.Int(nullable: false),
                        teamassignment = c.Int(nullable: false),
                        round_id = c.Guid(),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.athlete", t => t.athleteentry_id)
                .ForeignKey("dbo.club", t => t.clubofentry_id)
                .ForeignKey("dbo.club", t => t.clubofselection_id)
                .ForeignKey("dbo.raceComment", t => t.comment_id)
                .ForeignKey("dbo.round", t => t.round_id)
                .Index(t => t.athleteentry_id)
                .Index(t => t.clubofentry_id)
                .Index(t => t.clubofselection_id)
                .Index(t => t.comment_id)
                .Index(t => t.round_id);
            
            // On insert, the four mark columns (indoorminmark, indoorearnmark, outdoorminmark and
            // outdoorearnmark) must all be given, because each is non-nullable with decimal as its
            // store type. The two maxperformanceumax floats, maxentriesindividual,
            // maxentriesrelay, mindelta and million are also required.
            // dbo.competitionSeries.license_id references this table through a required key, so a
            // license cannot be deleted while any series still points at it.
            CreateTable(
                "dbo.license",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        identification = c.String(maxLength: 4000),
                        million = c.Int(nullable: false),
                        name = c.String(maxLength: 4000),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                        indoorminmark = c.String(nullable: false, maxLength: 18, fixedLength: true, unicode: false, storeType: "decimal"),
                        indoorearnmark = c.String(nullable: false, maxLength: 18, fixedLength: true, unicode: false, storeType: "decimal"),
                        indoormaxperformanceumax = c.Double(nullable: false),
                        outdoorminmark = c.String(nullable: false, maxLength: 18, fixedLength: true, unicode: false, storeType: "decimal"),
                        outdoorearnmark = c.String(nullable: false, maxLength: 18, fixedLength: true, unicode: false, storeType: "decimal"),
                        outdoormaxperformanceumax = c.Double(nullable: false),
                        maxentriesindividual = c.Int(nullable: false),
                        maxentriesrelay = c.Int(nullable: false),
                        mindelta = c.Double(nullable: false),
                    })
                .PrimaryKey(t => t.id);
            
            // normeffectivefrom and normeffectiveto are both required, but no check constraint
            // relates one date to the other. automatic and checked are nullable ints, while indoor
            // must be supplied. The property is written @checked because checked is a C# keyword.
            // The @ only escapes the keyword, so the column itself is named checked. No foreign
            // key links this table to the others.
            CreateTable(
                "dbo.normlist",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        automatic = c.Int(),
                        indoor = c.Int(nullable: false),
                        name = c.String(maxLength: 4000),
                        normeffectiveto = c.DateTime(nullable: false),
                        normeffectivefrom = c.DateTime(nullable: false),
                        remarks = c.String(maxLength: 4000),
                        @checked = c.Int(),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.id);
            
            // Ten required integer columns, value0 to value9, sit beside value, and relay, range,
            // gender, indoor and outdoororemptyindoor must also be supplied. licensemode is the
            // only nullable int, and mandatory is a required bit. The norm column uses store type
            // text, a non-Unicode large-text type, so it is not bound by the 4000 limit of the
            // other strings. from and to are reserved words in T-SQL, so hand-written SQL has to
            // bracket them. competition_id, event_id and main_id are nullable Guids with no
            // declared foreign key.
            CreateTable(
                "dbo.norm",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        relay = c.Int(nullable: false),
                        range = c.Int(nullable: false),
                        identification = c.String(maxLength: 4000),
                        from = c.String(maxLength: 4000),
                        to = c.String(maxLength: 4000),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        value1 = c.Int(nullable: false),
                        value2 = c.Int(nullable: false),
                        value3 = c.Int(nullable: false),
                        value4 = c.Int(nullable: false),
                        value5 = c.Int(nullable: false),
                        value6 = c.Int(nullable: false),
                        value7 = c.Int(nullable: false),
                        value8 = c.Int(nullable: false),
                        value9 = c.Int(nullable: false),
                        value0 = c.Int(nullable: false),
                        competition_id = c.Guid(),
                        event_id = c.Guid(),
                        gender = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                        main_id = c.Guid(),
                        indoor = c.Int(nullable: false),
                        licensemode = c.Int(),
                        norm = c.String(unicode: false, storeType: "text"),
                        outdoororemptyindoor = c.Int(nullable: false),
                        mandatory = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.id);
            
            // competition_id in this table references dbo.competitionRule, not dbo.competition, so
            // its value must be the id of a competitionRule row. Both competition_id and
            // eventdefintion_id are required, so each rule needs existing rows in both of those
            // tables. ranking_id and round_id may be null. rule is a reserved word in T-SQL, so
            // raw queries need [dbo].[rule]. Down finds these four constraints by the same column
            // names, including the spelling eventdefintion_id.
            CreateTable(
                "dbo.rule",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        competition_id = c.Guid(nullable: false),
                        eventdefintion_id = c.Guid(nullable: false),
                        ranking_id = c.Guid(),
                        surname = c.String(maxLength: 4000),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                        round_id = c.Guid(),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.competitionRule", t => t.competition_id)
                .ForeignKey("dbo.eventDefinition", t => t.eventdefintion_id)
                .ForeignKey("dbo.ranking", t => t.ranking_id)
                .ForeignKey("dbo.round", t => t.round_id)
                .Index(t => t.competition_id)
                .Index(t => t.eventdefintion_id)
                .Index(t => t.ranking_id)
                .Index(t => t.round_id);
            
            // Almost every setting is a required int, so each insert must set all of them. The
            // nullable ints are schedulemode, section, rankingacrm, rankingvalue, idRecordUpdated
            // and idRecordCreated. The link to dbo.competition uses the column competition_id1.
            // The trailing 1 is part of its name, and Down uses that exact name to locate the
            // constraint and the index. eventdefinition_id optionally points at
            // dbo.eventDefinition. Because dbo.rule.competition_id targets this table, a
            // competitionRule row cannot be deleted while a rule still references it.
            CreateTable(
                "dbo.competitionRule",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        absolutepositions = c.Int(nullable: false),
                        reportaspiringpositions = c.Int(nullable: false),
                        calofirstalleligibleforlevel = c.Int(nullable: false),
                        remainingaspiringpositionsassignedtobestunranked = c.Int(nullable: false),
                        ignoreforlevelheight = c.Int(nullable: false),
                        tussenoutno = c.Int(nullable: false),
                        ignorelevelfinalrounds = c.Int(nullable: false),
                        minplaces = c.Int(nullable: false),
                        tierevents = c.String(maxLength: 4000),
                        lane = c.Int(nullable: false),
                        name = c.String(maxLength: 100),
                        schedulemode = c.Int(),
                        section = c.Int(),
                        rankingacrm = c.Int(),
                        rankingvalue = c.Int(),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                        heighestheightmeans = c.Int(nullable: false),
                        leveltechnical = c.Int(nullable: false),
                        expandpublicresults = c.Int(nullable: false),
                        countsecondattempts = c.Int(nullable: false),
                        laspositiontype = c.Int(nullable: false),
                        tussenoutnoaftersejecteddown = c.Int(nullable: false),
                        rankingmode = c.Int(nullable: false),
                        competition_id1 = c.Guid(),
                        eventdefinition_id = c.Guid(),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.competition", t => t.competition_id1)
                .ForeignKey("dbo.eventDefinition", t => t.eventdefinition_id)
                .Index(t => t.competition_id1)
                .Index(t => t.eventdefinition_id);
            
            // competition_id is required and constrained, so every ranking belongs to exactly one
            // existing competition. The index on competition_id serves per-competition lookups.
            // dbo.rule.ranking_id references this table without cascade, so a ranking still used
            // by a rule cannot be deleted. comparewinddiscipline is a required bit.
            CreateTable(
                "dbo.ranking",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        competition_id = c.Guid(nullable: false),
                        name = c.String(maxLength: 4000),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                        comparewinddiscipline = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.competition", t => t.competition_id)
                .Index(t => t.competition_id);
            
            // The widest table here has no outgoing foreign key, but seven constraints point at
            // it: from dbo.ranking, dbo.competitionRule (through competition_id1), dbo.table,
            // dbo.round (through discipline_id), dbo.orderAndRoundJoinTable,
            // dbo.competitionProgram_Order and dbo.categoryTimingProtocolJoinTable. Deleting a
            // competition fails while any of those rows still reference it. license_id is a plain
            // string, not a key. Most columns are required ints or DateTimes, so an insert must
            // supply every date, such as datecreated, lottime and disabledday. urlalgetimy uses
            // store type ntext.
            CreateTable(
                "dbo.competition",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        pdf = c.Int(nullable: false),
                        city = c.String(maxLength: 4000),
                        organization = c.String(maxLength: 4000),
                        type = c.Int(nullable: false),
                        timeformat = c.Int(nullable: false),
                        distanceformat = c.Int(nullable: false),
                        date = c.DateTime(nullable: false),
                        formlabel = c.String(maxLength: 4000),
                        location = c.String(maxLength: 4000),
                        name = c.String(maxLength: 4000),
                        organisator = c.String(maxLength: 4000),
                        license_id = c.String(maxLength: 4000),
                        rulelaspositions = c.Int(nullable: false),
                        calofirstalleligibleforlevel = c.Int(nullable: false),
                        rulecrm = c.Int(nullable: false),
                        rulesection = c.Int(nullable: false),
                        remainindaspiringpositionsassignedtobestunranked = c.Int(nullable: false),
                        ruleresultsrelevanttolegal = c.Int(nullable: false),
                        rulesublevelstobeignored = c.Int(nullable: false),
                        rulecuttusenoat = c.Int(nullable: false),
                        rulesublevelsheightatfinal = c.Int(nullable: false),
                        ruleshowresults = c.Int(nullable: false),
                        rulepersonregisteringfordiscipline = c.Int(nullable: false),
                        rulepersonrankingvalue = c.Int(nullable: false),
                        rulerelayrankingdefault = c.Int(nullable: false),
                        rulemarshalls = c.Int(nullable: false),
                        ruleislowerpositionsacceptedintoknockouthigh = c.Int(nullable: false),
                        rulechangesinteams = c.Int(nullable: false),
                        rulehigherplaceswonaftertechnicalresult = c.Int(nullable: false),
                        ruleheighestheightmeans = c.Int(nullable: false),
                        condperbib = c.Int(nullable: false),
                        tussenoutnoaftersejecteddown = c.Int(nullable: false),
                        rulelimitranking = c.Int(nullable: false),
                        rulelimitranges = c.Int(nullable: false),
                        rulelimitnumbers = c.Int(nullable: false),
                        rulelimitplaces = c.Int(nullable: false),
                        rulelimitpoints = c.Int(nullable: false),
                        rulelimitremarks = c.String(maxLength: 4000),
                        rulelimitregion = c.String(maxLength: 4000),
                        rulelimitcategories1 = c.Int(nullable: false),
                        rulelimitcategories2 = c.Int(nullable: false),
                        rulelimitcategories3 = c.Int(nullable: false),
                        rulelimitcategories4 = c.Int(nullable: false),
                        rulelimitcategories5 = c.Int(nullable: false),
                        rulelimitcategories6 = c.Int(nullable: false),
                        rulelimitcategories7 = c.Int(nullable: false),
                        rulepersonrankingscurve = c.Int(nullable: false),
                        rulerankingcheckwad = c.Int(nullable: false),
                        licensemode = c.Int(nullable: false),
                        booleanattributeenabled = c.Int(nullable: false),
                        stieenabled = c.Int(nullable: false),
                        stiedevice = c.String(maxLength: 255),
                        statuserror = c.Boolean(nullable: false),
                        statusprogram = c.Boolean(nullable: false),
                        statusprogress = c.Boolean(nullable: false),
                        statusresulterrormessage = c.Int(nullable: false),
                        language = c.String(maxLength: 10),
                        ruledelayemergencyprocedure = c.Int(nullable: false),
                        ruleguaranteeentryduringrenumbering = c.Int(nullable: false),
                        getwindresultsprint = c.Int(nullable: false),
                        aslanguage = c.Int(nullable: false),
                        attempts = c.Int(nullable: false),
                        rulecopylaspositions = c.Int(nullable: false),
                        ruledisregardlowerplaces = c.Int(nullable: false),
                        ruleleveltechnical = c.Int(nullable: false),
                        rulenamemarshaller = c.String(maxLength: 50),
                        ruledqifmorethanhalfdisqualified = c.Int(nullable: false),
                        rulelowerunmatchedplaceafterbest = c.Int(nullable: false),
                        attemptsmedals = c.Int(nullable: false),
                        regulationlevel = c.Int(nullable: false),
                        rulefinalstelevels = c.Int(nullable: false),
                        ruleexpandpublicresults = c.Int(nullable: false),
                        regulationshowonly8partials = c.Int(nullable: false),
                        rulecount2attempts = c.Int(nullable: false),
                        laspositiontype = c.Int(nullable: false),
                        urlalgetimy = c.String(maxLength: 1024, storeType: "ntext"),
                        datefinish = c.DateTime(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                        approved = c.Int(nullable: false),
                        autorankediterator = c.String(maxLength: 4000),
                        className = c.String(maxLength: 4000),
                        comment = c.String(maxLength: 4000),
                        confen = c.String(maxLength: 4000),
                        creator = c.String(maxLength: 4000),
                        datecreated = c.DateTime(nullable: false),
                        dateended = c.DateTime(nullable: false),
                        datemodified = c.DateTime(nullable: false),
                        datestarted = c.DateTime(nullable: false),
                        datetimechecked = c.DateTime(nullable: false),
                        disabledday = c.DateTime(nullable: false),
                        galacompetitioncategory = c.String(maxLength: 4000),
                        http = c.String(maxLength: 4000),
                        httppassword = c.String(maxLength: 4000),
                        httpusername = c.String(maxLength: 4000),
                        httpxmlresultphpscript = c.String(maxLength: 4000),
                        logo = c.String(maxLength: 4000),
                        lottime = c.DateTime(nullable: false),
                        modifydatetime = c.DateTime(nullable: false),
                        modifier = c.String(maxLength: 4000),
                        recordoperatorid = c.String(maxLength: 4000),
                        ruleathletecheckmarshall = c.Int(nullable: false),
                        rulecacheledpanel = c.Int(nullable: false),
                        rulecalcotherwindresults = c.Int(nullable: false),
                        ruledelayincrankedorder = c.Int(nullable: false),
                        ruleevaluationseeding = c.Int(nullable: false),
                        rulepersonrankingcount = c.Int(nullable: false),
                        rulepersonchecktherank = c.Int(nullable: false),
                        rulepersonnumberrankings = c.Int(nullable: false),
                        rulepersontermevaluation = c.Int(nullable: false),
                        rulepersonteamdetermination = c.Int(nullable: false),
                        ruleproposalchanged = c.Int(nullable: false),
                        rulerankingdeterminationifcalequal = c.Int(nullable: false),
                        rulerelayrankingpoints = c.Int(nullable: false),
                        selectionwanted = c.Int(nullable: false),
                        selectionexport = c.Int(nullable: false),
                        selectiontitle = c.String(maxLength: 4000),
                        selectionurl = c.String(maxLength: 4000),
                        selectionorigin = c.String(maxLength: 4000),
                        selectiondestination = c.String(maxLength: 4000),
                        selectionautostart = c.Int(nullable: false),
                        selectionactualresult = c.Int(nullable: false),
                        selectionfinalresult = c.Int(nullable: false),
                        title = c.String(maxLength: 4000),
                        ruleremovestarthorizontallyintofinalstieset = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.id);
            
            // Three constraints target this table: dbo.athlete.club_id and the two club columns of
            // dbo.athleteOpenEntry. A club still referenced through any of them cannot be deleted.
            // external_identification is capped at 20 characters. dbo.competitor has the same
            // column layout, but the two are separate tables with independent keys.
            CreateTable(
                "dbo.club",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        shortname = c.String(maxLength: 4000),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                        name = c.String(maxLength: 4000),
                        info = c.String(maxLength: 4000),
                        external_identification = c.String(maxLength: 20),
                        nonprofitmembership = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.id);
            
            // Columns match dbo.club one for one, but this is a distinct table.
            // dbo.wind.contestant_id (required) and dbo.windMeasureLink.wind_id (optional) both
            // point here. A competitor named by either kind of row therefore cannot be removed
            // until that row is deleted or re-pointed.
            CreateTable(
                "dbo.competitor",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        shortname = c.String(maxLength: 4000),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                        name = c.String(maxLength: 4000),
                        info = c.String(maxLength: 4000),
                        external_identification = c.String(maxLength: 20),
                        nonprofitmembership = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.id);
            
            // competitionattempt and competitionpartial are required Guids with no declared
            // foreign key, so the database accepts any value in them. code and orderingtime are
            // required. commenttitlepublic is capped at 50 characters. totalposition is stored as
            // a string of at most 16 characters rather than as a number.
            // dbo.athleteOpenEntry.comment_id optionally references rows here.
            CreateTable(
                "dbo.raceComment",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        competitionattempt = c.Guid(nullable: false),
                        competitionpartial = c.Guid(nullable: false),
                        code = c.Int(nullable: false),
                        commentinternal = c.String(maxLength: 4000),
                        commentpublic = c.String(maxLength: 4000),
                        orderingtime = c.DateTime(nullable: false),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                        commenttitlepublic = c.String(maxLength: 50),
                        totalposition = c.String(maxLength: 16),
                    })
                .PrimaryKey(t => t.id);
            
            // heightlist_id is optional, and its constraint targets dbo.table. Three constraints
            // point back at this table: dbo.rule.eventdefintion_id (required), and
            // dbo.competitionRule.eventdefinition_id and dbo.location.eventdefinition_id (both
            // optional). increasingorder is a required bit. numberranking, rankinggalaid,
            // rankingmultiplier and rankingspecial are required ints, and externalid is capped at
            // 20 characters.
            CreateTable(
                "dbo.eventDefinition",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        hasindoorversion = c.Int(nullable: false),
                        section = c.Int(nullable: false),
                        comparewinddiscipline = c.Boolean(nullable: false),
                        name = c.String(maxLength: 4000),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                        abcname = c.String(maxLength: 4000),
                        increasingorder = c.Boolean(nullable: false),
                        numberranking = c.Int(nullable: false),
                        rankinggalaid = c.Int(nullable: false),
                        rankingmultiplier = c.Int(nullable: false),
                        rankingspecial = c.Int(nullable: false),
                        externalid = c.String(maxLength: 20),
                        heightlist_id = c.Guid(),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.table", t => t.heightlist_id)
                .Index(t => t.heightlist_id);
            
            // table is a reserved word in SQL. The EF SQL Server generator brackets every
            // identifier, but hand-written SQL must use [dbo].[table]. competition_id optionally
            // links to dbo.competition. This table is the target of
            // dbo.eventDefinition.heightlist_id, dbo.orderAndRoundJoinTable.table_id and the
            // required dbo.windMeasurement.maintable_id. bib is a required Guid. externalid (20
            // characters) and external_id (4000) are two separate columns.
            CreateTable(
                "dbo.table",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        bib = c.Guid(nullable: false),
                        locationorg = c.String(maxLength: 4000),
                        name = c.String(maxLength: 50),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                        competition_id = c.Guid(),
                        independent = c.Int(nullable: false),
                        status = c.Int(nullable: false),
                        dayindex = c.Int(nullable: false),
                        daytime = c.DateTime(nullable: false),
                        datemodified = c.DateTime(nullable: false),
                        dayspecification = c.String(maxLength: 50),
                        externalid = c.String(maxLength: 20),
                        externalindex = c.Int(nullable: false),
                        HeightListLaneRandomize = c.Int(),
                        uuid = c.String(maxLength: 4000),
                        external_id = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.competition", t => t.competition_id)
                .Index(t => t.competition_id);
            
            // Most venue and equipment settings are required ints, so an insert must supply each
            // one. Only the strings, idRecordUpdated, idRecordCreated and eventdefinition_id may
            // be null. eventdefinition_id optionally points at dbo.eventDefinition.
            // dbo.point.location_id (optional) and dbo.referee.location_id (required) reference
            // this table, so a location that still has referees cannot be deleted. name is capped
            // at 50 characters.
            CreateTable(
                "dbo.location",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        announcementtext = c.String(maxLength: 4000),
                        enterwind = c.Int(nullable: false),
                        indoor = c.Int(nullable: false),
                        mandatory = c.Int(nullable: false),
                        messageapplies = c.Int(nullable: false),
                        name = c.String(maxLength: 50),
                        officialorder = c.Int(nullable: false),
                        relayunit = c.Int(nullable: false),
                        root = c.Int(nullable: false),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                        circumferencemarked = c.Int(nullable: false),
                        districtlocation = c.String(maxLength: 4000),
                        event_ststus = c.Int(nullable: false),
                        heightaccuracy = c.Int(nullable: false),
                        heightroof = c.Int(nullable: false),
                        improvedtiming = c.Int(nullable: false),
                        indoordistanceunit = c.Int(nullable: false),
                        indooreventtimekeeping = c.Int(nullable: false),
                        indoormainunittimer = c.Int(nullable: false),
                        indoormaintiming = c.Int(nullable: false),
                        indoorrelaygap = c.Int(nullable: false),
                        indoorwindmeasurement = c.Int(nullable: false),
                        indoorwindmeasurementmultiunit = c.Int(nullable: false),
                        lapcounter = c.Int(nullable: false),
                        labelledlanes80above = c.Int(nullable: false),
                        labelledlanes80below = c.Int(nullable: false),
                        longestachievedhorisontaljump = c.Int(nullable: false),
                        maxanemometermeasurement = c.Int(nullable: false),
                        multiplecircletrack = c.Int(nullable: false),
                        numberboard = c.Int(nullable: false),
                        optinĀutomaticwindmeasurement = c.String(maxLength: 4000),
                        orientwindmeasurement = c.Int(nullable: false),
                        outdoordistanceunit = c.Int(nullable: false),
                        outdoorelectronictiming = c.Int(nullable: false),
                        outdoorevtddettrotimeacquisition = c.Int(nullable: false),
                        outdoorhighresoluionphoto = c.Int(nullable: false),
                        outdoormainunittimer = c.Int(nullable: false),
                        outdoorrelaygap = c.Int(nullable: false),
                        outdoorstartsoftware = c.Int(nullable: false),
                        outdoorwindspeed = c.Int(nullable: false),
                        outdoorwindspeed2 = c.Int(nullable: false),
                        pdfguarded = c.Int(nullable: false),
                        pdfguidingword = c.Int(nullable: false),
                        racepdf = c.Int(nullable: false),
                        raceresultsprint = c.Int(nullable: false),
                        racetiming = c.Int(nullable: false),
                        resultannouncementsupport = c.Int(nullable: false),
                        roomnotice = c.Int(nullable: false),
                        scheduleboard = c.Int(nullable: false),
                        simultaneousrace = c.Int(nullable: false),
                        singlelane = c.Int(nullable: false),
                        specialmeasurementtrack = c.Int(nullable: false),
                        specialwindmpeasurementtrack = c.Int(nullable: false),
                        startnumbercollectionboard = c.Int(nullable: false),
                        stiestatus = c.Int(nullable: false),
                        tenthpoints = c.Int(nullable: false),
                        tiebreaking = c.Int(nullable: false),
                        timingtable = c.Int(nullable: false),
                        upstandingtimekeeping = c.Int(nullable: false),
                        upwindlane = c.Int(nullable: false),
                        windengineterecord = c.Int(nullable: false),
                        windmeasurement = c.Int(nullable: false),
                        windmeasurementwildcards = c.Int(nullable: false),
                        eventdefinition_id = c.Guid(),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.eventDefinition", t => t.eventdefinition_id)
                .Index(t => t.eventdefinition_id);
            
            // A result is split into value, minute, second, tenths, onehundredths and thousandths,
            // and every one of them is nullable, so a row can hold only the parts that apply. The
            // table has neither the acrm, idRecord or moment columns nor any foreign key, so
            // nothing in this migration ties it to other tables.
            CreateTable(
                "dbo.measureValuesResult",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        value = c.Int(),
                        minute = c.Int(),
                        second = c.Int(),
                        tenths = c.Int(),
                        onehundredths = c.Int(),
                        thousandths = c.Int(),
                    })
                .PrimaryKey(t => t.id);
            
            // wind is fixed length, non-Unicode, with length 1, which maps to char(1) on SQL
            // Server and holds exactly one single-byte character. lessthan is a required bit and
            // value is nullable. No foreign key connects this table to the others.
            CreateTable(
                "dbo.windValuesResult",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        value = c.Int(),
                        lessthan = c.Boolean(nullable: false),
                        wind = c.String(maxLength: 1, fixedLength: true, unicode: false),
                    })
                .PrimaryKey(t => t.id);
            
            // barheight is a required float, and cross and jump are required bits. cross is a
            // reserved word in T-SQL, so raw SQL has to bracket it. heightIndex is nullable. Both
            // links, to dbo.heightListAttempt and dbo.round, are optional, and each has its own
            // index.
            CreateTable(
                "dbo.heightBarSettings",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        barheight = c.Double(nullable: false),
                        cross = c.Boolean(nullable: false),
                        jump = c.Boolean(nullable: false),
                        heightIndex = c.Int(),
                        heightListAttempt_id = c.Guid(),
                        round_id = c.Guid(),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.heightListAttempt", t => t.heightListAttempt_id)
                .ForeignKey("dbo.round", t => t.round_id)
                .Index(t => t.heightListAttempt_id)
                .Index(t => t.round_id);
            
            // Holds nothing but its Guid key. Its role is as the target of
            // dbo.heightBarSettings.heightListAttempt_id, so a row here can be deleted only after
            // the bar settings that reference it are gone or cleared.
            CreateTable(
                "dbo.heightListAttempt",
                c => new
                    {
                        id = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.id);
            
            // Rounds point at other rounds through derivedfrom_id, derivesto_id and mainevent_id,
            // three nullable self-referencing keys. No cascade is set, so a round that another
            // round still references cannot be deleted, and removing a linked group must begin
            // with rows nothing points to. discipline_id references dbo.competition. Rows in
            // athleteOpenEntry, rule, heightBarSettings, orderAndRoundJoinTable and heatSettings
            // reference rounds. heightcompetition is a required Guid with no foreign key.
            CreateTable(
                "dbo.round",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        sortseeding = c.String(maxLength: 4000),
                        value = c.Int(nullable: false),
                        heightcompetition = c.Guid(nullable: false),
                        eventdefintion_id = c.Guid(),
                        starttime = c.DateTime(nullable: false),
                        acrm = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                        schedulestatus = c.Int(),
                        derivedfrom_id = c.Guid(),
                        derivesto_id = c.Guid(),
                        laneassignment = c.Int(),
                        mainevent_id = c.Guid(),
                        breachoftimetable = c.Int(),
                        derivelistsorder = c.Int(),
                        externalchangeability = c.Int(),
                        quotationcompetition = c.Guid(),
                        quotationtime = c.Int(),
                        racetypeindoor = c.Int(),
                        reindeer = c.Int(),
                        resultstatus = c.Int(),
                        seedingapproval = c.Int(),
                        starterlistprintstatus = c.Int(),
                        stiemeetrecord = c.Int(nullable: false),
                        startprocessposition = c.Int(),
                        stiestatus = c.Int(),
                        startwind = c.Int(),
                        startwind1 = c.Int(),
                        startwind2 = c.Int(),
                        discipline_id = c.Guid(),
                        day = c.String(maxLength: 50),
                        prot_orderingtime = c.String(maxLength: 20),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.round", t => t.derivedfrom_id)
                .ForeignKey("dbo.round", t => t.derivesto_id)
                .ForeignKey("dbo.round", t => t.mainevent_id)
                .ForeignKey("dbo.competition", t => t.discipline_id)
                .Index(t => t.derivedfrom_id)
                .Index(t => t.derivesto_id)
                .Index(t => t.mainevent_id)
                .Index(t => t.discipline_id);
            
            // Ties a program order position to a round, a competition and a dbo.table row. All
            // four links are optional Guids, each with its own constraint and index. program_order
            // is required and prog_proposal is nullable. Down drops these four constraints at
            // scattered points in its list, which does no harm because every constraint is gone
            // before the first table is dropped.
            CreateTable(
                "dbo.orderAndRoundJoinTable",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        program_order = c.Int(nullable: false),
                        prog_proposal = c.Int(),
                        competition_id = c.Guid(),
                        eventround_id = c.Guid(),
                        orderposition_id = c.Guid(),
                        table_id = c.Guid(),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.competition", t => t.competition_id)
                .ForeignKey("dbo.round", t => t.eventround_id)
                .ForeignKey("dbo.competitionProgram_Order", t => t.orderposition_id)
                .ForeignKey("dbo.table", t => t.table_id)
                .Index(t => t.competition_id)
                .Index(t => t.eventround_id)
                .Index(t => t.orderposition_id)
                .Index(t => t.table_id);
            
            // orderAndRoundJoinTable.orderposition_id references this table, so an order still
            // linked there cannot be deleted. competition_id optionally links to dbo.competition.
            // participantsOrdering is required, while participantsOrderingStrategy and JoinEvents
            // are nullable.
            CreateTable(
                "dbo.competitionProgram_Order",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        participantsOrderingStrategy = c.Int(),
                        participantsOrdering = c.Int(nullable: false),
                        name = c.String(maxLength: 4000),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                        JoinEvents = c.Int(),
                        competition_id = c.Guid(),
                        shortname = c.String(maxLength: 4000),
                        uuid = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.competition", t => t.competition_id)
                .Index(t => t.competition_id);
            
            // heatcount, heatnrtop, heatsetupstatus and order are required ints. order is a
            // reserved word in SQL, so queries written by hand need [order]. round_id optionally
            // links each heat setting to a round and is indexed.
            CreateTable(
                "dbo.heatSettings",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        name = c.String(maxLength: 4000),
                        heatcount = c.Int(nullable: false),
                        heatnrtop = c.Int(nullable: false),
                        heatsetupstatus = c.Int(nullable: false),
                        order = c.Int(nullable: false),
                        round_id = c.Guid(),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.round", t => t.round_id)
                .Index(t => t.round_id);
            
            // Holds only its key and the shared acrm, value, idRecord and moment columns. No
            // foreign key points into or out of this table.
            CreateTable(
                "dbo.clubOpenEntry",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.id);
            
            // location_id is required and references dbo.competitionSeries, not dbo.location, so
            // every partner must belong to an existing series. password is capped at 50 characters
            // and job_id is a nullable int. dbo.device.partner_id references this table.
            CreateTable(
                "dbo.partner",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        location_id = c.Guid(nullable: false),
                        description = c.String(maxLength: 4000),
                        domain = c.String(maxLength: 4000),
                        password = c.String(maxLength: 50),
                        syncmodule = c.Int(nullable: false),
                        job_id = c.Int(),
                        startnumberlocalservice = c.Int(nullable: false),
                        status = c.Int(nullable: false),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.competitionSeries", t => t.location_id)
                .Index(t => t.location_id);
            
            // license_id is required and constrained, so a series can be inserted only after its
            // license exists. The delete chain runs license, series, partner, device: removing a
            // license first needs its series removed. That in turn needs the series' partners
            // removed, and that needs each of their devices either deleted or cleared of
            // partner_id.
            CreateTable(
                "dbo.competitionSeries",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        shortname = c.String(maxLength: 4000),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                        name = c.String(maxLength: 4000),
                        license_id = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.license", t => t.license_id)
                .Index(t => t.license_id);
            
            // deviceip, devicename and shortname are capped at 50 characters and firmware at 10.
            // The many port and mode settings are required ints. partner_id optionally links a
            // device to a partner and is indexed.
            CreateTable(
                "dbo.device",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        shortname = c.String(maxLength: 50),
                        port = c.Int(nullable: false),
                        connecttype = c.Int(nullable: false),
                        deviceip = c.String(maxLength: 50),
                        devicename = c.String(maxLength: 50),
                        allowyellowgreen = c.Int(nullable: false),
                        asanalog = c.Int(nullable: false),
                        baudrate = c.Int(nullable: false),
                        batterywarningpole = c.Int(nullable: false),
                        devtype = c.Int(nullable: false),
                        disableautopstatustunOut = c.Int(nullable: false),
                        portbaudrate = c.Int(nullable: false),
                        portclkfreq = c.Int(nullable: false),
                        ptpmode = c.Int(nullable: false),
                        starttimetriggerinterval = c.Int(nullable: false),
                        tnewsimac = c.Int(nullable: false),
                        usesyncport = c.Int(nullable: false),
                        firmware = c.String(maxLength: 10),
                        partner_id = c.Guid(),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.partner", t => t.partner_id)
                .Index(t => t.partner_id);
            
            // The two rfid columns use c.String() with no length, which the SQL Server provider
            // maps to nvarchar(max). partnerId is a required Guid, but unlike device.partner_id it
            // has no constraint, so the database does not check it against dbo.partner.
            // attemptNumber is required.
            CreateTable(
                "dbo.mapRounds",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        attemptNumber = c.Int(nullable: false),
                        partnerId = c.Guid(nullable: false),
                        rfidExternalResultNotUidNumber = c.String(),
                        rfidExternalResultNotUidType = c.String(),
                    })
                .PrimaryKey(t => t.id);
            
            // center, x, y and z are required ints. location_id optionally links a point to
            // dbo.location. dbo.wGS84Marker.point_id references this table, so a point that still
            // has markers cannot be deleted.
            CreateTable(
                "dbo.point",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        center = c.Int(nullable: false),
                        name = c.String(maxLength: 50),
                        verbosename = c.String(maxLength: 4000),
                        x = c.Int(nullable: false),
                        y = c.Int(nullable: false),
                        z = c.Int(nullable: false),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                        location_id = c.Guid(),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.location", t => t.location_id)
                .Index(t => t.location_id);
            
            // latitude, longitude and height are required floats. point_id is optional and
            // indexed. Like the other small result tables, this one lacks the acrm, idRecord and
            // moment columns.
            CreateTable(
                "dbo.wGS84Marker",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        description = c.String(maxLength: 4000),
                        height = c.Double(nullable: false),
                        latitude = c.Double(nullable: false),
                        longitude = c.Double(nullable: false),
                        point_id = c.Guid(),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.point", t => t.point_id)
                .Index(t => t.point_id);
            
            // location_id is required and references dbo.location, so every referee must belong to
            // an existing location. required and function are required ints. function is a
            // reserved word in T-SQL and must be bracketed in raw SQL. identification is capped at
            // 50 characters.
            CreateTable(
                "dbo.referee",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        location_id = c.Guid(nullable: false),
                        identification = c.String(maxLength: 50),
                        required = c.Int(nullable: false),
                        function = c.Int(nullable: false),
                        name = c.String(maxLength: 4000),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.location", t => t.location_id)
                .Index(t => t.location_id);
            
            // maintable_id is required and constrained to dbo.table. event_id is also required but
            // has no foreign key. beginning, equipment, duration, measurementspecial, jurytable
            // and result are nullable. dbo.wind and dbo.windMeasureLink reference this table, so a
            // measurement can be deleted only after those rows are gone or cleared.
            CreateTable(
                "dbo.windMeasurement",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        maintable_id = c.Guid(nullable: false),
                        beginning = c.DateTime(),
                        equipment = c.Int(),
                        certificate = c.String(maxLength: 50),
                        duration = c.Int(),
                        measurementspecial = c.Int(),
                        jurytable = c.Int(),
                        result = c.Int(),
                        event_id = c.Guid(nullable: false),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.table", t => t.maintable_id)
                .Index(t => t.maintable_id);
            
            // contestant_id is required and references dbo.competitor. windmeasure_id optionally
            // links to dbo.windMeasurement. measuredvalue and lessthan must be supplied, while
            // windresult may be null. Each of the two keys is indexed.
            CreateTable(
                "dbo.wind",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        entrance = c.DateTime(nullable: false),
                        lessthan = c.Boolean(nullable: false),
                        measuredvalue = c.Int(nullable: false),
                        windresult = c.Int(),
                        contestant_id = c.Guid(nullable: false),
                        windmeasure_id = c.Guid(),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.competitor", t => t.contestant_id)
                .ForeignKey("dbo.windMeasurement", t => t.windmeasure_id)
                .Index(t => t.contestant_id)
                .Index(t => t.windmeasure_id);
            
            // wind_id references dbo.competitor, not dbo.wind, and is nullable. windmeasure_id is
            // required and constrained to dbo.windMeasurement, so every link row needs an existing
            // measurement.
            CreateTable(
                "dbo.windMeasureLink",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        wind_id = c.Guid(),
                        windmeasure_id = c.Guid(nullable: false),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.competitor", t => t.wind_id)
                .ForeignKey("dbo.windMeasurement", t => t.windmeasure_id)
                .Index(t => t.wind_id)
                .Index(t => t.windmeasure_id);
            
            // round_id and discipline_id are required Guids, but no foreign key is declared for
            // them. The database therefore neither checks them on insert nor stops a referenced
            // round from being deleted. starttime, actualstarttime and enabled are required.
            CreateTable(
                "dbo.scheduler",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        starttime = c.DateTime(nullable: false),
                        actualstarttime = c.DateTime(nullable: false),
                        enabled = c.Int(nullable: false),
                        round_id = c.Guid(nullable: false),
                        discipline_id = c.Guid(nullable: false),
                        acrm = c.Int(nullable: false),
                        value = c.Int(nullable: false),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                        moment = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.id);
            
            // Both timing_id and category_id are required and constrained, so each row needs an
            // existing row in both target tables. category_id points at
            // dbo.categoryTimingProtocolJoinTable. Down rebuilds the constraint names from the
            // same two target table names given here.
            CreateTable(
                "dbo.uniqueStartProtocol",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        result = c.String(maxLength: 4000),
                        timing_id = c.Guid(nullable: false),
                        category_id = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.categoryTimingProtocolJoinTable", t => t.category_id)
                .ForeignKey("dbo.timingProtocol", t => t.timing_id)
                .Index(t => t.timing_id)
                .Index(t => t.category_id);
            
            // main_id is an int here, whereas the columns of the same name in dbo.activePartial
            // and dbo.norm are Guids. competition_id optionally links to dbo.competition.
            // dbo.uniqueStartProtocol.category_id references this table.
            CreateTable(
                "dbo.categoryTimingProtocolJoinTable",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        main_id = c.Int(nullable: false),
                        competition_id = c.Guid(),
                    })
                .PrimaryKey(t => t.id)
                .ForeignKey("dbo.competition", t => t.competition_id)
                .Index(t => t.competition_id);
            
            // Every text column uses c.String() with no length, so each maps to nvarchar(max).
            // heat is stored as text here, while it is an int in dbo.athleteOpenEntry and
            // dbo.externalEntry. position is required. No key links this table to any other.
            CreateTable(
                "dbo.uniqueStartProtocolJoinTable",
                c => new
                    {
                        id = c.Guid(nullable: false),
                        position = c.Int(nullable: false),
                        competitorIdentification = c.String(),
                        timingIdentification = c.String(),
                        result = c.String(),
                        firstname = c.String(),
                        heat = c.String(),
                        lastname = c.String(),
                    })
                .PrimaryKey(t => t.id);
            
            // The key is an int identity instead of a Guid, so the database assigns id on insert
            // and inserts must leave it out. competition_id is a required Guid with no constraint.
            // bestresult is a real decimal(18,2): 18 digits in total with 2 after the point, which
            // leaves at most 16 before it. relayorder, attempt and position are nullable.
            // idRecordUpdated and idRecordCreated exist, but acrm, value and moment do not.
            CreateTable(
                "dbo.externalEntry",
                c => new
                    {
                        id = c.Int(nullable: false, identity: true),
                        firstname = c.String(maxLength: 4000),
                        gender = c.Int(nullable: false),
                        lastname = c.String(maxLength: 4000),
                        yearofbirth = c.Int(nullable: false),
                        status = c.Int(nullable: false),
                        clubname = c.String(maxLength: 4000),
                        nation = c.String(maxLength: 4000),
                        licenceid = c.String(maxLength: 4000),
                        eventname = c.String(maxLength: 4000),
                        seedtime = c.Double(nullable: false),
                        heat = c.Int(nullable: false),
                        bib = c.String(maxLength: 4000),
                        bestresult = c.Decimal(precision: 18, scale: 2),
                        remarks = c.String(maxLength: 4000),
                        entrance = c.DateTime(nullable: false),
                        lane = c.Int(nullable: false),
                        category = c.String(maxLength: 4000),
                        uuid = c.String(maxLength: 4000),
                        competition_id = c.Guid(nullable: false),
                        rfidcode = c.String(maxLength: 4000),
                        email = c.String(maxLength: 4000),
                        relayorder = c.Int(),
                        attempt = c.Int(),
                        position = c.Int(),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                    })
                .PrimaryKey(t => t.id);
            
            // Uses the same identity int key as dbo.externalEntry, so the database numbers new
            // rows. competition_id is required but not constrained. external_identification allows
            // 4000 characters here, against 20 in dbo.club and dbo.competitor.
            CreateTable(
                "dbo.externalClub",
                c => new
                    {
                        id = c.Int(nullable: false, identity: true),
                        name = c.String(maxLength: 4000),
                        shortname = c.String(maxLength: 4000),
                        competition_id = c.Guid(nullable: false),
                        nation = c.String(maxLength: 4000),
                        external_identification = c.String(maxLength: 4000),
                        idRecordUpdated = c.Int(),
                        idRecordCreated = c.Int(),
                    })
                .PrimaryKey(t => t.id);
        }
        
        /// <summary>
        /// Runs when this migration is reverted and must undo everything Up created. Dropping a
        /// table that a foreign key still references is refused on SQL Server. Removing every
        /// constraint first therefore frees the later table drops from any ordering requirement.
        /// </summary>
        public override void Down()
        {
            // DropForeignKey takes the dependent table, the column and the target table and
            // rebuilds EF's conventional name from them. This call, for example, targets
            // FK_dbo.wind_dbo.windMeasurement_windmeasure_id. All three arguments must match the
            // ForeignKey call in Up exactly. This run removes all 42 constraints that Up declares.
            DropForeignKey("dbo.wind", "windmeasure_id", "dbo.windMeasurement");
            DropForeignKey("dbo.wind", "contestant_id", "dbo.competitor");
            DropForeignKey("dbo.windMeasureLink", "windmeasure_id", "dbo.windMeasurement");
            DropForeignKey("dbo.windMeasureLink", "wind_id", "dbo.competitor");
            DropForeignKey("dbo.windMeasurement", "maintable_id", "dbo.table");
            // The target name given here has to be the same as in Up, or the derived constraint
            // name will not match.
            DropForeignKey("dbo.uniqueStartProtocol", "timing_id", "dbo.timingProtocol");
            DropForeignKey("dbo.uniqueStartProtocol", "category_id", "dbo.categoryTimingProtocolJoinTable");
            DropForeignKey("dbo.categoryTimingProtocolJoinTable", "competition_id", "dbo.competition");
            DropForeignKey("dbo.athleteOpenEntry", "round_id", "dbo.round");
            DropForeignKey("dbo.rule", "round_id", "dbo.round");
            // round's link to dbo.competition is named after discipline_id, the column that
            // carries it.
            DropForeignKey("dbo.round", "discipline_id", "dbo.competition");
            DropForeignKey("dbo.orderAndRoundJoinTable", "table_id", "dbo.table");
            DropForeignKey("dbo.orderAndRoundJoinTable", "orderposition_id", "dbo.competitionProgram_Order");
            DropForeignKey("dbo.competitionProgram_Order", "competition_id", "dbo.competition");
            DropForeignKey("dbo.orderAndRoundJoinTable", "eventround_id", "dbo.round");
            DropForeignKey("dbo.orderAndRoundJoinTable", "competition_id", "dbo.competition");
            // These three calls remove round's self-references, one for each of mainevent_id,
            // derivesto_id and derivedfrom_id.
            DropForeignKey("dbo.round", "mainevent_id", "dbo.round");
            DropForeignKey("dbo.round", "derivesto_id", "dbo.round");
            DropForeignKey("dbo.round", "derivedfrom_id", "dbo.round");
            DropForeignKey("dbo.heightBarSettings", "round_id", "dbo.round");
            DropForeignKey("dbo.heightBarSettings", "heightListAttempt_id", "dbo.heightListAttempt");
            DropForeignKey("dbo.eventDefinition", "heightlist_id", "dbo.table");
            DropForeignKey("dbo.location", "eventdefinition_id", "dbo.eventDefinition");
            DropForeignKey("dbo.table", "competition_id", "dbo.competition");
            DropForeignKey("dbo.ranking", "competition_id", "dbo.competition");
            DropForeignKey("dbo.rule", "ranking_id", "dbo.ranking");
            DropForeignKey("dbo.rule", "eventdefintion_id", "dbo.eventDefinition");
            DropForeignKey("dbo.competitionRule", "eventdefinition_id", "dbo.eventDefinition");
            // competition_id1 keeps its trailing 1 so the derived name matches the constraint Up
            // created.
            DropForeignKey("dbo.competitionRule", "competition_id1", "dbo.competition");
            // The target here is dbo.competitionRule, as in Up, because rule.competition_id points
            // at that table.
            DropForeignKey("dbo.rule", "competition_id", "dbo.competitionRule");
            DropForeignKey("dbo.device", "partner_id", "dbo.partner");
            // partner's location_id constraint targets dbo.competitionSeries, which must be named
            // here as well.
            DropForeignKey("dbo.partner", "location_id", "dbo.competitionSeries");
            DropForeignKey("dbo.competitionSeries", "license_id", "dbo.license");
            DropForeignKey("dbo.heatSettings", "round_id", "dbo.round");
            DropForeignKey("dbo.referee", "location_id", "dbo.location");
            DropForeignKey("dbo.wGS84Marker", "point_id", "dbo.point");
            DropForeignKey("dbo.point", "location_id", "dbo.location");
            DropForeignKey("dbo.athleteOpenEntry", "comment_id", "dbo.raceComment");
            DropForeignKey("dbo.athleteOpenEntry", "clubofselection_id", "dbo.club");
            DropForeignKey("dbo.athleteOpenEntry", "clubofentry_id", "dbo.club");
            DropForeignKey("dbo.athleteOpenEntry", "athleteentry_id", "dbo.athlete");
            // After this call, none of the foreign keys that Up created remains.
            DropForeignKey("dbo.athlete", "club_id", "dbo.club");
            // DropIndex rebuilds the conventional name from the column list, so this call removes
            // IX_windmeasure_id on dbo.windMeasureLink. The run removes all 42 indexes that Up
            // declares, and each column name must match its Index call.
            DropIndex("dbo.windMeasureLink", new[] { "windmeasure_id" });
            DropIndex("dbo.windMeasureLink", new[] { "wind_id" });
            DropIndex("dbo.wind", new[] { "windmeasure_id" });
            DropIndex("dbo.wind", new[] { "contestant_id" });
            DropIndex("dbo.categoryTimingProtocolJoinTable", new[] { "competition_id" });
            DropIndex("dbo.uniqueStartProtocol", new[] { "category_id" });
            DropIndex("dbo.uniqueStartProtocol", new[] { "timing_id" });
            DropIndex("dbo.windMeasurement", new[] { "maintable_id" });
            DropIndex("dbo.point", new[] { "location_id" });
            DropIndex("dbo.referee", new[] { "location_id" });
            DropIndex("dbo.wGS84Marker", new[] { "point_id" });
            DropIndex("dbo.device", new[] { "partner_id" });
            DropIndex("dbo.competitionSeries", new[] { "license_id" });
            DropIndex("dbo.partner", new[] { "location_id" });
            DropIndex("dbo.heatSettings", new[] { "round_id" });
            DropIndex("dbo.competitionProgram_Order", new[] { "competition_id" });
            DropIndex("dbo.orderAndRoundJoinTable", new[] { "table_id" });
            DropIndex("dbo.orderAndRoundJoinTable", new[] { "orderposition_id" });
            DropIndex("dbo.orderAndRoundJoinTable", new[] { "eventround_id" });
            DropIndex("dbo.orderAndRoundJoinTable", new[] { "competition_id" });
            // These four calls remove the indexes of round's four key columns.
            DropIndex("dbo.round", new[] { "discipline_id" });
            DropIndex("dbo.round", new[] { "mainevent_id" });
            DropIndex("dbo.round", new[] { "derivesto_id" });
            DropIndex("dbo.round", new[] { "derivedfrom_id" });
            DropIndex("dbo.heightBarSettings", new[] { "round_id" });
            DropIndex("dbo.heightBarSettings", new[] { "heightListAttempt_id" });
            DropIndex("dbo.location", new[] { "eventdefinition_id" });
            DropIndex("dbo.table", new[] { "competition_id" });
            DropIndex("dbo.eventDefinition", new[] { "heightlist_id" });
            DropIndex("dbo.ranking", new[] { "competition_id" });
            DropIndex("dbo.competitionRule", new[] { "eventdefinition_id" });
            // The column array names competition_id1, matching the index that Up created.
            DropIndex("dbo.competitionRule", new[] { "competition_id1" });
            DropIndex("dbo.rule", new[] { "round_id" });
            DropIndex("dbo.rule", new[] { "ranking_id" });
            DropIndex("dbo.rule", new[] { "eventdefintion_id" });
            DropIndex("dbo.rule", new[] { "competition_id" });
            DropIndex("dbo.athleteOpenEntry", new[] { "round_id" });
            DropIndex("dbo.athleteOpenEntry", new[] { "comment_id" });
            DropIndex("dbo.athleteOpenEntry", new[] { "clubofselection_id" });
            DropIndex("dbo.athleteOpenEntry", new[] { "clubofentry_id" });
            DropIndex("dbo.athleteOpenEntry", new[] { "athleteentry_id" });
            // After this call, none of the indexes that Up created remains.
            DropIndex("dbo.athlete", new[] { "club_id" });
            // With no constraint left, the tables can be dropped in any order. This run removes
            // all 41 tables that Up creates, beginning with the ones Up adds last.
            DropTable("dbo.externalClub");
            DropTable("dbo.externalEntry");
            DropTable("dbo.uniqueStartProtocolJoinTable");
            DropTable("dbo.categoryTimingProtocolJoinTable");
            DropTable("dbo.uniqueStartProtocol");
            DropTable("dbo.scheduler");
            DropTable("dbo.windMeasureLink");
            DropTable("dbo.wind");
            DropTable("dbo.windMeasurement");
            DropTable("dbo.referee");
            DropTable("dbo.wGS84Marker");
            DropTable("dbo.point");
            DropTable("dbo.mapRounds");
            DropTable("dbo.device");
            DropTable("dbo.competitionSeries");
            DropTable("dbo.partner");
            DropTable("dbo.clubOpenEntry");
            DropTable("dbo.heatSettings");
            DropTable("dbo.competitionProgram_Order");
            DropTable("dbo.orderAndRoundJoinTable");
            // round can go before the tables it once referenced or was referenced by, because
            // every link to it was dropped above.
            DropTable("dbo.round");
            DropTable("dbo.heightListAttempt");
            DropTable("dbo.heightBarSettings");
            DropTable("dbo.windValuesResult");
            DropTable("dbo.measureValuesResult");
            DropTable("dbo.location");
            DropTable("dbo.table");
            DropTable("dbo.eventDefinition");
            DropTable("dbo.raceComment");
            DropTable("dbo.competitor");
            DropTable("dbo.club");
            // competition, the target of seven former constraints, can be dropped here without
            // error because all of them are already gone.
            DropTable("dbo.competition");
            DropTable("dbo.ranking");
            DropTable("dbo.competitionRule");
            DropTable("dbo.rule");
            DropTable("dbo.norm");
            DropTable("dbo.normlist");
            DropTable("dbo.license");
            DropTable("dbo.athleteOpenEntry");
            DropTable("dbo.athlete");
            // activePartial, the first table Up creates, is the last one dropped, which leaves no
            // table from this migration in place.
            DropTable("dbo.activePartial");
        }
    }
}
