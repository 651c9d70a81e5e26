/*
 * Holds one additional evaluation of a competition and computes its rankings on demand from its
 * linked events and classes. The entry-list methods gather candidate single or multi entries,
 * reuse or create link objects for them, detach links that are no longer candidates, and rank the
 * valid links through AssignRanks, overall and per class. Team rankings go through
 * GenerateAeTeams, which groups entries by TeamKey and cuts each group into teams, and then
 * CalcAePointsAndRanks, which scores and orders them. getAeTeamEntryList runs both steps on a
 * child evaluation and links the result to this one.
 */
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
using EvaluationType = Dradetra.Athletics.Enums.EvaluationType;

namespace norririo.competition
{
    /// <summary>
    /// An additional evaluation over events and classes: a ranking of the single entries (or multi
    /// entries) of its events, or a team ranking where the entries are grouped by club, nation,
    /// region ... (Key) into teams of Members athletes.
    /// </summary>
    [Serializable]
    [Table("AlternativeEvaluation")]
    public class AlternativeEvaluation : EntityBase
    {
        private string _name;
        private string _code;
        private int _members;
        private int? _order;
        private bool _splitClasses;
        private string _categoryString;
        private DateTime _ceremonyDate;
        private long _ceremonyTimeTicks;
        private bool _isMedalEvent;
        private int? _femaleMembers;
        private int? _maleMembers;
        private int? _relays;
        private bool _onlyOneTeam;
        private EvaluationType _type;
        private EvaluationKeyType _key;
        private EvaluationCalculation _calculation;
        private Competition _competition;

        /// <summary>
        /// Passes null, so no serie registration happens and only the defaults are set.
        /// </summary>
        public AlternativeEvaluation() : this(null)
        {
        }

        public AlternativeEvaluation(Serie serie)
        {
            Serie = serie;
            // Registers itself in the serie's list at once; AddIfNotExists keeps a second
            // registration from adding a duplicate.
            Serie?.AlternativeEvaluations.AddIfNotExists(this);
            Classes = new ObservableList<Class>();
            Events = new ObservableList<Event>();
            AeChildren = new ObservableList<AlternativeEvaluation>();
            AeParents = new ObservableList<AlternativeEvaluation>();
            Values = new ObservableList<AlternativeEvaluationValue>();
            AeTeams = new ObservableList<AlternativeEvaluationAeTeam>();
            SingleEntries = new ObservableList<AlternativeEvaluationSingleEntry>();
            MultiEntries = new ObservableList<AlternativeEvaluationMultiEntry>();
            Groups = new ObservableList<EvaluationGroup>();
            Name = "";
            Code = "";
            CategoryString = "";
            // Defaults: teams of three, a medal event, and a ceremony on today's date with the
            // time part cut off.
            Members = 3;
            IsMedalEvent = true;
            CeremonyDate = DateTime.Now.Date;
        }

        public int Id { get; set; }

        public virtual Serie Serie { get; set; }

        public virtual Competition Competition
        {
            get => _competition;
            set => SetProperty(ref _competition, value);
        }

        #region collections
        public virtual ObservableList<Class> Classes { get; set; }
        public virtual ObservableList<Event> Events { get; set; }
        public virtual ObservableList<AlternativeEvaluation> AeChildren { get; set; }
        public virtual ObservableList<AlternativeEvaluation> AeParents { get; set; }
        public virtual ObservableList<AlternativeEvaluationValue> Values { get; set; }
        public virtual ObservableList<EvaluationGroup> Groups { get; set; }

        /// <summary>Team links of this (parent) evaluation, built by getAeTeamEntryList.</summary>
        [NotMapped]
        [JsonIgnore]
        public ObservableList<AlternativeEvaluationAeTeam> AeTeams { get; set; }

        /// <summary>Ranked single entries, built by getSingleEntryList.</summary>
        [NotMapped]
        [JsonIgnore]
        public ObservableList<AlternativeEvaluationSingleEntry> SingleEntries { get; set; }

        /// <summary>Ranked multi entries, built by getMultiEntryList.</summary>
        [NotMapped]
        [JsonIgnore]
        public ObservableList<AlternativeEvaluationMultiEntry> MultiEntries { get; set; }
        #endregion

