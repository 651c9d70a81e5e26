using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration.Conventions;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using norririo.competition.DataStores;
using norririo.competition.Helper;
using norririo.resources;

namespace norririo.competition
{
    /// <summary>
    /// The EF6 context of a competition file: one DbSet per entity, loaded completely into memory
    /// (Load) and worked on through the Serie's lists; SaveChanges detects the changes (automatic
    /// detection is off) and, with cleanUp, deletes what was detached from the series.
    /// </summary>
    public class DataContext : DbContext
    {
        /// <summary>Settings of the last opened database; the parameterless constructor (migrations) uses them.</summary>
        private static DataBaseSettings _lastSettings;

        /// <summary>Raised after a database has been loaded (Load).</summary>
        public static event Action<DataContext> DataBaseInitialized;

        /// <summary>Raised when a database is loaded (start of Load): the windows then wait for its InitializationFinished.</summary>
        public static event Action<DataContext> DataBaseChanged;

        /// <summary>Raised when Load has finished.</summary>
        public event Action InitializationFinished;

        static DataContext()
        {
            // The schema is made by the migrations (Migrations.Configuration), never by an initializer.
            Database.SetInitializer<DataContext>(null);
        }

        /// <summary>For the migration tools: opens the last opened database (or the configured connection).</summary>
        public DataContext()
            : base(CreateConnection(_lastSettings) ?? throw new InvalidOperationException("No database opened"), true)
        {
        }

        public DataContext(ISynchronizeInvoke sync, DataBaseSettings settings)
            : base(CreateConnection(settings) ?? throw new InvalidOperationException("Unable to create a connection for " + settings), true)
        {
            Sync = sync;
            Settings = settings;
            _lastSettings = settings;
            if (settings != null && settings.CommandTimeOut > 0)
                Database.CommandTimeout = settings.CommandTimeOut;
        }

        private static DbConnection CreateConnection(DataBaseSettings settings) => settings == null ? null : DataManager.CreateConnection(settings);

        public ISynchronizeInvoke Sync { get; }

        public DataBaseSettings Settings { get; set; }

        /// <summary>The ObjectContext behind the context (CreateObject, ObjectStateManager).</summary>
        public ObjectContext ObjectContext => ((IObjectContextAdapter)this).ObjectContext;

        #region DbSets
        public DbSet<Serie> dbsSeries { get; set; }
        public DbSet<Competition> dbsCompetitions { get; set; }
        public DbSet<Event> dbsEvents { get; set; }
        public DbSet<Round> dbsRounds { get; set; }
        public DbSet<HeatGroup> dbsHeatGroups { get; set; }
        public DbSet<SingleEntry> dbsSingleEntries { get; set; }
        public DbSet<MultiEntry> dbsMultiEntries { get; set; }
        public DbSet<Result> dbsResults { get; set; }
        public DbSet<Height> dbsHeights { get; set; }
        public DbSet<Class> dbsClasses { get; set; }
        public DbSet<Category> dbsCategories { get; set; }
        public DbSet<Club> dbsClubs { get; set; }
        public DbSet<Competitor> dbsCompetitors { get; set; }
        public DbSet<EventsClasses> dbsEventsClasses { get; set; }
        public DbSet<Subevent> dbsSubevents { get; set; }
        public DbSet<SquadStart> dbsSquads { get; set; }
        public DbSet<RoundSquad> dbsRoundSquads { get; set; }
        public DbSet<Timeslot> dbsTimeslots { get; set; }
        public DbSet<MultiPoint> dbsMultiPoints { get; set; }
        public DbSet<RelayMember> dbsRelayMembers { get; set; }
        public DbSet<Record> dbsRecords { get; set; }
        public DbSet<TrackingRecordItem> dbsTrackingRecordItems { get; set; }
        public DbSet<AlternativeEvaluation> dbsAlternativeEvaluations { get; set; }
        public DbSet<AlternativeEvaluationValue> dbsAlternativeEvaluationValues { get; set; }
        public DbSet<EvaluationGroup> dbsEvaluationGroups { get; set; }
        public DbSet<EventItem> dbsEventItems { get; set; }
        public DbSet<Fee> dbsFees { get; set; }
        public DbSet<FeeItem> dbsFeeItems { get; set; }
        public DbSet<FeeReduction> dbsFeeReductions { get; set; }
        public DbSet<ExtraFee> dbsExtraFees { get; set; }
        public DbSet<EntryExtraFee> dbsEntryExtraFees { get; set; }
        public DbSet<CompetitorFeeItem> dbsCompetitorFeeItems { get; set; }
        public DbSet<IntermediateTime> dbsIntermediateTimes { get; set; }
        public DbSet<IntermediateTimeValue> dbsIntermediateTimeValues { get; set; }
        public DbSet<Timeline> dbsTimelines { get; set; }
        public DbSet<Weather> dbsWeathers { get; set; }
        public DbSet<Session> dbsSessions { get; set; }
        public DbSet<Communication> dbsCommunications { get; set; }
        public DbSet<CompetitionExternalId> dbsCompetitionExternalIds { get; set; }
        public DbSet<ParaGuide> dbsParaGuides { get; set; }
        public DbSet<ReportHardwareDevice> dbsReportHardwareDevices { get; set; }
        public DbSet<GenericStoreLine> dbsGenericStoreLines { get; set; }
        #endregion

        /// <summary>
        /// Maps what the conventions cannot see: the abstract bases are no entities (their
        /// properties go into each table), the link tables of the many-to-many lists, the self
        /// reference of the alternative evaluations, the navigations that have more than one
        /// candidate partner (a heat's entries, the interview of an entry) and the precision of the
        /// reaction time, under the names and types the migrations use.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Conventions.Remove<OneToManyCascadeDeleteConvention>();
            modelBuilder.Conventions.Remove<ManyToManyCascadeDeleteConvention>();
            modelBuilder.Ignore<EntityBase>();
            modelBuilder.Ignore<Entry>();

