/*
 * Links a competition to an identifier string issued by an external provider.
 */
using System;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonCompetitionExternalId : NetworkJsonEntity
    {
        public Guid? CompetitionID { set; get; }
        public string ExternalId { set; get; }
        public ExternalIdProvider Provider { set; get; }
    }
}