        #region stored values
        public string Name { get => _name; set => SetProperty(ref _name, value); }
        public string Code { get => _code; set => SetProperty(ref _code, value); }
        /// <summary>Counted athletes (or entries) of a team.</summary>
        public int Members { get => _members; set => SetProperty(ref _members, value); }
        public int? Order { get => _order; set => SetProperty(ref _order, value); }
        public bool SplitClasses { get => _splitClasses; set => SetProperty(ref _splitClasses, value); }
        public string CategoryString { get => _categoryString; set => SetProperty(ref _categoryString, value); }
        public DateTime CeremonyDate { get => _ceremonyDate; set => SetProperty(ref _ceremonyDate, value); }
        /// <summary>
        /// Setting the ticks directly stores them without change notification; the CeremonyTime
        /// setter stores the same field and raises the notification under the name CeremonyTime.
        /// </summary>
        public long CeremonyTime_Ticks { get => _ceremonyTimeTicks; set => _ceremonyTimeTicks = value; }
        [NotMapped]
        public TimeSpan CeremonyTime
        {
            get => TimeSpan.FromTicks(CeremonyTime_Ticks);
            set => SetProperty(ref _ceremonyTimeTicks, value.Ticks, nameof(CeremonyTime));
        }
        public bool IsMedalEvent { get => _isMedalEvent; set => SetProperty(ref _isMedalEvent, value); }
        public int? FemaleMembers { get => _femaleMembers; set => SetProperty(ref _femaleMembers, value); }
        public int? MaleMembers { get => _maleMembers; set => SetProperty(ref _maleMembers, value); }
        /// <summary>Teams a club may have at most (null: no limit).</summary>
        public int? Relays { get => _relays; set => SetProperty(ref _relays, value); }
        public bool OnlyOneTeam { get => _onlyOneTeam; set => SetProperty(ref _onlyOneTeam, value); }
        public EvaluationType Type { get => _type; set => SetProperty(ref _type, value); }
        public EvaluationKeyType Key { get => _key; set => SetProperty(ref _key, value); }
        public EvaluationCalculation Calculation { get => _calculation; set => SetProperty(ref _calculation, value); }

        [NotMapped]
        [JsonIgnore]
        public ExtraNames ExtraNames
        {
            get => RetrieveGenericStoreItem<ExtraNames>();
            set => UpsertGenericStoreItem(value);
        }

