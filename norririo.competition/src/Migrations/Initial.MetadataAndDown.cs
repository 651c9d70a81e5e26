/*
 * Tears down the database schema of the first Entity Framework migration and supplies the metadata
 * the migrations pipeline reads to identify that migration. The three explicit IMigrationMetadata
 * members give a fixed migration id, no source model, and a target model read from an embedded
 * resource through one shared ResourceManager. Down works in three passes that must stay in order:
 * foreign key constraints first, then the indexes on the key columns, then the tables. Running it
 * deletes the rows held in the listed tables, so data worth keeping has to be copied out
 * beforehand.
 */
using System.Data.Entity.Migrations;
using System.Resources;

namespace norririo.competition.Migrations
{
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class Initial : DbMigration, IMigrationMetadata
    {
        /// <summary>
        /// Lookups use this type's full name as the resource base name inside its assembly, so the
        /// embedded resource file must keep a matching name and namespace. Renaming or moving the
        /// class without its resource makes the Target getter throw instead of returning a model.
        /// The manager is created once per migration instance, and only Target reads it.
        /// </summary>
        private readonly ResourceManager Resources = new ResourceManager(typeof(Initial));
        
        /// <summary>
        /// Implemented explicitly, so the id is reachable only through the interface the migrations
        /// pipeline uses, not as a public member of the class. The pipeline compares this string
        /// with the ids stored in its migrations history table to decide whether the migration has
        /// already been applied.
        /// </summary>
        string IMigrationMetadata.Id
        {
            // A literal value. If it changes, an existing database's history no longer matches
            // this migration, so the pipeline would treat the migration as pending and try to
            // apply it again.
            get { return "201701031207445_Initial"; }
        }
        
        /// <summary>
        /// Returning null means this class supplies no snapshot of the model as it stood before the
        /// migration.
        /// </summary>
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            // GetString returns null when the resource set exists but holds no entry named Target.
            // It throws when the resource set itself cannot be found, so a renamed key and a
            // missing resource file fail in different ways.
            get { return Resources.GetString("Target"); }
        }
        
