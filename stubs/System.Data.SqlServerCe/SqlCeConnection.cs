// Stand-in for SQL Server Compact's SqlCeConnection (System.Data.SqlServerCe): opens the single database file
// named by "Data Source" through SQLite. SQL Server Compact keywords SQLite has no use for (Persist Security
// Info, Password, Encrypt Database, ...) are dropped: this backend has no encryption.
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        private readonly SQLiteConnection _inner = new SQLiteConnection();
        private string _connectionString = "";

        public SqlCeConnection()
        {
            // Entity Framework follows the connection's state through StateChange.
            _inner.StateChange += (sender, e) => OnStateChange(e);
        }

        public SqlCeConnection(string connectionString) : this()
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return _connectionString; }
            set { _connectionString = value ?? ""; }
        }

        public override string Database => "";

        public override string DataSource => GetDataSource(_connectionString);

        /// <summary>
        /// Gives the version string of the SQLite library, unlike SQL Server Compact, which reports
        /// the version of its own engine.
        /// </summary>
        public override string ServerVersion => _inner.ServerVersion;

        public override ConnectionState State => _inner.State;

        internal SQLiteConnection Inner => _inner;

        protected override DbProviderFactory DbProviderFactory => SqlCeProviderFactory.Instance;

        /// <summary>Opens the file; like SQL Server Compact, a missing file is an error (SqlCeEngine.CreateDatabase makes one).</summary>
        public override void Open()
        {
            _inner.ConnectionString = new SQLiteConnectionStringBuilder { DataSource = DataSource, FailIfMissing = true }.ConnectionString;
            try
            {
                _inner.Open();
            }
            catch (SQLiteException e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }

        public override void Close()
        {
            _inner.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("A SQL Server Compact database is one file: open another connection.");
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // SQLite knows ReadCommitted and Serializable; RepeatableRead is served by the stricter one.
            if (isolationLevel == IsolationLevel.RepeatableRead) isolationLevel = IsolationLevel.Serializable;
            return new SqlCeTransaction(this, _inner.BeginTransaction(isolationLevel));
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlCeCommand { Connection = this };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _inner.Dispose();
            base.Dispose(disposing);
        }

        internal static string GetDataSource(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connectionString ?? "" };
            return builder.TryGetValue("Data Source", out object file) ? Convert.ToString(file) : "";
        }
    }

    public sealed class SqlCeTransaction : DbTransaction
    {
        private readonly SqlCeConnection _connection;

        internal SqlCeTransaction(SqlCeConnection connection, SQLiteTransaction inner)
        {
            _connection = connection;
            Inner = inner;
        }

        internal SQLiteTransaction Inner { get; }

        public override IsolationLevel IsolationLevel => Inner.IsolationLevel;

        protected override DbConnection DbConnection => _connection;

        public override void Commit()
        {
            Inner.Commit();
        }

        public override void Rollback()
        {
            Inner.Rollback();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>Creates the database file of a connection string.</summary>
    public sealed class SqlCeEngine : IDisposable
    {
        public SqlCeEngine() { }

        public SqlCeEngine(string connectionString)
        {
            LocalConnectionString = connectionString;
        }

        public string LocalConnectionString { get; set; }

        public void CreateDatabase()
        {
            string file = SqlCeConnection.GetDataSource(LocalConnectionString);
            if (IO.File.Exists(file)) throw new SqlCeException("The database file already exists: " + file, null);
            SQLiteConnection.CreateFile(file);
        }

        public void Dispose() { }
    }

    /// <summary>An error of the database; ErrorCode is E_FAIL (-2147467259), as SQL Server Compact reports it.</summary>
    [Serializable]
    public class SqlCeException : DbException
    {
        public SqlCeException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// CreateDataAdapter and CreateCommandBuilder are not overridden, so they give null from
    /// DbProviderFactory, unlike SQL Server Compact's factory, which creates a SqlCeDataAdapter and
    /// a SqlCeCommandBuilder.
    /// </summary>
    public sealed class SqlCeProviderFactory : DbProviderFactory
    {
        public static readonly SqlCeProviderFactory Instance = new SqlCeProviderFactory();

        public override DbConnection CreateConnection() => new SqlCeConnection();

        public override DbCommand CreateCommand() => new SqlCeCommand();

        /// <summary>
        /// Creates a SQLiteParameter, unlike SQL Server Compact's factory, which creates a
        /// SqlCeParameter.
        /// </summary>
        public override DbParameter CreateParameter() => new SQLiteParameter();

        public override DbConnectionStringBuilder CreateConnectionStringBuilder() => new DbConnectionStringBuilder();
    }
}
