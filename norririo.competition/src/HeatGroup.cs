using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using norririo.competition.Comparer;
using norririo.competition.Helper;
using norririo.competition.HeatTracking;
using norririo.resources;
using norririo.resources.Dto.LiveResultsLink;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using EventType = Dradetra.Athletics.Enums.EventType;
using RoundState = Dradetra.Athletics.Enums.RoundState;

namespace norririo.competition
{
    /// <summary>
    /// A heat (runs) or group (technical events) of a round: its entries, the technical
    /// execution cursor (current/next entry, try, height, result) and the heat's own ranking
    /// (Grouprank of its entries).
    /// </summary>
    [Serializable]
    [Table("Heatgroups")]
    public class HeatGroup : EntityBase
    {
        #region fields
        private Round _round;
        private SquadStart _squad;
        private Timeslot _timeslot;
        private Result _previousResult;
        private Height _currentHeight;
        private Height _nextHeight;
        private Entry _currentEntry;
        private Entry _nextEntry;
        private Result _currentResult;
        private Result _nextResult;
        private int _size;
        private int _heatNr;
        private decimal? _wind;
        private HeatgroupState _state;
        private long _timeSerialize;
        private long _endTimeSerialize;
        private long? _realStarttimeSerialize;
        private string _name;
        private int _currentTry;
        private int _nextTry;
        private double _unofficialWinnerTime;
        private bool _isPoolMerged;
        private long? _lastBrivaToTransfer;
        private int? _validType;
        private string _validComment;
        private bool _hasDirtyResults;
        #endregion

        public HeatGroup() : this(null)
        {
        }

        public HeatGroup(Serie serie)
        {
            Serie = serie;
            Serie?.HeatGroups.AddIfNotExists(this);
            Entries = new ObservableList<SingleEntry>();
            Heights = new ObservableList<Height>();
            IntermediateTimeValues = new ObservableList<IntermediateTimeValue>();
            BrivaToHeatInformation = new HeatInformation();
            Name = "";
            Size = 1;
            HeatNr = 1;
        }

        public int Id { get; set; }

        public virtual Serie Serie { get; set; }

        #region navigation
        public virtual Round Round { get => _round; set => SetProperty(ref _round, value); }
        public virtual SquadStart Squad { get => _squad; set => SetProperty(ref _squad, value); }
        public virtual Timeslot Timeslot { get => _timeslot; set => SetProperty(ref _timeslot, value); }
        public virtual Weather Startweather { get; set; }
        public virtual Weather Endweather { get; set; }

        public virtual ObservableList<SingleEntry> Entries { get; set; }
        public virtual ObservableList<Height> Heights { get; set; }
        public virtual ObservableList<IntermediateTimeValue> IntermediateTimeValues { get; set; }

        [NotMapped, JsonIgnore]
        public Result PreviousResult { get => _previousResult; set => SetProperty(ref _previousResult, value); }
        [NotMapped, JsonIgnore]
        public Height CurrentHeight { get => _currentHeight; set => SetProperty(ref _currentHeight, value); }
        [NotMapped, JsonIgnore]
        public Height NextHeight { get => _nextHeight; set => SetProperty(ref _nextHeight, value); }
        [NotMapped, JsonIgnore]
        public Entry CurrentEntry { get => _currentEntry; set => SetProperty(ref _currentEntry, value); }
        [NotMapped, JsonIgnore]
        public Entry NextEntry { get => _nextEntry; set => SetProperty(ref _nextEntry, value); }
        /// <summary>The attempt now being made (technical execution cursor); set by SetNext or from the network.</summary>
        [NotMapped, JsonIgnore]
        public Result CurrentResult { get => _currentResult; internal set => SetProperty(ref _currentResult, value); }
        /// <summary>The attempt that follows CurrentResult.</summary>
        [NotMapped, JsonIgnore]
        public Result NextResult { get => _nextResult; internal set => SetProperty(ref _nextResult, value); }
        #endregion

