/*
 * Adds a required HideRegCardState boolean to dbo.Competitions, defaulting to true, and drops it
 * again on downgrade.
 */
namespace norririo.competition.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedHideRegCardState : DbMigration
    {
        public override void Up()
        {
            // The true default also fills rows that already exist.
            AddColumn("dbo.Competitions", "HideRegCardState", c => c.Boolean(nullable: false, defaultValue: true));
        }
        
        public override void Down()
        {
            DropColumn("dbo.Competitions", "HideRegCardState");
        }
    }
}
