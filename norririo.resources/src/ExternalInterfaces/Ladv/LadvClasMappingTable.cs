/*
 * Converts athletics class codes between Norririo and Ladv in either direction, using one
 * in-memory table of rows. The static constructor fills the table once, before any lookup can run.
 * GetLADVCode and GetNORRIRIOCode scan the same list front to back and return the first row that
 * matches, so the order of rows decides the answer whenever a code appears in more than one row.
 * Each row is a LadvClassMapping, and only its two code properties take part in matching. Because
 * the list is public and static, any change to it affects every later lookup in the process.
 */
using System.Collections.Generic;
using System.Linq;

namespace norririo.resources.ExternalInterfaces.Ladv
{
    /// <summary>
    /// Two-way lookup between class codes of this software (Norririo) and the external entry service
    /// (Ladv); several Norririo codes can map to one Ladv code.
    /// </summary>
    public static class LadvClassMappingTable
    {
        /// <summary>
        /// Duplicate codes are allowed in either column. A later row only affects a lookup when no
        /// earlier row matches that code. Inserting a row near the top can therefore change the
        /// result of GetNORRIRIOCode for every code that row shares.
        /// </summary>
        public static List<LadvClassMapping> classcodeMap = new List<LadvClassMapping>();

        /// <summary>
        /// The runtime runs this once, before the first access to any static member. The field
        /// initializer has already created the empty list, so every Add here appends in the order
        /// written.
        /// </summary>
        static LadvClassMappingTable()
        {
            // In the age-year child rows both columns hold the same text, so both lookups return
            // the input unchanged. For example, GetLADVCode("M3") gives "M3".
            classcodeMap.Add(new LadvClassMapping("M3", "M3", "Kinder M3"));
            classcodeMap.Add(new LadvClassMapping("M4", "M4", "Kinder M4"));
            classcodeMap.Add(new LadvClassMapping("M5", "M5", "Kinder M5"));
            classcodeMap.Add(new LadvClassMapping("M6", "M6", "Kinder M6"));
            classcodeMap.Add(new LadvClassMapping("M7", "M7", "Kinder M7"));
            classcodeMap.Add(new LadvClassMapping("M8", "M8", "Kinder M8"));
            classcodeMap.Add(new LadvClassMapping("M9", "M9", "Kinder M9"));

            // Zero-padded aliases such as M03; GetNORRIRIOCode("M3") still returns "M3" because the
            // unpadded row comes first.
            classcodeMap.Add(new LadvClassMapping("M3", "M03", "Kinder M3"));
            // The padded aliases only matter towards Ladv. GetLADVCode("M04") gives "M4", but
            // GetNORRIRIOCode("M4") never yields "M04".
            classcodeMap.Add(new LadvClassMapping("M4", "M04", "Kinder M4"));
            classcodeMap.Add(new LadvClassMapping("M5", "M05", "Kinder M5"));
            classcodeMap.Add(new LadvClassMapping("M6", "M06", "Kinder M6"));
            classcodeMap.Add(new LadvClassMapping("M7", "M07", "Kinder M7"));
            classcodeMap.Add(new LadvClassMapping("M8", "M08", "Kinder M8"));
            classcodeMap.Add(new LadvClassMapping("M9", "M09", "Kinder M9"));
            // M10 and M11 have no padded alias, so each appears in a single row and converts
            // unchanged both ways.
            classcodeMap.Add(new LadvClassMapping("M10", "M10", "Kinder M10"));
            classcodeMap.Add(new LadvClassMapping("M11", "M11", "Kinder M11"));

            // These youth age-year rows are identity rows. No other row uses these codes, so their
            // position in the table does not matter.
            classcodeMap.Add(new LadvClassMapping("M12", "M12", "Jugend M12"));
            classcodeMap.Add(new LadvClassMapping("M13", "M13", "Jugend M13"));
            classcodeMap.Add(new LadvClassMapping("M14", "M14", "Jugend M14"));
            classcodeMap.Add(new LadvClassMapping("M15", "M15", "Jugend M15"));

            // From here on the Ladv codes are the ones the lookups use; the preceding age-year
            // rows keep the Ladv code equal to their Norririo code.
            classcodeMap.Add(new LadvClassMapping("MKU8", "MKU8", "männliche Kinder U8"));
            classcodeMap.Add(new LadvClassMapping("MKU10", "MKU10", "männliche Kinder U10"));
            classcodeMap.Add(new LadvClassMapping("MKU12", "MKU12", "männliche Kinder U12"));

            classcodeMap.Add(new LadvClassMapping("MJU14", "MJU14", "männliche Jugend U14"));
            classcodeMap.Add(new LadvClassMapping("MJU16", "MJU16", "männliche Jugend U16"));
            classcodeMap.Add(new LadvClassMapping("MJU18", "MJU18", "männliche Jugend U18"));
            classcodeMap.Add(new LadvClassMapping("MJU20", "MJU20", "männliche Jugend U20"));

            // Short aliases such as MU8 only convert towards Ladv; GetNORRIRIOCode("MKU8") returns
            // "MKU8" from the earlier row.
            classcodeMap.Add(new LadvClassMapping("MKU8", "MU8", "männliche Kinder U8"));
            // GetLADVCode("MU10") gives "MKU10", so the short and long spellings reach the same
            // Ladv class.
            classcodeMap.Add(new LadvClassMapping("MKU10", "MU10", "männliche Kinder U10"));
            classcodeMap.Add(new LadvClassMapping("MKU12", "MU12", "männliche Kinder U12"));

            classcodeMap.Add(new LadvClassMapping("MJU14", "MU14", "männliche Jugend U14"));
            classcodeMap.Add(new LadvClassMapping("MJU16", "MU16", "männliche Jugend U16"));
            classcodeMap.Add(new LadvClassMapping("MJU18", "MU18", "männliche Jugend U18"));
            classcodeMap.Add(new LadvClassMapping("MJU20", "MU20", "männliche Jugend U20"));

            // Letter aliases for the same classes, for example "SE" gives MKU8; they are never the
            // result of GetNORRIRIOCode.
            classcodeMap.Add(new LadvClassMapping("MKU8", "SE", "männliche Kinder U8"));
            classcodeMap.Add(new LadvClassMapping("MKU10", "SD", "männliche Kinder U10"));
            classcodeMap.Add(new LadvClassMapping("MKU12", "SC", "männliche Kinder U12"));

            classcodeMap.Add(new LadvClassMapping("MJU14", "SB", "männliche Jugend U14"));
            classcodeMap.Add(new LadvClassMapping("MJU16", "SA", "männliche Jugend U16"));
            // The two oldest youth classes use a different alias pattern from the S letters above.
            // GetLADVCode("MJB") gives "MJU18" and GetLADVCode("MJA") gives "MJU20".
            classcodeMap.Add(new LadvClassMapping("MJU18", "MJB", "männliche Jugend U18"));
            classcodeMap.Add(new LadvClassMapping("MJU20", "MJA", "männliche Jugend U20"));

            // U23 has a single Norririo code, so it converts both ways unchanged.
            classcodeMap.Add(new LadvClassMapping("MU23", "MU23", "Junioren U23"));

            // Matching compares whole strings exactly and is case-sensitive. "M" does not match
            // "M30", and "m" matches nothing, so GetLADVCode("m") returns null.
            classcodeMap.Add(new LadvClassMapping("M", "M", "Männer"));
            classcodeMap.Add(new LadvClassMapping("M30", "M30", "Senioren M30"));
            classcodeMap.Add(new LadvClassMapping("M35", "M35", "Senioren M35"));
            classcodeMap.Add(new LadvClassMapping("M40", "M40", "Senioren M40"));
            classcodeMap.Add(new LadvClassMapping("M45", "M45", "Senioren M45"));
            classcodeMap.Add(new LadvClassMapping("M50", "M50", "Senioren M50"));
            classcodeMap.Add(new LadvClassMapping("M55", "M55", "Senioren M55"));
            classcodeMap.Add(new LadvClassMapping("M60", "M60", "Senioren M60"));
            classcodeMap.Add(new LadvClassMapping("M65", "M65", "Senioren M65"));
            classcodeMap.Add(new LadvClassMapping("M70", "M70", "Senioren M70"));
            classcodeMap.Add(new LadvClassMapping("M75", "M75", "Senioren M75"));
            classcodeMap.Add(new LadvClassMapping("M80", "M80", "Senioren M80"));
            classcodeMap.Add(new LadvClassMapping("M85", "M85", "Senioren M85"));
            classcodeMap.Add(new LadvClassMapping("M90", "M90", "Senioren M90"));
            classcodeMap.Add(new LadvClassMapping("M95", "M95", "Senioren M95"));


            // The female block follows the male block row for row. It has identity rows, padded
            // aliases, U-aliases, letter aliases with SI in place of S, then WJB and WJA, U23,
            // adults and seniors.
            classcodeMap.Add(new LadvClassMapping("W3", "W3", "Kinder W3"));
            classcodeMap.Add(new LadvClassMapping("W4", "W4", "Kinder W4"));
            classcodeMap.Add(new LadvClassMapping("W5", "W5", "Kinder W5"));
            classcodeMap.Add(new LadvClassMapping("W6", "W6", "Kinder W6"));
            classcodeMap.Add(new LadvClassMapping("W7", "W7", "Kinder W7"));
            classcodeMap.Add(new LadvClassMapping("W8", "W8", "Kinder W8"));
            classcodeMap.Add(new LadvClassMapping("W9", "W9", "Kinder W9"));

            classcodeMap.Add(new LadvClassMapping("W3", "W03", "Kinder W3"));
            classcodeMap.Add(new LadvClassMapping("W4", "W04", "Kinder W4"));
            classcodeMap.Add(new LadvClassMapping("W5", "W05", "Kinder W5"));
            classcodeMap.Add(new LadvClassMapping("W6", "W06", "Kinder W6"));
            classcodeMap.Add(new LadvClassMapping("W7", "W07", "Kinder W7"));
            classcodeMap.Add(new LadvClassMapping("W8", "W08", "Kinder W8"));
            classcodeMap.Add(new LadvClassMapping("W9", "W09", "Kinder W9"));
            classcodeMap.Add(new LadvClassMapping("W10", "W10", "Kinder W10"));
            classcodeMap.Add(new LadvClassMapping("W11", "W11", "Kinder W11"));

            classcodeMap.Add(new LadvClassMapping("W12", "W12", "Jugend W12"));
            classcodeMap.Add(new LadvClassMapping("W13", "W13", "Jugend W13"));
            classcodeMap.Add(new LadvClassMapping("W14", "W14", "Jugend W14"));
            classcodeMap.Add(new LadvClassMapping("W15", "W15", "Jugend W15"));

            classcodeMap.Add(new LadvClassMapping("WKU8", "WKU8", "weibliche Kinder U8"));
            classcodeMap.Add(new LadvClassMapping("WKU10", "WKU10", "weibliche Kinder U10"));
            classcodeMap.Add(new LadvClassMapping("WKU12", "WKU12", "weibliche Kinder U12"));

            classcodeMap.Add(new LadvClassMapping("WJU14", "WJU14", "weibliche Jugend U14"));
            classcodeMap.Add(new LadvClassMapping("WJU16", "WJU16", "weibliche Jugend U16"));
            classcodeMap.Add(new LadvClassMapping("WJU18", "WJU18", "weibliche Jugend U18"));
            classcodeMap.Add(new LadvClassMapping("WJU20", "WJU20", "weibliche Jugend U20"));

            classcodeMap.Add(new LadvClassMapping("WKU8", "WU8", "weibliche Kinder U8"));
            classcodeMap.Add(new LadvClassMapping("WKU10", "WU10", "weibliche Kinder U10"));
            classcodeMap.Add(new LadvClassMapping("WKU12", "WU12", "weibliche Kinder U12"));

            classcodeMap.Add(new LadvClassMapping("WJU14", "WU14", "weibliche Jugend U14"));
            classcodeMap.Add(new LadvClassMapping("WJU16", "WU16", "weibliche Jugend U16"));
            classcodeMap.Add(new LadvClassMapping("WJU18", "WU18", "weibliche Jugend U18"));
            classcodeMap.Add(new LadvClassMapping("WJU20", "WU20", "weibliche Jugend U20"));

            // GetLADVCode("SIE") gives "WKU8". GetNORRIRIOCode("WKU8") still returns "WKU8", from
            // the identity row earlier in the female block.
            classcodeMap.Add(new LadvClassMapping("WKU8", "SIE", "weibliche Kinder U8"));
            classcodeMap.Add(new LadvClassMapping("WKU10", "SID", "weibliche Kinder U10"));
            classcodeMap.Add(new LadvClassMapping("WKU12", "SIC", "weibliche Kinder U12"));

            classcodeMap.Add(new LadvClassMapping("WJU14", "SIB", "weibliche Jugend U14"));
            classcodeMap.Add(new LadvClassMapping("WJU16", "SIA", "weibliche Jugend U16"));
            classcodeMap.Add(new LadvClassMapping("WJU18", "WJB", "weibliche Jugend U18"));
            classcodeMap.Add(new LadvClassMapping("WJU20", "WJA", "weibliche Jugend U20"));

            classcodeMap.Add(new LadvClassMapping("WU23", "WU23", "Juniorinnen U23"));

            classcodeMap.Add(new LadvClassMapping("W", "W", "Frauen"));
            classcodeMap.Add(new LadvClassMapping("W30", "W30", "Seniorinnen W30"));
            classcodeMap.Add(new LadvClassMapping("W35", "W35", "Seniorinnen W35"));
            classcodeMap.Add(new LadvClassMapping("W40", "W40", "Seniorinnen W40"));
            classcodeMap.Add(new LadvClassMapping("W45", "W45", "Seniorinnen W45"));
            classcodeMap.Add(new LadvClassMapping("W50", "W50", "Seniorinnen W50"));
            classcodeMap.Add(new LadvClassMapping("W55", "W55", "Seniorinnen W55"));
            classcodeMap.Add(new LadvClassMapping("W60", "W60", "Seniorinnen W60"));
            classcodeMap.Add(new LadvClassMapping("W65", "W65", "Seniorinnen W65"));
            classcodeMap.Add(new LadvClassMapping("W70", "W70", "Seniorinnen W70"));
            classcodeMap.Add(new LadvClassMapping("W75", "W75", "Seniorinnen W75"));
            classcodeMap.Add(new LadvClassMapping("W80", "W80", "Seniorinnen W80"));
            classcodeMap.Add(new LadvClassMapping("W85", "W85", "Seniorinnen W85"));
            classcodeMap.Add(new LadvClassMapping("W90", "W90", "Seniorinnen W90"));
            classcodeMap.Add(new LadvClassMapping("W95", "W95", "Seniorinnen W95"));

            // Only the codes are compared. The zero-padded display names such as "Kinder T06" have
            // no effect, and GetLADVCode("T06") returns null.
            classcodeMap.Add(new LadvClassMapping("T6", "T6", "Kinder T06"));
            classcodeMap.Add(new LadvClassMapping("T7", "T7", "Kinder T07"));
            classcodeMap.Add(new LadvClassMapping("T8", "T8", "Kinder T08"));
            classcodeMap.Add(new LadvClassMapping("T9", "T9", "Kinder T09"));
            classcodeMap.Add(new LadvClassMapping("T10", "T10", "Kinder T10"));
            classcodeMap.Add(new LadvClassMapping("T11", "T11", "Kinder T11"));

            // These identity rows come before the KU aliases and W4X. That order makes the reverse
            // lookup of TU8, TU10 and TU12 give the TU spelling.
            classcodeMap.Add(new LadvClassMapping("TU8", "TU8", "Team U8"));
            classcodeMap.Add(new LadvClassMapping("TU10", "TU10", "Team U10"));
            classcodeMap.Add(new LadvClassMapping("TU12", "TU12", "Team U12"));

            // KU aliases share the team Ladv codes; GetNORRIRIOCode("TU8") returns "TU8" from the row
            // above, not "KU8".
            classcodeMap.Add(new LadvClassMapping("TU8", "KU8", "Kinder T08"));
            // GetLADVCode("KU10") gives "TU10", and GetLADVCode("KU12") gives "TU12".
            classcodeMap.Add(new LadvClassMapping("TU10", "KU10", "Kinder T08"));
            classcodeMap.Add(new LadvClassMapping("TU12", "KU12", "Kinder T08"));

            // Mixed youth classes have no identical Norririo code here, so GetNORRIRIOCode("XJU14") returns
            // "JU14".
            classcodeMap.Add(new LadvClassMapping("XJU14", "JU14", "Jugend U14"));
            classcodeMap.Add(new LadvClassMapping("XJU16", "JU16", "Jugend U16"));
            classcodeMap.Add(new LadvClassMapping("XJU18", "JU18", "Jugend U18"));
            classcodeMap.Add(new LadvClassMapping("XJU20", "JU20", "Jugend U20"));

            // "X" only matches itself exactly. It is not a prefix rule for the mixed classes
            // below.
            classcodeMap.Add(new LadvClassMapping("X", "X", "Gemischte Aktive"));
            // The Norririo code differs from the Ladv code: "X23" becomes "XU23" and back.
            classcodeMap.Add(new LadvClassMapping("XU23", "X23", "Mixed U23"));

            // Only the ages listed here exist for mixed seniors. A code such as "X45" finds no
            // row, so GetLADVCode returns null.
            classcodeMap.Add(new LadvClassMapping("X30", "X30", "Mixed Senioren 30"));
            classcodeMap.Add(new LadvClassMapping("X35", "X35", "Mixed Senioren 35"));
            classcodeMap.Add(new LadvClassMapping("X40", "X40", "Mixed Senioren 40"));
            classcodeMap.Add(new LadvClassMapping("X50", "X50", "Mixed Senioren 50"));
            classcodeMap.Add(new LadvClassMapping("X60", "X60", "Mixed Senioren 60"));
            classcodeMap.Add(new LadvClassMapping("X70", "X70", "Mixed Senioren 70"));

            // Competition levels map onto existing age classes; for example "W1M" gives MJU18,
            // while GetNORRIRIOCode("MJU18") still returns "MJU18" from the earlier row.
            classcodeMap.Add(new LadvClassMapping("MJU18", "W1M", "Wettkampf I männlich"));
            // The level number rises as the age class falls. For example, "W2M" gives MJU16 and
            // "W4M" gives MKU12.
            classcodeMap.Add(new LadvClassMapping("MJU16", "W2M", "Wettkampf II männlich"));
            classcodeMap.Add(new LadvClassMapping("MJU14", "W3M", "Wettkampf III männlich"));
            classcodeMap.Add(new LadvClassMapping("MKU12", "W4M", "Wettkampf IV männlich"));

            classcodeMap.Add(new LadvClassMapping("WJU18", "W1W", "Wettkampf I weiblich"));
            classcodeMap.Add(new LadvClassMapping("WJU16", "W2W", "Wettkampf II weiblich"));
            classcodeMap.Add(new LadvClassMapping("WJU14", "W3W", "Wettkampf III weiblich"));
            classcodeMap.Add(new LadvClassMapping("WKU12", "W4W", "Wettkampf IV weiblich"));

            // GetLADVCode("W1X") gives "XJU18". Going back, GetNORRIRIOCode("XJU18") returns
            // "JU18", because the JU18 row sits earlier in the table.
            classcodeMap.Add(new LadvClassMapping("XJU18", "W1X", "Wettkampf I männlich"));
            classcodeMap.Add(new LadvClassMapping("XJU16", "W2X", "Wettkampf II männlich"));
            classcodeMap.Add(new LadvClassMapping("XJU14", "W3X", "Wettkampf III männlich"));
            // W4X points to the team class rather than a mixed youth class.
            // GetNORRIRIOCode("TU12") returns "TU12" from the team identity row, not "W4X".
            classcodeMap.Add(new LadvClassMapping("TU12", "W4X", "Wettkampf IV männlich"));

            // Bambini are only reachable through these codes; GetNORRIRIOCode("WKU6") returns "BAMW".
            classcodeMap.Add(new LadvClassMapping("WKU6", "BAMW", "Bambini Weiblich"));
            // No other row uses MKU6 or BAMM, so "BAMM" and "MKU6" convert into each other in both
            // directions.
            classcodeMap.Add(new LadvClassMapping("MKU6", "BAMM", "Bambini Männlich"));

            // These rows are the only ones with these codes. "JW" and "WJEDER" convert into each
            // other both ways, and so do "JM" and "MJEDER".
            classcodeMap.Add(new LadvClassMapping("WJEDER", "JW", "Jedermann w"));
            classcodeMap.Add(new LadvClassMapping("MJEDER", "JM", "Jedermann m"));

        }

