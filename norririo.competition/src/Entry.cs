using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Newtonsoft.Json;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using EntryEditor = Dradetra.Athletics.Enums.EntryEditor;

namespace norririo.competition
{
    /// <summary>
    /// What single entries (SingleEntry: one start in a round) and multi entries (MultiEntry: a
    /// combined event or team entry) share: competitor, class, round, entry value, bests, ranks,
    /// fee and state. No table of its own: each derived entity stores these columns itself.
    /// </summary>
    [Serializable]
    public abstract class Entry : EntityBase
    {
        #region fields (the SingleEntry partials use _start, _state and _comment)
        protected bool _start;
        protected EntryState _state;
        protected string _comment;
        private Competitor _competitor;
        private Round _round;
        private Class _class;
        private SquadStart _squad;
        private Club _club;
        private int? _roundrank;
        private EntryType _type;
        private double _entryValue;
        private double _seasonbest;
        private double _personalbest;
        private int? _classrank;
        private string _info;
        private DateTime? _entryValueMoment;
        private string _entryValueLocation;
        private CompetitionEnvironment _entryValueEnvironment;
        private bool _feePayed;
        private FeeType _fee;
        private DateTime? _startChangedDateTime;
        private bool _entryValueIsManual;
        private bool _redCard;
        private bool _warning;
        private int? _squadrank;
        private int? _alternativerank;
        private double? _pointsCorrectionValue;
        private double? _pointsOverrideValue;
        private EntryEditor _startChangedEditor;
        private string _freeEvaluationsSerialized;
        private int _shortId;
        #endregion

        protected Entry(Serie serie)
        {
            Serie = serie;
            RelayMembers = new ObservableList<RelayMember>();
            Parents = new ObservableList<MultiPoint>();
            EntryExtraFees = new ObservableList<EntryExtraFee>();
            Records = new ObservableList<Record>();
            FreeEvaluations = new ObservableList<Guid>();
        }

        public int Id { get; set; }

        #region navigation
        public virtual Serie Serie { get; set; }
        public virtual Competitor Competitor { get => _competitor; set => SetProperty(ref _competitor, value); }
        public virtual Round Round { get => _round; set => SetProperty(ref _round, value); }
        public virtual Class Class { get => _class; set => SetProperty(ref _class, value); }
        public virtual SquadStart Squad { get => _squad; set => SetProperty(ref _squad, value); }
        public virtual Club Club { get => _club; set => SetProperty(ref _club, value); }

        public virtual ObservableList<RelayMember> RelayMembers { get; set; }
        /// <summary>Links to the combined/team entries this entry scores for.</summary>
        public virtual ObservableList<MultiPoint> Parents { get; set; }
        public virtual ObservableList<EntryExtraFee> EntryExtraFees { get; set; }
        public virtual ObservableList<Record> Records { get; set; }
        #endregion

        #region stored values
        public virtual EntryState State { get => _state; set => SetProperty(ref _state, value); }
        public virtual bool Start { get => _start; set => SetProperty(ref _start, value); }
        public string Comment { get => _comment; set => SetProperty(ref _comment, value); }
        /// <summary>Short number of the entry for the network and devices; -1 when none (see Serie.GenerateAllShortIDs).</summary>
        public int ShortID { get => _shortId; set => SetProperty(ref _shortId, value); }
        public int? Roundrank { get => _roundrank; set => SetProperty(ref _roundrank, value); }
        public EntryType Type { get => _type; set => SetProperty(ref _type, value); }
        /// <summary>Entry value (ms for times, metres, points); -1 when not set.</summary>
        public double EntryValue { get => _entryValue; set => SetProperty(ref _entryValue, value); }
        public double Seasonbest { get => _seasonbest; set => SetProperty(ref _seasonbest, value); }
        public double Personalbest { get => _personalbest; set => SetProperty(ref _personalbest, value); }
        public int? Classrank { get => _classrank; set => SetProperty(ref _classrank, value); }
        public int? Squadrank { get => _squadrank; set => SetProperty(ref _squadrank, value); }
        public int? Alternativerank { get => _alternativerank; set => SetProperty(ref _alternativerank, value); }
        public string Info { get => _info; set => SetProperty(ref _info, value); }
        public DateTime? EntryValueMoment { get => _entryValueMoment; set => SetProperty(ref _entryValueMoment, value); }
        public string EntryValueLocation { get => _entryValueLocation; set => SetProperty(ref _entryValueLocation, value); }
        public CompetitionEnvironment EntryValueEnvironment { get => _entryValueEnvironment; set => SetProperty(ref _entryValueEnvironment, value); }
        public bool EntryValueIsManual { get => _entryValueIsManual; set => SetProperty(ref _entryValueIsManual, value); }
        public FeeType Fee { get => _fee; set => SetProperty(ref _fee, value); }
        public bool FeePayed { get => _feePayed; set => SetProperty(ref _feePayed, value); }
        public DateTime? StartChangedDateTime { get => _startChangedDateTime; set => SetProperty(ref _startChangedDateTime, value); }
        public EntryEditor StartChangedEditor { get => _startChangedEditor; set => SetProperty(ref _startChangedEditor, value); }
        public bool RedCard { get => _redCard; set => SetProperty(ref _redCard, value); }
        public bool Warning { get => _warning; set => SetProperty(ref _warning, value); }
        public double? PointsCorrectionValue { get => _pointsCorrectionValue; set => SetProperty(ref _pointsCorrectionValue, value); }
        public double? PointsOverrideValue { get => _pointsOverrideValue; set => SetProperty(ref _pointsOverrideValue, value); }

