namespace norririo.competition.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    /// <summary>
    /// E-Mail des Absenders hinzugefügt
    /// </summary>
    public sealed partial class AddedUploaderMail : DbMigration
    {
        /// <summary>
        /// Spale hinzugefügt
        /// </summary>
        public override void Up()
        {
            // Nullable with a 4000 character limit, so existing competitions start without an
            // uploader address.
            AddColumn("dbo.Competitions", "UploaderEmail", c => c.String(maxLength: 4000));
        }
        
        /// <summary>
        /// Spalte entfernt
        /// </summary>
        public override void Down()
        {
            // Reverting deletes every stored uploader address; reapplying Up brings the column
            // back empty.
            DropColumn("dbo.Competitions", "UploaderEmail");
        }
    }
}
