namespace norririo.competition.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.5.1")]
    public sealed partial class AddedHardwareReport : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddedHardwareReport));
        
        string IMigrationMetadata.Id {
            get { return "202603181320176_AddedHardwareReport"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
