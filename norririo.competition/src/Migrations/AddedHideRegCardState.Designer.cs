namespace norririo.competition.Migrations {
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;

    [GeneratedCode("EntityFramework.Migrations", "6.5.1")]
    public sealed partial class AddedHideRegCardState : IMigrationMetadata {
        private readonly ResourceManager Resources = new ResourceManager(typeof(AddedHideRegCardState));
        
        string IMigrationMetadata.Id {
            get { return "202604090747047_AddedHideRegCardState"; }
        }
        
        string IMigrationMetadata.Source {
            get { return null; }
        }
        
        string IMigrationMetadata.Target {
            get { return Resources.GetString("Target"); }
        }
    }
}
