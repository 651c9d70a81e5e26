/*
 * Database providers a data store can use; the enum is marked serializable.
 */
using System;

namespace norririo.competition.DataStores
{
    [Serializable]
    public enum DBType
    {
        Odbc,
        OleDb,
        Oracle,
        MSSQL,
        MSSQLCE35,
        MSSQLCE40,
        MySQL,
    }
}