            modelBuilder.Entity<Event>().HasMany(e => e.AlternativeEvaluations).WithMany(a => a.Events)
                .Map(m => m.ToTable("EventAlternativeEvaluations").MapLeftKey("Event_Id").MapRightKey("AlternativeEvaluation_Id"));
            modelBuilder.Entity<Class>().HasMany(c => c.AlternativeEvaluations).WithMany(a => a.Classes)
                .Map(m => m.ToTable("ClassAlternativeEvaluations").MapLeftKey("Class_Id").MapRightKey("AlternativeEvaluation_Id"));
            modelBuilder.Entity<EvaluationGroup>().HasMany(g => g.Events).WithMany(e => e.Groups)
                .Map(m => m.ToTable("EvaluationGroupEvents").MapLeftKey("EvaluationGroup_Id").MapRightKey("Event_Id"));
            modelBuilder.Entity<EvaluationGroup>().HasMany(g => g.Evaluations).WithMany(a => a.Groups)
                .Map(m => m.ToTable("EvaluationGroupAlternativeEvaluations").MapLeftKey("EvaluationGroup_Id").MapRightKey("AlternativeEvaluation_Id"));
            modelBuilder.Entity<AlternativeEvaluation>().HasMany(a => a.AeChildren).WithMany(a => a.AeParents)
                .Map(m => m.ToTable("AlternativeEvaluation2AlternativeEvaluation").MapLeftKey("ParentId").MapRightKey("ChildId"));
            modelBuilder.Entity<Event>().HasOptional(e => e.MultiParent).WithMany().Map(m => m.MapKey("MultiParent_Id"));
            modelBuilder.Entity<Round>().HasMany(r => r.HeatGroups).WithOptional(h => h.Round).Map(m => m.MapKey("Round_Id"));
            modelBuilder.Entity<HeatGroup>().HasMany(h => h.Entries).WithOptional(e => e.HeatGroup).Map(m => m.MapKey("HeatGroup_Id"));
            modelBuilder.Entity<Communication>().HasOptional(c => c.SingleEntry).WithOptionalDependent(e => e.Interview).Map(m => m.MapKey("SingleEntry_Id"));
            modelBuilder.Entity<Communication>().HasOptional(c => c.MultiEntry).WithOptionalDependent(e => e.Interview).Map(m => m.MapKey("MultiEntry_Id"));
            modelBuilder.Entity<HeatGroup>().HasOptional(h => h.Startweather).WithMany().Map(m => m.MapKey("Startweather_Id"));
            modelBuilder.Entity<HeatGroup>().HasOptional(h => h.Endweather).WithMany().Map(m => m.MapKey("Endweather_Id"));
            modelBuilder.Entity<SingleEntry>().Property(e => e.ReactionTime).HasPrecision(18, 10);
            modelBuilder.ComplexType<norririo.resources.Dto.LiveResultsLink.HeatInformation>();
            base.OnModelCreating(modelBuilder);
        }

        /// <summary>All DbSet properties of the context, with their entity type.</summary>
        private IEnumerable<(PropertyInfo Property, Type EntityType)> EntitySets =>
            GetType().GetProperties().Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>))
                .Select(p => (p, p.PropertyType.GetGenericArguments()[0]));

        /// <summary>
        /// Raises DataBaseChanged, loads every table into memory (the model works on the Local
        /// collections and the series' lists), telling the splash window which table is being
        /// read, then registers each object in its series' lists, builds each competition's schedule
        /// (SingleRounds) and raises DataBaseInitialized
        /// and InitializationFinished.
        /// </summary>
        public void Load(wdSplash splash = null)
        {
            DataBaseChanged?.Invoke(this);
            foreach (var (property, type) in EntitySets)
            {
                splash?.SetInfo("Loading " + property.Name.Substring(3));
                var set = (IQueryable)property.GetValue(this);
                foreach (var _ in set) { }
            }
            splash?.SetInfo("Linking");
            foreach (var (property, type) in EntitySets.Where(s => typeof(EntityBase).IsAssignableFrom(s.EntityType)))
            {
                var local = Set(type).Local;
                foreach (var entity in local.Cast<EntityBase>().ToList())
                    entity.UpdateNavigation();
            }
            foreach (var competition in dbsCompetitions.Local)
                competition.GenerateSingleRounds();
            DataBaseInitialized?.Invoke(this);
            InitializationFinished?.Invoke();
        }

        /// <summary>
        /// Objects that were detached from the series (DeleteNavigations sets Serie to null) are
        /// deleted; everything else is saved as changed.
        /// </summary>
        private void CleanUp()
        {
            foreach (var (property, type) in EntitySets)
            {
                var serieProperty = type.GetProperty(nameof(Round.Serie), typeof(Serie));
                if (serieProperty == null) continue;
                var set = Set(type);
                foreach (var entity in set.Local.Cast<object>().ToList())
                {
                    if (serieProperty.GetValue(entity) == null && Entry(entity).State != EntityState.Deleted)
                        set.Remove(entity);
                }
            }
        }

        /// <summary>Detects the changes, deletes detached objects when cleanUp and saves.</summary>
        public int SaveChanges(bool cleanUp)
        {
            ChangeTracker.DetectChanges();
            if (cleanUp) CleanUp();
            return base.SaveChanges();
        }

        public async Task<int> SaveChangesAsync(bool cleanUp)
        {
            ChangeTracker.DetectChanges();
            if (cleanUp) CleanUp();
            return await base.SaveChangesAsync().ConfigureAwait(false);
        }
    }
}
