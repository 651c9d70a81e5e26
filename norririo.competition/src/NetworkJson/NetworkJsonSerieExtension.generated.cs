/*
 * Maps a Serie to and from its network JSON DTO. GetEntity creates a new Serie when none is
 * passed, copies the base data, id and name, and syncs the communications to the DTO's id list.
 * ToNetworkJsonSerie fills a new DTO and adds the communication ids through a chained helper.
 */
using System;
using norririo.resources;
using System.Collections.Generic;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonSerieExtension
    {
        public static EntityBase GetEntity(this NetworkJsonCompetition.NetworkJsonSerie dto, Serie serie)
        {
            // A null serie is replaced by a new one, so the first load of a serie can pass null.
            if (serie == null) serie = new Serie();

            dto.SetBaseData(serie);

            // The id is set from the DTO after SetBaseData, so a newly created Serie takes the
            // sender's id.
            serie.ObjId = dto.ObjID;
            serie.Name = dto.Name;

            serie.Communications.SyncChildCollection(dto.Communications);

            return serie;
        }

        public static NetworkJsonCompetition.NetworkJsonSerie ToNetworkJsonSerie(this Serie s)
        {
            if (s == null) return null;
            return new NetworkJsonCompetition.NetworkJsonSerie()
            {
                ObjID = s.ObjId,
                BradatroId = s.BradaTroId,
                GenericJsonStoreContent = s.GenericJsonStoreContent,
                Name = s.Name,

                Communications = new List<Guid>(),
            }
            .SetDtoCommunications(s)
            ;
        }
        /// <summary>
        /// Leaves the empty Communications list as it is when the serie has none.
        /// </summary>
        private static NetworkJsonCompetition.NetworkJsonSerie SetDtoCommunications(this NetworkJsonCompetition.NetworkJsonSerie serie, Serie relC) { if (relC.Communications != null && relC.Communications.Count > 0) { foreach (var rel in relC.Communications) { serie.Communications.Add(rel.ObjId); } }; return serie; }
    }
}
