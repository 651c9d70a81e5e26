/*
 * Models one competitor's entry in a competition round, persisted to the SingleEntries table, and
 * derives display and ordering data from its timelines, its heat group and the same competitor's
 * entries in earlier and later rounds of the event. Intermediate timelines are created per event
 * intermediate time by GenerateIntermediateTimes, then turned into per-lap legs by CalculateLegs,
 * with relay members assigned to legs by their order. Qualification sorting works in pairs: a
 * value method returns a category number plus a performance, and a matching info method turns that
 * category into a label such as "Q", "q" or "qW". Several flags are kept in a generic store under
 * their property names rather than in fields, and lane-infringement and start-list state are
 * pushed to related entries through change notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using MoreLinq;
using Newtonsoft.Json;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using WPFLocalizeExtension.Extensions;

namespace norririo.competition
{
    [Serializable]
    [Table("SingleEntries")]
    public partial class SingleEntry : Entry
    {
        #region Private fields

        /// <summary>
        /// Backing fields for the change-notifying properties; the ones used in this part are
        /// written through SetProperty.
        /// </summary>
        private Communication _interview;
        private bool _startlistCheck = false;
        private Timeslot _timeslot;
        private HeatGroup _originalHeatgroup;
        private int _originalHeatgroupPosition;
        private bool _compunction;
        private Dictionary<int, int> _dropStartlist;
        private string _evaluating;
        private int? _grouprank;
        private Rank _grouprankObj;
        private HeatGroup _heatgroup;
        private int _heatposition;
        private int _heatsubposition;
        private bool _isgrouprankoverridden;
        private bool _isjumpoffentry;
        private bool _isQualificationOverridden;
        private bool _onlinediscount;
        private ObservableList<Result> _orderedResults;
        private bool _pending;
        private Qualification _qualificationObj;
        private string _qualifiction;
        private string _record;
        private ObservableList<Result> _results;
        private double _stand;
        private Height _startheight;
        private bool _guidePositionRight;
        private Result _best;
        private decimal? _reactionTime;
        private int _executionInfo;

        #endregion
        
        /// <summary>
        /// Filled from outside; not stored and not serialized to JSON, and CalculateLegs returns
        /// its legs rather than writing them here.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public List<IntermediateLeg> IntermediateLegs { get; set; }
        
        /// <summary>
        /// True as soon as any timeline is flagged as lapped; a null or empty timeline list gives
        /// false, not an exception.
        /// </summary>
        public bool IsLapped
        {
            get
            {
                if (Timelines == null || Timelines.Count == 0)
                {
                    return false;
                }

                return Timelines.Any(t => t.Lapped);
            }
        }
        
        /// <summary>
        /// Returns null when there are no timelines or no intermediate timeline with both a time
        /// and an intermediate-time definition, so callers must handle null as well as an empty
        /// list.
        /// </summary>
        public List<IntermediateLeg> CalculateLegs()
        {
            if (Timelines == null || !Timelines.Any())
            {
                return null;
            }

            // Sorted by distance so that round numbers rise as the loop walks the course;
            // IntermediateTimelines already sorts, but the time filter is applied here.
            var tls = IntermediateTimelines
                .Where(i => i.TimeValue.HasValue)
                .Where(i => i.IntermediateTime != null)
                .OrderBy(t => t.IntermediateTime?.Distance)
                .ToList();
            
            if (!tls.Any())
            {
                return null;
            }
            var legs = new List<IntermediateLeg>();
            // round is the lap currently being timed and timelinesRound is the cumulative time at
            // which that lap started, starting at 0 for the first lap.
            int round = 1;
            double timelinesRound = 0;
            foreach (var timeline in tls)
            {
                if (timeline.IntermediateTime != null && timeline.TimeValue.HasValue)
                {
                    int newRound = timeline.IntermediateTime.Round;
                    // A lap is closed by the first timeline that belongs to a higher round.
                    // Example: round-2 timeline at 60.0 and round-3 timeline at 121.5 give legs of
                    // 60.0 for round 1 and 61.5 for round 2.
                    if (newRound > round)
                    {
                        var currentStep = new IntermediateLeg { Time = timeline.TimeValue.Value - timelinesRound, Round = round, Timeline = timeline };
                        // With value format "h" the leg is rounded up to 4 decimals by
                        // AthleticsCeilingRound.
                        if (this.Round.Event.ValueFormat == "h")
                        {
                            currentStep.Time =
                                TextHelper.AthleticsCeilingRound(4, currentStep.Time);
                        }
                        legs.Add(currentStep);
                        // The next lap's start is rounded the same way, so later legs subtract a
                        // rounded boundary rather than the raw time.
                        if (this.Round.Event.ValueFormat == "h")
                        {
                            timelinesRound = TextHelper.AthleticsCeilingRound(4, timeline.TimeValue.Value);
                        }
                        else
                        {
                            timelinesRound = timeline.TimeValue.Value;
                        }
                        round = newRound;
                    }
                }
            }
            // The first timeline flagged IsFinish in distance order closes the last lap, measured
            // from the last boundary; in the example above a finish at 180.2 adds a round-3 leg of
            // 58.7. TimeValue is safe to read because tls holds only timed entries.
            var finish = tls.FirstOrDefault(it => it.IntermediateTime.IsFinish == true);
            if (finish != null)
            {
                var currentStep = new IntermediateLeg { Time = finish.TimeValue.Value - timelinesRound, Round = round, Timeline = finish };
                if (this.Round.Event.ValueFormat == "h")
                {
                    currentStep.Time =
                        TextHelper.AthleticsCeilingRound(4, currentStep.Time);
                }
                legs.Add(currentStep);
            }
            if (RelayMembers.Any())
            {
                // Index pairs each relay member, sorted by Order, with its zero-based position, so
                // member i is attached to leg i; members beyond the number of legs are left
                // unassigned.
                foreach (var pair in RelayMembers.OrderBy(r => r.Order).Index())
                {
                    if (pair.Key < legs.Count)
                    {
                        legs[pair.Key].RelayMember = pair.Value;
                    }
                }
                
            }

            return legs;
        }
        
        /// <summary>
        /// Returns a category, a performance value and a label suffix. Categories: 0 for a
        /// wildcard, the group rank (999 without one) for direct qualification, 1000 for
        /// performance qualification, 10000 otherwise, and 100000 for the entry-value or
        /// best-of-all-rounds cases.
        /// </summary>
        public Tuple<int, double, string> GetWorldAthleticsQualificationOrderValue(Round requestingRound)
        {
            string evaluatingString = $" ({LocExtension.GetLocalizedValue<string>("norririo.resources:ui:ev")})";
            SingleEntry entryUsedForResult = this;
            // When asked for a later round, the competitor's entry in that round's previous round
            // supplies the result, since qualification was earned there; without such an entry
            // this one is used.
            if (requestingRound != null && HeatGroup != null)
            {
                var previousEntry = GetPreviousSingleEntries().FirstOrDefault(p => p.Round == requestingRound.PreviousRound);
                if (previousEntry != null)
                {
                    entryUsedForResult = previousEntry;
                }
            }

            // Qualified via Wildcard
            if (IsFirstRoundEntry && this.Round == requestingRound)
            {
                if (Wildcard)
                {
                    return new Tuple<int, double, string>(0, EntryValue, evaluatingString);
                }
                else if (EntryValue > 0)
                {
                    return new Tuple<int, double, string>(100000, EntryValue, evaluatingString);
                }
                return new Tuple<int, double, string>(100000, 0, "");
            }
            // An entry that never had a heat group gets the neutral 100000 with value 0.
            if (entryUsedForResult.HeatGroup == null)
            {
                return new Tuple<int, double, string>(100000, 0, "");
            }
            // Courses of up to 400 are ordered by how the entry qualified; longer courses fall to
            // the best-performance branch below.
            if (entryUsedForResult.Round.Event.CourseLength <=400)
            {
                if (entryUsedForResult.HasDirectQualification)
                {
                    return entryUsedForResult.Grouprank == null ? new Tuple<int, double, string>(999, entryUsedForResult.Best?.ResolutionValue ?? 0, "") : new Tuple<int, double, string>(entryUsedForResult.Grouprank.Value, entryUsedForResult.Best?.ResolutionValue ?? 0, "");
                }

                if (entryUsedForResult.HasPerformanceQualification)
                {
                    return new Tuple<int, double, string>(1000, entryUsedForResult.Best?.ResolutionValue ?? 0, "");
                }
                return new Tuple<int, double, string>(10000, entryUsedForResult.Best?.ResolutionValue ?? 0, "");
            }
            else
            {
                // Collects the competitor's best from every round of the event plus, for a
                // first-round entry, its positive entry value, each tagged with a round or
                // evaluating label.
                var values = new List<Tuple<double, string>>();
                foreach (var singleRound in entryUsedForResult.Round.Event.Rounds)
                {
                    string roundString = $" ({LocExtension.GetLocalizedValue<string>($"norririo.resources:ui:RoundType_{singleRound.Type.ToString()}_short")})";
                    var entry = GetCorrespondingSingleEntryForRound(singleRound);
                    if (entry != null)
                    {
                        if (entry.Best != null)
                        {
                            values.Add(new Tuple<double, string>(entry.Best.Value, roundString));
                        }
                        if (entry.IsFirstRoundEntry && 
                            entry.EntryValue > 0)
                        {
                            values.Add(new Tuple<double, string>(entry.EntryValue, evaluatingString));
                        }
                    }
                }
                // Picks the smallest positive value. Example: a heat best of 245.3 and an entry
                // value of 240.1 give 240.1 with the evaluating label.
                var minValue = values.Where( v=> v.Item1 > 0).OrderBy(v => v.Item1).FirstOrDefault();

                if (minValue == null)
                {
                    return new Tuple<int, double, string>(100000, 0, "");
                }
                return new Tuple<int, double, string>(100000, minValue.Item1, minValue.Item2);
            }
        }
        
        /// <summary>
        /// Builds the display text for the tuple from GetWorldAthleticsQualificationOrderValue and
        /// repeats its previous-round lookup so the rank and best come from the same entry the
        /// value used.
        /// </summary>
        public string GetWorldAthleticsQualificationOrderInfo(Round requestingRound)
        {
            var value = GetWorldAthleticsQualificationOrderValue(requestingRound);
            string prefix = "";
            string resultSplitSign = ": ";
            SingleEntry entryUsedForResult = this;
            if (requestingRound != null && HeatGroup != null)
            {
                var previousEntry = GetPreviousSingleEntries().FirstOrDefault(p => p.Round == requestingRound.PreviousRound);
                if (previousEntry != null)
                {
                    entryUsedForResult = previousEntry;
                }
            }
            
            if (value.Item1 == 0)
            {
                prefix = $"qW{resultSplitSign}{TextHelper.GetTimeNormalString(value.Item2)}{value.Item3}";
            }
            else if (value.Item1 < 1000)
            {
                prefix = $"Q{resultSplitSign}{entryUsedForResult.Grouprank.ToString()} ({entryUsedForResult.Best?.PrintString(true, false, null)})";
            }
            else if (value.Item1 == 1000)
            {
                prefix = $"q{resultSplitSign}{entryUsedForResult.Best?.PrintString(true, false, null)}";
            }
            else if (value.Item1 == 10000)
            {
                prefix = entryUsedForResult.Best?.PrintString(true, false, null) ?? "";
            }
            else if (value.Item1 == 100000)
            {
                prefix = $"{TextHelper.GetTimeNormalString(value.Item2)} {value.Item3}";
            }
            
            // Trim removes the leading space the 100000 case leaves when the time string is empty;
            // an unknown category gives "".
            return prefix.Trim();
        }
        
        /// <summary>
        /// Zero-based position in the round's World Athletics ordering for the requested round;
        /// 99999 when there is no round or this entry is not in the list.
        /// </summary>
        public int GetWorldAthleticsQualificationOrder(Round requestingRound)
        {
            var entriesInOrder = Round?.EntriesInWorldAthleticsQualificationOrder(requestingRound);
            if (entriesInOrder != null)
            {
                var position = entriesInOrder.IndexOf(this);
                if (position >= 0)
                {
                    return position;
                }
            }
            return 99999;
        }

        /// <summary>
        /// Same categories as the World Athletics variant but read from this entry only; an entry
        /// without a positive best gets 10000 with double.MaxValue, which places it behind every
        /// real performance at that category.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public Tuple<int, double> QualificationOrderValue
        {
            get
            {
                if (Wildcard)
                {
                    return new Tuple<int, double>(0, EntryValue);
                }
                if (Best == null || Best.Value <= 0)
                {
                    return new Tuple<int, double>(10000, double.MaxValue);
                }
                if (HasDirectQualification)
                {
                    return Grouprank == null ? new Tuple<int, double>(999, Best.ResolutionValue) : new Tuple<int, double>(Grouprank.Value, Best.ResolutionValue);
                }
                if (HasPerformanceQualification)
                {
                    return new Tuple<int, double>(1000, Best.ResolutionValue);
                }
                return new Tuple<int, double>(10000, Best.ResolutionValue);
            }
        }

        /// <summary>
        /// The 10000 case returns "" for entries in a fail state, so they show no performance.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public string QualificationOrderInfo
        {
            get
            {
                Tuple<int, double> value = QualificationOrderValue;
                string prefix = "";
                string resultSplitSign = ": ";
                if (value.Item1 == 0)
                {
                    // Unlike the World Athletics variant, the wildcard text always shows the entry
                    // value and never a round or evaluating label.
                    prefix = $"qW{resultSplitSign} ({TextHelper.GetTimeNormalString(EntryValue)})";
                }
                else if (value.Item1 < 1000)
                {
                    prefix = $"Q{resultSplitSign}{Grouprank.ToString()} ({Best.PrintString(true, false, null)})";
                }
                else if (value.Item1 == 1000)
                {
                    prefix = $"q{resultSplitSign}{Best.PrintString(true, false, null)}";
                }
                else if (value.Item1 == 10000)
                {
                    if (HasFailState())
                    {
                        return "";
                    }

                    prefix = Best?.PrintString(true, false, null) ?? "";
                }

                return prefix.Trim();
            }
        }

        /// <summary>
        /// Zero-based position in Round.EntriesInQualificationOrder, falling back to 99999 like
        /// GetWorldAthleticsQualificationOrder.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public int QualificationOrder
        {
            get
            {
                var entriesInOrder = Round?.EntriesInQualificationOrder;
                if (entriesInOrder != null)
                {
                    var position = entriesInOrder.IndexOf(this);
                    if (position >= 0)
                    {
                        return position;
                    }
                }
                return 99999;
            }
        }

        /// <summary>
        /// Stored in the generic store under the property name, so it needs no backing field or
        /// column.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public bool PhotofinishJudgement
        {
            get => RetrieveGenericStoreItem<bool>(nameof(PhotofinishJudgement));
            set => UpsertGenericStoreItem(value, nameof(PhotofinishJudgement));
        }
        [NotMapped]
        [JsonIgnore]
        public bool IsTopAthlete
        {
            get => RetrieveGenericStoreItem<bool>(nameof(IsTopAthlete));
            set => UpsertGenericStoreItem(value, nameof(IsTopAthlete));
        }

        /// <summary>
        /// Any event not marked IsKiLaSingleEvent allows deletion. A null Round or Event does not
        /// compare equal to false, so that case goes on to the relay check.
        /// </summary>
        [NotMapped]
        public override bool CanUserSingleDelete
        {
            get
            {
                
                if (Round?.Event?.IsKiLaSingleEvent == false)
                {
                    return true;
                }
                
                // Deletion is refused while the competitor is a relay member in an entry of any
                // parent event of the event class.
                if (EventClass.Event.Parents.Any(p => p.Parent.Entries.Any(s => s.RelayMembers.Any(r => r.Competitor == Competitor))))
                {
                    return false;
                }
                return true;
            }
        }

        [NotMapped]
        [JsonIgnore]
        public bool LaneInfringement
        {
            get => RetrieveGenericStoreItem<bool>(nameof(LaneInfringement));
            set => UpsertGenericStoreItem(value, nameof(LaneInfringement));
        }

        public virtual Communication Interview
        {
            get => _interview;
            set => SetProperty(ref _interview, value);
        }
        
        /// <summary>
        /// Following rounds' entries show previous infringements, so their derived properties are
        /// notified too; call this after LaneInfringement changes, since the setter itself notifies
        /// nothing.
        /// </summary>
        public void NotifyOnLaneInfringement()
        {
            Notify(nameof(HasCurrentOrPreviousLaneInfringement));
            Notify(nameof(LaneInfringementsToolTip));
            foreach (var entry in GetFollowingSingleEntries())
            {
                entry.Notify(nameof(PreviousLaneInfringements));
                entry.Notify(nameof(LaneInfringementsToolTip));
                entry.Notify(nameof(HasCurrentOrPreviousLaneInfringement));
            }
        }

        [NotMapped]
        [JsonIgnore]
        public bool HasCurrentOrPreviousLaneInfringement
        {
            get
            {
                if (LaneInfringement)
                {
                    return true;
                }

                // Only earlier-round entries that were placed in a heat count, matching
                // PreviousLaneInfringements.
                var prevInfringements = PreviousLaneInfringements;
                if (prevInfringements != null && prevInfringements.Any())
                {
                    return true;
                }
                return false;
            }
        }

        [NotMapped]
        [JsonIgnore]
        public List<SingleEntry> PreviousLaneInfringements
        {
            get
            {
                var entries = GetPreviousSingleEntries();
                if (entries != null && entries.Any())
                {
                    return entries.Where(e => e.LaneInfringement && e.HeatGroup != null).ToList();
                }
                return new List<SingleEntry>();
            }
        }

        [NotMapped]
        [JsonIgnore]
        public string LaneInfringementsToolTip
        {
            get
            {
                // One localized header line when there is any infringement, then one "round - lane
                // position" line per earlier infringing entry; Trim drops the final line break.
                string returnString = "";
                if (HasCurrentOrPreviousLaneInfringement)
                {
                    returnString += $"{LocExtension.GetLocalizedValue<string>("norririo.resources:ui:LaneInfringement")} {Environment.NewLine}";
                }
                foreach(var entry in PreviousLaneInfringements )
                {
                    returnString += $"{entry.Round}" + " - " + $"{LocExtension.GetLocalizedValue<string>("norririo.resources:ui:lane")}" + $" {entry.Position}" + $"{Environment.NewLine}";
                }

                returnString = returnString.Trim();
                return returnString;
            }
        }

        /// <summary>
        /// Collects the same competitor's entries from the rounds the event reports as earlier;
        /// with no round or event the result is an empty list, never null.
        /// </summary>
        public List<SingleEntry> GetPreviousSingleEntries()
        {
            return Round?.Event?.GetPreviousRounds(Round)?.SelectMany(r => r.SingleEntries.Where(e => e.Competitor == Competitor)).ToList() ?? new List<SingleEntry>();
        }

        public List<SingleEntry> GetFollowingSingleEntries()
        {
            return Round?.Event?.GetFollowingRounds(Round)?.SelectMany(r => r.SingleEntries.Where(e => e.Competitor == Competitor)).ToList() ?? new List<SingleEntry>();
        }

        [NotMapped]
        [JsonIgnore]
        public TimeSpan? PursuitStartTime
        {
            get => RetrieveGenericStoreItem<TimeSpan?>(nameof(PursuitStartTime));
            // The text property is notified only when UpsertGenericStoreItem reports true, so
            // bindings to PursuitStartTimeText refresh together with the stored value.
            set
            {
                if (UpsertGenericStoreItem(value, nameof(PursuitStartTime)))
                {
                    Notify(nameof(PursuitStartTimeText));
                }
            }
        }
        
        [NotMapped]
        [JsonIgnore]
        public string PursuitStartTimeText => PursuitStartTime.HasValue ? PursuitStartTime.Value.ToString(1) : "";

        [NotMapped]
        [JsonIgnore]
        public bool IsGrouprankUnique
        {
            get => RetrieveGenericStoreItemBool(nameof(IsGrouprankUnique));
            set => UpsertGenericStoreItem(value, nameof(IsGrouprankUnique));
        }
        
        /// <summary>
        /// True for a team competitor in any event whose evaluation type is not
        /// KiLa_SingleTeamEvent; false when round, event or competitor is missing.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public bool IsTeamCalcHelper => 
            Round?.Event != null && 
            Competitor != null && Competitor.Type == CompetitorType.Team && 
            Round.Event.EvaluationType != Dradetra.Athletics.Enums.EvaluationType.KiLa_SingleTeamEvent;

        public bool StartlistCheck
        {
            get => _startlistCheck; set => SetProperty(ref _startlistCheck, value);
        }

        public override bool Start
        {
            get => _start;
            set {
                // Only a changed value recalculates the start-list check, so setting the same
                // value leaves a manual StartlistCheck untouched.
                if (SetProperty(ref _start, value))
                {
                    SetAutomaticStartlistCheck();
                }
            }
        }

        /// <summary>
        /// Changes nothing unless a competitor is set, StartChangedDateTime is set and at least one
        /// entry in the round is marked to start; otherwise StartlistCheck keeps its value. Round
        /// must be non-null once those hold.
        /// </summary>
        public void SetAutomaticStartlistCheck()
        {
            if (Competitor != null)
            {
                if (StartChangedDateTime != null)
                {
                    if (Round.SingleEntries.Any(s => s.Start))
                    {
                        // The check is cleared for a non-starter, a disqualification in any heat
                        // entry of the competitor, a DNS in an entry belonging to a multi-event, a
                        // red card or a waiting-list place, checked in that order; only an entry
                        // passing all of them is set to true.
                        if (!Start )
                        {
                            StartlistCheck = false;
                        }
                        else if (Competitor.SingleEntries.Any(s => s.HeatGroup != null &&s.State == EntryState.Dsq))
                        {
                            StartlistCheck = false;
                        }
                        else if (Competitor.SingleEntries.Any(s => s.State == EntryState.Dns && s.Parents.Where(p => p.MultiEntry?.Round?.Event != null).Any(p => EventTypeHelper.isMultiEvent(p.MultiEntry.Round.Event.Type))))
                        {
                            StartlistCheck = false;
                        }
                        else if (Competitor.Warnings == CompetitorWarnings.RedCard)
                        {
                            StartlistCheck = false;
                        }
                        else if (WaitinglistStatus == EntryWaitinglistStatus.Waitinglist)
                        {
                            StartlistCheck = false;
                        }
                        else
                        {
                            StartlistCheck = true;
                        }
                    }
                }
            }
        }
        
        public virtual Timeslot Timeslot
        {
            get => _timeslot;
            set => SetProperty(ref _timeslot, value);
        }
        public virtual HeatGroup OriginalHeatgroup
        {
            get => _originalHeatgroup;
            set => SetProperty(ref _originalHeatgroup, value);
        }

        public int OriginalHeatgroupPosition
        {
            get => _originalHeatgroupPosition;
            set => SetProperty(ref _originalHeatgroupPosition, value);
        }

        public bool HasCompeted()
        {
            // Counts as competed only when placed in a heat and past the None and Set
            // states.
            if (HeatGroup != null && State != EntryState.None && State != EntryState.Set)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// For endurance events with value format "h" the net time goes through
        /// GetTimeSecondsString with 0 decimals, is parsed back and multiplied by 1000; if parsing
        /// fails the result is 0. Other events return the net time unchanged.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public double? RoundedNettoFinishtime
        {
            get
            {
                if (NettoFinishtime == null)
                {
                    return null;
                }
                else
                {
                    double a;
                    double b = NettoFinishtime.Value;
                    if (norririo.resources.Helper.EventTypeHelper.isEndurance(Round.Event.Type)
                    && Round.Event.ValueFormat == "h")
                    {
                        a = double.TryParse(TextHelper.GetTimeSecondsString(b, 0), out a) ? a : 00;
                        return a * 1000;
                    }
                    else
                    {
                        return NettoFinishtime;
                    }
                    
                }
            }
        }

        /// <summary>
        /// Reads the first NettoFinishtime timeline; a missing timeline, missing time or a time of
        /// 0 or less gives null. Timelines must not be null here.
        /// </summary>
        public double? NettoFinishtime
        {
            get
            {
                var timeLine = Timelines.FirstOrDefault(t => t.TimelineType == TimelineType.NettoFinishtime);
                if (timeLine == null || timeLine.TimeValue == null || timeLine.TimeValue <= 0)
                {
                    return null;
                }
                else
                {
                    return timeLine.TimeValue;
                }
            }
        }

        /// <summary>
        /// One-based place in the round's single ranking; IndexOf returns -1 for an unranked entry,
        /// so the result is then 0.
        /// </summary>
        public override int GetRoundRankOrder()
        {
            return Round.GetSingleRanking(true).ToList().IndexOf(this) + 1;
        }

        /// <summary>
        /// Returns 99 without a round or its entries, the entry count plus one when the entry has
        /// no heat so it ranks after every entry, and otherwise the one-based place in the heat
        /// ranking, or 0 when the heat ranking does not contain it.
        /// </summary>
        public int GetGroupRankOrder()
        {
            if (Round == null || Round.Entries == null)
            {
                return 99;
            }

            if (HeatGroup == null)
            {
                return Round.Entries.Count() + 1;
            }
            return HeatGroup.GetRanking(true, false).ToList().IndexOf(this) + 1;
        }

        [NotMapped]
        [JsonIgnore]
        public List<Timeline> IntermediateTimelines
            => Timelines.Where(t => t.TimelineType == TimelineType.Intermediate && t.IntermediateTime != null)
                .OrderBy(r => r.IntermediateTime.Distance).ToList();

        /// <summary>
        /// Adds a timeline for each event intermediate time this entry lacks, using its order, and
        /// calls UpdateNavigation so the new timeline is linked before the next lookup.
        /// </summary>
        public void GenerateIntermediateTimes()
        {
            foreach (var eventIntermediateTime in Round.Event.IntermediateTimes)
            {
                var timeline = Timelines.FirstOrDefault(t => t.IntermediateTime == eventIntermediateTime);
                if (timeline == null)
                {
                    timeline = new Timeline(this.Serie);
                    timeline.IntermediateTime = eventIntermediateTime;
                    timeline.SingleEntry = this;
                    timeline.TimelineType = TimelineType.Intermediate;
                    timeline.Order = eventIntermediateTime.Order;
                    Timelines.Add(timeline);
                    timeline.UpdateNavigation();
                }
            }
            // Intermediate timelines without an intermediate time are removed through
            // DeleteNavigations. Reverse buffers the matches first, so the loop is not enumerating
            // Timelines live if DeleteNavigations alters it.
            foreach (var singleEntryTimeline in Timelines.Where(t => t.TimelineType == TimelineType.Intermediate && t.IntermediateTime == null).Reverse())
            {
                singleEntryTimeline.DeleteNavigations();
            }
        }

        public bool GuidePositionRight
        {
            get => _guidePositionRight;
            set => SetProperty(ref _guidePositionRight, value);
        }
        
        public ObservableList<ParaGuide> ParaGuides { get; set; }
    }

}
