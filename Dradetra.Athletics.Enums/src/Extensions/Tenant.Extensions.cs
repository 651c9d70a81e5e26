/*
 * Translates between IOC three-letter nation codes, DradetraTenant values and the .NET culture
 * used for each tenant. GetTenant maps a code to a tenant, GetTenantNation maps a tenant back to
 * its code, and GetTenantCulture picks a culture; each uses its own switch with no shared state.
 * All three switches list the same 28 federations, so a new tenant needs a case in each. Anything
 * unmatched ends in a fallback: WORLD, "USA" or the invariant culture.
 */
namespace Dradetra.Athletics.Enums.Extensions
{
    public static class DradetraTenantExtensions
    {
         /// <summary>
         /// Declared without this, so it is called as DradetraTenantExtensions.GetTenant(code)
         /// rather than on a string instance.
         /// </summary>
         public static DradetraTenant GetTenant(string iocString)
        {
            // The string switch compares exactly and case-sensitively: "NED" gives KNAU, while
            // "ned", " NED" or a null string fall to default and give WORLD.
            switch (iocString)
            {
                case "GER":
                    return DradetraTenant.LANVITOR;
                case "NED":
                    return DradetraTenant.KNAU;
                case "SUI":
                    return DradetraTenant.SwA;
                case "AUT":
                    return DradetraTenant.OLV;
                case "LUX":
                    return DradetraTenant.FLA;
                case "SWE":
                    return DradetraTenant.SFIF;
                case "SVK":
                    return DradetraTenant.SAZ;
                case "POR":
                    return DradetraTenant.FPA;
                case "FRA":
                    return DradetraTenant.FFA;
                case "ESP":
                    return DradetraTenant.RFEA;
                case "CZE":
                    return DradetraTenant.CAS;
                case "BEL":
                    return DradetraTenant.KBAB;
                case "IRL":
                    return DradetraTenant.AAI;
                case "DEN":
                    return DradetraTenant.DAF;
                case "GBR":
                    return DradetraTenant.UKA;
                case "RUS":
                    return DradetraTenant.ARAF;
                case "FIN":
                    return DradetraTenant.SUL;
                case "HUN":
                    return DradetraTenant.MASZ;
                case "POL":
                    return DradetraTenant.PZLA;
                case "ITA":
                    return DradetraTenant.FIDAL;
                case "NOR":
                    return DradetraTenant.NFIF;
                case "SLO":
                    return DradetraTenant.AZS;
                case "CRO":
                    return DradetraTenant.HAS;
                case "ALG":
                    return DradetraTenant.AAF;
                case "INA":
                    return DradetraTenant.PASI;
                case "PHI":
                    return DradetraTenant.PATAFA;
                case "THA":
                    return DradetraTenant.AAT;
                case "IND":
                    return DradetraTenant.AFI;
                // Every unlisted code, "USA" included, maps to WORLD, never to Unknown.
                default:
                    return DradetraTenant.WORLD;
            }
        }
        /// <summary>
        /// Inverse of GetTenant for the 28 listed tenants, so GetTenant(t.GetTenantNation())
        /// returns t for each of them.
        /// </summary>
        public static string GetTenantNation(this DradetraTenant tenant)
        {
            switch (tenant)
            {
                case DradetraTenant.LANVITOR:
                    return "GER";
                case DradetraTenant.KNAU:
                    return "NED";
                case DradetraTenant.SwA:
                    return "SUI";
                case DradetraTenant.OLV:
                    return "AUT";
                case DradetraTenant.FLA:
                    return "LUX";
                case DradetraTenant.SFIF:
                    return "SWE";
                case DradetraTenant.SAZ:
                    return "SVK";
                case DradetraTenant.FPA:
                    return "POR";
                case DradetraTenant.FFA:
                    return "FRA";
                case DradetraTenant.RFEA:
                    return "ESP";
                case DradetraTenant.CAS:
                    return "CZE";
                case DradetraTenant.KBAB:
                    return "BEL";
                case DradetraTenant.AAI:
                    return "IRL";
                case DradetraTenant.DAF:
                    return "DEN";
                case DradetraTenant.UKA:
                    return "GBR";
                case DradetraTenant.ARAF:
                    return "RUS";
                case DradetraTenant.SUL:
                    return "FIN";
                case DradetraTenant.MASZ:
                    return "HUN";
                case DradetraTenant.PZLA:
                    return "POL";
                case DradetraTenant.FIDAL:
                    return "ITA";
                case DradetraTenant.NFIF:
                    return "NOR";
                case DradetraTenant.AZS:
                    return "SLO";
                case DradetraTenant.HAS:
                    return "CRO";
                case DradetraTenant.AAF:
                    return "ALG";
                case DradetraTenant.PASI:
                    return "INA"; //Indonesia
                case DradetraTenant.PATAFA:
                    return "PHI";
                case DradetraTenant.AAT:
                    return "THA";
                case DradetraTenant.AFI:
                    return "IND";
                // WORLD and Unknown both land here; "USA" then maps back to WORLD, so Unknown does
                // not survive a round trip through the two methods.
                default:
                    return "USA";
            }
        }

