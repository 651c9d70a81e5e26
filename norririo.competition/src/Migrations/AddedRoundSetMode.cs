/*
 * Adds a nullable integer SetMode column to dbo.Rounds and removes it on downgrade.
 */
namespace norririo.competition.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddedRoundSetMode : DbMigration
    {
        public override void Up()
        {
            // Existing rounds are left with null.
            AddColumn("dbo.Rounds", "SetMode", c => c.Int());
        }
        
        public override void Down()
        {
            DropColumn("dbo.Rounds", "SetMode");
        }
    }
}
