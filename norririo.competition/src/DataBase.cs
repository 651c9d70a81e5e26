/*
 * Wraps a DataContext for a single database file and controls when it is saved. The file-based
 * constructor builds the context, marks whether the initial schema must be created, takes a
 * timestamped backup copy and runs migrations only when some are pending, then turns off several
 * Entity Framework automatic behaviours. Load fills the context and selects the first competition
 * of the lazily fetched Serie. All save methods pass through the SaveAllowed gate, log how long
 * the save took and stamp lastSave, which SaveChangesIfOlder and SaveChangesIfOlderAsync use to
 * skip saves that come too soon after the previous one.
 */
using System;
using norririo.competition.DataStores;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Runtime.CompilerServices;
using norririo.resources;
using norririo.resources.Annotations;

namespace norririo.competition {
    public class DataBase : IDisposable, INotifyPropertyChanged {
        /// <summary>
        /// Starts at construction time, so the first throttled save measures its interval from when
        /// this object was created.
        /// </summary>
        private DateTime lastSave = DateTime.UtcNow;

        /// <summary>
        /// Context is not assigned here; it must be set before Settings, Load, Serie or Dispose are
        /// used.
        /// </summary>
        public DataBase() {
            Name = "NORRIRIO_Competition_Context";
            SaveAllowed = true;
        }

        public string FilePath { get; set; }
        public string Name { get; set; }

        public DataBaseSettings Settings {
            get { return Context.Settings; }
            set { Context.Settings = value; }
        }

        public DataContext Context { get; set; }

