// Stand-in for WPFLocalizeExtension's ResxLocalizationProvider (not served): the attached
// properties DefaultAssembly, DefaultDictionary and SupportedAssemblies that XAML sets, and the
// lookup of a key with the ResourceManager of "<assembly>.<...>.<dictionary>.resources" in the
// requested culture.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;

namespace WPFLocalizeExtension.Providers
{
    /// <summary>
    /// This is a static class here; the library's provider is an instance reached through
    /// ResxLocalizationProvider.Instance.
    /// </summary>
    public static class ResxLocalizationProvider
    {
        public static readonly DependencyProperty DefaultAssemblyProperty = DependencyProperty.RegisterAttached(
            "DefaultAssembly", typeof(string), typeof(ResxLocalizationProvider),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits, (d, e) => fallbackAssembly = (string)e.NewValue));

        public static readonly DependencyProperty DefaultDictionaryProperty = DependencyProperty.RegisterAttached(
            "DefaultDictionary", typeof(string), typeof(ResxLocalizationProvider),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits, (d, e) => fallbackDictionary = (string)e.NewValue));

        public static readonly DependencyProperty SupportedAssembliesProperty = DependencyProperty.RegisterAttached(
            "SupportedAssemblies", typeof(string), typeof(ResxLocalizationProvider), new PropertyMetadata(null));

        // The defaults set last: used for targets outside an element tree (DataGrid columns,
        // lookups from code) that inherit nothing.
        private static string fallbackAssembly;
        private static string fallbackDictionary;

        private static readonly Dictionary<string, ResourceManager> managers = new Dictionary<string, ResourceManager>();

        public static string GetDefaultAssembly(DependencyObject obj) => (string)obj.GetValue(DefaultAssemblyProperty);
        public static void SetDefaultAssembly(DependencyObject obj, string value) => obj.SetValue(DefaultAssemblyProperty, value);
        public static string GetDefaultDictionary(DependencyObject obj) => (string)obj.GetValue(DefaultDictionaryProperty);
        public static void SetDefaultDictionary(DependencyObject obj, string value) => obj.SetValue(DefaultDictionaryProperty, value);
        public static string GetSupportedAssemblies(DependencyObject obj) => (string)obj.GetValue(SupportedAssembliesProperty);
        public static void SetSupportedAssemblies(DependencyObject obj, string value) => obj.SetValue(SupportedAssembliesProperty, value);

        /// <summary>Splits "assembly:dictionary:key" ("dictionary:key", "key"); missing parts come from the target's defaults.</summary>
        internal static FQAssemblyDictionaryKey GetFullyQualifiedResourceKey(string key, DependencyObject target)
        {
            if (key == null)
                return null;

            string assembly = null, dictionary = null;
            var parts = key.Split(':');
            if (parts.Length >= 3)
            {
                assembly = parts[0];
                dictionary = parts[1];
                key = string.Join(":", parts.Skip(2));
            }
            else if (parts.Length == 2)
            {
                dictionary = parts[0];
                key = parts[1];
            }

            if (assembly == null)
                assembly = (target != null ? GetDefaultAssembly(target) : null) ?? fallbackAssembly;
            if (dictionary == null)
                dictionary = (target != null ? GetDefaultDictionary(target) : null) ?? fallbackDictionary;

            return new FQAssemblyDictionaryKey(key, assembly, dictionary);
        }

        /// <summary>The resource for key in culture, or null when there is none.</summary>
        internal static object GetLocalizedObject(string key, DependencyObject target, CultureInfo culture)
        {
            var fqKey = GetFullyQualifiedResourceKey(key, target);
            if (fqKey == null)
                return null;

            var manager = GetResourceManager(fqKey.Assembly, fqKey.Dictionary);
            object value = null;
            if (manager != null)
            {
                try
                {
                    value = manager.GetObject(fqKey.Key, culture);
                }
                catch (MissingManifestResourceException)
                {
                }
            }
            return value;
        }

        private static ResourceManager GetResourceManager(string assemblyName, string dictionary)
        {
            if (string.IsNullOrEmpty(assemblyName) || string.IsNullOrEmpty(dictionary))
                return null;

            var cacheKey = assemblyName + ":" + dictionary;
            lock (managers)
            {
                if (managers.TryGetValue(cacheKey, out var cached))
                    return cached;

                ResourceManager manager = null;
                var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == assemblyName);
                if (assembly == null)
                {
                    try
                    {
                        assembly = Assembly.Load(assemblyName);
                    }
                    catch (Exception)
                    {
                    }
                }

                var suffix = "." + dictionary + ".resources";
                var resourceName = assembly?.GetManifestResourceNames()
                    .FirstOrDefault(n => n.EndsWith(suffix, StringComparison.OrdinalIgnoreCase));
                if (resourceName != null)
                    manager = new ResourceManager(resourceName.Substring(0, resourceName.Length - ".resources".Length), assembly);

                managers[cacheKey] = manager;
                return manager;
            }
        }
    }
}
