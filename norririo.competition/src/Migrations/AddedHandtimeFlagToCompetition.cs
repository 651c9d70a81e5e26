/*
 * Adds a required Handtimed boolean column to dbo.Competitions on upgrade and drops it on
 * downgrade.
 */
namespace norririo.competition.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedHandtimeFlagToCompetition : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.Competitions", "Handtimed", c => c.Boolean(nullable: false));
        }
        
        public override void Down()
        {
            // Removing the column discards every stored Handtimed value.
            DropColumn("dbo.Competitions", "Handtimed");
        }
    }
}
