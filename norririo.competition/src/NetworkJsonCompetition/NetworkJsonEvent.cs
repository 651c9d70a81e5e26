/*
 * Carries an Event across the network and applies it back onto a Serie. The constructor copies
 * scalar settings and flattens every reference to Guids: the competition and multi-parent become
 * single IDs, and the child and parent subevents, rounds, intermediate times and event-class links
 * become ID lists. getEntity resolves the local Event by ObjID, writes the scalars and resolves
 * the single references. It then treats each ID list as the authoritative membership, detaching
 * any local member whose ID is missing, before calling UpdateNavigation. New members are not
 * linked here; the lists only remove.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    /// <summary>
    /// Most properties mirror Event one-to-one. The constructor and getEntity must both be extended
    /// when one is added, or the value travels in only one direction.
    /// </summary>
    public class NetworkJsonEvent : NetworkJsonEntity
    {
        public NetworkJsonEvent() : base()
        {
        }

        /// <summary>
        /// Builds the payload from a local Event. Each ID list is always created, even when the
        /// source collection is null or empty, so a payload from this constructor always carries
        /// membership lists and applying it prunes those collections to match.
        /// </summary>
        public NetworkJsonEvent(Event e) : base(e)
        {
            if (e.Competition != null)
            {
                this.CompetitionID = e.Competition.ObjId;
            }

            this.Name = e.Name;
            this.Type = e.Type;
            this.Short = e.Short;
            this.CategoryString = e.CategoryString;
            this.EventCode = e.EventCode;
            this.Discipline = e.Discipline;
            this.AvailableLanes = e.AvailableLanes;
            this.InternationalShort = e.InternationalShort;
            this.PointtableId = e.PointtableId;
            this.ValueFormat = e.ValueFormat;
            this.CupPointsSingle = e.CupPointsSingle;
            this.CupPointsRelay = e.CupPointsRelay;
            this.PointsString = e.PointsString;
            this.UseParentForRankingPointsCount = e.UseParentForRankingPointsCount;
            this.SwapRankingPointsDirection = e.SwapRankingPointsDirection;
            // MultiParentID stays null when the event has no multi-parent. On apply, null leaves
            // the target's current multi-parent in place rather than clearing it.
            if (e.MultiParent != null)
            {
                this.MultiParentID = e.MultiParent.ObjId;
            }
            this.SetMode = e.SetMode;
            this.LeadTime = e.LeadTime;
            this.EstimatedTryDuration = e.EstimatedTryDuration;
            this.EvaluationType = e.EvaluationType;
            this.Order = e.Order;
            this.ShortID = e.ShortID;
            this.Callroomtime = e.Callroomtime;
            this.CupFemaleScratchResultCount = e.CupFemaleScratchResultCount;
            this.CupMaleScratchResultCount = e.CupMaleScratchResultCount;
            this.CupScratchResultCount = e.CupScratchResultCount;
            this.Day = e.Day;
            this.BreakToAwardCeremony = e.BreakToAwardCeremony;
            this.MinRelayMembers = e.MinRelayMembers;
            this.MaxMembers = e.MaxMembers;
            this.EvaluatedMembers = e.EvaluatedMembers;
            this.EvaluatedRelays = e.EvaluatedRelays;
            this.MaleMembers = e.MaleMembers;
            this.FemaleMembers = e.FemaleMembers;
            this.MaxStarts = e.MaxStarts;
            this.EstimatedMembers = e.EstimatedMembers;
            this.UseMasterFactors = e.UseMasterFactors;
            this.Official = e.Official;
            this.SplitCupPoints = e.SplitCupPoints;
            this.EvaluateFirstRound = e.EvaluateFirstRound;
            this.UseCupScratchResultRelay = e.UseCupScratchResultRelay;
            this.Wind = e.Wind;
            this.IsRelayEvent = e.IsRelayEvent;
            this.CourseLength = e.CourseLength;
            this.UseFalseStart = e.UseFalseStart;
            this.IsMedalEvent = e.IsMedalEvent;
            this.CeremonyDate = e.CeremonyDate;
            this.CeremonyTime = e.CeremonyTime;
            this.AllowPoolMerge = e.AllowPoolMerge;
            this.SecondaryName = e.SecondaryName;
            this.Environment = e.Environment;

            // Holds only ObjIds, in the order of the source collection. On apply the list is only
            // checked with Contains, so its order does not matter there.
            this.ChildSubevents = new System.Collections.Generic.List<System.Guid>();
            if (e.Children != null && e.Children.Count > 0)
            {
                foreach (Subevent c in e.Children)
                {
                    this.ChildSubevents.Add(c.ObjId);
                }
            }

            this.ParentSubevents = new System.Collections.Generic.List<System.Guid>();
            if (e.Parents != null && e.Parents.Count > 0)
            {
                foreach (Subevent p in e.Parents)
                {
                    this.ParentSubevents.Add(p.ObjId);
                }
            }

            this.Rounds = new System.Collections.Generic.List<System.Guid>();
            if (e.Rounds != null && e.Rounds.Count > 0)
            {
                foreach (Round r in e.Rounds)
                {
                    this.Rounds.Add(r.ObjId);
                }
            }

            this.IntermediateTimes = new System.Collections.Generic.List<System.Guid>();
            if (e.IntermediateTimes != null && e.IntermediateTimes.Count > 0)
            {
                foreach (IntermediateTime i in e.IntermediateTimes)
                {
                    this.IntermediateTimes.Add(i.ObjId);
                }
            }

            this.EventsClasses = new System.Collections.Generic.List<System.Guid>();
            if (e.EventsClasses != null && e.EventsClasses.Count > 0)
            {
                foreach (EventsClasses c in e.EventsClasses)
                {
                    this.EventsClasses.Add(c.ObjId);
                }
            }

            this.SponsorName = e.SponsorName;
            this.SponsorImagePath = e.SponsorImagePath;
            this.IsPerformanceDatabaseEvent = e.IsPerformanceDatabaseEvent;
        }
        public System.String SponsorName { get; set; }
        public System.String SponsorImagePath { get; set; }
        public System.Nullable<System.Guid> CompetitionID { get; set; }
        public System.String Name { get; set; }
        public System.String Short { get; set; }
        /// <summary>
        /// The nullable properties here (Type, AvailableLanes, LeadTime, EstimatedTryDuration,
        /// IsMedalEvent, AllowPoolMerge) are written onto the Event only when they have a value; a
        /// null keeps the local value.
        /// </summary>
        public System.Nullable<EventType> Type { get; set; }
        public System.String Discipline { get; set; }
        public System.Nullable<System.Int32> AvailableLanes { get; set; }
        public EventEnvironment Environment { get; set; }
        public System.String InternationalShort { get; set; }
        public System.String PointtableId { get; set; }
        public System.String ValueFormat { get; set; }
        public System.String CupPointsSingle { get; set; }
        public System.String CupPointsRelay { get; set; }
        public System.String PointsString { get; set; }
        public System.Boolean UseParentForRankingPointsCount { get; set; }
        public System.Boolean SwapRankingPointsDirection { get; set; }
        public System.Nullable<System.Guid> MultiParentID { get; set; }
        public SetMode SetMode { get; set; }
        public System.Nullable<System.TimeSpan> LeadTime { get; set; }
        public System.Nullable<System.TimeSpan> EstimatedTryDuration { get; set; }
        public norririo.jsondata.EvaluationType EvaluationType { get; set; }
        /// <summary>
        /// Plain value types such as Order and the member counts are always copied, so a payload
        /// object whose Order was never set carries 0 and writes 0 onto the Event.
        /// </summary>
        public System.Int32 Order { get; set; }
        public System.Int32 ShortID { get; set; }
        public System.Int32 Callroomtime { get; set; }
        public System.Int32 CupFemaleScratchResultCount { get; set; }
        public System.Int32 CupMaleScratchResultCount { get; set; }
        public System.Int32 CupScratchResultCount { get; set; }
        public System.Int32 Day { get; set; }
        public System.Int32 BreakToAwardCeremony { get; set; }
        public System.Int32 MinRelayMembers { get; set; }
        public System.Int32 MaxMembers { get; set; }
        public System.Int32 EvaluatedMembers { get; set; }
        public System.Int32 EvaluatedRelays { get; set; }
        public System.Int32 MaleMembers { get; set; }
        public System.Int32 FemaleMembers { get; set; }
        public System.Int32 MaxStarts { get; set; }
        public System.Int32 EstimatedMembers { get; set; }
        public System.Boolean UseMasterFactors { get; set; }
        public System.Boolean Official { get; set; }
        public System.Boolean SplitCupPoints { get; set; }
        public System.Boolean EvaluateFirstRound { get; set; }
        public System.Boolean UseCupScratchResultRelay { get; set; }
        public System.Boolean Wind { get; set; }
        public System.Boolean IsRelayEvent { get; set; }
        public System.Nullable<System.Boolean> IsMedalEvent { get; set; }
        public System.Double CourseLength { get; set; }
        public System.Boolean UseFalseStart { get; set; }

        /// <summary>
        /// Null and empty mean different things on apply: null skips pruning entirely, while an
        /// empty list detaches every existing member of that collection.
        /// </summary>
        public System.Collections.Generic.List<System.Guid> ChildSubevents { get; set; }
        public System.Collections.Generic.List<System.Guid> ParentSubevents { get; set; }
        public System.Collections.Generic.List<System.Guid> Rounds { get; set; }
        public System.Collections.Generic.List<System.Guid> IntermediateTimes { get; set; }
        public System.Collections.Generic.List<System.Guid> EventsClasses { get; set; }

        public System.String CategoryString { get; set; }
        public System.String EventCode { get; set; }
        public System.DateTime CeremonyDate { get; set; }
        public System.TimeSpan CeremonyTime { get; set; }

        public System.Nullable<System.Boolean> AllowPoolMerge { get; set; }

        public System.String SecondaryName { get; set; }

        public System.Boolean IsPerformanceDatabaseEvent { get; set; }


        /// <summary>
        /// Applies this payload onto the Event with the same ObjID in serie. Steps run in this
        /// order: scalar fields and single references first, then pruning of each collection, then
        /// UpdateNavigation once the Event's state is final.
        /// </summary>
        public override EntityBase getEntity(Serie serie)
        {
            // Looked up by the ObjID carried in the payload, which ties this payload to one Event
            // in serie.
            var e = GetEvent(serie, this.ObjID);

            this.SetBaseData(e);

            // A null CompetitionID leaves the current competition link untouched; it never clears
            // it.
            if (this.CompetitionID != null)
            {
                e.Competition = GetCompetition(serie, 
                    this.CompetitionID.Value);
            }

            // Strings are written unconditionally, so a null Name or Short in the payload clears
            // the local value.
            e.Name = this.Name;
            e.Short = this.Short;
            e.CategoryString = this.CategoryString;
            e.EventCode = this.EventCode;
            e.Discipline = this.Discipline;
            if (this.Type != null)
            {
                e.Type = this.Type.Value;
            }

            if (this.AvailableLanes != null)
            {
                e.AvailableLanes = this.AvailableLanes.Value;
            }

            e.InternationalShort = this.InternationalShort;
            e.PointtableId = this.PointtableId;
            e.ValueFormat = this.ValueFormat;
            e.CupPointsSingle = this.CupPointsSingle;
            e.CupPointsRelay = this.CupPointsRelay;
            e.PointsString = this.PointsString;
            e.UseParentForRankingPointsCount = this.UseParentForRankingPointsCount;
            e.SwapRankingPointsDirection = this.SwapRankingPointsDirection;

            // The multi-parent is looked up in the same serie as this event, by its own ObjId.
            if (this.MultiParentID != null)
            {
                e.MultiParent = GetEvent(serie, this.MultiParentID.Value);
            }
            e.SetMode = this.SetMode;

            if (this.LeadTime != null)
            {
                e.LeadTime = this.LeadTime.Value;
            }

            if (this.EstimatedTryDuration != null)
            {
                e.EstimatedTryDuration = this.EstimatedTryDuration.Value;
            }

            // EvaluationType is assigned straight across without a null guard.
            e.EvaluationType = this.EvaluationType;
            e.Order = this.Order;
            e.ShortID = this.ShortID;
            e.Callroomtime = this.Callroomtime;
            e.CupFemaleScratchResultCount = this.CupFemaleScratchResultCount;
            e.CupMaleScratchResultCount = this.CupMaleScratchResultCount;
            e.CupScratchResultCount = this.CupScratchResultCount;
            e.Day = this.Day;
            e.BreakToAwardCeremony = this.BreakToAwardCeremony;
            e.MinRelayMembers = this.MinRelayMembers;
            e.MaxMembers = this.MaxMembers;
            e.EvaluatedMembers = this.EvaluatedMembers;
            e.EvaluatedRelays = this.EvaluatedRelays;
            e.MaleMembers = this.MaleMembers;
            e.FemaleMembers = this.FemaleMembers;
            e.MaxStarts = this.MaxStarts;
            e.EstimatedMembers = this.EstimatedMembers;
            e.UseMasterFactors = this.UseMasterFactors;
            e.Official = this.Official;
            e.SplitCupPoints = this.SplitCupPoints;
            e.EvaluateFirstRound = this.EvaluateFirstRound;
            e.UseCupScratchResultRelay = this.UseCupScratchResultRelay;
            e.Wind = this.Wind;
            e.IsRelayEvent = this.IsRelayEvent;
            e.CourseLength = this.CourseLength;
            e.CeremonyDate = this.CeremonyDate;
            e.CeremonyTime = this.CeremonyTime;
            e.SponsorName = this.SponsorName;
            e.SponsorImagePath = this.SponsorImagePath;

            e.UseFalseStart = this.UseFalseStart;
            e.SecondaryName = this.SecondaryName;
            e.Environment = this.Environment;
            // Guarded like the other nullable fields: IsMedalEvent = null keeps the Event's
            // current flag, while true or false replaces it.
            if (this.IsMedalEvent != null)
            {
                e.IsMedalEvent = this.IsMedalEvent.Value;
            }
            if (this.AllowPoolMerge != null)
            {
                e.AllowPoolMerge = this.AllowPoolMerge.Value;
            }
            e.IsPerformanceDatabaseEvent = this.IsPerformanceDatabaseEvent;

            // Example: the Event has children A, B and C, and ChildSubevents holds only the IDs of
            // A and C; B's Subevent gets DeleteNavigations while A and C stay. If ChildSubevents
            // is null, no child is touched.
            if (this.ChildSubevents != null)
            {
                // Reverse walks a buffered copy of the collection from the end, so the loop is not
                // disturbed if DeleteNavigations removes the subevent from e.Children.
                foreach (var c in e.Children.Reverse())
                {
                    if (!this.ChildSubevents.Contains(c.ObjId))
                    {
                        c.DeleteNavigations();
                    }
                }
            }

            // The same rule applies to the subevents on the other side: any in e.Parents whose ID
            // is absent from ParentSubevents is detached.
            if (this.ParentSubevents != null)
            {
                foreach (var p in e.Parents.Reverse())
                {
                    if (!this.ParentSubevents.Contains(p.ObjId))
                    {
                        p.DeleteNavigations();
                    }
                }
            }

            // Same pruning for rounds, with one extra step: modified records whether at least one
            // round was detached.
            if (this.Rounds != null)
            {
                var modified = false;

                // Iterates a reversed copy for the same reason as the children loop.
                foreach (var r in e.Rounds.Reverse())
                {
                    if (!this.Rounds.Contains(r.ObjId))
                    {
                        r.DeleteNavigations();
                        modified = true;
                    }
                }

                // The competition is told that round dates changed only when a round was actually
                // detached; an unchanged round list sends no notification.
                if (modified)
                {
                    e?.Competition?.NotifyRoundDatesChange();
                }
            }

            // Intermediate times that the payload no longer lists are detached the same way.
            if (this.IntermediateTimes != null)
            {
                foreach (var i in e.IntermediateTimes.Reverse())
                {
                    if (!this.IntermediateTimes.Contains(i.ObjId))
                    {
                        i.DeleteNavigations();
                    }
                }
            }

            // Prunes event-class links. A link moved to another event is also handled by
            // NetworkJsonEventClass, which removes it from its former event's list.
            if (this.EventsClasses != null)
            {
                foreach (var c in e.EventsClasses.Reverse())
                {
                    if (!this.EventsClasses.Contains(c.ObjId))
                    {
                        c.DeleteNavigations();
                    }
                }
            }
            // Runs after all pruning, so it works on the reduced collections.
            e.UpdateNavigation();

            return e;
        }
    }
}
