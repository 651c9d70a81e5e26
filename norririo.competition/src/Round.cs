/*
 * Models one round of an athletics event as a persisted entity that raises change notifications,
 * and holds most of the round's ranking and qualification logic. Entries are placed into heat
 * groups, squads and timeslots. RecalcOnUpdate sends single events to RecalcOnSingleUpdate, which
 * sets round ranks, then qualification marks, then team-helper ranks, and then recalculates parent
 * multi or team events. Multi and team events go to CalculateMultiPointsAndRanks instead. Some
 * settings fall back to the previous round or to the event when the round sets none, and
 * PreviousRound and NextRound come from the event's ordered round list. GetRoundDataForNetwork
 * gathers the round's entity graph for transfer to other clients, and DeleteNavigations takes that
 * graph apart.
 */
using MoreLinq;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using norririo.competition.Comparer;
using norririo.competition.Helper;
using norririo.competition.StartlistModes;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Annotations;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using BrivaTo2.LinkObjects.Enums;
using WPFLocalizeExtension.Extensions;
using BRARETEC;
using BRARETEC.Core.Comparer;
using EventType = Dradetra.Athletics.Enums.EventType;

namespace norririo.competition
{
    /// <summary>
    /// Round entity stored in the Rounds table. Clone copies only its scheduling and qualification
    /// settings, not its entries, heats, squads or timeslots.
    /// </summary>
    [Serializable]
    [Table("Rounds")]
    public class Round : EntityBase, ICloneable
    {
        
        private int _actualEditing;        
        /// <summary>
        /// Qualifiers per heat by place. setQualificationFlags gives Q to entries whose group rank
        /// is at or below this number.
        /// </summary>
        private int _bestofheat;
        private Guid _currentClient;
        private DateTime _date;
        /// <summary>
        /// Total number of qualifiers in run events, heat places included. setQualificationFlags
        /// subtracts the Q places from it to get the number of extra qualifiers by time, and
        /// TooManyQualified compares the count of qualified entries against it.
        /// </summary>
        private int _fastest;
        private ObservableList<HeatGroup> _heatGroups;
        private bool _isinactive;
        private bool _locked;
        /// <summary>
        /// Target number of qualifiers for non-run events. Entries that reach _min_value take Q
        /// first, and the rest of the slots are filled with q in round-rank order.
        /// </summary>
        private int _min_competitors;
        private double _min_value;
        private string _name;
        private string _short;
        /// <summary>
        /// Start-list overrides. Null means "not set here", and the getter then takes the previous
        /// round's value.
        /// </summary>
        private bool? _startlist_FreeInnerlane;
        private HeatOrder? _startlist_Heatorder;
        private IStartlistMode _startlist_Mode;
        /// <summary>
        /// Null means the round uses the event's set mode (see EffectiveSetMode). Once entries are
        /// placed, the public setter refuses to change it.
        /// </summary>
        private SetMode? _setmode;
        private RoundState _state;
        private int _tries;
        private RoundType _type;
        private string _validComment;
        private int _validType;
        /// <summary>
        /// Comparer created on first use by the ranking methods. It is kept out of binary and JSON
        /// serialization.
        /// </summary>
        [NonSerialized] [JsonIgnore] private ResultListComparer rlc;
        /// <summary>
        /// Tick counts that back EndTime and Time, so both are persisted as plain long values.
        /// </summary>
        private long _endTimeSerialize;
        private long _timeSerialize;
        /// <summary>
        /// Backing field for CountedTries. The setter never lets it drop below 1.
        /// </summary>
        private int _countedTries;

        /// <summary>
        /// Recomputes every real entry's intermediate legs, then ranks the legs across all entries,
        /// one group per Round value of the leg. Within a group, legs are ordered by ascending time
        /// and numbered 1, 2, 3… with no shared ranks, so equal times get consecutive ranks in sort
        /// order. Legs with Time 0 or below get no new rank. Example: times 31.2, 30.8 and 0 in one
        /// group give ranks 2 and 1 to the first two, and the zero leg is left untouched.
        /// </summary>
        public void CalculateLegs()
        {
            RealCompetingSingleEntries.ForEach(g =>
            {
                g.IntermediateLegs = g.CalculateLegs();
            });
            var legs = RealCompetingSingleEntries
                .Where(r => r.IntermediateLegs != null)
                .SelectMany(r => r.IntermediateLegs)
                .ToList();
            // No entry produced any leg, so there is nothing to rank.
            if (legs == null||!legs.Any())
                return;
            // Legs are grouped by their Round value and processed in ascending key order. Each
            // group is ranked on its own.
            var orderedRoundsLegs = legs

                .GroupBy(l => l.Round)
                .OrderBy(r => r.Key)
                .ToList();

            foreach (var roundLegs in orderedRoundsLegs)
            {
                var ranking = roundLegs
                    .Where(s => s.Time > 0)
                    .OrderBy(l => l.Time);
                var currentPlace = 1;
                foreach (var intermediateLeg in ranking)
                {
                    intermediateLeg.Rank = currentPlace++;
                }
            }
        }

        /// <summary>
        /// Result of one club in the club endurance cup. It holds the club's members, the club team
        /// from the quick ranking at each split, and a rank taken from the furthest split where
        /// that team has points and a secured rank.
        /// </summary>
        public class ClubCupResult
        {
            public Club Club { get; set; }
            public List<CupClubMember> Members { get; set; }
            public List<ValueTuple<IntermediateTime, AeTeam>> SplitData { get; set; }
            public List<CupIntermediate> Intermediates { get; set; }
            /// <summary>
            /// Furthest split by distance whose team has points above zero and RankSecured. If no
            /// split qualifies, this is the default tuple, whose items are both null.
            /// </summary>
            public (IntermediateTime, AeTeam) HighestSplitWithResult => SplitData.OrderBy(c => c.Item1.Distance)
                .LastOrDefault(r => r.Item2.NullablePoints > 0 && r.Item2.RankSecured);
            public AeTeam HighestSplitAeTeam { get; set; }
            public IntermediateTime HighestSplitIntermediateTime { get; set; }
            /// <summary>
            /// Rank is null for clubs without points at their highest split. RankOrder is always
            /// the 1-based position in the final ordering.
            /// </summary>
            public int? Rank { get; set; }
            public int RankOrder { get; set; }
        }

        /// <summary>
        /// One split of one club: the club's team at that intermediate time and its members ordered
        /// by timeline rank.
        /// </summary>
        public class CupIntermediate
        {
            public IntermediateTime Intermediate { get; set; }
            public AeTeam AeTeam { get; set; }
            public List<CupClubMember> Members { get; set; }
        }

        /// <summary>
        /// Order is the 0-based position within the club at one split. Counted is true for the
        /// first configured number of members that have a timeline rank.
        /// </summary>
        public class CupClubMember
        {
            public int Order { get; set; }
            public SingleEntry SingleEntry { get; set; }
            public Timeline Timeline { get; set; }
            public bool Counted { get; set; }
        }


        /// <summary>
        /// Builds the endurance cup club results from the Club endurance evaluation. It returns
        /// null if the event has no such evaluation.
        /// </summary>
        public List<ClubCupResult> GenerateEnduranceCupRaceResults()
        {
            var round = this;
            // With no alternative evaluation at all, there is no cup to compute.
            if (!round.Event.AlternativeEvaluations.Any())
                return null;
            // Only the first Club evaluation of type Endurance_Event_Competition is used.
            var aeCupConfig = round.Event.AlternativeEvaluations.FirstOrDefault(a =>
                a.Key == EvaluationKeyType.Club && a.Type == EvaluationType.Endurance_Event_Competition);

            if (aeCupConfig == null)
                return null;
            // The quick ranking for each intermediate time, in ascending distance, is computed
            // once here and shared by all clubs below.
            var quickRanking = new List<(IntermediateTime, List<AeTeam>)>();
            foreach (var intermediateTime in round.Event.IntermediateTimes.OrderBy(i => i.Distance))
            {
                var result = aeCupConfig.GetEnduranceQuickRanking(intermediateTime, round.RealCompetingSingleEntries);
                quickRanking.Add((intermediateTime, result));
            }
            var results = new List<ClubCupResult>();
            // One result per distinct club among the real entries. Team-calc helper entries never
            // create a club result.
            foreach (var club in round.RealCompetingSingleEntries.Select(s => s.Competitor.Club).Distinct().ToList())
            {
                // For each split, takes this club's team from that split's ranking. Splits where
                // the club has no team are dropped, so SplitData can be shorter than the
                // intermediate list.
                var splitData = quickRanking.Select(tuple => new { IntermediateTime = tuple.Item1, AeTeam = tuple.Item2.FirstOrDefault(aeTeam => aeTeam.Club == club) })
                    .Where(x => x.AeTeam != null).Select(x => (x.IntermediateTime, x.AeTeam)).ToList();

                var result = new ClubCupResult { Club = club, SplitData = splitData };
                result.Members = new List<CupClubMember>();
                // Members lists every real entry of the club, whether or not it appears at any
                // split.
                foreach (var singleEntry in round.RealCompetingSingleEntries.Where(r => r.Competitor.Club == club))
                {
                    var entry = new CupClubMember { SingleEntry = singleEntry };
                    result.Members.Add(entry);
                }
                var lastSplitWithResult = result.HighestSplitWithResult;
                // Item2 is null when no split has points and a secured rank. The highest-split
                // fields then stay null, which ranks the club last later on.
                if (lastSplitWithResult.Item2!=null)
                {
                    result.HighestSplitAeTeam = lastSplitWithResult.Item2;
                    result.HighestSplitIntermediateTime = lastSplitWithResult.Item1;
                }


                result.Intermediates = new List<CupIntermediate>();
                // Each split the club has, in distance order, becomes one CupIntermediate with its
                // own ordered member list.
                foreach (var interTuple in splitData.Where(c => c.Item2 != null).OrderBy(c => c.Item1.Distance))
                {
                    var interm = new CupIntermediate();
                    result.Intermediates.Add(interm);
                    interm.Intermediate = interTuple.Item1;
                    interm.AeTeam = interTuple.Item2;
                    interm.Members = new List<CupClubMember>();

                    // Team members that have a timeline at this split, best timeline rank first. A
                    // missing rank sorts as int.MaxValue, so unranked members come last.
                    var ranking = interTuple.Item2.SingleEntries.Select(singleEntry => new { SingleEntry = singleEntry, Timeline = singleEntry.Timelines.FirstOrDefault(t => t.IntermediateTime == interTuple.Item1) }).Where(x => x.Timeline != null).OrderBy(x => x.Timeline.Rank.GetValueOrDefault(int.MaxValue)).ToList();
                    for (int i = 0; i < ranking.Count; i++)
                    {
                        var singleEntryTimelineTuple = ranking[i];
                        var interTeam = new CupClubMember() { SingleEntry = singleEntryTimelineTuple.SingleEntry, Timeline = singleEntryTimelineTuple.Timeline, Order = i };
                        interTeam.Counted = false;
                        // Only positions below aeCupConfig.Members count, and only if they hold a
                        // rank. Example with Members 3 and timeline ranks 2, 5, null: after
                        // sorting, the first two are counted and the unranked third is not.
                        if (i < aeCupConfig.Members && singleEntryTimelineTuple.Timeline.Rank != null)
                            interTeam.Counted = true;
                        interm.Members.Add(interTeam);
                    }


                }



                results.Add(result);
            }
            // Clubs with a result split come first, then a further split (larger distance) before
            // a shorter one, then a better team rank at that split. Index() pairs each club with
            // its 0-based position in this order.
            foreach (var keyValue in results.OrderBy(r=>r.HighestSplitIntermediateTime==null).ThenByDescending(r=>r.HighestSplitIntermediateTime?.Distance).ThenBy(r=>r.HighestSplitAeTeam?.Rank).Index())
            {
                // RankOrder is always given. Rank is given only when the highest-split team has
                // points, so clubs without any sorted to the end get a RankOrder but a null Rank.
                keyValue.Value.RankOrder = keyValue.Key + 1;
                if (keyValue.Value.HighestSplitAeTeam != null && keyValue.Value.HighestSplitAeTeam.NullablePoints.HasValue)
                    keyValue.Value.Rank = keyValue.Value.RankOrder;
                else
                    keyValue.Value.Rank = null;
            }
            
            return results;
        }

        public virtual Serie Serie { get; set; }

        /// <summary>
        /// Compares by reference with the event's LastRound. Without an event the result is false.
        /// </summary>
        public bool IsLastRound => Event?.LastRound == this;

        public bool IsFirstRound => Event?.FirstRound == this;

        public int Id { get; set; }
        public ObservableList<SingleEntry> SingleEntries { get; set; }
        public ObservableList<MultiEntry> MultiEntries { get; set; }
        public ObservableList<Timeslot> Timeslots { get; set; }
        
        /// <summary>
        /// Kept in the entity's generic key/value store instead of its own column or JSON property,
        /// as are RankOfInterest, ExtraNames and OfficialTimestamp.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public bool Protest
        {
            get => RetrieveGenericStoreItemBool("Protest");
            set => UpsertGenericStoreItem(value, "Protest");
        }

        [NotMapped]
        [JsonIgnore]
        public RankType RankOfInterest
        {
            // Falls back to GroupRank when nothing is stored.
            get => RetrieveGenericStoreItem<RankType?>("RankOfInterest") ?? RankType.GroupRank;
            set => UpsertGenericStoreItem(value, "RankOfInterest");
        }

        [NotMapped]
        [JsonIgnore]
        public ExtraNames ExtraNames
        {
            get => RetrieveGenericStoreItem<ExtraNames>("ExtraNames");
            set => UpsertGenericStoreItem(value, "ExtraNames");
        }

