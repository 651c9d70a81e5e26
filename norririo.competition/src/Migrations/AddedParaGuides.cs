namespace norririo.competition.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.5.1")]
    public sealed class AddedParaGuides : DbMigration, IMigrationMetadata
    {
        [GeneratedCode("EntityFramework.Migrations", "6.5.1")]
        string IMigrationMetadata.Id
        {
            get { return "202507091142489_AddedParaGuides"; }
        }
        
        [GeneratedCode("EntityFramework.Migrations", "6.5.1")]
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        [GeneratedCode("EntityFramework.Migrations", "6.5.1")]
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        private readonly System.Resources.ResourceManager Resources = new System.Resources.ResourceManager(typeof(AddedParaGuides));
        
        public override void Up()
        {
            CreateTable(
                "dbo.ParaGuides",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Firstname = c.String(maxLength: 4000),
                        Lastname = c.String(maxLength: 4000),
                        Bib = c.String(maxLength: 4000),
                        Yob = c.Int(nullable: false),
                        Nation = c.Int(nullable: false),
                        Order = c.Int(nullable: false),
                        GenericJsonStoreContent = c.String(maxLength: 4000),
                        ObjId = c.Guid(nullable: false),
                        ImportId = c.String(maxLength: 4000),
                        BradaTroId = c.String(maxLength: 4000),
                        Serie_Id = c.Int(),
                        SingleEntry_Id = c.Int(),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.Series", t => t.Serie_Id)
                .ForeignKey("dbo.SingleEntries", t => t.SingleEntry_Id)
                .Index(t => t.Serie_Id)
                .Index(t => t.SingleEntry_Id);
            
            AddColumn("dbo.SingleEntries", "GuidePositionRight", c => c.Boolean(nullable: false));
            DropColumn("dbo.MultiEntries", "ParaGuideFirstname");
            DropColumn("dbo.MultiEntries", "ParaGuideLastname");
            DropColumn("dbo.SingleEntries", "ParaGuideFirstname");
            DropColumn("dbo.SingleEntries", "ParaGuideLastname");
        }
        
        public override void Down()
        {
            AddColumn("dbo.SingleEntries", "ParaGuideLastname", c => c.String(maxLength: 4000));
            AddColumn("dbo.SingleEntries", "ParaGuideFirstname", c => c.String(maxLength: 4000));
            AddColumn("dbo.MultiEntries", "ParaGuideLastname", c => c.String(maxLength: 4000));
            AddColumn("dbo.MultiEntries", "ParaGuideFirstname", c => c.String(maxLength: 4000));
            DropForeignKey("dbo.ParaGuides", "SingleEntry_Id", "dbo.SingleEntries");
            DropForeignKey("dbo.ParaGuides", "Serie_Id", "dbo.Series");
            DropIndex("dbo.ParaGuides", new[] { "SingleEntry_Id" });
            DropIndex("dbo.ParaGuides", new[] { "Serie_Id" });
            DropColumn("dbo.SingleEntries", "GuidePositionRight");
            DropTable("dbo.ParaGuides");
        }
    }
}
