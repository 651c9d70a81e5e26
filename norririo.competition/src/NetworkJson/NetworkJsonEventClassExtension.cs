/*
 * Maps the link between an event and a class, with its per-class limits, to and from the network
 * JSON DTO. GetEntity fetches the EventsClasses row by ObjID and resolves competition, class and
 * event through the serie. It also moves the row out of a previous event's collection when the
 * event changes. ToNetworkJsonEventClass writes the references as ObjIds and copies the limit
 * values.
 */
using System.Collections.Generic;
using norririo.resources;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonEventClassExtension
    {
        public static EntityBase GetEntity(this NetworkJsonCompetition.NetworkJsonEventClass dto, Serie serie)
        {
            EventsClasses e =
                serie.GetEventsClasses(
                    dto.ObjID, true);
            dto.SetBaseData(e);

            if (dto.CompetitionID != null)
            {
                e.Competition = serie.GetCompetition(dto.CompetitionID.Value, true);
            }

            if (dto.ClassID != null)
            {
                e.Class = serie.GetClass(dto.ClassID.Value, true);
            }

            if (dto.EventID != null)
            {
                // When the row already points at a different event than the one the DTO names, it
                // is first removed from that event's EventsClasses, so it is not listed under two
                // events. oldEvent holds the looked-up target event, not the previous one.
                Event oldEvent = serie.GetEvent(dto.EventID.Value, true);
                if( e.Event != null && e.Event != oldEvent)
                {
                    e.Event.EventsClasses?.Remove(e);
                }
                e.Event = serie.GetEvent(dto.EventID.Value, true);
            }

            // Each limit value is applied only when the DTO carries it, so omitted values keep
            // what the entity already has.
            if (dto.Best != null)
            {
                e.Best = dto.Best.Value;
            }
            if (dto.Worst != null)
            {
                e.Worst = dto.Worst.Value;
            }
            if (dto.MinValue != null)
            {
                e.MinValue = dto.MinValue.Value;
            }
            if (dto.Weight != null)
            {
                e.Weight = dto.Weight.Value;
            }
            if (dto.Height != null)
            {
                e.Height = dto.Height.Value;
            }
            if (dto.Wind != null)
            {
                e.Wind = dto.Wind.Value;
            }

            e.UpdateNavigation();

            return e;
        }

        public static NetworkJsonCompetition.NetworkJsonEventClass ToNetworkJsonEventClass(this EventsClasses c)
        {
            // A null row maps to a null DTO.
            if (c == null) return null;

            NetworkJsonCompetition.NetworkJsonEventClass dto = new NetworkJsonCompetition.NetworkJsonEventClass()
            {
                ObjID = c.ObjId,
                BradatroId = c.BradaTroId,
                GenericJsonStoreContent = c.GenericJsonStoreContent,
            };

            if (c.Competition != null)
            {
                dto.CompetitionID = c.Competition.ObjId;
            }

            if (c.Event != null)
            {
                dto.EventID = c.Event.ObjId;
            }

            if (c.Class != null)
            {
                dto.ClassID = c.Class.ObjId;
            }

            // Limits are copied unconditionally, unlike GetEntity, which treats them as optional.
            dto.Best = c.Best;
            dto.Worst = c.Worst;
            dto.MinValue = c.MinValue;
            dto.Weight = c.Weight;
            dto.Height = c.Height;
            dto.Wind = c.Wind;

            return dto;
        }
    }
}
