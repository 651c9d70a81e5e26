/*
 * Maps an extra fee charged on an entry to and from its network JSON DTO. GetEntity fetches the
 * record by ObjID with true, resolves the single entry, multi entry and extra fee ids through the
 * serie with false, and copies the payment state. ToNetworkJsonEntryExtraFee reduces each
 * reference that is present to its ObjId.
 */
using norririo.resources;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonEntryExtraFeeExtension
    {
        public static EntityBase GetEntity(this NetworkJsonCompetition.NetworkJsonEntryExtraFee dto, Serie serie)
        {
            EntryExtraFee e =
                serie.GetEntryExtraFee(
                    dto.ObjID, true);
            dto.SetBaseData(e);

            // The three links are handled independently, so a DTO may name a single entry, a multi
            // entry or both. An absent id leaves that link as it was.
            if (dto.SingleEntryID != null)
            {
                e.SingleEntry = serie.GetSingleEntry(dto.SingleEntryID.Value, false);
            }
            if (dto.MultiEntryID != null)
            {
                e.MultiEntry = serie.GetMultiEntry(dto.MultiEntryID.Value, false);
            }
            if (dto.ExtraFeeID != null)
            {
                e.ExtraFee = serie.GetExtraFee(dto.ExtraFeeID.Value, false);
            }

            // Payment state is taken from the DTO as is, with no null check.
            e.AmountPayed = dto.AmountPayed;
            e.IsPayed = dto.IsPayed;

            e.UpdateNavigation();

            return e;
        }

        public static NetworkJsonCompetition.NetworkJsonEntryExtraFee ToNetworkJsonEntryExtraFee(this EntryExtraFee cfi)
        {
            if (cfi == null) return null;

            NetworkJsonCompetition.NetworkJsonEntryExtraFee dto = new NetworkJsonCompetition.NetworkJsonEntryExtraFee()
            {
                ObjID = cfi.ObjId,
                BradatroId = cfi.BradaTroId,
                GenericJsonStoreContent = cfi.GenericJsonStoreContent,
            };

            // Each id is written only when its reference is set; otherwise it stays at the DTO
            // default.
            if (cfi.SingleEntry != null)
            {
                dto.SingleEntryID = cfi.SingleEntry.ObjId;
            }
            if (cfi.MultiEntry != null)
            {
                dto.MultiEntryID = cfi.MultiEntry.ObjId;
            }
            if (cfi.ExtraFee != null)
            {
                dto.ExtraFeeID = cfi.ExtraFee.ObjId;
            }

            dto.AmountPayed = cfi.AmountPayed;
            dto.IsPayed = cfi.IsPayed;

            return dto;
        }
    }
}