        /// <summary>
        /// Returns a new CultureInfo from CreateSpecificCulture on each call instead of a shared
        /// instance; the culture decides number and date formatting for the tenant.
        /// </summary>
        public static System.Globalization.CultureInfo GetTenantCulture(this DradetraTenant tenant)
        {
            switch (tenant)
            {
                case DradetraTenant.LANVITOR:
                    // Worked example: 6.53 formatted with this culture reads "6,53", because de-DE
                    // uses a comma as its decimal separator.
                    return System.Globalization.CultureInfo.CreateSpecificCulture("de-DE");
                case DradetraTenant.KNAU:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("nl-NL");
                case DradetraTenant.SwA:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("de-CH");
                case DradetraTenant.OLV:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("de-AT");
                case DradetraTenant.FLA:
                    // Luxembourg gets a French-language culture, while Belgium below gets a
                    // Dutch-language one.
                    return System.Globalization.CultureInfo.CreateSpecificCulture("fr-LU");
                case DradetraTenant.SFIF:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("sv-SE");
                case DradetraTenant.SAZ:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("sk-SK");
                case DradetraTenant.FPA:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("pt-PT");
                case DradetraTenant.FFA:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("fr-FR");
                case DradetraTenant.RFEA:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("es-ES");
                case DradetraTenant.CAS:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("cs-CZ");
                case DradetraTenant.KBAB:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("nl-BE");
                case DradetraTenant.AAI:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("en-IE");
                case DradetraTenant.DAF:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("da-DK");
                case DradetraTenant.UKA:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");
                case DradetraTenant.ARAF:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("ru-RU");
                case DradetraTenant.SUL:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("fi-FI");
                case DradetraTenant.MASZ:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("hu-HU");
                case DradetraTenant.PZLA:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("pl-PL");
                case DradetraTenant.FIDAL:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("it-IT");
                case DradetraTenant.NFIF:
                    // Norway uses the Nynorsk culture name nn-NO.
                    return System.Globalization.CultureInfo.CreateSpecificCulture("nn-NO");
                case DradetraTenant.AZS:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("sl-SI");
                case DradetraTenant.HAS:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("hr-HR");
                case DradetraTenant.AAF:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("ar-DZ");
                case DradetraTenant.PASI:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("id-ID");
                case DradetraTenant.PATAFA:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("en-PH");
                case DradetraTenant.AAT:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("th-TH");
                case DradetraTenant.AFI:
                    return System.Globalization.CultureInfo.CreateSpecificCulture("hi-IN");
                // Tenants without a case, WORLD and Unknown, format with the invariant culture, so
                // 6.53 stays "6.53".
                default:
                    return System.Globalization.CultureInfo.InvariantCulture;
            }
        }
    }
}