        /// <summary>
        /// Fills the round's display-name variants (print, two TV graphics, full and display board)
        /// from the event's names and an English round name. With force, every variant is
        /// overwritten. Without it, only variants whose Name is blank are filled. The result is
        /// written back through the ExtraNames setter, which stores it.
        /// </summary>
        public void EnsureExtraNames(bool force)
        {
            // Works on the stored object if there is one, otherwise on a new one. Each missing
            // part is created so the name blocks below can write into it.
            ExtraNames extraName = ExtraNames ?? new ExtraNames();
            if (extraName.Print == null)
                extraName.Print = new ExtraName();
            if (extraName.TVGfx == null)
                extraName.TVGfx = new ExtraName();
            if (extraName.DradeZa_TVGfx == null)
                extraName.DradeZa_TVGfx = new ExtraName();
            if (extraName.Full == null)
                extraName.Full = new ExtraName();
            if (extraName.DisplayBoard == null)
                extraName.DisplayBoard = new ExtraName();

            // The event's names are ensured first because the Print, Full and DisplayBoard names
            // below are built from Event.ExtraNames.
            Event.EnsureExtraNames(force);
            string roundName = Name;
            // Known German round names are mapped to English labels. Any other name passes through
            // unchanged; for example "Finale" becomes "Final", while "Halbfinale" stays as it is.
            switch (roundName)
            {
                case "Vorläufe": roundName = "Heats";
                    break;
                case "Finale": roundName = "Final";
                    break;
                case "Zeitläufe": roundName = "Timed Heats";
                    break;
                case "AB-Finale":  roundName = "AB-Final";
                    break;
                case "Qualifikation":  roundName = "Qualification";
                    break;
                case "Vor/Endkampf":  roundName = "Final";
                    break;
            }
            // The non-short-circuit | evaluates both operands. For bool operands it gives the same
            // result as ||.
            if (string.IsNullOrWhiteSpace(extraName.Print.Name) | force)
            {
                extraName.Print.Name = roundName;
                extraName.Print.ShortName = roundName;
                extraName.Print.LongName = Event.ExtraNames.Print.LongName + " " + roundName;
            }

            if (string.IsNullOrWhiteSpace(extraName.TVGfx.Name) | force)
            {
                // The TV graphics name is upper-cased, so "Heats" becomes "HEATS".
                extraName.TVGfx.Name = roundName.ToUpperInvariant();
                extraName.TVGfx.LongName = roundName.ToUpperInvariant();
                // Short letter by round type: qualification, preliminary, timed and pre-end rounds
                // get R, intermediate heats get SF, and finals get F. Any other RoundType throws
                // ArgumentOutOfRangeException, so a new round type must be added to this switch
                // and to the second one below.
                string letter = "F";
                switch (Type)
                {
                    case RoundType.Tech_Qualification:
                        letter = "R";
                        break;
                    case RoundType.Run_PreliminaryHeats:
                        letter = "R";
                        break;
                    case RoundType.Run_IntermediateHeats:
                        letter = "SF";
                        break;
                    case RoundType.Run_TimedHeats:
                        letter = "R";
                        break;
                    case RoundType.Tech_PreEndRound:
                        letter = "R";
                        break;
                    case RoundType.Final:
                        letter = "F";
                        break;
                    case RoundType.Run_ABFinal:
                        letter = "F";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                extraName.TVGfx.ShortName = letter;
            }

            // Same as the TV graphics block above, but keeps the round name's case.
            if (string.IsNullOrWhiteSpace(extraName.DradeZa_TVGfx.Name) | force)
            {
                extraName.DradeZa_TVGfx.Name = roundName;
                extraName.DradeZa_TVGfx.LongName = roundName;
                string letter = "F";
                switch (Type)
                {
                    case RoundType.Tech_Qualification:
                        letter = "R";
                        break;
                    case RoundType.Run_PreliminaryHeats:
                        letter = "R";
                        break;
                    case RoundType.Run_IntermediateHeats:
                        letter = "SF";
                        break;
                    case RoundType.Run_TimedHeats:
                        letter = "R";
                        break;
                    case RoundType.Tech_PreEndRound:
                        letter = "R";
                        break;
                    case RoundType.Final:
                        letter = "F";
                        break;
                    case RoundType.Run_ABFinal:
                        letter = "F";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                extraName.DradeZa_TVGfx.ShortName = letter;
            }

            // Full names put the event's full names in front. If the event has no full name, the
            // null concatenates as an empty string and the result starts with a space, for example
            // " Final".
            if (string.IsNullOrWhiteSpace(extraName.Full.Name) | force)
            {
                extraName.Full.Name = Event.ExtraNames?.Full?.Name + " " + roundName;
                extraName.Full.ShortName =  Event.ExtraNames?.Full?.ShortName + " " + roundName;
                extraName.Full.LongName =  Event.ExtraNames?.Full?.LongName + " " + roundName;
            }
            if (string.IsNullOrWhiteSpace(extraName.DisplayBoard.Name) | force)
            {
                extraName.DisplayBoard.Name = Event.ExtraNames?.Full?.Name + " " + roundName;
                // The display-board short name is the round name alone, without the event prefix.
                extraName.DisplayBoard.ShortName = roundName;
                extraName.DisplayBoard.LongName = Event.ExtraNames?.Full?.LongName + " " + roundName;
            }

            // Assigning through the property writes the updated names back into the generic store.
            ExtraNames = extraName;
        }

        /// <summary>
        /// A new list on every access, sorted by time and then by name.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public List<Timeslot> OrderedTimeslots => Timeslots.OrderBy(t => t.Time).ThenBy(t => t.Name).ToList();

        /// <summary>
        /// All entries except team-calc helpers. This builds a new list on every access, so each
        /// use in the ranking methods filters again.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public List<SingleEntry> RealCompetingSingleEntries => SingleEntries.Where(se => !se.IsTeamCalcHelper).ToList();

        /// <summary>
        /// The complement of RealCompetingSingleEntries: only the helper entries used for team
        /// calculations.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public List<SingleEntry> TeamCalcHelperSingleEntries => SingleEntries.Where(se => se.IsTeamCalcHelper).ToList();
        

        public int ValidType
        {
            get => _validType;
            set => SetProperty(ref _validType, value);

        }

        public string ValidComment
        {
            get => _validComment;
            set => SetProperty(ref _validComment, value);

        }

        /// <summary>
        /// Derived from the event's round index plus one, or 0 without an event. The setter ignores
        /// the value and only raises a change notification.
        /// </summary>
        [Obsolete]
        public int Order
        {
            get => Event != null ? Event.getRoundIndex(this) + 1 : 0;
            set => Notify(nameof(Order));
        }

        /// <summary>
        /// Vertical-jump heights of all heat groups. Regular heights come first, one per value in
        /// ascending order. Jump-off heights follow, one per value in their Order. Other event
        /// types, or a round without heat groups, give an empty list. Example: regular 1.50 and
        /// 1.55 in two groups plus a jump-off at 1.55 give 1.50, 1.55, then the jump-off 1.55.
        /// </summary>
        public List<Height> GetRoundHeights()
        {
            if (HeatGroups == null || HeatGroups.Count == 0)
                return new List<Height>();
            if (Event.Type != EventType.VerticalJump)
                return new List<Height>();

            // DistinctBy keeps the first height met for each value, taken in heat-group order,
            // before sorting.
            List<Height> regularHeights = HeatGroups.SelectMany(hg => hg.Heights).Where(h => h.IsJumpOff == false)
                .DistinctBy(h => h.Value).OrderBy(h => h.Value).ThenBy(h => h.Order).ToList();
            List<Height> jumpOffHeights = HeatGroups.SelectMany(hg => hg.Heights).Where(h => h.IsJumpOff).DistinctBy(h => h.Value)
                .OrderBy(h => h.Order).ToList();
            List<Height> allHeights = new List<Height>();
            allHeights.AddRange(regularHeights);
            allHeights.AddRange(jumpOffHeights);
            return allHeights;
        }

        public bool HasTimeslots => Timeslots.Any();

        /// <summary>
        /// Returns this round's own value if it has one, otherwise the previous round's value,
        /// which can in turn come from its own previous round. Null when no round in the chain sets
        /// it.
        /// </summary>
        public bool? Startlist_FreeInnerlane
        {
            get
            {
                if (_startlist_FreeInnerlane.HasValue)
                    return _startlist_FreeInnerlane;
                if (PreviousRound != null)
                    return PreviousRound.Startlist_FreeInnerlane;
                return null;
            }
            set => _startlist_FreeInnerlane = value;
        }

        public IStartlistMode Startlist_Mode
        {
            get
            {
                if (_startlist_FreeInnerlane.HasValue)
                    return _startlist_Mode;
                if (PreviousRound != null)
                    return PreviousRound.Startlist_Mode;
                return null;
            }
            set => _startlist_Mode = value;
        }

        public HeatOrder? Startlist_Heatorder
        {
            get
            {
                if (_startlist_FreeInnerlane.HasValue)
                    return _startlist_Heatorder;
                if (PreviousRound != null)
                    return PreviousRound.Startlist_Heatorder;
                return null;
            }
            set => _startlist_Heatorder = value;
        }

        public ObservableList<HeatGroup> HeatGroups
        {
            get => _heatGroups;
            set => SetProperty(ref _heatGroups, value);
        }

        public ObservableList<RoundSquad> RoundSquads { get; set; }
        public Event Event { get; set; }

        /// <summary>
        /// The neighbour in Event.GetRoundsOrdered(). Null without an event, when the event has a
        /// single round, or when this round is first.
        /// </summary>
        public Round PreviousRound
        {
            get
            {
                if (Event == null)
                    return null;
                if (Event.Rounds.Count <= 1)
                    return null;
                var roundsOrdered = Event.GetRoundsOrdered();
                int indexOf = roundsOrdered.IndexOf(this);
                if (indexOf > 0)
                    return roundsOrdered[indexOf - 1];
                return null;
            }
        }

        /// <summary>
        /// The following round in the event's ordered list, or null when this round is the last
        /// one.
        /// </summary>
        public Round NextRound
        {
            get
            {
                if(Event == null)
                    return null;
                if (Event.Rounds.Count <= 1)
                    return null;
                var roundsOrdered = Event.GetRoundsOrdered();
                int indexOf = roundsOrdered.IndexOf(this);
                if (indexOf < roundsOrdered.Count - 1)
                    return roundsOrdered[indexOf + 1];
                return null;
            }
        }

        public int ActualEditing
        {
            get { return _actualEditing; }
            set { _actualEditing = value; }
        }

        [NotMapped]
        [JsonIgnore]
        public Guid CurrentClient
        {
            get => _currentClient;
            set => SetProperty(ref _currentClient, value);
        }

        [NotMapped]
        [JsonIgnore]
        public List<Class> Classes
        {
            get
            {
                if (Event == null)
                    return null;
                return Event.Classes;
            }
        }

        /// <summary>
        /// Run events show the average as a time string. Other events use the fixed-point "F"
        /// format.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public string AverageString
        {
            get
            {
                if (Event == null)
                    return "";
                if (Event.Type.isRun())
                {
                    return Average.GetTimeNormalString();
                }

                return Average.ToString("F");
            }
        }

        /// <summary>
        /// Mean of the entries' Average values, counting only entries whose Average is above zero.
        /// Example: 10.2, 0 and 10.6 give (10.2 + 10.6) / 2 = 10.4. With no positive value the
        /// result is 0.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public double Average
        {
            get
            {
                double avg = 0;
                int count = 0;
                List<SingleEntry> list;
                lock (RealCompetingSingleEntries)
                {
                    list = new List<SingleEntry>(RealCompetingSingleEntries);
                }

                foreach (SingleEntry se in list)
                {
                    if (se.Average > 0)
                    {
                        count++;
                        avg += se.Average;
                    }
                }

                if (count > 0)
                    return avg / count;
                return 0;
            }
        }

        /// <summary>
        /// Traffic-light status for qualification. It starts green. For run events it turns red
        /// when TooManyQualified is true, and yellow when fewer qualifiers are counted than Fastest
        /// while some placed entries are not yet counted.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public UiHelper.ExecutionStatus QualificationStatus
        {
            get
            {
                UiHelper.ExecutionStatus estat = new UiHelper.ExecutionStatus();
                estat.Color = Helper.NorririoBrushes.OK_Green;
                estat.Text = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:execution_qcount_ok", null, null);
                estat.ExecutionStatusFlags = UiHelper.ExecutionStatusFlags.OK;
                // Qualification is reported OK while any squad or timeslot is still at
                // InProgress or earlier.
                if (RoundSquads.Any() && RoundSquads.Any(r => r.State <= RoundState.InProgress))
                    return estat;
                if (Timeslots.Any() && Timeslots.Any(r => r.State <= RoundState.InProgress))
                    return estat;
                if(Event.Type.isRun())
                    if (TooManyQualified)
                    {
                        estat.Color = Helper.NorririoBrushes.Problem_Red;
                        estat.Text = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:execution_toomuchq", null, null);
                        estat.ExecutionStatusFlags = UiHelper.ExecutionStatusFlags.Quali_TooMuchQ;
                    }
                    else{
                        // Stays green when every placed or wildcard entry already counts as
                        // qualified. Example with Fastest 8: 6 placed entries that are all
                        // qualified stay green, while 10 placed entries with 6 qualified give
                        // yellow.
                        var anzqs = CountedQs;
                        if (anzqs != RealCompetingSingleEntries.Count(e => e.HeatGroup != null||e.Wildcard)
                            && anzqs < Fastest)
                        {
                            estat.Color = Helper.NorririoBrushes.Warning_Yellow;
                            estat.Text = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:execution_notenoughq", null, null);
                            estat.ExecutionStatusFlags = UiHelper.ExecutionStatusFlags.Quali_NotEnoughQ;
                        }
                    }
                return estat;
            }
            // The setter ignores the value and only raises the notification, so bindings read the
            // status again.
            set => Notify("QualificationStatus");
        }

        /// <summary>
        /// Counts placed entries that still lack results and shows a yellow warning with that
        /// count. For run events it also turns red when too many are qualified, appending that text
        /// to an existing warning.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public UiHelper.ExecutionStatus ExecutionStatus
        {
            get
            {
                UiHelper.ExecutionStatus estat = new UiHelper.ExecutionStatus();
                estat.Color = Helper.NorririoBrushes.OK_Green;
                estat.Text = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:execution_done", null, null);
                bool alreadyProblem = false;

                List<SingleEntry> list;
                lock (SingleEntries)
                {
                    list = new List<SingleEntry>(SingleEntries);
                }

                int anz = 0;
                // In vertical jump, remaining attempts are compared with 3, or with the round's
                // Tries for KiLa events.
                int currentTries = 3;
                if (Event.IsKiLaEvent)
                {
                    currentTries = this.Tries;
                }

                foreach (SingleEntry e in list)
                {
                    if (!e.HasFailState() && e.HeatGroup != null)
                    {
                        if (Event.Type == EventType.VerticalJump && Event.Competition.DetailedExecution)
                        {
                            // A vertical-jump entry counts as open when remainingXcountCurrent is
                            // below the try limit, it has not given up, and it is not already
                            // marked Q in a qualification round.
                            if (e.remainingXcountCurrent() < currentTries && !e.HasGivenUp() && (Type!=RoundType.Tech_Qualification||!e.Qualification.Contains("Q")))
                            {
                                anz++;

                            }
                        }
                        else
                        {
                            // For other types, an entry counts as open while none of its input
                            // results is non-zero.
                            if (!e.InputResults.Any(r => r.Value != 0))
                                anz++;
                        }
                    }
                }
                if (anz > 0)
                {
                    alreadyProblem = true;
                    estat.Color = Helper.NorririoBrushes.Warning_Yellow;
                    estat.Text = String.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:execution_missingresults", null, null), anz);
                }
                if (Event.Type.isRun())
                {
                    if (TooManyQualified)
                    {
                        estat.Color = Helper.NorririoBrushes.Problem_Red;
                        if (alreadyProblem)
                        {
                            estat.Text = estat.Text + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:ui:execution_and_toomuchq", null, null);
                        }
                        else
                        {
                            estat.Text = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:execution_toomuchq", null, null);
                        }
                        alreadyProblem = true;
                    }
                    // QualificationStatus depends on TooManyQualified too, so it is refreshed
                    // whenever this status is read for a run event.
                    Notify(nameof(QualificationStatus));
                }
                return estat;
            }
            set => Notify("ExecutionStatus");
        }

        /// <summary>
        /// Placed entries whose mark contains q in any case, plus every wildcard even if unplaced.
        /// Because &amp;&amp; binds tighter than ||, the wildcard test stands alone.
        /// </summary>
        public int CountedQs => SingleEntries.Count(e => e.HeatGroup != null && e.Qualification != null && e.Qualification.ToLower().Contains("q") || e.Wildcard);
        /// <summary>
        /// Placed entries marked qJ or qR, case-insensitive. These extra qualifiers raise the limit
        /// in TooManyQualified.
        /// </summary>
        public int ExtraQualifiedCount => SingleEntries.Count(e => e.HeatGroup != null && IsExtraQualifier(e.Qualification));
        /// <summary>
        /// Example: Fastest 8, one qR entry and 10 counted qualifiers give 10 &gt; 8 + 1, so the
        /// result is true.
        /// </summary>
        public bool TooManyQualified => CountedQs > Fastest + ExtraQualifiedCount;

        private static bool IsExtraQualifier(string qualification)
        {
            return string.Equals(qualification, "qJ", StringComparison.OrdinalIgnoreCase)
                || string.Equals(qualification, "qR", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// hh in a TimeSpan format is the hours part (0–23). The colon must be escaped in custom
        /// TimeSpan formats.
        /// </summary>
        public string PrintDialogName =>
            Date.ToString("dd.MM.yyyy") + " " + Time.ToString("hh\\:mm") + " " + ToString();

        public string ClassesString => Event.getClassesString(false, false);

        [NotMapped]
        [JsonIgnore]
        public string NameAndTime => Event.Name + " " + Name + " (" + Time.ToString("hh\\:mm") + ")";

        [NotMapped]
        [JsonIgnore]
        public string DateTimeWithRoundName => Date.ToString("dd.MM.yyyy") + " " + Time.ToString("hh\\:mm") + " - " + Name;

        /// <summary>
        /// Single entries when there are any, else multi entries, else null. Callers must handle
        /// null.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public IEnumerable<Entry> Entries
        {
            get
            {
                if (SingleEntries.Count > 0)
                {
                    return SingleEntries;
                }

                if (MultiEntries.Count > 0)
                {
                    return MultiEntries;
                }

                return null;
            }
        }

        /// <summary>
        /// Like Entries but based on RealCompetingSingleEntries, and it returns an empty list
        /// instead of null.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public IEnumerable<Entry> RealCompetingEntries
        {
            get
            {
                if (RealCompetingSingleEntries.Count > 0)
                {
                    return RealCompetingSingleEntries;
                }

                if (MultiEntries.Count > 0)
                {
                    return MultiEntries;
                }

                return new List<Entry>();
            }
        }

        [NotMapped]
        [JsonIgnore]
        public string NextRoundName
        {
            get
            {
                // Empty string when there is no next round, so bindings never receive null.
                string retval = "";
                var rd = NextRound;
                if (rd != null)
                {
                    retval = rd.NameAndTime;
                }

                return retval;
            }
        }

        [NotMapped]
        [JsonIgnore]
        public string PreviousRoundName
        {
            get
            {
                string retval = "";
                var rd = PreviousRound;
                if (rd != null)
                {
                    retval = rd.NameAndTime;
                }

                return retval;
            }
        }

        /// <summary>
        /// Creates the copy in the same Serie; the constructor already registers it in
        /// Serie.Rounds. The date, end time, counted tries, start-list settings and all entries and
        /// heat groups keep their constructor defaults or stay empty.
        /// </summary>
        public object Clone()
        {
            Round rd = new Round(Serie);
            rd.Name = Name;
            rd.Fastest = Fastest;
            rd.Locked = Locked;
            rd.MinValue = MinValue;
            rd.MinCompetitors = MinCompetitors;
            rd.BestofHeat = BestofHeat;
            rd.Order = Order;
            rd.Short = Short;
            rd.Time = Time;
            rd.Type = Type;
            rd.Tries = Tries;
            rd.SetMode = SetMode;
            return rd;
        }

        public SetMode? SetMode
        {
            get { return _setmode; }
            set
            {
                if (_setmode == value)
                    return;

                // Once any heat group holds entries, the change is refused. The stored value
                // stays, and the notifications make bound controls read the unchanged value again.
                if (HasPlacedEntries)
                {
                    Notify("SetMode");
                    Notify(nameof(HasSetModeOverride));
                    Notify(nameof(SetModeOverrideValue));
                    return;
                }

                // On a real change, the derived set-mode properties are refreshed as well.
                if (SetProperty(ref _setmode, value, "SetMode"))
                {
                    Notify(nameof(EffectiveSetMode));
                    Notify(nameof(HasSetModeOverride));
                    Notify(nameof(SetModeOverrideValue));
                }
            }
        }
        /// <summary>
        /// Applies a value received over the network without the placed-entries check, so every
        /// client ends up with the same setting.
        /// </summary>
        public void SetSetModeFromNetwork(SetMode? value)
        {
            if (SetProperty(ref _setmode, value, nameof(SetSetModeFromNetwork)))
            {
                Notify(nameof(EffectiveSetMode));
                Notify(nameof(HasSetModeOverride));
                Notify(nameof(SetModeOverrideValue));
            }
        }
        
        
        [NotMapped]
        [JsonIgnore]
        public bool HasPlacedEntries
        {
            get
            {
                // True as soon as one heat group has a non-null, non-empty Entries collection.
                if (HeatGroups != null)
                    return HeatGroups.Where(h=>h.Entries!=null).Any(h => h.Entries.Any());
                return false;
            }
        }

        [NotMapped]
        [JsonIgnore]
        public SetMode EffectiveSetMode
        {
            // Falls back from the round's own override to the event's mode, then to the enum's
            // default value.
            get { return _setmode ?? Event?.SetMode ?? default(Dradetra.Athletics.Enums.SetMode); }
        }

        [NotMapped]
        [JsonIgnore]
        public bool HasSetModeOverride
        {
            get => _setmode.HasValue;
            // Setting true pins the currently effective mode as the round's own override. Setting
            // false clears it so the event's mode applies. Both go through SetMode and its
            // placed-entries check.
            set => SetMode = value ? EffectiveSetMode : (SetMode?)null;
        }

        [NotMapped]
        [JsonIgnore]
        public SetMode SetModeOverrideValue
        {
            get => EffectiveSetMode;
            // Goes through SetMode as well, so it cannot change the mode once entries are placed.
            set => SetMode = value;
        }

        /// <summary>
        /// Collects this round and its related entities to send to other clients. Optional filters
        /// narrow heat groups and entries to one heat group, timeslot or squad. The round's squads,
        /// timeslots, heat groups with their weather, intermediate values and heights, the single
        /// entries with their multipoints, parent multi entries, records, timelines and relay
        /// members, and the multi entries with their children and records are appended in that
        /// order.
        /// </summary>
        public List<EntityBase> GetRoundDataForNetwork(HeatGroup hg = null, Timeslot ts = null, SquadStart sq = null)
        {
            var entsList = new List<EntityBase>();

            // With sq null, this finds a RoundSquad whose SquadStart is null, if there is one.
            RoundSquad rs = RoundSquads.FirstOrDefault(r => r.SquadStart == sq);
            if (rs != null) entsList.Add(rs);
            entsList.Add(this);

            if (RoundSquads != null)
            {
                // Without a squad filter, every squad start and its RoundSquad is added; with one,
                // only the matching RoundSquad.
                if (sq == null)
                {
                    foreach (RoundSquad trs in RoundSquads)
                    {
                        if(!entsList.Contains(trs.SquadStart))
                            entsList.Add(trs.SquadStart);
                        entsList.Add(trs);
                    }
                }
                else
                {
                    if (rs != null)
                    {
                        if(!entsList.Contains(rs.SquadStart))
                            entsList.Add(rs.SquadStart);
                        entsList.Add(rs);
                    }
                }
            }

            if (Timeslots != null)
            {
                if (ts == null)
                {
                    foreach (Timeslot t in Timeslots)
                    {
                        if (!entsList.Contains(t))
                            entsList.Add(t);
                    }
                }
                else
                {
                    entsList.Add(ts);
                }
            }

            if (HeatGroups != null)
            {
                // All given filters apply together. A heat group is kept only if it matches the
                // squad, the timeslot and the heat group passed in.
                var hgg = HeatGroups.ToList();
                if (sq != null)
                {
                    hgg = hgg.Where(h => h.Squad == sq).ToList();
                }

                if (ts != null)
                {
                    hgg = hgg.Where(h => h.Timeslot == ts).ToList();
                }

                if (hg != null)
                {
                    hgg = hgg.Where(h => h == hg).ToList();
                }

                foreach (var heatGroup in hgg)
                {
                    entsList.Add(heatGroup);

                    if (heatGroup.Startweather != null)
                        entsList.Add(heatGroup.Startweather);
                    if (heatGroup.Endweather != null)
                        entsList.Add(heatGroup.Endweather);
                    if (heatGroup.IntermediateTimeValues != null)
                    {
                        foreach (var inter in heatGroup.IntermediateTimeValues)
                        {
                            entsList.Add(inter);
                        }
                    }
                    if (heatGroup.Heights != null)
                    {
                        foreach (Height height in heatGroup.Heights)
                        {
                            entsList.Add(height);
                        }
                    }

                    
                }
            }

            if (SingleEntries != null)
            {
                List<SingleEntry> ses = SingleEntries.ToList();
                if (sq != null)
                {
                    ses = SingleEntries.Where(se => se.Squad == sq).ToList();
                }
                if (ts != null)
                {
                    ses = SingleEntries.Where(se => se.Timeslot == ts).ToList();
                }
                entsList.AddRange(ses);

                // Parent multipoints, records, timelines and relay members are gathered for every
                // single entry of the round, not only for the filtered ones.
                foreach (SingleEntry se in SingleEntries)
                {
                    foreach (MultiPoint mp in se.Parents)
                    {
                        if(!entsList.Contains(mp))
                            entsList.Add(mp);
                        if (mp.MultiEntry != null && !entsList.Contains(mp.MultiEntry))
                            entsList.Add(mp.MultiEntry);
                    }

                    foreach (Record rec in se.Records)
                    {
                        entsList.Add(rec);
                    }

                    foreach (Timeline timeline in se.Timelines)
                    {
                        entsList.Add(timeline);
                    }

                    foreach (RelayMember rm in se.RelayMembers)
                    {
                        entsList.Add(rm);
                    }
                }
            }
            

            if(MultiEntries != null)
            {
                List<MultiEntry> mes = MultiEntries.ToList();
                if (sq != null)
                {
                    mes = MultiEntries.Where(se => se.Squad == sq).ToList();
                }

                entsList.AddRange(mes);

                // For multi entries, children and records come only from the entries kept by the
                // squad filter.
                foreach (MultiEntry me in mes)
                {
                    foreach (MultiPoint mp in me.Children)
                    {
                        if (!entsList.Contains(mp))
                            entsList.Add(mp);
                    }

                    foreach (Record rec in me.Records)
                    {
                        entsList.Add(rec);
                    }
                }
            }

            return entsList;
        }

        /// <summary>
        /// Takes the round apart: each child collection has its items delete their own navigations
        /// and is then cleared, and finally the round removes itself from its Event and Serie and
        /// drops both references. Always returns true.
        /// </summary>
        public override bool DeleteNavigations()
        {
            if (SingleEntries != null)
            {
                // Items are visited from the last one backwards while the collection itself is
                // cleared only afterwards.
                foreach (SingleEntry se in SingleEntries.Reverse())
                {
                    se.DeleteNavigations();
                }

                SingleEntries.Clear();
            }

            if (MultiEntries != null)
            {
                foreach (MultiEntry me in MultiEntries.Reverse())
                {
                    me.DeleteNavigations();
                }

                MultiEntries.Clear();
                // Removes the handler the constructor attached, so the cleared collection no
                // longer calls back into this round.
                MultiEntries.CollectionChanged -= MultiEntries_CollectionChanged;
            }

            if (HeatGroups != null)
            {
                foreach (HeatGroup hg in HeatGroups.Reverse())
                {
                    hg.DeleteNavigations();
                }

                HeatGroups.Clear();
            }

            if (RoundSquads != null)
            {
                foreach (RoundSquad rs in RoundSquads.Reverse())
                {
                    rs.DeleteNavigations();
                }

                RoundSquads.Clear();
            }

            if (Timeslots != null)
            {
                foreach (Timeslot ts in Timeslots.Reverse())
                {
                    ts.DeleteNavigations();
                }

                Timeslots.Clear();
            }

            if (Event != null)
                Event.Rounds.Remove(this);
            Event = null;

            if (Serie != null)
                Serie.Rounds.Remove(this);
            Serie = null;

            return true;
        }

        /// <summary>
        /// Re-registers the round in its event's and series' Rounds lists, without adding
        /// duplicates.
        /// </summary>
        public override void UpdateNavigation()
        {
            if (Event != null)
                Event.Rounds.AddIfNotExists(this);
            if (Serie != null)
                Serie.Rounds.AddIfNotExists(this);
        }

        /// <summary>
        /// Start time minus the event's Callroomtime in minutes. Example: a 10:00 start with
        /// Callroomtime 20 gives 09:40. Without an event, the start time itself is returned.
        /// </summary>
        public DateTime GetCallroomDateTime(SquadStart squad)
        {
            if (Event == null)
            {
                return GetStartDateTime(squad);
            }

            return GetStartDateTime(squad) - new TimeSpan(0, Event.Callroomtime, 0);
        }

        /// <summary>Time of day the call room opens for the round (as HeatGroup.getCallroomTime): the start minus Callroomtime minutes.</summary>
        public TimeSpan getCallroomTime() => GetCallroomDateTime(null).TimeOfDay;

        /// <summary>
        /// For single events only, asks each placed real entry to create its entry in the next
        /// round, and returns the network data of those created, without duplicates. Multi or team
        /// events and the last round give an empty list.
        /// </summary>
        public List<EntityBase> CreateEntriesForNextRound()
        {
            var retVal = new ObservableList<EntityBase>();

            if (!Event.Type.isSingleEvent())
            {
                return retVal.ToList();
            }

            var nextRound = NextRound;
            
            if (nextRound == null)
            {
                return retVal.ToList();
            }

            foreach (SingleEntry se in RealCompetingSingleEntries)
            {
                if (se.HeatGroup != null)
                {
                    var entryForNextRound = se.CreateEntryForNextRound(nextRound);
                    if (entryForNextRound != null)
                        retVal.AddIfNotExists(entryForNextRound.GetDataForNetwork(false));
                }
            }

            return retVal.ToList();
        }

        /// <summary>
        /// Checks whether the heat groups (pools) of a horizontal jump or throw round can be merged
        /// into one. It needs at least two groups, none already merged, and no try with partly
        /// entered results. The reason for a false result is reported through status and the global
        /// log. Any exception gives GeneralError.
        /// </summary>
        public bool IsPoolMergeAvailable(out BrivaTo2.LinkObjects.Enums.PoolMergeAvailableStatus status, HeatGroup targetHg = null)
        {
            try
            {

                status = PoolMergeAvailableStatus.OK;
                if (HeatGroups.Count <= 1)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Merge 0-1 Heatgroups", GlobalLogLevel.Warning);
                    status = PoolMergeAvailableStatus.NotEnoughHeatgroups;
                    return false;
                }
                // With no target given, the lowest heat number is used, the same default as in
                // MergePools.
                if (targetHg == null)
                    targetHg = HeatGroups.OrderBy(h => h.HeatNr).FirstOrDefault();
                if (HeatGroups.Any(h => h.IsPoolMerged))
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Round is already poolmerged", GlobalLogLevel.Warning);
                    status = PoolMergeAvailableStatus.AlreadyMerged;
                    return false;
                }
                if (Event.Type != EventType.HorizontalJump && Event.Type != EventType.Throw)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, "Poolmerge is only available for Horizontal Jump and Throw", GlobalLogLevel.Warning);
                    status = PoolMergeAvailableStatus.InvalidEventType;
                    return false;
                }
                // For each try index, the placed non-failed entries must either all have a zero
                // value or all have a non-zero value; retired entries pass both tests. Example: in
                // one try, 10.20 for one athlete and 0 for another gives ResultsMissing.
                for (int i = 0; i < Tries; i++)
                {
                    var resultList = RealCompetingSingleEntries.Where(s => s.HeatGroup != null && !s.HasFailState()).Select(se => se.GetResult(i)).ToList();
                    if (!resultList.All(r => Math.Abs(r.Value) < Double.Epsilon || r.Entry.HasRetired()))
                    {
                        if (!resultList.All(r => Math.Abs(r.Value) > Double.Epsilon || r.Entry.HasRetired()))
                        {
                            GlobalListener.Instance.NotifyGlobalLog(this, "There might be results missing", GlobalLogLevel.Warning);
                            status = PoolMergeAvailableStatus.ResultsMissing;
                            return false;
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "General Error on checking PoolMerge" + ex.ToString(), GlobalLogLevel.Warning);
                {
                    status = PoolMergeAvailableStatus.GeneralError;
                    return false;
                }
            }
        }
        /// <summary>
        /// Moves every real entry of the other pools into the target pool (lowest heat number by
        /// default). Each entry's original group and position are recorded first, so the previous
        /// placement stays known. The source pools are flagged as merged and set to Finished, then
        /// heat-group ranks and round results are recomputed. Returns false if the checks fail or
        /// an exception is logged.
        /// </summary>
        public async Task<bool> MergePools(HeatGroup targetHg = null)
        {
            if (!IsPoolMergeAvailable(out PoolMergeAvailableStatus stat  ,targetHg))
                return false;
            try
            {

                if (targetHg == null)
                    targetHg = HeatGroups.OrderBy(h => h.HeatNr).FirstOrDefault();
                // The target is the one pool not flagged as merged; the flag marks the emptied
                // source pools.
                targetHg.IsPoolMerged = false;
                // Text of the starting order per pool, bibs separated by commas and pools by
                // semicolons.
                string datacollection ="Starting Order Try1-3. Pool "+ targetHg.HeatNr+ ": ";
                foreach (SingleEntry en in targetHg.RealCompetingSingleEntries.OrderBy(en => en.HeatPosition))
                {
                    en.OriginalHeatgroup = targetHg;
                    en.OriginalHeatgroupPosition = en.HeatPosition;
                    datacollection = datacollection +en.Competitor.Bib+",";
                }
                datacollection = datacollection.TrimEnd(',');
                datacollection = datacollection + ";";
                foreach (HeatGroup hg in HeatGroups.OrderBy(h => h.HeatNr).Where(h => h != targetHg))
                {
                    datacollection = datacollection + " Pool " + hg.HeatNr + ":";
                    foreach (SingleEntry en in hg.RealCompetingSingleEntries.OrderBy(enhg => enhg.HeatPosition))
                    {
                    
                        datacollection = datacollection +en.Competitor.Bib+ ",";
                        en.OriginalHeatgroup = hg;
                        en.OriginalHeatgroupPosition = en.HeatPosition;
                        en.SetHeatGroup(targetHg);
                        // The entry takes the target's current Size as its position, and Size then
                        // grows by one. Example: a target of size 8 gives the moved entries
                        // positions 8, 9, and so on.
                        en.HeatPosition = targetHg.Size++;

                    }
                    datacollection = datacollection.TrimEnd(',');
                    datacollection = datacollection + ";";
                    hg.IsPoolMerged = true;
                    hg.State = HeatgroupState.Finished;
                }
                datacollection = datacollection.TrimEnd(';');
                // Group ranks must exist before RecalcOnSingleUpdate, because round ranks and
                // qualification use them.
                CalculateAllHeatgroupRanks();
                RecalcOnSingleUpdate();
                
                return true;

            }
            catch(Exception ex)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Warning);
                return false;
            }
        }


