namespace norririo.competition.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class Initial : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.Match",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Notation = c.String(maxLength: 4000),
                        IsMatchFinished = c.Boolean(nullable: false),
                        Weight = c.Int(nullable: false),
                        NextPrisonMatchId = c.Double(nullable: false),
                        BlueTime = c.Boolean(nullable: false),
                        RedTime = c.Boolean(nullable: false),
                        HorsePhaseRow = c.String(maxLength: 4000),
                        SynchronKey = c.String(maxLength: 4000),
                        BlueFighting_Id = c.Int(),
                        Description = c.String(maxLength: 4000),
                        MinAge = c.Int(nullable: false),
                        Breakdown = c.Boolean(nullable: false),
                        BlueNotation = c.String(maxLength: 4000),
                        RedNotation = c.String(maxLength: 4000),
                        IsPoint = c.Boolean(nullable: false),
                        EndTime = c.DateTime(),
                        Remark = c.String(maxLength: 4000),
                        BlueScorePoints = c.Double(nullable: false),
                        RedScorePoints = c.Double(nullable: false),
                        Title = c.String(maxLength: 4000),
                        StartTime = c.DateTime(nullable: false),
                        MaxAge = c.Int(nullable: false),
                        RedFighting_Id = c.Int(),
                        HorseFightingWeight = c.Int(nullable: false),
                        RemoteControlShowEvaFight = c.Boolean(nullable: false),
                        NextPosPrisonMatch = c.Double(nullable: false),
                        DefaultTime = c.Boolean(nullable: false),
                        BlueCorner_Id = c.Int(),
                        CompetitionFightingId = c.Int(nullable: false),
                        CoveredByKo = c.Boolean(nullable: false),
                        StartPage = c.Int(nullable: false),
                        UniqueId = c.Guid(nullable: false),
                        CreatedBy = c.String(maxLength: 4000),
                        ModifiedBy = c.String(maxLength: 4000),
                        BlueFighter_Id = c.Int(),
                        RedFighter_Id = c.Int(),
                        RedCorner_Id = c.Int(),
                        HorsePhase_Id = c.Int(),
                        Ring_Id = c.Int(),
                        LastAroundMatch_M_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Match", t => t.LastAroundMatch_M_Id)
                .Index(t => t.LastAroundMatch_M_Id);
            
            CreateTable(
                "dbo.NationMatchAward",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        BronceCountTieBreak = c.Double(nullable: false),
                        UniqueId = c.Guid(nullable: false),
                        SynchronKey = c.String(maxLength: 4000),
                        Remark = c.String(maxLength: 4000),
                        Nation_Id = c.Int(),
                        GoldMatch_Id = c.Int(),
                        SilverMatch_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo.Nation",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        ShortText = c.String(maxLength: 4000),
                        UniqueId = c.Guid(nullable: false),
                        LongText = c.String(maxLength: 4000),
                        LogoPath = c.String(maxLength: 4000),
                    })
                .PrimaryKey(t => t.Id);

        }
        
        public override void Down()
        {
            DropForeignKey("dbo.Match", "LastAroundMatch_M_Id", "dbo.Match");
            DropIndex("dbo.Match", new[] { "LastAroundMatch_M_Id" });
            DropTable("dbo.Nation");
            DropTable("dbo.NationMatchAward");
            DropTable("dbo.Match");
        }
    }
}
