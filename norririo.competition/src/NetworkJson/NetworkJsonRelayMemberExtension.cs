/*
 * Converts relay members between the domain model and network JSON. GetEntity finds the member by
 * ObjID and applies base data. It links competitor, single entry and multi-entry only when their
 * IDs are present, and sets Order if given, before calling UpdateNavigation.
 * ToNetworkJsonRelayMember writes each link as its ObjId.
 */
using norririo.competition;
using norririo.competition.NetworkJsonCompetition;
using norririo.competition.NetworkJson;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonRelayMemberExtension
    {
        public static norririo.resources.EntityBase GetEntity(this NetworkJsonRelayMember dto, Serie serie)
        {
            RelayMember relayMember = serie.GetRelayMember(dto.ObjID);
            dto.SetBaseData(relayMember);

            if (dto.CompetitorID != null) { relayMember.Competitor = serie.GetCompetitor(dto.CompetitorID.Value); }
            if (dto.SingleEntryID != null) { relayMember.SingleEntry = serie.GetSingleEntry(dto.SingleEntryID.Value); }
            if (dto.MultiEntryID != null) { relayMember.MultiEntry = serie.GetMultiEntry(dto.MultiEntryID.Value); }

            // EntryID is a fallback for the single entry, used only when SingleEntryID is missing.
            // When both are sent, SingleEntryID wins because this branch is skipped.
            if (dto.SingleEntryID == null && dto.EntryID != null)
            {
                relayMember.SingleEntry = serie.GetSingleEntry(dto.EntryID.Value);
            }

            if (dto.Order != null) { relayMember.Order = dto.Order.Value; }

            relayMember.UpdateNavigation();

            return relayMember;
        }

        /// <summary>
        /// Both EntryID and SingleEntryID carry the single entry's ObjId, so a reader of either
        /// field finds the same entry. A null member gives a null DTO.
        /// </summary>
        public static NetworkJsonRelayMember ToNetworkJsonRelayMember(this RelayMember m) 
        {
            if (m == null) {return null;}
            var dto = new NetworkJsonRelayMember()
            {
                ObjID = m.ObjId,
                BradatroId = m.BradaTroId,
                GenericJsonStoreContent = m.GenericJsonStoreContent,

                CompetitorID = m.Competitor?.ObjId,
                EntryID = m.SingleEntry?.ObjId, // Legacy
                SingleEntryID = m.SingleEntry?.ObjId,
                MultiEntryID = m.MultiEntry?.ObjId,
                Order = m.Order
            };

            return dto;
        }

    }
}
