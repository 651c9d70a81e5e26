/*
 * Converts between .NET cultures and the program's enums for UI language, printing language and
 * definition federation, and from a federation to a tenant code or a definitions folder name.
 * Language is taken from the culture's two-letter code and the federation from the region at the
 * end of its name. Anything unmatched falls back to English, International or the World tenant.
 * The mappings do not round-trip exactly: de-AT gives German, and German gives back de-DE.
 */
using System.Globalization;

namespace norririo.resources
{
    /// <summary>
    /// Maps cultures to the program's language, printing language, definition federation and
    /// tenant, and back. Unknown cultures map to English and International.
    /// </summary>
    public static class LanguageHelper
    {
        public static UiLanguage ToUiLanguage(CultureInfo culture)
        {
            // A null culture yields null here and takes the default branch, so the result is
            // English.
            switch (culture?.TwoLetterISOLanguageName)
            {
                // Only the exact name de-CH is Swiss German; de-AT, de-LU and plain de all give
                // German.
                case "de": return culture.Name == "de-CH" ? UiLanguage.SwissGerman : UiLanguage.German;
                case "fr": return UiLanguage.French;
                case "it": return UiLanguage.Italian;
                // Norwegian Bokmål, Nynorsk and the generic Norwegian code all map to the one
                // Norwegian UI language.
                case "nb":
                case "nn":
                case "no": return UiLanguage.Norwegian;
                case "nl": return UiLanguage.Dutch;
                case "ru": return UiLanguage.Russian;
                case "sv": return UiLanguage.Swedish;
                case "sl": return UiLanguage.Slovenian;
                default: return UiLanguage.English;
            }
        }

        public static PrintingLanguage ToPrintingLanguage(CultureInfo culture)
        {
            // Croatian exists only as a printing language, so it is checked before the UI mapping.
            // ToUiLanguage would send hr-HR to English.
            if (culture?.TwoLetterISOLanguageName == "hr") return PrintingLanguage.Croatian;
            switch (ToUiLanguage(culture))
            {
                case UiLanguage.German: return PrintingLanguage.German;
                case UiLanguage.SwissGerman: return PrintingLanguage.SwissGerman;
                case UiLanguage.French: return PrintingLanguage.French;
                case UiLanguage.Italian: return PrintingLanguage.Italian;
                case UiLanguage.Norwegian: return PrintingLanguage.Norwegian;
                case UiLanguage.Dutch: return PrintingLanguage.Dutch;
                case UiLanguage.Russian: return PrintingLanguage.Russian;
                case UiLanguage.Swedish: return PrintingLanguage.Swedish;
                case UiLanguage.Slovenian: return PrintingLanguage.Slovenian;
                default: return PrintingLanguage.English;
            }
        }

        public static DefinitionFederation ToDefinitionFederation(CultureInfo culture)
        {
            string name = culture?.Name ?? "";
            // The region is the last two characters of a name at least five long. For example,
            // "fr-CH" gives "CH" and Switzerland. A bare "de" gives "" and so International.
            string region = name.Length >= 5 ? name.Substring(name.Length - 2) : "";
            switch (region)
            {
                case "DE": return DefinitionFederation.Germany;
                case "AT": return DefinitionFederation.Austria;
                case "LU": return DefinitionFederation.Luxembourg;
                case "CH": return DefinitionFederation.Switzerland;
                case "SE": return DefinitionFederation.Sweden;
                case "NO": return DefinitionFederation.Norway;
                case "NL": return DefinitionFederation.Netherlands;
                case "IN": return DefinitionFederation.India;
                // culture is non-null here because its name matched "BE". fr-BE gives the
                // Francophone federation, while nl-BE or de-BE fall to International.
                case "BE": return culture.TwoLetterISOLanguageName == "fr" ? DefinitionFederation.BelgiumFrancophone : DefinitionFederation.International;
                default: return DefinitionFederation.International;
            }
        }

