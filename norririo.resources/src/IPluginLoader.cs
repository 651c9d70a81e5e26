/*
 * Plugin loading contract that also raises property change notifications. It finds
 * IntermediatePluginTwo entries in a folder, turns one into an IExternalHardware through
 * GetInstance, and exposes full and licensed views of both lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using norririo.resources.DeviceInterfaces;

namespace norririo.resources
{
    public interface IPluginLoader : INotifyPropertyChanged
    {
        ObservableList<IExternalHardware> PluginList { get; set; }

        /// <summary>
        /// Get-only, unlike PluginList, so callers cannot replace the licensed view.
        /// </summary>
        List<IExternalHardware> LicensedPluginList { get; }
        List<IntermediatePluginTwo> AvailablePluginList { get; set; }
        List<IntermediatePluginTwo> LicensedAvailablePluginList { get; }

        List<Type> UsedTypes { get; set; }
        IExternalHardware GetInstance(IntermediatePluginTwo plugin);
        List<IntermediatePluginTwo> GetPluginsFromFolder(string path);
        List<IntermediatePluginTwo> GetPluginsFromFolder();
    }
}
