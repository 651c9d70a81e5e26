namespace norririo.competition.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedFeeReductions : DbMigration
    {
        public override void Up()
        {
            // Both parent links are nullable, so a reduction can belong to a meeting, a series,
            // both or neither; nothing here requires one. ObjId needs no default because the
            // table starts empty. Absolute keeps two decimals, e.g. 12.50.
            CreateTable(
                "dbo.FeeReductions",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        EntryCount = c.Int(nullable: false),
                        Percentage = c.Int(nullable: false),
                        Absolute = c.Decimal(nullable: false, precision: 18, scale: 2),
                        GenericJsonStoreContent = c.String(maxLength: 4000),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Competition_Id = c.Int(),
                        Serie_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Competitions", t => t.Competition_Id)
                .ForeignKey("dbo.Series", t => t.Serie_Id)
                .Index(t => t.Competition_Id)
                .Index(t => t.Serie_Id);
            
        }
        
        public override void Down()
        {
            // Reverses Up: both foreign keys and their indexes are removed before the table
            // itself.
            DropForeignKey("dbo.FeeReductions", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.FeeReductions", "Competition_Id", "dbo.Competitions");
            DropIndex("dbo.FeeReductions", new[] { "Serie_Id" });
            DropIndex("dbo.FeeReductions", new[] { "Competition_Id" });
            DropTable("dbo.FeeReductions");
        }
    }
}
