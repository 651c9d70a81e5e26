/*
 * Converts records between the domain model and network JSON. GetEntity looks the record up in the
 * serie by ObjID and applies base data. It then resolves the competition, multi-entry and
 * single-entry links through the serie, copies the descriptive fields and calls UpdateNavigation.
 * ToNetworkJsonRecord does the reverse, writing each link as its ObjId or null. Every field in
 * GetEntity is overwritten, so the DTO stands for the full state of the record.
 */
using System;
using norririo.competition;
using norririo.competition.NetworkJsonCompetition;
using norririo.competition.NetworkJson;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonRecordExtension
    {
        public static norririo.resources.EntityBase GetEntity(this NetworkJsonRecord dto, Serie serie)
        {
            Record record = serie.GetRecord(dto.ObjID);
            dto.SetBaseData(record);
            
            // Each link is always reassigned, so a null ID clears it rather than keeping the
            // current one.
            record.Competition = dto.CompetitionID == null ? null : serie.GetCompetition(dto.CompetitionID.Value);   
            record.MultiEntry = dto.MultiEntryId == null ? null : serie.GetMultiEntry(dto.MultiEntryId.Value);   
            record.SingleEntry = dto.SingleEntryId == null ? null : serie.GetSingleEntry(dto.SingleEntryId.Value);   
            record.ClassShort = dto.ClassShort;
            record.Code = dto.Code;
            record.CompetitorFirstName = dto.CompetitorFirstName;
            record.CompetitorLastName = dto.CompetitorLastName;
            record.CompetitorNation = dto.CompetitorNation;
            record.CompetitorYob = dto.CompetitorYob;
            record.Date = dto.Date;
            record.Environment = dto.Environment;
            record.EventShort = dto.EventShort;
            record.EventShortInternational = dto.EventShortInternational;
            record.Gender = dto.Gender;
            // The location fields change name between the two sides: LocationTown and
            // LocationNation in the DTO map to Location_Town and Location_Nation on the entity,
            // and the reverse in ToNetworkJsonRecord.
            record.Location_Town = dto.LocationTown; 
            record.Location_Nation = dto.LocationNation; 
            record.TypeValue = dto.TypeValue;
            record.Value = dto.Value;
            record.Wind = dto.Wind;

            record.UpdateNavigation();

            return record;
        }

        public static NetworkJsonRecord ToNetworkJsonRecord(this Record r) 
        {
            // A null record gives a null DTO.
            if (r == null) { return null; }
            var dto = new NetworkJsonRecord()
            {
                ObjID = r.ObjId,
                BradatroId = r.BradaTroId,
                GenericJsonStoreContent = r.GenericJsonStoreContent,

                ClassShort = r.ClassShort,
                Code = r.Code,
                CompetitorFirstName = r.CompetitorFirstName,
                CompetitorLastName = r.CompetitorLastName,
                CompetitorNation = r.CompetitorNation,
                CompetitorYob = r.CompetitorYob,
                Date = r.Date,
                Environment = r.Environment,
                EventShort = r.EventShort,
                EventShortInternational = r.EventShortInternational,
                Gender = r.Gender,
                LocationTown = r.Location_Town,
                LocationNation = r.Location_Nation,
                TypeValue = r.TypeValue,
                Value = r.Value,
                Wind = r.Wind,

                CompetitionID = r.Competition?.ObjId,
                MultiEntryId = r.MultiEntry?.ObjId,
                SingleEntryId = r.SingleEntry?.ObjId
            };

            return dto;
        }

    }
}