        /// <summary>Ids of the free evaluations (alternative evaluations) the entry takes part in, stored as JSON.</summary>
        [Obsolete("Serialising Code for FreeEvaluations")]
        public string FreeEvaluationsSerialized
        {
            get => FreeEvaluations == null || FreeEvaluations.Count == 0 ? null : JsonConvert.SerializeObject(FreeEvaluations);
            set
            {
                FreeEvaluations = string.IsNullOrWhiteSpace(value) ? new ObservableList<Guid>() : JsonConvert.DeserializeObject<ObservableList<Guid>>(value);
                SetProperty(ref _freeEvaluationsSerialized, value);
            }
        }

        [NotMapped, JsonIgnore]
        public ObservableList<Guid> FreeEvaluations { get; set; }
        #endregion

        #region generic store values
        [NotMapped, JsonIgnore]
        public DateTime? PersonalBestMoment { get => RetrieveGenericStoreItem<DateTime?>(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public EntryWaitinglistStatus WaitinglistStatus { get => RetrieveGenericStoreItem<EntryWaitinglistStatus>(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public int? SeasonBestRank { get => RetrieveGenericStoreItem<int?>(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public bool Wildcard { get => RetrieveGenericStoreItemBool(); set => UpsertGenericStoreItem(value); }
        /// <summary>World ranking position as given by World Athletics ("12", "-").</summary>
        [NotMapped, JsonIgnore]
        public string WorldRank { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public decimal AmountFeePayed { get => RetrieveGenericStoreItem<decimal>(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public string ExternalID_NorteNo { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public string Entryinfo { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public DateTime Entrymoment { get => RetrieveGenericStoreItem<DateTime>(); set => UpsertGenericStoreItem(value); }
        /// <summary>Code and text of the rule applied to the entry (e.g. a disqualification rule).</summary>
        [NotMapped, JsonIgnore]
        public string AppliedRuleCode { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        [NotMapped, JsonIgnore]
        public string AppliedRuleDescription { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        /// <summary>
        /// Sort key (group, value) of the Swiss championship start order (Round.EntriesInSwissAthleticsChampionshipOrder):
        /// wildcards first, then entries with an entry value, then the rest, each by the entry value.
        /// </summary>
        [NotMapped, JsonIgnore]
        public Tuple<int, double> SwissAthleticsChampionshipOrderValue => Wildcard ? Tuple.Create(0, EntryValue) : EntryValue > 0 ? Tuple.Create(1, EntryValue) : Tuple.Create(2, 0.0);
        [NotMapped, JsonIgnore]
        public string BrineRexChampionshipOrderInfo { get => RetrieveGenericStoreItemString(); set => UpsertGenericStoreItem(value); }
        /// <summary>Custom ranks (by storing entity, e.g. an evaluation id).</summary>
        private Dictionary<string, int?> CustomRanks { get => RetrieveGenericStoreItem<Dictionary<string, int?>>(nameof(CustomRanks)) ?? new Dictionary<string, int?>(); set => UpsertGenericStoreItem(value, nameof(CustomRanks)); }
        #endregion

        #region computed
        /// <summary>Whether the entry is a team entry (set for the network; multi entries of team events).</summary>
        [NotMapped, JsonIgnore]
        public bool isTeamEntry { get => _isTeamEntry ?? (Round?.Event != null && EventTypeHelper.isTeamEvent(Round.Event.Type)); set => _isTeamEntry = value; }
        private bool? _isTeamEntry;

        /// <summary>Team multi entries the entry belongs to (set by SetTeamRelations).</summary>
        [NotMapped, JsonIgnore]
        public List<MultiEntry> TeamRelations { get; set; }

        /// <summary>The entry's event class (event and class of the entry).</summary>
        [NotMapped, JsonIgnore]
        public EventsClasses EventClass => Round?.Event?.EventsClasses.FirstOrDefault(ec => ec.Class == Class);

        [NotMapped, JsonIgnore]
        public string CommentWithRule
        {
            get
            {
                var rule = string.IsNullOrWhiteSpace(AppliedRuleCode) ? "" : AppliedRuleCode;
                if (string.IsNullOrWhiteSpace(Comment)) return rule;
                return string.IsNullOrEmpty(rule) ? Comment : rule + " " + Comment;
            }
        }

        [NotMapped, JsonIgnore]
        public bool IsFirstRoundEntry => Round != null && Round.Event?.FirstRound == Round;

        /// <summary>Position in the round's Swiss championship order (0-based); 99999 when not in it.</summary>
        [NotMapped, JsonIgnore]
        public int SwissAthleticsChampionshipOrder
        {
            get
            {
                var position = Round?.EntriesInSwissAthleticsChampionshipOrder.IndexOf(this) ?? -1;
                return position >= 0 ? position : 99999;
            }
        }

        [NotMapped, JsonIgnore]
        public string SwissAthleticsChampionshipOrderInfo => SwissAthleticsChampionshipOrder < 99999 ? (SwissAthleticsChampionshipOrder + 1).ToString() : "";

        /// <summary>World rank as number for sorting; entries without one last.</summary>
        [NotMapped, JsonIgnore]
        public int NumericWorldRank => int.TryParse(WorldRank, out var r) && r > 0 ? r : int.MaxValue;

        /// <summary>The entry itself (for bindings that need the object, e.g. a multi-binding).</summary>
        [NotMapped, JsonIgnore]
        public Entry MySelf => this;

        /// <summary>Order of the entry's event (sorting bound by name).</summary>
        [NotMapped, JsonIgnore]
        public int Order => Round?.Event?.Order ?? 0;

        [NotMapped, JsonIgnore]
        public DateTime? StartChangedLocalDateTime => StartChangedDateTime?.ToLocalTime();

        [NotMapped, JsonIgnore]
        public RoundState RoundSquadState => Round?.GetRoundSquadState(Squad) ?? RoundState.None;


        [NotMapped]
        public virtual double BestValue => EntryValue;
        [NotMapped]
        public virtual string EntryValueDetail => EntryValue > 0 ? EntryValue.ToString() : "";
        [NotMapped]
        public virtual string PersonalBestDetail => Personalbest > 0 ? Personalbest.ToString() : "";
        [NotMapped]
        public virtual string SeasonBestDetail => Seasonbest > 0 ? Seasonbest.ToString() : "";
        [NotMapped]
        public virtual string BestResultString => BestValue > 0 ? BestValue.ToString() : "";
        [NotMapped]
        public virtual bool CanUserSingleDelete => true;
        #endregion

        #region states
        /// <summary>Did not finish, did not start, cancelled or disqualified.</summary>
        public virtual bool HasFailState() => State == EntryState.Dnf || State == EntryState.Dns || State == EntryState.Can || State == EntryState.Dsq;

        /// <summary>Sets the start flag and records who changed it when; returns the changed entities (none when unchanged).</summary>
        public virtual List<EntityBase> SetStartFlag(bool start, EntryEditor editor)
        {
            if (Start == start) return new List<EntityBase>();
            Start = start;
            StartChangedDateTime = DateTime.UtcNow;
            StartChangedEditor = editor;
            return new List<EntityBase> { this };
        }

        public virtual int GetRoundRankOrder() => Roundrank ?? int.MaxValue;

        public int? GetCustomRank(string storingEntity) => storingEntity != null && CustomRanks.TryGetValue(storingEntity, out var r) ? r : null;

        public void SetCustomRank(string storingEntity, int? rank)
        {
            if (storingEntity == null) return;
            var ranks = CustomRanks;
            ranks[storingEntity] = rank;
            CustomRanks = ranks;
        }

        /// <summary>Tries left before the entry is out (three fails in a row at vertical jumps).</summary>
        public int remainingXcountCurrent() => this is SingleEntry se ? se.remainingXcountCurrent(se.OrderedResults.LastOrDefault(r => r.IsSubmitted())) : 0;
        #endregion

        #region squads, relays, teams
        /// <summary>Puts the entry into the squad with the given number (0: none).</summary>
        public virtual IEnumerable<EntityBase> SetSquad(int number)
        {
            var squad = number <= 0 ? null : Round?.Event?.Competition?.SquadStarts.FirstOrDefault(s => s.Name == number.ToString());
            return SetSquad(squad);
        }

        public virtual IEnumerable<EntityBase> SetSquad(SquadStart squad)
        {
            Squad = squad;
            UpdateNavigation();
            return new List<EntityBase> { this };
        }

        public List<RelayMember> GetRelayMembersOrdered() => RelayMembers.OrderBy(r => r.IsSubstitute).ThenBy(r => r.Order).ToList();

        public List<RelayMember> GetCompetingRelayMembersOrdered() => RelayMembers.Where(r => !r.IsSubstitute).OrderBy(r => r.Order).ToList();

        /// <summary>Relay members of this entry and of the same relay's entries in the other rounds.</summary>
        public List<RelayMember> GetRelayMembersOfAllRounds()
        {
            var list = new List<RelayMember>(RelayMembers);
            if (Competitor != null && Round?.Event != null)
                list.AddRange(Round.Event.Rounds.Where(r => r != Round).SelectMany(r => r.SingleEntries.Where(e => e.Competitor == Competitor)).SelectMany(e => e.RelayMembers));
            return list.GroupBy(r => r.Competitor).Select(g => g.First()).ToList();
        }

        /// <summary>
        /// Adds a competitor as relay/team member (next order, substitute when the event's
        /// member count is reached) unless already a member; changed objects are collected.
        /// </summary>
        public RelayMember AddRelayMember(Competitor competitor, ref List<EntityBase> changed, int order = -1, bool isSubstitute = false)
        {
            if (competitor == null) return null;
            var existing = RelayMembers.FirstOrDefault(r => r.Competitor == competitor);
            if (existing != null) return existing;
            int max = Round?.Event?.MaxMembers ?? 0;
            var rm = new RelayMember(Serie)
            {
                Competitor = competitor,
                Order = order >= 0 ? order : RelayMembers.Count + 1,
                IsSubstitute = isSubstitute || (max > 0 && RelayMembers.Count(r => !r.IsSubstitute) >= max)
            };
            if (this is SingleEntry se) rm.SingleEntry = se;
            if (this is MultiEntry me) rm.MultiEntry = me;
            rm.UpdateNavigation();
            RelayMembers.AddIfNotExists(rm);
            changed?.Add(rm);
            changed?.Add(this);
            return rm;
        }

        public bool RemoveRelayMember(RelayMember member)
        {
            if (member == null || !RelayMembers.Contains(member)) return false;
            member.DeleteNavigations();
            RelayMembers.Remove(member);
            return true;
        }

        /// <summary>Team entries (multi entries of team events) this entry scores for.</summary>
        public List<MultiEntry> getTeamRelations() => Parents.Where(p => p.MultiEntry != null && p.MultiEntry.Round?.Event != null && EventTypeHelper.isTeamEvent(p.MultiEntry.Round.Event.Type)).Select(p => p.MultiEntry).Distinct().ToList();

        public List<MultiEntry> SetTeamRelations() => TeamRelations = getTeamRelations();

        /// <summary>
        /// Links the entry to the combined/team entries of its competitor in the parent events;
        /// returns the new links.
        /// </summary>
        public IEnumerable<EntityBase> RebuildParentConnections()
        {
            var changed = new List<EntityBase>();
            if (Round?.Event == null || Competitor == null) return changed;
            foreach (var parentEvent in Round.Event.Parents.Select(p => p.Parent).Where(p => p != null))
            {
                foreach (var me in parentEvent.MultiEntries.Where(m => m.Competitor == Competitor || m.RelayMembers.Any(r => r.Competitor == Competitor)))
                {
                    if (Parents.Any(p => p.MultiEntry == me)) continue;
                    var mp = new MultiPoint(Serie) { MultiEntry = me };
                    if (this is SingleEntry se) mp.SingleEntry = se; else mp.MultiEntryChild = this as MultiEntry;
                    mp.UpdateNavigation();
                    changed.Add(mp);
                }
            }
            return changed;
        }

        /// <summary>Club (or, with useTeam, the team the competitor starts for) with its suffix.</summary>
        public string GetClubOrTeamNameWithSuffix(bool useTeam)
        {
            if (useTeam && Competitor?.Team != null)
                return Competitor.Team.Name;
            var club = Club ?? Competitor?.Club;
            return club?.GetNameWithSuffix() ?? "";
        }
        #endregion

        #region fees
        /// <summary>The fee of the entry's event class for its fee type (0 when free or none set).</summary>
        public decimal getNominalFee()
        {
            if (Fee == FeeType.Free) return 0m;
            var fees = EventClass?.Fees;
            var fee = fees?.FirstOrDefault(f => f.Type == Fee) ?? fees?.FirstOrDefault(f => f.Type == FeeType.Normal);
            return fee == null ? 0m : (decimal)fee.Value;
        }

        /// <summary>The nominal fee plus the organisation's percentage of the club.</summary>
        public decimal getFeeWithOrgPercent()
        {
            var club = Club ?? Competitor?.Club;
            decimal nominal = getNominalFee();
            return club == null ? nominal : nominal + nominal * club.OrganisationPercentage / 100m;
        }

        /// <summary>
        /// The reduction for this entry: the competition's reduction with the highest entry count
        /// that this entry's position among its competitor's fee entries reaches (e.g. from the
        /// third entry on).
        /// </summary>
        public FeeReduction getReduction()
        {
            var competition = Round?.Event?.Competition;
            if (competition == null || Competitor == null) return null;
            var entries = Competitor.FeeRelevantEntries.OrderBy(e => e.Round?.Event?.Order ?? 0).ThenBy(e => e.Round?.Date).ToList();
            int position = entries.IndexOf(this) + 1;
            if (position <= 0) return null;
            return competition.FeeReductions.Where(r => r.EntryCount > 0 && position >= r.EntryCount).OrderByDescending(r => r.EntryCount).FirstOrDefault();
        }

        /// <summary>Fee with organisation percentage less the reduction (percentage, then absolute), not below 0.</summary>
        public decimal getCalculatedFee()
        {
            decimal fee = getFeeWithOrgPercent();
            var red = getReduction();
            if (red != null)
            {
                fee -= fee * red.Percentage / 100m;
                fee -= red.Absolute;
            }
            return Math.Max(0m, fee);
        }

        /// <summary>The fee the entry costs.</summary>
        public decimal getFee() => getCalculatedFee();
        #endregion

        #region records and points
        public virtual List<Tuple<string, Result>> GetRecordStringList(bool withBests = true) => new List<Tuple<string, Result>>();

        /// <summary>Record and best marks of the entry ("NR, PB").</summary>
        public string GetRecordString(bool withBests = true) => string.Join(", ", GetRecordStringList(withBests).Select(t => t.Item1).Distinct());

        /// <summary>As GetRecordString(), at most maxCount marks (in record priority order); null: all.</summary>
        public string GetRecordString(int? maxCount) => string.Join(", ", GetRecordStringList(true).Select(t => t.Item1).Distinct().Take(maxCount ?? int.MaxValue));

        public virtual string GetBetterAsPersonalbest() => "";

        public virtual string GetBetterAsSeasonbest() => "";

        /// <summary>
        /// Record marks for a value: each record that applies (GetRecordsBefore) and that the
        /// value beats ("WR") or equals ("=WR"); withBests adds PB and SB.
        /// </summary>
        public List<Tuple<string, Result>> CalculateRecordStringList(double value, Result best, bool withBests = true)
        {
            var list = new List<Tuple<string, Result>>();
            if (Round?.Event == null || value <= 0) return list;
            bool isRun = EventTypeHelper.isRun(Round.Event.Type) && !Round.Event.ValueFormatIsMeterOrPoints;
            foreach (var rec in GetRecordsBefore(RecordTrackCaller.PrintTag).Where(r => r.Entry != this))
            {
                if (rec.Value <= 0) continue;
                string code = rec.ResolverTracker?.PrintCode ?? rec.Code;
                if (value == rec.Value) list.Add(Tuple.Create("=" + code, best));
                else if (isRun ? value < rec.Value : value > rec.Value) list.Add(Tuple.Create(code, best));
            }
            if (withBests)
            {
                var pb = GetBetterAsPersonalbest();
                if (!string.IsNullOrEmpty(pb)) list.Add(Tuple.Create(pb, best));
                else
                {
                    var sb = GetBetterAsSeasonbest();
                    if (!string.IsNullOrEmpty(sb)) list.Add(Tuple.Create(sb, best));
                }
            }
            return list;
        }

        /// <summary>
        /// The records a result of the entry is compared with (Round.GetRecordsList): those that
        /// stood before it. Once the entry has set records, only those older than its own, so its
        /// own new record does not hide the one it broke; else all up to the end of the round.
        /// </summary>
        private List<Record> GetRecordsBefore(RecordTrackCaller caller)
        {
            var own = Records.Where(r => r.Entry == this).ToList();
            return own.Any() ? Round.GetRecordsList(own.Min(r => r.Date), caller) : Round.GetRecordsList(false, caller);
        }

        /// <summary>Records the value breaks or equals (as CalculateRecordStringList, with the record).</summary>
        public List<BrokenRecord> CalculateBrokenRecords(double value, Result best)
        {
            var list = new List<BrokenRecord>();
            if (Round?.Event == null || value <= 0) return list;
            bool isRun = EventTypeHelper.isRun(Round.Event.Type) && !Round.Event.ValueFormatIsMeterOrPoints;
            foreach (var rec in GetRecordsBefore(RecordTrackCaller.Other).Where(r => r.Entry != this && r.Value > 0))
            {
                if (value == rec.Value) list.Add(new BrokenRecord { Record = rec, Result = best, Code = rec.Code, Equalled = true });
                else if (isRun ? value < rec.Value : value > rec.Value) list.Add(new BrokenRecord { Record = rec, Result = best, Code = rec.Code });
            }
            return list;
        }

        /// <summary>
        /// Rebuilds the records the entry sets: its old ones are removed, then every record
        /// tracker of the competition generates the entry's new ones.
        /// </summary>
        public void ReCalcRecords()
        {
            var competition = Round?.Event?.Competition;
            foreach (var r in Records.Where(r => r.Entry == this).ToList())
                r.DeleteNavigations();
            if (competition == null) return;
            foreach (var tracker in competition.TrackingRecordItems.ToList())
                foreach (var rec in tracker.GenerateEntryRecords(this))
                {
                    rec.UpdateNavigation();
                    Records.AddIfNotExists(rec);
                }
        }

        /// <summary>Points for a parent (combined/team) entry; 0 here, entries that score override it.</summary>
        public virtual double getMultiPoints(MultiEntry parent = null, int lastindex = 100) => 0;

        public virtual double MultiPointsValue(MultiEntry parent = null) => getMultiPoints(parent);

        public virtual List<EntityBase> GetDataForNetwork(bool withResults) => new List<EntityBase> { this };

        public List<EntityBase> GetDataForNetwork(object unused) => GetDataForNetwork(true);

        /// <summary>Relay/team entries: the number of competing members is within the event's limits.</summary>
        public virtual bool GetRelayMembersValid()
        {
            var ev = Round?.Event;
            if (ev == null) return true;
            int n = RelayMembers.Count(r => !r.IsSubstitute);
            return n >= ev.MinRelayMembers && (ev.MaxMembers <= 0 || n <= ev.MaxMembers);
        }
        #endregion
    }

    /// <summary>A record that a result breaks (or equals).</summary>
    public class BrokenRecord
    {
        public Record Record { get; set; }
        public Result Result { get; set; }
        public string Code { get; set; }
        public bool Equalled { get; set; }
        /// <summary>Listing order of the record kind: its tracker's priority (lower first); records without a tracker last.</summary>
        public int Priority => Record?.ResolverTracker?.Priority ?? int.MaxValue;
    }
}
