using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace norririo.competition.ExternalDevices.Fotofinish.DaldemexOPTIcNet.XML {

    /// <summary>
    /// Stellt ein Meeting dar - NORRIRIO spielt dabei eine Competition das ganze XML Dokument
    /// </summary>
    [Serializable]
    public class Meet {
        #region Properties

        /// <summary>
        /// Bezeichnung des Meetings
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Unique Meeting Identifier
        /// </summary>
        [XmlAttribute]
        public string Id { get; set; }

        /// <summary>
        /// Veranstaltungsort (Stadt) des Meetings
        /// </summary>
        [XmlAttribute]
        public string City { get; set; }

        /// <summary>
        /// Liste mit den Tagen und deren enthaltenen Eventuals
        /// </summary>
        [XmlElement("Session")]
        public List<Session> Sessions { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Placeholder values for the serializer. CreateFromCompetition replaces Name, Id and City.
        /// </summary>
        public Meet() {
            Name = "MeetName";
            Id = new Guid().ToString();
            City = "Daldemex-Dradetra";
            Sessions = new List<Session>();
        }
        #endregion

        #region Fabric Method
        public static Meet CreateFromCompetition(Competition c) {
            Meet ret = new Meet() {
                Name = c.Name,
                Id = c.ObjId.ToString(),
                City = c.Town,
            };
            foreach(var date in c.RoundDates) {
                // Nr comes from the count of sessions kept so far. Days without events are dropped
                // without leaving gaps, so the kept days are numbered 1, 2, 3.
                var session = Session.CreateFromCompetitionDate(c, date, ret.Sessions.Count + 1);
                if(session.Events.Any()) {
                    ret.Sessions.Add(session);
                }
            }
            return ret;
        }
        #endregion
    }
}
