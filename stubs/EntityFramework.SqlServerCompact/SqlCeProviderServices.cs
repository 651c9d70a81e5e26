// Stand-in for SQL Server Compact's EF6 provider services (System.Data.Entity.SqlServerCompact.SqlCeProviderServices,
// EntityFramework.SqlServerCompact): the ADO.NET stand-in runs on SQLite, so the provider manifest and the SQL of
// queries and insert/update/delete come from System.Data.SQLite.EF6; its commands are handed back as SqlCeCommands.
// A database is its file: exists/create/delete work on the file of "Data Source".
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.SQLite.EF6;
using System.Data.SqlServerCe;
using System.IO;

namespace System.Data.Entity.SqlServerCompact
{
    public sealed class SqlCeProviderServices : DbProviderServices
    {
        public const string ProviderInvariantName = "System.Data.SqlServerCe.4.0";

        public static readonly SqlCeProviderServices Instance = new SqlCeProviderServices();

        // SQLite's manifest reads its token as connection-string options: the stand-in's connections keep
        // SQLite's default (ISO 8601 dates, Guids as 16-byte blobs), the manifest is told the same.
        private const string SQLiteManifestToken = "BinaryGUID=True";

        private readonly DbProviderServices _sqlite = (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));

        private SqlCeProviderServices() { }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return "4.0";
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return _sqlite.GetProviderManifest(SQLiteManifestToken);
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            return new SqlCeCommandDefinition(_sqlite.CreateCommandDefinition(providerManifest, commandTree));
        }

        /// <summary>The SQL and parameters of a command tree, as SQLite runs it (the migration generator inlines the values).</summary>
        internal DbCommand CreateSQLiteCommand(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            return _sqlite.CreateCommandDefinition(providerManifest, commandTree).CreateCommand();
        }

        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            return File.Exists(connection.DataSource);
        }

        /// <summary>Makes the empty file; the schema is made by the migrations (SqlCeMigrationSqlGenerator).</summary>
        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            using (SqlCeEngine engine = new SqlCeEngine(connection.ConnectionString))
                engine.CreateDatabase();
        }

        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            File.Delete(connection.DataSource);
        }

        /// <summary>Makes SqlCeCommands carrying the SQL and the parameters of SQLite's command.</summary>
        private sealed class SqlCeCommandDefinition : DbCommandDefinition
        {
            private readonly DbCommandDefinition _sqlite;

            public SqlCeCommandDefinition(DbCommandDefinition sqlite)
            {
                _sqlite = sqlite;
            }

            public override DbCommand CreateCommand()
            {
                using (DbCommand prototype = _sqlite.CreateCommand())
                {
                    SqlCeCommand command = new SqlCeCommand(prototype.CommandText) { CommandType = prototype.CommandType };
                    foreach (DbParameter parameter in prototype.Parameters)
                        command.Parameters.Add(((ICloneable)parameter).Clone());
                    return command;
                }
            }
        }
    }
}
