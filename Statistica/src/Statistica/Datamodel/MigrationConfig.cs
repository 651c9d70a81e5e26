/*
 * Configures Entity Framework migrations for DataContext and seeds a starting performance list
 * into an empty database.
 */
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Statistica.Datamodel
{
    public class MigrationConfig : DbMigrationsConfiguration<DataContext>
    {
        public MigrationConfig()
        {
            // With both flags set, Entity Framework applies schema changes automatically, even
            // changes that drop columns or tables and lose their data.
            AutomaticMigrationDataLossAllowed = true;
            AutomaticMigrationsEnabled = true;

        }
        protected override void Seed(DataContext context)
        {
            // The default list is created only when the table has no rows, so seeding again does
            // not add duplicates.
            if (context.dbsPerformancelists.Count() == 0)
            {
                var list = new Performancelist
                {
                    Name = "Default PerformanceList",
                };
                context.dbsPerformancelists.Add(list);
                
                context.SaveChanges();
            }
            
            base.Seed(context);
        }
    }
}
