/*
 * Maps tracking record items between the TrackingRecordItem entity and its network JSON DTO.
 * GetEntity finds the entity in the serie by ObjID, copies base data and resolves Competition from
 * its Guid ID when present. It overwrites every other field from the DTO, then refreshes
 * navigation. ToNetworkJsonTrackingRecordItem copies the same fields back and reduces Competition
 * to its ObjId.
 */
using System;
using norririo.resources;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonTrackingRecordItemExtension
    {
        /// <summary>
        /// Returns an updated entity
        /// </summary>
        /// <param name="dto">The dto</param>
        /// <returns></returns>
        public static EntityBase GetEntity(this NetworkJsonCompetition.NetworkJsonTrackingRecordItem dto, Serie serie)
        {
            norririo.competition.TrackingRecordItem entity = NetworkJsonExtensions.GetTrackingRecordItem(serie, dto.ObjID);
            NetworkJsonExtensions.SetBaseData(dto, entity);
            if (dto.CompetitionID != null)
                entity.Competition = NetworkJsonExtensions.GetCompetition(serie, (Guid)dto.CompetitionID);
            // From here on every field is assigned without a null check, so the DTO stands for the
            // full state of these values. Only Competition keeps the rule that null means
            // unchanged.
            entity.CalcFilterString = dto.CalcFilterString;
            entity.Code = dto.Code;
            entity.DisplayFilterString = dto.DisplayFilterString;
            entity.HasMultiSingle = dto.HasMultiSingle;
            entity.Longname = dto.Longname;
            entity.Output_PrintRecord = dto.Output_PrintRecord;
            // The DTO and the entity spell the output flags with different casing (Output_TvRecord
            // and Output_TVRecord, Output_ViewCis and Output_ViewCIS), so a rename must be matched
            // in both mapping methods.
            entity.Output_TVRecord = dto.Output_TvRecord;
            entity.Output_TVRecordTime = dto.Output_TvRecordTime;
            entity.Output_ViewCIS = dto.Output_ViewCis;
            entity.PrintCode = dto.PrintCode;
            entity.Priority = dto.Priority;
            entity.RecordType = dto.RecordType;
            entity.RecordSubType = dto.RecordSubType;
            entity.Shortname = dto.Shortname;

            // Set the navigation at the end - so if nothing has changed no database update is enforced
            entity.UpdateNavigation();
            return entity;
        }

        public static NetworkJsonCompetition.NetworkJsonTrackingRecordItem ToNetworkJsonTrackingRecordItem
        (this TrackingRecordItem t)
        {
            if (t is null)
                return null;

            var dto = new NetworkJsonCompetition.NetworkJsonTrackingRecordItem
            {
                ObjID = t.ObjId,
                BradatroId = t.BradaTroId,
                GenericJsonStoreContent=t.GenericJsonStoreContent,

                CalcFilterString = t.CalcFilterString,
                Code = t.Code,
                DisplayFilterString = t.DisplayFilterString,
                HasMultiSingle = t.HasMultiSingle,
                Longname = t.Longname,
                Output_PrintRecord = t.Output_PrintRecord,
                Output_TvRecord = t.Output_TVRecord,
                Output_TvRecordTime = t.Output_TVRecordTime,
                Output_ViewCis = t.Output_ViewCIS,
                PrintCode = t.PrintCode,
                Priority = t.Priority,
                RecordType = t.RecordType,
                RecordSubType = t.RecordSubType,
                Shortname = t.Shortname,
                CompetitionID = t.Competition is null ? null : (Guid?)t.Competition.ObjId,
            };
            return dto;
        }
    }
}
