/*
 * Converts a HeatGroup to and from its network JSON form. Going out, scalar state is copied, each
 * single reference becomes an ObjId or null, and the heights, entries and intermediate time values
 * become id lists. Coming back, the DTO is applied to the HeatGroup the Serie returns for its
 * ObjID: ids are resolved through the Serie, most nullable fields are applied only when present,
 * and the child collections are reconciled with the id lists. A round whose event is not a single
 * event is refused with a logged warning, and UpdateNavigation runs last.
 */
using System;
using System.Linq;
using norririo.competition.NetworkJsonCompetition;
using norririo.resources;
using norririo.resources.Helper;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonHeatGroupExtension
    {
        public static NetworkJsonHeatGroup ToNetworkJsonHeatGroup(this HeatGroup hg)
        {
            if (hg == null)
                return null;
            NetworkJsonHeatGroup nhg = new NetworkJsonHeatGroup
            {
                ObjID = hg.ObjId,
                BradatroId = hg.BradaTroId,
                GenericJsonStoreContent = hg.GenericJsonStoreContent,
                Size = hg.Size,
                Name = hg.Name,
                HeatNr = hg.HeatNr,
                Time = hg.Time,
                Wind = hg.Wind,
                UnofficialWinnerTime = hg.UnofficialWinnerTime,
                EndTime = hg.EndTime,
                RealStarttime = hg.RealStarttime,
                ValidComment = hg.ValidComment,
                ValidType = hg.ValidType,
                SquadID = hg.Squad?.ObjId,
                TimeslotID = hg.Timeslot?.ObjId,
                RoundID = hg.Round?.ObjId,
                CurrentEntryID = hg.CurrentEntry?.ObjId,
                NextEntryID = hg.NextEntry?.ObjId,
                CurrentHeightID = hg.CurrentHeight?.ObjId,
                CurrentTry = hg.CurrentTry,
                NextTry = hg.NextTry,
                NextHeightID = hg.NextHeight?.ObjId,
                PreviousResultID = hg.PreviousResult?.ObjId,
                NextResultID = hg.NextResult?.ObjId,
                CurrentResultID = hg.CurrentResult?.ObjId,
                State = hg.State,
                IsPoolMerged = hg.IsPoolMerged,
                StartweatherID = hg.Startweather?.ObjId,
                EndweatherID = hg.Endweather?.ObjId,
                Heights = new System.Collections.Generic.List<Guid>(),
                RoundSquadState = hg.RoundSquadState,
                Entries = new System.Collections.Generic.List<Guid>(),
                IntermediateValues = new System.Collections.Generic.List<Guid>(),
            };
            // The three id lists are created in the initializer even when the source collections
            // are null or empty, so a receiver always gets a list, possibly empty. The ids keep
            // the order of the source collections.
            if (hg.Heights != null && hg.Heights.Count > 0)
                foreach (var h in hg.Heights)
                    nhg.Heights.Add(h.ObjId);

            if (hg.Entries != null && hg.Entries.Count > 0)
                foreach (var e in hg.Entries)
                    nhg.Entries.Add(e.ObjId);           

            // The source here is IntermediateTimeValues, but the DTO field is named
            // IntermediateValues; GetEntity pairs the two again.
            if (hg.IntermediateTimeValues != null && hg.IntermediateTimeValues.Count > 0)
                foreach (var e in hg.IntermediateTimeValues)
                    nhg.IntermediateValues.Add(e.ObjId);             
            

            return nhg;
        }

        public static norririo.resources.EntityBase GetEntity(this NetworkJsonHeatGroup dto, Serie serie)
        {
            var hg = serie.GetHeatGroup(dto.ObjID);
            dto.SetBaseData(hg);
            if (dto.RoundID != null)
            {
                var round = serie.GetRound(dto.RoundID.Value);
                // A round is accepted only if it has no event or its event type passes
                // isSingleEvent. Otherwise the warning is logged and hg keeps its previous Round.
                // If GetRound yields null, the else branch assigns that null.
                if (round?.Event != null && !EventTypeHelper.isSingleEvent(round.Event.Type))
                {
                    GlobalListener.Instance.NotifyGlobalLog(hg, $"HeatGroup DTO {dto.ObjID} revoked, Round {round} belongs to Event {round.Event} " +
                        $"(Type {round.Event.Type}) which cannot have HeatGroups", GlobalLogLevel.Warning);
                }
                else
                {
                    hg.Round = round;
                }
            }
            if (dto.SquadID != null)
                hg.Squad = serie.GetSquad(dto.SquadID.Value);
            if (dto.TimeslotID != null)
                hg.Timeslot = serie.GetTimeslot(dto.TimeslotID.Value);
            if (dto.HeatNr != null) 
                hg.HeatNr = dto.HeatNr.Value;
            if (dto.Size != null) 
                hg.Size = dto.Size.Value;
            // Wind, RealStarttime and Name are written even when the DTO leaves them null. HeatNr,
            // Size and the times, by contrast, are kept when missing.
            hg.Wind = dto.Wind;
            if (dto.UnofficialWinnerTime != null)
                hg.UnofficialWinnerTime = dto.UnofficialWinnerTime.Value;
            if (dto.Time != null) 
                hg.Time = dto.Time.Value;
            if (dto.EndTime != null) 
                hg.EndTime = dto.EndTime.Value;
            hg.RealStarttime = dto.RealStarttime;
            hg.Name = dto.Name;
            if (dto.State != null) 
                hg.State = dto.State.Value;
            if (dto.RoundSquadState != null)
                hg.RoundSquadState = dto.RoundSquadState.Value;
            
            // The current and next entry, height and result references are resolved only when
            // their ids are present. A null id keeps the old reference instead of clearing it.
            if (dto.CurrentEntryID != null)
                hg.CurrentEntry = serie.GetSingleEntry(dto.CurrentEntryID.Value, false);
            if (dto.NextEntryID != null)
                hg.NextEntry = serie.GetSingleEntry(dto.NextEntryID.Value, false);
            if (dto.CurrentHeightID != null)
                hg.CurrentHeight = serie.GetHeight(dto.CurrentHeightID.Value, false);
            if (dto.CurrentTry != null)
                hg.CurrentTry = dto.CurrentTry.Value;
            if (dto.NextHeightID != null)
                hg.NextHeight = serie.GetHeight(dto.NextHeightID.Value, false);
            if (dto.NextTry != null)
                hg.NextTry = dto.NextTry.Value;
            if (dto.PreviousResultID != null)
                hg.PreviousResult = serie.GetResultById(dto.PreviousResultID.Value, false);
            if (dto.CurrentResultID != null)
                hg.CurrentResult = serie.GetResultById(dto.CurrentResultID.Value, false);
            if (dto.NextResultID != null)
                hg.NextResult = serie.GetResultById(dto.NextResultID.Value, false);
            if (dto.StartweatherID != null)
                hg.Startweather = serie.GetWeather(dto.StartweatherID.Value);
            if (dto.EndweatherID != null)
                hg.Endweather = serie.GetWeather(dto.EndweatherID.Value);

            NetworkJsonExtensions.SyncChildCollection<Height>(hg.Heights, dto.Heights);
            NetworkJsonExtensions.SyncChildCollection<IntermediateTimeValue>(hg.IntermediateTimeValues, dto.IntermediateValues);
            // Entries are only detached here: each entry of hg that is missing from dto.Entries
            // gets SetHeatGroup(null), while ids in the DTO that hg lacks are not added. For
            // example, with entries A, B, C and dto.Entries [A, C, D], only B is detached. A null
            // list leaves every entry in place.
            if (dto.Entries != null)
            {
                // Enumerable.Reverse buffers the items before yielding them, so the loop still
                // finishes if SetHeatGroup changes hg.Entries while it runs.
                foreach (var e in hg.Entries.Reverse())
                {
                    if (!dto.Entries.Contains(e.ObjId))
                    {
                        e.SetHeatGroup(null);
                    }
                }
            }
            // ValidComment is overwritten unconditionally, whereas ValidType and IsPoolMerged keep
            // their values when the DTO omits them.
            hg.ValidComment = dto.ValidComment;
            if (dto.ValidType != null) 
                hg.ValidType = dto.ValidType.Value;
            if (dto.IsPoolMerged != null) 
                hg.IsPoolMerged = dto.IsPoolMerged.Value;
            
            hg.UpdateNavigation();
            return hg;
        }
    }
}
