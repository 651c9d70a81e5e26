/*
 * Converts multi-entries between the domain model and their network JSON form, in both directions.
 * GetEntity looks the entry up in the given serie by the DTO's ObjID and copies the base data. It
 * then resolves each referenced ID (competitor, class, round, squad, interview) through the serie
 * and applies the scalar fields. ToNetworkJsonMultiEntry does the reverse, turning references into
 * IDs and child collections into ID lists. Most nullable DTO fields mean "no change" when null,
 * but one group is copied as it is, so a null there clears the local value.
 */
using System;
using System.Collections.Generic;
using norririo.competition;
using norririo.competition.NetworkJsonCompetition;
using norririo.competition.NetworkJson;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonMultiEntryExtension
    {

        /// <summary>
        /// Applies the DTO onto the multi-entry the serie returns for dto.ObjID and returns that
        /// same object, typed as EntityBase. Every linked entity is found through the serie by its
        /// Guid rather than being built from the DTO.
        /// </summary>
        public static norririo.resources.EntityBase GetEntity(this NetworkJsonMultiEntry dto, Serie serie)
        {
            MultiEntry multiEntry = serie.GetMultiEntry(dto.ObjID);
            dto.SetBaseData(multiEntry);

            // Competitor and class are only replaced when an ID is sent, so a null ID leaves the
            // current link as it is.
            if (dto.CompetitorID != null) { multiEntry.Competitor = serie.GetCompetitor(dto.CompetitorID.Value); }
            if (dto.ClassID != null) { multiEntry.Class = serie.GetClass(dto.ClassID.Value); }
            if (dto.RoundID != null)
            {
                var Round = serie.GetRound(dto.RoundID.Value);
                // When the entry moves to another round, it is first removed from the old round's
                // MultiEntries list so the old round stops listing it. The null-conditional skips
                // this if that list is null, and sending the same round again leaves the list
                // alone.
                if (multiEntry.Round != null && multiEntry.Round != Round)
                {
                    multiEntry.Round.MultiEntries?.Remove(multiEntry);
                }
                multiEntry.Round = Round;
            }
            // Unlike competitor and class, squad is always overwritten, so a null SquadID clears
            // the squad.
            multiEntry.Squad = dto.SquadID == null ? null : serie.GetSquad(dto.SquadID.Value);
            // The multi-point children are matched against the DTO's ID list.
            // ToNetworkJsonMultiEntry always sends a list, which is empty when there are no
            // children.
            multiEntry.Children.SyncChildCollection(dto.MultiPointIDs);
            if (dto.Type != null) { multiEntry.Type = dto.Type.Value; }
            if (dto.IsTeamEntry != null) { multiEntry.isTeamEntry = dto.IsTeamEntry.Value; }
            if (dto.EntryValueIsManual != null) { multiEntry.EntryValueIsManual = dto.EntryValueIsManual.Value; }
            if (dto.EntryValue != null) { multiEntry.EntryValue = dto.EntryValue.Value; }
            if (dto.Fee != null) { multiEntry.Fee = dto.Fee.Value; }
            if (dto.State != null) { multiEntry.State = dto.State.Value; }

            // Start data is applied only if no local change time exists or the incoming one is
            // later. Example: local 10:00 and incoming 09:30 gives false, so the start is kept. A
            // null incoming time against a set local time also gives false, because a lifted
            // comparison with null is false.
            if (multiEntry.StartChangedDateTime is null || dto.StartChangedDateTime > multiEntry.StartChangedDateTime)
            {
                if (dto.StartChangedEditor != null) {
                    multiEntry.StartChangedEditor = dto.StartChangedEditor.Value; 
                }
                if (dto.Start != null) { multiEntry.Start= dto.Start.Value; }
                // The change time is stored after the comparison above and only with the start, so
                // the local time never goes back.
                if (dto.StartChangedDateTime != null) { multiEntry.StartChangedDateTime = dto.StartChangedDateTime.Value; }
            }

            if (dto.Seasonbest != null) { multiEntry.Seasonbest = dto.Seasonbest.Value; }
            if (dto.Personalbest != null) { multiEntry.Personalbest = dto.Personalbest.Value; }
          
            if (dto.MultiPoints != null) { multiEntry.MultiPoints = dto.MultiPoints.Value; }
            // These ranks, texts and point values are copied as they are, down to
            // PointsOverrideValue, so a null in the DTO clears the local value.
            multiEntry.Alternativerank = dto.Alternativerank;
            multiEntry.Roundrank = dto.Roundrank;
            multiEntry.Classrank = dto.Classrank;
            multiEntry.Squadrank = dto.Squadrank;
            multiEntry.Info = dto.Info;
            multiEntry.Comment = dto.Comment;
            multiEntry.EntryValueLocation = dto.EntryValueLocation;
            multiEntry.EntryValueEnvironment = dto.EntryValueEnvironment;
            multiEntry.PointsCorrectionValue = dto.PointsCorrectionValue;
            multiEntry.PointsOverrideValue = dto.PointsOverrideValue;
            // From here ShortID, EntryValueMoment, Warning, RedCard and FeePayed go back to the
            // rule of keeping the local value when the DTO holds null.
            if (dto.ShortID.HasValue)
            {
                multiEntry.ShortID = dto.ShortID.Value;
            }
            if (dto.EntryValueMoment != null)
            {
                multiEntry.EntryValueMoment = dto.EntryValueMoment;
            }
            if (dto.Warning != null)
            {
                multiEntry.Warning = dto.Warning.Value;
            }
            if (dto.RedCard != null)
            {
                multiEntry.RedCard = dto.RedCard.Value;
            }
            if (dto.FeePayed != null)
            {
                multiEntry.FeePayed = dto.FeePayed.Value;
            }
            // Interview is always overwritten, like squad, so a null InterviewID removes it.
            multiEntry.Interview = dto.InterviewID == null ? null : serie.GetCommunication(dto.InterviewID.Value);
            // Relay members, records and extra fees are synced from their DTO ID lists in the same
            // way as the children above.
            multiEntry.RelayMembers.SyncChildCollection(dto.RelayMembers);
            multiEntry.Records.SyncChildCollection(dto.Records);
            multiEntry.EntryExtraFees.SyncChildCollection(dto.EntryExtraFees);
            multiEntry.Record = dto.Record;
            multiEntry.FreeEvaluationsSerialized = dto.FreeEvaluationsSerialized;
            multiEntry.Qualification = dto.Qualification;

            // Called last, after every link and field has been assigned.
            multiEntry.UpdateNavigation();

            return multiEntry;
        }

        /// <summary>
        /// A null entity gives a null DTO. References become their ObjId, or null when unset. The
        /// four ID lists start empty and are filled below, so the DTO never carries null lists.
        /// </summary>
        public static NetworkJsonMultiEntry ToNetworkJsonMultiEntry(this MultiEntry e) 
        {
            if (e == null) { return null; }
            var dto = new NetworkJsonMultiEntry()
            {
                ObjID = e.ObjId,
                BradatroId = e.BradaTroId,
                GenericJsonStoreContent = e.GenericJsonStoreContent,

                CompetitorID = e.Competitor?.ObjId,
                ClassID = e.Class?.ObjId,
                RoundID = e.Round?.ObjId,
                SquadID = e.Squad?.ObjId,
                MultiPointIDs = new List<Guid>(),

                Records = new List<Guid>(),
                InterviewID = e.Interview?.ObjId,
                Roundrank = e.Roundrank,
                Classrank = e.Classrank,
                Alternativerank = e.Alternativerank,
                Squadrank = e.Squadrank,
                MultiPoints = e.MultiPoints,
                RelayMembers = new List<Guid>(),
                EntryExtraFees = new List<Guid>(),

                Type = e.Type,
                IsTeamEntry = e.isTeamEntry,
                EntryValue = e.EntryValue,
                EntryValueIsManual = e.EntryValueIsManual,
                Fee = e.Fee,
                Qualification = e.Qualification,
                State = e.State,
                Info = e.Info,
                Comment = e.Comment,
                Start = e.Start,
                StartChangedDateTime = e.StartChangedDateTime,
                StartChangedEditor = e.StartChangedEditor,

                Personalbest = e.Personalbest,
                Seasonbest = e.Seasonbest,
                Warning = e.Warning,
                RedCard = e.RedCard,
                EntryValueLocation = e.EntryValueLocation,
                EntryValueEnvironment = e.EntryValueEnvironment,
                EntryValueMoment = e.EntryValueMoment,
                ShortID = e.ShortID,
                FeePayed = e.FeePayed,
                FreeEvaluationsSerialized = e.FreeEvaluationsSerialized,
                Record = e.Record,
                PointsOverrideValue = e.PointsOverrideValue,
                PointsCorrectionValue = e.PointsCorrectionValue
            };
            // Each collection is checked for null and for emptiness before iterating, and either
            // case leaves its list empty. IDs are added in collection order.
            if (e.Children != null && e.Children.Count > 0)
            {
                foreach (MultiPoint p in e.Children)
                {
                    dto.MultiPointIDs.Add(p.ObjId);
                }
            }
            if (e.Records != null && e.Records.Count > 0)
            {
                foreach (Record r in e.Records)
                {
                    dto.Records.Add(r.ObjId);
                }
            }
            if (e.RelayMembers != null && e.RelayMembers.Count > 0)
            {
                foreach (RelayMember m in e.RelayMembers)
                {
                    dto.RelayMembers.Add(m.ObjId);
                }
            }
            if (e.EntryExtraFees != null && e.EntryExtraFees.Count > 0)
            {
                foreach (EntryExtraFee f in e.EntryExtraFees)
                {
                    dto.EntryExtraFees.Add(f.ObjId);
                }
            }

            return dto;
        }

    }
}
