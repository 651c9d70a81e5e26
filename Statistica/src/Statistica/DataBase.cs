using System;
using System.Data.Entity;
using System.Linq;
using Statistica.Datamodel;

namespace Statistica
{
    /// <summary>The open Statistica database file and its context.</summary>
    public class DataBase : IDisposable
    {
        public string FilePath { get; }

        public DataContext Context { get; }

        public DataBase(string file)
        {
            FilePath = file;
            Context = new DataContext(file);
        }

        /// <summary>Creates or migrates the schema and loads the performance lists.</summary>
        public void Load()
        {
            Context.Database.Initialize(false);
            Context.dbsPerformancelists.Load();
        }

        /// <summary>Writes pending changes; force writes even when the tracker reports none.</summary>
        public int SaveChanges(bool force = false)
        {
            if (!force && !Context.ChangeTracker.HasChanges())
                return 0;
            return Context.SaveChanges();
        }

        public void Dispose()
        {
            Context.Dispose();
        }
    }
}
