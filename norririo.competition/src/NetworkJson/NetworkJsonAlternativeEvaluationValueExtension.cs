/*
 * Maps an alternative evaluation value between its network JSON DTO and the serie entity:
 * GetEntity fetches by id, applies base data, links the parent evaluation when an id is given,
 * sets Value and refreshes navigation, and ToNetworkJsonAlternativeEvaluationValue writes the same
 * fields back with the parent as an id.
 */
namespace norririo.competition.NetworkJson
{
    using norririo.resources;

    public static class NetworkJsonAlternativeEvaluationValueExtension
    {
        public static EntityBase GetEntity(this NetworkJsonCompetition.NetworkJsonAlternativeEvaluationValue dto,
            Serie serie)
        {
            var aev = serie.GetAlternativeEvaluationValue(dto.ObjID, true);
            dto.SetBaseData(aev);

            // Without an AlternativeEvaluationID the existing parent link is kept; the parent
            // lookup passes true just like the value lookup.
            if(dto.AlternativeEvaluationID != null)
                aev.AlternativeEvaluation = serie.GetAlternativeEvaluation(dto.AlternativeEvaluationID.Value, true);

            aev.Value = dto.Value;
            aev.UpdateNavigation();
            return aev;
        }

        public static NetworkJsonCompetition.NetworkJsonAlternativeEvaluationValue ToNetworkJsonAlternativeEvaluationValue(
            this AlternativeEvaluationValue aev)
        {
            if(aev == null)
                return null;

            var dto = new NetworkJsonCompetition.NetworkJsonAlternativeEvaluationValue
            {
                ObjID = aev.ObjId,
                BradatroId = aev.BradaTroId,
                GenericJsonStoreContent = aev.GenericJsonStoreContent,
            };

            if(aev.AlternativeEvaluation != null)
                dto.AlternativeEvaluationID = aev.AlternativeEvaluation.ObjId;

            dto.Value = aev.Value;
            return dto;
        }
    }
}
