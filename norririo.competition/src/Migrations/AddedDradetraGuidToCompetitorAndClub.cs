using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
#pragma warning disable CS3008

namespace norririo.competition.Migrations;

[GeneratedCode("EntityFramework.Migrations", "6.4.4")]
public sealed class AddedDradetraGuidToCompetitorAndClub : DbMigration, IMigrationMetadata
{
    private readonly ResourceManager Resources = new ResourceManager(typeof(AddedDradetraGuidToCompetitorAndClub));

    public override void Up()
    {
        this.AddColumn("dbo.Clubs", "DradetraGuid", c => c.Guid());
        this.AddColumn("dbo.Competitors", "DradetraGuid", c => c.Guid());
    }

    public override void Down()
    {
        this.DropColumn("dbo.Competitors", "DradetraGuid");
        this.DropColumn("dbo.Clubs", "DradetraGuid");
    }

    string IMigrationMetadata.Id => "202305091011195_AddedDradetraGuidToCompetitorAndClub";
    string IMigrationMetadata.Source => null;
    string IMigrationMetadata.Target => this.Resources.GetString("Target");
}
