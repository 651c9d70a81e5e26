// Stand-in for SQL Server Compact's SqlCeCommand and SqlCeDataReader (System.Data.SqlServerCe): the SQL runs
// on SQLite through the connection's file. A computed scalar such as COUNT(*) comes back as Int32, as
// SQL Server Compact gives it (SQLite gives Int64).
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : DbCommand
    {
        private readonly SQLiteCommand _inner = new SQLiteCommand();
        private SqlCeConnection _connection;
        private SqlCeTransaction _transaction;

        public SqlCeCommand() { }

        public SqlCeCommand(string commandText)
        {
            CommandText = commandText;
        }

        public SqlCeCommand(string commandText, SqlCeConnection connection) : this(commandText)
        {
            Connection = connection;
        }

        public override string CommandText
        {
            // The text goes to SQLite unchanged, so SQL Server Compact syntax that SQLite lacks,
            // such as SELECT TOP (n) or @@IDENTITY, fails here even though SQL Server Compact
            // would accept it.
            get { return _inner.CommandText; }
            set { _inner.CommandText = value; }
        }

        public override int CommandTimeout
        {
            get { return _inner.CommandTimeout; }
            set { _inner.CommandTimeout = value; }
        }

        /// <summary>
        /// This value is only stored and never passed to SQLite, so every command runs as plain
        /// text; SQL Server Compact's command also accepts TableDirect, which opens a table by
        /// name.
        /// </summary>
        public override CommandType CommandType { get; set; } = CommandType.Text;

        public new SqlCeConnection Connection
        {
            get { return _connection; }
            set
            {
                _connection = value;
                _inner.Connection = value?.Inner;
            }
        }

        protected override DbConnection DbConnection
        {
            get { return Connection; }
            set { Connection = (SqlCeConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection => _inner.Parameters;

        protected override DbTransaction DbTransaction
        {
            get { return _transaction; }
            set
            {
                _transaction = (SqlCeTransaction)value;
                _inner.Transaction = _transaction?.Inner;
            }
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return _inner.UpdatedRowSource; }
            set { _inner.UpdatedRowSource = value; }
        }

        public override void Cancel()
        {
            _inner.Cancel();
        }

        public override void Prepare()
        {
            _inner.Prepare();
        }

        protected override DbParameter CreateDbParameter()
        {
            return _inner.CreateParameter();
        }

        public override int ExecuteNonQuery()
        {
            try
            {
                return _inner.ExecuteNonQuery();
            }
            catch (SQLiteException e)
            {
                // The wrapped exception carries SQLite's own message, so the error text for a
                // failure differs from what SQL Server Compact would report for the same
                // statement.
                throw new SqlCeException(e.Message, e);
            }
        }

        public new SqlCeDataReader ExecuteReader()
        {
            return (SqlCeDataReader)ExecuteDbDataReader(CommandBehavior.Default);
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            try
            {
                return new SqlCeDataReader(_inner.ExecuteReader(behavior));
            }
            catch (SQLiteException e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }

        public override object ExecuteScalar()
        {
            try
            {
                using (SQLiteDataReader reader = _inner.ExecuteReader(CommandBehavior.SingleRow))
                {
                    if (!reader.Read() || reader.FieldCount == 0) return null;
                    object value = reader.GetValue(0);
                    // A column without a declared type is a computed value (COUNT(*), ...).
                    if (value is long l && l >= int.MinValue && l <= int.MaxValue && string.IsNullOrEmpty(reader.GetDataTypeName(0)))
                        return (int)l;
                    return value;
                }
            }
            catch (SQLiteException e)
            {
                throw new SqlCeException(e.Message, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _inner.Dispose();
            base.Dispose(disposing);
        }
    }

    public sealed class SqlCeDataReader : DbDataReader
    {
        private readonly DbDataReader _inner;

        internal SqlCeDataReader(DbDataReader inner)
        {
            _inner = inner;
        }

        public override object this[int ordinal] => _inner[ordinal];
        public override object this[string name] => _inner[name];
        public override int Depth => _inner.Depth;
        public override int FieldCount => _inner.FieldCount;
        public override bool HasRows => _inner.HasRows;
        public override bool IsClosed => _inner.IsClosed;
        public override int RecordsAffected => _inner.RecordsAffected;

        public override bool Read() => _inner.Read();
        public override bool NextResult() => _inner.NextResult();
        public override void Close() => _inner.Close();
        public override DataTable GetSchemaTable() => _inner.GetSchemaTable();
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);
        public override bool GetBoolean(int ordinal) => _inner.GetBoolean(ordinal);
        public override byte GetByte(int ordinal) => _inner.GetByte(ordinal);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => _inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override char GetChar(int ordinal) => _inner.GetChar(ordinal);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => _inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);
        public override string GetDataTypeName(int ordinal) => _inner.GetDataTypeName(ordinal);
        public override DateTime GetDateTime(int ordinal) => _inner.GetDateTime(ordinal);
        public override decimal GetDecimal(int ordinal) => _inner.GetDecimal(ordinal);
        public override double GetDouble(int ordinal) => _inner.GetDouble(ordinal);
        public override Type GetFieldType(int ordinal) => _inner.GetFieldType(ordinal);
        public override float GetFloat(int ordinal) => _inner.GetFloat(ordinal);
        public override Guid GetGuid(int ordinal) => _inner.GetGuid(ordinal);
        public override short GetInt16(int ordinal) => _inner.GetInt16(ordinal);
        public override int GetInt32(int ordinal) => _inner.GetInt32(ordinal);
        public override long GetInt64(int ordinal) => _inner.GetInt64(ordinal);
        public override string GetName(int ordinal) => _inner.GetName(ordinal);
        public override int GetOrdinal(string name) => _inner.GetOrdinal(name);
        public override string GetString(int ordinal) => _inner.GetString(ordinal);
        public override object GetValue(int ordinal) => _inner.GetValue(ordinal);
        public override int GetValues(object[] values) => _inner.GetValues(values);
        public override bool IsDBNull(int ordinal) => _inner.IsDBNull(ordinal);

        protected override void Dispose(bool disposing)
        {
            if (disposing) _inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
