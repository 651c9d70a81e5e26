/*
 * Builds ADO.NET DbConnections from a DBType through the DbProviderFactory registered under that
 * type's invariant name. The DataBaseSettings overload logs and returns null when it has no
 * settings or gets no connection. When a password is set, it first checks whether the database
 * opens without it. GetProviderFactory and GetProviderInvariantName share the same type-to-name
 * mapping, and every member is static.
 */
using System;
using System.Data.Common;
using System.Data.SqlServerCe;
using norririo.resources;

namespace norririo.competition.DataStores
{
    [Serializable]
    public class DataManager
    {
        /// <summary>
        /// A null settings object, or a factory that yields no connection, is logged as critical
        /// and returns null.
        /// </summary>
        public static DbConnection CreateConnection(DataBaseSettings settings)
        {
            if (settings == null)
            {
                GlobalListener.Instance.NotifyGlobalLog("DataManager", "No Settings String supplied on ConnectionCreation", GlobalLogLevel.Critical);
                return null;
            }

            DbProviderFactory provider = GetProviderFactory(settings.Type);

            // The null-conditional operator sends a null factory (unknown type or unregistered
            // provider) to the same null check as a factory that returns no connection.
            DbConnection connection = provider?.CreateConnection();
            if (connection == null)
            {
                GlobalListener.Instance.NotifyGlobalLog("DataManager", "No Connection Object Supplied by Factory", GlobalLogLevel.Critical);
                return null;
            }

            connection.ConnectionString = settings.ConnectionString;

            // The test open below uses the connection string without the password and runs only
            // when a password is set.
            if (!string.IsNullOrEmpty(settings.Password))
            {
                try
                {
                    // Test if password is valid and remove if okay
                    if (connection.State != System.Data.ConnectionState.Open)
                    {
                        connection.Open();
                        // Remove password once set Database has been successfully opened
                        settings.Password = "";
                        // The connection is closed again at once, so the caller gets it back
                        // unopened, and the password step below is skipped because Password is now
                        // empty.
                        connection.Close();
                    }
                }
                catch (SqlCeException e1)
                {
                    // A SqlCeException with exactly this ErrorCode is dropped without a log entry;
                    // any other SqlCeException is logged as critical.
                    if (e1.ErrorCode != -2147467259)
                    {
                        GlobalListener.Instance.NotifyGlobalLog("DataManager", "Critical SQL DataManager Error: " + e1, GlobalLogLevel.Critical);
                    }
                }
                catch (Exception e2)
                {
                    // Exceptions of any other type are logged as critical as well.
                    GlobalListener.Instance.NotifyGlobalLog("DataManager", "Critical Generic DataManager Error: " + e2, GlobalLogLevel.Critical);
                }
            }

            // The password survives only when the test open failed or threw, and then it is added
            // to the connection string, with database encryption switched on for SQL Server Compact.
            if (!string.IsNullOrEmpty(settings.Password))
            {
                // The builder parses the existing string and writes it back with the added keys.
                // For example, "Data Source=a.sdf" keeps that entry and gains the new ones.
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connection.ConnectionString };
                if (settings.Type == DBType.MSSQLCE35 || settings.Type == DBType.MSSQLCE40)
                    builder["Encrypt Database"] = "True";
                builder["Password"] = settings.Password;
                connection.ConnectionString = builder.ConnectionString;
            }

            return connection;
        }

        /// <summary>
        /// A bare variant with no settings object, no password handling and no logging; the string
        /// is used as given.
        /// </summary>
        public static DbConnection CreateConnection(DBType type, string connectionstring)
        {
            DbProviderFactory provider = GetProviderFactory(type);

            DbConnection connection = provider.CreateConnection();
            connection.ConnectionString = connectionstring;

            return connection;
        }

        /// <summary>
        /// Each DBType maps to an ADO.NET invariant name that must be registered with
        /// DbProviderFactories. GetFactory throws for an unregistered name; that is logged, and
        /// both that case and any DBType outside the switch return null. A new DBType needs the
        /// same name added to GetProviderInvariantName.
        /// </summary>
        public static DbProviderFactory GetProviderFactory(DBType type)
        {
            try
            {
                switch (type)
                {
                    case DBType.Odbc:
                        return DbProviderFactories.GetFactory("System.Data.Odbc");
                    case DBType.OleDb:
                        return DbProviderFactories.GetFactory("System.Data.OleDb");
                    case DBType.Oracle:
                        return DbProviderFactories.GetFactory("System.Data.OracleClient");
                    case DBType.MSSQL:
                        return DbProviderFactories.GetFactory("System.Data.SqlClient");
                    case DBType.MSSQLCE35:
                        return DbProviderFactories.GetFactory("System.Data.SqlServerCe.3.5");
                    case DBType.MSSQLCE40:
                        return DbProviderFactories.GetFactory("System.Data.SqlServerCe.4.0");
                    case DBType.MySQL:
                        return DbProviderFactories.GetFactory("MySql.Data.MySqlClient");
                }
            }
            catch (Exception e)
            {
                GlobalListener.Instance.NotifyGlobalLog("Datamanager", "Unable to load Provider Factory: " + e, GlobalLogLevel.Critical);
            }

            return null;
        }

        /// <summary>
        /// Returns the same names without loading a factory, and an empty string for a DBType that
        /// is not listed.
        /// </summary>
        public static string GetProviderInvariantName(DBType type)
        {
            try
            {
                switch (type)
                {
                    case DBType.Odbc:
                        return "System.Data.Odbc";
                    case DBType.OleDb:
                        return "System.Data.OleDb";
                    case DBType.Oracle:
                        return "System.Data.OracleClient";
                    case DBType.MSSQL:
                        return "System.Data.SqlClient";
                    case DBType.MSSQLCE35:
                        return "System.Data.SqlServerCe.3.5";
                    case DBType.MSSQLCE40:
                        return "System.Data.SqlServerCe.4.0";
                    case DBType.MySQL:
                        return "MySql.Data.MySqlClient";
                }
            }
            catch (Exception e)
            {
                GlobalListener.Instance.NotifyGlobalLog("Datamanager", "Unable to load Provider Factory: " + e, GlobalLogLevel.Critical);
            }
            return "";
        }
    }
}
