namespace norririo.competition.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.5.1")]
    public sealed partial class AddedHandtimeFlagToCompetition : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddedHandtimeFlagToCompetition));
        
        string IMigrationMetadata.Id {
            get { return "202604090942294_AddedHandtimeFlagToCompetition"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
