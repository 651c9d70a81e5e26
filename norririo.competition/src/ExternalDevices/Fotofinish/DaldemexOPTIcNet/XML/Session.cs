/*
 * Builds the Session element for one competition day of the photo-finish XML.
 * CreateFromCompetitionDate turns each run round held on that date into Events, drops those
 * without heats and sorts the rest by start time. Meet.CreateFromCompetition calls it once per
 * round date and numbers only the sessions it keeps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using norririo.resources;
using norririo.resources.Helper;

namespace norririo.competition.ExternalDevices.Fotofinish.DaldemexOPTIcNet.XML {
    /// <summary>
    /// Stellt die Zeitspielpläne eines Tages dar
    /// </summary>
    [Serializable]
    public class Session {
        #region Properties
        /// <summary>
        /// Bezeichnung des Wettkampftages (Vergabe Art freistehend)
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Unique Session Identifier
        /// </summary>
        [XmlAttribute]
        public string Id { get; set; }

        /// <summary>
        /// Reihenfolge des Wettkampftages. Der erste Tag erhällt den Zähler 1
        /// </summary>
        [XmlAttribute]
        public int Nr { get; set; }

        /// <summary>
        /// Wettkampfort der Disziplin
        /// </summary>
        [XmlAttribute]
        public string Location { get; set; }

        /// <summary>
        /// Kategorie der Disziplin (Zeit/Distanz)
        /// </summary>
        [XmlAttribute]
        public SessionTypeEnum Type { get; set; }

        /// <summary>
        /// Datum des Wettkampftages (Beispiel 2016-11-17)
        /// </summary>
        [XmlAttribute]
        public string Date { get; set; }

        /// <summary>
        /// Liste mit den an diesem Tag stattfindenden Eventuals
        /// </summary>
        [XmlElement("Event")]
        public List<Event> Events { get; set; }
        #endregion

        #region Constructors
        public Session() {
            Name = "";
            // Placeholder value; CreateFromCompetitionDate replaces it with the date string.
            Id = new Guid().ToString();
            Location = "";
            Type = SessionTypeEnum.Run;
            // Defaults to today; the factory overwrites it with the requested day.
            Date = DateTime.Now.ToString("yyyy-MM-dd");
            Events = new List<Event>();
        }
        #endregion

        #region Fabric Methods
        public static Session CreateFromCompetitionDate(Competition c, DateTime date, int n) {
            Session ret = new Session() {
                Date = date.ToString("yyyy-MM-dd"),
                Nr = n,
                Location = c.LocationName,
            };
            // Id and Name both take the date text, for example 2016-11-17, so a session is
            // identified by its day alone.
            ret.Id = ret.Date;
            ret.Name = ret.Date;
            // Only run-type events qualify, and rounds are matched on the calendar day, ignoring
            // the time of day.
            foreach(Round r in c.Events.Where(e => EventTypeHelper.isRun(e.Type)).SelectMany(er => er.Rounds).Where(r => r.Date.Date == date.Date)) {
                // A round with squad starts gives one Event per squad. Timeslots are used only
                // when there are no squads, and the round becomes a single Event only when it has
                // neither.
                if(r.RoundSquads.Any()) {
                    foreach(RoundSquad rs in r.RoundSquads.OrderBy(s => s.SquadStart.Number)) {
                        Event newEvent = Event.CreateFromRound(r, rs.SquadStart, null);
                        // CreateFromRound returns an Event without heats when the state is before
                        // StartlistOfficial or at or after Finished, or when no heat has competing
                        // entries. Such events are skipped.
                        if(newEvent.Heats.Any()) {
                            ret.Events.Add(newEvent);
                        }
                    }
                } else if(r.Timeslots.Any()) {
                    foreach(Timeslot ts in r.Timeslots.OrderBy(ts => ts.Time)) {
                        Event newEvent = Event.CreateFromRound(r, null, ts);
                        if(newEvent.Heats.Any()) {
                            ret.Events.Add(newEvent);
                        }
                    }
                } else {
                    Event newEvent = Event.CreateFromRound(r, null, null);
                    if(newEvent.Heats.Any()) {
                        ret.Events.Add(newEvent);
                    }
                }
            }

            // Each kept event has a heat whose HeatGroup was set by Heat.CreateFromHeatGroup. An
            // event with heats at 10:30 and 09:45 is sorted by 09:45, so it comes before one that
            // starts at 10:00.
            ret.Events = ret.Events.OrderBy(e => e.Heats.Select(h => h.HeatGroup.Time).OrderBy(t => t).FirstOrDefault()).ToList();

            return ret;
        }
        #endregion
    }
}
