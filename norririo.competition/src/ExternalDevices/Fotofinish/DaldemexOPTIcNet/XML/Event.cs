using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using norririo.resources;
using norririo.resources.Helper;

namespace norririo.competition.ExternalDevices.Fotofinish.DaldemexOPTIcNet.XML {
    /// <summary>
    /// One timed discipline in the export, built per round, squad or timeslot by CreateFromRound.
    /// </summary>
    [Serializable]
    public class Event {
        #region Properties
        /// <summary>
        /// Name der Zeit-Disziplin
        /// Examples: 400m Hürden (M50), Weitsprung
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Identifikator der Klasse und Disziplin
        /// </summary>
        [XmlAttribute]
        public string Id { get; set; }

        /// <summary>
        /// Distanz in Meter für Laufwettbewerbe
        /// </summary>
        [XmlAttribute]
        public int Distance { get; set; }

        /// <summary>
        /// Typ der Distanz
        /// </summary>
        [XmlAttribute]
        public DistanceTypeEnum DistanceType { get; set; }

        /// <summary>
        /// Startzeit der Disziplin, Zeitzone ist Lokal (Beispiel: +01:00)
        /// </summary>
        [XmlAttribute]
        public string ScheduledStarttime { get; set; }

        /// <summary>
        /// Liste mit den eingetragenen Disziplinen
        /// </summary>
        [XmlElement("Heat")]
        public List<Heat> Heats { get; set; }
        #endregion

        #region Constructors
        public Event() {
            Name = "";
            DistanceType = DistanceTypeEnum.Regular;
            Heats = new List<Heat>();
        }
        #endregion

        #region Fabric Methods
        /// <summary>
        /// Builds the event for a round, optionally narrowed to a squad or a timeslot, with squad
        /// checked before timeslot. The event comes back without heats when the relevant state is
        /// before GunReady or at or after Done; callers drop such events.
        /// </summary>
        public static Event CreateFromRound(Round r, SquadStart squad, Timeslot timeslot) {
            // CourseLength is cast to int, so a fractional length is truncated.
            Event ret = new Event() { Distance = (int) r.Event.CourseLength };
            // The name is the event name and class list, then the parent short list, then the
            // squad name or " - " plus the timeslot name. The round name is appended only when
            // there is neither parent nor timeslot.
            ret.Name = r.Event.Name + " " + r.Event.getClassesString(false, true, true);
            if(!r.Event.HasNoParent) {
                ret.Name += r.Event.ParentsShortList;
            }
            if(squad != null) {
                ret.Name += " " + squad.Name;
            }
            if(timeslot != null) {
                ret.Name += " - " + timeslot.Name;
            }

            if(r.Event.HasNoParent && timeslot == null) {
                ret.Name += " - " + r.Name;
            }

            if(r.Event.IsRelayEvent) {
                ret.DistanceType = DistanceTypeEnum.Relay;
            } else if(r.Event.IsSteeplechase) {
                ret.DistanceType = DistanceTypeEnum.Steeplechase;
            } else if(r.Event.Type == Dradetra.Athletics.Enums.EventType.HurdleRun) {
                ret.DistanceType = DistanceTypeEnum.Hurdles;
            }

            if(squad != null) {
                // If the squad has no RoundSquad for this round, Id and start time stay unset and
                // no state check applies.
                RoundSquad rSquad = squad.RoundSquadForRound(r);
                if(rSquad != null) {
                    ret.Id = rSquad.ObjId.ToString();
                    ret.ScheduledStarttime = rSquad.Time.ToString("hh\\:mm");

                    if(rSquad.State < Dradetra.Athletics.Enums.RoundState.StartlistOfficial || rSquad.State >= Dradetra.Athletics.Enums.RoundState.Finished) {       // Es ist noch nicht gestartet, oder soll einen Neulauf erfolgen: gar nicht mitliefern
                        return ret;
                    }
                }
            } else if(timeslot != null) {
                ret.Id = timeslot.ObjId.ToString();
                ret.ScheduledStarttime = timeslot.Time.ToString("hh\\:mm");

                if(timeslot.State < Dradetra.Athletics.Enums.RoundState.StartlistOfficial || timeslot.State >= Dradetra.Athletics.Enums.RoundState.Finished) {       // Es ist noch nicht gestartet, oder soll einen Neulauf erfolgen: gar nicht mitliefern
                    return ret;
                }
            } else {
                ret.Id = r.ObjId.ToString();
                ret.ScheduledStarttime = r.Time.ToString("hh\\:mm");

                if(r.State < Dradetra.Athletics.Enums.RoundState.StartlistOfficial || r.State >= Dradetra.Athletics.Enums.RoundState.Finished) {       // Es ist noch nicht gestartet, oder soll einen Neulauf erfolgen: gar nicht mitliefern
                    return ret;
                }
            }

            // Die Zeitführung gehört dazu
            var heatGroups = r.HeatGroups
                .Where(h => h.Squad == squad && h.Timeslot == timeslot)
                .OrderBy(h => h.Time);

            // Only heat groups with exactly this squad and timeslot are taken; with both null,
            // only groups that have neither. Groups without competing entries, and heats that end
            // up empty, are skipped.
            foreach(var hg in heatGroups) {
                if(hg.Entries != null && hg.RealCompetingSingleEntries.Count > 0) {
                    Heat h2 = Heat.CreateFromHeatGroup(hg);
                    if(h2.Entries.Any()) {
                        ret.Heats.Add(h2);
                    }
                }
            }
            return ret;
        }
        #endregion

    }
}