        /// <summary>
        /// Converts a Norririo code to its Ladv code. Leading and trailing spaces are ignored; null,
        /// empty or whitespace input and unknown codes give null.
        /// </summary>
        public static string GetLADVCode(string tafcode)
        {
            // The null-conditional call skips Trim on null input and leaves tc null. A padded
            // input such as " M30 " becomes "M30" before the lookup.
            string tc = tafcode?.Trim();
            // This check covers null, empty and whitespace-only input alike, because trimming
            // whitespace leaves an empty string.
            if (string.IsNullOrEmpty(tc))
                return null;

            // The scan walks the whole list in order on each call. FirstOrDefault returns null
            // when no row matches, and the null-conditional then returns null instead of throwing.
            // Only the input is trimmed; stored codes are compared exactly as written.
            return classcodeMap.FirstOrDefault(f => f.Norririo == tc)?.Ladv;
        }

        /// <summary>
        /// Converts a Ladv code to a Norririo code with the same trimming and null rules; when several
        /// rows share the Ladv code, the earliest row in the table decides.
        /// </summary>
        public static string GetNORRIRIOCode(string ladvcode)
        {
            // The input is normalised the same way as in GetLADVCode, so " MKU8 " is looked up as
            // "MKU8".
            string tc=ladvcode?.Trim();
            if (string.IsNullOrEmpty(tc))
                return null;

            // For example, GetNORRIRIOCode("MJU18") meets the identity row in the male youth block
            // before the MU18, MJB and W1M rows, so it returns "MJU18". A row whose Norririo value
            // is null would make this return null even though a row matched.
            return classcodeMap.FirstOrDefault(f => f.Ladv == tc)?.Norririo;
        }
    }

    /// <summary>
    /// One table row: Ladv code, Norririo code and a display name that is not used by the lookups.
    /// </summary>
    public class LadvClassMapping
    {
        /// <summary>
        /// Arguments are taken in the order Ladv, Norririo, name, which is the reverse of the lookup
        /// direction in GetLADVCode.
        /// </summary>
        public LadvClassMapping(string ladv, string norririo, string name)
        {
            // The first argument goes to Ladv. That is why every table row reads Ladv code,
            // Norririo code, display name.
            Ladv = ladv;
            Norririo = norririo;
            Name = name;
        }
        /// <summary>
        /// A row built this way has all three properties null. Lookups compare against a non-empty
        /// trimmed string, so such a row matches nothing until its codes are set.
        /// </summary>
        public LadvClassMapping()
        {

        }

        /// <summary>
        /// The properties are settable and the list holds references to the row objects. Changing a
        /// row after it is in classcodeMap changes what both lookups return from then on.
        /// </summary>
        public string Ladv { get; set; }
        public string Norririo { get; set; }
        /// <summary>
        /// Neither lookup reads Name, so changing it alters no conversion result.
        /// </summary>
        public string Name { get; set; }
    }
}
