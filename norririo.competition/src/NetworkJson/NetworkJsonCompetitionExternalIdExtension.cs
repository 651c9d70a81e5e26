/*
 * Converts a competition's external id record between its network JSON form and the entity held by
 * a Serie, in both directions. GetEntity fetches the entity through the serie by ObjID with the
 * flag true, applies the shared base data, and then links the competition and copies the provider
 * and id. ToNetworkJsonCompetitionExternalId goes the other way and reduces the competition
 * reference to its ObjId.
 */
using norririo.resources;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonCompetitionExternalIdExtension
    {
        public static EntityBase GetEntity(this NetworkJsonCompetition.NetworkJsonCompetitionExternalId dto, Serie serie)
        {
            CompetitionExternalId e =
                serie.GetCompetitionExternalId(
                    dto.ObjID, true);
            dto.SetBaseData(e);

            // A missing CompetitionID leaves the current competition link in place rather than
            // clearing it.
            if (dto.CompetitionID != null)
            {
                e.Competition = serie.GetCompetition(dto.CompetitionID.Value, true);
            }

            e.Provider = dto.Provider;
            e.ExternalId = dto.ExternalId;

            // Called after every assignment, so it sees the final competition reference.
            e.UpdateNavigation();

            return e;
        }

        public static NetworkJsonCompetition.NetworkJsonCompetitionExternalId ToNetworkJsonCompetitionExternalId(this CompetitionExternalId e)
        {
            if (e == null) return null;

            NetworkJsonCompetition.NetworkJsonCompetitionExternalId dto = new NetworkJsonCompetition.NetworkJsonCompetitionExternalId()
            {
                ObjID = e.ObjId,
                BradatroId = e.BradaTroId,
                GenericJsonStoreContent = e.GenericJsonStoreContent,
            };

            if (e.Competition != null)
            {
                dto.CompetitionID = e.Competition.ObjId;
                dto.ExternalId = e.ExternalId;
                dto.Provider = e.Provider;
            }

            return dto;
        }

    }
}