        /// <summary>
        /// Orders by QualificationOrderValue: Item1 ascending first. For runs, entries with Item2
        /// below 0.0001 (no time) come after those with a time, and the rest follow by ascending
        /// time; for other events, by Item2 descending. Example run values (1, 10.5), (1, 0) and
        /// (1, 10.3) give 10.3, 10.5, then 0.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public List<SingleEntry> EntriesInQualificationOrder
        {
            get
            {
                List<SingleEntry> custLzs = RealCompetingSingleEntries;
                if (custLzs == null || custLzs.Count() == 0)
                    return new List<SingleEntry>();
                if (Event != null && Event.Type.isRun())
                    return custLzs.OrderBy(e => e.QualificationOrderValue.Item1).ThenBy(e=>e.QualificationOrderValue.Item2<0.0001).ThenBy(e => e.QualificationOrderValue.Item2).ToList();
                return custLzs.OrderBy(e => e.QualificationOrderValue.Item1).ThenByDescending(e => e.QualificationOrderValue.Item2).ToList();
            }
        }

        /// <summary>
        /// Same ordering as EntriesInQualificationOrder, but using World Athletics order values
        /// computed for requestingRound, or for this round when none is passed. The value is
        /// computed again for each sort key.
        /// </summary>
        public List<SingleEntry> EntriesInWorldAthleticsQualificationOrder(Round requestingRound)
        {
            Round rd = this;
            if (requestingRound != null)
                rd = requestingRound;
            List<SingleEntry> custLzs = RealCompetingSingleEntries;
            if (custLzs == null || custLzs.Count() == 0)
                return new List<SingleEntry>();
            if (Event != null && Event.Type.isRun())
                return custLzs.OrderBy(e => e.GetWorldAthleticsQualificationOrderValue(rd).Item1).ThenBy(e => e.GetWorldAthleticsQualificationOrderValue(rd).Item2 < 0.0001).ThenBy(e => e.GetWorldAthleticsQualificationOrderValue(rd).Item2).ToList();
            return custLzs.OrderBy(e => e.GetWorldAthleticsQualificationOrderValue(rd).Item1).ThenByDescending(e => e.GetWorldAthleticsQualificationOrderValue(rd).Item2).ToList();
        }

