/*
 * Moves the schema forward by removing the alternative-evaluation entry tables, the AeTeams table
 * and its link table to multi entries, and by adding a self-referencing parent/child link table
 * for alternative evaluations plus new columns on evaluations, competitions and entries. Up tears
 * down foreign keys first, then indexes, then adds the new structures, and drops the old tables
 * last. Down runs the mirror image: it rebuilds the old tables bare and restores their indexes and
 * keys at the end. The migration framework pairs this class with the metadata half of the same
 * partial class, which supplies its Id and Target model.
 */
namespace norririo.competition.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class AddedAeFieldsAndRanks : DbMigration
    {
        /// <summary>
        /// Foreign keys must go before the indexes that back them, and both must go before the
        /// tables are dropped at the end, since dropping a table that a key still references would
        /// fail.
        /// </summary>
        public override void Up()
        {
            // These ten keys are the constraints declared on the four tables this method drops,
            // including the ones pointing out of them to Series, MultiEntries, SingleEntries and
            // Clubs.
            DropForeignKey("dbo.AlternativeEvaluationMultiEntries", "AlternativeEvaluation_Id", "dbo.AlternativeEvaluation");
            DropForeignKey("dbo.AlternativeEvaluationMultiEntries", "MultiEntry_Id", "dbo.MultiEntries");
            DropForeignKey("dbo.AlternativeEvaluationMultiEntries", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.AlternativeEvaluationSingleEntries", "AlternativeEvaluation_Id", "dbo.AlternativeEvaluation");
            DropForeignKey("dbo.AlternativeEvaluationSingleEntries", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.AlternativeEvaluationSingleEntries", "SingleEntry_Id", "dbo.SingleEntries");
            DropForeignKey("dbo.MultiEntryAeTeams", "MultiEntry_Id", "dbo.MultiEntries");
            DropForeignKey("dbo.MultiEntryAeTeams", "AeTeam_Id", "dbo.AeTeams");
            DropForeignKey("dbo.AeTeams", "AlternativeEvaluation_Id", "dbo.AlternativeEvaluation");
            DropForeignKey("dbo.AeTeams", "Club_Id", "dbo.Clubs");
            // Index drops follow the key drops because each of these indexes backs one of the
            // foreign-key columns just released.
            DropIndex("dbo.AeTeams", new[] { "AlternativeEvaluation_Id" });
            DropIndex("dbo.AeTeams", new[] { "Club_Id" });
            DropIndex("dbo.AlternativeEvaluationMultiEntries", new[] { "AlternativeEvaluation_Id" });
            DropIndex("dbo.AlternativeEvaluationMultiEntries", new[] { "MultiEntry_Id" });
            DropIndex("dbo.AlternativeEvaluationMultiEntries", new[] { "Serie_Id" });
            DropIndex("dbo.AlternativeEvaluationSingleEntries", new[] { "AlternativeEvaluation_Id" });
            DropIndex("dbo.AlternativeEvaluationSingleEntries", new[] { "Serie_Id" });
            DropIndex("dbo.AlternativeEvaluationSingleEntries", new[] { "SingleEntry_Id" });
            DropIndex("dbo.MultiEntryAeTeams", new[] { "MultiEntry_Id" });
            DropIndex("dbo.MultiEntryAeTeams", new[] { "AeTeam_Id" });
            // The composite primary key lets a given parent/child pair appear only once, while one
            // evaluation may still have many children and many parents. Both columns reference the
            // same AlternativeEvaluation table, so a row such as (ParentId 3, ChildId 7) links two
            // evaluation records. The separate ChildId index serves lookups by child.
            CreateTable(
                "dbo.AlternativeEvaluation2AlternativeEvaluation",
                c => new
                    {
                        ParentId = c.Int(nullable: false),
                        ChildId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.ParentId, t.ChildId })
                .ForeignKey("dbo.AlternativeEvaluation", t => t.ParentId)
                .ForeignKey("dbo.AlternativeEvaluation", t => t.ChildId)
                .Index(t => t.ParentId)
                .Index(t => t.ChildId);
            
            // SplitClasses, NationPrintout and ExecutionInfo are non-nullable and are added to
            // tables that may already hold rows, so existing rows need a value for them. The
            // Squadrank columns are nullable and simply start as null.
            AddColumn("dbo.AlternativeEvaluation", "SplitClasses", c => c.Boolean(nullable: false));
            AddColumn("dbo.Competitions", "NationPrintout", c => c.Int(nullable: false));
            AddColumn("dbo.MultiEntries", "Squadrank", c => c.Int());
            AddColumn("dbo.MultiEntries", "FreeEvaluationsSerialized", c => c.String(maxLength: 4000));
            AddColumn("dbo.SingleEntries", "ExecutionInfo", c => c.Int(nullable: false));
            AddColumn("dbo.SingleEntries", "Squadrank", c => c.Int());
            AddColumn("dbo.SingleEntries", "FreeEvaluationsSerialized", c => c.String(maxLength: 4000));
            // The old tables go last, once no key or index refers to them. Their rows are
            // discarded here, and Down recreates these tables empty.
            DropTable("dbo.AeTeams");
            DropTable("dbo.AlternativeEvaluationMultiEntries");
            DropTable("dbo.AlternativeEvaluationSingleEntries");
            DropTable("dbo.MultiEntryAeTeams");
        }
        
        /// <summary>
        /// Reverses Up in mirrored order. Old tables are recreated with only their primary keys,
        /// then the new link table and columns are removed, and indexes and foreign keys are
        /// restored last, once every table they refer to exists again.
        /// </summary>
        public override void Down()
        {
            // Only the composite primary key is set here. The keys to MultiEntries and AeTeams
            // wait until the end because AeTeams is created further down.
            CreateTable(
                "dbo.MultiEntryAeTeams",
                c => new
                    {
                        MultiEntry_Id = c.Int(nullable: false),
                        AeTeam_Id = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.MultiEntry_Id, t.AeTeam_Id });
            
            // Record_RecordGuid is the only required Record_ column. The other Record_ fields,
            // Serie_Id and SingleEntry_Id are nullable.
            CreateTable(
                "dbo.AlternativeEvaluationSingleEntries",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        AlternativeEvaluation_Id = c.Int(nullable: false),
                        Serie_Id = c.Int(),
                        Record_RecordGuid = c.Guid(nullable: false),
                        Record_Place = c.String(maxLength: 4000),
                        Record_Competition = c.String(maxLength: 4000),
                        Record_Nr = c.Int(),
                        Record_Year = c.Int(),
                        Record_Points = c.Int(),
                        SingleEntry_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Like its single-entry counterpart, this table ends with its entry column,
            // MultiEntry_Id, which the index and foreign key below refer to.
            CreateTable(
                "dbo.AlternativeEvaluationMultiEntries",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        AlternativeEvaluation_Id = c.Int(nullable: false),
                        Serie_Id = c.Int(),
                        Record_RecordGuid = c.Guid(nullable: false),
                        Record_Place = c.String(maxLength: 4000),
                        Record_Competition = c.String(maxLength: 4000),
                        Record_Nr = c.Int(),
                        Record_Year = c.Int(),
                        Record_Points = c.Int(),
                        MultiEntry_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // Rank is a double rather than an int. AlternativeEvaluation_Id and Club_Id are
            // nullable, so the keys added for them at the end are optional links.
            CreateTable(
                "dbo.AeTeams",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Bib = c.Int(nullable: false),
                        Rank = c.Double(nullable: false),
                        Record_RecordGuid = c.Guid(nullable: false),
                        Record_Place = c.String(maxLength: 4000),
                        Record_Competition = c.String(maxLength: 4000),
                        Record_Nr = c.Int(),
                        Record_Year = c.Int(),
                        Record_Points = c.Int(),
                        AlternativeEvaluation_Id = c.Int(),
                        Club_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            // The link table's keys and indexes are removed before the table itself is dropped
            // further down.
            DropForeignKey("dbo.AlternativeEvaluation2AlternativeEvaluation", "ChildId", "dbo.AlternativeEvaluation");
            DropForeignKey("dbo.AlternativeEvaluation2AlternativeEvaluation", "ParentId", "dbo.AlternativeEvaluation");
            DropIndex("dbo.AlternativeEvaluation2AlternativeEvaluation", new[] { "ChildId" });
            DropIndex("dbo.AlternativeEvaluation2AlternativeEvaluation", new[] { "ParentId" });
            // Dropping these columns discards their data, so running Up again later does not bring
            // back earlier values.
            DropColumn("dbo.SingleEntries", "FreeEvaluationsSerialized");
            DropColumn("dbo.SingleEntries", "Squadrank");
            DropColumn("dbo.SingleEntries", "ExecutionInfo");
            DropColumn("dbo.MultiEntries", "FreeEvaluationsSerialized");
            DropColumn("dbo.MultiEntries", "Squadrank");
            DropColumn("dbo.Competitions", "NationPrintout");
            DropColumn("dbo.AlternativeEvaluation", "SplitClasses");
            DropTable("dbo.AlternativeEvaluation2AlternativeEvaluation");
            // One index is recreated for each foreign-key column, ahead of the keys that use it.
            CreateIndex("dbo.MultiEntryAeTeams", "AeTeam_Id");
            CreateIndex("dbo.MultiEntryAeTeams", "MultiEntry_Id");
            CreateIndex("dbo.AlternativeEvaluationSingleEntries", "SingleEntry_Id");
            CreateIndex("dbo.AlternativeEvaluationSingleEntries", "Serie_Id");
            CreateIndex("dbo.AlternativeEvaluationSingleEntries", "AlternativeEvaluation_Id");
            CreateIndex("dbo.AlternativeEvaluationMultiEntries", "Serie_Id");
            CreateIndex("dbo.AlternativeEvaluationMultiEntries", "MultiEntry_Id");
            CreateIndex("dbo.AlternativeEvaluationMultiEntries", "AlternativeEvaluation_Id");
            CreateIndex("dbo.AeTeams", "Club_Id");
            CreateIndex("dbo.AeTeams", "AlternativeEvaluation_Id");
            AddForeignKey("dbo.AeTeams", "Club_Id", "dbo.Clubs", "Id");
            AddForeignKey("dbo.AeTeams", "AlternativeEvaluation_Id", "dbo.AlternativeEvaluation", "Id");
            // Only the two MultiEntryAeTeams keys cascade, so deleting an AeTeam or a MultiEntry
            // also removes its link rows. The other keys set no cascade, so deleting a row they
            // still reference is left to the database to refuse.
            AddForeignKey("dbo.MultiEntryAeTeams", "AeTeam_Id", "dbo.AeTeams", "Id", cascadeDelete: true);
            AddForeignKey("dbo.MultiEntryAeTeams", "MultiEntry_Id", "dbo.MultiEntries", "Id", cascadeDelete: true);
            // The single-entry and multi-entry evaluation tables get the same three keys: one to
            // their entry table, one to Series and one to AlternativeEvaluation.
            AddForeignKey("dbo.AlternativeEvaluationSingleEntries", "SingleEntry_Id", "dbo.SingleEntries", "Id");
            AddForeignKey("dbo.AlternativeEvaluationSingleEntries", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.AlternativeEvaluationSingleEntries", "AlternativeEvaluation_Id", "dbo.AlternativeEvaluation", "Id");
            AddForeignKey("dbo.AlternativeEvaluationMultiEntries", "Serie_Id", "dbo.Series", "Id");
            AddForeignKey("dbo.AlternativeEvaluationMultiEntries", "MultiEntry_Id", "dbo.MultiEntries", "Id");
            AddForeignKey("dbo.AlternativeEvaluationMultiEntries", "AlternativeEvaluation_Id", "dbo.AlternativeEvaluation", "Id");
        }
    }
}
