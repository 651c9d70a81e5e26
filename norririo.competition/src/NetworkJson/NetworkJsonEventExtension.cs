/*
 * Maps a competition event to and from its network JSON DTO. GetEntity fetches the event by ObjID
 * through the serie and resolves the competition and multi-event parent. It copies the settings
 * and then syncs five child collections from ObjId lists: subevent children and parents, rounds,
 * intermediate times and event classes. A change to the rounds is reported to the competition
 * before navigation is refreshed. ToNetworkJsonEvent produces the reverse DTO and writes every
 * scalar that GetEntity reads.
 */
using System.Collections.Generic;
using norririo.resources;

namespace norririo.competition.NetworkJson
{
    public static class NetworkJsonEventExtension
    {
        public static EntityBase GetEntity(this NetworkJsonCompetition.NetworkJsonEvent dto, Serie serie)
        {
            Event e =
                serie.GetEvent(
                    dto.ObjID, true);
            dto.SetBaseData(e);

            // Without a CompetitionID the existing competition link stays as it is.
            if (dto.CompetitionID != null)
            {
                e.Competition = serie.GetCompetition(dto.CompetitionID.Value, true);
            }
            // These descriptive fields are overwritten without a check, even with null. Only the
            // guarded nullable ones below (Type, AvailableLanes, LeadTime, EstimatedTryDuration,
            // IsMedalEvent, AllowPoolMerge) keep their stored value when the DTO omits them.
            e.Name = dto.Name;
            e.Short = dto.Short;
            e.CategoryString = dto.CategoryString;
            e.EventCode = dto.EventCode;
            e.Discipline = dto.Discipline;

            if (dto.Type != null)
            {
                e.Type = dto.Type.Value;
            }
            if (dto.AvailableLanes != null)
            {
                e.AvailableLanes = dto.AvailableLanes.Value;
            }

            e.InternationalShort = dto.InternationalShort;
            e.PointtableId = dto.PointtableId;
            e.ValueFormat = dto.ValueFormat;
            e.CupPointsSingle = dto.CupPointsSingle;
            e.CupPointsRelay = dto.CupPointsRelay;
            e.PointsString = dto.PointsString;
            e.UseParentForRankingPointsCount = dto.UseParentForRankingPointsCount;
            e.SwapRankingPointsDirection = dto.SwapRankingPointsDirection;

            if (dto.MultiParentID != null)
            {
                // MultiParent is another event of the same serie, looked up with true like this
                // one. A missing id keeps the existing parent rather than clearing it.
                e.MultiParent = serie.GetEvent(dto.MultiParentID.Value, true);
            }

            e.SetMode = dto.SetMode;
            if (dto.LeadTime != null)
            {
                e.LeadTime = dto.LeadTime.Value;
            }
            if (dto.EstimatedTryDuration != null)
            {
                e.EstimatedTryDuration = dto.EstimatedTryDuration.Value;
            }

            // The block of evaluation, cup, member count and ceremony settings below is taken
            // straight from the DTO with no null handling.
            e.EvaluationType = dto.EvaluationType;
            e.Order = dto.Order;
            e.ShortID = dto.ShortID;
            e.Callroomtime = dto.Callroomtime;
            e.CupFemaleScratchResultCount = dto.CupFemaleScratchResultCount;
            e.CupMaleScratchResultCount = dto.CupMaleScratchResultCount;
            e.CupScratchResultCount = dto.CupScratchResultCount;
            e.Day = dto.Day;
            e.BreakToAwardCeremony = dto.BreakToAwardCeremony;
            e.MinRelayMembers = dto.MinRelayMembers;
            e.MaxMembers = dto.MaxMembers;
            e.EvaluatedMembers = dto.EvaluatedMembers;
            e.EvaluatedRelays = dto.EvaluatedRelays;
            e.MaleMembers = dto.MaleMembers;
            e.FemaleMembers = dto.FemaleMembers;
            e.MaxStarts = dto.MaxStarts;
            e.EstimatedMembers = dto.EstimatedMembers;
            e.UseMasterFactors = dto.UseMasterFactors;
            e.Official = dto.Official;
            e.SplitCupPoints = dto.SplitCupPoints;
            e.EvaluateFirstRound = dto.EvaluateFirstRound;
            e.UseCupScratchResultRelay = dto.UseCupScratchResultRelay;
            e.Wind = dto.Wind;
            e.IsRelayEvent = dto.IsRelayEvent;
            e.CourseLength = dto.CourseLength;

            e.CeremonyDate = dto.CeremonyDate;
            e.CeremonyTime = dto.CeremonyTime;

            e.SponsorName = dto.SponsorName;
            e.SponsorImagePath = dto.SponsorImagePath;

            e.UseFalseStart = dto.UseFalseStart;
            e.SecondaryName = dto.SecondaryName;
            e.Environment = dto.Environment;

            if (dto.IsMedalEvent != null)
            {
                e.IsMedalEvent = dto.IsMedalEvent.Value;
            }

            if (dto.AllowPoolMerge != null)
            {
                e.AllowPoolMerge = dto.AllowPoolMerge.Value;
            }

            e.IsPerformanceDatabaseEvent = dto.IsPerformanceDatabaseEvent;
                       

            // Each collection arrives as a list of ObjIds and is synced against the event's own
            // collection in turn.
            e.SyncChildCollection(e.Children, dto.ChildSubevents);
            e.SyncChildCollection(e.Parents, dto.ParentSubevents);
            // Only the rounds sync uses the returned flag. When it is true, the owning competition
            // is told through NotifyRoundDatesChange, and the null-conditional chain skips the
            // call if the event has no competition.
            if (e.SyncChildCollection(e.Rounds, dto.Rounds))
            {
                e?.Competition?.NotifyRoundDatesChange();
            }
            e.SyncChildCollection(e.IntermediateTimes, dto.IntermediateTimes);
            e.SyncChildCollection(e.EventsClasses, dto.EventsClasses);

            // Runs after all references and collections are assigned, so it works on the final
            // state.
            e.UpdateNavigation();

            return e;
        }

