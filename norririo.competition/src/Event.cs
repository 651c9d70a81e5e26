/*
 * Models one competition event as a change-notifying entity. It holds stored settings, values kept
 * in a generic store rather than in columns, and links to its rounds, classes and parent/child
 * events. Derived properties such as entries, class texts, gender, lanes and kind flags are
 * recomputed from these collections on every read. Methods create rounds, intermediate times and
 * child events, merge or split events, and manage squads. New objects are attached with
 * UpdateNavigation and removed with DeleteNavigations. Many helpers read Competition; without it
 * most of them return an empty list, zero, false or leave the value unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using System.Linq;
using MoreLinq;
using Newtonsoft.Json;
using norririo.competition.Helper;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using EvaluationType = Dradetra.Athletics.Enums.EvaluationType;
using EventType = Dradetra.Athletics.Enums.EventType;
using Gender = Dradetra.Athletics.Enums.Gender;

namespace norririo.competition
{
    /// <summary>
    /// An event of a competition (100 m men, long jump U16, decathlon ...): its classes, rounds,
    /// and, for combined and team events, its child events (Children) or, for single events, the
    /// combined/team events it belongs to (Parents).
    /// </summary>
    [Serializable]
    [Table("Events")]
    public class Event : EntityBase
    {
        #region fields
        /// <summary>
        /// Backing fields for the properties below. Each is written through SetProperty, except
        /// _ceremonyTimeTicks, whose CeremonyTime_Ticks setter assigns it directly.
        /// </summary>
        private Competition _competition;
        private Event _multiParent;
        private EventType _type;
        private string _short;
        private string _name;
        private bool _isRelayEvent;
        private double _courseLength;
        private string _valueFormat;
        private int _availableLanes;
        private int _order;
        private string _discipline;
        private SetMode _setMode;
        private DateTime _ceremonyDate;
        /// <summary>
        /// CeremonyTime is held as ticks so that it can be stored as a number. CeremonyDate keeps
        /// only the date part.
        /// </summary>
        private long _ceremonyTimeTicks;
        private bool _isMedalEvent;
        private string _categoryString;
        private string _sponsorName;
        private bool _useFalseStart;
        private EvaluationType _evaluationType;
        private int _maxStarts;
        private int _evaluatedMembers;
        private int _shortId;
        private int _maxMembers;
        private string _eventCode;
        private bool _evaluateFirstRound;
        private bool _useParentForRankingPointsCount;
        private bool _allowPoolMerge;
        private int _callroomtime;
        private string _cupPointsRelay;
        private string _cupPointsSingle;
        private int _femaleMembers;
        private bool _isPerformanceDatabaseEvent;
        private int _maleMembers;
        private bool _official;
        private bool _splitCupPoints;
        private string _sponsorImagePath;
        private bool _swapRankingPointsDirection;
        private EventEnvironment _environment;
        private string _secondaryName;
        private bool _wind;
        private string _internationalShort;
        private string _pointtableId;
        private int _breakToAwardCeremony;
        private int _minRelayMembers;
        private bool _useMasterFactors;
        private int _day;
        private int _evaluatedRelays;
        private int _estimatedMembers;
        private string _pointsString;
        private int _cupFemaleScratchResultCount;
        private int _cupMaleScratchResultCount;
        private int _cupScratchResultCount;
        private bool _useCupScratchResultRelay;
        #endregion

        #region ctor
        /// <summary>
        /// Chains to the serie constructor with null, so the new event is not added to any serie's
        /// Events list.
        /// </summary>
        public Event() : this(null)
        {
        }

        /// <summary>
        /// All collections are created here, so the derived properties and methods never meet a
        /// null list on a fresh event. Defaults: empty names, ValueFormat "m", medal, database and
        /// official flags on, no wind, at least one relay member, and today's date as the ceremony
        /// date.
        /// </summary>
        public Event(Serie serie)
        {
            Serie = serie;
            // AddIfNotExists keeps the event in the serie list only once, even when
            // UpdateNavigation adds it again later.
            Serie?.Events.AddIfNotExists(this);
            Rounds = new ObservableList<Round>();
            Children = new ObservableList<Subevent>();
            Parents = new ObservableList<Subevent>();
            EventsClasses = new ObservableList<EventsClasses>();
            AlternativeEvaluations = new ObservableList<AlternativeEvaluation>();
            IntermediateTimes = new ObservableList<IntermediateTime>();
            Groups = new ObservableList<EvaluationGroup>();
            Name = "";
            Short = "";
            InternationalShort = "";
            Discipline = "";
            ValueFormat = "m";
            CategoryString = "";
            IsMedalEvent = true;
            IsPerformanceDatabaseEvent = true;
            Official = true;
            Wind = false;
            MinRelayMembers = 1;
            // .Date drops the time part. The ceremony time of day is kept separately in
            // CeremonyTime.
            CeremonyDate = DateTime.Now.Date;
        }
        #endregion

        public int Id { get; set; }

        public virtual Serie Serie { get; set; }

        public virtual Competition Competition
        {
            get => _competition;
            set => SetProperty(ref _competition, value);
        }

        /// <summary>The combined event this event was generated for (self reference).</summary>
        public virtual Event MultiParent
        {
            get => _multiParent;
            set => SetProperty(ref _multiParent, value);
        }

        #region collections
        /// <summary>
        /// Kept in no particular order. Use GetRoundsOrdered, FirstRound or LastRound when the
        /// order in which rounds are held matters.
        /// </summary>
        public virtual ObservableList<Round> Rounds { get; set; }
        /// <summary>Links to the child events (this event is their Parent).</summary>
        [InverseProperty(nameof(Subevent.Parent))]
        public virtual ObservableList<Subevent> Children { get; set; }
        /// <summary>Links to the combined/team events this event belongs to.</summary>
        [InverseProperty(nameof(Subevent.Child))]
        public virtual ObservableList<Subevent> Parents { get; set; }
        /// <summary>
        /// Link rows between this event and its classes. Classes reads only the links that still
        /// point to this event and have a class.
        /// </summary>
        public virtual ObservableList<EventsClasses> EventsClasses { get; set; }
        /// <summary>
        /// DeleteNavigations only removes this event from each alternative evaluation's Events
        /// list; it does not delete the evaluations themselves.
        /// </summary>
        public virtual ObservableList<AlternativeEvaluation> AlternativeEvaluations { get; set; }
        /// <summary>
        /// SetIntermediateDefininitions fills this only when it is empty. TransponderIntermediates
        /// filters it.
        /// </summary>
        public virtual ObservableList<IntermediateTime> IntermediateTimes { get; set; }
        /// <summary>
        /// Like AlternativeEvaluations, groups are only unlinked from this event when it is
        /// deleted.
        /// </summary>
        public virtual ObservableList<EvaluationGroup> Groups { get; set; }
        #endregion

        #region stored values
        public EventType Type { get => _type; set => SetProperty(ref _type, value); }
        public string Short { get => _short; set => SetProperty(ref _short, value); }
        public string Name { get => _name; set => SetProperty(ref _name, value); }
        public bool IsRelayEvent { get => _isRelayEvent; set => SetProperty(ref _isRelayEvent, value); }
        /// <summary>Race distance in metres.</summary>
        public double CourseLength { get => _courseLength; set => SetProperty(ref _courseLength, value); }
        /// <summary>"h"/"m"/"s" time layouts, "meter" or "p" (points) for runs measured otherwise.</summary>
        public string ValueFormat { get => _valueFormat; set => SetProperty(ref _valueFormat, value); }
        public int AvailableLanes { get => _availableLanes; set => SetProperty(ref _availableLanes, value); }
        public int Order { get => _order; set => SetProperty(ref _order, value); }
        public string Discipline { get => _discipline; set => SetProperty(ref _discipline, value); }
        public SetMode SetMode { get => _setMode; set => SetProperty(ref _setMode, value); }
        public DateTime CeremonyDate { get => _ceremonyDate; set => SetProperty(ref _ceremonyDate, value); }
        /// <summary>
        /// Mapped column for CeremonyTime. Its setter raises no change notification; set
        /// CeremonyTime when listeners must be told.
        /// </summary>
        public long CeremonyTime_Ticks { get => _ceremonyTimeTicks; set => _ceremonyTimeTicks = value; }
        [NotMapped]
        public TimeSpan CeremonyTime
        {
            get => TimeSpan.FromTicks(CeremonyTime_Ticks);
            // The explicit name makes the change notification report CeremonyTime rather than the
            // ticks property it writes.
            set => SetProperty(ref _ceremonyTimeTicks, value.Ticks, nameof(CeremonyTime));
        }
        public bool IsMedalEvent { get => _isMedalEvent; set => SetProperty(ref _isMedalEvent, value); }
        public string CategoryString { get => _categoryString; set => SetProperty(ref _categoryString, value); }
        public string SponsorName { get => _sponsorName; set => SetProperty(ref _sponsorName, value); }
        public string SponsorImagePath { get => _sponsorImagePath; set => SetProperty(ref _sponsorImagePath, value); }
        public bool UseFalseStart { get => _useFalseStart; set => SetProperty(ref _useFalseStart, value); }
        /// <summary>
        /// Drives the kids' athletics flags IsKiLaSingleTeamEvent, IsKiLaSingleCompetitorEvent and
        /// IsKiLaMultiEvent.
        /// </summary>
        public EvaluationType EvaluationType { get => _evaluationType; set => SetProperty(ref _evaluationType, value); }
        public int MaxStarts { get => _maxStarts; set => SetProperty(ref _maxStarts, value); }
        /// <summary>
        /// When it is zero or negative, SetDefaultTeamDefinitions sets it to MaxMembers - 1, but
        /// never below 1.
        /// </summary>
        public int EvaluatedMembers { get => _evaluatedMembers; set => SetProperty(ref _evaluatedMembers, value); }
        public int ShortID { get => _shortId; set => SetProperty(ref _shortId, value); }
        /// <summary>
        /// When it is zero or negative, SetDefaultTeamDefinitions sets it to 5.
        /// </summary>
        public int MaxMembers { get => _maxMembers; set => SetProperty(ref _maxMembers, value); }
        public string EventCode { get => _eventCode; set => SetProperty(ref _eventCode, value); }
        public bool EvaluateFirstRound { get => _evaluateFirstRound; set => SetProperty(ref _evaluateFirstRound, value); }
        public bool UseParentForRankingPointsCount { get => _useParentForRankingPointsCount; set => SetProperty(ref _useParentForRankingPointsCount, value); }
        public bool AllowPoolMerge { get => _allowPoolMerge; set => SetProperty(ref _allowPoolMerge, value); }
        /// <summary>Minutes before the start that the call room closes.</summary>
        public int Callroomtime { get => _callroomtime; set => SetProperty(ref _callroomtime, value); }
        /// <summary>Cup points per rank, e.g. "10,8,6,5,4,3,2,1".</summary>
        public string CupPointsRelay { get => _cupPointsRelay; set => SetProperty(ref _cupPointsRelay, value); }
        /// <summary>
        /// Same list format as CupPointsRelay. PointsForRank splits on comma, semicolon, space or
        /// slash, so decimal values must use a point.
        /// </summary>
        public string CupPointsSingle { get => _cupPointsSingle; set => SetProperty(ref _cupPointsSingle, value); }
        public int CupFemaleScratchResultCount { get => _cupFemaleScratchResultCount; set => SetProperty(ref _cupFemaleScratchResultCount, value); }
        public int CupMaleScratchResultCount { get => _cupMaleScratchResultCount; set => SetProperty(ref _cupMaleScratchResultCount, value); }
        public int CupScratchResultCount { get => _cupScratchResultCount; set => SetProperty(ref _cupScratchResultCount, value); }
        public bool UseCupScratchResultRelay { get => _useCupScratchResultRelay; set => SetProperty(ref _useCupScratchResultRelay, value); }
        public int FemaleMembers { get => _femaleMembers; set => SetProperty(ref _femaleMembers, value); }
        public int MaleMembers { get => _maleMembers; set => SetProperty(ref _maleMembers, value); }
        public bool IsPerformanceDatabaseEvent { get => _isPerformanceDatabaseEvent; set => SetProperty(ref _isPerformanceDatabaseEvent, value); }
        public bool Official { get => _official; set => SetProperty(ref _official, value); }
        public bool SplitCupPoints { get => _splitCupPoints; set => SetProperty(ref _splitCupPoints, value); }
        public bool SwapRankingPointsDirection { get => _swapRankingPointsDirection; set => SetProperty(ref _swapRankingPointsDirection, value); }
        public EventEnvironment Environment { get => _environment; set => SetProperty(ref _environment, value); }
        public string SecondaryName { get => _secondaryName; set => SetProperty(ref _secondaryName, value); }
        public bool Wind { get => _wind; set => SetProperty(ref _wind, value); }
        public string InternationalShort { get => _internationalShort; set => SetProperty(ref _internationalShort, value); }
        /// <summary>
        /// PointsTable is computed from this id, so a change here also notifies PointsTable.
        /// </summary>
        public string PointtableId
        {
            get => _pointtableId;
            set
            {
                // The extra notification is raised only when SetProperty reports that the value
                // changed.
                if (SetProperty(ref _pointtableId, value))
                    Notify(nameof(PointsTable));
            }
        }
        /// <summary>Minutes between the end of the event and its award ceremony.</summary>
        public int BreakToAwardCeremony { get => _breakToAwardCeremony; set => SetProperty(ref _breakToAwardCeremony, value); }
        /// <summary>
        /// Starts at 1 from the constructor. SetDefaultTeamDefinitions resets it to 1 when it is
        /// zero or negative.
        /// </summary>
        public int MinRelayMembers { get => _minRelayMembers; set => SetProperty(ref _minRelayMembers, value); }
        public bool UseMasterFactors { get => _useMasterFactors; set => SetProperty(ref _useMasterFactors, value); }
        public int Day { get => _day; set => SetProperty(ref _day, value); }
        public int EvaluatedRelays { get => _evaluatedRelays; set => SetProperty(ref _evaluatedRelays, value); }
        public int EstimatedMembers { get => _estimatedMembers; set => SetProperty(ref _estimatedMembers, value); }
        public string PointsString { get => _pointsString; set => SetProperty(ref _pointsString, value); }
        #endregion

        #region generic store values
        /// <summary>
        /// The generic store values are not database columns and are left out of JSON. Each getter
        /// reads the entity's generic store and each setter upserts into it.
        /// </summary>
        [NotMapped, JsonIgnore]
        public ExtraNames ExtraNames { get => RetrieveGenericStoreItem<ExtraNames>(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public string EventInfo { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public string EventCodeInfo { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public int OmegaExportID { get => RetrieveGenericStoreItem<int>(); set => UpsertGenericStoreItem(value); }
        /// <summary>
        /// Zero when unset. CreateDefaultRound then falls back to 3 tries for vertical jumps and 6
        /// for other technical events.
        /// </summary>
        [NotMapped, JsonIgnore]
        public int DefaultTries { get => RetrieveGenericStoreItem<int>(); set => UpsertGenericStoreItem(value); }
        /// <summary>
        /// Applied to new rounds only when it is above zero; otherwise the round keeps its own
        /// default.
        /// </summary>
        [NotMapped, JsonIgnore]
        public int DefaultCountedTries { get => RetrieveGenericStoreItem<int>(); set => UpsertGenericStoreItem(value); }
        /// <summary>Fixed duration of the event (from the event definitions), if any.</summary>
        [NotMapped, JsonIgnore]
        public TimeSpan? Duration { get => RetrieveGenericStoreItem<TimeSpan?>(); set => UpsertGenericStoreItem(value); }
        /// <summary>Time before the start that the event needs (warm-up, call room).</summary>
        [NotMapped, JsonIgnore]
        public TimeSpan LeadTime { get => RetrieveGenericStoreItem<TimeSpan?>() ?? TimeSpan.Zero; set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public TimeSpan? EstimatedTryDuration { get => RetrieveGenericStoreItem<TimeSpan?>(); set => UpsertGenericStoreItem(value); }
        /// <summary>
        /// Null when nothing is stored; there is no fallback list here, unlike CountedTriesOptions.
        /// </summary>
        [NotMapped, JsonIgnore]
        public int[] TriesOptions { get => RetrieveGenericStoreItem<int[]>(); set => UpsertGenericStoreItem(value); }
        /// <summary>
        /// With nothing stored the getter returns a fresh array 1..6 each time and does not write
        /// it back to the store.
        /// </summary>
        [NotMapped, JsonIgnore]
        public int[] CountedTriesOptions { get => RetrieveGenericStoreItem<int[]>() ?? new[] { 1, 2, 3, 4, 5, 6 }; set => UpsertGenericStoreItem(value); }
        /// <summary>Text telling how the event is run (kids' athletics definitions).</summary>
        [NotMapped, JsonIgnore]
        public string ExecutionInfo { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public string Venue { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public bool NationsCupMode { get => RetrieveGenericStoreItemBool(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public bool DiamondFinal3Mode { get => RetrieveGenericStoreItemBool(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public TeamTieBreakingMode TiebreakerMode { get => RetrieveGenericStoreItem<TeamTieBreakingMode>(); set => UpsertGenericStoreItem(value); }
        /// <summary>Fouls after which a competitor is out (kids' events), null for no limit.</summary>
        [NotMapped, JsonIgnore]
        public int? MaximumTotalFouls { get => RetrieveGenericStoreItem<int?>(); set => UpsertGenericStoreItem(value); }
        /// <summary>
        /// An unset caption reads as an empty string, which makes HasExecutionInfoForSingleEntries
        /// false.
        /// </summary>
        [NotMapped, JsonIgnore]
        public string EntryExecutionInfoCaption { get => RetrieveGenericStoreItemString() ?? ""; set => UpsertGenericStoreItem(value); }
        /// <summary>
        /// Falls back to the full caption, so setting only EntryExecutionInfoCaption also gives the
        /// print caption.
        /// </summary>
        [NotMapped, JsonIgnore]
        public string EntryExecutionInfoPrintShortCaption { get => RetrieveGenericStoreItemString() ?? EntryExecutionInfoCaption; set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public MedalCeremonyPriceGiving PriceGiving
        {
            get
            {
                // When nothing is stored, a default object is created and upserted under the
                // PriceGiving name, so the first read itself changes the store.
                var pg = RetrieveGenericStoreItem<MedalCeremonyPriceGiving>();
                if (pg == null)
                {
                    pg = new MedalCeremonyPriceGiving();
                    UpsertGenericStoreItem(pg, nameof(PriceGiving));
                }
                return pg;
            }
            set => UpsertGenericStoreItem(value);
        }

        /// <summary>
        /// The points table named by PointtableId (null without one).
        /// </summary>
        [NotMapped, JsonIgnore]
        public Pointtable PointsTable
        {
            // Looked up by id in the static JSON store on every read. The result is null when the
            // id is empty, the store is not loaded, or no table has that id. Setting null clears
            // PointtableId.
            get => string.IsNullOrEmpty(PointtableId) ? null : StaticJsonStore.JPointtables?.Values?.FirstOrDefault(p => p.id == PointtableId);
            set => PointtableId = value?.id;
        }
        #endregion

        #region rounds
        /// <summary>Rounds in the order they are held: date, then time (Round.Order is the place in this list).</summary>
        public List<Round> GetRoundsOrdered() => Rounds.OrderBy(r => r.Date.Date).ThenBy(r => r.Time).ToList();

        [NotMapped, JsonIgnore]
        public Round FirstRound => GetRoundsOrdered().FirstOrDefault();

        [NotMapped, JsonIgnore]
        public Round LastRound => GetRoundsOrdered().LastOrDefault();

        /// <summary>
        /// Returns -1 for a round that is not one of this event's rounds.
        /// </summary>
        public int getRoundIndex(Round round) => GetRoundsOrdered().IndexOf(round);

        /// <summary>
        /// Returns the round held after the given one, or null when the given round is the last or
        /// unknown.
        /// </summary>
        public Round GetNextRound(Round round)
        {
            var list = GetRoundsOrdered();
            int i = list.IndexOf(round);
            // Guarding i >= 0 stops an unknown round (index -1) from returning the first round as
            // its "next".
            return i >= 0 && i + 1 < list.Count ? list[i + 1] : null;
        }

        /// <summary>
        /// Returns the rounds held before the given one; empty for the first round or an unknown
        /// round.
        /// </summary>
        public List<Round> GetPreviousRounds(Round round)
        {
            var list = GetRoundsOrdered();
            int i = list.IndexOf(round);
            return i <= 0 ? new List<Round>() : list.Take(i).ToList();
        }

        /// <summary>
        /// Returns the rounds held after the given one; empty for the last round or an unknown
        /// round.
        /// </summary>
        public List<Round> GetFollowingRounds(Round round)
        {
            var list = GetRoundsOrdered();
            int i = list.IndexOf(round);
            return i < 0 ? new List<Round>() : list.Skip(i + 1).ToList();
        }

        /// <summary>The round whose ranking counts for parent events: the first or the last.</summary>
        public Round EvaluationRound(bool evaluateFirstRound) => evaluateFirstRound ? FirstRound : LastRound;

        /// <summary>
        /// Adds a round: the given type, name, date (default: competition start) and time (default
        /// 10:00), the competition's tries for technical events, set mode from the event.
        /// </summary>
        public Round CreateDefaultRound(RoundType type = RoundType.Final, string name = null, DateTime? date = null, TimeSpan? time = null)
        {
            // Name and Short fall back to the round type's name; Short keeps at most three
            // characters, e.g. "Final" gives "Fin" and "A" stays "A". Date falls back to the
            // competition start, then today, and keeps only the date. Order is 1-based: with two
            // rounds present the new one gets 3.
            var round = new Round(Serie)
            {
                Event = this,
                Type = type,
                Name = name ?? type.ToString(),
                Short = (name ?? type.ToString()).Length > 3 ? (name ?? type.ToString()).Substring(0, 3) : (name ?? type.ToString()),
                Date = (date ?? Competition?.Start ?? DateTime.Now).Date,
                Time = time ?? new TimeSpan(10, 0, 0),
                Order = Rounds.Count + 1,
            };
            // Only technical events get tries. They use DefaultTries when it is above zero, else 3
            // for vertical jumps and 6 for the others.
            if (EventTypeHelper.isTechnicalEvent(Type))
            {
                round.Tries = DefaultTries > 0 ? DefaultTries : (Type == EventType.VerticalJump ? 3 : 6);
                if (DefaultCountedTries > 0) round.CountedTries = DefaultCountedTries;
            }
            // Attaches the round to its owners first. AddIfNotExists then guarantees it is in
            // Rounds without adding it twice.
            round.UpdateNavigation();
            Rounds.AddIfNotExists(round);
            // Tells the competition that the set of round dates may have changed, since a new
            // round can add a day.
            Competition?.NotifyRoundDatesChange();
            return round;
        }
        #endregion

        #region entries
        [NotMapped, JsonIgnore]
        public List<SingleEntry> SingleEntries => Rounds.SelectMany(r => r.SingleEntries).ToList();

        [NotMapped, JsonIgnore]
        public List<MultiEntry> MultiEntries => Rounds.SelectMany(r => r.MultiEntries).ToList();

        /// <summary>
        /// Single entries come first, then multi entries; both are gathered from all rounds.
        /// </summary>
        [NotMapped, JsonIgnore]
        public List<Entry> Entries => SingleEntries.Cast<Entry>().Concat(MultiEntries).ToList();

        /// <summary>Entries of the first round that really compete (no team calculation helpers).</summary>
        [NotMapped, JsonIgnore]
        public List<SingleEntry> RealCompetingSingleEntries => FirstRound?.RealCompetingSingleEntries ?? new List<SingleEntry>();

        /// <summary>
        /// Looks only at the first round, unlike Entries; the list is empty when there is no round.
        /// </summary>
        [NotMapped, JsonIgnore]
        public List<Entry> RealCompetingEntries => RealCompetingSingleEntries.Cast<Entry>().Concat(FirstRound?.MultiEntries ?? Enumerable.Empty<MultiEntry>()).ToList();

        /// <summary>
        /// Nations cup: the team (multi) entries of the event, in their round ranking.
        /// </summary>
        public List<MultiEntry> GetNationsCupEntries()
        {
            var round = FirstRound;
            if (round == null) return new List<MultiEntry>();
            // Ranked teams come first in rank order. Unranked teams sort last through
            // int.MaxValue. Equal ranks are broken by higher multi points.
            return round.MultiEntries.OrderBy(me => me.Roundrank ?? int.MaxValue).ThenByDescending(me => me.getMultiPoints()).ToList();
        }

        /// <summary>
        /// Team standings after the given child event compared with those before it (live board):
        /// points of each team counted over the children up to (and without) that child, ranks
        /// by points, and the rank move of each team.
        /// </summary>
        public TeamStandingDelta CalcDelta(Event untilChild)
        {
            // untilOrder is the Order of the link to untilChild. When untilChild is not a child,
            // it is the highest child order, or 0 with no children. Example: children with orders
            // 0..4 and untilChild at order 2 give "after" points counted up to order 2 and
            // "before" points up to order 1.
            var ordered = Children.OrderBy(c => c.Order).ToList();
            int untilOrder = ordered.FirstOrDefault(c => c.Child == untilChild)?.Order ?? (ordered.Any() ? ordered.Max(c => c.Order) : 0);
            // A child counts as finished when its last held round has reached at least Finished. A
            // child without rounds never counts.
            var finished = ordered.Where(c => c.Child?.LastRound != null && c.Child.LastRound.State >= RoundState.Finished).Select(c => c.Child).ToList();
            var delta = new TeamStandingDelta
            {
                AllFinishedEvents = finished,
                FinishedEventsIncludingDelta = ordered.Where(c => c.Order <= untilOrder && finished.Contains(c.Child)).Select(c => c.Child).ToList(),
                FinishedEventsBeforeDelta = ordered.Where(c => c.Order < untilOrder && finished.Contains(c.Child)).Select(c => c.Child).ToList(),
                Entries = new List<TeamStandingEntryDelta>()
            };
            // The teams are the multi entries of this event's first round; with no round the delta
            // has no entries.
            var teams = FirstRound?.MultiEntries.ToList() ?? new List<MultiEntry>();
            var after = teams.Select(t => new TeamStandingEntry(t) { Points = t.getMultiPoints(untilOrder) }).ToList();
            var before = teams.Select(t => new TeamStandingEntry(t) { Points = t.getMultiPoints(untilOrder - 1) }).ToList();
            // Each list is ranked on its own, so a team's before and after ranks can differ only
            // through its points.
            RankStandings(after);
            RankStandings(before);
            foreach (var a in after.OrderBy(a => a.Rank ?? int.MaxValue))
            {
                // Both lists are built from the same team list, so a match for every team is
                // always found.
                var b = before.First(x => x.MultiEntry == a.MultiEntry);
                // RankMove is the old rank minus the new rank, so moving from 5th to 3rd gives +2.
                // It is null when the team is unranked in either list.
                delta.Entries.Add(new TeamStandingEntryDelta { TeamStanding = a, TeamStandingBefore = b, RankMove = a.Rank.HasValue && b.Rank.HasValue ? b.Rank - a.Rank : null });
            }
            return delta;
        }

        /// <summary>
        /// Teams with a fail state are skipped and get no rank from this method. The rest are
        /// sorted by points, highest first.
        /// </summary>
        private static void RankStandings(List<TeamStandingEntry> list)
        {
            var ordered = list.Where(s => !s.MultiEntry.HasFailState()).OrderByDescending(s => s.Points).ToList();
            for (int i = 0; i < ordered.Count; i++)
                ordered[i].Rank = i > 0 && ordered[i].Points == ordered[i - 1].Points ? ordered[i - 1].Rank : i + 1;
        }
        #endregion

        #region classes
        [NotMapped, JsonIgnore]
        public List<Class> Classes => EventsClasses.Where(ec => ec.Event == this && ec.Class != null).Select(ec => ec.Class).ToList();

        [NotMapped, JsonIgnore]
        public string ClassesShortList => string.Join(", ", RankingAndOrdering.GetClassesOrdered(Classes).Select(c => c.Short));

        [NotMapped, JsonIgnore]
        public string ClassesString => getClassesString(false, false);

        /// <summary>
        /// A non-blank category text wins over the class list.
        /// </summary>
        [NotMapped, JsonIgnore]
        public string ClassesOrCategoryText => !string.IsNullOrWhiteSpace(CategoryString) ? CategoryString : ClassesShortList;

        /// <summary>
        /// The classes as printed: names (or short names), with the birth years of the class ages
        /// in the competition year ("U16 (2010-2011)"); the category text replaces the list when
        /// set and useCategory is on.
        /// </summary>
        public string getClassesString(bool printShortText = false, bool printMyYear = false, bool useCategory = true)
        {
            // With useCategory on, a non-blank CategoryString is returned as it is and no class is
            // read.
            if (useCategory && !string.IsNullOrWhiteSpace(CategoryString))
                return CategoryString;
            // Birth years are counted from the competition's start year, or the current year when
            // there is no competition.
            int year = (Competition?.Start ?? DateTime.Now).Year;
            var parts = RankingAndOrdering.GetClassesOrdered(Classes).Select(c =>
            {
                string text = printShortText ? c.Short : c.Name;
                // Classes with End 100 or more are treated as open-ended and get no years. With
                // competition year Y, Start 14 and End 15 give " (Y-15-Y-14)". Start 0 gives the
                // open form " (Y-End-)".
                if (printMyYear && c.End < 100)
                {
                    int from = year - c.End;
                    int to = year - c.Start;
                    text += " (" + (c.Start > 0 ? from + "-" + to : from + "-") + ")";
                }
                return text;
            });
            return string.Join(", ", parts);
        }

        /// <summary>Gender of the event from its classes; mixed when they differ.</summary>
        [NotMapped, JsonIgnore]
        public Gender Gender
        {
            get
            {
                // With no classes the list is empty, so the count is 0 and the event reads as
                // Mixed.
                var genders = Classes.Select(c => c.Gender).Distinct().ToList();
                return genders.Count == 1 ? genders[0] : Gender.Mixed;
            }
        }

        /// <summary>
        /// Lowest class start age; 0 when the event has no classes.
        /// </summary>
        public int Startage() => Classes.Any() ? Classes.Min(c => c.Start) : 0;

        /// <summary>
        /// Highest class end age; 100 when the event has no classes, which
        /// GetAgegroupClassification reads as Senior.
        /// </summary>
        public int Endage() => Classes.Any() ? Classes.Max(c => c.End) : 100;

        /// <summary>Number of this event's classes that the other event has too.</summary>
        public int MatchClasses(Event other) => other == null ? 0 : Classes.Count(c => other.Classes.Contains(c));

        /// <summary>
        /// The class of the event a competitor belongs to: matching gender and age, the
        /// narrowest age range first; null when none fits.
        /// </summary>
        public Class GetBestFittingClass(Competitor competitor)
        {
            // A null competitor gets the first class (or null when there are none) instead of
            // running the filter.
            if (competitor == null) return Classes.FirstOrDefault();
            // Mixed classes accept every gender and the age bounds are inclusive. The narrowest
            // range wins: a ClassAge of 15 fits both 0–100 and 14–15 and gets 14–15. Equal widths
            // keep class order.
            return Classes.Where(c => (c.Gender == competitor.Gender || c.Gender == Gender.Mixed) && competitor.ClassAge >= c.Start && competitor.ClassAge <= c.End)
                .OrderBy(c => c.End - c.Start).FirstOrDefault();
        }

        /// <summary>NO when a class of the event fits the competitor (as Competitor.GetEntryTypeForClass), else OC.</summary>
        public EntryType GetBestFittingEntryType(Competitor competitor) => GetBestFittingClass(competitor) != null ? EntryType.NO : EntryType.OC;

        /// <summary>Age group of the event for the TV feed: the classes' age range ("U18", "Senior").</summary>
        public string GetAgegroupClassification()
        {
            // Masters is checked first and needs both the start and end age at 35 or more.
            // Otherwise an end age below 100 gives "U" plus end+1, e.g. end 17 gives "U18", and
            // anything else gives "Senior".
            int end = Endage();
            return end >= 35 && Startage() >= 35 ? "Masters" : end < 100 ? "U" + (end + 1) : "Senior";
        }

        /// <summary>Wind is measured when any class of the event asks for it.</summary>
        public void SetWindByEventClasses()
        {
            // Overwrites Wind from the link rows and is false when the event has no class links.
            Wind = EventsClasses.Any(ec => ec.Wind);
        }
        #endregion

        #region kinds
        [NotMapped, JsonIgnore]
        public bool HasNoParent => Parents.Count == 0;
        [NotMapped, JsonIgnore]
        public string ParentsShortList => string.Join(", ", Parents.Where(p => p.Parent != null).Select(p => p.Parent.Short));
        [NotMapped, JsonIgnore]
        public bool IsTeamEvent => EventTypeHelper.isTeamEvent(Type);
        /// <summary>
        /// True when at least one parent link points to a team event.
        /// </summary>
        [NotMapped, JsonIgnore]
        public bool IsPartOfTeamEvent => Parents.Any(p => p.Parent != null && p.Parent.IsTeamEvent);
        [NotMapped, JsonIgnore]
        public bool IsKiLaSingleTeamEvent => EvaluationType == EvaluationType.KiLa_SingleTeamEvent;
        [NotMapped, JsonIgnore]
        public bool IsKiLaSingleCompetitorEvent => EvaluationType == EvaluationType.KiLa_SingleCompetitorEvent;
        [NotMapped, JsonIgnore]
        public bool IsKiLaSingleEvent => IsKiLaSingleTeamEvent || IsKiLaSingleCompetitorEvent;
        /// <summary>
        /// Kids' combined events are those marked as competitions that are not single events.
        /// </summary>
        [NotMapped, JsonIgnore]
        public bool IsKiLaMultiEvent => EvaluationType == EvaluationType.Kila_Competition && !IsKiLaSingleEvent;
        /// <summary>
        /// Also covers kids' team event types, whatever their evaluation type.
        /// </summary>
        [NotMapped, JsonIgnore]
        public bool IsKiLaEvent => IsKiLaSingleEvent || IsKiLaMultiEvent || EventTypeHelper.isKilaTeamEvent(Type);
        /// <summary>Kids' team events may run several combined events (their joker events).</summary>
        [NotMapped, JsonIgnore]
        public bool KiLaMultiEventsAllowed => IsKiLaEvent && !IsKiLaSingleEvent;
        [NotMapped, JsonIgnore]
        public bool IsRun => EventTypeHelper.isRun(Type);
        /// <summary>
        /// Runs without the endurance types.
        /// </summary>
        [NotMapped, JsonIgnore]
        public bool IsTrackEvent => IsRun && !EventTypeHelper.isEndurance(Type);
        [NotMapped, JsonIgnore]
        public bool IsPursuitRun => Type == EventType.PursuitRun;
        /// <summary>
        /// Compares the trimmed InternationalShort as a whole code, ignoring case; "TJ " matches,
        /// "TJX" does not.
        /// </summary>
        [NotMapped, JsonIgnore]
        public bool IsTripleJump => IsIntShort("TJ");
        [NotMapped, JsonIgnore]
        public bool IsHammerThrow => IsIntShort("HT");
        [NotMapped, JsonIgnore]
        public bool IsShotPut => IsIntShort("SP");
        /// <summary>
        /// Unlike the IsIntShort checks, this is a substring test, so any code containing "SC" in
        /// any case matches.
        /// </summary>
        [NotMapped, JsonIgnore]
        public bool IsSteeplechase => (InternationalShort ?? "").ToUpperInvariant().Contains("SC");
        /// <summary>Short hurdle races: 60 m, 100 m and 110 m hurdles.</summary>
        [NotMapped, JsonIgnore]
        public bool IsSprintHurdles => Type == EventType.HurdleRun && CourseLength <= 110;
        /// <summary>
        /// Compares the text of the competition's Level; false when there is no competition or no
        /// level.
        /// </summary>
        [NotMapped, JsonIgnore]
        public bool IsUBSKidsCup => Competition?.Level?.ToString() == "UBSKidsCup";
        [NotMapped, JsonIgnore]
        public bool IsMilleGruyere => Competition?.Level?.ToString() == "MilleGruyere";
        [NotMapped, JsonIgnore]
        public bool IsVisanaSprint => Competition?.Level?.ToString() == "VisanaSprint";
        /// <summary>Swiss club championship (SVM) team event.</summary>
        [NotMapped, JsonIgnore]
        public bool IsSVM => IsTeamEvent && string.Equals(EventCode, "SVM", StringComparison.OrdinalIgnoreCase);
        /// <summary>
        /// Same result as IsSVM.
        /// </summary>
        [NotMapped, JsonIgnore]
        public bool IsTeamSVM => IsSVM;
        /// <summary>Swiss team championship (Team-SM): the best of each team is summed.</summary>
        [NotMapped, JsonIgnore]
        public bool IsTeamSM => IsTeamEvent && string.Equals(EventCode, "TeamSM", StringComparison.OrdinalIgnoreCase);
        /// <summary>Squads can be used for combined and team events and for events of several groups.</summary>
        [NotMapped, JsonIgnore]
        public bool IsSquadsApplicable => EventTypeHelper.isTeamOrMultiEvent(Type) || SetMode == SetMode.Groups;
        /// <summary>
        /// True for multi-event types linked to more than one class.
        /// </summary>
        [NotMapped, JsonIgnore]
        public bool AllClassMultiEvent => EventTypeHelper.isMultiEvent(Type) && Classes.Count > 1;
        /// <summary>
        /// True only when ValueFormat is exactly "d".
        /// </summary>
        [NotMapped, JsonIgnore]
        public bool ValueFormatIsMeter => ValueFormat == "d";
        /// <summary>
        /// Case-sensitive: "P" or "Points" do not match.
        /// </summary>
        [NotMapped, JsonIgnore]
        public bool ValueFormatIsPoints => ValueFormat == "p" || ValueFormat == "points";
        [NotMapped, JsonIgnore]
        public bool ValueFormatIsMeterOrPoints => ValueFormatIsMeter || ValueFormatIsPoints;
        /// <summary>Points tables where less is better (additions of ranks).</summary>
        [NotMapped, JsonIgnore]
        public bool HasNegativePointstable => PointsTable?.intType == (int)Dradetra.Athletics.Enums.PointTableType.ReversedAddition;
        [NotMapped, JsonIgnore]
        public bool HasExecutionInfoForSingleEntries => !string.IsNullOrWhiteSpace(EntryExecutionInfoCaption);
        /// <summary>
        /// Hammer throw and "DT" events have rotation direction info for their entries.
        /// </summary>
        [NotMapped, JsonIgnore]
        public bool HasRotationDirectionInfoForSingleEntries => IsHammerThrow || IsIntShort("DT");
        [NotMapped, JsonIgnore]
        public CompetitionEnvironment DynamicCompetitionEnvironment => Environment == EventEnvironment.Indoor
            ? CompetitionEnvironment.Indoor
            : Environment == EventEnvironment.Outdoor ? CompetitionEnvironment.Outdoor : (Competition?.Environment ?? CompetitionEnvironment.Outdoor);

        /// <summary>
        /// Null-safe: a null InternationalShort compares as an empty string, so it never matches a
        /// code.
        /// </summary>
        private bool IsIntShort(string code) => string.Equals((InternationalShort ?? "").Trim(), code, StringComparison.OrdinalIgnoreCase);
        #endregion

        #region names
        /// <summary>
        /// EventInfo is appended with a space only when it is not blank.
        /// </summary>
        [NotMapped, JsonIgnore]
        public string NameWithInfo => string.IsNullOrWhiteSpace(EventInfo) ? Name : Name + " " + EventInfo;
        /// <summary>
        /// The class or category text is appended to the name; the name stays alone when that text
        /// is blank.
        /// </summary>
        [NotMapped, JsonIgnore]
        public string DetailName => string.IsNullOrWhiteSpace(ClassesOrCategoryText) ? Name : Name + " " + ClassesOrCategoryText;
        /// <summary>
        /// Builds on DetailName and appends EventInfo in the same way.
        /// </summary>
        [NotMapped, JsonIgnore]
        public string DetailNameWithInfo => string.IsNullOrWhiteSpace(EventInfo) ? DetailName : DetailName + " " + EventInfo;
        [NotMapped, JsonIgnore]
        public string NameWithClass => DetailName;
        [NotMapped, JsonIgnore]
        public string Shortname => Short;
        [NotMapped, JsonIgnore]
        public string ShortnameInternational => InternationalShort;
        /// <summary>Distance with its unit ("100 m").</summary>
        [NotMapped, JsonIgnore]
        public string CourseLengthWithValue => CourseLength > 0 ? CourseLength.ToString("0.##", CultureInfo.CurrentCulture) + " m" : "";
        /// <summary>
        /// Queries the competition on each read and joins the short names with ", ".
        /// </summary>
        [NotMapped, JsonIgnore]
        public string RelatedKiLaMultiEventsInfo => string.Join(", ", RelatedKiLaMultiEvents.Select(e => e.Short));
        /// <summary>
        /// The class or category text makes events with the same name tell apart in lists.
        /// </summary>
        public override string ToString() => DetailName;
        #endregion

        #region lanes
        /// <summary>Lanes the competition blocks for this kind of race (straight or round, hurdles).</summary>
        [NotMapped, JsonIgnore]
        public List<int> BlockedLanes
        {
            get
            {
                // Returns empty for non-runs and when the competition has no blocked-lane
                // settings.
                var blocked = Competition?.BlockedLanes;
                if (blocked == null || !IsRun) return new List<int>();
                BlocklaneType key;
                // Choice of key: a hurdle race up to 110 m uses the sprint hurdle lanes and a
                // longer one the round-lane hurdle lanes. A flat race with 0 < length ≤ 110 uses
                // the sprint lanes. Every other run uses the round-lane setting for double or
                // single mode, e.g. a 400 m in Double mode uses RoundlaneDouble.
                if (Type == EventType.HurdleRun)
                    key = CourseLength <= 110 ? BlocklaneType.SprintHurdle : BlocklaneType.RoundlaneHurdle;
                else if (CourseLength <= 110 && CourseLength > 0)
                    key = BlocklaneType.SprintSingle;
                else
                    key = SetMode == SetMode.Double ? BlocklaneType.RoundlaneDouble : BlocklaneType.RoundlaneSingle;
                // A missing key or a null entry gives an empty list.
                return blocked.TryGetValue(key, out var lanes) && lanes != null ? lanes : new List<int>();
            }
        }

        [NotMapped, JsonIgnore]
        public int AvailableLanesWithBlockedLanes => Math.Max(0, AvailableLanes - BlockedLanes.Count(l => l >= 1 && l <= AvailableLanes));

        /// <summary>Starting places of a heat: free lanes, twice as many with two per lane.</summary>
        [NotMapped, JsonIgnore]
        public int AvailableStartingSpotsWithBlockedLanes => SetMode == SetMode.Double ? AvailableLanesWithBlockedLanes * 2 : AvailableLanesWithBlockedLanes;

        /// <summary>
        /// Lanes from the competition: straight races (up to 110 m) Sprintlanes, other lane races
        /// Roundlanes; technical and endurance events have none.
        /// </summary>
        public void SetDefaultLanes()
        {
            // Technical events, endurance runs and events without a competition get 0 lanes.
            if (Competition == null || !IsRun || EventTypeHelper.isEndurance(Type))
            {
                AvailableLanes = 0;
                return;
            }
            // A run with CourseLength 0 is not counted as a straight race and gets Roundlanes.
            AvailableLanes = CourseLength > 0 && CourseLength <= 110 ? Competition.Sprintlanes : Competition.Roundlanes;
        }
        #endregion

        #region settings from the competition
        /// <summary>
        /// Call room time from the competition for hurdle races and pole vault (the competition
        /// keeps call room times only for these); other events keep their own.
        /// </summary>
        public void SetCallroomTime()
        {
            // Without a competition nothing changes. Events that are neither hurdles nor pole
            // vault also keep their value.
            if (Competition == null) return;
            if (Type == EventType.HurdleRun) Callroomtime = Competition.Callroomtime_hurdle;
            else if (IsIntShort("PV")) Callroomtime = Competition.Callroomtime_pole;
        }

        /// <summary>Registration time in minutes before the start, by kind of event.</summary>
        public double getRegistrationtime()
        {
            // The checks run in order: pole vault first, so it never falls to the technical time,
            // then team or combined events, then technical events, and runs last. Without a
            // competition the result is 0.
            if (Competition == null) return 0;
            if (IsIntShort("PV")) return Competition.Registrationtime_pole;
            if (EventTypeHelper.isTeamOrMultiEvent(Type)) return Competition.Registrationtime_multi;
            if (EventTypeHelper.isTechnicalEvent(Type)) return Competition.Registrationtime_tech;
            return Competition.Registrationtime_run;
        }

        public void SetFalseStart()
        {
            // Recomputed from scratch each call. It is false without a competition and for
            // technical and endurance events, even when the competition uses false starts.
            UseFalseStart = Competition != null && Competition.UseFalseStart && IsRun && !EventTypeHelper.isEndurance(Type);
        }

        /// <summary>
        /// Intermediate times of the event definition (races longer than 400 m): one per full
        /// 1000 m (or, indoors / below 1000 m, per lap of 400 m) plus the finish, created only
        /// when the event has none.
        /// </summary>
        public void SetIntermediateDefininitions()
        {
            // Does nothing for non-runs, for races of 400 m or less, or when intermediate times
            // already exist, so calling it again adds no duplicates.
            if (!IsRun || IntermediateTimes.Any() || CourseLength <= 400) return;
            // 3000 m and longer get a split every 1000 m; shorter races get one per 400 m.
            // Example: 1500 m gives 400, 800 and 1200 m splits plus the finish; 5000 m gives 1000
            // to 4000 m plus the finish; exactly 3000 m gives 1000 and 2000 m plus the finish.
            int step = CourseLength >= 3000 ? 1000 : 400;
            int order = 0;
            for (int d = step; d < CourseLength; d += step)
            {
                // The objects are linked only through their UpdateNavigation calls; nothing is
                // added to IntermediateTimes here directly.
                var it = new IntermediateTime(Serie) { Event = this, Distance = d, Name = d + " m", Order = order++, Type = step == 1000 ? IntermediateType.km : IntermediateType.Round };
                it.SetDefaultFlagsFromType();
                it.UpdateNavigation();
            }
            // Takes the next Order after the splits, and its Distance is CourseLength cut down to
            // an integer.
            var fin = new IntermediateTime(Serie) { Event = this, Distance = (int)CourseLength, Name = CourseLength + " m", Order = order, Type = IntermediateType.Finish };
            fin.SetDefaultFlagsFromType();
            fin.UpdateNavigation();
        }

        /// <summary>Combined events take their points table from the event class.</summary>
        public void SetMultiParameters(EventsClasses ec)
        {
            // Fills ec.Event when it is empty. PointtableId is copied only when this event has
            // none. Evaluation is then always set to use the first round, which EvaluationRound
            // reads.
            if (ec == null) return;
            if (ec.Event == null) ec.Event = this;
            if (string.IsNullOrEmpty(PointtableId) && ec.Event?.PointtableId != null) PointtableId = ec.Event.PointtableId;
            EvaluateFirstRound = true;
        }

        /// <summary>Team events: members, evaluated members and relays from the event class' event.</summary>
        public void SetTeamParameters(EventsClasses ec)
        {
            // Does nothing for a null link; otherwise it fills the link's event and applies the
            // team defaults.
            if (ec == null) return;
            if (ec.Event == null) ec.Event = this;
            SetDefaultTeamDefinitions();
        }

        /// <summary>Team defaults when unset: 5 members of whom 4 count, 1 relay counted.</summary>
        public void SetDefaultTeamDefinitions()
        {
            // Only values that are zero or negative are replaced. MaxMembers 0 gives 5 members and
            // 4 evaluated; a MaxMembers of 1 gives Math.Max(1, 0) = 1 evaluated.
            if (MaxMembers <= 0) MaxMembers = 5;
            if (EvaluatedMembers <= 0) EvaluatedMembers = Math.Max(1, MaxMembers - 1);
            if (EvaluatedRelays <= 0) EvaluatedRelays = 1;
            if (MinRelayMembers <= 0) MinRelayMembers = 1;
        }

        /// <summary>Print, board and TV names from Name/Short; force overwrites set names.</summary>
        public void EnsureExtraNames(bool force = false)
        {
            // Reads the stored names, fills the four targets, and writes the whole object back, so
            // the store holds names even if nothing was stored before.
            var names = ExtraNames ?? new ExtraNames();
            names.Print = FillName(names.Print, force);
            names.DisplayBoard = FillName(names.DisplayBoard, force);
            names.TVGfx = FillName(names.TVGfx, force);
            names.DradeZa_TVGfx = FillName(names.DradeZa_TVGfx, force);
            ExtraNames = names;
        }

        /// <summary>
        /// Each of the three names is filled on its own: without force only empty ones change.
        /// LongName takes DetailName, which includes the class text.
        /// </summary>
        private ExtraName FillName(ExtraName n, bool force)
        {
            n = n ?? new ExtraName();
            if (force || string.IsNullOrEmpty(n.Name)) n.Name = Name;
            if (force || string.IsNullOrEmpty(n.ShortName)) n.ShortName = Short;
            if (force || string.IsNullOrEmpty(n.LongName)) n.LongName = DetailName;
            return n;
        }
        #endregion

        #region cup points
        private static double PointsForRank(string list, int rank)
        {
            // Blank lists and ranks below 1 give 0 points.
            if (string.IsNullOrWhiteSpace(list) || rank < 1) return 0;
            // Any of comma, semicolon, space or slash separates values, and empty pieces are
            // dropped, so "10, 8 / 6" reads as 10, 8, 6.
            var parts = list.Split(new[] { ',', ';', ' ', '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (rank > parts.Length) return 0;
            // Ranks are 1-based: with "10,8,6", rank 2 gives 8 and rank 4 gives 0. Pieces are
            // parsed with the invariant culture; a piece that does not parse counts as 0.
            return double.TryParse(parts[rank - 1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;
        }

        /// <summary>Cup points of a rank from CupPointsSingle ("10,8,6,..."); 0 beyond the list.</summary>
        public double getSingleCupPointsForRank(int rank) => PointsForRank(CupPointsSingle, rank);

        /// <summary>
        /// Same parsing as the single list, applied to CupPointsRelay.
        /// </summary>
        public double getRelayCupPointsForRank(int rank) => PointsForRank(CupPointsRelay, rank);

        [NotMapped, JsonIgnore]
        public bool HasParentGeneratedCupPointsInfo => Parents.Any(p => p.Parent != null && (!string.IsNullOrWhiteSpace(p.Parent.CupPointsSingle) || !string.IsNullOrWhiteSpace(p.Parent.CupPointsRelay)));

        [NotMapped, JsonIgnore]
        public string ParentGeneratedSingleCupPointsInfo => string.Join(" | ", Parents.Where(p => !string.IsNullOrWhiteSpace(p.Parent?.CupPointsSingle)).Select(p => p.Parent.Short + ": " + p.Parent.CupPointsSingle));

        [NotMapped, JsonIgnore]
        public string ParentGeneratedRelayCupPointsInfo => string.Join(" | ", Parents.Where(p => !string.IsNullOrWhiteSpace(p.Parent?.CupPointsRelay)).Select(p => p.Parent.Short + ": " + p.Parent.CupPointsRelay));
        #endregion

        #region combined / team events
        /// <summary>Child events in their order within this event.</summary>
        private List<Event> ChildEvents => Children.OrderBy(c => c.Order).Select(c => c.Child).Where(c => c != null).ToList();

        /// <summary>Combined events of kids' athletics that use this (team) event's single events.</summary>
        [NotMapped, JsonIgnore]
        public List<Event> RelatedKiLaMultiEvents => GetRelatedKiLaMultiEvents();

        /// <summary>As RelatedKiLaMultiEvents; with a gender only those events open to it (its own or mixed).</summary>
        public List<Event> GetRelatedKiLaMultiEvents(Gender? gender = null)
        {
            // Other events of the competition qualify when they are kids' combined events sharing
            // at least one child event with this one. Gender is recomputed from each candidate's
            // classes, and Mixed events are always kept.
            if (Competition == null) return new List<Event>();
            var mine = ChildEvents;
            return Competition.Events.Where(e => e != this && e.IsKiLaEvent && !e.IsKiLaSingleEvent && e.ChildEvents.Any(c => mine.Contains(c))
                && (gender == null || e.Gender == gender || e.Gender == Gender.Mixed)).ToList();
        }

        /// <summary>
        /// A combined/team event is complete when it has children and each child is a single
        /// event with the same classes.
        /// </summary>
        public bool IsCorrectMultiEvent()
        {
            // False with no children. Otherwise every child must be of a single-event type and
            // share at least one class with this event.
            var children = ChildEvents;
            return children.Any() && children.All(c => EventTypeHelper.isSingleEvent(c.Type) && c.MatchClasses(this) > 0);
        }

        /// <summary>The definitions offer existing single events for this combined event.</summary>
        public bool IsAutoExistingAvailable() => GetMultiEventDefinitionChildList().Any(d => FindExistingChild(d) != null);

        /// <summary>The child event definitions of this combined event (by short name and class).</summary>
        public List<EvaluationEvent> GetMultiEventDefinitionChildList()
        {
            // Definitions are matched by this event's Short and by any of its classes' short
            // names. The list is empty when the store is not loaded.
            var classShorts = Classes.Select(c => c.Short).ToList();
            return StaticJsonStore.JEvaluationEvents?.Values?.Where(jee => jee.Multi == Short && classShorts.Contains(jee.MultiEventClass)).ToList() ?? new List<EvaluationEvent>();
        }

        private Event FindExistingChild(EvaluationEvent def)
        {
            // The first single event of the competition, other than this one, whose Short equals
            // the definition's event and that shares a class with this event. Null without a
            // competition.
            return Competition?.Events.FirstOrDefault(e => e != this && EventTypeHelper.isSingleEvent(e.Type) && e.Short == def.Event && e.MatchClasses(this) > 0);
        }

        /// <summary>Links existing single events of the definition list as children.</summary>
        public void AttachExistingMultiEventChildren()
        {
            // Events that are already linked are skipped, so calling this again adds nothing new.
            foreach (var def in GetMultiEventDefinitionChildList())
            {
                var existing = FindExistingChild(def);
                if (existing != null && !ChildEvents.Contains(existing))
                    SubEventHelper.AddSubevent(this, existing);
            }
            // Renumbers the links so the new and existing children have gapless orders.
            ReorderChildren();
        }

        /// <summary>
        /// Creates the children of a combined/team event from the definitions: existing single
        /// events are reused when useExisting, else new events with the combined event's classes
        /// and a default round are made; generateRelays creates relay entries for team events.
        /// </summary>
        public void BuildMultiEventChildren(bool useExisting = true, bool generateRelays = false)
        {
            foreach (var def in GetMultiEventDefinitionChildList())
            {
                // With useExisting off, every definition gets a new event, even when a matching
                // one exists.
                Event child = useExisting ? FindExistingChild(def) : null;
                if (child == null)
                {
                    // Without a matching definition the new child has only its short name, used as
                    // both name and short name.
                    var jev = StaticJsonStore.JEvents?.SingleEvents?.FirstOrDefault(j => j.Shortname == def.Event);
                    child = new Event(Serie) { Competition = Competition, MultiParent = this };
                    // Settings are copied before lanes and call room time are set, because those
                    // depend on the copied type and course length.
                    if (jev != null) jev.Copy(child);
                    else { child.Short = def.Event; child.Name = def.Event; }
                    // Each child gets all of this event's classes, so MatchClasses and
                    // IsCorrectMultiEvent accept it.
                    foreach (var cls in Classes)
                    {
                        var ec = new EventsClasses(Serie) { Event = child, Class = cls, Competition = Competition };
                        ec.UpdateNavigation();
                    }
                    child.UpdateNavigation();
                    // The child's final follows this event's first round date and time. When there
                    // is no round, the nulls fall back to CreateDefaultRound's defaults.
                    child.CreateDefaultRound(RoundType.Final, null, FirstRound?.Date, FirstRound?.Time);
                    child.SetDefaultLanes();
                    child.SetCallroomTime();
                }
                if (!ChildEvents.Contains(child))
                    SubEventHelper.AddSubevent(this, child, generateRelays ? 1 : 0);
            }
            ReorderChildren();
        }

        /// <summary>Children from the wizard: definitions of the combined event, then BuildMultiEventChildren.</summary>
        public void GenerateChildren(IEnumerable<EvaluationEvent> definitions, JsonEventsClasses eventsClasses, object parameters)
        {
            // Returns at once for a null or empty definition list; otherwise it builds with reuse
            // on and no relays.
            if (definitions == null || !definitions.Any()) return;
            BuildMultiEventChildren(true, false);
        }

        /// <summary>Numbers the children 0..n-1 in their current order.</summary>
        public void ReorderChildren()
        {
            int i = 0;
            // Sorts by the current link order, then by the child's Order, and numbers from 0, so
            // orders 0, 0, 5 become 0, 1, 2.
            foreach (var sub in Children.OrderBy(c => c.Order).ThenBy(c => c.Child?.Order ?? 0).ToList())
                sub.Order = i++;
        }

        /// <summary>
        /// Adds a squad to the event's (first) round: a round squad at the round's time.
        /// </summary>
        public IEnumerable<EntityBase> AddSquad(SquadStart squad, Round round = null)
        {
            // Returns the entities touched so the caller can save them; the list is empty when
            // nothing was added.
            var changed = new List<EntityBase>();
            round = round ?? FirstRound;
            if (squad == null || round == null) return changed;
            // A squad already in the round is not added again, which lets callers repeat the call.
            if (round.RoundSquads.Any(rs => rs.SquadStart == squad)) return changed;
            // The new round squad copies the round's time and state.
            var roundSquad = new RoundSquad(Serie) { Round = round, SquadStart = squad, Time = round.Time, State = round.State };
            roundSquad.UpdateNavigation();
            changed.Add(roundSquad);
            changed.Add(round);
            changed.Add(squad);
            return changed;
        }

        /// <summary>
        /// Removes a squad from the round when none of its entries is left there; returns false
        /// (and keeps it) otherwise.
        /// </summary>
        public bool RemoveSquad(SquadStart squad, Round round, ref List<EntityBase> changed)
        {
            // A null round falls back to this event's first round.
            round = round ?? FirstRound;
            var rs = round?.RoundSquads.FirstOrDefault(r => r.SquadStart == squad);
            if (rs == null) return false;
            // A squad still used by any single or multi entry of the round stays, and false is
            // returned.
            if (round.SingleEntries.Any(e => e.Squad == squad) || round.MultiEntries.Any(e => e.Squad == squad)) return false;
            rs.DeleteNavigations();
            // changed may be null; then nothing is recorded.
            changed?.Add(round);
            return true;
        }

        /// <summary>Gives a child event's first round all squads of this event's first round.</summary>
        public List<EntityBase> AddAllSquadsToSingleChild(Subevent link)
        {
            var child = link?.Child;
            var changed = new List<EntityBase>();
            // Returns an empty list when either this event or the child has no round.
            if (child?.FirstRound == null || FirstRound == null) return changed;
            foreach (var rs in FirstRound.RoundSquads.ToList())
                changed.AddRange(child.AddSquad(rs.SquadStart, child.FirstRound));
            return changed;
        }

        /// <summary>Removes this event's squads from a child event's first round (those without entries).</summary>
        public bool RemoveSquadsFromSingleChild(Subevent link)
        {
            var child = link?.Child;
            // False when either this event or the child has no first round.
            if (child?.FirstRound == null || FirstRound == null) return false;
            var changed = new List<EntityBase>();
            bool any = false;
            foreach (var rs in FirstRound.RoundSquads.ToList())
                any |= child.RemoveSquad(rs.SquadStart, child.FirstRound, ref changed);
            return any;
        }
        #endregion

        #region merge / split
        /// <summary>
        /// Moves this event into the target: classes, rounds' entries go to the target's rounds of
        /// the same position, parents are relinked; this event is deleted.
        /// </summary>
        public void Merge(Event target)
        {
            // Merging into null or into itself is ignored.
            if (target == null || target == this) return;
            foreach (var ec in EventsClasses.ToList())
            {
                // Classes the target already has are dropped with their link; the others are moved
                // to the target.
                if (target.Classes.Contains(ec.Class)) { ec.DeleteNavigations(); continue; }
                ec.Event = target;
                ec.UpdateNavigation();
            }
            // Rounds are paired by position in held order. Example: with this event's two rounds
            // and a target with one, the entries of round 1 move into the target's round and round
            // 2 is moved to the target whole.
            var targetRounds = target.GetRoundsOrdered();
            var myRounds = GetRoundsOrdered();
            for (int i = 0; i < myRounds.Count; i++)
            {
                var tr = i < targetRounds.Count ? targetRounds[i] : null;
                if (tr == null)
                {
                    myRounds[i].Event = target;
                    myRounds[i].UpdateNavigation();
                    continue;
                }
                foreach (var se in myRounds[i].SingleEntries.ToList())
                {
                    myRounds[i].SingleEntries.Remove(se);
                    se.Round = tr;
                    // Heat groups belong to the old round, so moved entries lose theirs.
                    se.HeatGroup = null;
                    se.UpdateNavigation();
                }
                foreach (var me in myRounds[i].MultiEntries.ToList())
                {
                    myRounds[i].MultiEntries.Remove(me);
                    me.Round = tr;
                    me.UpdateNavigation();
                }
            }
            // Combined or team events that used this event now point to the target.
            foreach (var p in Parents.ToList())
            {
                p.Child = target;
                p.UpdateNavigation();
            }
            // Clearing first stops DeleteNavigations from deleting the parent links that were just
            // moved to the target.
            Parents.Clear();
            DeleteNavigations();
        }

        /// <summary>
        /// Moves one class of this event into a new event (a copy of the settings with its own
        /// rounds); the entries of that class go with it.
        /// </summary>
        public Event Split(EventsClasses ec, string name)
        {
            // Returns null when the link is missing or belongs to another event.
            if (ec == null || ec.Event != this) return null;
            // Only the listed settings are copied; the others, such as cup points, EventCode and
            // the generic store values, keep their constructor defaults.
            var ev = new Event(Serie)
            {
                Competition = Competition, Type = Type, Name = name ?? Name, Short = Short, InternationalShort = InternationalShort,
                Discipline = Discipline, IsRelayEvent = IsRelayEvent, CourseLength = CourseLength, ValueFormat = ValueFormat,
                AvailableLanes = AvailableLanes, Order = Order, SetMode = SetMode, Wind = Wind, PointtableId = PointtableId,
                Callroomtime = Callroomtime, EvaluationType = EvaluationType, MinRelayMembers = MinRelayMembers, MaxMembers = MaxMembers,
                CeremonyDate = CeremonyDate, CeremonyTime = CeremonyTime, Environment = Environment, IsMedalEvent = IsMedalEvent
            };
            ev.UpdateNavigation();
            // The link is pointed to the new event before it is dropped from this event's list.
            ec.Event = ev;
            ec.UpdateNavigation();
            EventsClasses.Remove(ec);
            foreach (var r in GetRoundsOrdered())
            {
                // Each round is recreated in held order with the same type, name, date, time and
                // tries.
                var nr = ev.CreateDefaultRound(r.Type, r.Name, r.Date, r.Time);
                nr.Tries = r.Tries;
                nr.CountedTries = r.CountedTries;
                // Only single entries of the moved class go along; multi entries stay in this
                // event.
                foreach (var se in r.SingleEntries.Where(se => se.Class == ec.Class).ToList())
                {
                    r.SingleEntries.Remove(se);
                    se.Round = nr;
                    se.HeatGroup = null;
                    se.UpdateNavigation();
                }
            }
            return ev;
        }
        #endregion

        #region intermediate / misc
        /// <summary>Intermediate times taken by transponders (decoder channels), in distance order.</summary>
        [NotMapped, JsonIgnore]
        public List<IntermediateTime> TransponderIntermediates => IntermediateTimes.Where(i => i.IsDecoderIntermediate).OrderBy(i => i.Distance).ToList();

        /// <summary>Position of the event in its series (competition order), 1-based.</summary>
        [NotMapped, JsonIgnore]
        public int PositionInSerie => (Competition?.Events.OrderBy(e => e.Order).ThenBy(e => e.Id).ToList().IndexOf(this) ?? -1) + 1;

        /// <summary>World Athletics order of events for lists: runs by distance, then jumps, then throws.</summary>
        public int getWorldAthleticsOrder()
        {
            // Runs are keyed by distance capped at 100000, plus 1 for hurdles and 200000 for
            // relays. A 110 m hurdle race gives 111, and a relay with CourseLength 400 gives
            // 200400.
            if (IsRun) return (int)Math.Min(100000, CourseLength) + (Type == EventType.HurdleRun ? 1 : 0) + (IsRelayEvent ? 200000 : 0);
            switch (Type)
            {
                // Pole vault sorts right after the other vertical jumps, and triple jump after the
                // other horizontal jumps.
                case EventType.VerticalJump: return 300000 + (IsIntShort("PV") ? 1 : 0);
                case EventType.HorizontalJump: return 300100 + (IsTripleJump ? 1 : 0);
                // Throws: shot put 300200, "DT" 300201, hammer 300202, and any other throw 300203.
                case EventType.Throw: return 300200 + (IsShotPut ? 0 : IsIntShort("DT") ? 1 : IsHammerThrow ? 2 : 3);
                // Other types sort last, kept in their own Order.
                default: return 400000 + Order;
            }
        }
        #endregion

        #region navigation
        /// <summary>
        /// Adds the event to the serie and competition lists only, without duplicates; child
        /// objects are not touched.
        /// </summary>
        public override void UpdateNavigation()
        {
            Serie?.Events.AddIfNotExists(this);
            Competition?.Events.AddIfNotExists(this);
        }

        public override bool DeleteNavigations()
        {
            // The dependents are removed first, then the event itself is taken out of the
            // competition and the serie and those references are cleared.
            foreach (var r in Rounds.ToList()) r.DeleteNavigations();
            Rounds.Clear();
            foreach (var ec in EventsClasses.ToList()) ec.DeleteNavigations();
            foreach (var s in Children.ToList()) s.DeleteNavigations();
            foreach (var s in Parents.ToList()) s.DeleteNavigations();
            foreach (var it in IntermediateTimes.ToList()) it.DeleteNavigations();
            // Alternative evaluations and groups are only unlinked, because they can hold other
            // events.
            foreach (var ae in AlternativeEvaluations.ToList()) ae.Events.Remove(this);
            foreach (var g in Groups.ToList()) g.Events.Remove(this);
            Competition?.Events.Remove(this);
            Competition = null;
            Serie?.Events.Remove(this);
            Serie = null;
            // Always reports success.
            return true;
        }
        #endregion
    }
}