        #region stored values
        public int Size { get => _size; set => SetProperty(ref _size, value); }
        public int HeatNr { get => _heatNr; set => SetProperty(ref _heatNr, value); }
        public decimal? Wind { get => _wind; set => SetProperty(ref _wind, value); }
        public HeatgroupState State { get => _state; set => SetProperty(ref _state, value); }
        public string Name { get => _name; set => SetProperty(ref _name, value); }
        public int CurrentTry { get => _currentTry; set => SetProperty(ref _currentTry, value); }
        public int NextTry { get => _nextTry; set => SetProperty(ref _nextTry, value); }
        /// <summary>Winner's time from the finish camera before the results are in (ms).</summary>
        public double UnofficialWinnerTime { get => _unofficialWinnerTime; set => SetProperty(ref _unofficialWinnerTime, value); }
        public bool IsPoolMerged { get => _isPoolMerged; set => SetProperty(ref _isPoolMerged, value); }
        public long? LastBrivaToTransfer { get => _lastBrivaToTransfer; set => SetProperty(ref _lastBrivaToTransfer, value); }
        public int? ValidType { get => _validType; set => SetProperty(ref _validType, value); }
        public string ValidComment { get => _validComment; set => SetProperty(ref _validComment, value); }
        public HeatInformation BrivaToHeatInformation { get; set; }

        public long Time_Serialize { get => _timeSerialize; set => _timeSerialize = value; }
        [NotMapped]
        public TimeSpan Time
        {
            get => TimeSpan.FromTicks(Time_Serialize);
            set
            {
                if (SetProperty(ref _timeSerialize, value.Ticks, nameof(Time)))
                {
                    Notify(nameof(StartDateTime));
                    Notify(nameof(CallroomTime));
                }
            }
        }

        public long EndTime_Serialize { get => _endTimeSerialize; set => _endTimeSerialize = value; }
        [NotMapped]
        public TimeSpan EndTime
        {
            get => TimeSpan.FromTicks(EndTime_Serialize);
            set => SetProperty(ref _endTimeSerialize, value.Ticks, nameof(EndTime));
        }

        public long? RealStarttime_Serialize { get => _realStarttimeSerialize; set => _realStarttimeSerialize = value; }
        /// <summary>Time of day the heat was really started (starter's gun).</summary>
        [NotMapped]
        public TimeSpan? RealStarttime
        {
            get => RealStarttime_Serialize.HasValue ? TimeSpan.FromTicks(RealStarttime_Serialize.Value) : (TimeSpan?)null;
            set => SetProperty(ref _realStarttimeSerialize, value?.Ticks, nameof(RealStarttime));
        }
        #endregion

