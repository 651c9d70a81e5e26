namespace norririo.competition.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.5.1")]
    public sealed partial class AddedRoundSetMode : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddedRoundSetMode));
        
        string IMigrationMetadata.Id {
            get { return "202606231942301_AddedRoundSetMode"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
