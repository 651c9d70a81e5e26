// Stand-in for SQL Server Compact's migration SQL generator (System.Data.Entity.SqlServerCompact.SqlCeMigrationSqlGenerator,
// EntityFramework.SqlServerCompact): the ADO.NET stand-in runs on SQLite, so this writes SQLite's SQL for the operations
// the migrations use. SQLite knows no schemas ("dbo." is dropped), names its indexes per database (they get the table's
// name in front), has no ALTER COLUMN (the column is rebuilt: added anew, copied, dropped, renamed), no ADD CONSTRAINT
// (foreign keys are not kept: the file holds the tables, columns and indexes) and no DROP COLUMN under an index (the
// indexes on the column are dropped first). A NOT NULL column added to a filled table gets its type's default.
using System.Collections.Generic;
using System.Data.Common;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.Migrations.Sql;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Data.Entity.SqlServerCompact
{
    public class SqlCeMigrationSqlGenerator : MigrationSqlGenerator
    {
        /// <summary>The indexes made through this generator (SQLite name -> table, columns, unique).</summary>
        private readonly Dictionary<string, (string Table, List<string> Columns, bool Unique)> _indexes =
            new Dictionary<string, (string, List<string>, bool)>(StringComparer.OrdinalIgnoreCase);

        private List<MigrationStatement> _statements;

        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken)
        {
            ProviderManifest = SqlCeProviderServices.Instance.GetProviderManifest(providerManifestToken);
            _statements = new List<MigrationStatement>();
            foreach (MigrationOperation operation in migrationOperations)
            {
                switch (operation)
                {
                    case CreateTableOperation o: Generate(o); break;
                    case DropTableOperation o: Statement("DROP TABLE " + Quote(o.Name)); ForgetIndexes(o.Name); break;
                    case AddColumnOperation o: Generate(o); break;
                    case DropColumnOperation o: DropIndexes(o.Table, o.Name); Statement("ALTER TABLE " + Quote(o.Table) + " DROP COLUMN " + Quote(o.Name)); break;
                    case AlterColumnOperation o: Generate(o); break;
                    case RenameColumnOperation o: Generate(o); break;
                    // Foreign keys are not kept (SQLite cannot add or drop them on a table).
                    case AddForeignKeyOperation _: break;
                    case DropForeignKeyOperation _: break;
                    case CreateIndexOperation o: CreateIndex(IndexName(o.Table, o.Name), o.Table, o.Columns, o.IsUnique); break;
                    case DropIndexOperation o: DropIndex(IndexName(o.Table, o.Name)); break;
                    case RenameIndexOperation o: Generate(o); break;
                    case HistoryOperation o: Generate(o); break;
                    default: throw new NotSupportedException("SQLite migrations do not support " + operation.GetType().Name + ".");
                }
            }
            return _statements;
        }

        private void Generate(CreateTableOperation operation)
        {
            IList<string> key = operation.PrimaryKey?.Columns ?? new List<string>();
            // An identity key is SQLite's rowid (INTEGER PRIMARY KEY), which last_insert_rowid() reads back after an insert.
            ColumnModel rowid = key.Count == 1 ? operation.Columns.FirstOrDefault(c => c.IsIdentity && c.Name == key[0] && IsInteger(c.Type)) : null;
            List<string> lines = operation.Columns.Select(c => c == rowid ? Quote(c.Name) + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL" : BuildColumn(c.Name, c)).ToList();
            if (key.Count > 0 && rowid == null) lines.Add("PRIMARY KEY (" + string.Join(", ", key.Select(Quote)) + ")");
            Statement("CREATE TABLE " + Quote(operation.Name) + " (\r\n    " + string.Join(",\r\n    ", lines) + "\r\n)");
        }

        private void Generate(AddColumnOperation operation)
        {
            ColumnModel column = operation.Column;
            // Rows already in the table need a value for a NOT NULL column.
            if (column.IsNullable == false && column.DefaultValue == null && string.IsNullOrWhiteSpace(column.DefaultValueSql))
                column.DefaultValue = column.ClrDefaultValue;
            Statement("ALTER TABLE " + Quote(operation.Table) + " ADD COLUMN " + BuildColumn(column.Name, column));
        }

        /// <summary>The column is added again under a new name with its new definition, filled, and takes the old one's place.</summary>
        private void Generate(AlterColumnOperation operation)
        {
            ColumnModel column = operation.Column;
            string table = Quote(operation.Table), name = Quote(column.Name), altered = Quote(column.Name + "_altered");
            if (column.IsNullable == false && column.DefaultValue == null && string.IsNullOrWhiteSpace(column.DefaultValueSql))
                column.DefaultValue = column.ClrDefaultValue;
            List<(string Name, string Table, List<string> Columns, bool Unique)> indexes = DropIndexes(operation.Table, column.Name);
            Statement("ALTER TABLE " + table + " ADD COLUMN " + BuildColumn(column.Name + "_altered", column));
            Statement("UPDATE " + table + " SET " + altered + " = " + name + (column.IsNullable == false ? " WHERE " + name + " IS NOT NULL" : ""));
            Statement("ALTER TABLE " + table + " DROP COLUMN " + name);
            Statement("ALTER TABLE " + table + " RENAME COLUMN " + altered + " TO " + name);
            foreach (var index in indexes) CreateIndex(index.Name, index.Table, index.Columns, index.Unique);
        }

        private void Generate(RenameColumnOperation operation)
        {
            Statement("ALTER TABLE " + Quote(operation.Table) + " RENAME COLUMN " + Quote(operation.Name) + " TO " + Quote(operation.NewName));
            foreach (var index in _indexes.Values.Where(i => SameName(i.Table, operation.Table)))
            {
                int position = index.Columns.FindIndex(c => SameName(c, operation.Name));
                if (position >= 0) index.Columns[position] = operation.NewName;
            }
        }

        /// <summary>SQLite cannot rename an index: it is made again under the new name.</summary>
        private void Generate(RenameIndexOperation operation)
        {
            string name = IndexName(operation.Table, operation.Name);
            if (!_indexes.TryGetValue(name, out var index))
                throw new NotSupportedException("SQLite cannot rename the index " + name + ": its columns are not known.");
            DropIndex(name);
            CreateIndex(IndexName(operation.Table, operation.NewName), index.Table, index.Columns, index.Unique);
        }

        /// <summary>The rows of __MigrationHistory: SQLite's insert/delete SQL, with the values written into the statement.</summary>
        private void Generate(HistoryOperation operation)
        {
            foreach (var commandTree in operation.CommandTrees)
            {
                using (DbCommand command = SqlCeProviderServices.Instance.CreateSQLiteCommand(ProviderManifest, commandTree))
                {
                    Dictionary<string, object> values = command.Parameters.Cast<DbParameter>().ToDictionary(p => p.ParameterName.TrimStart('@'), p => p.Value);
                    Statement(Regex.Replace(command.CommandText, @"@(\w+)", m => values.TryGetValue(m.Groups[1].Value, out object value) ? Literal(value) : m.Value));
                }
            }
        }

        private void CreateIndex(string name, string table, IEnumerable<string> columns, bool unique)
        {
            List<string> list = columns.ToList();
            Statement("CREATE " + (unique ? "UNIQUE " : "") + "INDEX " + Quote(name) + " ON " + Quote(table) + " (" + string.Join(", ", list.Select(Quote)) + ")");
            _indexes[name] = (table, list, unique);
        }

        private void DropIndex(string name)
        {
            Statement("DROP INDEX " + Quote(name));
            _indexes.Remove(name);
        }

        /// <summary>Drops the indexes on a column (SQLite drops no column that an index covers) and returns them.</summary>
        private List<(string Name, string Table, List<string> Columns, bool Unique)> DropIndexes(string table, string column)
        {
            var indexes = _indexes.Where(i => SameName(i.Value.Table, table) && i.Value.Columns.Any(c => SameName(c, column)))
                .Select(i => (i.Key, i.Value.Table, i.Value.Columns, i.Value.Unique)).ToList();
            foreach (var index in indexes) DropIndex(index.Key);
            return indexes;
        }

        private void ForgetIndexes(string table)
        {
            foreach (string name in _indexes.Where(i => SameName(i.Value.Table, table)).Select(i => i.Key).ToList())
                _indexes.Remove(name);
        }

        private string BuildColumn(string name, ColumnModel column)
        {
            // SQLite takes any type name; the manifest's names are the ones System.Data.SQLite reads back.
            string type = !string.IsNullOrWhiteSpace(column.StoreType) ? column.StoreType : ProviderManifest.GetStoreType(column.TypeUsage).EdmType.Name;
            string sql = Quote(name) + " " + type + (column.IsNullable == false ? " NOT NULL" : "");
            if (column.DefaultValue != null) return sql + " DEFAULT " + Literal(column.DefaultValue);
            if (!string.IsNullOrWhiteSpace(column.DefaultValueSql)) return sql + " DEFAULT (" + column.DefaultValueSql + ")";
            return sql;
        }

        /// <summary>A value written into SQL as System.Data.SQLite stores it (ISO 8601 dates, Guids as blobs).</summary>
        private static string Literal(object value)
        {
            switch (value)
            {
                case null: return "NULL";
                case DBNull _: return "NULL";
                case string s: return "'" + s.Replace("'", "''") + "'";
                case byte[] bytes: return "X'" + BitConverter.ToString(bytes).Replace("-", "") + "'";
                case Guid guid: return Literal(guid.ToByteArray());
                case bool b: return b ? "1" : "0";
                case DateTime date: return "'" + date.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture) + "'";
                case IFormattable number: return number.ToString(null, CultureInfo.InvariantCulture);
                default: return Literal(value.ToString());
            }
        }

        private static bool IsInteger(PrimitiveTypeKind type) => type == PrimitiveTypeKind.Int16 || type == PrimitiveTypeKind.Int32 || type == PrimitiveTypeKind.Int64;

        /// <summary>SQLite's index names hold for the whole file: the table's name goes in front.</summary>
        private static string IndexName(string table, string name) => Unqualified(table) + "_" + name;

        private static string Unqualified(string name) => name.Substring(name.IndexOf('.') + 1);

        private static bool SameName(string a, string b) => string.Equals(Unqualified(a), Unqualified(b), StringComparison.OrdinalIgnoreCase);

        private static string Quote(string name) => "[" + Unqualified(name) + "]";

        private void Statement(string sql)
        {
            _statements.Add(new MigrationStatement { Sql = sql });
        }
    }
}