        [NotMapped]
        [JsonIgnore]
        public MedalCeremonyPriceGiving PriceGiving
        {
            get
            {
                // When nothing is stored yet, a default object is created and stored, so this
                // getter never returns null and its first read writes to the store.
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
        #endregion

        /// <summary>
        /// Class names as printed in the header: the category text when set, else the classes'
        /// short names.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public string PrintClassString => !string.IsNullOrWhiteSpace(CategoryString)
            ? CategoryString
            : string.Join(", ", RankingAndOrdering.GetClassesOrdered(Classes).Select(c => c.Short));

        /// <summary>
        /// Fills the print, board and TV names from Name; force overwrites set names.
        /// </summary>
        public void EnsureExtraNames(bool force)
        {
            // A new ExtraNames is built when none is stored; the assignment at the end stores it
            // back, including any names filled in.
            var names = ExtraNames ?? new ExtraNames();
            names.Print = EnsureName(names.Print, force);
            names.DisplayBoard = EnsureName(names.DisplayBoard, force);
            names.TVGfx = EnsureName(names.TVGfx, force);
            names.DradeZa_TVGfx = EnsureName(names.DradeZa_TVGfx, force);
            ExtraNames = names;
        }

        private ExtraName EnsureName(ExtraName name, bool force)
        {
            name = name ?? new ExtraName();
            if (force || string.IsNullOrEmpty(name.Name)) name.Name = Name;
            // The short name takes Code, or Name when Code is empty. For example, with Name "City
            // Cup" and Code "", ShortName becomes "City Cup".
            if (force || string.IsNullOrEmpty(name.ShortName)) name.ShortName = string.IsNullOrEmpty(Code) ? Name : Code;
            if (force || string.IsNullOrEmpty(name.LongName)) name.LongName = Name;
            return name;
        }

        #region entry lists
        /// <summary>
        /// Only endurance event competitions count as time evaluations; this switches team building
        /// to single entries and team ranking to ascending.
        /// </summary>
        private bool IsTimeEvaluation => Type == EvaluationType.Endurance_Event_Competition;

        /// <summary>
        /// An evaluation without classes accepts every entry, even one with a null class. Once
        /// classes are set, an entry with a null class never matches.
        /// </summary>
        private bool ClassMatches(Class cls) => Classes.Count == 0 || (cls != null && Classes.Contains(cls));

        /// <summary>
        /// Single entries of the evaluation's events (of the given round only, when set) whose
        /// class belongs to the evaluation and that are free-evaluated into it when Key is FreeEval.
        /// </summary>
        private List<SingleEntry> CandidateSingleEntries(Round round)
        {
            // With a round given, only that round is searched. Without one, every round of every
            // event in Events is searched.
            var rounds = round != null ? new List<Round> { round } : Events.SelectMany(e => e.Rounds).ToList();
            // A given round passes even if its event is not in Events; rounds without an event are
            // always dropped. With Key FreeEval, only entries whose FreeEvaluations list holds
            // this evaluation's ObjId are kept.
            return rounds.Where(r => r.Event != null && (round != null || Events.Contains(r.Event)))
                .SelectMany(r => r.RealCompetingSingleEntries)
                .Where(se => ClassMatches(se.Class))
                .Where(se => Key != EvaluationKeyType.FreeEval || (se.FreeEvaluations?.Contains(ObjId) ?? false))
                .ToList();
        }

        private List<MultiEntry> CandidateMultiEntries(Round round)
        {
            // Without a round, multi entries come only from each event's first round, and events
            // without one are skipped.
            var rounds = round != null ? new List<Round> { round } : Events.Select(e => e.FirstRound).Where(r => r != null).ToList();
            return rounds.SelectMany(r => r.MultiEntries)
                .Where(me => ClassMatches(me.Class))
                .Where(me => Key != EvaluationKeyType.FreeEval || (me.FreeEvaluations?.Contains(ObjId) ?? false))
                .ToList();
        }

        /// <summary>
        /// Ranks the round's single entries within this evaluation (best result: times ascending,
        /// marks descending; equal results share the rank) and, per class, the class ranks.
        /// Entries without a valid result or with a fail state get no rank.
        /// </summary>
        public List<AlternativeEvaluationSingleEntry> getSingleEntryList(Round round, Class cls = null)
        {
            var candidates = CandidateSingleEntries(round);
            // Links whose entry is gone or is no longer a candidate are detached first; the copy
            // taken by ToList keeps this loop from enumerating a list that the detaching may
            // change.
            foreach (var link in SingleEntries.Where(l => l.SingleEntry == null || !candidates.Contains(l.SingleEntry)).ToList())
                link.DeleteNavigations();
            var links = new List<AlternativeEvaluationSingleEntry>();
            foreach (var se in candidates)
            {
                // An existing link for the entry is reused. Only a new link is registered through
                // UpdateNavigation.
                var link = SingleEntries.FirstOrDefault(l => l.SingleEntry == se);
                if (link == null)
                {
                    link = new AlternativeEvaluationSingleEntry { AlternativeEvaluation = this, SingleEntry = se };
                    link.UpdateNavigation();
                }
                links.Add(link);
            }

            // The direction is shared by the whole list: if any candidate is a run event whose
            // value format is not meters or points, all entries are ranked ascending as times.
            bool ascending = candidates.Any(se => EventTypeHelper.isRun(se.Round.Event.Type) && !se.Round.Event.ValueFormatIsMeterOrPoints);
            // Valid means a best result with a value above zero and no fail state; only valid
            // links take part in both rankings.
            Func<AlternativeEvaluationSingleEntry, bool> valid = l => l.SingleEntry.Best != null && l.SingleEntry.Best.Value > 0 && !l.SingleEntry.HasFailState();
            AssignRanks(links.Where(valid).ToList(), l => l.SingleEntry.Best.SortValue, ascending, (l, r) => l.Rank = r);
            // Class ranks use the same valid links and direction, grouped by class, so an entry's
            // Classrank counts only entries of its own class.
            foreach (var group in links.Where(valid).GroupBy(l => l.SingleEntry.Class))
                AssignRanks(group.ToList(), l => l.SingleEntry.Best.SortValue, ascending, (l, r) => l.Classrank = r);
            // Invalid links get both ranks cleared, so ranks from an earlier call do not linger.
            foreach (var l in links.Where(l => !valid(l)))
            {
                l.Rank = null;
                l.Classrank = null;
            }
            // The class filter is applied after ranking, so Rank still counts the whole evaluation
            // while only that class's links are returned.
            return cls == null ? links : links.Where(l => l.SingleEntry.Class == cls).ToList();
        }

        /// <summary>
        /// Ranks the multi entries (combined events, teams) of the round by their points, highest
        /// first; class ranks per class.
        /// </summary>
        public List<AlternativeEvaluationMultiEntry> getMultiEntryList(Round round)
        {
            var candidates = CandidateMultiEntries(round);
            foreach (var link in MultiEntries.Where(l => l.MultiEntry == null || !candidates.Contains(l.MultiEntry)).ToList())
                link.DeleteNavigations();
            var links = new List<AlternativeEvaluationMultiEntry>();
            foreach (var me in candidates)
            {
                var link = MultiEntries.FirstOrDefault(l => l.MultiEntry == me);
                if (link == null)
                {
                    link = new AlternativeEvaluationMultiEntry { AlternativeEvaluation = this, MultiEntry = me };
                    link.UpdateNavigation();
                }
                links.Add(link);
            }
            // Multi entries rank descending by points; an entry with a fail state or with zero or
            // fewer points gets no rank.
            Func<AlternativeEvaluationMultiEntry, bool> valid = l => !l.MultiEntry.HasFailState() && l.MultiEntry.getMultiPoints() > 0;
            AssignRanks(links.Where(valid).ToList(), l => l.MultiEntry.getMultiPoints(), false, (l, r) => l.Rank = r);
            foreach (var group in links.Where(valid).GroupBy(l => l.MultiEntry.Class))
                AssignRanks(group.ToList(), l => l.MultiEntry.getMultiPoints(), false, (l, r) => l.Classrank = r);
            foreach (var l in links.Where(l => !valid(l)))
            {
                l.Rank = null;
                l.Classrank = null;
            }
            return links;
        }

        /// <summary>
        /// Team links of a child evaluation's teams, ranked in this (parent) evaluation.
        /// </summary>
        public List<AlternativeEvaluationAeTeam> getAeTeamEntryList(AlternativeEvaluation child)
        {
            // A null child yields an empty list and leaves the existing team links untouched.
            if (child == null) return new List<AlternativeEvaluationAeTeam>();
            // The child builds its teams over all rounds and ranks them by its own Members, Key
            // and Calculation.
            var teams = child.CalcAePointsAndRanks(child.GenerateAeTeams());
            // Every previous team link is detached, not only stale ones, because each call creates
            // fresh links.
            foreach (var link in AeTeams.ToList()) link.DeleteNavigations();
            var list = new List<AlternativeEvaluationAeTeam>();
            foreach (var team in teams)
            {
                // A team without points gets a null rank on its link, although its AeTeam still
                // carries a place after the complete teams.
                var link = new AlternativeEvaluationAeTeam { AlternativeEvaluation = this, AeTeam = team, Rank = team.NullablePoints.HasValue ? team.Rank : (int?)null };
                link.UpdateNavigation();
                list.Add(link);
            }
            return list;
        }

        /// <summary>
        /// Returns whether any single entry qualifies; as a side effect the links are rebuilt and
        /// ranked again.
        /// </summary>
        public bool generateSingleEntryListForTeams(Round round) => getSingleEntryList(round).Any();

        /// <summary>
        /// Requires at least one event, then ranks the multi entries of all events' first rounds
        /// and returns whether any were found.
        /// </summary>
        public bool generateMultiEntryListForTeams() => Events.Any() && getMultiEntryList(null).Any();
        #endregion

        #region teams
        /// <summary>
        /// Team standing at one split of an endurance race (Round.GenerateEnduranceCupRaceResults): the
        /// entries are grouped by Key (one team per group); a team scores the sum of the split ranks of its
        /// best Members runners there (fewest points first, equal sums share the rank). A team with fewer
        /// ranked runners at the split gets no points and comes after the others.
        /// </summary>
        public List<AeTeam> GetEnduranceQuickRanking(IntermediateTime split, List<SingleEntry> entries)
        {
            // A Members value of zero or below counts as one runner per team.
            int size = Math.Max(1, Members);
            var teams = new List<AeTeam>();
            // A null entry list counts as empty; entries whose key is null are dropped and form no
            // team.
            foreach (var group in (entries ?? new List<SingleEntry>()).Where(se => TeamKey(se) != null).GroupBy(TeamKey))
            {
                // Each runner is paired with its ranked timeline at this split; runners without
                // one sort last through int.MaxValue, so ranked runners come first.
                var ranked = group.Select(se => new { Entry = se, Timeline = se.Timelines.FirstOrDefault(t => t.IntermediateTime == split && t.Rank != null) })
                    .OrderBy(x => x.Timeline?.Rank ?? int.MaxValue).ToList();
                // Only runners ranked at the split count, and at most size of them. For example,
                // with Members 3 and split ranks 2, 5, 9 and 14, the team scores 2 + 5 + 9 = 16.
                var counted = ranked.Where(x => x.Timeline != null).Take(size).ToList();
                // The club is the key itself when grouping by club, otherwise the first member's
                // club. Points stay null when fewer than size runners are ranked at the split.
                teams.Add(new AeTeam
                {
                    AlternativeEvaluation = this,
                    Club = group.Key as Club ?? group.Select(m => m.Club ?? m.Competitor?.Club).FirstOrDefault(),
                    ClubOrder = 1,
                    SingleEntries = ranked.Select(x => x.Entry).ToList(),
                    Entries = new List<MultiEntry>(),
                    Timelines = ranked.Where(x => x.Timeline != null).Select(x => x.Timeline).ToList(),
                    NullablePoints = counted.Count >= size ? counted.Sum(x => x.Timeline.Rank.Value) : (double?)null
                });
            }
            // AssignRanks ascending gives the lowest sum rank 1; equal sums share a rank.
            var complete = teams.Where(t => t.NullablePoints.HasValue).OrderBy(t => t.Points).ToList();
            AssignRanks(complete, t => t.Points, true, (t, r) => t.Rank = r);
            var incomplete = teams.Where(t => !t.NullablePoints.HasValue).ToList();
            int last = complete.Count;
            // Incomplete teams get distinct places after the complete ones, in grouping order and
            // not by any result. For example, with 4 complete teams they become 5, 6 and so on.
            foreach (var t in incomplete) t.Rank = ++last;
            return complete.Concat(incomplete).ToList();
        }

        /// <summary>
        /// The key an entry is grouped by for team building (club, nation, region ...).
        /// </summary>
        private object TeamKey(Entry e)
        {
            // When the entry has no club of its own, the competitor's club is used for every
            // club-based key.
            var c = e.Competitor;
            var club = e.Club ?? c?.Club;
            switch (Key)
            {
                case EvaluationKeyType.NationOfCompetitor: return c?.Nation;
                case EvaluationKeyType.NationOfClub: return club?.Nation;
                case EvaluationKeyType.Region: return club?.Region;
                case EvaluationKeyType.District: return club?.District;
                case EvaluationKeyType.Area: return club?.Area;
                // A competitor's team wins over the club; a competitor without one falls back to
                // the club.
                case EvaluationKeyType.Team: return c?.Team ?? (object)club;
                default: return club;
            }
        }

        /// <summary>
        /// Builds the teams: the entries are grouped by Key, each group is cut into teams of
        /// Members entries in the order of their result (best first; a club's first team gets
        /// ClubOrder 1), at most Relays teams per group and only one with OnlyOneTeam. Time
        /// evaluations (endurance) take the single entries of the round (all rounds without one),
        /// the others the multi entries of the events.
        /// </summary>
        public List<AeTeam> GenerateAeTeams(Round round = null)
        {
            var teams = new List<AeTeam>();
            int size = Math.Max(1, Members);
            // Time evaluations always use single entries, and so do evaluations whose events have
            // no multi entries.
            if (IsTimeEvaluation || !CandidateMultiEntries(round).Any())
            {
                // Entries with a null key or an empty string key are left out of team building.
                var entries = CandidateSingleEntries(round).Where(se => TeamKey(se) != null && !(TeamKey(se) is string s && s.Length == 0));
                foreach (var group in entries.GroupBy(TeamKey))
                {
                    // Valid time-team entries come first, each part ordered by best sort value
                    // ascending; entries without a best result go last.
                    var ordered = group.OrderBy(se => AeTeam.IsValidTimeTeamEntry(se) ? 0 : 1).ThenBy(se => se.Best?.SortValue ?? double.MaxValue).ToList();
                    // Teams per group are the group size divided by Members, rounded up. For
                    // example, 7 entries with Members 3 give 3 teams of 3, 3 and 1 entries;
                    // OnlyOneTeam gives one team.
                    int count = OnlyOneTeam ? 1 : Math.Max(1, (int)Math.Ceiling(ordered.Count / (double)size));
                    // Relays caps the team count per group; a value of zero or below means no cap.
                    // In the example above, Relays 2 leaves 2 teams.
                    if (Relays.HasValue && Relays.Value > 0) count = Math.Min(count, Relays.Value);
                    for (int i = 0; i < count; i++)
                    {
                        // With OnlyOneTeam the single team holds every entry of the group, not
                        // just Members of them.
                        var members = OnlyOneTeam ? ordered : ordered.Skip(i * size).Take(size).ToList();
                        teams.Add(new AeTeam
                        {
                            AlternativeEvaluation = this,
                            Club = group.Key as Club ?? members.Select(m => m.Club ?? m.Competitor?.Club).FirstOrDefault(),
                            ClubOrder = i + 1,
                            SingleEntries = members,
                            Entries = new List<MultiEntry>(),
                            Timelines = members.SelectMany(m => m.Timelines).ToList()
                        });
                    }
                }
            }
            else
            {
                var entries = CandidateMultiEntries(round).Where(me => TeamKey(me) != null);
                foreach (var group in entries.GroupBy(TeamKey))
                {
                    // Entries with a fail state sort as -1 points, so they end up at the back,
                    // behind all scored entries.
                    var ordered = group.OrderByDescending(me => me.HasFailState() ? -1 : me.getMultiPoints()).ToList();
                    int count = OnlyOneTeam ? 1 : Math.Max(1, (int)Math.Ceiling(ordered.Count / (double)size));
                    if (Relays.HasValue && Relays.Value > 0) count = Math.Min(count, Relays.Value);
                    for (int i = 0; i < count; i++)
                    {
                        // Multi-entry teams are always cut into chunks of size, so with
                        // OnlyOneTeam the team holds only the first size entries.
                        var members = ordered.Skip(i * size).Take(size).ToList();
                        teams.Add(new AeTeam
                        {
                            AlternativeEvaluation = this,
                            Club = group.Key as Club ?? members.Select(m => m.Club ?? m.Competitor?.Club).FirstOrDefault(),
                            ClubOrder = i + 1,
                            Entries = members,
                            SingleEntries = new List<SingleEntry>(),
                            Timelines = new List<Timeline>()
                        });
                    }
                }
            }
            return teams;
        }

        /// <summary>
        /// Sums each team's points (AeTeam.sumPoints) and ranks the teams: time and rank sums
        /// ascending, points descending; equal sums share the rank. A team with fewer counted
        /// members than Members is incomplete: it gets no points and is ranked after the others.
        /// </summary>
        public List<AeTeam> CalcAePointsAndRanks(List<AeTeam> teams)
        {
            if (teams == null) return new List<AeTeam>();
            foreach (var team in teams)
            {
                // Counted members are the team's CountedSingleEntries for time evaluations or
                // teams without multi entries; otherwise they are its multi entries without a fail
                // state.
                int counted = IsTimeEvaluation || team.Entries == null || !team.Entries.Any()
                    ? team.CountedSingleEntries.Count()
                    : team.Entries.Count(me => !me.HasFailState());
                // A team is complete only with at least Members counted members (at least one).
                // Incomplete teams keep null points and no sumPoints total.
                team.NullablePoints = counted >= Math.Max(1, Members) ? team.sumPoints() : (double?)null;
            }
            // Only time evaluations rank ascending; every other evaluation ranks the highest total
            // first.
            bool ascending = IsTimeEvaluation;
            var complete = teams.Where(t => t.NullablePoints.HasValue).ToList();
            var ordered = ascending ? complete.OrderBy(t => t.Points).ToList() : complete.OrderByDescending(t => t.Points).ToList();
            AssignRanks(ordered, t => t.Points, ascending, (t, r) => t.Rank = r);
            // Incomplete teams get consecutive places after the complete ones in their input
            // order, and each is marked as not rank-secured.
            int last = ordered.Count;
            foreach (var t in teams.Where(t => !t.NullablePoints.HasValue))
            {
                t.Rank = ++last;
                t.RankSecured = false;
            }
            // The result lists complete teams in ranking order first, then the incomplete ones.
            return ordered.Concat(teams.Where(t => !t.NullablePoints.HasValue)).ToList();
        }
        #endregion

        /// <summary>
        /// Standard competition ranking (1, 2, 2, 4) of the given items by value.
        /// </summary>
        private static void AssignRanks<T>(List<T> items, Func<T, double> value, bool ascending, Action<T, int> setRank)
        {
            // Items are sorted here, so callers need not pass them in order. Values are compared
            // with exact double equality.
            var ordered = ascending ? items.OrderBy(value).ToList() : items.OrderByDescending(value).ToList();
            for (int i = 0; i < ordered.Count; i++)
            {
                int rank = i + 1;
                // For example, ascending values 10, 12, 12 and 15 get ranks 1, 2, 2 and 4. For the
                // second 12 the walk back stops at the first 12 and gives rank 2; the 15 keeps
                // rank i + 1 = 4.
                if (i > 0 && value(ordered[i]) == value(ordered[i - 1]))
                {
                    // shares the previous rank: find it by walking back
                    int j = i - 1;
                    while (j > 0 && value(ordered[j - 1]) == value(ordered[i])) j--;
                    rank = j + 1;
                }
                setRank(ordered[i], rank);
            }
        }

        /// <summary>
        /// Adds this evaluation to its serie, its competition, and each class and event;
        /// AddIfNotExists lets the method run repeatedly without duplicates.
        /// </summary>
        public override void UpdateNavigation()
        {
            Serie?.AlternativeEvaluations.AddIfNotExists(this);
            Competition?.AlternativeEvaluations.AddIfNotExists(this);
            foreach (var c in Classes) c.AlternativeEvaluations.AddIfNotExists(this);
            foreach (var e in Events) e.AlternativeEvaluations.AddIfNotExists(this);
        }

        /// <summary>
        /// Detaches this evaluation from every related collection and link list, iterating over
        /// copies of each list, then clears Competition and Serie; it always returns true.
        /// </summary>
        public override bool DeleteNavigations()
        {
            foreach (var c in Classes.ToList()) c.AlternativeEvaluations.Remove(this);
            foreach (var e in Events.ToList()) e.AlternativeEvaluations.Remove(this);
            foreach (var p in AeParents.ToList()) p.AeChildren.Remove(this);
            foreach (var c in AeChildren.ToList()) c.AeParents.Remove(this);
            foreach (var g in Groups.ToList()) g.Evaluations.Remove(this);
            foreach (var v in Values.ToList()) v.DeleteNavigations();
            foreach (var l in SingleEntries.ToList()) l.DeleteNavigations();
            foreach (var l in MultiEntries.ToList()) l.DeleteNavigations();
            foreach (var l in AeTeams.ToList()) l.DeleteNavigations();
            Competition?.AlternativeEvaluations.Remove(this);
            Competition = null;
            Serie?.AlternativeEvaluations.Remove(this);
            Serie = null;
            return true;
        }

        public override string ToString() => Name;
    }
}
