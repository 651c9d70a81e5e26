/*
 * Maps a Communication entity in a Serie to and from its network JSON form. GetEntity resolves the
 * entity and its optional single entry, multi entry and competition links through the serie by id.
 * It copies the remaining fields unconditionally and then calls UpdateNavigation.
 * ToNetworkJsonCommunication reverses this and writes each link as the linked object's ObjId only
 * when that link exists.
 */
using norririo.competition.NetworkJsonCompetition;
using norririo.resources;

namespace norririo.competition.NetworkJson
{

    public static class NetworkJsonCommunicationExtension
    {
        /// <summary>
        /// Updates the communication the serie returns and returns that same object.
        /// </summary>
        public static EntityBase GetEntity(this NetworkJsonCommunication dto, Serie serie)
        {
            Communication e = serie.GetCommunication(dto.ObjID, true);
            dto.SetBaseData(e);
            // Each link is resolved only when its id is present. An absent id leaves the existing
            // link in place instead of removing it.
            if (dto.MultiEntryId != null)
            {
                e.MultiEntry = serie.GetMultiEntry(dto.MultiEntryId.Value, true);
            }

            if (dto.SingleEntryId != null)
            {
                e.SingleEntry = serie.GetSingleEntry(dto.SingleEntryId.Value, true);
            }

            if (dto.CompetitionId != null)
            {
                e.Competition = serie.GetCompetition(dto.CompetitionId.Value, true);
            }

            // These fields are always overwritten, so nulls in the dto replace the stored values.
            e.CommunicationType = dto.CommunicationType;
            e.Content = dto.Content;
            e.CreatedOn = dto.CreatedOn;
            e.TitleMain = dto.TitleMain;
            e.TitleSecondary = dto.TitleSecondary;
            e.Issuer = dto.Issuer;
            e.AffectsResults = dto.AffectsResults;
            e.AffectsSchedule = dto.AffectsSchedule;
            e.AffectsOther = dto.AffectsOther;
            e.ConcernedStructureGuid = dto.ConcernedStructureGuid;

            // Done after the links and fields are set, so navigation uses the final values.
            e.UpdateNavigation();

            return e;
        }

        public static NetworkJsonCommunication ToNetworkJsonCommunication(this Communication e)
        {
            // A null communication converts to null.
            if (e == null)
            {
                return null;
            }

            var dto = new NetworkJsonCommunication
            {
                ObjID = e.ObjId,
                BradatroId = e.BradaTroId,
                GenericJsonStoreContent = e.GenericJsonStoreContent
            };

            // An unlinked reference leaves the matching dto id at its initial value.
            if (e.SingleEntry != null)
            {
                dto.SingleEntryId = e.SingleEntry.ObjId;
            }

            if (e.MultiEntry != null)
            {
                dto.MultiEntryId = e.MultiEntry.ObjId;
            }

            if (e.Competition != null)
            {
                dto.CompetitionId = e.Competition.ObjId;
            }

            dto.CommunicationType = e.CommunicationType;
            dto.CreatedOn = e.CreatedOn;
            dto.Content = e.Content;
            dto.TitleMain = e.TitleMain;
            dto.TitleSecondary = e.TitleSecondary;
            dto.Issuer = e.Issuer;
            dto.AffectsResults = e.AffectsResults;
            dto.AffectsSchedule = e.AffectsSchedule;
            dto.AffectsOther = e.AffectsOther;
            dto.ConcernedStructureGuid = e.ConcernedStructureGuid;

            return dto;
        }
    }
}
