using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;

namespace norririo.competition.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class Initial : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(Initial));
        
        string IMigrationMetadata.Id
        {
            get { return "202403251050063_Initial"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            CreateTable(
                "dbo.AppObject",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        ObjType = c.String(maxLength: 4000),
                        Xml = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.ObjType);
            
            CreateTable(
                "dbo.AppProperty",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Key = c.String(),
                        Value = c.String(),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.Key, unique: true);
            
            CreateTable(
                "dbo.Athlete",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        LastName = c.String(),
                        FirstName = c.String(),
                        Gender = c.Int(),
                        Key = c.String(),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.Key, unique: true);
            
            CreateTable(
                "dbo.Bid",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Length = c.Double(nullable: false),
                        MediumLevel = c.Int(nullable: false),
                        CompetitionId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Competition", t => t.CompetitionId)
                .Index(t => t.CompetitionId);
            
            CreateTable(
                "dbo.Competition",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        MainCaption = c.String(maxLength: 4000),
                        SubCaption = c.String(maxLength: 4000),
                        SportEventModeInt = c.Int(),
                        Discriminator = c.String(nullable: false, maxLength: 128),
                        Validated = c.Boolean(),
                        UseDefaultMediumLevel = c.Boolean(),
                        UseVerticalDefaultMediumLevel = c.Boolean(),
                        TargetWidth = c.Double(),
                        TargetHeight = c.Double(),
                        ValidatePlumbOnBid = c.Boolean(),
                        Apparatus_Id = c.Guid(),
                        SportEventType_Id = c.Guid(),
                        EventCode = c.String(),
                        CompetitionTemplateId = c.Guid(),
                        isDeleted = c.Boolean(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Apparatus", t => t.Apparatus_Id)
                .ForeignKey("dbo.Sporteventtype", t => t.SportEventType_Id)
                .Index(t => t.Apparatus_Id)
                .Index(t => t.SportEventType_Id);
            
            CreateTable(
                "dbo.Attempt",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Result = c.String(),
                        Wind = c.Decimal(precision: 18, scale: 2),
                        Valid = c.Boolean(nullable: false),
                        RemovedFromCompetition = c.Boolean(nullable: false),
                        MeasurementMethod = c.Int(nullable: false),
                        IsJumpOff = c.Boolean(nullable: false),
                        Duration = c.String(),
                        WasReAttempt = c.Boolean(nullable: false),
                        WasFault = c.Boolean(nullable: false),
                        ReferenceData = c.String(),
                        Description = c.String(),
                        Number = c.Int(nullable: false),
                        AppliedRule = c.String(),
                        ManualPass = c.Boolean(nullable: false),
                        CompetitionResult_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.CompetitionResult", t => t.CompetitionResult_Id)
                .Index(t => t.CompetitionResult_Id);
            
            CreateTable(
                "dbo.Attempthorizontal",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Length = c.Double(nullable: false),
                        MediumLevel = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Attempt", t => t.Id)
                .Index(t => t.Id);
            
            CreateTable(
                "dbo.Attemptvertical",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Height = c.Double(nullable: false),
                        RightSide = c.Boolean(nullable: false),
                        Try = c.Int(nullable: false),
                        VerticalResultInfo_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Attempt", t => t.Id)
                .ForeignKey("dbo.Verticalresultinfo", t => t.VerticalResultInfo_Id)
                .Index(t => t.Id)
                .Index(t => t.VerticalResultInfo_Id);
            
            CreateTable(
                "dbo.Verticalresultinfo",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        BarWasCrossed = c.Boolean(nullable: false),
                        AllTriesCount = c.Int(nullable: false),
                        BarHeight = c.Double(),
                        Failures = c.Int(),
                        FailuresRight = c.Int(),
                        CompetitionResult_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.CompetitionResult", t => t.CompetitionResult_Id)
                .Index(t => t.CompetitionResult_Id);
            
            CreateTable(
                "dbo.Competitionresult",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        IsJumpOff = c.Boolean(nullable: false),
                        IsOfficial = c.Boolean(nullable: false),
                        Disqualified = c.Boolean(),
                        IgnoreWind = c.Boolean(),
                        NoContention = c.Boolean(),
                        HasDNABid = c.Boolean(),
                        DNA = c.Boolean(nullable: false),
                        ExternalMeasuring = c.Boolean(nullable: false),
                        MediumLevel = c.Int(),
                        MaxUsedMediumLevel = c.Int(),
                        Length = c.Double(),
                        Result = c.String(),
                        Wind = c.Decimal(precision: 18, scale: 2),
                        BestResult = c.Boolean(),
                        SeriesNumber = c.Int(nullable: false),
                        Start = c.DateTime(),
                        ReferenceData = c.String(),
                        Data = c.String(),
                        InsertedFromStageBoard = c.Boolean(nullable: false),
                        RelayDidNotPass = c.Boolean(nullable: false),
                        CompetitionEntry_Id = c.Guid(),
                        JumpCrew_Id = c.Guid(),
                        PreliminaryGroup_Id = c.Guid(),
                        AdjustedByRuling_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Competitionentry", t => t.CompetitionEntry_Id)
                .ForeignKey("dbo.Jumpcrew", t => t.JumpCrew_Id)
                .ForeignKey("dbo.Preliminarygroup", t => t.PreliminaryGroup_Id)
                .ForeignKey("dbo.Ruling", t => t.AdjustedByRuling_Id)
                .Index(t => t.CompetitionEntry_Id)
                .Index(t => t.JumpCrew_Id)
                .Index(t => t.PreliminaryGroup_Id)
                .Index(t => t.AdjustedByRuling_Id);
            
            CreateTable(
                "dbo.Competitionentry",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        ExemptionOrder = c.Int(nullable: false),
                        StartOrder = c.Int(nullable: false),
                        Varia_Id = c.Guid(),
                        Athlete_Id = c.Guid(),
                        CompetitionRound_Id = c.Guid(),
                        Team_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Athlete", t => t.Athlete_Id)
                .ForeignKey("dbo.Variaentry", t => t.Varia_Id)
                .ForeignKey("dbo.Competition", t => t.CompetitionRound_Id)
                .ForeignKey("dbo.TeamEntry", t => t.Team_Id)
                .Index(t => t.Varia_Id)
                .Index(t => t.Athlete_Id)
                .Index(t => t.CompetitionRound_Id)
                .Index(t => t.Team_Id);
            
            CreateTable(
                "dbo.Variaentry",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Firstname = c.String(),
                        Lastname = c.String(),
                        Gender = c.Int(),
                        AthleteKey = c.String(),
                        FullName = c.String(),
                        TeamKey = c.String(),
                        Shortname = c.String(),
                        Bib = c.String(),
                        Location1 = c.String(),
                        Location2 = c.String(),
                        Haschanged = c.Boolean(nullable: false),
                        Signature = c.String(),
                        Category = c.String(),
                        U18 = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Jumpcrew",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        NumberOfRuns = c.Int(nullable: false),
                        StartOrder = c.Int(nullable: false),
                        Start = c.DateTime(),
                        Name = c.String(),
                        Key = c.String(),
                    })
                .PrimaryKey(t => t.Id)
                .Index(t => t.Key, unique: true);
            
            CreateTable(
                "dbo.Preliminarygroup",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        NumberOfRuns = c.Int(nullable: false),
                        StartOrder = c.Int(nullable: false),
                        Start = c.DateTime(),
                        Name = c.String(),
                        IsRounds = c.Boolean(nullable: false),
                        JumpCrew_Id = c.Guid(),
                        Key = c.String(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Jumpcrew", t => t.JumpCrew_Id)
                .Index(t => t.JumpCrew_Id)
                .Index(t => t.Key, unique: true);
            
            CreateTable(
                "dbo.TeamEntry",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Athlete_Id = c.Guid(),
                        Team_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Athlete", t => t.Athlete_Id)
                .ForeignKey("dbo.Team", t => t.Team_Id)
                .Index(t => t.Athlete_Id)
                .Index(t => t.Team_Id);
            
            CreateTable(
                "dbo.Team",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Name = c.String(),
                        ShortName = c.String(),
                        Code = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Ruling",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Timestamp = c.DateTime(),
                        Name = c.String(),
                        Description = c.String(),
                        AttemptNumber = c.Int(),
                        PreliminaryGroup_Id = c.Guid(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Preliminarygroup", t => t.PreliminaryGroup_Id)
                .Index(t => t.PreliminaryGroup_Id);
            
            CreateTable(
                "dbo.Rulingapplied",
                c => new
                    {
                        Id = c.Guid(nullable: false, identity: true),
                        CompetitionResultDtoId = c.Guid(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Sporteventtype",
                c => new
                    {
                        Id = c.Guid(nullable: false),
                        Code = c.Int(nullable: false),
                        Name = c.String(),
                        UsesAthlete = c.Boolean(nullable: false),
                        AlternateName = c.String(),
                        AppliedRuleTags = c.String(),
                        IsCompetitionEntryMultiple = c.Boolean(nullable: false),
                        IsCompetitionEntryMix = c.Boolean(nullable: false),
                        MaxCompetitionEntry = c.Int(nullable: false),
                        MinCompetitionEntry = c.Int(nullable: false),
                        Gender = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Trackcompetition",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        SportEventModeInt = c.Int(nullable: false),
                        UniqueId = c.Guid(nullable: false),
                        MainCaption = c.String(maxLength: 4000),
                        SubCaption = c.String(maxLength: 4000),
                        LaneCount = c.Int(nullable: false),
                        HeatCount = c.Int(nullable: false),
                        Distance = c.Int(nullable: false),
                        Apparatus_Id = c.Int(),
                        QualifierCount = c.Int(nullable: false),
                        SportEventType_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Verticalcompetition",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        SportEventModeInt = c.Int(nullable: false),
                        Validated = c.Boolean(nullable: false),
                        UseDefaultMediumLevel = c.Boolean(nullable: false),
                        StartHeight = c.Double(nullable: false),
                        Increment = c.Double(nullable: false),
                        UseVerticalDefaultMediumLevel = c.Boolean(nullable: false),
                        TargetHeight = c.Double(nullable: false),
                        ValidatePlumbOnBid = c.Boolean(nullable: false),
                        MinWind = c.Decimal(nullable: false, precision: 18, scale: 2),
                        MaxWind = c.Decimal(nullable: false, precision: 18, scale: 2),
                        UniqueId = c.Guid(nullable: false),
                        MainCaption = c.String(maxLength: 4000),
                        SubCaption = c.String(maxLength: 4000),
                        Apparatus_Id = c.Int(),
                        SportEventType_Id = c.Int(),
                        JumpCrew_Id = c.Int(),
                        PreliminaryGroup_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Horizontalcompetition",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        DefaultLength = c.Double(nullable: false),
                        MediumLevel = c.Int(nullable: false),
                        UniqueId = c.Guid(nullable: false),
                        MainCaption = c.String(maxLength: 4000),
                        SubCaption = c.String(maxLength: 4000),
                        Apparatus_Id = c.Int(),
                        SportEventType_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.Competition", "SportEventType_Id", "dbo.Sporteventtype");
            DropForeignKey("dbo.Competitionresult", "AdjustedByRuling_Id", "dbo.Ruling");
            DropForeignKey("dbo.Ruling", "PreliminaryGroup_Id", "dbo.Preliminarygroup");
            DropForeignKey("dbo.Competitionresult", "PreliminaryGroup_Id", "dbo.Preliminarygroup");
            DropForeignKey("dbo.Competitionentry", "Team_Id", "dbo.TeamEntry");
            DropForeignKey("dbo.TeamEntry", "Team_Id", "dbo.Team");
            DropForeignKey("dbo.TeamEntry", "Athlete_Id", "dbo.Athlete");
            DropForeignKey("dbo.Competitionentry", "CompetitionRound_Id", "dbo.Competition");
            DropForeignKey("dbo.Competitionresult", "JumpCrew_Id", "dbo.Jumpcrew");
            DropForeignKey("dbo.Preliminarygroup", "JumpCrew_Id", "dbo.Jumpcrew");
            DropForeignKey("dbo.Competitionentry", "Varia_Id", "dbo.Variaentry");
            DropForeignKey("dbo.Competitionresult", "CompetitionEntry_Id", "dbo.Competitionentry");
            DropForeignKey("dbo.Competitionentry", "Athlete_Id", "dbo.Athlete");
            DropForeignKey("dbo.Competition", "Apparatus_Id", "dbo.Apparatus");
            DropForeignKey("dbo.Attemptvertical", "VerticalResultInfo_Id", "dbo.Verticalresultinfo");
            DropForeignKey("dbo.Verticalresultinfo", "CompetitionResult_Id", "dbo.Competitionresult");
            DropForeignKey("dbo.Attemptvertical", "Id", "dbo.Attempt");
            DropForeignKey("dbo.Attempthorizontal", "Id", "dbo.Attempt");
            DropForeignKey("dbo.Attempt", "CompetitionResult_Id", "dbo.Competitionresult");
            DropForeignKey("dbo.Bid", "CompetitionId", "dbo.Competition");
            DropIndex("dbo.Ruling", new[] { "PreliminaryGroup_Id" });
            DropIndex("dbo.TeamEntry", new[] { "Team_Id" });
            DropIndex("dbo.TeamEntry", new[] { "Athlete_Id" });
            DropIndex("dbo.Preliminarygroup", new[] { "Key" });
            DropIndex("dbo.Preliminarygroup", new[] { "JumpCrew_Id" });
            DropIndex("dbo.Jumpcrew", new[] { "Key" });
            DropIndex("dbo.Competitionentry", new[] { "Team_Id" });
            DropIndex("dbo.Competitionentry", new[] { "CompetitionRound_Id" });
            DropIndex("dbo.Competitionentry", new[] { "Athlete_Id" });
            DropIndex("dbo.Competitionentry", new[] { "Varia_Id" });
            DropIndex("dbo.Competitionresult", new[] { "AdjustedByRuling_Id" });
            DropIndex("dbo.Competitionresult", new[] { "PreliminaryGroup_Id" });
            DropIndex("dbo.Competitionresult", new[] { "JumpCrew_Id" });
            DropIndex("dbo.Competitionresult", new[] { "CompetitionEntry_Id" });
            DropIndex("dbo.Verticalresultinfo", new[] { "CompetitionResult_Id" });
            DropIndex("dbo.Attemptvertical", new[] { "VerticalResultInfo_Id" });
            DropIndex("dbo.Attemptvertical", new[] { "Id" });
            DropIndex("dbo.Attempthorizontal", new[] { "Id" });
            DropIndex("dbo.Attempt", new[] { "CompetitionResult_Id" });
            DropIndex("dbo.Competition", new[] { "SportEventType_Id" });
            DropIndex("dbo.Competition", new[] { "Apparatus_Id" });
            DropIndex("dbo.Bid", new[] { "CompetitionId" });
            DropIndex("dbo.Athlete", new[] { "Key" });
            DropIndex("dbo.AppProperty", new[] { "Key" });
            DropIndex("dbo.AppObject", new[] { "ObjType" });
            DropTable("dbo.Horizontalcompetition");
            DropTable("dbo.Verticalcompetition");
            DropTable("dbo.Trackcompetition");
            DropTable("dbo.Sporteventtype");
            DropTable("dbo.Rulingapplied");
            DropTable("dbo.Ruling");
            DropTable("dbo.Team");
            DropTable("dbo.TeamEntry");
            DropTable("dbo.Preliminarygroup");
            DropTable("dbo.Jumpcrew");
            DropTable("dbo.Variaentry");
            DropTable("dbo.Competitionentry");
            DropTable("dbo.Competitionresult");
            DropTable("dbo.Verticalresultinfo");
            DropTable("dbo.Attemptvertical");
            DropTable("dbo.Attempthorizontal");
            DropTable("dbo.Attempt");
            DropTable("dbo.Competition");
            DropTable("dbo.Bid");
            DropTable("dbo.Athlete");
            DropTable("dbo.AppProperty");
            DropTable("dbo.AppObject");
        }
    }
}