        public static string ToTenantCode(DefinitionFederation federation)
        {
            switch (federation)
            {
                // The tenant code is the enum member's name as text.
                case DefinitionFederation.Germany: return TenantIdentifier.LANVITOR.ToString();
                case DefinitionFederation.Austria: return TenantIdentifier.OELV.ToString();
                case DefinitionFederation.Luxembourg: return TenantIdentifier.FLA.ToString();
                case DefinitionFederation.Switzerland:
                // Swiss para definitions share the Swiss tenant.
                case DefinitionFederation.SwissPara: return TenantIdentifier.GARNEMEX.ToString();
                case DefinitionFederation.Sweden: return TenantIdentifier.SFIF.ToString();
                case DefinitionFederation.Norway: return TenantIdentifier.NFIF.ToString();
                case DefinitionFederation.Netherlands: return TenantIdentifier.KNAU.ToString();
                case DefinitionFederation.India: return TenantIdentifier.AFI.ToString();
                case DefinitionFederation.BelgiumFrancophone: return TenantIdentifier.LBFA.ToString();
                default: return TenantIdentifier.World.ToString();
            }
        }

        public static CultureInfo ToCultureInfo(UiLanguage language)
        {
            switch (language)
            {
                case UiLanguage.German: return new CultureInfo("de-DE");
                case UiLanguage.SwissGerman: return new CultureInfo("de-CH");
                case UiLanguage.French: return new CultureInfo("fr-FR");
                case UiLanguage.Italian: return new CultureInfo("it-IT");
                case UiLanguage.Norwegian: return new CultureInfo("nb-NO");
                case UiLanguage.Dutch: return new CultureInfo("nl-NL");
                case UiLanguage.Russian: return new CultureInfo("ru-RU");
                case UiLanguage.Swedish: return new CultureInfo("sv-SE");
                case UiLanguage.Slovenian: return new CultureInfo("sl-SI");
                // English and any unlisted value give British English.
                default: return new CultureInfo("en-GB");
            }
        }

        public static CultureInfo ToCultureInfo(PrintingLanguage language)
        {
            switch (language)
            {
                case PrintingLanguage.German: return ToCultureInfo(UiLanguage.German);
                case PrintingLanguage.SwissGerman: return ToCultureInfo(UiLanguage.SwissGerman);
                case PrintingLanguage.French: return ToCultureInfo(UiLanguage.French);
                case PrintingLanguage.Italian: return ToCultureInfo(UiLanguage.Italian);
                case PrintingLanguage.Norwegian: return ToCultureInfo(UiLanguage.Norwegian);
                case PrintingLanguage.Dutch: return ToCultureInfo(UiLanguage.Dutch);
                case PrintingLanguage.Russian: return ToCultureInfo(UiLanguage.Russian);
                case PrintingLanguage.Swedish: return ToCultureInfo(UiLanguage.Swedish);
                case PrintingLanguage.Slovenian: return ToCultureInfo(UiLanguage.Slovenian);
                // Croatian has no UI counterpart, so its culture is built here directly.
                case PrintingLanguage.Croatian: return new CultureInfo("hr-HR");
                default: return ToCultureInfo(UiLanguage.English);
            }
        }

        public static string ToIsoString(this UiLanguage language)
        {
            // For example, SwissGerman gives de-CH and so "de".
            return ToCultureInfo(language).TwoLetterISOLanguageName;
        }

        /// <summary>
        /// Name of the definitions folder: "int-INT" for International, otherwise the federation's
        /// country with the language (Swiss and Luxembourg definitions follow the UI language).
        /// </summary>
        public static string ToCultureName(DefinitionFederation federation, UiLanguage language)
        {
            // The ISO code matters only for Luxembourg and Switzerland, whose folders follow the
            // UI language.
            string iso = ToIsoString(language);
            switch (federation)
            {
                case DefinitionFederation.Germany: return "de-DE";
                case DefinitionFederation.Austria: return "de-AT";
                // French gives fr-LU. Every other language, such as Italian, gives de-LU.
                case DefinitionFederation.Luxembourg: return (iso == "fr" ? "fr" : "de") + "-LU";
                case DefinitionFederation.Switzerland:
                // French or Italian keep their code (it-CH). Any other language, such as Swedish,
                // falls back to de-CH.
                case DefinitionFederation.SwissPara: return (iso == "fr" || iso == "it" ? iso : "de") + "-CH";
                case DefinitionFederation.Sweden: return "sv-SE";
                case DefinitionFederation.Norway: return "nb-NO";
                case DefinitionFederation.Netherlands: return "nl-NL";
                case DefinitionFederation.India: return "en-IN";
                case DefinitionFederation.BelgiumFrancophone: return "fr-BE";
                // International and any unlisted federation use the shared international folder.
                default: return "int-INT";
            }
        }
    }
}
