/*
 * Maps a CompetitionExternalId to a JSON-friendly form that holds the competition's ObjId, and
 * getEntity maps it back onto the Serie's entity with the same ObjID.
 */
using System;
using System.Resources;
using norririo.localization;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;


namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonCompetitionExternalId : NetworkJsonEntity
    {
        public NetworkJsonCompetitionExternalId()
        {
        }

        public NetworkJsonCompetitionExternalId(CompetitionExternalId e)
            : base(e)
        {
            // ExternalId and Provider are read only inside this check. An entity without a
            // competition is therefore sent with a null ExternalId and the default Provider.
            if (e.Competition != null)
            {
                CompetitionID = e.Competition.ObjId;
                this.ExternalId = e.ExternalId;
                this.Provider = e.Provider;
            }
        }
        
        public Guid? CompetitionID { get; set; }
        public string ExternalId { get; set; }
        public ExternalIdProvider Provider { get; set; }

        public override EntityBase getEntity(Serie serie)
        {
            CompetitionExternalId e = NetworkJsonCompetition.GetCompetitionExternalId(serie, this.ObjID);

            SetBaseData(e);

            if (CompetitionID != null)
            {
                e.Competition = NetworkJsonCompetition.GetCompetition(serie, CompetitionID.Value);
            }
            
            // These are written without a null check, so those defaults replace the receiving
            // entity's values.
            e.Provider = this.Provider;
            e.ExternalId = this.ExternalId;

            e.UpdateNavigation();

            return e;
        }        
    }
}
