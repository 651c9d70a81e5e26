/*
 * Configures Entity Framework migrations for DataContext to run automatically, even when a schema
 * change drops data, and seeds a default series holding one competition whenever no series exists.
 */
using System;
using System.Linq;
using System.Data.Entity.Migrations;
using norririo.competition;

namespace norririo.competition
{
    public class MigrationConfig : DbMigrationsConfiguration<DataContext>
    {
        public MigrationConfig()
            : base()
        {
            AutomaticMigrationDataLossAllowed = true;
            AutomaticMigrationsEnabled = true;
        }

        protected override void Seed(DataContext context)
        {
            // Seed can run after every migration, so this empty check stops a second default
            // series from being added.
            if (context.dbsSeries.Count() == 0)
            {
                Serie serie = new()
                {
                    Name = "Default Serie"
                };
                serie.Competitions.AddIfNotExists(new Competition(serie));
                context.dbsSeries.Add(serie);
                context.SaveChanges();
            };
            base.Seed(context);
        }
    }


}
