namespace norririo.competition.Migrations
{
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;

    
    [System.CodeDom.Compiler.GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class Initial : DbMigration, IMigrationMetadata
    {
        public static bool SkipInitialCreate = false;
    }
}
