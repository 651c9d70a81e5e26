/*
 * Maps single entries between the network JSON DTO and the SingleEntry entity in a Serie.
 * GetEntity fetches the entry by id and resolves each referenced entity through the Serie. It then
 * applies the scalar fields, accepting start data only when it carries a newer timestamp, and
 * syncs the child collections. It also pushes group rank and qualification into their helper
 * objects and refreshes navigation last. ToNetworkJsonSingleEntry flattens the entry into a DTO
 * and fills the id lists and the drop-startlist dictionary through chained private helpers.
 */
using System;
using norririo.resources;
using norririo.competition.Helper;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonSingleEntryExtension
    {
        /// <summary>
        /// Changes the entry that serie.GetSingleEntry returns and returns that same entry.
        /// </summary>
        public static EntityBase GetEntity(this NetworkJsonCompetition.NetworkJsonSingleEntry dto, Serie serie)
        {
            SingleEntry e_SingleEntry = null;
            e_SingleEntry = serie.GetSingleEntry(dto.ObjID);

            dto.SetBaseData(e_SingleEntry);
            
            // Competitor and Class are only replaced when an id is sent; a null id keeps the
            // current link.
            if (dto.CompetitorID != null) e_SingleEntry.Competitor = serie.GetCompetitor(dto.CompetitorID.Value);
            if (dto.ClassID != null) e_SingleEntry.Class = serie.GetClass(dto.ClassID.Value);
            if (dto.RoundID != null)
            {
                Round round = serie.GetRound(dto.RoundID.Value);
                // When the round changes, the entry is first removed from the old round's
                // SingleEntries; the null-conditional skips that when the old round has no
                // collection. Moving from round A to round B takes it out of A's list, while the
                // same round, or no previous round, removes nothing.
                if (e_SingleEntry.Round != null && e_SingleEntry.Round != round) { e_SingleEntry.Round.SingleEntries?.Remove(e_SingleEntry); }
                e_SingleEntry.Round = round;
            }
            // These five links are always overwritten, so a null id clears the reference, unlike
            // Competitor, Class and Round above.
            e_SingleEntry.HeatGroup = dto.HeatgroupID == null ? null : serie.GetHeatGroup(dto.HeatgroupID.Value);
            e_SingleEntry.OriginalHeatgroup = dto.OriginalHeatgroupID == null ? null : serie.GetHeatGroup(dto.OriginalHeatgroupID.Value);
            e_SingleEntry.Squad = dto.SquadID == null ? null : serie.GetSquad(dto.SquadID.Value);
            e_SingleEntry.Timeslot = dto.TimeslotID == null ? null : serie.GetTimeslot(dto.TimeslotID.Value);
            e_SingleEntry.Interview = dto.InterviewID == null ? null : serie.GetCommunication(dto.InterviewID.Value);

            // Parents are synced to MultiPointIDs, which ToNetworkJsonSingleEntry fills from
            // Parents.
            e_SingleEntry.Parents.SyncChildCollection(dto.MultiPointIDs);

            // For these nullable DTO fields, null means "unchanged".
            if (dto.HeatPosition != null) { e_SingleEntry.HeatPosition = dto.HeatPosition.Value; }
            if (dto.HeatSubPosition != null) { e_SingleEntry.HeatSubPosition = dto.HeatSubPosition.Value; }
            if (dto.Type != null) { e_SingleEntry.Type = dto.Type.Value; }
            if (dto.EntryValueIsManual != null) { e_SingleEntry.EntryValueIsManual = dto.EntryValueIsManual.Value; }
            if (dto.EntryValue != null) { e_SingleEntry.EntryValue = dto.EntryValue.Value; }
            if (dto.Fee != null) { e_SingleEntry.Fee = dto.Fee.Value; }
            if (dto.State != null) { e_SingleEntry.State = dto.State.Value; }
            // Start data is taken only when no local timestamp exists or the DTO's is strictly
            // later. Example: local 10:00 and DTO 10:05 applies it; DTO 10:00 is equal and
            // skipped. A null DTO timestamp against a stored one compares false and is skipped
            // too.
            if (e_SingleEntry.StartChangedDateTime == null || dto.StartChangedDateTime > e_SingleEntry.StartChangedDateTime)
            {
                // Editor and start are each applied only when present, inside the timestamp check.
                if (dto.StartChangedEditor != null) e_SingleEntry.StartChangedEditor = dto.StartChangedEditor.Value;
                if (dto.Start != null) e_SingleEntry.Start = dto.Start.Value;
                // The timestamp is stored after the comparison above and only with the start, so
                // the local time never goes back.
                if (dto.StartChangedDateTime != null) { e_SingleEntry.StartChangedDateTime = dto.StartChangedDateTime.Value; }
            }
            if (dto.StartlistCheck != null) { e_SingleEntry.StartlistCheck = dto.StartlistCheck.Value; }
            if (dto.Seasonbest != null) { e_SingleEntry.Seasonbest = dto.Seasonbest.Value; }
            if (dto.Personalbest != null) { e_SingleEntry.Personalbest = dto.Personalbest.Value; }
            // ReactionTime and Info are assigned even when null, clearing the stored value.
            e_SingleEntry.ReactionTime = dto.ReactionTime;
            if (dto.ShortID != null) { e_SingleEntry.ShortID = dto.ShortID.Value; }
            e_SingleEntry.Info = dto.Info;
            // A new Comment built from the DTO text, with the entry passed in, replaces the
            // comment object on every apply.
            e_SingleEntry.CommentObj = new Comment(dto.Comment, e_SingleEntry);
            // Location, environment and the points correction and override values are always
            // copied, so null clears them.
            e_SingleEntry.EntryValueLocation = dto.EntryValueLocation;
            e_SingleEntry.EntryValueEnvironment = dto.EntryValueEnvironment;
            e_SingleEntry.PointsCorrectionValue = dto.PointsCorrectionValue;
            e_SingleEntry.PointsOverrideValue = dto.PointsOverrideValue;
            // The moment is assigned as the DTO's own nullable value, but only when it is not
            // null.
            if (dto.EntryValueMoment != null) { e_SingleEntry.EntryValueMoment = dto.EntryValueMoment; }
            if (dto.Warning != null) { e_SingleEntry.Warning = dto.Warning.Value; }
            if (dto.RedCard != null) { e_SingleEntry.RedCard = dto.RedCard.Value; }
            if (dto.FeePayed != null) { e_SingleEntry.FeePayed = dto.FeePayed.Value; }

            // The relay members, records, timelines, para guides and extra-fee collections are
            // each synced to the DTO's id lists.
            e_SingleEntry.RelayMembers.SyncChildCollection(dto.RelayMembers);

            e_SingleEntry.Records.SyncChildCollection(dto.Records);

            e_SingleEntry.Timelines.SyncChildCollection(dto.Timelines);

            e_SingleEntry.ParaGuides.SyncChildCollection(dto.ParaGuides);

            e_SingleEntry.EntryExtraFees.SyncChildCollection(dto.EntryExtraFees);

            // The drop-startlist is replaced only when the DTO has one; a null keeps the local
            // dictionary.
            if (dto.DropStartlist != null) { e_SingleEntry.DropStartlist = dto.DropStartlist; }

            // The group rank is always taken, the override flag only when sent. Both are then
            // pushed into GrouprankObj when it exists, so the object matches the entry's values.
            e_SingleEntry.Grouprank = dto.Grouprank;
            if (dto.IsGrouprankOverridden != null) e_SingleEntry.IsGroupRankOverridden = dto.IsGrouprankOverridden.Value;
            if (e_SingleEntry.GrouprankObj != null)
            {
                e_SingleEntry.GrouprankObj.setRankHard(e_SingleEntry.Grouprank);
                e_SingleEntry.GrouprankObj.setOverrideHard(e_SingleEntry.IsGroupRankOverridden);
                // IsUnique is only applied when a GrouprankObj exists and the DTO sends the flag.
                if (dto.IsGrouprankUnique != null) e_SingleEntry.GrouprankObj.IsUnique = dto.IsGrouprankUnique.Value;
            }

            if (dto.ExecutionInfo != null) { e_SingleEntry.ExecutionInfo = dto.ExecutionInfo.Value; }

            // The round, squad and class ranks are always overwritten, so null clears them.
            e_SingleEntry.Roundrank = dto.Roundrank;
            e_SingleEntry.Squadrank = dto.Squadrank;
            e_SingleEntry.Classrank = dto.Classrank;

            // Qualification follows the group-rank pattern: the value is always taken, the
            // override flag only when sent, and both are then pushed into QualificationObj if it
            // exists.
            e_SingleEntry.Qualification = dto.Qualification;
            if (dto.IsQualificationOverridden != null) e_SingleEntry.IsQualificationOverridden = dto.IsQualificationOverridden.Value;
            if (e_SingleEntry.QualificationObj != null)
            {
                e_SingleEntry.QualificationObj.setQualificationHard(e_SingleEntry.Qualification);
                e_SingleEntry.QualificationObj.setOverrideHard(e_SingleEntry.IsQualificationOverridden);
            }

            // OriginalHeatgroupPosition keeps its value when the DTO leaves it null, while
            // FreeEvaluationsSerialized, GuidePositionRight and Record are always overwritten.
            if (dto.OriginalHeatgroupPosition != null) { e_SingleEntry.OriginalHeatgroupPosition = dto.OriginalHeatgroupPosition.Value; }
            e_SingleEntry.FreeEvaluationsSerialized = dto.FreeEvaluationsSerialized;
            e_SingleEntry.GuidePositionRight = dto.GuidePositionRight;
            e_SingleEntry.Record = dto.Record;

            // Navigation is refreshed only after every reference and collection above is set.
            e_SingleEntry.UpdateNavigation();

            return e_SingleEntry;
        }

        /// <summary>
        /// Returns null for a null entry. IsGrouprankUnique is null when the entry has no
        /// GrouprankObj. Timelines and ParaGuides are not set in the initializer; their helpers
        /// assign them only when the entry has items.
        /// </summary>
        public static NetworkJsonCompetition.NetworkJsonSingleEntry ToNetworkJsonSingleEntry(this SingleEntry e)
        {
            if (e == null) return null;

            return new NetworkJsonCompetition.NetworkJsonSingleEntry()
            {
                ObjID = e.ObjId,
                BradatroId = e.BradaTroId,
                GenericJsonStoreContent = e.GenericJsonStoreContent,

                CompetitorID = e.Competitor == null ? (Guid?)null : e.Competitor.ObjId,
                ClassID = e.Class == null ? (Guid?)null : e.Class.ObjId,
                RoundID = e.Round == null ? (Guid?)null : e.Round.ObjId,
                SquadID = e.Squad == null ? (Guid?)null : e.Squad.ObjId,
                TimeslotID = e.Timeslot == null ? (Guid?)null : e.Timeslot.ObjId,
                InterviewID = e.Interview == null ? (Guid?)null : e.Interview.ObjId,
                HeatgroupID = e.HeatGroup == null ? (Guid?)null : e.HeatGroup.ObjId,
                
                MultiPointIDs = new System.Collections.Generic.List<Guid>(),
                RelayMembers = new System.Collections.Generic.List<Guid>(),
                Results = new System.Collections.Generic.List<Guid>(),
                Records = new System.Collections.Generic.List<Guid>(),
                EntryExtraFees = new System.Collections.Generic.List<Guid>(),

                HeatPosition = e.HeatPosition,
                HeatSubPosition = e.HeatSubPosition,
                Type = e.Type,
                EntryValue = e.EntryValue,
                EntryValueIsManual = e.EntryValueIsManual,
                Fee = e.Fee,
                Grouprank = e.Grouprank,
                IsGrouprankOverridden = e.IsGroupRankOverridden,
                IsGrouprankUnique = e.GrouprankObj != null ? (bool?)e.GrouprankObj.IsUnique : (bool?)null,
                Qualification = e.Qualification,
                IsQualificationOverridden = e.IsQualificationOverridden,
                State = e.State,
                Info = e.Info,
                Comment = e.Comment,

                Start = e.Start,
                StartChangedDateTime = e.StartChangedDateTime,
                StartChangedEditor = e.StartChangedEditor,
                Personalbest = e.Personalbest,
                Seasonbest = e.Seasonbest,
                ReactionTime = e.ReactionTime,
                Roundrank = e.Roundrank,
                Squadrank = e.Squadrank,
                Classrank = e.Classrank,
                Warning = e.Warning,
                RedCard = e.RedCard,
                GuidePositionRight = e.GuidePositionRight,
                EntryValueLocation = e.EntryValueLocation,
                EntryValueEnvironment = e.EntryValueEnvironment,
                EntryValueMoment = e.EntryValueMoment,
                ShortID = e.ShortID,
                FreeEvaluationsSerialized = e.FreeEvaluationsSerialized,
                ExecutionInfo = e.ExecutionInfo,
                StartlistCheck = e.StartlistCheck,
                OriginalHeatgroupID = e.OriginalHeatgroup == null ? (Guid?)null : e.OriginalHeatgroup.ObjId,
                OriginalHeatgroupPosition = e.OriginalHeatgroupPosition,
                FeePayed = e.FeePayed,

                DropStartlist = new System.Collections.Generic.Dictionary<int, int>(),

                Record = e.Record,
                PointsCorrectionValue = e.PointsCorrectionValue,
                PointsOverrideValue = e.PointsOverrideValue
            }
            .SetDtoMultiPoints(e)
            .SetDtoRelayMembers(e)
            .SetDtoResults(e)
            .SetDtoRecords(e)
            .SetDtoTimelines(e)
            .SetDtoParaGuides(e)
            .SetDtoEntryExtraFees(e)
            .SetDtoDropStartlist(e)
            ;
        }
        /// <summary>
        /// Parents go out as MultiPointIDs, the list that GetEntity syncs back into Parents.
        /// </summary>
        private static NetworkJsonCompetition.NetworkJsonSingleEntry SetDtoMultiPoints(this NetworkJsonCompetition.NetworkJsonSingleEntry singleEntry, SingleEntry relC) { if (relC.Parents != null && relC.Parents.Count > 0) { foreach (var rel in relC.Parents) { singleEntry.MultiPointIDs.Add(rel.ObjId); } }; return singleEntry; }
        private static NetworkJsonCompetition.NetworkJsonSingleEntry SetDtoRelayMembers(this NetworkJsonCompetition.NetworkJsonSingleEntry singleEntry, SingleEntry relC) { if (relC.RelayMembers != null && relC.RelayMembers.Count > 0) { foreach (var rel in relC.RelayMembers) { singleEntry.RelayMembers.Add(rel.ObjId); } }; return singleEntry; }
        private static NetworkJsonCompetition.NetworkJsonSingleEntry SetDtoResults(this NetworkJsonCompetition.NetworkJsonSingleEntry singleEntry, SingleEntry relC) { if (relC.Results != null && relC.Results.Count > 0) { foreach (var rel in relC.Results) { singleEntry.Results.Add(rel.ObjId); } }; return singleEntry; }
        private static NetworkJsonCompetition.NetworkJsonSingleEntry SetDtoRecords(this NetworkJsonCompetition.NetworkJsonSingleEntry singleEntry, SingleEntry relC) { if (relC.Records != null && relC.Records.Count > 0) { foreach (var rel in relC.Records) { singleEntry.Records.Add(rel.ObjId); } }; return singleEntry; }
        /// <summary>
        /// A new list is created here only when the entry has timelines; otherwise the property is
        /// left as the DTO holds it.
        /// </summary>
        private static NetworkJsonCompetition.NetworkJsonSingleEntry SetDtoTimelines(this NetworkJsonCompetition.NetworkJsonSingleEntry singleEntry, SingleEntry relC) { if (relC.Timelines != null && relC.Timelines.Count > 0) { singleEntry.Timelines = new System.Collections.Generic.List<Guid>(); foreach (var rel in relC.Timelines) { singleEntry.Timelines.Add(rel.ObjId); } }; return singleEntry; }
        /// <summary>
        /// Same as timelines: the list is created only for a non-empty ParaGuides collection.
        /// </summary>
        private static NetworkJsonCompetition.NetworkJsonSingleEntry SetDtoParaGuides(this NetworkJsonCompetition.NetworkJsonSingleEntry singleEntry, SingleEntry relC) { if (relC.ParaGuides != null && relC.ParaGuides.Count > 0) { singleEntry.ParaGuides = new System.Collections.Generic.List<Guid>(); foreach (var rel in relC.ParaGuides) { singleEntry.ParaGuides.Add(rel.ObjId); } }; return singleEntry; }
        private static NetworkJsonCompetition.NetworkJsonSingleEntry SetDtoEntryExtraFees(this NetworkJsonCompetition.NetworkJsonSingleEntry singleEntry, SingleEntry relC) { if (relC.EntryExtraFees != null && relC.EntryExtraFees.Count > 0) { foreach (var rel in relC.EntryExtraFees) { singleEntry.EntryExtraFees.Add(rel.ObjId); } }; return singleEntry; }
        /// <summary>
        /// Puts the entry's DropStartlist in place of the empty dictionary from the initializer
        /// only when it has entries.
        /// </summary>
        private static NetworkJsonCompetition.NetworkJsonSingleEntry SetDtoDropStartlist(this NetworkJsonCompetition.NetworkJsonSingleEntry singleEntry, SingleEntry relC) { if (relC.DropStartlist != null && relC.DropStartlist.Count > 0) { singleEntry.DropStartlist = relC.DropStartlist; }; return singleEntry; }
    }
}
