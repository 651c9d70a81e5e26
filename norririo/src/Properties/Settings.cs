/*
 * Gives the program one shared application-settings object, reached through the static Default
 * property.
 */
namespace norririo.Properties;

[global::System.Runtime.CompilerServices.CompilerGenerated()]
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "18.10.0.0")]
internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
{

    /// <summary>
    /// Created once when the type initializes, and wrapped by SettingsBase.Synchronized so that
    /// access from several threads is synchronized.
    /// </summary>
    private static Settings defaultInstance = ((Settings)(global::System.Configuration.SettingsBase.Synchronized(new Settings())));

    public static Settings Default
    {
        get
        {
            return defaultInstance;
        }
    }
}