        /// <summary>
        /// Same ordering rules applied to RealCompetingEntries, so multi entries are sorted when
        /// the round has no real single entries.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public List<Entry> EntriesInSwissAthleticsChampionshipOrder
        {
            get
            {
                IEnumerable<Entry> custLzs = RealCompetingEntries;
                if (custLzs == null || custLzs.Count() == 0)
                    return new List<Entry>();
                if (Event != null && Event.Type.isRun())
                    return custLzs.OrderBy(e => e.SwissAthleticsChampionshipOrderValue.Item1).ThenBy(e => e.SwissAthleticsChampionshipOrderValue.Item2 < 0.0001).ThenBy(e => e.SwissAthleticsChampionshipOrderValue.Item2).ToList();
                return custLzs.OrderBy(e => e.SwissAthleticsChampionshipOrderValue.Item1).ThenByDescending(e => e.SwissAthleticsChampionshipOrderValue.Item2).ToList();
            }
        }

        /// <summary>
        /// Raises the list notification, then each entry's own order notification, so both views
        /// refresh.
        /// </summary>
        public void NotifySwissAthleticsChampionshipOrderUpdate()
        {
            Notify(nameof(EntriesInSwissAthleticsChampionshipOrder));
            var entries = Entries;
            if (entries != null)
                foreach (Entry e in entries)
                {
                    e.Notify("SwissAthleticsChampionshipOrder");
                }
        }

        /// <summary>
        /// Single events show "event with info - round name (classes)"; other events show the event
        /// text with its classes. Empty without an event.
        /// </summary>
        public override string ToString()
        {
            if (Event == null)
                return "";
            string name = "";
            if (EventTypeHelper.isSingleEvent(Event.Type))
                name = Event.NameWithInfo + " - " + Name + " (" + Event.getClassesString(false, false) + ")";
            else
                name = Event?.ToString() + " (" + Event.getClassesString(false, false) + ")";
            return name;
        }

        /// <summary>
        /// Sends single events to the single-entry recalculation and all others to the multi/team
        /// recalculation.
        /// </summary>
        public async Task RecalcOnUpdate(bool calcParents = true)
        {
            if (EventTypeHelper.isSingleEvent(Event.Type))
                RecalcOnSingleUpdate(calcParents);
            else
                RecalcOnMultiUpdate();
        }

        /// <summary>
        /// The order matters. Points are refreshed first because the para ranking reads them. Round
        /// ranks come before setQualificationFlags, which reads Roundrank. Parent multi and team
        /// events are recalculated last so their totals see the new ranks.
        /// </summary>
        public void RecalcOnSingleUpdate(bool calcParents = true)
        {
            if(Event==null)
                return;
            if (!EventTypeHelper.isSingleEvent(Event.Type))
                return;
            // With a points table, points are recalculated for every single entry of the event,
            // not only for this round's entries.
            if (!String.IsNullOrEmpty(Event.PointtableId) && Event.SingleEntries != null)
                Event.SingleEntries.ToList().ForEach(oe => oe.getMultiPoints());
            CalculateRoundRanks();
            setQualificationFlags();
            CalculateTeamCalcHelperBests();
            CalculateTeamCalcHelperRoundRanks();
            // An exception in one parent event is logged and does not stop the other parents from
            // being recalculated.
            if (calcParents)
                foreach (Subevent subevent in Event.Parents)
                {
                    try
                    {
                        subevent.Parent?.FirstRound?.RecalcOnMultiUpdate();
                    }
                    catch (Exception ex)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this,
                            "Error in Round RecalcOnUpdate Parent " + subevent.Parent?.DetailName + Environment.NewLine + ex, GlobalLogLevel.Warning);
                    }
                }


