using System;
using System.CodeDom.Compiler;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Resources;
#pragma warning disable CS3008

namespace norririo.competition.Migrations;

[GeneratedCode("EntityFramework.Migrations", "6.4.4")]
public sealed class AddedPointsCorrectionValues : DbMigration, IMigrationMetadata
{
    private readonly ResourceManager Resources = new ResourceManager(typeof(AddedPointsCorrectionValues));

    public override void Up()
    {
        this.AddColumn("dbo.SingleEntries", "PointsCorrectionValue", c => c.Double());
        this.AddColumn("dbo.SingleEntries", "PointsOverrideValue", c => c.Double());
        this.AddColumn("dbo.MultiEntries", "PointsCorrectionValue", c => c.Double());
        this.AddColumn("dbo.MultiEntries", "PointsOverrideValue", c => c.Double());
    }

    public override void Down()
    {
        this.DropColumn("dbo.MultiEntries", "PointsOverrideValue");
        this.DropColumn("dbo.MultiEntries", "PointsCorrectionValue");
        this.DropColumn("dbo.SingleEntries", "PointsOverrideValue");
        this.DropColumn("dbo.SingleEntries", "PointsCorrectionValue");
    }

    string IMigrationMetadata.Id => "202304240739424_AddedPointsCorrectionValues";
    string IMigrationMetadata.Source => null;
    string IMigrationMetadata.Target => this.Resources.GetString("Target");
}
