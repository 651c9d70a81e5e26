/*
 * Mirrors a HeatGroup as a flat record in which each related object is carried as a Guid, and
 * applies such a record back to a heat group. The constructor stores scalars directly, single
 * references as nullable ids, and heights, entries and intermediate time values as id lists.
 * getEntity resolves each id against the Serie and writes most scalars only when they are
 * non-null. It then reconciles the three child collections: a local child whose id is missing from
 * the incoming list is detached. Entries are detached by clearing their heat group, heights and
 * intermediate values through DeleteNavigations. UpdateNavigation runs last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.NetworkJsonCompetition
{
    public class NetworkJsonHeatGroup : NetworkJsonEntity
    {
        #region Construction and Destruction

        public NetworkJsonHeatGroup() : base()
        {
        }

        public NetworkJsonHeatGroup(HeatGroup hg) : base(hg)
        {
            Size = hg.Size;
            Name = hg.Name;
            HeatNr = hg.HeatNr;
            Time = hg.Time;
            Wind = hg.Wind;
            UnofficialWinnerTime = hg.UnofficialWinnerTime;
            EndTime = hg.EndTime;
            RealStarttime = hg.RealStarttime;
            ValidComment = hg.ValidComment;
            ValidType = hg.ValidType;
            // A reference the heat group lacks stays null in the record, and getEntity reads a
            // null id as "keep the current link", not "clear it".
            if (hg.Squad != null) SquadID = hg.Squad.ObjId;
            if (hg.Timeslot != null) TimeslotID = hg.Timeslot.ObjId;
            if (hg.Round != null) RoundID = hg.Round.ObjId;
            if (hg.CurrentEntry != null) CurrentEntryID = hg.CurrentEntry.ObjId;
            if (hg.NextEntry != null) NextEntryID = hg.NextEntry.ObjId;
            if (hg.CurrentHeight != null) CurrentHeightID = hg.CurrentHeight.ObjId;
            CurrentTry = hg.CurrentTry;
            NextTry = hg.NextTry;
            if (hg.NextHeight != null) NextHeightID = hg.NextHeight.ObjId;
            if (hg.PreviousResult != null) PreviousResultID = hg.PreviousResult.ObjId;
            if (hg.NextResult != null) NextResultID = hg.NextResult.ObjId;
            if (hg.CurrentResult != null) CurrentResultID = hg.CurrentResult.ObjId;
            State = hg.State;
            IsPoolMerged = hg.IsPoolMerged;
            if (hg.Startweather != null) StartweatherID = hg.Startweather.ObjId;
            if (hg.Endweather != null) EndweatherID = hg.Endweather.ObjId;

            // These lists are always created, even when the heat group has no children. A record
            // built here therefore sends an empty list, and getEntity then detaches every local
            // child of that kind. Only a null list skips that step.
            Heights = new List<Guid>();
            if (hg.Heights != null && hg.Heights.Count > 0)
            {
                foreach (Height he in hg.Heights)
                {
                    Heights.Add(he.ObjId);
                }
            }
            RoundSquadState = hg.RoundSquadState;
            Entries = new List<Guid>();
            if (hg.Entries != null && hg.Entries.Count > 0)
            {
                foreach (SingleEntry se in hg.Entries)
                {
                    Entries.Add(se.ObjId);
                }
            }
            IntermediateValues = new List<Guid>();
            if (hg.IntermediateTimeValues != null && hg.IntermediateTimeValues.Count > 0)
            {
                foreach (var itv in hg.IntermediateTimeValues)
                {
                    IntermediateValues.Add(itv.ObjId);
                }
            }
        }
        #endregion

        #region Properties

        public bool? IsPoolMerged { get; set; }
        public int? HeatNr { get; set; }

        public int? Size { get; set; }

        public string Name { get; set; }
        public Guid? RoundID { get; set; }
        public Guid? SquadID { get; set; }
        public Guid? TimeslotID { get; set; }
        public List<Guid> Entries { get; set; }

        public TimeSpan? Time { get; set; }
        public TimeSpan? EndTime { get; set; }
        public TimeSpan? RealStarttime { get; set; }
        public Guid? NextEntryID { get; set; }
        public Guid? CurrentEntryID { get; set; }
        public int? CurrentTry { get; set; }
        public Guid? CurrentHeightID { get; set; }
        public int? NextTry { get; set; }
        public Guid? NextHeightID { get; set; }
        public Guid? PreviousResultID { get; set; }
        public decimal? Wind { get; set; }
        public double? UnofficialWinnerTime { get; set; }
        public HeatgroupState? State { get; set; }
        public RoundState? RoundSquadState { get; set; }
        public List<Guid> Heights { get; set; }
        public List<Guid> IntermediateValues { get; set; }

        public string ValidComment { get; set; }
        public int? ValidType { get; set; }
        public Guid? NextResultID { get; set; }
        public Guid? CurrentResultID { get; set; }
        public Guid? StartweatherID { get; set; }
        public Guid? EndweatherID { get; set; }
        #endregion

        /// <summary>
        /// The heat group is looked up by ObjID first. Base data, references and scalars are
        /// applied next, and children are reconciled before UpdateNavigation, so navigation is
        /// refreshed once everything is in place.
        /// </summary>
        public override EntityBase getEntity(Serie serie)
        {
            var hg = GetHeatGroup(serie, ObjID);
            SetBaseData(hg);
            if (RoundID != null) hg.Round = GetRound(serie, RoundID.Value);
            if (SquadID != null) hg.Squad = GetSquad(serie, SquadID.Value);
            if (TimeslotID != null) hg.Timeslot = GetTimeslot(serie, TimeslotID.Value);
            if (HeatNr != null) hg.HeatNr = HeatNr.Value;
            if (Size != null) hg.Size = Size.Value;
            // Wind, RealStarttime and Name are copied even when null, so an empty value in the
            // record replaces what the heat group held.
            hg.Wind = Wind;
            if (UnofficialWinnerTime != null) hg.UnofficialWinnerTime = UnofficialWinnerTime.Value;
            if (Time != null) hg.Time = Time.Value;
            if (EndTime != null) hg.EndTime = EndTime.Value;
            hg.RealStarttime = RealStarttime;
            hg.Name = Name;
            if (State != null) hg.State = State.Value;
            if (RoundSquadState != null) hg.RoundSquadState = RoundSquadState.Value;
            // The current and next entry, the heights and the previous result are only ever
            // replaced, never cleared: a null id keeps the existing link.
            if (CurrentEntryID != null) hg.CurrentEntry = GetSingleEntry(serie, CurrentEntryID.Value, false);
            if (NextEntryID != null) hg.NextEntry = GetSingleEntry(serie, NextEntryID.Value, false);
            if (CurrentHeightID != null) hg.CurrentHeight = GetHeight(serie, CurrentHeightID.Value, false);
            if (CurrentTry != null) hg.CurrentTry = CurrentTry.Value;

            if (NextHeightID != null) hg.NextHeight = GetHeight(serie, NextHeightID.Value, false);
            if (NextTry != null) hg.NextTry = NextTry.Value;
            if (PreviousResultID != null) hg.PreviousResult = GetResult(serie, PreviousResultID.Value, false);
            if (StartweatherID != null) hg.Startweather = GetWeather(serie, StartweatherID.Value);
            if (EndweatherID != null) hg.Endweather = GetWeather(serie, EndweatherID.Value);
            // Example: incoming Heights [A, B] against local heights A, B and C detaches only C.
            // LINQ's Reverse buffers the sequence before the loop body runs, so the loop keeps
            // working if a removal changes hg.Heights.
            if (Heights != null)
            {
                foreach (Height h in hg.Heights.Reverse())
                {
                    if (!Heights.Contains(h.ObjId))
                    {
                        h.DeleteNavigations();
                    }
                }
            }
            if (IntermediateValues != null)
            {
                foreach (var itv in hg.IntermediateTimeValues.Reverse())
                {
                    if (!IntermediateValues.Contains(itv.ObjId))
                    {
                        itv.DeleteNavigations();
                    }
                }
            }
            // Entries missing from the list are unassigned with SetHeatGroup(null), unlike heights
            // and intermediate values, which go through DeleteNavigations.
            if (Entries != null)
            {
                foreach (SingleEntry e in hg.Entries.Reverse())
                {
                    if (!Entries.Contains(e.ObjId))
                    {
                        e.SetHeatGroup(null);
                    }
                }
            }
            // ValidComment is always copied, null included. ValidType and IsPoolMerged keep their
            // local values when absent.
            hg.ValidComment = ValidComment;
            if (ValidType != null) hg.ValidType = ValidType.Value;
            if (IsPoolMerged != null) hg.IsPoolMerged = IsPoolMerged.Value;
            hg.UpdateNavigation();

            return hg;
        }
    }
}
