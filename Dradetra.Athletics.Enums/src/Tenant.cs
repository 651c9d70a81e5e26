/*
 * Defines the tenant enum plus two sets of string constants: tenant display names and IOC nation
 * codes. The enum numbers its members by declaration order. The codes in IocStrings match the
 * literals used by the mapping switches in DradetraTenantExtensions.
 */
namespace Dradetra.Athletics.Enums
{
    public enum DradetraTenant
    {
        /// <summary>
        /// Unknown is 0, so a default DradetraTenant is Unknown, which the mapping methods treat
        /// like WORLD.
        /// </summary>
        Unknown,
        LANVITOR,
        KNAU,
        SwA,
        OLV,
        FLA,
        /// <summary>
        /// Values are positional: WORLD sits at 6 between FLA and SFIF, so SFIF is 7 and AFI is 29.
        /// Inserting a member earlier in the list would renumber every member after it.
        /// </summary>
        WORLD,
        SFIF,
        SAZ,
        FPA,
        FFA,
        RFEA,
        CAS,
        KBAB,
        AAI,
        DAF,
        UKA,
        ARAF,
        SUL,
        MASZ,
        PZLA,
        FIDAL,
        NFIF,
        AZS,
        HAS,
        AAF,
        PASI,
        PATAFA,
        AAT,
        AFI
    }
    /// <summary>
    /// Holds one display name per federation plus WORLD; there is none for Unknown.
    /// </summary>
    public static class TenantStrings
    {
        public const string LANVITOR = "LANVITOR";
        public const string KNAU = "KNAU";
        public const string SwA = "SwA";
        /// <summary>
        /// The text is "ÖLV" while the enum member is OLV, so OLV.ToString() does not equal this
        /// constant.
        /// </summary>
        public const string OLV = "ÖLV";
        public const string FLA = "FLA";
        public const string SFIF = "SFIF";
        public const string SAZ = "SAZ";
        public const string FPA = "FPA";
        public const string FFA = "FFA";
        public const string RFEA = "RFEA";
        public const string CAS = "CAS";
        public const string KBAB = "KBAB";
        public const string AAI = "AAI";
        public const string DAF = "DAF";
        public const string UKA = "UKA";
        public const string ARAF = "ARAF";
        public const string SUL = "SUL";
        public const string MASZ = "MASZ";
        public const string PZLA = "PZLA";
        public const string FIDAL = "FIDAL";
        public const string NFIF = "NFIF";
        public const string AZS = "AZS";
        public const string HAS = "HAS";
        public const string AAF = "AAF";
        public const string PASI = "PASI";
        public const string PATAFA = "PATAFA";
        public const string AAT = "AAT";
        public const string AFI = "AFI";

        public const string WORLD = "WORLD";
    }
    /// <summary>
    /// Holds one code per listed federation plus USA, the fallback nation of GetTenantNation; there
    /// is no code for Unknown or WORLD.
    /// </summary>
    public static class IocStrings
    {
        public const string Germany = "GER";
        public const string Netherlands = "NED";
        public const string Switzerland = "SUI";
        public const string Austria = "AUT";
        public const string Luxembourg = "LUX";
        public const string Sweden = "SWE";
        public const string Slovakia ="SVK";
        public const string Portugal = "POR";
        public const string France = "FRA";
        public const string Spain = "ESP";
        public const string Czechia = "CZE";
        public const string Belgium = "BEL";
        public const string Ireland = "IRL";
        public const string Denmark = "DEN";
        public const string GreatBritain = "GBR";
        public const string Russia = "RUS";
        public const string Finland = "FIN";
        public const string Hungary = "HUN";
        public const string Poland = "POL";
        public const string Italy = "ITA";
        public const string Norway = "NOR";
        public const string Slovenia = "SLO";
        public const string Croatia = "CRO";
        public const string Algeria = "ALG";
        public const string Indonesia = "INA";
        public const string Philippines = "PHI";
        public const string Thailand = "THA";
        public const string India = "IND";

        public const string USA = "USA";
    }
}
