using System.Globalization;
using norririo.resources.Internationalization;
using WPFLocalizeExtension.Extensions;

namespace norririo
{
    /// <summary>
    /// Resource lookups written on the key itself ("norririo.resources:ui:key".GetLocalizedValue&lt;string&gt;()).
    /// The class sits in the root namespace so every part under norririo reaches it. A key may be
    /// "assembly:dictionary:key", "dictionary:key" (assembly norririo.resources) or a bare key of
    /// the default dictionary (ui). A key without an entry comes back as null (default of T).
    /// </summary>
    public static class LocalizationExtensions
    {
        private const string DefaultAssembly = "norririo.resources";

        /// <summary>
        /// Without a culture the dictionary's own culture is used (printing and countries can be
        /// switched to the printing language, see NorririoLocExtension).
        /// </summary>
        public static T GetLocalizedValue<T>(this string key, CultureInfo culture = null)
        {
            var fullKey = Qualify(key);
            if (culture == null)
            {
                return NorririoLocExtension.GetLocalizedValue<T>(fullKey);
            }
            return LocExtension.GetLocalizedValue<T>(fullKey, culture, null, null, null);
        }

        public static string Localize(this string key)
        {
            return key.GetLocalizedValue<string>();
        }

        /// <summary>
        /// The text of key; the string it is called on stands in when key has no entry.
        /// </summary>
        public static string Localize(this string text, string key)
        {
            var value = key.Localize();
            return value == null || value == Qualify(key) ? text : value;
        }

        public static string LocExt(this string key)
        {
            return key.Localize();
        }

        public static string Translate(this string key)
        {
            return key.Localize();
        }

        private static string Qualify(string key)
        {
            if (key == null)
            {
                return null;
            }

            switch (key.Split(':').Length)
            {
                case 1:
                    return DefaultAssembly + ":" + NorririoLocExtension.DefaultDictionary + ":" + key;
                case 2:
                    return DefaultAssembly + ":" + key;
                default:
                    return key;
            }
        }
    }
}
