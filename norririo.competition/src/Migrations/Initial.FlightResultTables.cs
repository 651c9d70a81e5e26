namespace norririo.competition.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public partial class Initial : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo.Competition",
                c => new
                    {
                        no = c.Int(nullable: false, identity: true),
                        active = c.Int(nullable: false),
                        competitionType = c.Int(nullable: false),
                        eventType = c.Int(nullable: false),
                        eventNo = c.Int(nullable: false),
                        nameNo = c.Guid(nullable: false),
                        disciplineShort = c.String(maxLength: 4000),
                        disciplineLong = c.String(maxLength: 4000),
                        competitionIndex = c.Int(nullable: false),
                        status = c.Int(nullable: false),
                        phase = c.Int(nullable: false),
                        round = c.Int(nullable: false),
                        heatNo = c.Int(),
                        flightNo = c.Int(),
                        start = c.DateTime(precision: 7, storeType: "datetime2"),
                        strtLaneNeigh = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.no);
            
            CreateTable(
                "dbo.Result",
                c => new
                    {
                        no = c.Int(nullable: false, identity: true),
                        competitionNo = c.Int(nullable: false),
                        order = c.Int(nullable: false),
                        rank = c.Double(nullable: false),
                        value = c.Int(nullable: false),
                        startpostion = c.Int(nullable: false),
                        identifier = c.Guid(nullable: false),
                        field = c.String(maxLength: 4000),
                        remark = c.String(maxLength: 4000),
                        wind = c.String(maxLength: 4000),
                        reactiontime = c.Int(),
                        startNumber = c.String(maxLength: 4000),
                        addressNo = c.Int(),
                    })
                .PrimaryKey(t => t.no);
            
            CreateTable(
                "dbo.ResultSequence",
                c => new
                    {
                        no = c.Int(nullable: false, identity: true),
                        resultidentifier = c.Guid(nullable: false),
                        result = c.String(maxLength: 10),
                        order = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.no);
            
            CreateTable(
                "dbo.CompetitionFlightConfig",
                c => new
                    {
                        no = c.Int(nullable: false, identity: true),
                        partcipants = c.Int(nullable: false),
                        flights = c.Int(nullable: false),
                        counts = c.Int(nullable: false),
                        iterations = c.Int(nullable: false),
                        sequence = c.Int(nullable: false),
                        disciplinetype = c.Int(nullable: false),
                        maxLanes = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.no);
            
            CreateTable(
                "dbo.ResultFlightSequence",
                c => new
                    {
                        no = c.Int(nullable: false, identity: true),
                        resultidentifier = c.Guid(nullable: false),
                        result = c.String(maxLength: 40),
                        flight = c.Int(nullable: false),
                        order = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.no);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.ResultFlightSequence");
            DropTable("dbo.CompetitionFlightConfig");
            DropTable("dbo.ResultSequence");
            DropTable("dbo.Result");
            DropTable("dbo.Competition");
        }
    }
}
