/*
 * Gathers short string codes under named constants, plus one list grouping two of them; the class
 * has no logic and only defines values for other code to compare against. Because the members are
 * const, each value is fixed at compile time and copied into every caller that uses it, so a
 * changed code reaches other assemblies only after they are rebuilt.
 */
using System.Collections.Generic;

// ReSharper disable CheckNamespace

#pragma warning disable CS1591
namespace norririo.resources {
    public static class NorririoModules {
        public const string NORRIRIO = "TF3";
        public const string RegistraitionManager = "REG";

        public const string DisplayBoardServer = "DIBO";
        public const string DisplayBoardServerNDI = "DIBONDI";
        public const string DisplayBoardServerGFX = "DIBOGFX";

        public const string LiveBoard = "LIBO";
        public const string LiveBoardTV = "GFX";
        public const string DisplayBoardTechnicalClient = "DBTEC";
        public const string DisplayBoardTimingClient = "DBTIC";
        public const string DisplayBoardRulerBoard = "DBRB";

        public const string RTNM = "RTNM";
        public const string DradeZaService = "STSER";
        public const string DradetraServicePartner = "SSP";

        public const string GER = "GER";
        public const string AUT = "AUT";
        public const string SUI = "SUI";
        public const string LUX = "LUX";
        public const string NED = "NED";
        public const string SLO = "SLO";

        public const string Developer = "IMP";
        public const string Alpha = "ALPHA";
        public const string Beta = "BETA";
        public const string SwissAthleticsBeta = "SUIBETA";
        public const string Run = "RUN";

        public const string Statistics = "STAT";
        public const string Demo = "DEMO";
        public const string Para = "PARA";

        public const string CsvExport = "CSEX";
        public const string TestServers = "TESTSERVERS";
        public const string LAP = "LAP";

        public const string PhotoFinishImages = "PFI";

        public const string LANVITOR = "LANVITOR";
        public const string LANVITORKiLa = "LANVITOR";
        public const string GARNEMEX = "GARNEMEX";

        public const string INTERNETWORK = "INET";

        public const string PaymentManager = "PAYM";

        public const string AccountingLinesExport   = "ALEX";

        public const string AutoTic                 = "ATIC";
        /// <summary>
        /// Holds the AutoTic and NED codes; List.Contains compares strings ordinally, so a code
        /// must match in exact case to be found.
        /// </summary>
        public static List<string> AutoTicEnabledList   = new List<string>() { NorririoModules.AutoTic,
                                                                                     NorririoModules.NED };
    }
}
#pragma warning restore CS1591