        /// <summary>
        /// Each DropForeignKey and DropIndex call names a table and its columns, and Entity
        /// Framework builds the real object name from them by its default convention. For the first
        /// call below, the dropped constraint is FK_dbo.AeTeams_dbo.Clubs_Club_Id, and for the
        /// first index drop the index is IX_AeTeam_Id on dbo.MultiEntryAeTeams. If the database
        /// holds these objects under other names, the matching call fails.
        /// </summary>
        public override void Down()
        {
            // Constraints come first because SQL Server refuses to drop a table that a foreign key
            // still references. Moving a table drop above a constraint drop that points at that
            // table would make the table drop fail.
            DropForeignKey("dbo.AeTeams", "Club_Id", "dbo.Clubs");
            // The principal table here is the singular dbo.AlternativeEvaluation, unlike most
            // table names in this method. The string must match the table's name exactly, both
            // here and in the later calls that reference it.
            DropForeignKey("dbo.AeTeams", "AlternativeEvaluation_Id", "dbo.AlternativeEvaluation");
            DropForeignKey("dbo.EvaluationGroups", "Competition_Id", "dbo.Competitions");
            DropForeignKey("dbo.MultiEntryAeTeams", "AeTeam_Id", "dbo.AeTeams");
            DropForeignKey("dbo.MultiEntryAeTeams", "MultiEntry_Id", "dbo.MultiEntries");
            DropForeignKey("dbo.Records", "MultiEntry_Id", "dbo.MultiEntries");
            DropForeignKey("dbo.MultiEntries", "Competitor_Id", "dbo.Competitors");
            DropForeignKey("dbo.MultiEntries", "Club_Id", "dbo.Clubs");
            DropForeignKey("dbo.MultiEntries", "Class_Id", "dbo.Classes");
            DropForeignKey("dbo.TrackingRecordItems", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.TrackingRecordItems", "Competition_Id", "dbo.Competitions");
            DropForeignKey("dbo.Sessions", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.Sessions", "Competition_Id", "dbo.Competitions");
            DropForeignKey("dbo.MultiPoints", "Serie_Id", "dbo.Series");
            // dbo.MultiEntries holds keys into several tables, and each of its constraints is
            // dropped by a separate call spread through this list. Every one of them must run
            // before the drop of the table it references.
            DropForeignKey("dbo.MultiEntries", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.EventItems", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.EventItems", "MultiEntry_Id", "dbo.MultiEntries");
            DropForeignKey("dbo.EventItems", "Evt_Id", "dbo.Events");
            DropForeignKey("dbo.EventItems", "Entry_Id", "dbo.SingleEntries");
            DropForeignKey("dbo.EventItems", "Competition_Id", "dbo.Competitions");
            DropForeignKey("dbo.Competitors", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.Competitions", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.Clubs", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.Classes", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.Categories", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.AlternativeEvaluationValues", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.AlternativeEvaluationValues", "AlternativeEvaluation_Id", "dbo.AlternativeEvaluation");
            DropForeignKey("dbo.SingleEntries", "Startheight_Id", "dbo.Heights");
            DropForeignKey("dbo.SingleEntries", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.RelayMembers", "SingleEntry_Id", "dbo.SingleEntries");
            DropForeignKey("dbo.RelayMembers", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.RelayMembers", "MultiEntry_Id", "dbo.MultiEntries");
            DropForeignKey("dbo.RelayMembers", "Competitor_Id", "dbo.Competitors");
            DropForeignKey("dbo.MultiPoints", "SingleEntry_Id", "dbo.SingleEntries");
            DropForeignKey("dbo.Heatgroups", "Startweather_Id", "dbo.Weathers");
            DropForeignKey("dbo.Heatgroups", "Squad_Id", "dbo.SquadStarts");
            DropForeignKey("dbo.Heatgroups", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.IntermediateTimeValues", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.IntermediateTimeValues", "IntermediateTime_Id", "dbo.IntermediateTimes");
            DropForeignKey("dbo.IntermediateTimes", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.Events", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.SingleEntries", "Round_Id", "dbo.Rounds");
            DropForeignKey("dbo.Rounds", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.SingleEntries", "Squad_Id", "dbo.SquadStarts");
            DropForeignKey("dbo.SquadStarts", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.RoundSquads", "SquadStart_Id", "dbo.SquadStarts");
            DropForeignKey("dbo.MultiEntries", "Squad_Id", "dbo.SquadStarts");
            DropForeignKey("dbo.SquadStarts", "Competition_Id", "dbo.Competitions");
            DropForeignKey("dbo.RoundSquads", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.RoundSquads", "Round_Id", "dbo.Rounds");
            DropForeignKey("dbo.MultiEntries", "Round_Id", "dbo.Rounds");
            DropForeignKey("dbo.Heatgroups", "Round_Id", "dbo.Rounds");
            DropForeignKey("dbo.Rounds", "Event_Id", "dbo.Events");
            // dbo.Events refers to itself through MultiParent_Id. This constraint therefore has to
            // be removed before dbo.Events can be dropped, even though no other table is involved.
            DropForeignKey("dbo.Events", "MultiParent_Id", "dbo.Events");
            DropForeignKey("dbo.IntermediateTimes", "Event_Id", "dbo.Events");
            DropForeignKey("dbo.EvaluationGroups", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.EvaluationGroupEvents", "Event_Id", "dbo.Events");
            DropForeignKey("dbo.EvaluationGroupEvents", "EvaluationGroup_Id", "dbo.EvaluationGroups");
            DropForeignKey("dbo.EvaluationGroupAlternativeEvaluations", "AlternativeEvaluation_Id", "dbo.AlternativeEvaluation");
            DropForeignKey("dbo.EvaluationGroupAlternativeEvaluations", "EvaluationGroup_Id", "dbo.EvaluationGroups");
            DropForeignKey("dbo.EventsClasses", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.Records", "EventsClasses_Id", "dbo.EventsClasses");
            DropForeignKey("dbo.Records", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.Records", "Entry_Id", "dbo.SingleEntries");
            DropForeignKey("dbo.Records", "Competition_Id", "dbo.Competitions");
            DropForeignKey("dbo.Fees", "Serie_Id", "dbo.Series");
            // The column is EventClass_Id, while the referenced table is dbo.EventsClasses. The
            // constraint name is built from these exact strings, so neither one can be normalised
            // to match the other.
            DropForeignKey("dbo.Fees", "EventClass_Id", "dbo.EventsClasses");
            DropForeignKey("dbo.EventsClasses", "Event_Id", "dbo.Events");
            DropForeignKey("dbo.EventsClasses", "Competition_Id", "dbo.Competitions");
            DropForeignKey("dbo.EventsClasses", "Class_Id", "dbo.Classes");
            DropForeignKey("dbo.Events", "Competition_Id", "dbo.Competitions");
            DropForeignKey("dbo.Subevents", "Serie_Id", "dbo.Series");
            // dbo.Subevents carries two keys into dbo.Events: Parent_Id here and Child_Id two
            // calls below. Both must be dropped, because leaving either one in place keeps
            // dbo.Events referenced.
            DropForeignKey("dbo.Subevents", "Parent_Id", "dbo.Events");
            DropForeignKey("dbo.Subevents", "Competition_Id", "dbo.Competitions");
            DropForeignKey("dbo.Subevents", "Child_Id", "dbo.Events");
            DropForeignKey("dbo.EventAlternativeEvaluations", "AlternativeEvaluation_Id", "dbo.AlternativeEvaluation");
            DropForeignKey("dbo.EventAlternativeEvaluations", "Event_Id", "dbo.Events");
            DropForeignKey("dbo.IntermediateTimeValues", "HeatGroup_Id", "dbo.Heatgroups");
            DropForeignKey("dbo.IntermediateTimeValues", "Entry_Id", "dbo.SingleEntries");
            DropForeignKey("dbo.Heights", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.Result", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.Result", "Height_Id", "dbo.Heights");
            DropForeignKey("dbo.Result", "Entry_Id", "dbo.SingleEntries");
            DropForeignKey("dbo.Heights", "HeatGroup_Id", "dbo.Heatgroups");
            DropForeignKey("dbo.SingleEntries", "HeatGroup_Id", "dbo.Heatgroups");
            // dbo.Heatgroups and dbo.Weathers point at each other. Heatgroups holds
            // Startweather_Id and Endweather_Id into Weathers, and Weathers holds HeatGroup_Id
            // back into Heatgroups. With a cycle like this, no order of table drops alone could
            // work, so all three constraints are removed before either table is dropped.
            DropForeignKey("dbo.Heatgroups", "Endweather_Id", "dbo.Weathers");
            DropForeignKey("dbo.Weathers", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.Weathers", "HeatGroup_Id", "dbo.Heatgroups");
            DropForeignKey("dbo.AlternativeEvaluationSingleEntries", "SingleEntry_Id", "dbo.SingleEntries");
            DropForeignKey("dbo.SingleEntries", "Competitor_Id", "dbo.Competitors");
            DropForeignKey("dbo.SingleEntries", "Club_Id", "dbo.Clubs");
            DropForeignKey("dbo.SingleEntries", "Class_Id", "dbo.Classes");
            DropForeignKey("dbo.AlternativeEvaluationSingleEntries", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.AlternativeEvaluationSingleEntries", "AlternativeEvaluation_Id", "dbo.AlternativeEvaluation");
            DropForeignKey("dbo.AlternativeEvaluation", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.AlternativeEvaluationMultiEntries", "Serie_Id", "dbo.Series");
            DropForeignKey("dbo.AlternativeEvaluationMultiEntries", "MultiEntry_Id", "dbo.MultiEntries");
            DropForeignKey("dbo.AlternativeEvaluationMultiEntries", "AlternativeEvaluation_Id", "dbo.AlternativeEvaluation");
            DropForeignKey("dbo.MultiPoints", "MultiEntry_Id", "dbo.MultiEntries");
            DropForeignKey("dbo.Competitors", "Competition_Id", "dbo.Competitions");
            DropForeignKey("dbo.Competitors", "Club_Id", "dbo.Clubs");
            DropForeignKey("dbo.Clubs", "Competition_Id", "dbo.Competitions");
            DropForeignKey("dbo.Classes", "Competition_Id", "dbo.Competitions");
            DropForeignKey("dbo.Categories", "Competition_Id", "dbo.Competitions");
            DropForeignKey("dbo.AlternativeEvaluation", "Competition_Id", "dbo.Competitions");
            // dbo.CategoryClasses, like the other two-column link tables dropped later, has one
            // constraint per side, and each side is dropped by its own call.
            DropForeignKey("dbo.CategoryClasses", "Class_Id", "dbo.Classes");
            DropForeignKey("dbo.CategoryClasses", "Category_Id", "dbo.Categories");
            DropForeignKey("dbo.ClassAlternativeEvaluations", "AlternativeEvaluation_Id", "dbo.AlternativeEvaluation");
            DropForeignKey("dbo.ClassAlternativeEvaluations", "Class_Id", "dbo.Classes");
            // Index drops come after the constraints and before the tables. Each call removes the
            // index on the single key column it lists, so the list mirrors the constraint columns
            // above. For example, the index on dbo.MultiEntryAeTeams.AeTeam_Id matches the
            // constraint dropped for that same column.
            DropIndex("dbo.MultiEntryAeTeams", new[] { "AeTeam_Id" });
            DropIndex("dbo.MultiEntryAeTeams", new[] { "MultiEntry_Id" });
            DropIndex("dbo.EvaluationGroupEvents", new[] { "Event_Id" });
            DropIndex("dbo.EvaluationGroupEvents", new[] { "EvaluationGroup_Id" });
            DropIndex("dbo.EvaluationGroupAlternativeEvaluations", new[] { "AlternativeEvaluation_Id" });
            DropIndex("dbo.EvaluationGroupAlternativeEvaluations", new[] { "EvaluationGroup_Id" });
            DropIndex("dbo.EventAlternativeEvaluations", new[] { "AlternativeEvaluation_Id" });
            DropIndex("dbo.EventAlternativeEvaluations", new[] { "Event_Id" });
            DropIndex("dbo.CategoryClasses", new[] { "Class_Id" });
            DropIndex("dbo.CategoryClasses", new[] { "Category_Id" });
            DropIndex("dbo.ClassAlternativeEvaluations", new[] { "AlternativeEvaluation_Id" });
            DropIndex("dbo.ClassAlternativeEvaluations", new[] { "Class_Id" });
            DropIndex("dbo.TrackingRecordItems", new[] { "Serie_Id" });
            DropIndex("dbo.TrackingRecordItems", new[] { "Competition_Id" });
            DropIndex("dbo.Sessions", new[] { "Serie_Id" });
            DropIndex("dbo.Sessions", new[] { "Competition_Id" });
            DropIndex("dbo.EventItems", new[] { "Serie_Id" });
            DropIndex("dbo.EventItems", new[] { "MultiEntry_Id" });
            DropIndex("dbo.EventItems", new[] { "Evt_Id" });
            DropIndex("dbo.EventItems", new[] { "Entry_Id" });
            DropIndex("dbo.EventItems", new[] { "Competition_Id" });
            DropIndex("dbo.AlternativeEvaluationValues", new[] { "Serie_Id" });
            DropIndex("dbo.AlternativeEvaluationValues", new[] { "AlternativeEvaluation_Id" });
            DropIndex("dbo.RelayMembers", new[] { "SingleEntry_Id" });
            DropIndex("dbo.RelayMembers", new[] { "Serie_Id" });
            DropIndex("dbo.RelayMembers", new[] { "MultiEntry_Id" });
            DropIndex("dbo.RelayMembers", new[] { "Competitor_Id" });
            DropIndex("dbo.SquadStarts", new[] { "Serie_Id" });
            DropIndex("dbo.SquadStarts", new[] { "Competition_Id" });
            DropIndex("dbo.RoundSquads", new[] { "SquadStart_Id" });
            DropIndex("dbo.RoundSquads", new[] { "Serie_Id" });
            DropIndex("dbo.RoundSquads", new[] { "Round_Id" });
            DropIndex("dbo.Rounds", new[] { "Serie_Id" });
            DropIndex("dbo.Rounds", new[] { "Event_Id" });
            DropIndex("dbo.EvaluationGroups", new[] { "Competition_Id" });
            DropIndex("dbo.EvaluationGroups", new[] { "Serie_Id" });
            DropIndex("dbo.Records", new[] { "MultiEntry_Id" });
            DropIndex("dbo.Records", new[] { "EventsClasses_Id" });
            DropIndex("dbo.Records", new[] { "Serie_Id" });
            DropIndex("dbo.Records", new[] { "Entry_Id" });
            DropIndex("dbo.Records", new[] { "Competition_Id" });
            DropIndex("dbo.Fees", new[] { "Serie_Id" });
            DropIndex("dbo.Fees", new[] { "EventClass_Id" });
            DropIndex("dbo.EventsClasses", new[] { "Serie_Id" });
            DropIndex("dbo.EventsClasses", new[] { "Event_Id" });
            DropIndex("dbo.EventsClasses", new[] { "Competition_Id" });
            DropIndex("dbo.EventsClasses", new[] { "Class_Id" });
            DropIndex("dbo.Subevents", new[] { "Serie_Id" });
            DropIndex("dbo.Subevents", new[] { "Parent_Id" });
            DropIndex("dbo.Subevents", new[] { "Competition_Id" });
            DropIndex("dbo.Subevents", new[] { "Child_Id" });
            DropIndex("dbo.Events", new[] { "Serie_Id" });
            DropIndex("dbo.Events", new[] { "MultiParent_Id" });
            DropIndex("dbo.Events", new[] { "Competition_Id" });
            DropIndex("dbo.IntermediateTimes", new[] { "Serie_Id" });
            DropIndex("dbo.IntermediateTimes", new[] { "Event_Id" });
            DropIndex("dbo.IntermediateTimeValues", new[] { "Serie_Id" });
            DropIndex("dbo.IntermediateTimeValues", new[] { "IntermediateTime_Id" });
            DropIndex("dbo.IntermediateTimeValues", new[] { "HeatGroup_Id" });
            DropIndex("dbo.IntermediateTimeValues", new[] { "Entry_Id" });
            DropIndex("dbo.Result", new[] { "Serie_Id" });
            DropIndex("dbo.Result", new[] { "Height_Id" });
            DropIndex("dbo.Result", new[] { "Entry_Id" });
            DropIndex("dbo.Heights", new[] { "Serie_Id" });
            DropIndex("dbo.Heights", new[] { "HeatGroup_Id" });
            DropIndex("dbo.Weathers", new[] { "Serie_Id" });
            DropIndex("dbo.Weathers", new[] { "HeatGroup_Id" });
            // dbo.Heatgroups has five indexed key columns, including both weather columns from the
            // cycle noted above. Each column needs its own call, because a call removes only the
            // index on exactly the column set it names.
            DropIndex("dbo.Heatgroups", new[] { "Startweather_Id" });
            DropIndex("dbo.Heatgroups", new[] { "Squad_Id" });
            DropIndex("dbo.Heatgroups", new[] { "Serie_Id" });
            DropIndex("dbo.Heatgroups", new[] { "Round_Id" });
            DropIndex("dbo.Heatgroups", new[] { "Endweather_Id" });
            DropIndex("dbo.SingleEntries", new[] { "Startheight_Id" });
            DropIndex("dbo.SingleEntries", new[] { "Serie_Id" });
            DropIndex("dbo.SingleEntries", new[] { "Round_Id" });
            DropIndex("dbo.SingleEntries", new[] { "Squad_Id" });
            DropIndex("dbo.SingleEntries", new[] { "HeatGroup_Id" });
            DropIndex("dbo.SingleEntries", new[] { "Competitor_Id" });
            DropIndex("dbo.SingleEntries", new[] { "Club_Id" });
            DropIndex("dbo.SingleEntries", new[] { "Class_Id" });
            DropIndex("dbo.AlternativeEvaluationSingleEntries", new[] { "SingleEntry_Id" });
            DropIndex("dbo.AlternativeEvaluationSingleEntries", new[] { "Serie_Id" });
            DropIndex("dbo.AlternativeEvaluationSingleEntries", new[] { "AlternativeEvaluation_Id" });
            DropIndex("dbo.AlternativeEvaluationMultiEntries", new[] { "Serie_Id" });
            DropIndex("dbo.AlternativeEvaluationMultiEntries", new[] { "MultiEntry_Id" });
            DropIndex("dbo.AlternativeEvaluationMultiEntries", new[] { "AlternativeEvaluation_Id" });
            DropIndex("dbo.MultiPoints", new[] { "Serie_Id" });
            DropIndex("dbo.MultiPoints", new[] { "SingleEntry_Id" });
            DropIndex("dbo.MultiPoints", new[] { "MultiEntry_Id" });
            DropIndex("dbo.MultiEntries", new[] { "Competitor_Id" });
            DropIndex("dbo.MultiEntries", new[] { "Club_Id" });
            DropIndex("dbo.MultiEntries", new[] { "Class_Id" });
            DropIndex("dbo.MultiEntries", new[] { "Serie_Id" });
            DropIndex("dbo.MultiEntries", new[] { "Squad_Id" });
            DropIndex("dbo.MultiEntries", new[] { "Round_Id" });
            DropIndex("dbo.Competitors", new[] { "Serie_Id" });
            DropIndex("dbo.Competitors", new[] { "Competition_Id" });
            DropIndex("dbo.Competitors", new[] { "Club_Id" });
            DropIndex("dbo.Clubs", new[] { "Serie_Id" });
            DropIndex("dbo.Clubs", new[] { "Competition_Id" });
            DropIndex("dbo.Competitions", new[] { "Serie_Id" });
            DropIndex("dbo.Categories", new[] { "Serie_Id" });
            DropIndex("dbo.Categories", new[] { "Competition_Id" });
            DropIndex("dbo.Classes", new[] { "Serie_Id" });
            DropIndex("dbo.Classes", new[] { "Competition_Id" });
            DropIndex("dbo.AlternativeEvaluation", new[] { "Serie_Id" });
            DropIndex("dbo.AlternativeEvaluation", new[] { "Competition_Id" });
            DropIndex("dbo.AeTeams", new[] { "Club_Id" });
            DropIndex("dbo.AeTeams", new[] { "AlternativeEvaluation_Id" });
            // Table drops begin only once the constraints above are gone, so none of those
            // constraints can block them. Each DropTable removes the table together with all its
            // rows, and nothing in this method saves or restores that data.
            DropTable("dbo.MultiEntryAeTeams");
            DropTable("dbo.EvaluationGroupEvents");
            DropTable("dbo.EvaluationGroupAlternativeEvaluations");
            DropTable("dbo.EventAlternativeEvaluations");
            DropTable("dbo.CategoryClasses");
            DropTable("dbo.ClassAlternativeEvaluations");
            // dbo.GenericStoreLines has no constraint or index removed above, so it is dropped on
            // its own without any preparation.
            DropTable("dbo.GenericStoreLines");
            DropTable("dbo.TrackingRecordItems");
            DropTable("dbo.Sessions");
            DropTable("dbo.EventItems");
            DropTable("dbo.AlternativeEvaluationValues");
            DropTable("dbo.RelayMembers");
            DropTable("dbo.SquadStarts");
            DropTable("dbo.RoundSquads");
            DropTable("dbo.Rounds");
            DropTable("dbo.EvaluationGroups");
            DropTable("dbo.Records");
            DropTable("dbo.Fees");
            DropTable("dbo.EventsClasses");
            DropTable("dbo.Subevents");
            DropTable("dbo.Events");
            DropTable("dbo.IntermediateTimes");
            DropTable("dbo.IntermediateTimeValues");
            DropTable("dbo.Result");
            DropTable("dbo.Heights");
            DropTable("dbo.Weathers");
            DropTable("dbo.Heatgroups");
            DropTable("dbo.SingleEntries");
            DropTable("dbo.AlternativeEvaluationSingleEntries");
            DropTable("dbo.AlternativeEvaluationMultiEntries");
            // dbo.Series is the principal table for many of the constraints dropped earlier. It
            // can sit in the middle of this list only because those constraints no longer exist by
            // this point.
            DropTable("dbo.Series");
            DropTable("dbo.MultiPoints");
            DropTable("dbo.MultiEntries");
            DropTable("dbo.Competitors");
            DropTable("dbo.Clubs");
            DropTable("dbo.Competitions");
            DropTable("dbo.Categories");
            DropTable("dbo.Classes");
            DropTable("dbo.AlternativeEvaluation");
            // dbo.AeTeams is the last table dropped. After this call, the tables listed in this
            // method no longer exist, and recording the reverted migration in the history table is
            // left to the migrations pipeline rather than to this method.
            DropTable("dbo.AeTeams");
        }
    }
}
