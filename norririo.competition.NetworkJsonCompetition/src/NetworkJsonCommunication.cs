/*
 * A message for a competition, optionally tied to a single or multi entry, with flags naming which
 * areas it affects.
 */
using System;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonCommunication : NetworkJsonEntity
    {
        public Guid? ConcernedStructureGuid { get; set; }
        public CommunicationType CommunicationType { get; set; }
        public Guid? SingleEntryId { get; set; }
        public Guid? MultiEntryId { get; set; }
        public Guid? CompetitionId { get; set; }
        public DateTime? CreatedOn { get; set; }
        public string Content { get; set; }
        public string TitleMain { get; set; }
        public string TitleSecondary { get; set; }
        public string Issuer { get; set; }
        /// <summary>
        /// The three Affects flags are independent, so a message can mark several areas or none;
        /// each is false when absent.
        /// </summary>
        public bool AffectsSchedule { get; set; }
        public bool AffectsResults { get; set; }
        public bool AffectsOther { get; set; }
    }
}
