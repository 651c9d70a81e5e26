/*
 * Converts Session entities to and from their network JSON DTO within a Serie. GetEntity gets the
 * session by its DTO id, links the competition by id, copies the fields and then refreshes
 * navigation. ToNetworkJsonSession does the reverse and turns the competition reference into a
 * nullable id.
 */
using System;
using norririo.resources;


namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonSessionExtension
    {
        public static EntityBase GetEntity(this NetworkJsonCompetition.NetworkJsonSession dto, Serie serie)
        {
            Session s_Session = null;
            s_Session = serie.GetSession(dto.ObjID);
                

            dto.SetBaseData(s_Session);

            // A null CompetitionID keeps the current competition instead of clearing it.
            if (dto.CompetitionID != null) s_Session.Competition = serie.GetCompetition(dto.CompetitionID.Value);
            // Name and Order are always copied, even when null.
            s_Session.Name = dto.Name;
            s_Session.Order = dto.Order;
            // Start and end times and dates change only when the DTO carries them, so a partial
            // DTO keeps the stored values.
            if (dto.StartTime != null) s_Session.StartTime = dto.StartTime.Value;
            if (dto.EndTime != null) s_Session.EndTime = dto.EndTime.Value;
            if (dto.StartDate != null) s_Session.StartDate = dto.StartDate.Value;
            if (dto.EndDate != null) s_Session.EndDate = dto.EndDate.Value;
             
            s_Session.UpdateNavigation();

            return s_Session;
        }

        /// <summary>
        /// Returns null for a null session.
        /// </summary>
        public static NetworkJsonCompetition.NetworkJsonSession ToNetworkJsonSession(this Session e)
        {
            if (e == null) return null;
            return new NetworkJsonCompetition.NetworkJsonSession()
            {
                ObjID = e.ObjId,
                BradatroId = e.BradaTroId, 
                GenericJsonStoreContent = e.GenericJsonStoreContent,

                CompetitionID = e.Competition == null ? (Guid?)null : e.Competition.ObjId,
                Name = e.Name,
                Order = e.Order,
                StartTime = e.StartTime,
                EndTime = e.EndTime,
                StartDate = e.StartDate,
                EndDate = e.EndDate,
            };
        }
    }
}
