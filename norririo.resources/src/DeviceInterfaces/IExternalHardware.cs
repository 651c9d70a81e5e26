/*
 * Plugin contract with a display name, a given name and a WPF settings control, plus the
 * NorririoModule it names as needed; AfterCreation is a hook run after construction.
 */
using System.Windows.Controls;
using norririo.torrazo;

namespace norririo.resources.DeviceInterfaces
{
    /// <summary>
    /// Base interface for plugins.
    /// </summary>
    public interface IExternalHardware
    {
        string Name { get; set; }
        UserControl SettingsControl { get; set; }
        string GivenName { get; set; }
        NorririoModule NeededModule { get; }

        void AfterCreation();
    }
}
