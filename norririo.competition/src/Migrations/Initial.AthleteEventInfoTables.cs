namespace norririo.competition.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class Initial : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            CreateTable(
                "dbo.AthleteInfo",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        Team = c.Double(nullable: false),
                        RunnerDistance = c.Guid(nullable: false),
                        FirstName = c.String(maxLength: 4000),
                        LastName = c.String(maxLength: 4000),
                        BibNumber = c.Int(),
                        UserLane = c.Int(),
                        Position = c.Int(),
                        DradeTraID = c.Int(),
                    })
                .PrimaryKey(t => t.ID);
            
            CreateTable(
                "dbo.EventInfo",
                c => new
                    {
                        ID = c.Int(nullable: false, identity: true),
                        EventNumber = c.Int(nullable: false),
                        Name = c.String(maxLength: 4000),
                        Round = c.Int(nullable: false),
                        ShortName = c.String(maxLength: 4000),
                        IsFinished = c.Boolean(nullable: false),
                        Heat = c.Int(nullable: false),
                        RunnerDistance = c.Guid(nullable: false),
                        StartTime = c.String(maxLength: 4000),
                        Comment = c.String(maxLength: 4000),
                        DradeTraID = c.Int(),
                        Sort = c.Int(),
                    })
                .PrimaryKey(t => t.ID);
            
        }
    }
}
