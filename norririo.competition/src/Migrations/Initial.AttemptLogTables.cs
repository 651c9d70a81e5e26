/*
 * Defines an Entity Framework schema migration whose Up step creates four standalone tables for
 * attempts, entries and their log counterparts. Each table gets an int identity key named Id and
 * has no foreign keys or indexes, so the database itself ties no rows across tables; any relation
 * rests on matching column values such as RoundId, TimingID or StartNumber. None of the tables
 * depends on another, so their creation order carries no constraint.
 */
namespace norririo.competition.Migrations
{
    using System;
    using System.Data.Entity.Migrations;

    public partial class Initial : DbMigration
    {
        /// <summary>
        /// EF calls Up when this migration is applied; each CreateTable call records an operation,
        /// and the recorded operations are turned into SQL and run against the database as part of
        /// applying the migration.
        /// </summary>
        public override void Up()
        {
            // Columns built with c.Int() or c.Boolean() without nullable: false allow NULL, so
            // Official, ActionCode, CalcWind and WCAOfferId may be absent while every other
            // non-string column is required; each string column is limited to 4000 characters.
            CreateTable(
                "dbo.Attempt",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        AttampNumber = c.Boolean(nullable: false),
                        Result = c.String(maxLength: 4000),
                        Wind = c.String(maxLength: 4000),
                        TimeStamp = c.DateTime(nullable: false),
                        TimingID = c.Long(nullable: false),
                        Manual = c.Boolean(nullable: false),
                        DisqReason = c.Int(nullable: false),
                        BoardMessage = c.String(maxLength: 4000),
                        OfflineCreated = c.Int(nullable: false),
                        Official = c.Boolean(),
                        ActionCode = c.Int(),
                        ActionType = c.Int(nullable: false),
                        ActionGCode = c.Int(nullable: false),
                        Distance = c.Long(nullable: false),
                        ResultType = c.Int(nullable: false),
                        Pass = c.Int(nullable: false),
                        Height = c.Int(nullable: false),
                        StagoCode = c.Int(nullable: false),
                        InternalStartNumber = c.Int(nullable: false),
                        BatteryLevel = c.Double(nullable: false),
                        CalculationMethod = c.Guid(nullable: false),
                        InvalidCalculationReason = c.String(maxLength: 4000),
                        SendStatus = c.String(maxLength: 4000),
                        CalcWind = c.Int(),
                        WCAOfferId = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // QualifyLevel, Points and CalculatedPoints are nullable, so an Entry row can be
            // stored without any of them, while AttampNumber is a required Guid.
            CreateTable(
                "dbo.Entry",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        AttampNumber = c.Guid(nullable: false),
                        RoundId = c.String(maxLength: 4000),
                        Result = c.String(maxLength: 4000),
                        QualifyLevel = c.Int(),
                        Points = c.Int(),
                        CalculatedPoints = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // RoundId here is a required Guid, whereas Entry and EntryLog store RoundId as a
            // string, so matching rows across these tables needs a type conversion; Official here
            // is a nullable int rather than the nullable bool used in Attempt.
            CreateTable(
                "dbo.AttemptLog",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Manual = c.Boolean(nullable: false),
                        StartNumber = c.Int(nullable: false),
                        Result = c.String(maxLength: 4000),
                        Wind = c.String(maxLength: 4000),
                        DisqReason = c.Int(nullable: false),
                        TimingID = c.Long(nullable: false),
                        RoundId = c.Guid(nullable: false),
                        BoardMessage = c.String(maxLength: 4000),
                        ServerMessage = c.String(maxLength: 4000),
                        OfflineCreated = c.Int(),
                        Official = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // EntryLog repeats Entry's columns and adds a required StartNumber and a nullable
            // Rank, so a log row can carry a rank next to the points values.
            CreateTable(
                "dbo.EntryLog",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        StartNumber = c.Int(nullable: false),
                        AttampNumber = c.Guid(nullable: false),
                        RoundId = c.String(maxLength: 4000),
                        Result = c.String(maxLength: 4000),
                        QualifyLevel = c.Int(),
                        Points = c.Int(),
                        CalculatedPoints = c.Int(),
                        Rank = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
        }
    }
}
