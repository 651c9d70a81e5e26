namespace norririo.competition.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.5.1")]
    public sealed class SetIntegerTimelinesAndNullStart : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(SetIntegerTimelinesAndNullStart));
        
        string IMigrationMetadata.Id
        {
            get { return "202505221045375_SetIntegerTimelinesAndNullStart"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Up()
        {
            AlterColumn("dbo.Heatgroups", "RealStarttime_Serialize", c => c.Long());
            AlterColumn("dbo.Timelines", "DiffToPreviousIntermediate", c => c.Int());
            AlterColumn("dbo.Timelines", "TimeValue", c => c.Int());
            AlterColumn("dbo.Timelines", "Gap", c => c.Int());
        }
        
        public override void Down()
        {
            AlterColumn("dbo.Timelines", "Gap", c => c.Double());
            AlterColumn("dbo.Timelines", "TimeValue", c => c.Double());
            AlterColumn("dbo.Timelines", "DiffToPreviousIntermediate", c => c.Double());
            AlterColumn("dbo.Heatgroups", "RealStarttime_Serialize", c => c.Long(nullable: false));
        }
    }
}
