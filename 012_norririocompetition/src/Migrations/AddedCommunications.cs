namespace norririo.competition.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedCommunications : DbMigration
    {
        /// <summary>
        /// Down drops exactly the keys and indexes created here, so change both together.
        /// </summary>
        public override void Up()
        {
            // The four link columns are nullable, so a record may link to none, one or several of
            // competition, heat and entries. UserId is required but gets no foreign key.
            CreateTable(
                "dbo.Communications",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        UserId = c.Int(nullable: false),
                        IsEdited = c.Boolean(nullable: false),
                        AthleteInCar = c.Boolean(nullable: false),
                        Remark = c.String(maxLength: 4000),
                        CommunicationTypeName = c.String(maxLength: 4000),
                        ActionTypeName = c.String(maxLength: 4000),
                        ActionTypeNotes = c.String(maxLength: 4000),
                        CommunicationDataTime = c.DateTime(),
                        Uid = c.String(maxLength: 4000),
                        JsonFieldKeyValue = c.Guid(nullable: false),
                        FieldKey = c.String(maxLength: 4000),
                        FieldValue = c.String(maxLength: 4000),
                        Competition_Id = c.Int(),
                        MultiEntry_Id = c.Int(),
                        Serie_Id = c.Int(),
                        SingleEntry_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Competitions", t => t.Competition_Id)
                .ForeignKey("dbo.MultiEntries", t => t.MultiEntry_Id)
                .ForeignKey("dbo.Series", t => t.Serie_Id)
                .ForeignKey("dbo.SingleEntries", t => t.SingleEntry_Id)
                .Index(t => t.Competition_Id)
                .Index(t => t.MultiEntry_Id)
                .Index(t => t.Serie_Id)
                .Index(t => t.SingleEntry_Id);
            
        }
        
        /// <summary>
        /// Reverses Up, and all stored communications are lost with the table.
        /// </summary>
        public override void Down()
        {
            // Foreign keys go first, then their indexes, then the table, the reverse of the
            // creation order.
            DropForeignKey("dbo.Communications", "SingleEntry_Id", "dbo.SingleEntries");
            DropForeignKey("dbo.Communications", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.Communications", "MultiEntry_Id", "dbo.MultiEntries");
            DropForeignKey("dbo.Communications", "Competition_Id", "dbo.Competitions");
            DropIndex("dbo.Communications", new[] { "SingleEntry_Id" });
            DropIndex("dbo.Communications", new[] { "Serie_Id" });
            DropIndex("dbo.Communications", new[] { "MultiEntry_Id" });
            DropIndex("dbo.Communications", new[] { "Competition_Id" });
            DropTable("dbo.Communications");
        }
    }
}
