/*
 * Configures Entity Framework migrations for DataContext with automatic migrations turned off. Its
 * seed step creates a default series with one competition when the database has no series. It then
 * fills in the ceremony date and time of events whose date lies before the year 2000.
 */
namespace norririo.competition.Migrations
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Migrations;
    using System.Linq;
    
    internal sealed class Configuration : DbMigrationsConfiguration<DataContext>
    {
        public Configuration()
        {
            AutomaticMigrationDataLossAllowed = true;
            AutomaticMigrationsEnabled = false;
        }

        protected override void Seed(DataContext context)
        {
            if ((context.dbsSeries.Count() == 0))
            {
                Serie aSerie = new Serie() { Name = "Default Serie" };
                aSerie.Competitions.AddIfNotExists(new Competition(aSerie));

                context.dbsSeries.Add(aSerie);
                context.SaveChanges();
            }

            // correct existing events: set the ceremony date if not set yet:
            var aEvents = context.dbsEvents
                                 .Include(p => p.Competition)
                                 .Include(p => p.Rounds)
                                 .ToList();
            foreach (var aEvent in aEvents)
            {
                // A year below 2000, such as year 1 of an unset DateTime, counts as unset. The
                // first round in the loaded collection gives the date and time; without rounds the
                // competition end is used at 16:00. Events with neither are left unchanged.
                if (aEvent.CeremonyDate.Year < 2000)
                {
                    var firstRound = aEvent.Rounds.FirstOrDefault();
                    if (firstRound != null)
                    {
                        aEvent.CeremonyDate = firstRound.Date;
                        aEvent.CeremonyTime = firstRound.Time;
                    }
                    else if (aEvent.Competition != null)
                    {
                        aEvent.CeremonyDate = aEvent.Competition.End;
                        aEvent.CeremonyTime = new TimeSpan(16, 0, 0);
                    }
                }
            }

            base.Seed(context);
        }
    }
}
