/*
 * Copies round-squad data between the network JSON DTO and the RoundSquad entity in a Serie.
 * GetEntity resolves the round and squad references by id, applies only the fields the DTO
 * supplies and refreshes navigation. ToNetworkJsonRoundSquad turns those references back into
 * nullable ids.
 */
using System;
using norririo.resources;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonRoundSquadExtension
    {
        /// <summary>
        /// Round, SquadStart, Time and State keep their values when the DTO leaves them null.
        /// </summary>
        public static EntityBase GetEntity(this NetworkJsonCompetition.NetworkJsonRoundSquad dto, Serie serie)
        {
            RoundSquad rs_RoundSquad = serie.GetRoundSquad(dto.ObjID);
            dto.SetBaseData(rs_RoundSquad);

            if (dto.RoundId != null) rs_RoundSquad.Round = serie.GetRound(dto.RoundId.Value);
            if (dto.SquadId != null) rs_RoundSquad.SquadStart = serie.GetSquad(dto.SquadId.Value);
            if (dto.Time != null) rs_RoundSquad.Time = dto.Time.Value;
            // DateOverride is assigned even when null, so a null DTO value clears an existing
            // override.
            rs_RoundSquad.DateOverride = dto.DateOverride;
            if (dto.State != null) rs_RoundSquad.State = dto.State.Value;

            rs_RoundSquad.UpdateNavigation();

            return rs_RoundSquad;
        }

        /// <summary>
        /// Returns null for null input; a missing round or squad becomes a null id.
        /// </summary>
        public static NetworkJsonCompetition.NetworkJsonRoundSquad ToNetworkJsonRoundSquad(this RoundSquad r)
        {
            if (r == null) return null;
            return new NetworkJsonCompetition.NetworkJsonRoundSquad()
            {
                ObjID = r.ObjId,
                BradatroId = r.BradaTroId,
                GenericJsonStoreContent = r.GenericJsonStoreContent,

                RoundId = r.Round == null ? (Guid?)null : r.Round.ObjId,
                SquadId = r.SquadStart == null ? (Guid?)null : r.SquadStart.ObjId,

                State = r.State,
                Time = r.Time,
                DateOverride = r.DateOverride,
            };
        }
    }
}
