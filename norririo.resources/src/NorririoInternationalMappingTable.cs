/*
 * Holds one process-wide list that pairs each national event code with its international
 * counterpart. The static constructor builds the list once, the first time the table is touched.
 * Each NorririoInternationalMapping is a mutable pair of strings, so any caller can change the
 * list and its rows after start-up. Many rows map a code to itself, which is not the same as
 * having no row: a code missing from the list has no translation in either direction. The list
 * only stores pairs; how a code is searched, and which side counts as the key, is up to the
 * callers.
 */
using System.Collections.Generic;

namespace norririo.resources
{
  public static class NorririoInternationalMappingTable
  {
    /// <summary>
    /// Public and not readonly, so code elsewhere can add, remove or reorder rows, or replace the
    /// whole list, and every later reader sees the change. List&lt;T&gt; does not reject a second
    /// row with the same National value. If one is added, which row wins depends on how the caller
    /// searches; a first-match search returns whichever row was inserted earlier.
    /// </summary>
    public static List<NorririoInternationalMapping> eventcodeMap;

    /// <summary>
    /// Runs once per application domain, before the first access to eventcodeMap, so readers always
    /// see the filled list. If any Add here threw, the type would fail to initialise and every
    /// later access would throw TypeInitializationException.
    /// </summary>
    static NorririoInternationalMappingTable()
    {
      // Rows are appended in source order, and that order is the list's index order; nothing sorts
      // them, so a first-match search favours earlier rows.
      eventcodeMap = new List<NorririoInternationalMapping>();
      // An identity row: both sides hold the same string, so translating "30M" in either direction
      // returns "30M".
      eventcodeMap.Add(new NorririoInternationalMapping("30M", "30M"));
      // A renaming row: "SPE" on the national side becomes "JT" on the international side, and
      // "JT" found on the international side leads back to "SPE".
      eventcodeMap.Add(new NorririoInternationalMapping("SPE", "JT"));
      eventcodeMap.Add(new NorririoInternationalMapping("BAL", "BAL"));
      eventcodeMap.Add(new NorririoInternationalMapping("SCH", "SCH"));
      eventcodeMap.Add(new NorririoInternationalMapping("SBA", "SBA"));
      eventcodeMap.Add(new NorririoInternationalMapping("VBA", "VBA"));
      eventcodeMap.Add(new NorririoInternationalMapping("STE", "STE"));
      eventcodeMap.Add(new NorririoInternationalMapping("GEW", "WT"));
      eventcodeMap.Add(new NorririoInternationalMapping("VOR", "VOR"));
      eventcodeMap.Add(new NorririoInternationalMapping("KE2", "KE2"));
      eventcodeMap.Add(new NorririoInternationalMapping("KE5", "CT"));
      eventcodeMap.Add(new NorririoInternationalMapping("KLSPRI", "KLSPRI"));
      eventcodeMap.Add(new NorririoInternationalMapping("KLHIND", "KLHIND"));
      eventcodeMap.Add(new NorririoInternationalMapping("KLSTF", "KLSTF"));
      eventcodeMap.Add(new NorririoInternationalMapping("KLDL", "KLDL"));
      eventcodeMap.Add(new NorririoInternationalMapping("KLWEI", "KLWEI"));
      eventcodeMap.Add(new NorririoInternationalMapping("KLHOC", "KLHOC"));
      eventcodeMap.Add(new NorririoInternationalMapping("KLMFS", "KLMFS"));
      eventcodeMap.Add(new NorririoInternationalMapping("KLSTA", "KLSTA"));
      eventcodeMap.Add(new NorririoInternationalMapping("KLSLW", "KLSLW"));
      eventcodeMap.Add(new NorririoInternationalMapping("HAM", "HT"));
      eventcodeMap.Add(new NorririoInternationalMapping("DIS", "DT"));
      eventcodeMap.Add(new NorririoInternationalMapping("DW", "RT"));
      eventcodeMap.Add(new NorririoInternationalMapping("KUG", "SP"));
      // Several national codes ending in GM have international codes ending in RWT, for example
      // "5KGM" to "5KRWT" here and "10GM" to "10RWT" below. Each row spells out its suffix; no
      // rule in the code derives one from the other.
      eventcodeMap.Add(new NorririoInternationalMapping("5KGM", "5KRWT"));
      // The same string can sit on different sides of different rows. "10G" is a national code
      // here that maps to "10W", while "10KG" three rows down maps to the international code
      // "10G". Translating "10KG" and then feeding the result back in as a national code would
      // give "10W", so a code must be looked up once and on the correct side.
      eventcodeMap.Add(new NorririoInternationalMapping("10G", "10W"));
      eventcodeMap.Add(new NorririoInternationalMapping("10GM", "10RWT"));
      eventcodeMap.Add(new NorririoInternationalMapping("35KG", "35G"));
      eventcodeMap.Add(new NorririoInternationalMapping("10KG", "10G"));
      eventcodeMap.Add(new NorririoInternationalMapping("10KGM", "10KRWT"));
      // The same overlap as with "10G": "20G" as a national code gives "20W", but "20G" is also
      // the international value of "20KG" on the next line.
      eventcodeMap.Add(new NorririoInternationalMapping("20G", "20W"));
      eventcodeMap.Add(new NorririoInternationalMapping("20KG", "20G"));
      eventcodeMap.Add(new NorririoInternationalMapping("20KGM", "20KRWT"));
      eventcodeMap.Add(new NorririoInternationalMapping("KLSTO", "KLSTO"));
      eventcodeMap.Add(new NorririoInternationalMapping("30KG", "30G"));
      eventcodeMap.Add(new NorririoInternationalMapping("50KGM", "50KRWT"));
      eventcodeMap.Add(new NorririoInternationalMapping("HOC", "HJ"));
      eventcodeMap.Add(new NorririoInternationalMapping("STA", "PV"));
      eventcodeMap.Add(new NorririoInternationalMapping("STB", "PLJ"));
      eventcodeMap.Add(new NorririoInternationalMapping("WEI", "LJ"));
      eventcodeMap.Add(new NorririoInternationalMapping("WEZ", "WEZ"));
      eventcodeMap.Add(new NorririoInternationalMapping("STW", "SLJ"));
      eventcodeMap.Add(new NorririoInternationalMapping("DRE", "TJ"));
      eventcodeMap.Add(new NorririoInternationalMapping("MFS", "MJ"));
      eventcodeMap.Add(new NorririoInternationalMapping("50KG", "50KW"));
      eventcodeMap.Add(new NorririoInternationalMapping("KLDRW", "KLDRW"));
      eventcodeMap.Add(new NorririoInternationalMapping("3-K", "3-K"));
      eventcodeMap.Add(new NorririoInternationalMapping("3-K5", "3-K5"));
      eventcodeMap.Add(new NorririoInternationalMapping("MKLA", "MKLA"));
      eventcodeMap.Add(new NorririoInternationalMapping("MKSG", "MKSG"));
      eventcodeMap.Add(new NorririoInternationalMapping("MKWU", "MKWU"));
      eventcodeMap.Add(new NorririoInternationalMapping("W5K", "W5K"));
      eventcodeMap.Add(new NorririoInternationalMapping("WMK", "WMK"));
      eventcodeMap.Add(new NorririoInternationalMapping("W5M", "W5M"));
      eventcodeMap.Add(new NorririoInternationalMapping("DMT", "DMT"));
      eventcodeMap.Add(new NorririoInternationalMapping("PLA", "PLA"));
      eventcodeMap.Add(new NorririoInternationalMapping("SVMM", "SVMM"));
      eventcodeMap.Add(new NorririoInternationalMapping("MKST", "MKST"));
      eventcodeMap.Add(new NorririoInternationalMapping("NLA", "NLA"));
      eventcodeMap.Add(new NorririoInternationalMapping("PLB", "PLB"));
      eventcodeMap.Add(new NorririoInternationalMapping("SVMMK", "SVMMK"));
      eventcodeMap.Add(new NorririoInternationalMapping("NLC", "NLC"));
      eventcodeMap.Add(new NorririoInternationalMapping("JL", "JL"));
      eventcodeMap.Add(new NorririoInternationalMapping("SVM", "SVM"));
      eventcodeMap.Add(new NorririoInternationalMapping("DM1", "DM1"));
      eventcodeMap.Add(new NorririoInternationalMapping("DM2", "DM2"));
      eventcodeMap.Add(new NorririoInternationalMapping("DM3", "DM3"));
      eventcodeMap.Add(new NorririoInternationalMapping("DM4", "DM4"));
      eventcodeMap.Add(new NorririoInternationalMapping("NLB", "NLB"));
      // A third overlap of this kind: "5KG" maps to the international "5G", while "5G" as a
      // national code further down maps to "5W".
      eventcodeMap.Add(new NorririoInternationalMapping("5KG", "5G"));
      eventcodeMap.Add(new NorririoInternationalMapping("BLM", "BLM"));
      eventcodeMap.Add(new NorririoInternationalMapping("BLL", "BLL"));
      eventcodeMap.Add(new NorririoInternationalMapping("3-K7", "3-K7"));
      eventcodeMap.Add(new NorririoInternationalMapping("3-K8", "3-K8"));
      eventcodeMap.Add(new NorririoInternationalMapping("3-KM", "3-KM"));
      eventcodeMap.Add(new NorririoInternationalMapping("UKC", "UKC"));
      eventcodeMap.Add(new NorririoInternationalMapping("4-K", "4-K"));
      eventcodeMap.Add(new NorririoInternationalMapping("5-K", "5-K"));
      eventcodeMap.Add(new NorririoInternationalMapping("5-KH", "5HK"));
      eventcodeMap.Add(new NorririoInternationalMapping("5-KM", "5-KM"));
      eventcodeMap.Add(new NorririoInternationalMapping("7-KH", "7-KH"));
      eventcodeMap.Add(new NorririoInternationalMapping("BLW", "BLW"));
      eventcodeMap.Add(new NorririoInternationalMapping("7-K", "HEP"));
      eventcodeMap.Add(new NorririoInternationalMapping("4-KM", "4-KM"));
      eventcodeMap.Add(new NorririoInternationalMapping("6-K", "6-K"));
      eventcodeMap.Add(new NorririoInternationalMapping("8-K", "8-K"));
      eventcodeMap.Add(new NorririoInternationalMapping("9-K", "9-K"));
      eventcodeMap.Add(new NorririoInternationalMapping("9-KM", "9-KM"));
      eventcodeMap.Add(new NorririoInternationalMapping("10-K", "DEC"));
      eventcodeMap.Add(new NorririoInternationalMapping("10-M", "DECT"));
      eventcodeMap.Add(new NorririoInternationalMapping("MK", "MUL"));
      eventcodeMap.Add(new NorririoInternationalMapping("BLS", "BLS"));
      eventcodeMap.Add(new NorririoInternationalMapping("7-KM", "HEPT"));
      eventcodeMap.Add(new NorririoInternationalMapping("CUP", "CUP"));
      eventcodeMap.Add(new NorririoInternationalMapping("5GM", "5RWT"));
      eventcodeMap.Add(new NorririoInternationalMapping("3KG", "3KW"));
      eventcodeMap.Add(new NorririoInternationalMapping("5S", "5S"));
      eventcodeMap.Add(new NorririoInternationalMapping("5M", "5T"));
      eventcodeMap.Add(new NorririoInternationalMapping("7S5", "7R5"));
      eventcodeMap.Add(new NorririoInternationalMapping("10S", "10S"));
      // "ALAUF" maps to "ERUN", and further down "LAUF" maps to "RUN". A search that tests whether
      // one code contains or ends with another, instead of comparing whole strings, would find
      // "LAUF" inside "ALAUF".
      eventcodeMap.Add(new NorririoInternationalMapping("ALAUF", "ERUN"));
      eventcodeMap.Add(new NorririoInternationalMapping("10M", "10T"));
      eventcodeMap.Add(new NorririoInternationalMapping("15S", "15S"));
      eventcodeMap.Add(new NorririoInternationalMapping("HAL", "HAL"));
      eventcodeMap.Add(new NorririoInternationalMapping("HALM", "HALT"));
      eventcodeMap.Add(new NorririoInternationalMapping("25S", "25S"));
      eventcodeMap.Add(new NorririoInternationalMapping("MAR", "MAR"));
      eventcodeMap.Add(new NorririoInternationalMapping("MAM", "MAT"));
      eventcodeMap.Add(new NorririoInternationalMapping("MARST", "MART"));
      eventcodeMap.Add(new NorririoInternationalMapping("100K", "100S"));
      eventcodeMap.Add(new NorririoInternationalMapping("100M", "100T"));
      eventcodeMap.Add(new NorririoInternationalMapping("24H", "24H"));
      eventcodeMap.Add(new NorririoInternationalMapping("CL", "CL"));
      eventcodeMap.Add(new NorririoInternationalMapping("CLK", "CLK"));
      eventcodeMap.Add(new NorririoInternationalMapping("CLM", "CLM"));
      eventcodeMap.Add(new NorririoInternationalMapping("10K", "10K"));
      eventcodeMap.Add(new NorririoInternationalMapping("5K0", "5K0"));
      eventcodeMap.Add(new NorririoInternationalMapping("3K0", "3K0"));
      eventcodeMap.Add(new NorririoInternationalMapping("2K0", "2K0"));
      eventcodeMap.Add(new NorririoInternationalMapping("55M", "55M"));
      eventcodeMap.Add(new NorririoInternationalMapping("30MF", "30MF"));
      eventcodeMap.Add(new NorririoInternationalMapping("35M", "35M"));
      eventcodeMap.Add(new NorririoInternationalMapping("35MF", "35MF"));
      eventcodeMap.Add(new NorririoInternationalMapping("50M", "50M"));
      eventcodeMap.Add(new NorririoInternationalMapping("60M", "60M"));
      eventcodeMap.Add(new NorririoInternationalMapping("75M", "75M"));
      eventcodeMap.Add(new NorririoInternationalMapping("80M", "80M"));
      // Numeric codes such as "100", "150" and "200" are stored as strings and map to themselves.
      // Nothing parses them, so "0100" or "100 " would not match them under whole-string
      // comparison.
      eventcodeMap.Add(new NorririoInternationalMapping("100", "100"));
      eventcodeMap.Add(new NorririoInternationalMapping("CLL", "CLL"));
      eventcodeMap.Add(new NorririoInternationalMapping("150", "150"));

      eventcodeMap.Add(new NorririoInternationalMapping("300", "300"));
      eventcodeMap.Add(new NorririoInternationalMapping("400", "400"));
      eventcodeMap.Add(new NorririoInternationalMapping("500", "500"));
      eventcodeMap.Add(new NorririoInternationalMapping("600", "600"));
      eventcodeMap.Add(new NorririoInternationalMapping("800", "800"));
      eventcodeMap.Add(new NorririoInternationalMapping("1K0", "1K0"));


      // "MEI" to "MIL" and "2MEI" to "2MIL" keep the leading digit on both sides, yet each is its
      // own row; adding a prefix to a code does not carry its translation along.
      eventcodeMap.Add(new NorririoInternationalMapping("1K5", "1K5"));
      eventcodeMap.Add(new NorririoInternationalMapping("MEI", "MIL"));
      eventcodeMap.Add(new NorririoInternationalMapping("2MEI", "2MIL"));
      eventcodeMap.Add(new NorririoInternationalMapping("200", "200"));
      eventcodeMap.Add(new NorririoInternationalMapping("1K2", "1K2"));
      eventcodeMap.Add(new NorririoInternationalMapping("2C0", "2C0"));



      // "BL" is contained in longer codes such as "BLM", "BLL", "BLW" and "BLS", so only
      // whole-string comparison keeps these rows apart.
      eventcodeMap.Add(new NorririoInternationalMapping("BL", "BL"));
      eventcodeMap.Add(new NorririoInternationalMapping("4P1", "4S1"));
      eventcodeMap.Add(new NorririoInternationalMapping("4XH", "4XH"));
      eventcodeMap.Add(new NorririoInternationalMapping("4XR", "4XR"));
      eventcodeMap.Add(new NorririoInternationalMapping("4X2", "4X2"));
      eventcodeMap.Add(new NorririoInternationalMapping("4X4", "4X4"));
      eventcodeMap.Add(new NorririoInternationalMapping("3X8", "3X8"));
      eventcodeMap.Add(new NorririoInternationalMapping("4X8", "4X8"));
      eventcodeMap.Add(new NorririoInternationalMapping("6X8", "6X8"));
      eventcodeMap.Add(new NorririoInternationalMapping("3X1", "3X1"));
      eventcodeMap.Add(new NorririoInternationalMapping("4H1", "4H1"));
      eventcodeMap.Add(new NorririoInternationalMapping("AME", "AME"));
      eventcodeMap.Add(new NorririoInternationalMapping("51K", "51K"));
      eventcodeMap.Add(new NorririoInternationalMapping("OLY", "OLY"));
      eventcodeMap.Add(new NorririoInternationalMapping("SWE", "MED"));
      eventcodeMap.Add(new NorririoInternationalMapping("STF", "REL"));
      eventcodeMap.Add(new NorririoInternationalMapping("1G", "1W"));
      eventcodeMap.Add(new NorririoInternationalMapping("1KG", "1KW"));
      eventcodeMap.Add(new NorririoInternationalMapping("2G", "2W"));
      eventcodeMap.Add(new NorririoInternationalMapping("2KG", "2KW"));
      eventcodeMap.Add(new NorririoInternationalMapping("3G", "3W"));
      eventcodeMap.Add(new NorririoInternationalMapping("4X0", "4X0"));
      eventcodeMap.Add(new NorririoInternationalMapping("5G", "5W"));
      eventcodeMap.Add(new NorririoInternationalMapping("4X1", "4X1"));
      eventcodeMap.Add(new NorririoInternationalMapping("5X8", "5X8"));
      eventcodeMap.Add(new NorririoInternationalMapping("STL", "HOUR"));
      eventcodeMap.Add(new NorririoInternationalMapping("LAUF", "RUN"));
      eventcodeMap.Add(new NorririoInternationalMapping("30MH", "30MH"));
      eventcodeMap.Add(new NorririoInternationalMapping("35MH", "35MH"));
      eventcodeMap.Add(new NorririoInternationalMapping("50H", "50H"));
      eventcodeMap.Add(new NorririoInternationalMapping("60H", "60H"));
      eventcodeMap.Add(new NorririoInternationalMapping("80H", "80H"));
      eventcodeMap.Add(new NorririoInternationalMapping("10H", "10H"));
      eventcodeMap.Add(new NorririoInternationalMapping("11H", "11H"));
      eventcodeMap.Add(new NorririoInternationalMapping("5XF", "5XF"));
      eventcodeMap.Add(new NorririoInternationalMapping("20H", "20H"));
      eventcodeMap.Add(new NorririoInternationalMapping("40H", "40H"));
      // "15H" becomes "15SC", while "10H", "11H", "20H" and the other nearby H codes map to
      // themselves, so each of these codes has to be checked row by row.
      eventcodeMap.Add(new NorririoInternationalMapping("15H", "15SC"));
      eventcodeMap.Add(new NorririoInternationalMapping("2KH", "2SC"));
      eventcodeMap.Add(new NorririoInternationalMapping("3KH", "3SC"));
      eventcodeMap.Add(new NorririoInternationalMapping("4X5", "4X5"));
      eventcodeMap.Add(new NorririoInternationalMapping("6X5", "6X5"));
      eventcodeMap.Add(new NorririoInternationalMapping("8X5", "8X5"));
      eventcodeMap.Add(new NorririoInternationalMapping("10X5", "10X5"));
      eventcodeMap.Add(new NorririoInternationalMapping("4X7", "4X7"));
      eventcodeMap.Add(new NorririoInternationalMapping("30H", "30H"));
      eventcodeMap.Add(new NorririoInternationalMapping("JTFO", "JTFO"));


      // The custom rows write the multiplier as a lowercase x, unlike "4X2" or "4X8" above. A
      // case-sensitive search for "4X2STF" would therefore miss this row.
      eventcodeMap.Add(new NorririoInternationalMapping("4x2STF", "4x2STF")); //Custom
      eventcodeMap.Add(new NorririoInternationalMapping("4x1STF", "4x1STF")); //Custom
      eventcodeMap.Add(new NorririoInternationalMapping("3Rund", "3Rund")); //Custom
      eventcodeMap.Add(new NorririoInternationalMapping("2x35MH", "2x35MH")); //Custom
      eventcodeMap.Add(new NorririoInternationalMapping("2x35M", "2x35M")); //Custom
      eventcodeMap.Add(new NorririoInternationalMapping("4Rund", "4Rund")); //Custom
      eventcodeMap.Add(new NorririoInternationalMapping("6Rund", "6Rund")); //Custom
      eventcodeMap.Add(new NorririoInternationalMapping("MBAL", "MBAL")); //Custom
      eventcodeMap.Add(new NorririoInternationalMapping("5Rund", "5Rund")); //Custom
      // "50SM" maps to "50T", while "50M" above maps to itself; the two national codes differ by
      // one letter and lead to different results.
      eventcodeMap.Add(new NorririoInternationalMapping("50SM", "50T"));
      eventcodeMap.Add(new NorririoInternationalMapping("6XF", "6XF"));
      eventcodeMap.Add(new NorririoInternationalMapping("TSM", "TSM"));
      // Last row; appending new rows after it keeps every existing row at its current index.
      eventcodeMap.Add(new NorririoInternationalMapping("2-K", "2-K"));
    }
  }

  /// <summary>
  /// One row of the table: two independent strings with public setters. This is a class, so
  /// changing a row taken from the shared list changes what every other reader of eventcodeMap
  /// sees.
  /// </summary>
  public class NorririoInternationalMapping
  {
    /// <summary>
    /// Stores both strings as given; nothing checks them for null, emptiness or case.
    /// </summary>
    public NorririoInternationalMapping(string national, string international)
    {
      National = national;
      International = international;
    }

    public string National { get; set; }

    public string International { get; set; }

    /// <summary>
    /// Leaves both codes null; the instance becomes a usable row only once National and
    /// International are set.
    /// </summary>
    public NorririoInternationalMapping() { }
  }
}
