using System.Data.Entity;
using System.Data.SqlServerCe;

namespace Statistica.Datamodel
{
    /// <summary>
    /// The Statistica database (one .sdf file per performance list collection). The schema follows
    /// the entities through automatic migrations (MigrationConfig), which also seed a default list.
    /// </summary>
    [DbConfigurationType(typeof(norririo.competition.DataContextConfiguration))]
    public class DataContext : DbContext
    {
        static DataContext()
        {
            Database.SetInitializer(new MigrateDatabaseToLatestVersion<DataContext, MigrationConfig>(true));
        }

        /// <summary>For the migrations tooling; the program opens a file with the other constructor.</summary>
        public DataContext() : base(new SqlCeConnection("Data Source=Statistica.sdf"), true)
        {
        }

        public DataContext(string file) : base(new SqlCeConnection("Data Source=" + file), true)
        {
        }

        public DbSet<Performancelist> dbsPerformancelists { get; set; }
        public DbSet<Class> dbsClasses { get; set; }
        public DbSet<ClassGroup> dbsClassGroups { get; set; }
        public DbSet<Competition> dbsCompetitions { get; set; }
        public DbSet<Event> dbsEvents { get; set; }
        public DbSet<EventsClasses> dbsEventsClasses { get; set; }
        public DbSet<Marking> dbsMarkings { get; set; }
        public DbSet<Performance> dbsPerformances { get; set; }
        public DbSet<PerformanceMarking> dbsPerformanceMarkings { get; set; }
        public DbSet<PerformanceSection> dbsPerformanceSections { get; set; }
        public DbSet<RelayMember> dbsRelayMembers { get; set; }
        public DbSet<SectionTextLine> dbsSectionTextLines { get; set; }
        public DbSet<Subevent> dbsSubevents { get; set; }
    }
}
