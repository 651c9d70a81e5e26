using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using norririo.resources;
using norririo.resources.Helper;

namespace norririo.competition.ExternalDevices.Fotofinish.DaldemexOPTIcNet.XML {

    /// <summary>
    /// Abbildung eines Wettlauf-Ergebnisses
    /// </summary>
    [Serializable]
    public class HeatResult {
        #region Properties

        /// <summary>
        /// Lokale Startzeit der Disziplin
        /// </summary>
        [XmlAttribute]
        public string Starttime {
            get {
                if(!StarttimeValue.HasValue) {
                    return null;
                }
                // Written as for example "13:05:07.1234", with exactly four fraction digits; finer
                // ticks are dropped.
                return StarttimeValue.Value.ToString("hh\\:mm\\:ss\\.ffff");
            }
            set {
                // Unparsable text yields null, and the heat result then carries no start time.
                if(string.IsNullOrWhiteSpace(value) || !TimeSpan.TryParse(value, CultureInfo.InvariantCulture, out TimeSpan sTime)) {
                    StarttimeValue = null;
                } else {
                    StarttimeValue = sTime;
                }
            }
        }

        /// <summary>
        /// Lokale Startzeit der Disziplin
        /// </summary>
        [XmlIgnore]
        public TimeSpan? StarttimeValue { get; set; }

        /// <summary>
        /// Name der Zeit-Disziplin
        /// Examples: 400m Hürden (M50), Weitsprung
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Interne ID der NORRIRIO
        /// </summary>
        [XmlAttribute]
        public int InternalId { get; set; }

        /// <summary>
        /// Identifikator der Klasse und Disziplin
        /// </summary>
        [XmlAttribute]
        public string Id { get; set; }

        /// <summary>
        /// Bei Sprungdisziplinen: Der Wind. NORRIRIO exportiert nur in m/s
        /// </summary>
        [XmlAttribute]
        public string Wind {
            get {
                if(!WindValue.HasValue) {
                    return null;
                }
                return WindValue.Value.ToString(CultureInfo.InvariantCulture);
            }
            set {
                // Empty or unparsable wind becomes null rather than 0, so a missing reading stays
                // distinguishable from calm.
                if(string.IsNullOrWhiteSpace(value) || !decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal decValue)) {
                    WindValue = null;
                } else {
                    WindValue = decValue;
                }
            }
        }

        /// <summary>
        /// Bei Sprungdisziplinen: Der Wind. NORRIRIO exportiert nur in m/s
        /// </summary>
        [XmlIgnore]
        public decimal? WindValue { get; set; }

        /// <summary>
        /// Bei Sprungdisziplinen: Typ der gemessenen Windgeschwindigkeit
        /// </summary>
        [XmlAttribute]
        public WindUnitEnum WindUnit { get; set; }

        /// <summary>
        /// Distanz der einzelnen Läufe, NORRIRIO exportiert immer in Metern
        /// </summary>
        [XmlAttribute]
        public int DistanceMeters { get; set; }

        /// <summary>
        /// Ergebnisse der Athleten
        /// </summary>
        [XmlArrayItem("Competitor")]
        public List<CompetitorResult> Results { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Converts a read result file into a heat result. The file name is always used for output;
        /// the start time is used only when present.
        /// </summary>
        public FotofinishHeatResult ToFotofinishHeatResult(string FileName, DaldemexOPTIcNet opti) {
            FotofinishHeatResult ret = new FotofinishHeatResult();
            ret.UseFilenameForOutput = true;
            ret.Filename = FileName;
            ret.Wind = WindValue;
            ret.ContainsReactionTimes = opti.SendsReactionTimes;

            if(StarttimeValue.HasValue) {
                ret.Time = StarttimeValue.Value;
                ret.UseTimeWhenFilenameOutput = true;
            }

            // Matching is by the string form of ObjId, which is what Heat exports as Id. No match
            // leaves HeatGroup null, but the results are still built.
            ret.HeatGroup = opti?.Competition?.Serie?.HeatGroups?.FirstOrDefault(hg => hg.ObjId.ToString() == Id);

            // Missing Results yields an empty list, and rows without bib and lane are skipped.
            if(Results != null) {
                foreach(var result in Results) {
                    var fr = result.ToFotofinishSingleResult(ret.HeatGroup, opti);
                    if(fr != null) {
                        ret.SingleResults.Add(fr);
                    }
                }
            }

            return ret;
        }
        #endregion
    }
}
