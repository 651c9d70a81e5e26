namespace norririo.competition.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.5.1")]
    public sealed class LongerSqlTextForGenericStore : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(LongerSqlTextForGenericStore));
        
        string IMigrationMetadata.Id
        {
            get { return "202610130639009_LongerSqlTextForGenericStore"; }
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
            AlterColumn("dbo.AlternativeEvaluation", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.Classes", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.Categories", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.Competitions", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.Clubs", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.Competitors", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.CompetitorFeeItems", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.FeeItems", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.Series", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.AlternativeEvaluationValues", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.Communications", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.MultiEntries", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.MultiPoints", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.SingleEntries", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.EntryExtraFees", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.ExtraFees", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.Events", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.Subevents", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.EventsClasses", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.Fees", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.EvaluationGroups", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.IntermediateTimes", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.Timelines", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.Rounds", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.Heatgroups", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.Weathers", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.Heights", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.Result", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.IntermediateTimeValues", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.SquadStarts", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.RoundSquads", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.Timeslots", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.ParaGuides", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.Records", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.RelayMembers", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.EventItems", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.CompetitionExternalIds", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.FeeReductions", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.ReportHardwareDevices", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.Sessions", "GenericJsonStoreContent", c => c.String());
            AlterColumn("dbo.TrackingRecordItems", "GenericJsonStoreContent", c => c.String());
        }
        
        public override void Down()
        {
            AlterColumn("dbo.TrackingRecordItems", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Sessions", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.ReportHardwareDevices", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.FeeReductions", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.CompetitionExternalIds", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.EventItems", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.RelayMembers", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Records", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.ParaGuides", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Timeslots", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.RoundSquads", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.SquadStarts", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.IntermediateTimeValues", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Result", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Heights", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Weathers", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Heatgroups", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Rounds", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Timelines", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.IntermediateTimes", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.EvaluationGroups", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Fees", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.EventsClasses", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Subevents", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Events", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.ExtraFees", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.EntryExtraFees", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.SingleEntries", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.MultiPoints", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.MultiEntries", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Communications", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.AlternativeEvaluationValues", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Series", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.FeeItems", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.CompetitorFeeItems", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Competitors", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Clubs", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Competitions", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Categories", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.Classes", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
            AlterColumn("dbo.AlternativeEvaluation", "GenericJsonStoreContent", c => c.String(maxLength: 4000));
        }
    }
}