            Notify("ExecutionStatus");
        }

        public void RecalcOnMultiUpdate()
        {
            if (EventTypeHelper.isSingleEvent(Event.Type))
                return;
            CalculateMultiPointsAndRanks();
        }

        public void CalcForOutput(bool calcParents = true)
        {
            RecalcOnUpdate(calcParents);
        }

        public void CalculateAllHeatgroupRanks()
        {
            // Each heat group ranks its own entries. The round-level methods then copy or combine
            // those group ranks.
            HeatGroups.ForEach(hg => hg.CalculateHeatGroupRanks());
        }

        public void CalculateTeamCalcHelperBests()
        {
            foreach (SingleEntry t in TeamCalcHelperSingleEntries)
            {
                t.RecalcBest();
            }
        }

        /// <summary>
        /// Ranks the team-calc helper entries by best SortValue: ascending for runs, descending for
        /// technical events or meter/points formats. Equal values share a rank, and the next
        /// different value skips ahead. Example: 10.1, 10.1 and 10.3 give 1, 1 and 3.
        /// </summary>
        public void CalculateTeamCalcHelperRoundRanks()
        {
            if (!EventTypeHelper.isSingleEvent(Event.Type))
                return;
            List<SingleEntry> rankEntries;
            // The Where filter also clears Roundrank on invalid entries, through
            // SetInvalidEntryRank.
            rankEntries = TeamCalcHelperSingleEntries.Where(e =>!SetInvalidEntryRank(e)).OrderBy(e => e.Best.SortValue).ToList();
            if (EventTypeHelper.isTechnicalEvent(this.Event.Type) || this.Event.ValueFormatIsMeterOrPoints)
            {
                rankEntries = TeamCalcHelperSingleEntries.Where(e => !SetInvalidEntryRank(e))
                    .OrderByDescending(e => e.Best.SortValue).ToList();
            }

            if (!rankEntries.Any())
                return;
            int place = 1;
            var firstEntry = rankEntries.First();
            foreach (var rankEntry in rankEntries)
            {
                if (firstEntry != rankEntry && firstEntry.Best.SortValue == rankEntry.Best.SortValue)
                {
                    rankEntry.Roundrank = firstEntry.Roundrank;
                    firstEntry = rankEntry;
                    place++;
                }
                else
                {
                    rankEntry.Roundrank = place++;
                    firstEntry = rankEntry;
                }
            }
        }

        /// <summary>
        /// Sets round ranks according to the round's layout and event type. Para events with
        /// several groups rank by points; a single group with entries copies group ranks; otherwise
        /// runs, jumps and throws each have their own method. Class ranks are recalculated after
        /// every path that ranks. Without a competition, real entries or a group with entries, it
        /// returns early and leaves existing ranks as they are.
        /// </summary>
        public void CalculateRoundRanks()
        {
            if (Event?.Competition == null)
                return;
            
            if (SingleEntries == null || RealCompetingSingleEntries.Count == 0)
                return;
            var heatGroupsWithEntries = HeatGroups.Where(hg => hg.RealCompetingSingleEntries.Any()).ToList();
            if (!heatGroupsWithEntries.Any())
                return;

            // para special round ranking logic
            if (ParaPointtableId.IsParaPointtableId(Event.PointtableId) && heatGroupsWithEntries.Count() > 1)
            {
                CalculateRazaRoundRanking();
                CalculateSingleClassranks();
                return;
            }


            // Einzelgruppe wird 1 zu 1 übernommen
            if (heatGroupsWithEntries.Count() == 1)
            {
                CopyHeatGroupToRoundRanks(heatGroupsWithEntries.First());
                CalculateSingleClassranks();
                return;
            }

            switch (Event.Type)
            {
                case EventType.GenericRun:
                case EventType.SprintRun:
                case EventType.RoundRun:
                case EventType.HurdleRun:
                case EventType.Endurance:
                case EventType.EnduranceTeam:
                case EventType.PursuitRun:
                case EventType.TechnicalRun:
                    // In an AB final, heats are ranked one after another instead of mixing times
                    // across heats.
                    if (Type == RoundType.Run_ABFinal)
                    {
                        CalculateRunABFinalRanks();
                        break;
                    }

                    CalculateRunRanks();
                    break;
                case EventType.HorizontalJump:
                case EventType.Throw:
                    // Detailed execution ranks horizontal jumps and throws by their full attempt
                    // lists, unless the event is a KiLa single event; otherwise only best values
                    // count.
                    if (this.Event.Competition.DetailedExecution && !Event.IsKiLaSingleEvent)
                    {
                        CalculateThrowAndHorizontalJumpRanks();
                    }
                    else
                    {
                        CalculateTecNonDetailedRanks();
                    }

                    break;
                case EventType.VerticalJump:
                    if (Event.Competition.DetailedExecution && !Event.IsKiLaSingleEvent)
                    {
                        CalculateVerticalJumpRanks();
                    }
                    else
                    {
                        CalculateTecNonDetailedRanks();
                    }

                    break;
                default:
                    break;
            }

            CalculateSingleClassranks();
        }

        /// <summary>
        /// Para ranking across groups: points descending, with the group rank as a secondary sort
        /// key. Only equal MultiPointsValue values share a rank; for example points 900, 900 and
        /// 850 give ranks 1, 1 and 3.
        /// </summary>
        public void CalculateRazaRoundRanking()
        {
            var resultList = RealCompetingSingleEntries.Where(e => e.HeatGroup != null && !SetInvalidEntryRank(e))
                .OrderByDescending(e => e.getMultiPoints()).ThenBy(e => e.Grouprank).ToList();
            if (!resultList.Any())
                return;
            int rank = 1;
            var firstEnt = resultList.First();
            foreach (var entry in resultList)
            {
                if (firstEnt != entry && firstEnt.MultiPointsValue() == entry.MultiPointsValue())
                {
                    entry.Roundrank = firstEnt.Roundrank;
                    firstEnt = entry;
                    rank++;
                }
                else
                {
                    entry.Roundrank = rank++;
                    firstEnt = entry;
                }
            }
        }

        /// <summary>
        /// Returns true and clears Roundrank for entries that cannot be ranked: a fail state, type
        /// WE, no best result, or a best value of 0 or below. Because it is called inside Where
        /// filters, filtering also resets those ranks.
        /// </summary>
        static bool SetInvalidEntryRank(SingleEntry ent)
        {
            if (ent.HasFailState())
            {
                ent.Roundrank = null;
                return true;
            }
            if (ent.Type == EntryType.WE)
            {
                ent.Roundrank = null;
                return true;
            }

            if (ent.Best == null)
            {
                ent.Roundrank = null;
                return true;
            }
            if (ent.Best.Value <= 0)
            {
                ent.Roundrank = null;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Vertical-jump round ranks. Entries are sorted by best height descending and then by the
        /// miss counts. Entries that took part in a jump-off are ranked first, by the highest
        /// height each cleared in the jump-off. The others continue the numbering, using the misses
        /// at the best height and then the total misses as tie-breaks. Entries that never cleared a
        /// height get no rank.
        /// </summary>
        void CalculateVerticalJumpRanks()
        {
            // Each heat group prepares its high-jump values before entries are compared.
            HeatGroups.ForEach(hg => hg.PreCalculateHighjump());
            List<SingleEntry> resultList = RealCompetingSingleEntries
                .Where(e => e.HeatGroup != null &&
                            !SetInvalidEntryRank(e))
                .OrderByDescending(e => e.Best?.Height?.Value)
                .ThenByDescending(e => e.BestWithoutJumpoffxCount)
                .ThenByDescending(e => e.Xcount())
                .ThenBy(e => e.GrouprankObj.IsOverriden)
                .ToList();
            if (!resultList.Any())
                return;
            int rank = 1;
            SingleEntry prevEnt = null;
            // Jump-off entries are those flagged as such that also have a result at a jump-off
            // height. All other ranked entries form the second list.
            var jumpOffEnts = resultList
                .Where(e => e.IsJumpOffEntry && e.OrderedResults.Any(eo => eo.Height.IsJumpOff))
                .ToList();
            var noJumpOffEnts = resultList.Except(jumpOffEnts).ToList();
            if (jumpOffEnts.Any())
                prevEnt = jumpOffEnts.First();
            foreach (var entry in jumpOffEnts)
            {
                // When the earlier entry cleared higher, this entry gets the current number. When
                // this entry cleared higher, the two swap, so the better one holds the smaller
                // rank. Equal heights share the earlier rank.
                var val = entry.HighestJumpOffO();
                var prevVal = prevEnt.HighestJumpOffO();
                if (prevVal > val)
                {
                    entry.Roundrank = rank;
                }
                else if (prevVal < val)
                {
                    entry.Roundrank = prevEnt.Roundrank;
                    prevEnt.Roundrank = rank;
                }
                else
                {
                    if (prevEnt != entry)
                        entry.Roundrank = prevEnt.Roundrank;
                    else
                        entry.Roundrank = rank;
                }

                prevEnt = entry;
                rank++;
            }
            // Numbering continues from where the jump-off entries stopped. Example: 2 jump-off
            // entries leave rank at 3 for the first regular entry.
            prevEnt = noJumpOffEnts.FirstOrDefault();
            foreach (var entry in noJumpOffEnts)
            {
                if (!SetInvalidEntryRank(entry))
                {
                    // An entry with no cleared attempt at its best height (oCount 0) gets no round
                    // rank.
                    if (entry.Best.oCount == 0)
                        entry.Roundrank = null;
                    else
                    {
                        // Tie-breaks apply only when the best height equals the previous entry's
                        // and the previous entry's group rank is not overridden; otherwise the
                        // entry simply takes the next number.
                        if (prevEnt.Best.Value == entry.Best.Value && prevEnt != entry && !prevEnt.IsGroupRankOverridden)
                        {
                            // More misses at the best height ranks lower. Fewer misses makes the
                            // two swap, and the continue leaves prevEnt pointing at the entry that
                            // moved down.
                            if (entry.Best.xCount > prevEnt.Best.xCount)
                            {
                                entry.Roundrank = rank;
                            }
                            else if (entry.Best.xCount < prevEnt.Best.xCount)
                            {
                                entry.Roundrank = prevEnt.Roundrank;
                                prevEnt.Roundrank = rank++;
                                continue;
                            }
                            else
                            {
                                // Equal misses at the best height fall back to the total miss
                                // count. A previous jump-off entry is treated as -1 against a
                                // non-jump-off entry. Without detailed execution both are 0, so
                                // the entries share a rank.
                                int ownX = entry.Xcount();
                                int prevX = prevEnt.Xcount();
                                if (!entry.IsJumpOffEntry && prevEnt.IsJumpOffEntry)
                                    prevX = -1;
                                if (!Event.Competition.DetailedExecution)
                                    ownX = prevX = 0;
                                if (ownX > prevX)
                                    entry.Roundrank = rank;
                                else if (ownX < prevX)
                                {
                                    entry.Roundrank = prevEnt.Roundrank;
                                    prevEnt.Roundrank = rank++;
                                    continue;
                                }
                                else
                                {
                                    entry.Roundrank = prevEnt.Roundrank;
                                }

                            }

                            rank++;
                        }
                        else
                        {
                            entry.Roundrank = rank++;
                        }
                        prevEnt = entry;
                    }
                }
            }
        }

        /// <summary>
        /// Horizontal jump and throw ranks by the whole attempt list, best list first. With
        /// detailed execution, entries share a rank only when the comparer finds both lists equal;
        /// without it, an equal best value is enough.
        /// </summary>
        void CalculateThrowAndHorizontalJumpRanks()
        {
            if (rlc == null)
                rlc = new ResultListComparer();
            List<SingleEntry> resultList = RealCompetingSingleEntries
                .Where(e => e.HeatGroup != null && !SetInvalidEntryRank(e))
                .OrderByDescending(e => e.InputResults, rlc).ToList();
            if (resultList == null || resultList.Count == 0)
                return;
            int rank = 1;
            var firstEnt=resultList.First();
            foreach (var entry in resultList)
            {
                if (this.Event.Competition.DetailedExecution && firstEnt != entry && rlc.Compare(entry.InputResults, firstEnt.InputResults) == 0)
                {
                    entry.Roundrank = firstEnt.Roundrank;
                    firstEnt = entry;
                    rank++;
                }
                else if (!this.Event.Competition.DetailedExecution && firstEnt != entry && entry.Best.Value == firstEnt.Best.Value)
                {
                    entry.Roundrank = firstEnt.Roundrank;
                    firstEnt = entry;
                    rank++;
                }
                else
                {
                    entry.Roundrank = rank++;
                    firstEnt = entry;
                }
            }
        }

        /// <summary>
        /// Technical ranks from the best value alone, descending. Equal values share a rank, and
        /// the next value skips ahead as in the other ranking loops.
        /// </summary>
        void CalculateTecNonDetailedRanks()
        {
            if (rlc == null)
                rlc = new ResultListComparer();
            List<SingleEntry> resultList = RealCompetingSingleEntries
                .Where(e => e.HeatGroup != null && !SetInvalidEntryRank(e))
                .OrderByDescending(e => e.Best.Value).ToList();
            if (resultList == null || resultList.Count == 0)
                return;
            int rank = 1;
            var firstEnt=resultList.First();
            foreach (var entry in resultList)
            {
                if (firstEnt != entry && entry.Best.Value == firstEnt.Best.Value)
                {
                    entry.Roundrank = firstEnt.Roundrank;
                    firstEnt = entry;
                    rank++;
                }
                else
                {
                    entry.Roundrank = rank++;
                    firstEnt = entry;
                }
            }
        }

        /// <summary>
        /// Each heat's group ranks become round ranks, shifted by the number of entries in all
        /// lower-numbered heats. Example: heat 1 with 8 entries keeps ranks 1–8, and heat 2's rank
        /// 1 becomes 9. The offset counts every entry of a heat, ranked or not.
        /// </summary>
        void CalculateRunABFinalRanks()
        {
            int pl = 0;
            foreach (var hg in HeatGroups.OrderBy(hg => hg.HeatNr))
            {
                CopyHeatGroupToRoundRanks(hg, pl);
                pl += hg.Entries.Count();
            }
        }

        /// <summary>
        /// Run ranks across heats by best SortValue, ascending (descending for meter or points
        /// formats). DistinctBy keeps only the first, that is the best, entry of each competitor.
        /// </summary>
        void CalculateRunRanks()
        {
            List<SingleEntry> resultList = RealCompetingSingleEntries.Where(e => e.HeatGroup != null && !SetInvalidEntryRank(e)).OrderBy(e => e.Best.SortValue).DistinctBy(d => d.Competitor).ToList();
            if (Event.ValueFormatIsMeterOrPoints)
            {
                resultList = RealCompetingSingleEntries.Where(e =>  e.HeatGroup != null && !SetInvalidEntryRank(e)).OrderByDescending(e => e.Best.SortValue).DistinctBy(d => d.Competitor).ToList();
            }
            // Valid entries dropped by the competitor filter or not placed in a heat lose their
            // round rank.
            foreach (var entry in RealCompetingSingleEntries.Where(e => !SetInvalidEntryRank(e)).Except(resultList))
            {
                entry.Roundrank = null;
            }
            if (!resultList.Any())
                return;
            int rank = 1;
            var firstEnt=resultList.First();
            foreach (var entry in resultList)
            {
                if (firstEnt != entry && firstEnt.Best.SortValue == entry.Best.SortValue)
                {
                    entry.Roundrank = firstEnt.Roundrank;
                    firstEnt = entry;
                    rank++;
                }
                else
                {
                    entry.Roundrank = rank++;
                    firstEnt = entry;
                }
            }
        }

        /// <summary>
        /// Group rank becomes round rank, plus the offset when one is given. An unranked entry
        /// stays null.
        /// </summary>
        void CopyHeatGroupToRoundRanks(HeatGroup hg, int offset = 0)
        {
            foreach (var entry in hg.RealCompetingSingleEntries)
            {
                entry.Roundrank = entry.Grouprank;
                if (entry.Roundrank.HasValue && offset > 0)
                    entry.Roundrank = entry.Roundrank + offset;
            }
        }

        /// <summary>
        /// Ranks the event's teams, using only child events whose Order is at most untilOrder. Each
        /// team's points are computed, and tie-break data is collected depending on the event
        /// (counted sums and ranks for Swiss team SM, counts per single rank for SVM, most wins).
        /// Teams are then ordered, and a rank is shared only when points and every active tie-break
        /// are equal. In a KiLa team event, a started shot round with attempted results takes over,
        /// and team ranks are copied from it.
        /// </summary>
        public void CalculateTeamPointsAndRanks(int untilOrder = 100)
        {
            // Team relations of all entries in joker events are refreshed first, so the point
            // calculation below sees current links.
            Event.MultiEntries.SelectMany(e => e.JokerEvents).Distinct().Where(je => je.Evt?.Entries != null)
                .SelectMany(je => je.Evt.Entries).Distinct().ToList().ForEach(oe => oe.SetTeamRelations());
            bool findBestAndSum = Event.IsTeamSM; //Swiss Team SM
            bool orderedTieBraking = false;
            bool singleRankSumTieBraking = Event.IsSVM; //SVM
            Round overrulingEventRound = null;
            if (EventTypeHelper.isKilaTeamEvent(Event.Type))
            {
                var shotRound = Event.Children
                    .FirstOrDefault(sev => sev.Child.Type == EventType.Throw && sev.Order<=untilOrder)?.Child?.FirstRound;

                if (shotRound != null)
                {
                    // The shot round only takes over once its lowest squad or timeslot state has
                    // reached InProgress.
                    if (shotRound.OverallMinimalRoundSquadTimeslotState>= RoundState.InProgress){ 
                    
                        // The shot round overrides only once it is at least InProgress and
                        // holds an attempted result.
                        bool shotRoundHasEntries =shotRound.SingleEntries.Any(e => e.AnyAttemptedResultSubmitted);
                        if(shotRoundHasEntries)
                            overrulingEventRound = shotRound;
                    }
                }
                // Child rounds are recalculated without parent recalculation; with it, they would
                // call back into this team ranking again.
                foreach (Subevent sevs in Event.Children.Where(sev => sev.Order <= untilOrder))
                {
                    sevs.Child?.FirstRound?.RecalcOnUpdate(false);
                }
            }
            List<TeamRankingItem> rankingItems = new List<TeamRankingItem>();
            foreach (MultiEntry me in Event.MultiEntries)
            {
                // Ranks are reset first, so teams that are skipped or do not get points end up
                // unranked.
                me.Roundrank = null;
                var trItem = new TeamRankingItem(me);
                // getMultiPoints fills the counted and scratched entry lists through the ref
                // arguments, as well as returning the points.
                me.MultiPoints = me.getMultiPoints(ref trItem.CountedEntries, ref trItem.ScratchedEntries,untilOrder);
                if (me.Type != EntryType.WE &&!me.HasFailState()&& me.getsMultiPoints(untilOrder))
                {
                    if (overrulingEventRound != null)
                    {
                        var eventEntry = me.Children.FirstOrDefault(mp => mp.ChildEntry.Round == overrulingEventRound);
                        if (eventEntry != null)
                        {
                            me.Roundrank = eventEntry.ChildEntry.Roundrank;
                        }
                    }
                    if (findBestAndSum)
                    {
                        // In Swiss team SM, a team that does not have exactly EvaluatedMembers
                        // counted entries is left out of the ranking and keeps a null rank.
                        if (Event.EvaluatedMembers != trItem.CountedEntries.Count)
                            continue;
                        // Sum of the counted members' rounded best values, rounded to three
                        // decimals. A member without a best adds 0.
                        trItem.CountedPointsSum = (decimal)Math.Round(trItem.CountedEntries.OfType<SingleEntry>().Sum(x => x.Best == null ? 0 : x.Best.RoundedValue), 3);

                        trItem.CountedRankSum = trItem.CountedEntries.Sum(x => x.Roundrank == null ? 0 : x.Roundrank.Value);
                        var bestEntryRank = trItem.CountedEntries.Where(x => x.Roundrank != null).OrderBy(x => x.Roundrank.Value).FirstOrDefault();
                        if (bestEntryRank != null && bestEntryRank.Roundrank != null)
                            trItem.CountedBestRank = bestEntryRank.Roundrank.Value;
                    }

                    if (singleRankSumTieBraking)
                    {
                        foreach (var entry in trItem.CountedEntries)
                        {
                            if (entry.Roundrank != null)
                            {
                                var rank = entry.Roundrank.Value;
                                if (rank > 0)
                                {
                                    // CountedSingleRankSums[k-1] counts the counted members
                                    // holding rank k, and the list grows as needed. Example:
                                    // members ranked 1, 3 and 3 give [1, 0, 2].
                                    while (trItem.CountedSingleRankSums.Count < rank)
                                    {
                                        trItem.CountedSingleRankSums.Add(0);
                                    }
                                    var countSingleRank = trItem.CountedSingleRankSums[rank - 1];
                                    countSingleRank = countSingleRank + 1;
                                    trItem.CountedSingleRankSums[rank - 1] = countSingleRank;
                                }
                            }
                        }
                    }
                    rankingItems.Add(trItem);
                }
            }

            // In takeover mode, teams without a copied rank all share the rank after the ranked
            // ones. Example: 5 ranked teams give every other team rank 6.
            if (overrulingEventRound != null)
            {
                var ix = MultiEntries.Count(me => me.Roundrank != null) + 1;
                foreach (MultiEntry me in MultiEntries.ToList().Where(e=>e.Roundrank==null))
                {
                    me.Roundrank = ix;
                }
                return;
            }

            // Default order is by points, highest first. The tie-break blocks below each rebuild
            // the list from rankingItems.
            var rankResults = rankingItems.OrderByDescending(ri => ri.Entry.MultiPoints).ToList();
            if (rankResults.Count == 0)
                return;

            if (findBestAndSum)
            {
                rankResults = rankingItems.OrderByDescending(ri => ri.Entry.MultiPoints)
                    .ThenByDescending(ri => ri.CountedPointsSum)
                    .ThenBy(ri => ri.CountedRankSum)
                    .ThenBy(ri => ri.CountedBestRank).ToList();
                if (orderedTieBraking)
                    rankResults = rankingItems.OrderByDescending(ri => ri.Entry.MultiPoints)
                        .ThenBy(ri => ri.CountedPointsSum)
                        .ThenBy(ri => ri.CountedRankSum)
                        .ThenBy(ri => ri.CountedBestRank).ToList();
            }
            // Team points tie-breaker: the count of first places, then second places, and so on up
            // to fifth.
            if (Event.TiebreakerMode == TeamTieBreakingMode.MostWins)
            {
                var ordered = rankingItems.OrderByDescending(ri => ri.Entry.MultiPoints);
                // The MostWins mode breaks ties by the count of first places, then second
                // places, and so on up to fifth.
                for (int i = 1; i <= 5; i++)
                {
                    int place = i;
                    ordered = ordered.ThenByDescending(r =>r.CountedEntries.Where(c => c.Roundrank.HasValue).Count(e => e.Roundrank.GetValueOrDefault() == place));
                }
                rankResults = ordered.ToList();
            }
            if (singleRankSumTieBraking)
            {
                var rListComp = new ListDescendingComparer<int>();
                rankResults = rankingItems.OrderByDescending(ri => ri.Entry.MultiPoints).ThenBy(ri => ri.CountedSingleRankSums, rListComp).ToList();
            }

            // With a negative points table, the lowest points come first.
            if (Event.HasNegativePointstable)
                rankResults.Reverse();

            int rank1 = 1;
            var first = rankResults.First();
            foreach (var entry in rankResults)
            {
                // A team shares the rank above only when points and every active tie-breaker are
                // equal; MostWins compares the placing counts up to the largest counted rank.
                bool isOverRuledwithRoundTieBreaking = first.Entry.MultiPoints == entry.Entry.MultiPoints && first != entry;
                if (isOverRuledwithRoundTieBreaking && findBestAndSum)
                    isOverRuledwithRoundTieBreaking = first.CountedPointsSum == entry.CountedPointsSum &&
                                                      first.CountedRankSum == entry.CountedRankSum &&
                                                      first.CountedBestRank == entry.CountedBestRank;
                if (isOverRuledwithRoundTieBreaking && singleRankSumTieBraking)
                    isOverRuledwithRoundTieBreaking = first.CountedSingleRankSums.EqualsAll(entry.CountedSingleRankSums);
                if (isOverRuledwithRoundTieBreaking && Event.TiebreakerMode == TeamTieBreakingMode.MostWins)
                {
                    // Highest round rank held by any counted member across all teams. Each placing
                    // count up to that rank must match for two teams to share a rank.
                    var maxRank = rankingItems.Max(r =>
                        r.CountedEntries.Where(c => c.Roundrank.HasValue).Max(c => c.Roundrank));
                    for (int i = 1; i <= maxRank; i++)
                    {
                        if (
                            entry.CountedEntries.Where(c => c.Roundrank.HasValue).Count(e => e.Roundrank.GetValueOrDefault() == i)
                            !=
                            first.CountedEntries.Where(c => c.Roundrank.HasValue).Count(e =>e.Roundrank.GetValueOrDefault() == i)
                        )
                        {
                            isOverRuledwithRoundTieBreaking = false;
                            break;
                        }
                    }
                }
                if (isOverRuledwithRoundTieBreaking)
                {
                    entry.Entry.Roundrank = first.Entry.Roundrank;
                    rank1++;
                }
                else
                    entry.Entry.Roundrank = rank1++;

                first = entry;
            }
        }

        public void CalculateRazaPoints()
        {
            RealCompetingSingleEntries.ForEach(oe => oe.getMultiPoints());
        }

        /// <summary>
        /// Team events are handed to CalculateTeamPointsAndRanks. Plain multi events are ranked by
        /// points here. Entries of type WE, those without points, those with zero points or those
        /// with a fail state stay unranked. Class and squad ranks are then recalculated.
        /// </summary>
        public void CalculateMultiPointsAndRanks(int untilOrder = 100)
        {
            if (EventTypeHelper.isTeamEvent(Event.Type))
            {
                CalculateTeamPointsAndRanks(untilOrder);
                return;
            }
            if (Event.Type != EventType.Multi)
                return;
            bool findUBSKidsCup = Event.IsUBSKidsCup;
            List<MultiEntryRankingItem> rankingItems = new List<MultiEntryRankingItem>();
            MultiEntryRankingItem.UBSKidsCupComparer pc = new MultiEntryRankingItem.UBSKidsCupComparer();
            foreach (MultiEntry me in Event.MultiEntries.ToList())
            {
                me.MultiPoints = me.getMultiPoints(untilOrder);
                me.Roundrank = null;
                if (me.Type != EntryType.WE && me.getsMultiPoints(untilOrder) && me.MultiPoints > 0 && !me.HasFailState())
                {
                    var mei = new MultiEntryRankingItem(me);
                    if (findUBSKidsCup)
                    {
                        // For the UBS Kids Cup, the children are ordered by their event's ObjId
                        // and their points are listed highest first. The cup comparer breaks ties
                        // with these.
                        mei.OrderedChildren = me.GetFilteredChildren(untilOrder).OrderBy(ce => ce.SingleEntry.Round.Event.ObjId).ToList();
                        mei.OrderedSinglePointsValues = mei.OrderedChildren.OrderByDescending(mp => mp.Points).Select(mp => mp.Points).ToList();
                    }
                    rankingItems.Add(mei);

                }
            }

            List<MultiEntryRankingItem> rankResults = rankingItems.OrderByDescending(e => e.Entry.MultiPoints).ToList();

            if (findUBSKidsCup)
            {
                // The cup comparer replaces the plain points ordering.
                rankResults = rankingItems.OrderBy(ri => ri, pc).ToList();
            }

            if (this.Event.PointsTable != null)
            {
                // Reversed-addition and ranking-points tables are ranked lowest first.
                if (this.Event.PointsTable.intType == (int)PointTableType.ReversedAddition||this.Event.PointsTable.intType==(int)PointTableType.RankingPoints)
                    rankResults.Reverse();
            }

            if (rankResults.Count == 0)
                return;


            int rank = 1;
            var firstEnt = rankResults.First();
            foreach (var entry in rankResults)
            {
                // A rank is shared only for equal points, and for the Kids Cup only when the
                // comparer also returns 0. Example: 1200, 1200 and 1100 give 1, 1 and 3.
                bool compare = firstEnt.Entry.MultiPoints == entry.Entry.MultiPoints && firstEnt != entry;
                if (compare && findUBSKidsCup)
                    compare = (pc.Compare(firstEnt, entry) == 0);
                    
                if (compare)
                {
                    entry.Entry.Roundrank = firstEnt.Entry.Roundrank;
                    rank++;
                }
                else
                {
                    entry.Entry.Roundrank = rank++;
                }

                firstEnt = entry;
            }

            CalculateMultiClassranks();
            CalculateMultiSquadranks();
        }

        /// <summary>
        /// With no class given, every class of the event is ranked; otherwise only that one.
        /// </summary>
        public void CalculateMultiClassranks(Class filterClass = null)
        {
            List<Class> mcs = new List<Class>();
            if (filterClass == null)
                mcs = Classes;
            else
                mcs.Add(filterClass);
            RankingAndOrdering.CalculateClassranks(MultiEntries, mcs);
        }

        public void CalculateSingleClassranks(Class filterClass = null)
        {
            List<Class> mcs = new List<Class>();
            if (filterClass == null)
                mcs = Classes;
            else
                mcs.Add(filterClass);
            RankingAndOrdering.CalculateClassranks(RealCompetingSingleEntries.Where(se => se.HeatGroup != null), mcs);
        }


        /// <summary>
        /// With no squad given, all squads of the round are ranked; otherwise only that one.
        /// </summary>
        public void CalculateMultiSquadranks(SquadStart filterSquad = null)
        {
            List<SquadStart> list = new List<SquadStart>();
            if (filterSquad == null)
                list = RoundSquads.Select(rs => rs.SquadStart).ToList();
            else
                list.Add(filterSquad);
            var entries = MultiEntries;
            RankingAndOrdering.CalculateSquadRanks(entries, list);
        }

        public void CalculateSingleSquadranks(SquadStart filterSquad = null)
        {
            List<SquadStart> list = new List<SquadStart>();
            if (filterSquad == null)
                list = RoundSquads.Select(rs => rs.SquadStart).ToList();
            else
                list.Add(filterSquad);
            var entries = RealCompetingSingleEntries;
            RankingAndOrdering.CalculateSquadRanks(entries, list);
        }

        /// <summary>
        /// Sets the qualification marks of the round's real entries. Marks are reset, wildcards get
        /// qw, then places per heat (runs) or a minimum value (other events) give Q. The remaining
        /// slots are then filled with q in round-rank order, and entries tied with the last q
        /// receive the same mark. Round ranks must be current, because the fill order reads
        /// Roundrank.
        /// </summary>
        public void setQualificationFlags(bool calcHeatGroupRanks = false)
        {
            
            if (Event == null)
                return;

            int countedQ = 0;
            int qs = 0;

            if (calcHeatGroupRanks)
                CalculateAllHeatgroupRanks();

            foreach (var entry in RealCompetingSingleEntries)
            {
                entry.QualificationObj.SetQualificationSoft("");
            }

            foreach (var entry in RealCompetingSingleEntries.Where(rc => rc.Wildcard))
            {
                entry.QualificationObj.SetQualificationSoft("qw");
            }
            // Entries whose mark contains a lower-case q at this point (such as a wildcard's qw),
            // except the extra qJ and qR marks, already use a slot and are subtracted from the
            // free slots below. The Contains test is case-sensitive, so Q is not counted.
            int nonQualifyQuals = RealCompetingSingleEntries.Count(s => s.Qualification.Contains("q") && !IsExtraQualifier(s.Qualification));

            if (Event.Type.isRun())
            {
                // After the round is past InProgress, every heat is final, and places up to
                // BestofHeat get Q.
                if (State > RoundState.InProgress)
                {
                    foreach (var heatGroup in HeatGroups)
                    {
                        foreach (var item in heatGroup.RealCompetingSingleEntries.Where(e => !e.HasFailState() && e.Grouprank != null && e.Grouprank <= BestofHeat))
                        {
                            if (!item.QualificationObj.IsOverriden)
                                countedQ++;
                            item.QualificationObj.SetQualificationSoft("Q");
                        }
                    }
                }
                else
                {
                    // While the round is running, only started heats hand out Q. Slots are
                    // reserved for heats that are not finished yet, so the fill by time does not
                    // use them up.
                    foreach (var heatGroup in HeatGroups.Where(h => h.State >= HeatgroupState.InProgress))
                    {
                        int hgq = 0;
                        foreach (var item in heatGroup.RealCompetingSingleEntries.Where(e => !e.HasFailState() && e.Grouprank != null && e.Grouprank <= BestofHeat))
                        {
                            if (!item.QualificationObj.IsOverriden)
                            {
                                countedQ++;
                                hgq++;
                            }
                            item.QualificationObj.SetQualificationSoft("Q");
                        }

                        // Example: BestofHeat 3 in a running heat with one Q so far reserves 2
                        // more slots.
                        if (heatGroup.State == HeatgroupState.InProgress && hgq < BestofHeat)
                        {
                            countedQ += (BestofHeat - hgq);
                        }
                    }
                    foreach (var heatGroup in HeatGroups.Where(h => h.State < HeatgroupState.InProgress))
                    {
                        countedQ += BestofHeat;
                    }
                }

                // Free slots by time. Example: Fastest 8, BestofHeat 2 and 3 finished heats give 8
                // − 6 = 2 extra qualifiers.
                qs = Fastest - countedQ;
            }
            else if (MinValue > 0d)
            {
                // Non-run events with a minimum value: every placed entry reaching MinValue gets
                // Q, and MinCompetitors sets the total to reach.
                foreach (var item in RealCompetingSingleEntries.Where(e => e.HeatGroup != null && !e.HasFailState() && e.Best != null))
                {
                    if (item.Best.Value >= MinValue)
                    {
                        item.QualificationObj.SetQualificationSoft("Q");
                        countedQ++;
                    }
                }

                qs = MinCompetitors - countedQ;
            }
            else
            {
                qs = MinCompetitors;
            }

            qs = qs -nonQualifyQuals;
            if (qs > 0)
            {
                List<SingleEntry> t;
                if (Event.Type.isRun())
                {
                    t = RealCompetingSingleEntries.Where(e => e.HeatGroup != null && e.Roundrank.HasValue)
                        .OrderBy(e => e.Roundrank).ToList();
                }
                else
                {
                    t = RealCompetingSingleEntries.Where(e => e.HeatGroup != null && e.Roundrank.HasValue)
                        .OrderBy(e => e.Roundrank).ToList();
                }

                int dq = 0;
                SingleEntry oldEnt = t.FirstOrDefault();
                // Entries are walked in round-rank order, and entries that already carry q or Q
                // are skipped. A v+ entry takes a slot. Other v marks are skipped and counted in
                // dq, and once the remaining slots are at or below dq, new marks become q+ instead
                // of q.
                foreach (var item in t)
                {
                    if (!item.Qualification.ToLower().Contains("q"))
                    {
                        if (item.Qualification.ToLower() == "v+" && qs > 0)
                        {
                            item.QualificationObj.setOverrideHard(false);
                            if (qs <= dq)
                                item.QualificationObj.SetQualificationSoft("q+");
                            else
                                item.QualificationObj.SetQualificationSoft("q");
                            qs--;
                        }
                        else
                        {
                            if (item.Qualification.ToLower().Contains("v"))
                            {
                                dq++;
                                continue;
                            }
                            if (qs > 0)
                            {
                                if (qs <= dq)
                                    item.QualificationObj.SetQualificationSoft("q+");
                                else
                                    item.QualificationObj.SetQualificationSoft("q");
                                qs--;
                            }
                            else if (oldEnt != null)
                            {
                                if (Event.Type.isRun())
                                {
                                    if (Math.Abs(item.Best.SortValue - oldEnt.Best.SortValue) < Double.Epsilon)
                                    {
                                        item.QualificationObj.SetQualificationSoft(oldEnt.Qualification);
                                    }
                                }
                                else
                                {
                                    if (item.Roundrank == oldEnt.Roundrank)
                                    {
                                        item.QualificationObj.SetQualificationSoft(oldEnt.Qualification);
                                    }
                                }
                            }
                        }

                        oldEnt = item;
                    }
                }
            }

            Notify(nameof(QualificationStatus));
        }

        /// <summary>
        /// With a squad, ranks within that squad; otherwise returns the round ranking.
        /// </summary>
        public IEnumerable<SingleEntry> GetSingleRanking([CanBeNull] SquadStart filterSquad, bool withNonRanked = true)
        {
            if (rlc == null)
                rlc = new ResultListComparer();
            if (filterSquad != null)
            {
                return RankingAndOrdering.GetSquadRanking(filterSquad,
                    RealCompetingSingleEntries, Event, rlc, withNonRanked);
            }

            return RankingAndOrdering.GetRanking(RankType.RoundRank,
                RealCompetingSingleEntries, Event, rlc, withNonRanked);
        }

        public IEnumerable<SingleEntry> GetSingleRanking(bool withNonRanked = true, bool addQualificationRank = false)
        {
            if (rlc == null)
                rlc = new ResultListComparer();
            var ranking = RankingAndOrdering.GetRanking(RankType.RoundRank,
                RealCompetingSingleEntries, Event, rlc, withNonRanked);
            // With addQualificationRank, entries sharing a rank are reordered so that Q comes
            // before q.
            return addQualificationRank ? QualifiedFirst(ranking, e => e.Roundrank, e => e.Qualification) : ranking;
        }

        /// <summary>
        /// The ranking with qualified entries first among equal ranks (Q before q), as HeatGroup.GetRanking
        /// does with addQualificationRank; otherwise the order stays.
        /// </summary>
        private static List<T> QualifiedFirst<T>(IEnumerable<T> ranking, Func<T, int?> rank, Func<T, string> qualification)
        {
            // Sort by rank (unranked last), then Q before q before the rest, then the original
            // position, which keeps the input order for full ties.
            return ranking.Select((e, i) => new { e, i })
                .OrderBy(x => rank(x.e) ?? int.MaxValue)
                .ThenBy(x => (qualification(x.e) ?? "").StartsWith("Q") ? 0 : (qualification(x.e) ?? "").StartsWith("q") ? 1 : 2)
                .ThenBy(x => x.i).Select(x => x.e).ToList();
        }

        /// <summary>
        /// Round and class ranks are handled by their own methods; any other rank type goes
        /// straight to RankingAndOrdering.
        /// </summary>
        public IEnumerable<SingleEntry> GetSingleRanking(RankType rankType, bool withNonRanked = true)
        {
            if (rankType == RankType.RoundRank)
                return GetSingleRanking(withNonRanked);
            if (rankType == RankType.ClassRank)
                return GetSingleClassRanking(null, withNonRanked);
            if (rlc == null)
                rlc = new ResultListComparer();
            return RankingAndOrdering.GetRanking(rankType,
                RealCompetingSingleEntries.ToList(), Event, rlc, withNonRanked);
        }

        /// <summary>
        /// With no class, returns the rankings of all classes in class order; otherwise the ranking
        /// of that class.
        /// </summary>
        public IEnumerable<SingleEntry> GetSingleClassRanking(Class filterClass, bool withNonRanked = true)
        {
            if (rlc == null)
                rlc = new ResultListComparer();
            if (filterClass == null)
                return RankingAndOrdering.GetMultipleClassesRanking(
                    RankingAndOrdering.GetClassesOrdered(Classes), RealCompetingSingleEntries, Event,
                    rlc, withNonRanked);
            return RankingAndOrdering.GetClassRanking(filterClass,
                RealCompetingSingleEntries, Event, rlc, withNonRanked);
        }

        public IEnumerable<SingleEntry> GetSingleSquadRanking(SquadStart filterSquad, bool withNonRanked = true)
        {
            if (rlc == null)
                rlc = new ResultListComparer();
            return RankingAndOrdering.GetSquadRanking(filterSquad,
                RealCompetingSingleEntries, Event, rlc, withNonRanked);
        }

        /// <summary>The round ranking; addAdvancementRank puts entries with an advancement mark (Q before q) first among equal ranks.</summary>
        public IEnumerable<MultiEntry> GetMultiRanking(bool withNonRanked = true, bool addAdvancementRank = false)
        {
            var ranking = RankingAndOrdering.GetRanking(RankType.RoundRank,
                MultiEntries, Event, withNonRanked);
            return addAdvancementRank ? QualifiedFirst(ranking, e => e.Roundrank, e => e.Qualification) : ranking;
        }

        public IEnumerable<MultiEntry> GetMultiClassRanking(Class filterClass, bool withNonRanked = true)
        {
            if (filterClass == null)
                return RankingAndOrdering.GetMultipleClassesRanking(
                    RankingAndOrdering.GetClassesOrdered(Classes), MultiEntries, Event,
                    withNonRanked);
            return RankingAndOrdering.GetClassRanking(filterClass,
                MultiEntries, Event, withNonRanked);
        }

        public IEnumerable<MultiEntry> GetMultiSquadRanking(SquadStart filterSquad, bool withNonRanked = true)
        {
            return RankingAndOrdering.GetSquadRanking(filterSquad,
                MultiEntries, Event, withNonRanked);
        }

        /// <summary>
        /// Filters by class short name, ignoring case. With no class, every record is returned.
        /// </summary>
        public List<Record> GetRecordsList(bool before, RecordTrackCaller caller, Class cls, bool filterHits = false)
        {
            var recordsList = GetRecordsList(before, caller, filterHits);
            if (cls == null)
                return recordsList;
            return recordsList.Where(r => r.ClassShort.ToLower() == cls.Short.ToLower()).ToList();
        }

        public List<Record> GetRecordsListforHeader(bool before, RecordTrackCaller caller, Class cls, bool filterHits = false)     {
            return GetRecordsList( before, caller,  cls,  filterHits);
        }

        /// <summary>
        /// Picks the point in time at which records are looked up. For events with child events, it
        /// is the start of the latest child's last round, 10 seconds earlier or later. Otherwise,
        /// "before" means 10 seconds before this round's start, and "after" means the next round's
        /// start, or 10 seconds after the latest heat's time on this round's date, or 10 seconds
        /// after this round's start.
        /// </summary>
        public List<Record> GetRecordsList(bool before, RecordTrackCaller caller, bool filterHits = false)
        {
            DateTime searchStart = new DateTime(Date.Year, Date.Month, Date.Day, Time.Hours, Time.Minutes, Time.Seconds);
            if (Event.Children.Any())
            {
                var c = Event.Children.OrderBy(s => s.Child.LastRound.Date).ThenBy(s => s.Child.LastRound.Time)
                    .LastOrDefault();
                searchStart = new DateTime(c.Child.LastRound.Date.Year, c.Child.LastRound.Date.Month, c.Child.LastRound.Date.Day, c.Child.LastRound.Time.Hours,
                    c.Child.LastRound.Time.Minutes, c.Child.LastRound.Time.Seconds);
                if (before)
                    searchStart = searchStart.Subtract(new TimeSpan(0, 0, 10));
                else
                    searchStart = searchStart.Add(new TimeSpan(0, 0, 10));
            }
            else if (before)
                searchStart = searchStart.Subtract(new TimeSpan(0, 0, 10));
            else
            {
                var nextRound = Event.GetNextRound(this);
                if (nextRound != null)
                {
                    searchStart = new DateTime(nextRound.Date.Year, nextRound.Date.Month, nextRound.Date.Day, nextRound.Time.Hours, nextRound.Time.Minutes, nextRound.Time.Seconds);
                }
                else if (HeatGroups != null && HeatGroups.Count > 0)
                {
                    var hg = HeatGroups.OrderBy(h => h.Time).LastOrDefault();
                    if (hg != null)
                    {
                        var dt = searchStart.Date;
                        dt = dt.Add(hg.Time);
                        searchStart = dt.Add(new TimeSpan(0, 0, 10));
                    }
                    else
                        searchStart = searchStart.Add(new TimeSpan(0, 0, 10));
                }
                else
                    searchStart = searchStart.Add(new TimeSpan(0, 0, 10));
            }

            return GetRecordsList(searchStart, caller, filterHits);
        }

        /// <summary>
        /// With filterHits and record-hit checking on, only records without a TypeValue, or whose
        /// filter string matches one of the round's entries, are kept.
        /// </summary>
        public List<Record> GetRecordsList(DateTime searchStart, RecordTrackCaller caller, bool filterHits = false)
        {
            List<Record> recordsList = this.Event.Competition.GetRecordsList(this.Event.EventsClasses.ToList(), searchStart, caller);
            if (filterHits && this.Event.Competition.CheckRecordHits)
            {
                List<Entry> entries = this.RealCompetingEntries.ToList();

                recordsList = recordsList.Where(r => string.IsNullOrEmpty(r.TypeValue) || entries.Any(e => r.ResolverTracker?.getFilterString(e) == r.TypeValue)).ToList();
            }
            return recordsList;
        }

        public bool IsInActive
        {
            get => _isinactive;
            set => SetProperty(ref _isinactive, value, "IsInActive");
        }

        /// <summary>
        /// On change, the text properties that include the name are refreshed too.
        /// </summary>
        public string Name
        {
            get => _name;
            set
            {
                if (SetProperty(ref _name, value))
                {
                    Notify("NameAndTime");
                    Notify("DateTimeWithRoundName");
                }
            }
        }

        public string Short
        {
            get => _short;
            set => SetProperty(ref _short, value);
        }

        public DateTime Date
        {
            get => _date;
            set
            {
                // The value is passed through DateTimeHelper.GetValidDateTime first. On change,
                // the event's start date and the competition's round dates are refreshed.
                if (SetProperty(ref _date, DateTimeHelper.GetValidDateTime(value)))
                {
                    Notify("DateTimeWithRoundName");
                    Event?.Notify("StartDate");
                    Event?.Competition?.NotifyRoundDatesChange();
                }
            }
        }

        public long EndTime_Serialize
        {
            get { return _endTimeSerialize; }
            set { _endTimeSerialize = value; }
        }

        /// <summary>
        /// Not mapped to the database; persisted through EndTime_Serialize as ticks.
        /// </summary>
        [NotMapped]
        public TimeSpan EndTime
        {
            get { return TimeSpan.FromTicks(EndTime_Serialize); }
            set { SetProperty(ref _endTimeSerialize, value.Ticks); }
        }
        
        /// <summary>
        /// Takes the round's explicit end time if set, else the latest heat-group end time, else
        /// zero.
        /// </summary>
        public TimeSpan DynamicEndTime
        {
            get
            {
                if (EndTime.Ticks > 0) return EndTime;
                if (HeatGroups != null && HeatGroups.Any())
                {
                    var hg = HeatGroups.OrderByDescending(h => h.EndTime).First().EndTime;
                    if (hg.Ticks > 0) return hg;
                }
                return new TimeSpan(0);
            }
        }

        public DateTime DynamicEndDateTime
        {

            get { return Date.Date + DynamicEndTime; }
        }

        public bool Locked
        {
            get => _locked;
            set => SetProperty(ref _locked, value);
        }
        public Round() : this(null)
        {
        }

        /// <summary>
        /// Sets defaults: today's date, a 10:00 start, preliminary heats, one try and one counted
        /// try, no start-list overrides, and empty collections. The round registers itself in the
        /// given Serie.
        /// </summary>
        public Round(Serie serie)
        {
            Serie = serie;
            if (Serie != null)
                Serie.Rounds.AddIfNotExists(this);
            Name = "";
            Short = "";
            Date = DateTime.Now.Date;
            Time = new TimeSpan(10, 0, 0);
            EndTime = new TimeSpan(0,0,0);
            IsInActive = false;
            State = RoundState.None;
            SingleEntries = new ObservableList<SingleEntry>();
            MultiEntries = new ObservableList<MultiEntry>();
            // Changes to multi entries refresh the event's cup-points info when the event has it.
            MultiEntries.CollectionChanged += MultiEntries_CollectionChanged;
            HeatGroups = new ObservableList<HeatGroup>();
            Type = RoundType.Run_PreliminaryHeats;
            RoundSquads = new ObservableList<RoundSquad>();
            Tries = 1;
            CountedTries = 1;
            Startlist_FreeInnerlane = null;
            Startlist_Heatorder = null;
            Startlist_Mode = null;
            Timeslots = new ObservableList<Timeslot>();

            DataContext.DataBaseInitialized += DataBase_DataBaseInitialized;
        }

        private void MultiEntries_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (Event != null && Event.HasParentGeneratedCupPointsInfo)
            {
                Event.Notify(nameof(Event.ParentGeneratedSingleCupPointsInfo));
                Event.Notify(nameof(Event.ParentGeneratedRelayCupPointsInfo));
            }
        }

        /// <summary>
        /// Count of timeslots followed by the localized short label.
        /// </summary>
        public string TimeslotsCountName => Timeslots.Count + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:ui:timeslot_short", null, null);

        void DataBase_DataBaseInitialized(DataContext obj)
        {
        }

        /// <summary>
        /// Moves the timeslot's entries to the round's first other timeslot, or clears their
        /// timeslot when it is the only one, then deletes the timeslot. A timeslot of another round
        /// is ignored.
        /// </summary>
        public void RemoveTimeslot(Timeslot timeslot)
        {
            if (timeslot.Round != this || Timeslots.Count == 0)
                return;
            if (Timeslots.Count == 1)
            {
                foreach (var se in timeslot.SingleEntries)
                {
                    se.Timeslot = null;
                    se.UpdateNavigation();
                }
            }
            else if (Timeslots.Count > 1)
            {
                var firstOtherTimeslot = this.Timeslots.FirstOrDefault(t => t != timeslot);
                foreach (var se in timeslot.SingleEntries)
                {
                    se.Timeslot = firstOtherTimeslot;
                    se.UpdateNavigation();
                }
            } 

            timeslot.DeleteNavigations();

            Notify(nameof(TimeslotsCountName));
        }
        

        /// <summary>
        /// Creates a timeslot registered through UpdateNavigation. Entries without a timeslot are
        /// moved into it, so the first timeslot added takes all entries.
        /// </summary>
        public Timeslot AddTimeslot(TimeSpan time, string name)
        {
            
            Timeslot ts = new Timeslot(Serie);
            ts.Round = this;
            ts.Time = time;
            ts.Name = name;
            ts.UpdateNavigation();
            foreach (var se in SingleEntries.Where(s=>s.Timeslot==null))
            {
                se.Timeslot = ts;
                se.UpdateNavigation();
            }
            Notify(nameof(TimeslotsCountName));
            return ts;
        }

        /// <summary>
        /// Adds a heat group to the given squad and timeslot. Runs other than endurance get the
        /// event's lane count as size when lanes are set, and everything else gets size 1. The
        /// group takes the next heat number in its squad and timeslot. Names are refreshed for all
        /// siblings, and with resort the numbers are renumbered 1..n. Refused with a log entry for
        /// events that are not single events.
        /// </summary>
        public HeatGroup AddHeatGroup(SquadStart squad, Timeslot timeslot, bool resort = true)
        {
            if (!EventTypeHelper.isSingleEvent(Event.Type))
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "AddHeatGroup revoked, Event " + Event?.ToString() +" (Type "+ Event.Type + ") cannot have HeatGroups", GlobalLogLevel.Warning);
                return null;
            }
            int size = 1;
            bool isRun = Event.Type.isRun();
            if (isRun && Event.AvailableLanes > 0 && !EventTypeHelper.isEndurance(Event.Type))
                size = Event.AvailableLanes;
            
            HeatGroup hg = new HeatGroup(Serie);
            hg.Squad = squad;
            hg.Timeslot = timeslot;
            hg.Round = this;
            hg.Size = size;
            hg.HeatNr = HeatGroups.Count(h => h.Squad == squad && h.Timeslot == timeslot) + 1;
            HeatGroups.Add(hg);

            HeatGroups.Where(h => h.Squad == squad && h.Timeslot == timeslot)
                .ForEach(h => h.SetDefaultName());
            hg.SetDefaultTime();

            // In an AB final, the times of all heats in the same squad and timeslot are reset, not
            // only the new one's.
            if (Type == RoundType.Run_ABFinal)
            {
                HeatGroups.Where(h => h.Squad == squad && h.Timeslot == timeslot)
                    .ForEach(h => h.SetDefaultTime());
            }
            else
            {
                hg.SetDefaultTime();
            }
                
            
            // Run heats get intermediate time values when the event defines intermediate times.
            if (isRun && this.Event.IntermediateTimes.Any())
                hg.CreateIntermediateTimeValues();

            if (resort)
                SortHeatNumbers(squad, timeslot);
            hg.EnsureExtraNames();
            return hg;
        }

        public void RemoveHeatGroup(HeatGroup hg)
        {
            if(hg==null)
                return;

            SquadStart squad = hg.Squad;
            Timeslot timeslot = hg.Timeslot;            
            // Renumbering is needed only when the removed group was not the last numbered one.
            // Example: removing heat 2 of 3 turns heat 3 into heat 2.
            var resort = HeatGroups.Where(h => h.Squad == squad && h.Timeslot == timeslot).OrderBy(h => h.HeatNr).LastOrDefault() != hg;
            hg.DeleteNavigations();
            if (resort)
            {
                SortHeatNumbers(squad, timeslot);
            }
        }       

        /// <summary>
        /// Numbers the given groups 1..n in list order, and resets their default names and times.
        /// </summary>
        public void SortHeatNumbers(IList<HeatGroup> sortedHeatGroups, bool forceRename = false)
        {
            if (sortedHeatGroups == null)
                return;

            for (int i = 1; i <= sortedHeatGroups.Count; i++)
            {
                HeatGroup heatGroup = sortedHeatGroups[i - 1];
                heatGroup.HeatNr = i;
                heatGroup.SetDefaultName(forceRename);
                heatGroup.SetDefaultTime();
            }
            Notify(nameof(HeatGroups));
        }
        /// <summary>
        /// Renumbers the groups of one squad and timeslot in their current number order, which
        /// closes gaps.
        /// </summary>
        public void SortHeatNumbers(SquadStart squad, Timeslot timeslot, bool forceRename = false)
        {
            var sortedHeatGroups = HeatGroups?
                .Where(hg => hg.Squad == squad && hg.Timeslot == timeslot)
                .OrderBy(hg => hg.HeatNr)
                .ToList();
            SortHeatNumbers(sortedHeatGroups, forceRename);
        }

        public void SetDefaultHeatGroupTimes(SquadStart squad)
        {
            if (HeatGroups == null)
                return;
            HeatGroups.Where(h => h.Squad == squad)
                .ForEach(h => h.SetDefaultTime());
        }

        [NotMapped]
        [JsonIgnore]
        public DateTime? OfficialTimestamp
        {
            get => RetrieveGenericStoreItem<DateTime?>("OfficialTimestamp");
            set => UpsertGenericStoreItem(value, "OfficialTimestamp");
        }

        public RoundState State
        {
            get => _state;
            set
            {
                // Heat groups without a squad follow the round: at StartlistOfficial or later,
                // HeatSet groups become StartlistOfficial, and below it they go back to HeatSet.
                // The first time the round reaches Finished, OfficialTimestamp is stamped, and it
                // stays even if the state goes back later.
                if (SetProperty(ref _state, value))
                {
                    if (HeatGroups != null)
                        foreach (HeatGroup hg in HeatGroups.Where(hg => hg.Squad == null).ToList())
                        {
                            if (_state >= RoundState.StartlistOfficial && hg.State == HeatgroupState.HeatSet)
                                hg.State = HeatgroupState.StartlistOfficial;
                            if (_state < RoundState.StartlistOfficial && (hg.State == HeatgroupState.StartlistOfficial))
                                hg.State = HeatgroupState.HeatSet;
                        }
                    if (State >= RoundState.Finished)
                        if (!OfficialTimestamp.HasValue)
                            OfficialTimestamp = DateTime.Now;    
                }
            }
        }

        /// <summary>
        /// A null squad gives the round's own state. A squad without a RoundSquad gives None.
        /// </summary>
        public RoundState GetRoundSquadState(SquadStart squad)
        {
            if (squad == null)
                return State;
            RoundSquad rs = RoundSquads.FirstOrDefault(r => r.SquadStart == squad);
            return rs?.State ?? RoundState.None;
        }

        public TimeSpan GetRoundSquadTime(SquadStart squad)
        {
            if (squad != null)
            {
                RoundSquad rs = RoundSquads.FirstOrDefault(r => r.SquadStart == squad);
                if (rs != null)
                    return rs.Time;
            }

            return Time;
        }

        /// <summary>
        /// For team or multi events with child events, this is the earliest start among the
        /// children's first rounds. Otherwise it is the round date plus the squad's time, or the
        /// round's time when the squad is null or unknown.
        /// </summary>
        public DateTime GetStartDateTime(SquadStart squad = null)
        {
            if (Event != null
                && EventTypeHelper.isTeamOrMultiEvent(Event.Type)
                && Event.Children != null
                && Event.Children.Any())
            {
                var firstChild = Event.Children.Where(c => c.Child?.FirstRound != null).OrderBy(c => c.Child.FirstRound.GetStartDateTime(squad)).FirstOrDefault();
                if (firstChild != null)
                {
                    return firstChild.Child.FirstRound.GetStartDateTime(squad);
                }
            }

            return Date.Date + GetRoundSquadTime(squad);
        }

        /// <summary>
        /// Lowest state among timeslots that have entries, or else among squads that have entries,
        /// or else the round's own state. It is None when timeslots or squads exist but none has
        /// entries.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public RoundState OverallMinimalRoundSquadTimeslotState
        {
            get
            {
                if (Timeslots.Any())
                {
                    var rssOrdered = Timeslots
                            .Where(rs => rs.SingleEntries != null && rs.SingleEntries.Any())
                            .OrderBy(rs => rs.State)
                        .ToList();
                    if (rssOrdered.Any())
                        return rssOrdered.First().State;
                    return RoundState.None;
                }
                else if (RoundSquads.Any())
                {
                    var rssOrdered = RoundSquads
                            .Where(rs => rs.Entries != null && rs.Entries.Any())
                            .OrderBy(rs => rs.State)
                            .ToList();
                    if (rssOrdered.Any())
                        return rssOrdered.First().State;
                    return RoundState.None;
                }
                else
                    return State;
            }
        }
        /// <summary>
        /// The highest state, chosen by the same rules as OverallMinimalRoundSquadTimeslotState.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public RoundState OverallMaximalRoundSquadTimeslotState
        {
            get
            {
                if (Timeslots.Any())
                {
                    var rssOrdered = Timeslots
                        .Where(rs => rs.SingleEntries != null && rs.SingleEntries.Any())
                            .OrderBy(rs => rs.State)
                        .ToList();
                    if (rssOrdered.Any())
                        return rssOrdered.Last().State;
                    return RoundState.None;
                }
                else if (RoundSquads.Any())
                {
                    var rssOrdered = RoundSquads
                            .Where(rs => rs.Entries != null && rs.Entries.Any())
                            .OrderBy(rs => rs.State)
                            .ToList();
                    if (rssOrdered.Any())
                        return rssOrdered.Last().State;
                    return RoundState.None;
                }
                else
                    return State;
            }
        }

        /// <summary>
        /// Returns the round itself. The setter only raises a notification, which the Time setter
        /// uses to refresh every round of the event.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public object MySelf
        {
            get => this;
            set => Notify("MySelf");
        }

        public long Time_Serialize
        {
            get { return _timeSerialize; }
            set { _timeSerialize = value; }
        }

        [NotMapped]
        public TimeSpan Time
        {
            get { return TimeSpan.FromTicks(Time_Serialize); }
            set
            {
                // On change, the derived time texts are refreshed, default times are reset for
                // heat groups without a squad, and every round of the event is notified, since
                // their start times are compared against each other.
                if (SetProperty(ref _timeSerialize, value.Ticks, "Time"))
                {
                    Notify("NameAndTime");
                    Notify("DateTimeWithRoundName");
                    SetDefaultHeatGroupTimes(null);
                    if (Event != null && Event.Rounds != null && Event.Rounds.Any())
                        Event.Rounds.ForEach(r =>
                        {
                            r.Notify("MySelf");
                        });
                }
            }
        }

        /// <summary>
        /// Start time plus estimated duration, plus the break before the award ceremony, plus the
        /// ceremony duration multiplied by the number of classes. Example: 10:00 start, duration D,
        /// a 15-minute break and 5 minutes for 2 classes give 10:25 plus D.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public TimeSpan EstimatedEnd
        {
            get
            {
                TimeSpan ts = Time;
                ts = ts.Add(EstimatedDuration);
                ts = ts.Add(TimeSpan.FromMinutes(Event.BreakToAwardCeremony));
                return ts.Add(TimeSpan.FromMinutes(Event.Competition.AwardCeremonyDuration * Event.EventsClasses.Count));
            }
        }

        [NotMapped]
        [JsonIgnore]
        public TimeSpan CalculatedEnd
        {
            get
            {
                TimeSpan ts = Time;
                ts = ts.Add(CalculatedDuration);
                ts = ts.Add(TimeSpan.FromMinutes(Event.BreakToAwardCeremony));
                return ts.Add(TimeSpan.FromMinutes(Event.Competition.AwardCeremonyDuration * Event.EventsClasses.Count));
            }
        }

        /// <summary>
        /// The localization key is built from the RoundType name, so each round type needs its own
        /// resource entry.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public string RoundNameShort => Event.Short + " (" + LocExtension.GetLocalizedValue<string>("norririo.resources:ui:RoundType_" + Type + "_short", null, null) + ")";

        [NotMapped]
        [JsonIgnore]
        public TimeSpan CalculatedDuration
        {
            get
            {
                var ts = new TimeSpan(0);
                if (ts.TotalMinutes <= 0)
                    ts = new TimeSpan(0, 1, 0);
                return ts;
            }
        }

        [NotMapped]
        [JsonIgnore]
        public TimeSpan EstimatedDuration
        {
            get
            {
                var ts = new TimeSpan(0);
                if (ts.TotalMinutes <= 0)
                    ts = new TimeSpan(0, 1, 0);
                return ts;
            }
        }

        public RoundType Type
        {
            get => _type;
            set
            {
                if (value != _type)
                    SetProperty(ref _type, value);
            }
        }

        public int Tries
        {
            get => _tries;
            set
            {
                if (SetProperty(ref _tries, value))
                    Notify(nameof(MainInfo));
            }
        }

        public int CountedTries
        {
            get => _countedTries;
            set
            {
                // Values below 1 are raised to 1, so 0 becomes 1.
                if (value < 1)
                    value = 1;
                if (SetProperty(ref _countedTries, value))
                    Notify(nameof(MainInfo));
            }
        }

        public int BestofHeat
        {
            get => _bestofheat;
            set
            {
                if (SetProperty(ref _bestofheat, value))
                    Notify(nameof(QualificationInfo));
            }
        }

        public int Fastest
        {
            get => _fastest;
            set
            {
                if (SetProperty(ref _fastest, value))
                    Notify(nameof(QualificationInfo));
            }
        }

        /// <summary>
        /// Time-based qualifier slots left after heat places. Example: Fastest 8, BestofHeat 2 and
        /// 3 heats give 2. Without heat groups the result is 0, and it can be negative.
        /// </summary>
        public int GetRemainingFastest()
        {
            if (HeatGroups != null && HeatGroups.Count > 0)
                return Fastest - (BestofHeat * HeatGroups.Count);
            return 0;
        }

        public int MinCompetitors
        {
            get => _min_competitors;
            set
            {
                if (SetProperty(ref _min_competitors, value))
                    Notify(nameof(QualificationInfo));
            }
        }

        public double MinValue
        {
            get => _min_value;
            set
            {
                // QualificationInfo is notified even when the value does not change.
                SetProperty(ref _min_value, value);
                Notify(nameof(QualificationInfo));
            }
        }

        [NotMapped]
        [JsonIgnore]
        public string QualificationInfo
        {
            // One line for each positive setting, or the localized "nothing set" text. The
            // trailing newline is trimmed.
            get
            {
                string text = "";
                if (Fastest > 0)
                    text += String.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:QualificationInfo_fastest", null, null), Fastest) +
                            Environment.NewLine;
                if (BestofHeat > 0)
                    text += String.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:QualificationInfo_best_of_heat", null, null), BestofHeat) +
                            Environment.NewLine;
                if (MinCompetitors > 0)
                    text += String.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:QualificationInfo_min_competitors", null, null), MinCompetitors) +
                            Environment.NewLine;
                if (MinValue > 0d)
                    text += String.Format(LocExtension.GetLocalizedValue<string>("norririo.resources:ui:QualificationInfo_min_value", null, null), MinValue.ToString("N2")) +
                            Environment.NewLine;
                if (text == "")
                    text = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:QualificationInfo_nothing_set", null, null);
                return text.Trim();
            }
        }

        [NotMapped]
        [JsonIgnore]
        public string MainInfo
        {
            get
            {
                string text = "";
                if (Event == null)
                    return text;
                // Vertical jump shows no main info, because this text only reports tries.
                if (Event.Type == EventType.VerticalJump)
                {
                    return text;
                }

                if (Tries > 0)
                    text += LocExtension.GetLocalizedValue<string>("norririo.resources:ui:tries", null, null) + ": " + Tries + " ";
                if (text == "")
                    text = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:round_MainInfo_nothing_set", null, null);
                return text;
            }
        }

        [NotMapped]
        public string SettingsButtonText
        {
            get
            {
                if (Event == null)
                    return "";
                if (Event.Type == EventType.VerticalJump)
                    return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:height_short", null, null);
                if (Event.Type == EventType.Throw || Event.Type == EventType.HorizontalJump)
                    return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:try_short", null, null);
                return "";

            }
        }

        [NotMapped]
        public Visibility SettingsVisibility
        {
            // Visible for every event type that is neither a run nor a vertical jump.
            get
            {
                if (Event == null)
                    return Visibility.Collapsed;
                if (Event.Type.isRun())
                    return Visibility.Collapsed;
                if (Event.Type == EventType.VerticalJump)
                    return Visibility.Collapsed;
                return Visibility.Visible;

            }
        }

        [NotMapped]
        [JsonIgnore]
        public string DetailName => Date.ToShortDateString() + " " + Time.ToString("hh\\:mm") + " - " + Event.NameWithClass;
    }
}