        public static NetworkJsonCompetition.NetworkJsonEvent ToNetworkJsonEvent(this Event e)
        {
            // A null event maps to a null DTO.
            if (e == null) return null;

            NetworkJsonCompetition.NetworkJsonEvent dto = new NetworkJsonCompetition.NetworkJsonEvent()
            {
                ObjID = e.ObjId,
                BradatroId = e.BradaTroId,
                GenericJsonStoreContent = e.GenericJsonStoreContent,
            };

            if (e.Competition != null)
            {
                dto.CompetitionID = e.Competition.ObjId;
            }

            dto.Name = e.Name;
            dto.Type = e.Type;
            dto.Short = e.Short;
            dto.CategoryString = e.CategoryString;
            dto.EventCode = e.EventCode;
            dto.Discipline = e.Discipline;
            dto.AvailableLanes = e.AvailableLanes;
            dto.InternationalShort = e.InternationalShort;
            dto.PointtableId = e.PointtableId;
            dto.ValueFormat = e.ValueFormat;
            dto.CupPointsSingle = e.CupPointsSingle;
            dto.CupPointsRelay = e.CupPointsRelay;
            dto.PointsString = e.PointsString;
            dto.UseParentForRankingPointsCount = e.UseParentForRankingPointsCount;
            dto.SwapRankingPointsDirection = e.SwapRankingPointsDirection;
            // MultiParentID stays unset for an event without a multi-event parent.
            if (e.MultiParent != null)
            {
                dto.MultiParentID = e.MultiParent.ObjId;
            }
            dto.SetMode = e.SetMode;
            dto.LeadTime = e.LeadTime;
            dto.EstimatedTryDuration = e.EstimatedTryDuration;
            dto.EvaluationType = e.EvaluationType;
            dto.Order = e.Order;
            dto.ShortID = e.ShortID;
            dto.Callroomtime = e.Callroomtime;
            dto.CupFemaleScratchResultCount = e.CupFemaleScratchResultCount;
            dto.CupMaleScratchResultCount = e.CupMaleScratchResultCount;
            dto.CupScratchResultCount = e.CupScratchResultCount;
            dto.Day = e.Day;
            dto.BreakToAwardCeremony = e.BreakToAwardCeremony;
            dto.MinRelayMembers = e.MinRelayMembers;
            dto.MaxMembers = e.MaxMembers;
            dto.EvaluatedMembers = e.EvaluatedMembers;
            dto.EvaluatedRelays = e.EvaluatedRelays;
            dto.MaleMembers = e.MaleMembers;
            dto.FemaleMembers = e.FemaleMembers;
            dto.MaxStarts = e.MaxStarts;
            dto.EstimatedMembers = e.EstimatedMembers;
            dto.UseMasterFactors = e.UseMasterFactors;
            dto.Official = e.Official;
            dto.SplitCupPoints = e.SplitCupPoints;
            dto.EvaluateFirstRound = e.EvaluateFirstRound;
            dto.UseCupScratchResultRelay = e.UseCupScratchResultRelay;
            dto.Wind = e.Wind;
            dto.IsRelayEvent = e.IsRelayEvent;
            dto.CourseLength = e.CourseLength;
            dto.UseFalseStart = e.UseFalseStart;
            dto.IsMedalEvent = e.IsMedalEvent;

            dto.CeremonyDate = e.CeremonyDate;
            dto.CeremonyTime = e.CeremonyTime;

            dto.AllowPoolMerge = e.AllowPoolMerge;
            dto.SecondaryName = e.SecondaryName;
            dto.Environment = e.Environment;

            // Each id list is always created, so an event with no children, rounds or classes
            // still sends empty lists, never null. For example, an event with two rounds yields a
            // Rounds list holding exactly their two ObjIds in collection order.
            dto.ChildSubevents = new List<System.Guid>();
            if (e.Children != null && e.Children.Count > 0)
            {
                foreach (Subevent cse in e.Children)
                {
                    dto.ChildSubevents.Add(cse.ObjId);
                }
            }
            dto.ParentSubevents = new List<System.Guid>();
            if (e.Parents != null && e.Parents.Count > 0)
            {
                foreach (Subevent pse in e.Parents)
                {
                    dto.ParentSubevents.Add(pse.ObjId);
                }
            }
            dto.Rounds = new List<System.Guid>();
            if (e.Rounds != null && e.Rounds.Count > 0)
            {
                foreach (Round roun in e.Rounds)
                {
                    dto.Rounds.Add(roun.ObjId);
                }
            }
            dto.IntermediateTimes = new List<System.Guid>();
            if (e.IntermediateTimes != null && e.IntermediateTimes.Count > 0)
            {
                foreach (IntermediateTime it in e.IntermediateTimes)
                {
                    dto.IntermediateTimes.Add(it.ObjId);
                }
            }
            dto.EventsClasses = new List<System.Guid>();
            if (e.EventsClasses != null && e.EventsClasses.Count > 0)
            {
                foreach (EventsClasses ec in e.EventsClasses)
                {
                    dto.EventsClasses.Add(ec.ObjId);
                }
            }

            dto.SponsorName = e.SponsorName;
            dto.SponsorImagePath = e.SponsorImagePath;

            dto.IsPerformanceDatabaseEvent = e.IsPerformanceDatabaseEvent;

            return dto;
        }
    }
}