        public void Dispose() {
            Context.Dispose();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Load(wdSplash splash = null) {
            Context.Load(splash);

            try {
                // Any exception in this selection step is caught and ignored, so Load completes
                // even if choosing a current competition fails.
                if (this.Serie != null && this.Serie.Competitions != null && this.Serie.Competitions.Count > 0) {
                    this.Serie.CurrentCompetition = this.Serie.Competitions.First();
                }
            } catch (Exception) {
            }
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private wdSplash _splashWindow;
        private Serie _serie;

        public Serie Serie {
            get {
                // The first series found is cached; if there is none, the field stays null and the
                // query runs again on the next read.
                if (this._serie == null) {
                    this._serie = this.Context.dbsSeries.FirstOrDefault();
                }

                return this._serie;
            }

            set {
                this._serie = value;
                this.OnPropertyChanged("Serie");
            }
        }

        /// <summary>
        /// sync is handed to the DataContext along with settings that point the connection string
        /// at the given file.
        /// </summary>
        public DataBase(System.ComponentModel.ISynchronizeInvoke sync, string file) {
            GlobalListener.Instance.NotifyGlobalLog(this, "DB Migrator generating Objects", GlobalLogLevel.Info);

            this.Context = new DataContext(sync, new DataBaseSettings {
                Type = DBType.MSSQLCE40,
                Name = "NORRIRIO_Connection",
                ConnectionString = string.Format("Data Source={0};Persist Security Info=true;", file),
                CommandTimeOut = 0,
                Password = "<database-password>"
            });

            GlobalListener.Instance.NotifyGlobalLog(this, "DB Migrator checking Initial Creator", GlobalLogLevel.Info);

            //if the file exists then ignore initial creation but dont if its a new one
            if (File.Exists(file)) {
                GlobalListener.Instance.NotifyGlobalLog(this, "DB Migrator INFO! Skipping Initial Creator", GlobalLogLevel.Info);

                Migrations.Initial.SkipInitialCreate = true;
            } else {
                Migrations.Initial.SkipInitialCreate = false;
            }

            var migrator = new MigratorLoggingDecorator(new DbMigrator(new Migrations.Configuration()), new MyCommonMigrationsLogger());

            migrator.GetPendingMigrations();

            // The backup is taken before Update so a copy of the pre-migration file exists; for a
            // file that does not exist yet, CopyBackupFile just returns.
            if (migrator.GetPendingMigrations().Any()) {
                
                CopyBackupFile(file);
                
                migrator.Update();    
            }

            

            Name = "NORRIRIO_Competition_Context";

            // With lazy loading, proxy creation and automatic change detection off, related data
            // is only present when loaded explicitly and entities are plain instances rather than
            // proxies.
            Context.Configuration.LazyLoadingEnabled = false;
            Context.Configuration.ProxyCreationEnabled = false;
            Context.Configuration.AutoDetectChangesEnabled = false;
            Context.Configuration.ValidateOnSaveEnabled = false;


            FilePath = file;
            SaveAllowed = true;
        }

        public void CopyBackupFile(string dbfile) {

            try {
                if (!File.Exists(dbfile)) {
                    return;
                }

                // FileShare.ReadWrite allows the copy even while another handle has the database
                // file open for writing.
                using (var source = new FileStream(dbfile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
                    var targetdir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "NORRIRIO", "Backups");

                    if (!Directory.Exists(targetdir)) {
                        Directory.CreateDirectory(targetdir);
                    }

                    // The name follows the pattern filename_day.month_hour.minute.second.sdf;
                    // since FileMode.Create overwrites, a second backup within the same second
                    // replaces the first.
                    var targetfile = Path.Combine(targetdir, Path.GetFileNameWithoutExtension(dbfile) + "_" + DateTime.Now.ToString("dd.MM_HH.mm.ss") + ".sdf");

                    using (var target = new FileStream(targetfile, FileMode.Create)) {
                        source.CopyTo(target, 65536);
                    }
                }
            } catch (Exception ex) {
                // Failures are logged and swallowed, so a failed backup never stops the migration
                // that follows.
                GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Copy DB-File: " + ex?.ToString(), GlobalLogLevel.Info);

            }
        }

        /// <summary>
        /// Returns -1 without saving when SaveAllowed is false and the override flag is not set;
        /// otherwise returns the count from Context.SaveChanges.
        /// </summary>
        public int SaveChanges(bool cleanUp=true, bool ignoreSaveAllowedFlag=false) {
            if (SaveAllowed || ignoreSaveAllowedFlag) {
                // lastSave is stamped before the save runs, so it moves forward even if the save
                // then throws.
                lastSave = DateTime.UtcNow;
                var before = DateTime.Now;
                var changes = Context.SaveChanges(cleanUp);
                GlobalListener.Instance.NotifyGlobalLog(this, "DB Save took: " + (DateTime.Now - before).TotalMilliseconds.ToString("0.##") + "ms", GlobalLogLevel.Info);
                return changes;
            }

            return -1;
        }

        /// <summary>
        /// Async Version
        /// </summary>
        public async Task<int> SaveChangesAsync(bool cleanUp = true, bool ignoreSaveAllowedFlag = false) {
            if (SaveAllowed || ignoreSaveAllowedFlag) {
                lastSave = DateTime.UtcNow;
                var before = DateTime.Now;
                var changes = await  Context.SaveChangesAsync(cleanUp);
                GlobalListener.Instance.NotifyGlobalLog(this, "DB Save took: " + (DateTime.Now - before).TotalMilliseconds.ToString("0.##") + "ms", GlobalLogLevel.Info);
                return changes;
            }

            return -1;
        }



        /// <summary>
        /// Truncates toward zero: 2.9 seconds since the last save reads as 2.
        /// </summary>
        public int SecondsSinceLastSave => (int)(DateTime.UtcNow - lastSave).TotalSeconds;

        /// <summary>
        /// For example, with seconds = 30 and the last save 45 s ago, delta 45 &gt; 30 triggers a
        /// save; at 20 s the request is only logged. A result of -1 therefore means either too soon
        /// or saving not allowed.
        /// </summary>
        public int SaveChangesIfOlder(int seconds, bool cleanUp = true) {
            var now = DateTime.UtcNow;

            var delta = (now - lastSave).TotalSeconds;

            if (delta > seconds) {
                GlobalListener.Instance.NotifyGlobalLog(this, "Saving DB because last save is older than " + seconds.ToString(), GlobalLogLevel.Info);
                var changed = SaveChanges(cleanUp);

                if (changed >= 0) {
                    // Overwrites the stamp set inside SaveChanges with the moment captured before
                    // the save, so the next interval is measured from when this call began.
                    lastSave = now;
                    return changed;
                }

            } else {
                GlobalListener.Instance.NotifyGlobalLog(this, "Ignoring Save DB Request. Current-Delta: " + delta.ToString("#.00") + " Minimum-Delta: " + seconds.ToString(), GlobalLogLevel.Info);
            }
            return -1; //nothing changed
        }

        /// <summary>
        /// Async Version
        /// </summary>
        public async Task<int> SaveChangesIfOlderAsync(int seconds, bool cleanUp = true) {
            var now = DateTime.UtcNow;

            var delta = (now - lastSave).TotalSeconds;

            if (delta > seconds) {
                GlobalListener.Instance.NotifyGlobalLog(this, "Saving DB because last save is older than " + seconds.ToString(), GlobalLogLevel.Info);
                var changed = await SaveChangesAsync(cleanUp);

                if (changed >= 0) {
                    lastSave = now;
                    return changed;
                }
                
            } else {
                GlobalListener.Instance.NotifyGlobalLog(this, "Ignoring Save DB Request. Current-Delta: " + delta.ToString("#.00") + " Minimum-Delta: " + seconds.ToString(), GlobalLogLevel.Info);
            }
            return -1; //nothing changed
        }

        public bool SaveAllowed { get; set; }

        /// <summary>
        /// Sends migrator messages to the global log; warnings are logged at Info level too, and
        /// verbose messages are dropped.
        /// </summary>
        public class MyCommonMigrationsLogger : System.Data.Entity.Migrations.Infrastructure.MigrationsLogger {
            public override void Info(string message) {
                GlobalListener.Instance.NotifyGlobalLog(this, "DB Migrator Info: " + message, GlobalLogLevel.Info);
            }

            public override void Warning(string message) {
                GlobalListener.Instance.NotifyGlobalLog(this, "DB Migrator WARN: " + message, GlobalLogLevel.Info);
            }

            public override void Verbose(string message) {

            }
        }
    }
}
