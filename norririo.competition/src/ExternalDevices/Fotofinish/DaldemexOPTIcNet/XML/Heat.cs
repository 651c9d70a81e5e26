using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using norririo.resources.Helper;

namespace norririo.competition.ExternalDevices.Fotofinish.DaldemexOPTIcNet.XML {
    /// <summary>
    /// Verwaltet die Teilnehmerliste / Zeitführung eines Laufs.
    /// </summary>
    [Serializable]
    public class Heat {

        #region Properties
        /// <summary>
        /// Name des Laufs
        /// Examples: 1. Lauf, 2. Lauf, Halbfinale, Finale, ...
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Lokale Startzeit des Rennens
        /// </summary>
        [XmlAttribute]
        public string ScheduledStarttime { get; set; }

        /// <summary>
        /// Einzigartiger Identifikatior des Rennens
        /// </summary>
        [XmlAttribute]
        public string Id { get; set; }

        /// <summary>
        /// Lauf-Index, Erstes Element ist 1
        /// </summary>
        [XmlAttribute]
        public int Nr { get; set; }

        /// <summary>
        /// Distanz in Meter (distanzlose Mehrkämpfe: 0)
        /// </summary>
        [XmlAttribute]
        public int Distance { get; set; }

        /// <summary>
        /// Distanz Typ des Wettbewerbs
        /// </summary>
        [XmlAttribute]
        public DistanceTypeEnum DistanceType { get; set; }

        /// <summary>
        /// Teilnehmerliste des Laufs/Rennens
        /// </summary>
        [XmlElement("Competitor")]
        public List<Competitor> Entries { get; set; }

        /// <summary>
        /// Gesetzt bei Erstellung als außnahme, da Serialisierung nicht genutzt wird
        /// </summary>
        [XmlIgnore]
        public HeatGroup HeatGroup { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// These defaults serve the XML serializer. CreateFromHeatGroup overwrites Id, Nr, start
        /// time and distance.
        /// </summary>
        public Heat() {
            Name = "";
            ScheduledStarttime = "01:00";
            Id = new Guid().ToString();
            DistanceType = DistanceTypeEnum.Regular;
            Entries = new List<Competitor>();
        }
        #endregion

        #region Fabric Methods
        /// <summary>
        /// Erstellt eine XML Heat aus einem HeatGroup Objekt
        /// </summary>
        /// <param name="hg">HeatGroup Instanz</param>
        /// <returns>Erstellte XML Objekt Instanz</returns>
        public static Heat CreateFromHeatGroup(HeatGroup hg) {
            // HeatGroup is kept on the instance even though it is not serialized, because Session
            // sorts its events by that group's Time.
            Heat ret = new Heat() {
                HeatGroup = hg,
                Nr = hg.HeatNr,
                Id = hg.ObjId.ToString(),
                ScheduledStarttime = hg.Time.ToString("hh\\:mm"),
                Distance = (int) hg.Round.Event.CourseLength,
            };

            ret.Name = FotofinishHelper.GetFullHeatName(hg);

            // Only relay and hurdle are distinguished here, with relay checked first. All other
            // events stay Regular.
            if(hg.Round.Event.IsRelayEvent) {
                ret.DistanceType = DistanceTypeEnum.Relay;
            } else if(hg.Round.Event.Type == Dradetra.Athletics.Enums.EventType.HurdleRun) {
                ret.DistanceType = DistanceTypeEnum.Hurdles;
            }

            // Competitors are listed by HeatPosition, and ties in HeatPosition are ordered by
            // HeatSubPosition.
            var find = hg.RealCompetingSingleEntries.OrderBy(e => e.HeatPosition).ThenBy(e => e.HeatSubPosition);
            foreach(var viewEntry in find) {
                var item = Competitor.CreateFromEntry(viewEntry);
                ret.Entries.Add(item);
            }

            return ret;
        }
        #endregion
    }
}
