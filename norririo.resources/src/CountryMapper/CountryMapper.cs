/*
 * Keeps an in-memory table of 262 countries and territories and converts between two of the codes
 * each entry carries. A static constructor fills one shared public list before any member of the
 * class is first used. Every lookup then scans that list in insertion order. The two Get methods
 * return the first entry whose IsoAlpha2 or IOC value equals the given code, ignoring case, or
 * null when none does. Each Convert method looks up an entry by its input code and returns the
 * entry's other code, passing null through when nothing matched.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace norririo.resources.CountryMapper

{
    /// <summary>
    /// Being static, the class has no instances, so all callers in the process share one copy of
    /// the table.
    /// </summary>
    public static class CountryMapper
    {
        /// <summary>
        /// The list is public and mutable, so code elsewhere can add, remove or reorder entries.
        /// Every lookup below reads this same list on each call, so it sees those changes at once.
        /// The field initializer runs before the static constructor body, so the list already
        /// exists when the Add calls run. List order is the search order, so an entry appended
        /// later is only found for a code that no earlier entry already has.
        /// </summary>
        public static List<CountryMap> Mappings = new List<CountryMap>();

        /// <summary>
        /// Runs once, before the first access to any static member, so a lookup never sees an empty
        /// table unless a caller has cleared it. Each row passes eight strings by position, and the
        /// CountryMap constructor decides which property gets each one. A new row must therefore
        /// keep the same argument order as its neighbours, or its codes land in the wrong fields.
        /// Rows are mostly alphabetical by the first argument, with exceptions such as the Cayman
        /// Islands row among the K rows and Volksrepublik China among the C rows. No lookup relies
        /// on that sorting.
        /// </summary>
        static CountryMapper()
        {
            // Each Add appends to the end, so this row is index 0 and the first one every
            // FirstOrDefault scan tests. If a row is moved above another that shares a searched
            // value, the lookups start returning the moved row instead.
            Mappings.Add(new CountryMap("Afghanistan", "AF", "AFG", "4", ".af", "AFG", "AF", "AF"));
            Mappings.Add(new CountryMap("Ägypten", "EG", "EGY", "818", ".eg", "EGY", "EG", "EG"));
            Mappings.Add(new CountryMap("Åland", "AX", "ALA", "248", ".ax", "", "", "AX"));
            Mappings.Add(new CountryMap("Albanien", "AL", "ALB", "8", ".al", "ALB", "AL", "AL"));
            Mappings.Add(new CountryMap("Algerien", "DZ", "DZA", "12", ".dz", "ALG", "DZ", "DZ"));
            Mappings.Add(new CountryMap("Amerikanisch-Samoa", "AS", "ASM", "16", ".as", "ASA", "AS", "AS"));
            Mappings.Add(new CountryMap("Amerikanische Jungferninseln", "VI", "VIR", "850", ".vi", "ISV", "VI", "VI"));
            Mappings.Add(new CountryMap("Andorra", "AD", "AND", "20", ".ad", "AND", "AD", "AD"));
            Mappings.Add(new CountryMap("Angola", "AO", "AGO", "24", ".ao", "ANG", "AO", "AO"));
            Mappings.Add(new CountryMap("Anguilla", "AI", "AIA", "660", ".ai", "", "AI", "AI"));
            Mappings.Add(new CountryMap("Antarktis", "AQ", "ATA", "10", ".aq", "", "AQ", "AQ"));
            Mappings.Add(new CountryMap("Antigua und Barbuda", "AG", "ATG", "28", ".ag", "ANT", "AG", "AG"));
            Mappings.Add(new CountryMap("Äquatorialguinea", "GQ", "GNQ", "226", ".gq", "GEQ", "GQ", "GQ"));
            Mappings.Add(new CountryMap("Argentinien", "AR", "ARG", "32", ".ar", "ARG", "AR", "AR"));
            Mappings.Add(new CountryMap("Armenien", "AM", "ARM", "51", ".am", "ARM", "AM", "AM"));
            Mappings.Add(new CountryMap("Aruba", "AW", "ABW", "533", ".aw", "ARU", "AW", "AW"));
            Mappings.Add(new CountryMap("Ascension", "AC", "ASC", "", ".ac", "", "", ""));
            Mappings.Add(new CountryMap("Aserbaidschan", "AZ", "AZE", "31", ".az", "AZE", "AZ", "AZ"));
            Mappings.Add(new CountryMap("Äthiopien", "ET", "ETH", "231", ".et", "ETH", "ET", "ET"));
            Mappings.Add(new CountryMap("Australien", "AU", "AUS", "36", ".au", "AUS", "AU", "AU"));
            Mappings.Add(new CountryMap("Bahamas", "BS", "BHS", "44", ".bs", "BAH", "BS", "BS"));
            Mappings.Add(new CountryMap("Bahrain", "BH", "BHR", "48", ".bh", "BRN", "BH", "BH"));
            Mappings.Add(new CountryMap("Bangladesch", "BD", "BGD", "50", ".bd", "BAN", "BD", "BD"));
            Mappings.Add(new CountryMap("Barbados", "BB", "BRB", "52", ".bb", "BAR", "BB", "BB"));
            Mappings.Add(new CountryMap("Belarus", "BY", "BLR", "112", ".by", "BLR", "BY", "BY"));
            Mappings.Add(new CountryMap("Belgien", "BE", "BEL", "56", ".be", "BEL", "BE", "BE"));
            Mappings.Add(new CountryMap("Belize", "BZ", "BLZ", "84", ".bz", "BIZ", "BZ", "BZ"));
            Mappings.Add(new CountryMap("Benin", "BJ", "BEN", "204", ".bj", "BEN", "BJ", "BJ"));
            Mappings.Add(new CountryMap("Bermuda", "BM", "BMU", "60", ".bm", "BER", "BM", "BM"));
            Mappings.Add(new CountryMap("Bhutan", "BT", "BTN", "64", ".bt", "BHU", "BT", "BT"));
            Mappings.Add(new CountryMap("Bolivien", "BO", "BOL", "68", ".bo", "BOL", "BO", "BO"));
            Mappings.Add(new CountryMap("Bonaire, Saba, Sint Eustatius", "BQ", "BES", "535", "", "", "BQ", "BQ"));
            Mappings.Add(new CountryMap("Bosnien und Herzegowina", "BA", "BIH", "70", ".ba", "BIH", "BA", "BA"));
            Mappings.Add(new CountryMap("Botswana", "BW", "BWA", "72", ".bw", "BOT", "BW", "BW"));
            Mappings.Add(new CountryMap("Bouvetinsel", "BV", "BVT", "74", ".bv", "", "BV", ""));
            Mappings.Add(new CountryMap("Brasilien", "BR", "BRA", "76", ".br", "BRA", "BR", "BR"));
            Mappings.Add(new CountryMap("Britische Jungferninseln", "VG", "VGB", "92", ".vg", "IVB", "VG", "VG"));
            Mappings.Add(new CountryMap("Britisches Territorium im Indischen Ozean", "IO", "IOT", "86", ".io", "", "IO", "IO"));
            Mappings.Add(new CountryMap("Brunei", "BN", "BRN", "96", ".bn", "BRU", "BN", "BN"));
            Mappings.Add(new CountryMap("Bulgarien", "BG", "BGR", "100", ".bg", "BUL", "BG", "BG"));
            Mappings.Add(new CountryMap("Burkina\u00A0Faso", "BF", "BFA", "854", ".bf", "BUR", "BF", "BF"));
            // Some values repeat across rows. This row and the Myanmar row further down both carry
            // "104" and ".mm". A FirstOrDefault search on either of those fields would return this
            // row, because it was added first.
            Mappings.Add(new CountryMap("Burma", "BU", "BUR", "104", ".mm", "BIR", "", ""));
            Mappings.Add(new CountryMap("Burundi", "BI", "BDI", "108", ".bi", "BDI", "BI", "BI"));
            Mappings.Add(new CountryMap("Ceuta, Melilla", "EA", "", "", "", "", "", ""));
            Mappings.Add(new CountryMap("Chile", "CL", "CHL", "152", ".cl", "CHI", "CL", "CL"));
            Mappings.Add(new CountryMap("Volksrepublik China", "CN", "CHN", "156", ".cn", "CHN", "CN", "CN"));
            Mappings.Add(new CountryMap("Clipperton", "CP", "CPT", "", "", "", "", ""));
            Mappings.Add(new CountryMap("Cookinseln", "CK", "COK", "184", ".ck", "COK", "CK", "CK"));
            Mappings.Add(new CountryMap("Costa\u00A0Rica", "CR", "CRI", "188", ".cr", "CRC", "CR", "CR"));
            Mappings.Add(new CountryMap("Curaçao", "CW", "CUW", "531", ".cw", "", "CW", "CW"));
            Mappings.Add(new CountryMap("Dänemark", "DK", "DNK", "208", ".dk", "DEN", "DK", "DK"));
            Mappings.Add(new CountryMap("Deutsche Demokratische Republik", "DD", "DDR", "278", ".dd", "GDR", "DD", "DD"));
            Mappings.Add(new CountryMap("Deutschland", "DE", "DEU", "276", ".de", "GER", "DE", "DE"));
            Mappings.Add(new CountryMap("Diego Garcia", "DG", "DGA", "", "", "", "", ""));
            Mappings.Add(new CountryMap("Dominica", "DM", "DMA", "212", ".dm", "DMA", "DM", "DM"));
            Mappings.Add(new CountryMap("Dominikanische Republik", "DO", "DOM", "214", ".do", "DOM", "DO", "DO"));
            Mappings.Add(new CountryMap("Dschibuti", "DJ", "DJI", "262", ".dj", "DJI", "DJ", "DJ"));
            Mappings.Add(new CountryMap("Ecuador", "EC", "ECU", "218", ".ec", "ECU", "EC", "EC"));
            Mappings.Add(new CountryMap("Elfenbeinküste", "CI", "CIV", "384", ".ci", "CIV", "CI", "CI"));
            Mappings.Add(new CountryMap("El Salvador", "SV", "SLV", "222", ".sv", "ESA", "SV", "SV"));
            Mappings.Add(new CountryMap("Eritrea", "ER", "ERI", "232", ".er", "ERI", "ER", "ER"));
            Mappings.Add(new CountryMap("Estland", "EE", "EST", "233", ".ee", "EST", "EE", "EE"));
            Mappings.Add(new CountryMap("Eswatini", "SZ", "SWZ", "748", ".sz", "SWZ", "SZ", "SZ"));
            Mappings.Add(new CountryMap("Falklandinseln", "FK", "FLK", "238", ".fk", "", "FK", "FK"));
            Mappings.Add(new CountryMap("Färöer", "FO", "FRO", "234", ".fo", "FRO", "FO", "FO"));
            Mappings.Add(new CountryMap("Fidschi", "FJ", "FJI", "242", ".fj", "FIJ", "FJ", "FJ"));
            Mappings.Add(new CountryMap("Finnland", "FI", "FIN", "246", ".fi", "FIN", "FI", "FI"));
            Mappings.Add(new CountryMap("Frankreich", "FR", "FRA", "250", ".fr", "FRA", "FR", "FR"));
            Mappings.Add(new CountryMap("Frankreich France métropolitaine", "FX", "FXX", "249", "", "", "", ""));
            Mappings.Add(new CountryMap("Französisch-Guayana", "GF", "GUF", "254", ".gf", "", "GF", "GF"));
            Mappings.Add(new CountryMap("Französisch-Polynesien", "PF", "PYF", "258", ".pf", "", "PF", "PF"));
            Mappings.Add(new CountryMap("Französische Süd- und Antarktisgebiete", "TF", "ATF", "260", ".tf", "", "TF", "TF"));
            Mappings.Add(new CountryMap("Gabun", "GA", "GAB", "266", ".ga", "GAB", "GA", "GA"));
            Mappings.Add(new CountryMap("Gambia", "GM", "GMB", "270", ".gm", "GAM", "GM", "GM"));
            Mappings.Add(new CountryMap("Georgien", "GE", "GEO", "268", ".ge", "GEO", "GE", "GE"));
            Mappings.Add(new CountryMap("Ghana", "GH", "GHA", "288", ".gh", "GHA", "GH", "GH"));
            Mappings.Add(new CountryMap("Gibraltar", "GI", "GIB", "292", ".gi", "GIB", "GI", "GI"));
            Mappings.Add(new CountryMap("Grenada", "GD", "GRD", "308", ".gd", "GRN", "GD", "GD"));
            Mappings.Add(new CountryMap("Griechenland", "GR", "GRC", "300", ".gr", "GRE", "GR", "GR"));
            Mappings.Add(new CountryMap("Grönland", "GL", "GRL", "304", ".gl", "", "GL", "GL"));
            Mappings.Add(new CountryMap("Guadeloupe", "GP", "GLP", "312", ".gp", "", "GP", "GP"));
            Mappings.Add(new CountryMap("Guam", "GU", "GUM", "316", ".gu", "GUM", "GU", "GU"));
            Mappings.Add(new CountryMap("Guatemala", "GT", "GTM", "320", ".gt", "GUA", "GT", "GT"));
            Mappings.Add(new CountryMap("Guernsey", "GG", "GGY", "831", ".gg", "", "GG", "GG"));
            Mappings.Add(new CountryMap("Guinea", "GN", "GIN", "324", ".gn", "GUI", "GN", "GN"));
            Mappings.Add(new CountryMap("Guinea-Bissau", "GW", "GNB", "624", ".gw", "GBS", "GW", "GW"));
            Mappings.Add(new CountryMap("Guyana", "GY", "GUY", "328", ".gy", "GUY", "GY", "GY"));
            Mappings.Add(new CountryMap("Haiti", "HT", "HTI", "332", ".ht", "HAI", "HT", "HT"));
            Mappings.Add(new CountryMap("Heard und McDonaldinseln", "HM", "HMD", "334", ".hm", "", "HM", "HM"));
            Mappings.Add(new CountryMap("Honduras", "HN", "HND", "340", ".hn", "HON", "HN", "HN"));
            Mappings.Add(new CountryMap("Hongkong", "HK", "HKG", "344", ".hk", "HKG", "HK", "HK"));
            Mappings.Add(new CountryMap("Indien", "IN", "IND", "356", ".in", "IND", "IN", "IN"));
            Mappings.Add(new CountryMap("Indonesien", "ID", "IDN", "360", ".id", "INA", "ID", "ID"));
            Mappings.Add(new CountryMap("Isle\u00A0of\u00A0Man", "IM", "IMN", "833", ".im", "", "IM", "IM"));
            Mappings.Add(new CountryMap("Irak", "IQ", "IRQ", "368", ".iq", "IRQ", "IQ", "IQ"));
            Mappings.Add(new CountryMap("Iran", "IR", "IRN", "364", ".ir", "IRI", "IR", "IR"));
            Mappings.Add(new CountryMap("Irland", "IE", "IRL", "372", ".ie", "IRL", "IE", "IE"));
            Mappings.Add(new CountryMap("Island", "IS", "ISL", "352", ".is", "ISL", "IS", "IS"));
            Mappings.Add(new CountryMap("Israel", "IL", "ISR", "376", ".il", "ISR", "IL", "IL"));
            Mappings.Add(new CountryMap("Italien", "IT", "ITA", "380", ".it", "ITA", "IT", "IT"));
            Mappings.Add(new CountryMap("Jamaika", "JM", "JAM", "388", ".jm", "JAM", "JM", "JM"));
            Mappings.Add(new CountryMap("Japan", "JP", "JPN", "392", ".jp", "JPN", "JP", "JP"));
            Mappings.Add(new CountryMap("Jemen", "YE", "YEM", "887", ".ye", "YEM", "YE", "YE"));
            Mappings.Add(new CountryMap("Jersey", "JE", "JEY", "832", ".je", "", "JE", "JE"));
            Mappings.Add(new CountryMap("Jordanien", "JO", "JOR", "400", ".jo", "JOR", "JO", "JO"));
            Mappings.Add(new CountryMap("Jugoslawien", "YU", "YUG", "891", ".yu", "YUG", "YU", ""));
            Mappings.Add(new CountryMap("Cayman Islands", "KY", "CYM", "136", ".ky", "CAY", "KY", "KY"));
            Mappings.Add(new CountryMap("Kambodscha", "KH", "KHM", "116", ".kh", "CAM", "KH", "KH"));
            Mappings.Add(new CountryMap("Kamerun", "CM", "CMR", "120", ".cm", "CMR", "CM", "CM"));
            Mappings.Add(new CountryMap("Kanada", "CA", "CAN", "124", ".ca", "CAN", "CA", "CA"));
            Mappings.Add(new CountryMap("Kanarische Inseln", "IC", "", "", "", "", "", ""));
            Mappings.Add(new CountryMap("Kap Verde", "CV", "CPV", "132", ".cv", "CPV", "CV", "CV"));
            Mappings.Add(new CountryMap("Kasachstan", "KZ", "KAZ", "398", ".kz", "KAZ", "KZ", "KZ"));
            Mappings.Add(new CountryMap("Katar", "QA", "QAT", "634", ".qa", "QAT", "QA", "QA"));
            Mappings.Add(new CountryMap("Kenia", "KE", "KEN", "404", ".ke", "KEN", "KE", "KE"));
            Mappings.Add(new CountryMap("Kirgisistan", "KG", "KGZ", "417", ".kg", "KGZ", "KG", "KG"));
            Mappings.Add(new CountryMap("Kiribati", "KI", "KIR", "296", ".ki", "KIR", "KI", "KI"));
            Mappings.Add(new CountryMap("Kokosinseln", "CC", "CCK", "166", ".cc", "", "CC", "CC"));
            Mappings.Add(new CountryMap("Kolumbien", "CO", "COL", "170", ".co", "COL", "CO", "CO"));
            Mappings.Add(new CountryMap("Komoren", "KM", "COM", "174", ".km", "COM", "KM", "KM"));
            Mappings.Add(new CountryMap("Demokratische Republik Kongo", "CD", "COD", "180", ".cd", "COD", "CD", "CD"));
            Mappings.Add(new CountryMap("Republik Kongo", "CG", "COG", "178", ".cg", "CGO", "CG", "CG"));
            Mappings.Add(new CountryMap("Nordkorea", "KP", "PRK", "408", ".kp", "PRK", "KP", "KP"));
            Mappings.Add(new CountryMap("Südkorea", "KR", "KOR", "410", ".kr", "KOR", "KR", "KR"));
            Mappings.Add(new CountryMap("Kosovo", "XK", "XKX ", "", "", "KOS", "RS-KM", "XK"));
            Mappings.Add(new CountryMap("Kroatien", "HR", "HRV", "191", ".hr", "CRO", "HR", "HR"));
            Mappings.Add(new CountryMap("Kuba", "CU", "CUB", "192", ".cu", "CUB", "CU", "CU"));
            Mappings.Add(new CountryMap("Kuwait", "KW", "KWT", "414", ".kw", "KUW", "KW", "KW"));
            Mappings.Add(new CountryMap("Laos", "LA", "LAO", "418", ".la", "LAO", "LA", "LA"));
            Mappings.Add(new CountryMap("Lesotho", "LS", "LSO", "426", ".ls", "LES", "LS", "LS"));
            Mappings.Add(new CountryMap("Lettland", "LV", "LVA", "428", ".lv", "LAT", "LV", "LV"));
            Mappings.Add(new CountryMap("Libanon", "LB", "LBN", "422", ".lb", "LBN", "LB", "LB"));
            Mappings.Add(new CountryMap("Liberia", "LR", "LBR", "430", ".lr", "LBR", "LR", "LR"));
            Mappings.Add(new CountryMap("Libyen", "LY", "LBY", "434", ".ly", "LBA", "LY", "LY"));
            Mappings.Add(new CountryMap("Liechtenstein", "LI", "LIE", "438", ".li", "LIE", "LI", "LI"));
            Mappings.Add(new CountryMap("Litauen", "LT", "LTU", "440", ".lt", "LTU", "LT", "LT"));
            Mappings.Add(new CountryMap("Luxemburg", "LU", "LUX", "442", ".lu", "LUX", "LU", "LU"));
            Mappings.Add(new CountryMap("Macau", "MO", "MAC", "446", ".mo", "MAC", "MO", "MO"));
            Mappings.Add(new CountryMap("Madagaskar", "MG", "MDG", "450", ".mg", "MAD", "MG", "MG"));
            Mappings.Add(new CountryMap("Malawi", "MW", "MWI", "454", ".mw", "MAW", "MW", "MW"));
            Mappings.Add(new CountryMap("Malaysia", "MY", "MYS", "458", ".my", "MAS", "MY", "MY"));
            Mappings.Add(new CountryMap("Malediven", "MV", "MDV", "462", ".mv", "MDV", "MV", "MV"));
            Mappings.Add(new CountryMap("Mali", "ML", "MLI", "466", ".ml", "MLI", "ML", "ML"));
            Mappings.Add(new CountryMap("Malta", "MT", "MLT", "470", ".mt", "MLT", "MT", "MT"));
            Mappings.Add(new CountryMap("Marokko", "MA", "MAR", "504", ".ma", "MAR", "MA", "MA"));
            Mappings.Add(new CountryMap("Marshallinseln", "MH", "MHL", "584", ".mh", "MHL", "MH", "MH"));
            Mappings.Add(new CountryMap("Martinique", "MQ", "MTQ", "474", ".mq", "", "MQ", "MQ"));
            Mappings.Add(new CountryMap("Mauretanien", "MR", "MRT", "478", ".mr", "MTN", "MR", "MR"));
            Mappings.Add(new CountryMap("Mauritius", "MU", "MUS", "480", ".mu", "MRI", "MU", "MU"));
            Mappings.Add(new CountryMap("Mayotte", "YT", "MYT", "175", ".yt", "", "YT", "YT"));
            Mappings.Add(new CountryMap("Mexiko", "MX", "MEX", "484", ".mx", "MEX", "MX", "MX"));
            Mappings.Add(new CountryMap("Mikronesien", "FM", "FSM", "583", ".fm", "FSM", "FM", "FM"));
            Mappings.Add(new CountryMap("Moldau", "MD", "MDA", "498", ".md", "MDA", "MD", "MD"));
            Mappings.Add(new CountryMap("Monaco", "MC", "MCO", "492", ".mc", "MON", "MC", "MC"));
            Mappings.Add(new CountryMap("Mongolei", "MN", "MNG", "496", ".mn", "MGL", "MN", "MN"));
            Mappings.Add(new CountryMap("Montenegro", "ME", "MNE", "499", ".me", "MNE", "ME", "ME"));
            Mappings.Add(new CountryMap("Montserrat", "MS", "MSR", "500", ".ms", "", "MS", "MS"));
            Mappings.Add(new CountryMap("Mosambik", "MZ", "MOZ", "508", ".mz", "MOZ", "MZ", "MZ"));
            // This row shares "104" and ".mm" with the Burma row above. A first-match search on
            // either of those fields never reaches this row, while its other codes are unique and
            // do find it.
            Mappings.Add(new CountryMap("Myanmar", "MM", "MMR", "104", ".mm", "MYA", "MM", "MM"));
            Mappings.Add(new CountryMap("Namibia", "NA", "NAM", "516", ".na", "NAM", "NA", "NA"));
            Mappings.Add(new CountryMap("Nauru", "NR", "NRU", "520", ".nr", "NRU", "NR", "NR"));
            Mappings.Add(new CountryMap("Nepal", "NP", "NPL", "524", ".np", "NEP", "NP", "NP"));
            Mappings.Add(new CountryMap("Neukaledonien", "NC", "NCL", "540", ".nc", "", "NC", "NC"));
            Mappings.Add(new CountryMap("Neuseeland", "NZ", "NZL", "554", ".nz", "NZL", "NZ", "NZ"));
            Mappings.Add(new CountryMap("Nicaragua", "NI", "NIC", "558", ".ni", "NCA", "NI", "NI"));
            Mappings.Add(new CountryMap("Niederlande", "NL", "NLD", "528", ".nl", "NED", "NL", "NL"));
            Mappings.Add(new CountryMap("Niederländische Antillen", "AN", "ANT", "530", ".an", "AHO", "AN", "AN"));
            Mappings.Add(new CountryMap("Niger", "NE", "NER", "562", ".ne", "NIG", "NE", "NE"));
            Mappings.Add(new CountryMap("Nigeria", "NG", "NGA", "566", ".ng", "NGR", "NG", "NG"));
            Mappings.Add(new CountryMap("Niue", "NU", "NIU", "570", ".nu", "", "NU", "NU"));
            Mappings.Add(new CountryMap("Nördliche Marianen", "MP", "MNP", "580", ".mp", "", "MP", "MP"));
            Mappings.Add(new CountryMap("Nordmazedonien", "MK", "MKD", "807", ".mk", "MKD", "MK", "MK"));
            Mappings.Add(new CountryMap("Norfolkinsel", "NF", "NFK", "574", ".nf", "", "NF", "NF"));
            Mappings.Add(new CountryMap("Norwegen", "NO", "NOR", "578", ".no", "NOR", "NO", "NO"));
            Mappings.Add(new CountryMap("Oman", "OM", "OMN", "512", ".om", "OMA", "OM", "OM"));
            Mappings.Add(new CountryMap("Österreich", "AT", "AUT", "40", ".at", "AUT", "AT", "AT"));
            Mappings.Add(new CountryMap("Osttimor (Timor-Leste)", "TL", "TLS", "626", ".tl", "TLS", "TL", "TL"));
            Mappings.Add(new CountryMap("Pakistan", "PK", "PAK", "586", ".pk", "PAK", "PK", "PK"));
            Mappings.Add(new CountryMap("Palästina", "PS", "PSE", "275", ".ps", "PLE", "PS", "PS"));
            Mappings.Add(new CountryMap("Palau", "PW", "PLW", "585", ".pw", "PLW", "PW", "PW"));
            Mappings.Add(new CountryMap("Panama", "PA", "PAN", "591", ".pa", "PAN", "PA", "PA"));
            Mappings.Add(new CountryMap("Papua-Neuguinea", "PG", "PNG", "598", ".pg", "PNG", "PG", "PG"));
            Mappings.Add(new CountryMap("Paraguay", "PY", "PRY", "600", ".py", "PAR", "PY", "PY"));
            Mappings.Add(new CountryMap("Peru", "PE", "PER", "604", ".pe", "PER", "PE", "PE"));
            Mappings.Add(new CountryMap("Philippinen", "PH", "PHL", "608", ".ph", "PHI", "PH", "PH"));
            Mappings.Add(new CountryMap("Pitcairninseln", "PN", "PCN", "612", ".pn", "", "PN", "PN"));
            Mappings.Add(new CountryMap("Polen", "PL", "POL", "616", ".pl", "POL", "PL", "PL"));
            Mappings.Add(new CountryMap("Portugal", "PT", "PRT", "620", ".pt", "POR", "PT", "PT"));
            Mappings.Add(new CountryMap("Puerto\u00A0Rico", "PR", "PRI", "630", ".pr", "PUR", "PR", "PR"));
            Mappings.Add(new CountryMap("Réunion", "RE", "REU", "638", ".re", "", "RE", "RE"));
            Mappings.Add(new CountryMap("Ruanda", "RW", "RWA", "646", ".rw", "RWA", "RW", "RW"));
            Mappings.Add(new CountryMap("Rumänien", "RO", "ROU", "642", ".ro", "ROU", "RO", "RO"));
            Mappings.Add(new CountryMap("Russland", "RU", "RUS", "643", ".ru", "RUS", "RU", "RU"));
            Mappings.Add(new CountryMap("Salomonen", "SB", "SLB", "90", ".sb", "SOL", "SB", "SB"));
            Mappings.Add(new CountryMap("Saint-Barthélemy", "BL", "BLM", "652", ".bl", "", "BL", "BL"));
            Mappings.Add(new CountryMap("Saint-Martin (französischer Teil)", "MF", "MAF", "663", ".mf", "", "MF", "MF"));
            Mappings.Add(new CountryMap("Sambia", "ZM", "ZMB", "894", ".zm", "ZAM", "ZM", "ZM"));
            Mappings.Add(new CountryMap("Samoa", "WS", "WSM", "882", ".ws", "SAM", "WS", "WS"));
            Mappings.Add(new CountryMap("San\u00A0Marino", "SM", "SMR", "674", ".sm", "SMR", "SM", "SM"));
            Mappings.Add(new CountryMap("São\u00A0Tomé und\u00A0Príncipe", "ST", "STP", "678", ".st", "STP", "ST", "ST"));
            Mappings.Add(new CountryMap("Saudi-Arabien", "SA", "SAU", "682", ".sa", "KSA", "SA", "SA"));
            Mappings.Add(new CountryMap("Schweden", "SE", "SWE", "752", ".se", "SWE", "SE", "SE"));
            Mappings.Add(new CountryMap("Schweiz (Confoederatio Helvetica)", "CH", "CHE", "756", ".ch", "SUI", "CH", "CH"));
            Mappings.Add(new CountryMap("Senegal", "SN", "SEN", "686", ".sn", "SEN", "SN", "SN"));
            Mappings.Add(new CountryMap("Serbien", "RS", "SRB", "688", ".rs", "SRB", "RS", "RS"));
            Mappings.Add(new CountryMap("Seychellen", "SC", "SYC", "690", ".sc", "SEY", "SC", "SC"));
            Mappings.Add(new CountryMap("Sierra Leone", "SL", "SLE", "694", ".sl", "SLE", "SL", "SL"));
            Mappings.Add(new CountryMap("Simbabwe", "ZW", "ZWE", "716", ".zw", "ZIM", "ZW", "ZW"));
            Mappings.Add(new CountryMap("Singapur", "SG", "SGP", "702", ".sg", "SGP", "SG", "SG"));
            Mappings.Add(new CountryMap("Sint\u00A0Maarten", "SX", "SXM", "534", "", "", "SX", "SX"));
            Mappings.Add(new CountryMap("Slowakei", "SK", "SVK", "703", ".sk", "SVK", "SK", "SK"));
            Mappings.Add(new CountryMap("Slowenien", "SI", "SVN", "705", ".si", "SLO", "SI", "SI"));
            Mappings.Add(new CountryMap("Somalia", "SO", "SOM", "706", ".so", "SOM", "SO", "SO"));
            Mappings.Add(new CountryMap("Spanien", "ES", "ESP", "724", ".es", "ESP", "ES", "ES"));
            Mappings.Add(new CountryMap("Sri Lanka", "LK", "LKA", "144", ".lk", "SRI", "LK", "LK"));
            Mappings.Add(new CountryMap("St.\u00A0Helena, Ascension und Tristan da\u00A0Cunha", "SH", "SHN", "654", ".sh", "", "SH", "SH"));
            Mappings.Add(new CountryMap("St. Kitts und Nevis", "KN", "KNA", "659", ".kn", "SKN", "KN", "KN"));
            Mappings.Add(new CountryMap("St. Lucia", "LC", "LCA", "662", ".lc", "LCA", "LC", "LC"));
            Mappings.Add(new CountryMap("Saint-Pierre und Miquelon", "PM", "SPM", "666", ".pm", "", "PM", "PM"));
            Mappings.Add(new CountryMap("St.\u00A0Vincent und die Grenadinen", "VC", "VCT", "670", ".vc", "VIN", "VC", "VC"));
            Mappings.Add(new CountryMap("Südafrika", "ZA", "ZAF", "710", ".za", "RSA", "ZA", "ZA"));
            Mappings.Add(new CountryMap("Sudan", "SD", "SDN", "729", ".sd", "SUD", "SD", "SD"));
            Mappings.Add(new CountryMap("Südgeorgien und die Südlichen Sandwichinseln", "GS", "SGS", "239", ".gs", "", "GS", "GS"));
            Mappings.Add(new CountryMap("Südsudan", "SS", "SSD", "728", ".ss", "SSD", "SS", "SS"));
            Mappings.Add(new CountryMap("Suriname", "SR", "SUR", "740", ".sr", "SUR", "SR", "SR"));
            Mappings.Add(new CountryMap("Spitzbergen und Jan Mayen", "SJ", "SJM", "744", ".sj", "", "SJ", "SJ"));
            Mappings.Add(new CountryMap("Syrien", "SY", "SYR", "760", ".sy", "SYR", "SY", "SY"));
            Mappings.Add(new CountryMap("Tadschikistan", "TJ", "TJK", "762", ".tj", "TJK", "TJ", "TJ"));
            Mappings.Add(new CountryMap("Taiwan", "TW", "TWN", "158", ".tw", "TPE", "TW", "TW"));
            Mappings.Add(new CountryMap("Tansania", "TZ", "TZA", "834", ".tz", "TAN", "TZ", "TZ"));
            Mappings.Add(new CountryMap("Thailand", "TH", "THA", "764", ".th", "THA", "TH", "TH"));
            Mappings.Add(new CountryMap("Togo", "TG", "TGO", "768", ".tg", "TOG", "TG", "TG"));
            Mappings.Add(new CountryMap("Tokelau", "TK", "TKL", "772", ".tk", "", "TK", "TK"));
            Mappings.Add(new CountryMap("Tonga", "TO", "TON", "776", ".to", "TGA", "TO", "TO"));
            Mappings.Add(new CountryMap("Trinidad und Tobago", "TT", "TTO", "780", ".tt", "TTO", "TT", "TT"));
            Mappings.Add(new CountryMap("Tristan da Cunha", "TA", "TAA", "", "", "", "", ""));
            Mappings.Add(new CountryMap("Tschad", "TD", "TCD", "148", ".td", "CHA", "TD", "TD"));
            Mappings.Add(new CountryMap("Tschechien", "CZ", "CZE", "203", ".cz", "CZE", "CZ", "CZ"));
            Mappings.Add(new CountryMap("Tunesien", "TN", "TUN", "788", ".tn", "TUN", "TN", "TN"));
            Mappings.Add(new CountryMap("Türkei", "TR", "TUR", "792", ".tr", "TUR", "TR", "TR"));
            Mappings.Add(new CountryMap("Turkmenistan", "TM", "TKM", "795", ".tm", "TKM", "TM", "TM"));
            Mappings.Add(new CountryMap("Turks- und Caicosinseln", "TC", "TCA", "796", ".tc", "", "TC", "TC"));
            Mappings.Add(new CountryMap("Tuvalu", "TV", "TUV", "798", ".tv", "TUV", "TV", "TV"));
            Mappings.Add(new CountryMap("Uganda", "UG", "UGA", "800", ".ug", "UGA", "UG", "UG"));
            Mappings.Add(new CountryMap("Ukraine", "UA", "UKR", "804", ".ua", "UKR", "UA", "UA"));
            Mappings.Add(new CountryMap("Ungarn", "HU", "HUN", "348", ".hu", "HUN", "HU", "HU"));
            Mappings.Add(new CountryMap("United States Minor Outlying Islands", "UM", "UMI", "581", ".um", "", "UM", "UM"));
            Mappings.Add(new CountryMap("Uruguay", "UY", "URY", "858", ".uy", "URU", "UY", "UY"));
            Mappings.Add(new CountryMap("Usbekistan", "UZ", "UZB", "860", ".uz", "UZB", "UZ", "UZ"));
            Mappings.Add(new CountryMap("Vanuatu", "VU", "VUT", "548", ".vu", "VAN", "VU", "VU"));
            Mappings.Add(new CountryMap("Vatikanstadt", "VA", "VAT", "336", ".va", "", "VA", "VA"));
            Mappings.Add(new CountryMap("Venezuela", "VE", "VEN", "862", ".ve", "VEN", "VE", "VE"));
            Mappings.Add(new CountryMap("Vereinigte Arabische Emirate", "AE", "ARE", "784", ".ae", "UAE", "AE", "AE"));
            Mappings.Add(new CountryMap("Vereinigte Staaten", "US", "USA", "840", ".us", "USA", "US", "US"));
            Mappings.Add(new CountryMap("Vereinigtes Königreich (Großbritannien und Nordirland)", "GB", "GBR", "826", ".uk", "GBR", "GB", "GB"));
            Mappings.Add(new CountryMap("Vietnam", "VN", "VNM", "704", ".vn", "VIE", "VN", "VN"));
            Mappings.Add(new CountryMap("Wallis und Futuna", "WF", "WLF", "876", ".wf", "", "WF", "WF"));
            Mappings.Add(new CountryMap("Weihnachtsinsel", "CX", "CXR", "162", ".cx", "", "CX", "CX"));
            Mappings.Add(new CountryMap("Westsahara", "EH", "ESH", "732", ".eh", "", "EH", "EH"));
            // "180" also appears in the Demokratische Republik Kongo row, which is added earlier.
            // A first-match search on that field returns the Congo row, and this one is found only
            // through its other values.
            Mappings.Add(new CountryMap("Zaire", "ZR", "ZAR", "180", "", "ZAI", "", ""));
            Mappings.Add(new CountryMap("Zentralafrikanische Republik", "CF", "CAF", "140", ".cf", "CAF", "CF", "CF"));
            Mappings.Add(new CountryMap("Zypern", "CY", "CYP", "196", ".cy", "CYP", "CY", "CY"));

        }
        /// <summary>
        /// Linear search over the whole list in insertion order. A code that is absent costs one
        /// comparison per row, 262 with the built-in table. Matching uses invariant-culture,
        /// case-insensitive equality, so "de", "De" and "DE" all find the same row. Returns null
        /// when nothing matches, and callers have to check for that before reading properties.
        /// </summary>
        public static CountryMap GetMapByIsoAlpha2(string isoAlpha2)
        {
            // string.Equals with a StringComparison argument accepts null on either side without
            // throwing. A null argument equals only a null stored value and is unequal to any
            // non-null one. No trimming is done, so " DE" with a leading space matches nothing.
            // FirstOrDefault stops at the first hit, so a later row with the same IsoAlpha2 value
            // is never returned.
            return Mappings.FirstOrDefault(m => string.Equals(m.IsoAlpha2, isoAlpha2, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Works the same way as GetMapByIsoAlpha2 but compares the IOC property. When several rows
        /// share an IOC value, the one added earliest is returned. Null means no row matched.
        /// </summary>
        public static CountryMap GetMapByIOC(string ioc)
        {
            // Uses the same case-insensitive, null-tolerant comparison as the alpha-2 lookup, so
            // "ger" and "GER" are treated alike. The input is not trimmed or normalized.
            return Mappings.FirstOrDefault(m => string.Equals(m.IOC, ioc, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Delegates the search to GetMapByIOC and only reads a property from the row it gets back.
        /// A null result can mean that no row matched or that the matched row's IsoAlpha2 is itself
        /// null, and the caller cannot tell which. Because of first-match order, the alpha-2 code
        /// returned belongs to the earliest row holding that IOC value.
        /// </summary>
        public static string ConvertIOCToAlpha2(string ioc)
        {
            // Case is already ignored here. An input of "ger" finds a row whose stored IOC is
            // "GER".
            var map = GetMapByIOC(ioc);
            // The null-conditional operator turns a failed lookup into a null return instead of a
            // NullReferenceException. The code comes back in its stored casing, not the caller's,
            // so an input of "ger" yields the row's stored IsoAlpha2 exactly as it was written in
            // the table.
            return map?.IsoAlpha2;
        }

        /// <summary>
        /// Mirror of ConvertIOCToAlpha2: it finds the row by IsoAlpha2 and returns that row's IOC
        /// value, or null when no row matches. A round trip through both Convert methods gives back
        /// the starting code, in stored casing, only when the IOC value leads back to the same row.
        /// If an earlier row holds the same IOC value, the round trip lands on that earlier row
        /// instead.
        /// </summary>
        public static string ConvertIsoAlpha2ToIOC(string isoAlpha2)
        {
            // The first row whose IsoAlpha2 equals the input, ignoring case, is used. Later rows
            // with the same value are never consulted.
            var map = GetMapByIsoAlpha2(isoAlpha2);
            // Returns null rather than throwing when nothing matched. Otherwise the IOC value is
            // returned exactly as stored, including its stored casing.
            return map?.IOC;
        }
    }

}
