/*
 * Converts an ExtraFee into its network JSON form and applies such a form back onto the ExtraFee
 * held by a Serie. Going out, each related entity is reduced to its ObjId, or null when it is
 * absent. Coming back, each non-null id is resolved through the Serie, Value is overwritten, and
 * UpdateNavigation runs once all fields are set.
 */
using norririo.competition.NetworkJsonCompetition;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonExtraFeeExtension
    {
        public static NetworkJsonExtraFee ToNetworkJsonExtraFee(this ExtraFee ef)
        {
            if (ef == null)
                return null;
            NetworkJsonExtraFee exf = new NetworkJsonExtraFee
            {
                ObjID = ef.ObjId,
                BradatroId = ef.BradaTroId,
                GenericJsonStoreContent = ef.GenericJsonStoreContent,
                Value = ef.Value,
                FeeItem = ef.FeeItem?.ObjId,
                Class = ef.Class?.ObjId,
                Event = ef.Event?.ObjId,
                AlternativeEvaluation = ef.AlternativeEvaluation?.ObjId,
                Competition = ef.Competition?.ObjId,
            };

            return exf;
        }

        public static norririo.resources.EntityBase GetEntity(this NetworkJsonExtraFee dto, Serie serie)
        {
            var exf = serie.GetExtraFee(dto.ObjID);
            dto.SetBaseData(exf);
            exf.Value = dto.Value;
            // A null id leaves the current reference unchanged rather than clearing it. The same
            // holds for Class, Event, AlternativeEvaluation and Competition below.
            if (dto.FeeItem != null)
                exf.FeeItem = serie.GetFeeItem(dto.FeeItem.Value);
            if (dto.Class != null)
                exf.Class = serie.GetClass(dto.Class.Value);
            if (dto.Event != null)
                exf.Event = serie.GetEvent(dto.Event.Value);
            if (dto.AlternativeEvaluation != null)
                exf.AlternativeEvaluation = serie.GetAlternativeEvaluation(dto.AlternativeEvaluation.Value);
            if (dto.Competition != null)
                exf.Competition = serie.GetCompetition(dto.Competition.Value);

            exf.UpdateNavigation();

            return exf;
        }
    }
}
