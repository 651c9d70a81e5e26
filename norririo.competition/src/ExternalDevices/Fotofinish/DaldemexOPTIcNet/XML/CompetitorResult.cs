using System;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using BRARETEC.SportTime;

namespace norririo.competition.ExternalDevices.Fotofinish.DaldemexOPTIcNet.XML {
    /// <summary>
    /// Eine Competitor-Instanz in der XML wird auf diese Instanz gemappt. Die Competitor-Instanz bildet aber auch
    /// Wettkampf-Ergebnisse ab, deshalb werden diese alle in dieser Klasse gesammelt.
    /// </summary>
    [Serializable]
    public class CompetitorResult : Competitor {

        #region Properties

        /// <summary>
        /// Platzierung des Athleten nach dem Wettblick
        /// </summary>
        [XmlAttribute]
        public int Rank { get; set; }

        /// <summary>
        /// Zeit des Athleten im Wettlauf
        /// </summary>
        [XmlAttribute]
        public string Runtime { get; set; }

        /// <summary>
        /// Zeit des Athleten im Wettlauf - mit voller Genauigkeit
        /// </summary>
        [XmlAttribute]
        public string RuntimeFullPrecision { get; set; }

        /// <summary>
        /// Zusatzinformationen des Schiedsrichters
        /// </summary>
        [XmlAttribute]
        public string Comment { get; set; }

        /// <summary>
        /// Spezielle Ergebniscodes (z.B. DNS, DNF, DQ, etc.)
        /// </summary>
        [XmlAttribute]
        public string State { get; set; }

        /// <summary>
        /// Spezielle Ergebniscodes (z.B. DNS, DNF, DQ, etc.)
        /// Wird zusätzlich zu State aufgeführt, da DaldemexOptic zwei Codes senden kann
        /// </summary>
        [XmlAttribute]
        public string Disqualification { get; set; }

        /// <summary>
        /// Reaktionszeit ein Athleten auf den Start des Rennens
        /// </summary>
        [XmlAttribute]
        public string Reaction {
            get {
                if(!ReactionValue.HasValue) {
                    return null;
                }
                // Invariant culture keeps the dot as the decimal separator. "0.000#" writes three
                // or four decimals, so 0.15 becomes "0.150" and 0.1234 stays "0.1234".
                return ReactionValue.Value.ToString("0.000#", CultureInfo.InvariantCulture);
            }
            set {
                // Empty or unparsable text sets the value to null instead of failing
                // deserialization. NumberStyles.Any also accepts signs, thousands separators and
                // exponents.
                if(string.IsNullOrWhiteSpace(value) || !decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out decimal decValue)) {
                    ReactionValue = null;
                } else {
                    ReactionValue = decValue;
                }
            }
        }

        /// <summary>
        /// Reaktionszeit ein Athleten auf den Start des Rennens
        /// </summary>
        [XmlIgnore]
        public decimal? ReactionValue { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Erstellt ein FotofinishSingleResult für den Athleten aus den XML Daten
        /// </summary>
        /// <param name="hg">Der zugehörige HeatGroup für das Ergebnis</param>
        /// <param name="opti">DaldemexOPTI Datenhalter</param>
        /// <returns>Das erstellte Ergebnis</returns>
        public FotofinishSingleResult ToFotofinishSingleResult(HeatGroup hg, IOPTIcNet opti) {
            // A row with neither bib nor lane cannot be matched to an athlete. Returning null lets
            // the caller skip it.
            if(Bib == 0 && Lane == 0) {
                return null;
            }

            FotofinishSingleResult ret = new FotofinishSingleResult() {
                HeatGroup = hg,
                Rank = Rank,
                Bib = Bib.ToString(),
                Lane = Lane,
            };
            if(!string.IsNullOrWhiteSpace(Comment)) {
                ret.Comment = Comment;
            }

            string runtime = Runtime;

            // With thousandths enabled, the full-precision time is rounded up to thousandths and
            // replaces Runtime. If it parses to SportTime.Intitial, Runtime is kept.
            if(opti.UseThousandth && !string.IsNullOrWhiteSpace(RuntimeFullPrecision)) {
                SportTime rt_sportTime = SportTime.ParseFormatted(RuntimeFullPrecision);

                if(rt_sportTime != SportTime.Intitial) {
                    runtime = rt_sportTime.PrecisionThousandthRoundedUp.GetFormattedString(Precision.Thousandths);
                }
            }

            // Starts at 2 and is passed by ref so the parser may adjust it. The final value
            // becomes Resolution.
            int precision = 2;
            int ms = norririo.resources.TextHelper.TimestringToMillisecondsInt(runtime, ref precision);
            // Only a positive millisecond count counts as a time. Zero or less falls through to
            // the status codes.
            if(ms > 0) {
                ret.Value = ms;
                ret.Resolution = precision;
                ret.Status = EntryState.Set;
            } else {
                // Da ja keine Zeit geschaft wurde, sind das Status kodes
                bool isDefault = false;
                string code = State?.Trim();
                // Codes are matched case-sensitively after trimming, and a null State goes to
                // default.
                switch(code) {
                    case "DNF":
                    case "FAL":         // Falling down
                    case "fall":
                        ret.Status = EntryState.Dnf;
                        break;
                    case "DNS":
                        ret.Status = EntryState.Dns;
                        break;
                    case "DQ":
                    case "DQR":
                    case "DRL":
                    case "DSQ":
                    case "DQB":
                    case "DQA":
                    case "FR1":
                    case "FR2":
                    case "FR3":
                    case "FR4":
                    case "FR5":
                    case "DISQ":
                        ret.Status = EntryState.Dsq;
                        break;
                    case "CAN":
                    case "checkout":
                        ret.Status = EntryState.Dnf;
                        break;
                    case "SUR":
                    case "surrender":
                        ret.Status = EntryState.Dnf;
                        break;
                    default:
                        ret.Status = EntryState.None;
                        isDefault = true;
                        break;
                }

                // Disqualification is only consulted when State held no known code.
                if(isDefault) {
                    code = Disqualification?.Trim();

                    if(string.IsNullOrWhiteSpace(code)) {
                        ret.Status = EntryState.None;
                    } else {
                        // Contains on the configured string is a substring test, so a code matches
                        // if it appears anywhere in it. The lists are tried in the order DSQ, DNF,
                        // DNS, CAN and the first hit wins. No hit leaves None.
                        if(!string.IsNullOrWhiteSpace(opti.Code_DSQ) && opti.Code_DSQ.Contains(code)) {
                            ret.Status = EntryState.Dsq;
                        } else if(!string.IsNullOrWhiteSpace(opti.Code_DNF) && opti.Code_DNF.Contains(code)) {
                            ret.Status = EntryState.Dnf;
                        } else if(!string.IsNullOrWhiteSpace(opti.Code_DNS) && opti.Code_DNS.Contains(code)) {
                            ret.Status = EntryState.Dns;
                        } else if(!string.IsNullOrWhiteSpace(opti.Code_CAN) && opti.Code_CAN.Contains(code)) {
                            ret.Status = EntryState.Dnf;
                        }
                    }
                }

            }
            // The reaction time is carried over whatever the status.
            ret.ReactionTime = ReactionValue;

            return ret;
        }
        #endregion

    }
}
