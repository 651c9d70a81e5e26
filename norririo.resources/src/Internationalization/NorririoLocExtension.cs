/*
 * Extends the WPF localization extension so that whole resource dictionaries can be shown in a
 * culture other than the current one. ExtendedCultures is shared static state that maps a
 * dictionary name to its culture. GetLocalizedValue consults it for each key, and
 * AddOrSetPrintingLanguage fills it for the printing and countries dictionaries.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Markup;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;
using WPFLocalizeExtension.Providers;

namespace norririo.resources.Internationalization
{
    public class NorririoLocExtension : LocExtension
    {
        public static Dictionary<string, CultureInfo> ExtendedCultures { get; set; } = new Dictionary<string, CultureInfo>();
        public static string DefaultDictionary { get; set; } = "ui";

        public static TValue GetLocalizedValue<TValue>(string key)
        {
            var specificCulture = LocalizeDictionary.Instance.SpecificCulture;

            // The override applies only when the key resolves to an assembly dictionary key whose
            // dictionary is not DefaultDictionary and has an entry in ExtendedCultures. For
            // example, after AddOrSetPrintingLanguage with German, a printing key comes back in
            // German while ui keys follow the current culture.
            if (LocalizeDictionary.Instance.GetFullyQualifiedResourceKey(key, null) is FQAssemblyDictionaryKey targetKey
                && targetKey.Dictionary != DefaultDictionary
                && ExtendedCultures.TryGetValue(targetKey.Dictionary, out var customCulture))
            {
                specificCulture = customCulture;
            }

            return GetLocalizedValue<TValue>(key, specificCulture, null, null, null);
        }

        /// <summary>
        /// Use this to make texts on the printing dictionary non english
        /// </summary>
        /// <param name="info"></param>
        public static void AddOrSetPrintingLanguage(CultureInfo info)
        {
            // Existing entries are replaced, so the last call wins.
            ExtendedCultures["printing"] = info;
            ExtendedCultures["countries"] = info;
        }
    }
}