        #region non stored values
        [NotMapped, JsonIgnore]
        public ExtraNames ExtraNames { get => RetrieveGenericStoreItem<ExtraNames>(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public string FotofinishFile { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public TimeSpan FotofinishSubmission { get => RetrieveGenericStoreItem<TimeSpan?>() ?? TimeSpan.Zero; set => UpsertGenericStoreItem(value); }
        /// <summary>Results changed in the UI and not yet sent.</summary>
        [NotMapped, JsonIgnore]
        public bool hasDirtyResults { get => _hasDirtyResults; set => SetProperty(ref _hasDirtyResults, value); }

        /// <summary>State of the squad (or round) this heat belongs to; setting it sets that state.</summary>
        [NotMapped, JsonIgnore]
        public RoundState RoundSquadState
        {
            get => Round?.GetRoundSquadState(Squad) ?? RoundState.None;
            set
            {
                if (Round == null) return;
                var rs = Squad == null ? null : Round.RoundSquads.FirstOrDefault(r => r.SquadStart == Squad);
                if (rs != null) rs.State = value;
                else Round.State = value;
                Notify();
            }
        }
        #endregion

        #region computed
        [NotMapped, JsonIgnore]
        public List<SingleEntry> RealCompetingSingleEntries => Entries.Where(e => !e.IsTeamCalcHelper).ToList();

        /// <summary>
        /// Heat number as printed: counted over all heats of the round's squad and timeslot
        /// groups in order (so the second squad's first heat follows the first squad's last).
        /// </summary>
        [NotMapped, JsonIgnore]
        public int VirtualOutputHeatNr
        {
            get
            {
                if (Round == null) return HeatNr;
                var ordered = Round.HeatGroups.OrderBy(h => h.Squad?.Name).ThenBy(h => h.Timeslot?.Time ?? TimeSpan.Zero).ThenBy(h => h.HeatNr).ToList();
                return ordered.IndexOf(this) + 1;
            }
        }

        /// <summary>Date and time the heat starts (the squad's own date when set).</summary>
        [NotMapped, JsonIgnore]
        public DateTime StartDateTime
        {
            get
            {
                var date = Squad != null ? Round?.RoundSquads.FirstOrDefault(r => r.SquadStart == Squad)?.DateOverride : null;
                return (date ?? Round?.Date ?? DateTime.Today).Date + Time;
            }
        }

        /// <summary>Time the call room closes: the event's call room minutes before the start.</summary>
        [NotMapped, JsonIgnore]
        public TimeSpan CallroomTime => getCallroomTime();

        public TimeSpan getCallroomTime() => Time - TimeSpan.FromMinutes(Round?.Event?.Callroomtime ?? 0);

        /// <summary>End of the warm-up: the start minus the lead time of the event (or, without one, the call room time).</summary>
        [NotMapped, JsonIgnore]
        public TimeSpan DynamicWarmUpEndTime => Time - (Round?.Event != null && Round.Event.LeadTime > TimeSpan.Zero ? Round.Event.LeadTime : TimeSpan.FromMinutes(Round?.Event?.Callroomtime ?? 0));

        [NotMapped, JsonIgnore]
        public string FullInfoName => (Round?.Event?.Name + " " + Round?.Name + " " + Name).Trim();

        [NotMapped, JsonIgnore]
        public string FullInfoNameLined => Round?.Event?.Name + System.Environment.NewLine + (Round?.Name + " " + Name).Trim();

        /// <summary>Average of the entries' averages (results above zero).</summary>
        [NotMapped, JsonIgnore]
        public double Average
        {
            get
            {
                var values = RealCompetingSingleEntries.Select(e => e.Average).Where(a => a > 0).ToList();
                return values.Any() ? values.Average() : 0;
            }
        }

        [NotMapped, JsonIgnore]
        public string AverageString => Round?.Event != null && EventTypeHelper.isRun(Round.Event.Type)
            ? TextHelper.GetTimeNormalString(Average, 2)
            : Average.ToString("F");

        [NotMapped, JsonIgnore]
        public bool AllResultsSubmitted => RealCompetingSingleEntries.Where(e => !e.HasFailState()).All(e => e.AllResultSubmitted);

        [NotMapped, JsonIgnore]
        public bool AnyAttemptedResultSubmitted => RealCompetingSingleEntries.Any(e => e.AnyAttemptedResultSubmitted);

        /// <summary>
        /// Version of the heat's photo finish image: raised for each new image (the timing client raises it before
        /// saving one), so the file name changes and viewers and uploads see a new image of the same heat.
        /// Kept in the generic store, so it is saved and travels with the heat.
        /// </summary>
        [NotMapped, JsonIgnore]
        public int PhotoFinishImageVersion
        {
            get => RetrieveGenericStoreItem<int>();
            set
            {
                if (UpsertGenericStoreItem(value))
                {
                    Notify(nameof(PhotoFinishImageFileName));
                    Notify(nameof(PhotoFinishImageFilePath));
                }
            }
        }

        /// <summary>The photo finish image of the heat (a PNG, as the timing client saves it): heat id and image version, in the competition's image folder.</summary>
        [NotMapped, JsonIgnore]
        public string PhotoFinishImageFileName => ObjId + "_" + PhotoFinishImageVersion + ".png";

        [NotMapped, JsonIgnore]
        public string PhotoFinishImageFilePath
        {
            get
            {
                var folder = Round?.Event?.Competition?.PhotoFinishImagesFolderPath;
                if (string.IsNullOrWhiteSpace(folder) || PhotoFinishImageFileName == null) return null;
                return Path.Combine(folder, PhotoFinishImageFileName);
            }
        }

        /// <summary>Set once an image was saved as the heat's photo finish image (generic store: saved and sent with the heat).</summary>
        [NotMapped, JsonIgnore]
        public bool HasPhotoFinishImage { get => RetrieveGenericStoreItemBool(); set => UpsertGenericStoreItem(value); }

        /// <summary>Heats of the same round, squad and timeslot, this one included.</summary>
        [NotMapped, JsonIgnore]
        public List<HeatGroup> RelatedHeatGroupsWithSelf => Round?.HeatGroups.Where(h => h.Squad == Squad && h.Timeslot == Timeslot).OrderBy(h => h.HeatNr).ToList() ?? new List<HeatGroup> { this };

        [NotMapped, JsonIgnore]
        public List<IntermediateTimeValue> IntermediateTimeValuesByOrder => IntermediateTimeValues.OrderBy(i => i.IntermediateTime?.Distance ?? 0).ThenBy(i => i.IntermediateTime?.Order ?? 0).ToList();

        public RoundItem GetRoundItem()
        {
            var comp = Round?.Event?.Competition;
            var item = comp?.SingleRounds?.FirstOrDefault(r => r.Round == Round && r.Squad == Squad && (r.Timeslot == null || r.Timeslot == Timeslot));
            return item ?? (Round == null ? null : new RoundItem { Round = Round, Squad = Squad, Timeslot = Timeslot });
        }

        public SingleEntry getHeatpositionEntry(int position) => Entries.FirstOrDefault(e => e.HeatPosition == position);

        /// <summary>The entry in a lane (heat position) of a run.</summary>
        public Entry GetEntryByLane(int lane) => getHeatpositionEntry(lane);
        #endregion

        #region names and times
        /// <summary>
        /// Default name "Heat n" / "Group n" (localised by the display) for heats named by
        /// default; force renames heats given another name too.
        /// </summary>
        public void SetDefaultName(bool force = false)
        {
            bool isRun = Round?.Event != null && EventTypeHelper.isRun(Round.Event.Type);
            string prefix = isRun ? "Heat" : "Group";
            if (force || string.IsNullOrWhiteSpace(Name) || Name.StartsWith("Heat ") || Name.StartsWith("Group "))
                Name = prefix + " " + HeatNr;
        }

        /// <summary>
        /// Start of the heat: the squad/timeslot/round start plus, for runs, one estimated heat
        /// duration (lead time, else 5 minutes) for each heat before it.
        /// </summary>
        public void SetDefaultTime()
        {
            if (Round == null) return;
            TimeSpan start = Timeslot?.Time ?? Round.GetRoundSquadTime(Squad);
            if (Round.Event != null && EventTypeHelper.isRun(Round.Event.Type))
            {
                var perHeat = Round.Event.LeadTime > TimeSpan.Zero ? Round.Event.LeadTime : TimeSpan.FromMinutes(5);
                start += TimeSpan.FromTicks(perHeat.Ticks * Math.Max(0, HeatNr - 1));
            }
            Time = start;
        }

        public void EnsureExtraNames()
        {
            var names = ExtraNames ?? new ExtraNames();
            names.Print = names.Print ?? new ExtraName { Name = Name, ShortName = Name, LongName = FullInfoName };
            names.DisplayBoard = names.DisplayBoard ?? new ExtraName { Name = Name, ShortName = Name, LongName = FullInfoName };
            names.TVGfx = names.TVGfx ?? new ExtraName { Name = Name, ShortName = Name, LongName = FullInfoName };
            names.DradeZa_TVGfx = names.DradeZa_TVGfx ?? new ExtraName { Name = Name, ShortName = Name, LongName = FullInfoName };
            ExtraNames = names;
        }

        /// <summary>One value per entry and intermediate time of the event that has none yet.</summary>
        public void CreateIntermediateTimeValues()
        {
            if (Round?.Event == null) return;
            foreach (var it in Round.Event.IntermediateTimes)
            {
                if (IntermediateTimeValues.Any(v => v.IntermediateTime == it && v.Entry == null)) continue;
                var v = new IntermediateTimeValue(Serie) { IntermediateTime = it, HeatGroup = this };
                v.UpdateNavigation();
            }
        }

        /// <summary>Legs between intermediate times for every entry, ranked per leg (see Round.CalculateLegs).</summary>
        public void CalculateLegs()
        {
            foreach (var se in RealCompetingSingleEntries)
                se.IntermediateLegs = se.CalculateLegs();
        }
        #endregion

        #region ranking
        private bool IsRunEvent => Round?.Event != null && EventTypeHelper.isRun(Round.Event.Type) && !Round.Event.ValueFormatIsMeterOrPoints;

        /// <summary>
        /// Ranks the heat: entries with a valid best and no fail state, times ascending and marks
        /// descending (detailed technical events with the attempt comparer); equal results share
        /// the rank. Ranks set by hand (overridden) stay; IsGrouprankUnique tells shared ranks.
        /// </summary>
        public void CalculateHeatGroupRanks()
        {
            var all = RealCompetingSingleEntries;
            var ranked = all.Where(e => !e.IsGroupRankOverridden && e.Type != EntryType.WE && e.Best != null && e.Best.Value > 0 && !e.HasFailState()).ToList();
            IList<SingleEntry> ordered;
            var ev = Round?.Event;
            if (IsRunEvent)
                ordered = ranked.OrderBy(e => e.Best.SortValue).ToList();
            else if (ev?.Competition != null && ev.Competition.DetailedExecution && ev.Type != EventType.VerticalJump)
                ordered = ranked.OrderByDescending(e => e.InputResults, new ResultListComparer()).ToList();
            else if (ev?.Type == EventType.VerticalJump)
                ordered = ranked.OrderByDescending(e => e.Best.Value).ThenBy(e => e.Best.xCount).ThenBy(e => e.Xcount()).ToList();
            else
                ordered = ranked.OrderByDescending(e => e.Best.SortValue).ToList();

            var comparer = new ResultListComparer();
            for (int i = 0; i < ordered.Count; i++)
            {
                var e = ordered[i];
                bool tie = i > 0 && SameResult(ordered[i - 1], e, comparer);
                e.Grouprank = tie ? ordered[i - 1].Grouprank : i + 1;
            }
            foreach (var e in all.Where(e => !e.IsGroupRankOverridden && !ranked.Contains(e)))
                e.Grouprank = null;
            foreach (var e in all)
                e.IsGrouprankUnique = !e.Grouprank.HasValue || all.Count(o => o.Grouprank == e.Grouprank) == 1;
        }

        private bool SameResult(SingleEntry a, SingleEntry b, ResultListComparer comparer)
        {
            var ev = Round?.Event;
            if (IsRunEvent || ev?.Competition == null || !ev.Competition.DetailedExecution)
                return a.Best.SortValue == b.Best.SortValue;
            if (ev.Type == EventType.VerticalJump)
                return a.Best.Value == b.Best.Value && a.Best.xCount == b.Best.xCount && a.Xcount() == b.Xcount();
            return comparer.Compare(a.InputResults, b.InputResults) == 0;
        }

        /// <summary>
        /// The heat ranking: ranked entries by group rank, then (withNonRanked) the others in
        /// result/heat order (RankingAndOrdering). alsoScored keeps team-scoring helper entries,
        /// alsoDnsCasted keeps entries that did not start, addQualificationRank puts qualified
        /// entries (Q before q) first among equal ranks.
        /// </summary>
        public IEnumerable<SingleEntry> GetRanking(bool withNonRanked = true, bool alsoScored = true, bool alsoDnsCasted = true, bool addQualificationRank = false)
        {
            var ranking = RankingAndOrdering.GetRanking(RankType.GroupRank, Entries, Round?.Event, new ResultListComparer(), withNonRanked).ToList();
            if (alsoScored)
                ranking.AddRange(Entries.Where(e => e.IsTeamCalcHelper && !ranking.Contains(e)));
            if (!alsoDnsCasted)
                ranking = ranking.Where(e => e.State != EntryState.Dns).ToList();
            if (addQualificationRank)
                ranking = ranking.Select((e, i) => new { e, i })
                    .OrderBy(x => x.e.Grouprank ?? int.MaxValue)
                    .ThenBy(x => (x.e.Qualification ?? "").StartsWith("Q") ? 0 : (x.e.Qualification ?? "").StartsWith("q") ? 1 : 2)
                    .ThenBy(x => x.i).Select(x => x.e).ToList();
            return ranking;
        }

        public IEnumerable<SingleEntry> GetRanking(RankType rankType, bool withNonRanked = true, bool alsoScored = true)
        {
            var ranking = RankingAndOrdering.GetRanking(rankType, Entries, Round?.Event, new ResultListComparer(), withNonRanked).ToList();
            if (alsoScored)
                ranking.AddRange(Entries.Where(e => e.IsTeamCalcHelper && !ranking.Contains(e)));
            return ranking;
        }

        /// <summary>
        /// Entries in start order (heat position, sub position). alsoInvisible keeps entries that
        /// do not start (start flag off while start confirmations are in use, i.e. an entry of the
        /// round has it on, as in SingleEntry.SetAutomaticStartlistCheck), alsoScored the
        /// team-scoring helper entries.
        /// </summary>
        public List<SingleEntry> GetOrderedEntries(bool alsoInvisible = true, bool alsoScored = true)
        {
            return Entries.Where(e => (alsoScored || !e.IsTeamCalcHelper) && (alsoInvisible || e.Start || Round?.SingleEntries.Any(s => s.Start) != true))
                .OrderBy(e => e.HeatPosition).ThenBy(e => e.HeatSubPosition).ToList();
        }

        /// <summary>
        /// Brings each entry's attempt order and best up to date, so that a vertical jump ranking can read
        /// Best, BestWithoutJumpoffxCount and Xcount (Round.CalculateVerticalJumpRanks).
        /// </summary>
        public void PreCalculateHighjump()
        {
            foreach (var se in Entries.ToList())
                se.RecalcBest();
        }

        /// <summary>After one result changed: rank the heat, then the round (and its parents).</summary>
        public void RecalcOnSingleResultChange()
        {
            CalculateHeatGroupRanks();
            Round?.RecalcOnSingleUpdate();
            Notify(nameof(AllResultsSubmitted));
            Notify(nameof(AverageString));
        }

        /// <summary>Recalculates every entry's best, then the heat and round ranks.</summary>
        public Task RecalcResultChangeAsync()
        {
            foreach (var se in Entries.ToList())
                se.RecalcBest();
            RecalcOnSingleResultChange();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Live state of a race: for each entry the furthest intermediate reached, the time there,
        /// the rank (further first, then faster), the gap to the leader at that point and whether
        /// the entry was lapped.
        /// </summary>
        public List<IntermediateRankingState> CalculateHeatState()
        {
            var states = new List<IntermediateRankingState>();
            foreach (var se in RealCompetingSingleEntries)
            {
                var tl = se.Timelines?.Where(t => t.IntermediateTime != null && t.TimeValue.HasValue)
                    .OrderByDescending(t => t.IntermediateTime.Distance).ThenBy(t => t.TimeValue).FirstOrDefault();
                states.Add(new IntermediateRankingState
                {
                    SingleEntry = se,
                    Competitor = se.Competitor,
                    HighestIntermediate = tl?.IntermediateTime,
                    Time = tl?.TimeValue,
                    Lapped = se.Timelines?.Any(t => t.Lapped) ?? false
                });
            }
            var ranked = states.Where(s => s.HighestIntermediate != null && !s.SingleEntry.HasFailState())
                .OrderByDescending(s => s.HighestIntermediate.Distance).ThenBy(s => s.Time).ToList();
            for (int i = 0; i < ranked.Count; i++)
            {
                ranked[i].Rank = i + 1;
                var leaderAtPoint = ranked.Where(s => s.HighestIntermediate == ranked[i].HighestIntermediate).Min(s => s.Time);
                ranked[i].Gap = ranked[i].Time - leaderAtPoint;
            }
            return states.OrderBy(s => s.Rank ?? int.MaxValue).ToList();
        }
        #endregion

        #region technical execution cursor
        private List<SingleEntry> ActiveEntries => GetOrderedEntries(false, false).Where(e => !e.HasFailState()).ToList();

        /// <summary>Tries count from 0, as Result.Order and the execution grid's try headers do.</summary>
        private static Result ResultAt(SingleEntry e, int tryNr) => e?.OrderedResults?.FirstOrDefault(r => r.Order == tryNr);

        /// <summary>
        /// Works out who is next after the current entry and try: the next competing entry in
        /// start order with an open attempt in this try, else the first one in the next try (for
        /// vertical jumps: the next entry still in at the current height, else the next height).
        /// moveCurrent first makes the next attempt the current one; notify sends the heat.
        /// Tries count from 0 (the first try is 0).
        /// </summary>
        public void SetNext(bool moveCurrent, bool notify)
        {
            if (moveCurrent && NextEntry != null)
            {
                CurrentEntry = NextEntry;
                CurrentTry = NextTry;
                CurrentHeight = NextHeight;
            }
            var active = ActiveEntries;
            if (!active.Any())
            {
                NextEntry = null;
                NextResult = null;
                return;
            }
            var current = CurrentEntry as SingleEntry;
            int idx = current == null ? -1 : active.IndexOf(current);
            int tries = Math.Max(1, Round?.Tries ?? 1);
            bool vertical = Round?.Event?.Type == EventType.VerticalJump;

            // Past the last open attempt there is no next one.
            NextEntry = null;
            NextResult = null;
            for (int step = 1; step <= active.Count * (tries + 1); step++)
            {
                int pos = idx + step;
                int tryNr = Math.Max(0, CurrentTry) + pos / active.Count;
                var candidate = active[((pos % active.Count) + active.Count) % active.Count];
                if (vertical)
                {
                    var height = NextOpenHeight(candidate);
                    if (height == null) continue;
                    NextEntry = candidate;
                    NextHeight = height;
                    NextTry = (height.Results?.FirstOrDefault(r => r.Entry == candidate)?.xCount ?? 0) + 1;
                    NextResult = height.Results?.FirstOrDefault(r => r.Entry == candidate);
                    break;
                }
                if (tryNr >= tries) break;
                var res = ResultAt(candidate, tryNr);
                if (res != null && res.IsSubmitted()) continue;
                NextEntry = candidate;
                NextTry = tryNr;
                NextResult = res;
                break;
            }
            CurrentResult = current == null ? null : (vertical ? CurrentHeight?.Results?.FirstOrDefault(r => r.Entry == current) : ResultAt(current, CurrentTry));
            if (notify) SendToNetwork(false);
        }

        private Height NextOpenHeight(SingleEntry e)
        {
            foreach (var h in Heights.OrderBy(h => h.Value))
            {
                var r = h.Results?.FirstOrDefault(x => x.Entry == e);
                if (r == null) return h;
                if (r.xCount >= 3) return null; // out
                if (r.oCount > 0 || (r.Highjumptries ?? "").Contains("-")) continue;
                return h;
            }
            return null;
        }

        /// <summary>
        /// Moves the cursor to the next attempt. stayOnAthlete keeps the current athlete for his
        /// next try (when he has one), stayAllTries keeps him for all his tries.
        /// </summary>
        public void SetCurrentResult(bool stayOnAthlete, bool stayAllTries)
        {
            var current = CurrentEntry as SingleEntry;
            if ((stayOnAthlete || stayAllTries) && current != null && !current.HasFailState())
            {
                int tries = Math.Max(1, Round?.Tries ?? 1);
                var nextOwn = current.OrderedResults?.FirstOrDefault(r => !r.IsSubmitted());
                if (nextOwn != null && (stayAllTries || CurrentTry + 1 < tries))
                {
                    PreviousResult = CurrentResult;
                    CurrentResult = nextOwn;
                    CurrentTry = nextOwn.Order;
                    SetNext(false, false);
                    return;
                }
            }
            PreviousResult = CurrentResult;
            SetNext(true, false);
        }

        /// <summary>Makes the next entry current and works out the one after it.</summary>
        public void SetNextEntry()
        {
            PreviousResult = CurrentResult;
            SetNext(true, false);
        }

        /// <summary>Starts again from the first open attempt of the heat.</summary>
        public void SetNextFreeEntryAndResult()
        {
            CurrentEntry = null;
            CurrentTry = 0;
            SetNext(false, false);
            if (NextEntry != null)
                SetNext(true, false);
        }
        #endregion

        #region network
        /// <summary>
        /// The heat with its weathers, heights, intermediate values and entries (with results when
        /// withResults), or only the given entry's data.
        /// </summary>
        public List<EntityBase> GetDataForNetwork(bool withResults = true, SingleEntry onlyEntry = null)
        {
            var list = new List<EntityBase> { this };
            if (Startweather != null) list.Add(Startweather);
            if (Endweather != null) list.Add(Endweather);
            list.AddRange(Heights);
            list.AddRange(IntermediateTimeValues);
            foreach (var se in onlyEntry != null ? new List<SingleEntry> { onlyEntry } : Entries.ToList())
                foreach (var e in se.GetDataForNetwork(withResults))
                    if (!list.Contains(e)) list.Add(e);
            return list;
        }

        /// <summary>Hands the heat's data to the network layer (GlobalListener.NotifyNetwork).</summary>
        public void SendToNetwork(bool withResults)
        {
            foreach (var e in GetDataForNetwork(withResults))
                GlobalListener.Instance.NotifyNetwork(nameof(SendToNetwork), e);
        }
        #endregion

        public override void UpdateNavigation()
        {
            Serie?.HeatGroups.AddIfNotExists(this);
            Round?.HeatGroups.AddIfNotExists(this);
        }

        public override bool DeleteNavigations()
        {
            foreach (var se in Entries.ToList())
            {
                se.HeatGroup = null;
            }
            Entries.Clear();
            foreach (var h in Heights.ToList()) h.DeleteNavigations();
            foreach (var v in IntermediateTimeValues.ToList()) v.DeleteNavigations();
            Round?.HeatGroups.Remove(this);
            Round = null;
            Serie?.HeatGroups.Remove(this);
            Serie = null;
            return true;
        }

        public override string ToString() => FullInfoName;
    }
}
