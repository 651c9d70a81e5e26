namespace norririo.competition.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    /// <summary>
    /// State Code hinzugefügt
    /// </summary>
    public sealed partial class AddedStateCode : DbMigration
    {
        /// <summary>
        /// Spalte Hinzugefügt
        /// </summary>
        public override void Up()
        {
            // Nullable with a 4000 character limit, so existing competitions start with no state
            // code.
            AddColumn("dbo.Competitions", "StateCode", c => c.String(maxLength: 4000));
        }
        
        /// <summary>
        /// Spalte entfernt
        /// </summary>
        public override void Down()
        {
            // Reverting deletes every stored state code; reapplying Up brings the column back
            // empty.
            DropColumn("dbo.Competitions", "StateCode");
        }
    }
}
