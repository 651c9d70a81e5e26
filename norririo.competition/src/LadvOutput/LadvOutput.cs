/*
 * Supplies a fixed table pairing Ladv event codes with Norririo event codes. The static
 * constructor fills eventcodeMap with LadvEventMapping rows in a set order, grouped by the first
 * letter of the Ladv code. The class offers no lookup method, so callers search the list
 * themselves. Each Ladv code appears in exactly one row, and apart from the eight WK rows, whose
 * Norririo code is empty, each Norririo code also appears once. A search in either direction
 * therefore finds at most one row for a non-empty code.
 */
using System.Collections.Generic;
namespace norririo.competition.LadvOutput
{
    /// <summary>
    /// Maps Ladv event codes to Norririo event codes for result exchange. The list is built once by the
    /// static constructor. It is a public field holding a mutable list, so any change made through
    /// it is seen by every caller for the rest of the process.
    /// </summary>
    public static class LadvEventMappingTable
    {
             /// <summary>
             /// The field is public and not readonly, so the field itself can be replaced as well
             /// as its contents; a caller that cached the old list would then search a different
             /// table.
             /// </summary>
             public static List<LadvEventMapping> eventcodeMap;
            /// <summary>
            /// Runs before the first use of the class, so eventcodeMap is filled by the time any
            /// caller reads it.
            /// </summary>
            static LadvEventMappingTable()
            {
                // Rows are appended in the order written below, which is the order any linear
                // search meets them.
                eventcodeMap = new List<LadvEventMapping>();
                // The A rows drop the leading A: ADM1 gives DM1, AHSTD gives HSTD.
                eventcodeMap.Add (new LadvEventMapping ("ADM1",	"DM1",	""));
                eventcodeMap.Add (new LadvEventMapping ("ADM2",	"DM2",	""));
                eventcodeMap.Add (new LadvEventMapping ("ADM3",	"DM3",	""));
                eventcodeMap.Add (new LadvEventMapping ("ADM4",	"DM4",	""));
                // ADMBU, ADMLA and ADMRE follow the same rule, giving DMBU, DMLA and DMRE.
                eventcodeMap.Add (new LadvEventMapping ("ADMBU",	"DMBU",	""));
                eventcodeMap.Add (new LadvEventMapping ("ADMLA",	"DMLA",	""));
                eventcodeMap.Add (new LadvEventMapping ("ADMRE",	"DMRE",	""));
                eventcodeMap.Add (new LadvEventMapping ("AHSTD",	"HSTD",	""));
                eventcodeMap.Add (new LadvEventMapping ("ASTD",	"STD",	""));
                // The B rows map to Norririo codes starting with R: BL100 gives R100, BS10K gives R10S,
                // BX4X1 gives R4X1. BKEUL gives RKLE rather than following that pattern.
                eventcodeMap.Add (new LadvEventMapping ("BKEUL",	"RKLE",	""));
                // The BL rows swap BL for R and keep the rest: BL1K5 gives R1K5, BL10K gives R10K.
                eventcodeMap.Add (new LadvEventMapping ("BL100",	"R100",	""));
                eventcodeMap.Add (new LadvEventMapping ("BL10K",	"R10K",	""));
                eventcodeMap.Add (new LadvEventMapping ("BL1K5",	"R1K5",	""));
                eventcodeMap.Add (new LadvEventMapping ("BL200",	"R200",	""));
                eventcodeMap.Add (new LadvEventMapping ("BL3K0",	"R3K0",	""));
                eventcodeMap.Add (new LadvEventMapping ("BL400",	"R400",	""));
                eventcodeMap.Add (new LadvEventMapping ("BL5K0",	"R5K0",	""));
                eventcodeMap.Add (new LadvEventMapping ("BL800",	"R800",	""));
                // BS10K gives R10S while BL10K gives R10K, so the two codes differ only in the
                // last character.
                eventcodeMap.Add (new LadvEventMapping ("BS10K",	"R10S",	""));
                // BSMAR and the BT rows drop their two letters before the R is added: BSMAR gives
                // RMAR, BTDIS gives RDIS, BTKUG gives RKUG.
                eventcodeMap.Add (new LadvEventMapping ("BSMAR",	"RMAR",	""));
                eventcodeMap.Add (new LadvEventMapping ("BTDIS",	"RDIS",	""));
                eventcodeMap.Add (new LadvEventMapping ("BTKUG",	"RKUG",	""));
                eventcodeMap.Add (new LadvEventMapping ("BTSPE",	"RSPE",	""));
                // BX4X1 keeps an upper-case X in R4X1, unlike the X block below, where X4X1 gives
                // 4x1.
                eventcodeMap.Add (new LadvEventMapping ("BX4X1",	"R4X1",	""));
                eventcodeMap.Add (new LadvEventMapping ("BX4X4",	"R4X4",	""));
                // The GB rows move the number to the front and keep one G: GB1 gives 1G, GB50
                // gives 50G.
                eventcodeMap.Add (new LadvEventMapping ("GB1",	"1G",	""));
                eventcodeMap.Add (new LadvEventMapping ("GB10",	"10G",	""));
                eventcodeMap.Add (new LadvEventMapping ("GB2",	"2G",	""));
                eventcodeMap.Add (new LadvEventMapping ("GB20",	"20G",	""));
                eventcodeMap.Add (new LadvEventMapping ("GB3",	"3G",	""));
                eventcodeMap.Add (new LadvEventMapping ("GB5",	"5G",	""));
                eventcodeMap.Add (new LadvEventMapping ("GB50",	"50G",	""));
                // The GS rows move the number to the front. Without a trailing M the result ends
                // in GS, as GS10 gives 10GS; with one it ends in GM, as GS10M gives 10GM.
                eventcodeMap.Add (new LadvEventMapping ("GS1",	"1GS",	""));
                eventcodeMap.Add (new LadvEventMapping ("GS10",	"10GS",	""));
                // Each GS M row sits right after its plain row, so the order follows the code text
                // rather than the number: GS10M comes between GS10 and GS1M.
                eventcodeMap.Add (new LadvEventMapping ("GS10M",	"10GM",	""));
                eventcodeMap.Add (new LadvEventMapping ("GS1M",	"1GM",	""));
                eventcodeMap.Add (new LadvEventMapping ("GS2",	"2GS",	""));
                eventcodeMap.Add (new LadvEventMapping ("GS20",	"20GS",	""));
                eventcodeMap.Add (new LadvEventMapping ("GS20M",	"20GM",	""));
                eventcodeMap.Add (new LadvEventMapping ("GS2M",	"2GM",	""));
                eventcodeMap.Add (new LadvEventMapping ("GS3",	"3GS",	""));
                eventcodeMap.Add (new LadvEventMapping ("GS30",	"30GS",	""));
                eventcodeMap.Add (new LadvEventMapping ("GS30M",	"30GM",	""));
                eventcodeMap.Add (new LadvEventMapping ("GS3M",	"3GM",	""));
                eventcodeMap.Add (new LadvEventMapping ("GS5",	"5GS",	""));
                eventcodeMap.Add (new LadvEventMapping ("GS50",	"50GS",	""));
                eventcodeMap.Add (new LadvEventMapping ("GS50M",	"50GM",	""));
                eventcodeMap.Add (new LadvEventMapping ("GS5M",	"5GM",	""));
                // The H moves behind the number: H50 gives 50H, H1K5 gives 1K5H. H30 gives 30MH,
                // as 30H is H300.
                eventcodeMap.Add (new LadvEventMapping ("H100",	"10H",	""));
                // For three-digit distances the last digit is dropped, so H110 gives 11H, H100
                // gives 10H and H400 gives 40H. Codes with a K keep all their characters, as H2K0
                // gives 2K0H.
                eventcodeMap.Add (new LadvEventMapping ("H110",	"11H",	""));
                eventcodeMap.Add (new LadvEventMapping ("H1K5",	"1K5H",	""));
                eventcodeMap.Add (new LadvEventMapping ("H200",	"20H",	""));
                eventcodeMap.Add (new LadvEventMapping ("H2K0",	"2K0H",	""));
                eventcodeMap.Add (new LadvEventMapping ("H30",	"30MH",	""));
                eventcodeMap.Add (new LadvEventMapping ("H300",	"30H",	""));
                eventcodeMap.Add (new LadvEventMapping ("H3K0",	"3K0H",	""));
                eventcodeMap.Add (new LadvEventMapping ("H400",	"40H",	""));
                eventcodeMap.Add (new LadvEventMapping ("H50",	"50H",	""));
                eventcodeMap.Add (new LadvEventMapping ("H60",	"60H",	""));
                eventcodeMap.Add (new LadvEventMapping ("H80",	"80H",	""));
                // Dropping the L leaves three-character codes as they are, so L100 gives 100.
                // Two-digit ones gain an M, so L30 gives 30M. Every Norririo code in this block
                // therefore has at least three characters.
                eventcodeMap.Add (new LadvEventMapping ("L100",	"100",	""));
                // Codes with a K keep their form, so L10K gives 10K and L1K0 gives 1K0.
                eventcodeMap.Add (new LadvEventMapping ("L10K",	"10K",	""));
                eventcodeMap.Add (new LadvEventMapping ("L150",	"150",	""));
                eventcodeMap.Add (new LadvEventMapping ("L1K0",	"1K0",	""));
                eventcodeMap.Add (new LadvEventMapping ("L1K5",	"1K5",	""));
                eventcodeMap.Add (new LadvEventMapping ("L200",	"200",	""));
                eventcodeMap.Add (new LadvEventMapping ("L2K0",	"2K0",	""));
                // The MEI rows also just drop the L: L2MEI gives 2MEI, LMEI gives MEI.
                eventcodeMap.Add (new LadvEventMapping ("L2MEI",	"2MEI",	""));
                eventcodeMap.Add (new LadvEventMapping ("L30",	"30M",	""));
                eventcodeMap.Add (new LadvEventMapping ("L300",	"300",	""));
                eventcodeMap.Add (new LadvEventMapping ("L3K0",	"3K0",	""));
                eventcodeMap.Add (new LadvEventMapping ("L400",	"400",	""));
                eventcodeMap.Add (new LadvEventMapping ("L50",	"50M",	""));
                eventcodeMap.Add (new LadvEventMapping ("L500",	"500",	""));
                eventcodeMap.Add (new LadvEventMapping ("L5K0",	"5K0",	""));
                eventcodeMap.Add (new LadvEventMapping ("L60",	"60M",	""));
                eventcodeMap.Add (new LadvEventMapping ("L600",	"600",	""));
                eventcodeMap.Add (new LadvEventMapping ("L75",	"75M",	""));
                eventcodeMap.Add (new LadvEventMapping ("L80",	"80M",	""));
                eventcodeMap.Add (new LadvEventMapping ("L800",	"800",	""));
                eventcodeMap.Add (new LadvEventMapping ("LMEI",	"MEI",	""));
                // Every Norririo code in the table has at most four characters. Where the usual pattern
                // would give five, a shorter form is used: M3KM gives 3-KM, but M10KM gives 10-M,
                // and MW5KM gives W5-M. The MBL rows just lose the M, as MBLB gives BLB.
                eventcodeMap.Add (new LadvEventMapping ("M10K",	"10-K",	""));
                eventcodeMap.Add (new LadvEventMapping ("M10KM",	"10-M",	""));
                // The M rows turn M, digits and K into digits, a hyphen and K, with a trailing M
                // kept: M4K gives 4-K, M4KM gives 4-KM.
                eventcodeMap.Add (new LadvEventMapping ("M3K",	"3-K",	""));
                eventcodeMap.Add (new LadvEventMapping ("M3KM",	"3-KM",	""));
                eventcodeMap.Add (new LadvEventMapping ("M4K",	"4-K",	""));
                eventcodeMap.Add (new LadvEventMapping ("M4KM",	"4-KM",	""));
                eventcodeMap.Add (new LadvEventMapping ("M5K",	"5-K",	""));
                eventcodeMap.Add (new LadvEventMapping ("M5KM",	"5-KM",	""));
                eventcodeMap.Add (new LadvEventMapping ("M6K",	"6-K",	""));
                eventcodeMap.Add (new LadvEventMapping ("M6KM",	"6-KM",	""));
                eventcodeMap.Add (new LadvEventMapping ("M7K",	"7-K",	""));
                eventcodeMap.Add (new LadvEventMapping ("M7KM",	"7-KM",	""));
                eventcodeMap.Add (new LadvEventMapping ("M8KM",	"8-KM",	""));
                eventcodeMap.Add (new LadvEventMapping ("M9K",	"9-K",	""));
                eventcodeMap.Add (new LadvEventMapping ("M9KM",	"9-KM",	""));
                eventcodeMap.Add (new LadvEventMapping ("MBLB",	"BLB",	""));
                eventcodeMap.Add (new LadvEventMapping ("MBLL",	"BLL",	""));
                eventcodeMap.Add (new LadvEventMapping ("MBLM",	"BLM",	""));
                eventcodeMap.Add (new LadvEventMapping ("MBLS",	"BLS",	""));
                eventcodeMap.Add (new LadvEventMapping ("MBLW",	"BLW",	""));
                // MW5K gives W5-K, so the W stays ahead of the number.
                eventcodeMap.Add (new LadvEventMapping ("MW5K",	"W5-K",	""));
                eventcodeMap.Add (new LadvEventMapping ("MW5KM",	"W5-M",	""));
                // The S rows move the number forward. Without a trailing M the K becomes S, as
                // S10K gives 10S; with a trailing M the K is dropped and the M kept, as S10KM
                // gives 10M.
                eventcodeMap.Add (new LadvEventMapping ("S100K",	"100S",	""));
                // S100KM gives 100M, so a prefix match on 10M would also hit 100M; only whole-code
                // comparison tells them apart from L100's 100 and S10KM's 10M.
                eventcodeMap.Add (new LadvEventMapping ("S100KM",	"100M",	""));
                eventcodeMap.Add (new LadvEventMapping ("S10K",	"10S",	""));
                eventcodeMap.Add (new LadvEventMapping ("S10KM",	"10M",	""));
                eventcodeMap.Add (new LadvEventMapping ("S15K",	"15S",	""));
                eventcodeMap.Add (new LadvEventMapping ("S15KM",	"15M",	""));
                eventcodeMap.Add (new LadvEventMapping ("S20K",	"20S",	""));
                eventcodeMap.Add (new LadvEventMapping ("S20KM",	"20M",	""));
                eventcodeMap.Add (new LadvEventMapping ("S25K",	"25S",	""));
                eventcodeMap.Add (new LadvEventMapping ("S25KM",	"25M",	""));
                eventcodeMap.Add (new LadvEventMapping ("S3K",	"3S",	""));
                eventcodeMap.Add (new LadvEventMapping ("S3KM",	"3M",	""));
                eventcodeMap.Add (new LadvEventMapping ("S5K",	"5S",	""));
                eventcodeMap.Add (new LadvEventMapping ("S5KM",	"5M",	""));
                // S7K5 keeps its K, giving 7K5S, because the number itself contains the K and only
                // the S moves.
                eventcodeMap.Add (new LadvEventMapping ("S7K5",	"7K5S",	""));
                eventcodeMap.Add (new LadvEventMapping ("S7K5M",	"7K5M",	""));
                // The named S rows drop the S and keep any trailing M: SBRG gives BRG, SBRGM gives
                // BRGM, SHAL gives HAL.
                eventcodeMap.Add (new LadvEventMapping ("SBRG",	"BRG",	""));
                eventcodeMap.Add (new LadvEventMapping ("SBRGM",	"BRGM",	""));
                // The SCR rows are lengthened instead: SCR gives CROS, SCRK gives CROK, SCRL gives
                // CROL.
                eventcodeMap.Add (new LadvEventMapping ("SCR",	"CROS",	""));
                eventcodeMap.Add (new LadvEventMapping ("SCRK",	"CROK",	""));
                eventcodeMap.Add (new LadvEventMapping ("SCRL",	"CROL",	""));
                eventcodeMap.Add (new LadvEventMapping ("SHAL",	"HAL",	""));
                eventcodeMap.Add (new LadvEventMapping ("SHALM",	"HALM",	""));
                eventcodeMap.Add (new LadvEventMapping ("SMAR",	"MAR",	""));
                eventcodeMap.Add (new LadvEventMapping ("SMARM",	"MARM",	""));
                eventcodeMap.Add (new LadvEventMapping ("SVOL",	"VOL",	""));
                eventcodeMap.Add (new LadvEventMapping ("SVOLM",	"VOLM",	""));
                // The T rows drop the T: TDIS gives DIS, TKUG gives KUG.
                eventcodeMap.Add (new LadvEventMapping ("TBAL",	"BAL",	""));
                eventcodeMap.Add (new LadvEventMapping ("TDIS",	"DIS",	""));
                eventcodeMap.Add (new LadvEventMapping ("TDRE",	"DRE",	""));
                eventcodeMap.Add (new LadvEventMapping ("TGEW",	"GEW",	""));
                eventcodeMap.Add (new LadvEventMapping ("THAM",	"HAM",	""));
                eventcodeMap.Add (new LadvEventMapping ("THOC",	"HOC",	""));
                eventcodeMap.Add (new LadvEventMapping ("TKRI",	"KRI",	""));
                eventcodeMap.Add (new LadvEventMapping ("TKUG",	"KUG",	""));
                // TSBAL and TSLBAL do not follow that rule: TSBAL gives SCH, not SBAL, and TSLBAL
                // gives SBA.
                eventcodeMap.Add (new LadvEventMapping ("TSBAL",	"SCH",	""));
                eventcodeMap.Add (new LadvEventMapping ("TSLBAL",	"SBA",	""));
                eventcodeMap.Add (new LadvEventMapping ("TSPE",	"SPE",	""));
                eventcodeMap.Add (new LadvEventMapping ("TSTA",	"STA",	""));
                eventcodeMap.Add (new LadvEventMapping ("TSTE",	"STE",	""));
                eventcodeMap.Add (new LadvEventMapping ("TSTW",	"STW",	""));
                eventcodeMap.Add (new LadvEventMapping ("TWEI",	"WEI",	""));
                eventcodeMap.Add (new LadvEventMapping ("TWEZ",	"WEZ",	""));
                // The WK rows carry no Norririo code.
                eventcodeMap.Add (new LadvEventMapping ("WK1J",	"",	""));
                // All eight WK rows share the empty code, so a search by Norririo code cannot tell
                // them apart, and one that takes the first match would always return WK1J.
                eventcodeMap.Add (new LadvEventMapping ("WK1M",	"",	""));
                eventcodeMap.Add (new LadvEventMapping ("WK2J",	"",	""));
                eventcodeMap.Add (new LadvEventMapping ("WK2M",	"",	""));
                eventcodeMap.Add (new LadvEventMapping ("WK3J",	"",	""));
                eventcodeMap.Add (new LadvEventMapping ("WK3M",	"",	""));
                eventcodeMap.Add (new LadvEventMapping ("WK4J",	"",	""));
                eventcodeMap.Add (new LadvEventMapping ("WK4M",	"",	""));
                // Relay Norririo codes use a lower-case x while the Ladv codes use X, so X4X1 gives
                // 4x1. A case-sensitive comparison has to keep that.
                eventcodeMap.Add (new LadvEventMapping ("X3X1",	"3x1",	""));
                eventcodeMap.Add (new LadvEventMapping ("X3X8",	"3x8",	""));
                eventcodeMap.Add (new LadvEventMapping ("X4X1",	"4x1",	""));
                // X4X15 gives the four-character 4x15, so relay codes are not fixed at three
                // characters.
                eventcodeMap.Add (new LadvEventMapping ("X4X15",	"4x15",	""));
                eventcodeMap.Add (new LadvEventMapping ("X4X2",	"4x2",	""));
                eventcodeMap.Add (new LadvEventMapping ("X4X4",	"4x4",	""));
                eventcodeMap.Add (new LadvEventMapping ("X4X5",	"4x5",	""));
                eventcodeMap.Add (new LadvEventMapping ("X4X6",	"4x6",	""));
                eventcodeMap.Add (new LadvEventMapping ("X4X7",	"4x7",	""));
                eventcodeMap.Add (new LadvEventMapping ("X4X8",	"4x8",	""));
                eventcodeMap.Add (new LadvEventMapping ("X6X5",	"6x5",	""));
                // The named X rows drop the X: XMARS gives MARS, XOLY gives OLY.
                eventcodeMap.Add (new LadvEventMapping ("XMARS",	"MARS",	""));
                eventcodeMap.Add (new LadvEventMapping ("XOLY",	"OLY",	""));
                eventcodeMap.Add (new LadvEventMapping ("XPEN",	"PEN",	""));
                eventcodeMap.Add (new LadvEventMapping("XSWE","SWE",""));
            }
    }
    /// <summary>
    /// One Ladv code, its Norririo code and a name. The parameterless constructor leaves all three null,
    /// unlike the table rows, which always set Name.
    /// </summary>
    public class LadvEventMapping
    {
        /// <summary>
        /// Stores the three arguments unchanged, including null or empty values; in the table, Name
        /// is passed as an empty string in every row.
        /// </summary>
        public LadvEventMapping(string ladv, string norririo, string name)
        {
            this.Ladv = ladv;
            this.Norririo = norririo;
            this.Name = name;
        }
        public LadvEventMapping() { }
        /// <summary>
        /// All three properties have public setters, so rows in the shared table can be altered by
        /// any caller.
        /// </summary>
        public string Ladv { get; set; }
        public string Norririo { get; set; }
        public string Name { get; set; }

    }
}
