/*
 * Maps a FeeReduction to and from its network JSON form. The competition travels as its ObjId,
 * while EntryCount, Percentage and Absolute are copied as they are. Applying a DTO updates the
 * reduction the Serie returns for its ObjID and finishes with UpdateNavigation.
 */
using norririo.competition.NetworkJsonCompetition;

namespace norririo.competition.NetworkJson
{

    public static class NetworkJsonFeeReductionExtension
    {
        public static NetworkJsonFeeReduction ToNetworkJsonFeeReduction(this FeeReduction fr)
        {
            if (fr == null)
                return null;
            NetworkJsonFeeReduction nfr = new NetworkJsonFeeReduction
            {
                ObjID = fr.ObjId,
                BradatroId = fr.BradaTroId,
                GenericJsonStoreContent = fr.GenericJsonStoreContent,
                CompetitionID = fr.Competition?.ObjId,
                EntryCount = fr.EntryCount,
                Percentage = fr.Percentage,
                Absolute = fr.Absolute,
            };

            return nfr;
        }

        public static norririo.resources.EntityBase GetEntity(this NetworkJsonFeeReduction dto, Serie serie)
        {
            var fr = serie.GetFeeReduction(dto.ObjID);
            dto.SetBaseData(fr);
            if (dto.CompetitionID != null)
                fr.Competition = serie.GetCompetition(dto.CompetitionID.Value, false);
            // Unlike the competition, the three amounts are always overwritten, so the DTO's
            // values replace the stored ones even when the competition id is absent.
            fr.Absolute = dto.Absolute;
            fr.Percentage = dto.Percentage;
            fr.EntryCount = dto.EntryCount;

            fr.UpdateNavigation();

            return fr;
        }
    }
}
