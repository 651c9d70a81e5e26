/*
 * Applies a migration's operations straight to the context's database by generating SQL Server
 * statements from them and executing each in turn.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Model;
using System.Data.Entity.SqlServer;
using System.Reflection;

namespace norririo.competition
{
    public static class DataContextExtension
    {
        public static void RunMigration(this DbContext context, DbMigration migration)
        {
            // Operations is not public, so it is read by reflection; if the property is not found,
            // nothing runs.
            PropertyInfo operationsProperty = migration.GetType().GetProperty("Operations", BindingFlags.Instance | BindingFlags.NonPublic);
            if (operationsProperty != null)
            {
                IEnumerable<MigrationOperation> operations = operationsProperty.GetValue(migration) as IEnumerable<MigrationOperation>;

                SqlServerMigrationSqlGenerator sqlGenerator = new SqlServerMigrationSqlGenerator();
                // "2008" is the provider manifest token that picks the SQL Server dialect.
                var commands = sqlGenerator.Generate(operations, "2008");
                foreach (var item in commands)
                {
                    // Each statement runs as its own command, in generated order.
                    context.Database.ExecuteSqlCommand(item.Sql);
                }
            }
        }
    }
}
