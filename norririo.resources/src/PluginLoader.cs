/*
 * Finds hardware plugin types among the exported classes of assemblies already loaded into the
 * application domain, wraps them in IntermediatePluginTwo entries and creates instances on
 * request. UsedTypes must be filled before discovery, since only types assignable to one of its
 * entries are considered. Discovered entries go to AvailablePluginList and created instances to
 * PluginList. Both lists have licensed views that drop entries whose NeededModule the license host
 * doesn't report as licensed. Property change notifications let bound views refresh when either
 * list changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using norririo.torrazo;
using norririo.resources.Annotations;
using norririo.resources.DeviceInterfaces;

namespace norririo.resources
{
    public class PluginLoader :  IPluginLoader, INotifyPropertyChanged
    {
        private readonly ILicenseModuleCheck licenseHost;
        
        private List<IntermediatePluginTwo> _availablePluginList;
        private ObservableList<IExternalHardware> _pluginList;

        public PluginLoader()
        {
            // The current WPF application acts as license host only if it implements
            // ILicenseModuleCheck; otherwise this stays null and both licensed views return every
            // entry unfiltered and unsorted.
            licenseHost = System.Windows.Application.Current as ILicenseModuleCheck;
            PluginList = new ObservableList<IExternalHardware>();
            AvailablePluginList = new List<IntermediatePluginTwo>();
            UsedTypes = new List<Type>();
        }

        public ObservableList<IExternalHardware> PluginList
        {
            get => _pluginList;
            // The CollectionChanged handler moves from the old list to the new one, so adding or
            // removing instances raises a change for LicensedPluginList while a replaced list no
            // longer does.
            set
            {
                if (_pluginList != null) _pluginList.CollectionChanged -= _pluginList_CollectionChanged;
                _pluginList = value;
                if (_pluginList != null) _pluginList.CollectionChanged += _pluginList_CollectionChanged;
            }
        }

        private void _pluginList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("LicensedPluginList");
        }


        /// <summary>
        /// A NeededModule of 0 always passes the filter; only the filtered branch is sorted, by
        /// GivenName.
        /// </summary>
        public List<IExternalHardware> LicensedPluginList =>
            licenseHost is null ? PluginList.ToList() :
            PluginList?.Where(p => p.NeededModule == 0 || licenseHost.IsModuleLicensed(p.NeededModule)).OrderBy(p => p.GivenName).ToList();


        public List<IntermediatePluginTwo> AvailablePluginList { get => _availablePluginList; set
            { _availablePluginList = value; OnPropertyChanged("AvailablePluginList"); OnPropertyChanged(nameof(LicensedAvailablePluginList)); }  }

        public List<IntermediatePluginTwo> LicensedAvailablePluginList =>
            licenseHost is null ? AvailablePluginList.ToList() :
            AvailablePluginList?.Where(p => p.NeededModule == 0 || licenseHost.IsModuleLicensed(p.NeededModule)).OrderBy(p => p.DisplayName).ToList();

        public List<Type> UsedTypes { get; set; }


        public List<IntermediatePluginTwo> GetPluginsFromFolder(string path)
        {
            // Dynamic assemblies are skipped and interfaces removed, leaving the concrete and
            // abstract exported types.
            var types = AppDomain.CurrentDomain.GetAssemblies().Where(t => !t.IsDynamic).SelectMany(s => s.GetExportedTypes()).Where(p => !p.IsInterface);

            List<Type> dlvtypes = new List<Type>();
            foreach (var type in types)
            {
                // A type is added once per matching UsedTypes entry, so a type assignable to two
                // of them appears twice.
                dlvtypes.AddRange(UsedTypes.Where(t => t.IsAssignableFrom(type)).Select(t => type));
            }

            var found = new List<Type>();
            foreach (var d in dlvtypes)
            {
                var attr = d.CustomAttributes.FirstOrDefault(c => c.AttributeType == typeof(ExternalHardwareAttribute));
                if (attr != null)
                {
                    // A missing ShowInManager argument leaves Value null and counts as shown; only
                    // an explicit false hides the type. Types without the attribute are dropped
                    // entirely.
                    var show = attr.NamedArguments.FirstOrDefault(na => na.MemberName == "ShowInManager").TypedValue;
                    if (show.Value == null || (bool) show.Value)
                        found.Add(d);
                }
            }

            var dlvlist = found.Select(s => new IntermediatePluginTwo { Type = s }).ToList();

            // The setter already raises change notifications for both the available list and its
            // licensed view.
            AvailablePluginList = dlvlist;
            OnPropertyChanged(nameof(AvailablePluginList));
            return dlvlist;
        }

        public List<IntermediatePluginTwo> GetPluginsFromFolder()
        {
            // Builds the plugins folder under the application base directory and delegates to the
            // overload.
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            dir = Path.Combine(dir, "plugins");
            return GetPluginsFromFolder(dir);
        }

        public IExternalHardware GetInstance(IntermediatePluginTwo plugin)
        {
            // plugin.Type needs a public parameterless constructor. AfterCreation runs before the
            // instance is added, so PluginList listeners only see initialized objects.
            var instance = (IExternalHardware)Activator.CreateInstance(plugin.Type);
            
            instance.AfterCreation();
            
            PluginList.Add(instance);
            OnPropertyChanged(nameof(PluginList));
            OnPropertyChanged(nameof(AvailablePluginList));

            return instance;
           
        }


        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
