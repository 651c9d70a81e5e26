using System;

namespace norririo.competition.NetworkJsonCompetition
{
    /// <summary>
    /// Link between an event and an individual or team entry within a competition.
    /// </summary>
    public class NetworkJsonEventItem : NetworkJsonEntity
    {
        /// <summary>
        /// ID of the EventItem (hurdle, shotput, etc)
        /// </summary>
        public Guid? EventID { set; get; }

        /// <summary>
        /// ID of the registratio of the competitor (not the athlete) per EventItem
        /// </summary>
        public Guid? EntryID { set; get; }

        /// <summary>
        /// Id of the registration of a team (not the team itself) per EventItem (e.g. for Cross-Country)
        /// </summary>
        public Guid? MultiEntryID { get; set; }

        /// <summary>
        /// ID of the competition in which the EventItem is used
        /// </summary>
        public Guid? CompetitionID { get; set; }

        /// <summary>
        /// Flag wether the EventItem is officially run or not
        /// </summary>
        public bool? IsChecked { set; get; }

        /// <summary>
        /// Multiplikator of the event item (used in multiple events with default = 1 for contributing points to cup ranking)
        /// </summary>
        public double? Multiplicator { set; get; }
    }
}
