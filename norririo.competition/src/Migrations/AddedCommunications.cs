/*
 * Adds a Communications table to the database schema and removes it again when the migration is
 * rolled back. Up creates the table with an identity key, flag and text columns, and four foreign
 * keys, each backed by its own index; Down undoes this in reverse order. The metadata half of this
 * partial class supplies the migration Id and the target model, read from resources.
 */
namespace norririo.competition.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedCommunications : DbMigration
    {
        /// <summary>
        /// Only Id, CommunicationType, the two flags and ObjId are required; every string column is
        /// capped at 4000 characters.
        /// </summary>
        public override void Up()
        {
            // The four link columns are nullable, so a record may link to none, one or several of
            // competition, heat and entries.
            CreateTable(
                "dbo.Communications",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        CommunicationType = c.Int(nullable: false),
                        AffectsResults = c.Boolean(nullable: false),
                        AffectsSchedule = c.Boolean(nullable: false),
                        TitleMain = c.String(maxLength: 4000),
                        TitleSecondary = c.String(maxLength: 4000),
                        Issuer = c.String(maxLength: 4000),
                        Content = c.String(maxLength: 4000),
                        CreatedOn = c.DateTime(),
                        GenericJsonStoreContent = c.String(maxLength: 4000),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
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
        /// Reverses Up step by step, so each name here must match what Up created.
        /// </summary>
        public override void Down()
        {
            // The foreign keys go first, so no constraint still refers to the indexes or the table
            // when those are dropped.
            DropForeignKey("dbo.Communications", "SingleEntry_Id", "dbo.SingleEntries");
            DropForeignKey("dbo.Communications", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.Communications", "MultiEntry_Id", "dbo.MultiEntries");
            DropForeignKey("dbo.Communications", "Competition_Id", "dbo.Competitions");
            // Each index is found by its column list, so these arrays must match the columns given
            // to Up's Index calls.
            DropIndex("dbo.Communications", new[] { "SingleEntry_Id" });
            DropIndex("dbo.Communications", new[] { "Serie_Id" });
            DropIndex("dbo.Communications", new[] { "MultiEntry_Id" });
            DropIndex("dbo.Communications", new[] { "Competition_Id" });
            DropTable("dbo.Communications");
        }
    }
}
