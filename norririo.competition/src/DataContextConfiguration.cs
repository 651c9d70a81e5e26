using System.Data.Entity;
using System.Data.Entity.SqlServerCompact;
using System.Data.SqlServerCe;

namespace norririo.competition
{
    /// <summary>
    /// The Entity Framework configuration of the competition files (found by EF next to DataContext; Statistica's
    /// DataContext names it too): SQL Server Compact 4.0 as ADO.NET provider, its EF provider services and its
    /// migration SQL generator.
    /// </summary>
    public class DataContextConfiguration : DbConfiguration
    {
        public DataContextConfiguration()
        {
            SetProviderFactory(SqlCeProviderServices.ProviderInvariantName, SqlCeProviderFactory.Instance);
            SetProviderServices(SqlCeProviderServices.ProviderInvariantName, SqlCeProviderServices.Instance);
            SetMigrationSqlGenerator(SqlCeProviderServices.ProviderInvariantName, () => new SqlCeMigrationSqlGenerator());
        }
    }
}
