/*
 * Maps an event item, which ties an event to a single or multi entry, to and from its network JSON
 * DTO. GetEntity fetches the item by ObjID through the serie, resolves competition, event and
 * entry ids, and applies the optional check flag and multiplicator. ToNetworkJsonEventItem writes
 * each present reference back as its ObjId.
 */
using norririo.competition.Helper;
using norririo.resources;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonEventItemExtension
    {
        public static EntityBase GetEntity(this NetworkJsonCompetition.NetworkJsonEventItem dto, Serie serie)
        {
            EventItem e =
                serie.GetEventItem(
                    dto.ObjID, true);
            dto.SetBaseData(e);

            if (dto.CompetitionID != null)
            {
                e.Competition = serie.GetCompetition(dto.CompetitionID.Value, true);
            }
            // Event, single entry and multi entry are each looked up with true. The item may name
            // a single entry, a multi entry or both, and an absent id leaves that reference
            // untouched.
            if (dto.EventID != null)
            {
                e.Evt = serie.GetEvent(dto.EventID.Value, true);
            }
            if (dto.EntryID != null)
            {
                e.Entry = serie.GetSingleEntry(dto.EntryID.Value, true);
            }
            if (dto.MultiEntryID != null)
            {
                e.MultiEntry = serie.GetMultiEntry(dto.MultiEntryID.Value, true);
            }
            // IsChecked and Multiplicator are nullable in the DTO and applied only when present,
            // whereas ToNetworkJsonEventItem always writes both.
            if (dto.IsChecked != null)
            {
                e.IsChecked = dto.IsChecked.Value;
            }
            if (dto.Multiplicator != null)
            {
                e.Multiplicator = dto.Multiplicator.Value;
            }

            // Called last so it sees every link set above.
            e.UpdateNavigation();

            return e;
        }

        public static NetworkJsonCompetition.NetworkJsonEventItem ToNetworkJsonEventItem(this EventItem c)
        {
            if (c == null) return null;

            NetworkJsonCompetition.NetworkJsonEventItem dto = new NetworkJsonCompetition.NetworkJsonEventItem()
            {
                ObjID = c.ObjId,
                BradatroId = c.BradaTroId,
                GenericJsonStoreContent = c.GenericJsonStoreContent,
            };

            // Each id is written only when the matching reference is set, so a missing event or
            // entry leaves its id field unset.
            if (c.Competition != null)
            {
                dto.CompetitionID = c.Competition.ObjId;
            }
            if (c.Evt != null)
            {
                dto.EventID = c.Evt.ObjId;
            }
            if (c.Entry != null)
            {
                dto.EntryID = c.Entry.ObjId;
            }
            if (c.MultiEntry != null)
            {
                dto.MultiEntryID = c.MultiEntry.ObjId;
            }

            dto.IsChecked = c.IsChecked;
            dto.Multiplicator = c.Multiplicator;

            return dto;
        }
    }
}
