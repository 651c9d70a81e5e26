/*
 * Adds the per-entry logic of a single competitor's entry. It creates para-athletics guides for
 * visually impaired runners, and picks the best result whose wind is within the limit. That result
 * drives the record lists, broken records and the PB/SB markers. One stored integer holds either a
 * throw rotation direction or a triple jump board distance, and typed views and localized texts
 * are read from it. Heat and sub-positions produce the position strings, and changing them
 * notifies every entry of the heat, since display positions depend on neighbours. Group rank is
 * wrapped in a Rank object whose changes recalculate the heat group ranks.
 */
using MoreLinq;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Xml.Serialization;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using WPFLocalizeExtension.Extensions;

namespace norririo.competition
{
    public partial class SingleEntry : Entry
    {
        /// <summary>
        /// Guides are added only when every guard passes, in this order: a class that is visually
        /// impaired and has a para classification, a competitor in a competition containing para
        /// athletics, and a run event. Any earlier failure returns without touching guides.
        /// </summary>
        public void EnsureGuides(bool forceSecondGuide = false)
        {
            if (Class == null) return;
            if (!Class.IsVisualImpaired) return;
            if (Competitor == null || Competitor.Competition == null) return;
            if (string.IsNullOrWhiteSpace(Class.ParaClassification)) return;
            if (!Competitor.Competition.ContainsParaAthletics) return;

            if (!EventTypeHelper.IsRun(this.Round.Event.Type))
                return;

            // Guides are matched by Order, so an entry that already has an order-1 guide gets no
            // second one. A new guide is built with this entry and Serie, and its UpdateNavigation
            // is called. Nothing is kept in a local variable here.
            var guide1 = ParaGuides.FirstOrDefault(f => f.Order == 1);
            if (guide1 == null)
                new ParaGuide(Serie) { Order = 1, SingleEntry = this }.UpdateNavigation();

            // A second guide is added for course lengths of 5000 or more, or when the caller
            // forces it. A 10000 course gets guides 1 and 2, while a 1500 course gets guide 2 only
            // with forceSecondGuide.
            if (forceSecondGuide || this.Round.Event.CourseLength >= 5 * 1000)
            {
                var guide2 = ParaGuides.FirstOrDefault(f => f.Order == 2);
                if (guide2 == null)
                    new ParaGuide(Serie) { Order = 2, SingleEntry = this }.UpdateNavigation();
            }
        }

        public ObservableList<Timeline> Timelines { get; set; }

        /// <summary>
        /// for getting all relevant results for integrated score / running on alle distances at the same competition with wind > limit
        /// </summary>
        /// <returns></returns>
        public Result GetWindBestResult()
        {
            // Without a heat group, round and event there is no context to judge wind, so the
            // result is null rather than Best.
            if (HeatGroup == null || HeatGroup.Round == null || HeatGroup.Round.Event == null)
                return null;

            // Events without wind measurement accept Best as it is.
            if (!this.HeatGroup.Round.Event.Wind)
                return Best;

            // For runs, wind is one value per heat group, so Best counts only when that wind is
            // set and no more than MAX_WIND. A missing or excessive heat wind falls through to
            // null.
            if (EventTypeHelper.isRun(Round.Event.Type))
            {
                if (HeatGroup.Wind != null && HeatGroup.Wind <= AthleticConstants.MAX_WIND)
                    return Best;
            }
            else
            {
                // For field events wind is per attempt. Attempts with no wind or wind above the
                // limit are dropped, and the highest value of the rest wins. If 7.10 had too much
                // wind and 6.95 was within the limit, 6.95 is returned.
                return OrderedResults
                    .Where(or => or.Wind != null && or.Wind <= AthleticConstants.MAX_WIND)
                    .OrderByDescending(or => or.Value)
                    .FirstOrDefault();
            }

            return null;
        }

        /// <summary>
        /// Records are matched against the rounded value without correction of the wind-legal best.
        /// An entry with no such best gets an empty list.
        /// </summary>
        public override List<Tuple<String, Result>> GetRecordStringList(bool withBests = true)
        {
            List<Tuple<String, Result>> list = new List<Tuple<string, Result>>();
            var best = GetWindBestResult();
            if (best == null)
                return list;
            return CalculateRecordStringList(best.RoundedValueWithoutCorrection, best, withBests);
        }

        /// <summary>
        /// Unlike GetRecordStringList, this passes the raw Value of the wind-legal best. An entry
        /// with no such best gets an empty list.
        /// </summary>
        public List<BrokenRecord> CalculateBrokenRecords(bool withBests = true)
        {
            List<BrokenRecord> list = new List<BrokenRecord>();

            var best = GetWindBestResult();
            if (best == null)
                return list;
            return CalculateBrokenRecords(best.Value, best);
        }

        /// <summary>
        /// Returns "PB" when the wind-legal best beats the personal best, "=PB" when the comparison
        /// cannot decide, and "" otherwise. A personal best of zero or less means there is nothing
        /// to beat, so no marker is given.
        /// </summary>
        public override string GetBetterAsPersonalbest()
        {
            var newBest = GetWindBestResult();
            if (newBest == null)
                return "";

            if (Personalbest <= 0)
                return "";

            if (Round == null || Round.Event == null)
                return "";

            if (HasFailState())
                return "";

            // The run flag goes into the comparison together with the old and new value. A null
            // answer means the values could not be ordered.
            var result = ValueCompareHelper.IsNewValueBetter(Personalbest, newBest.Value, EventTypeHelper.isRun(Round.Event.Type));


            if (result == null)
                return "=PB";//not comperable, so could be the same value;

            if ((bool)result == true)
                return "PB";

            return "";
        }

        /// <summary>
        /// Returns a string if its better.
        /// 
        /// SB, if it could be a new or equal SB
        /// 
        /// =SB, if its not possible to decide
        /// </summary>
        /// <returns></returns>
        public override string GetBetterAsSeasonbest()
        {
            // Unlike the PB check, a missing season best (zero or less) still allows a marker when
            // the competition sets AllowFreshSeasonBest. This lets a first result of the season be
            // flagged.
            if (Round == null || Round.Event == null || Round.Event.Competition == null)
                return "";

            if (Seasonbest <= 0 && !Round.Event.Competition.AllowFreshSeasonBest)
                return "";

            if (HasFailState())
                return "";

            var newBest = GetWindBestResult();
            if (newBest == null)
                return "";

            var result = ValueCompareHelper.IsNewValueBetter(Seasonbest, newBest.Value, EventTypeHelper.isRun(Round.Event.Type));

            if (result == null)
                return "=SB";//not comperable, so could be the same value;

            if ((bool)result == true)
                return "SB";

            return "";
        }

        /// <summary>
        /// An entry in any fail state is disabled, and otherwise it is enabled.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public bool IsEnabled
        {
            get
            {
                if (HasFailState())
                    return false;

                return true;
            }
        }

        /// <summary>
        /// -1 stands for no best result, so callers must not treat it as a real mark.
        /// </summary>
        [NotMapped]
        public override double BestValue
        {
            get
            {
                if (Best == null)
                    return -1;

                return Best.Value;
            }
        }

        /// <summary>
        /// Only one of possible setting exists per event. So this value might hold different values for different events.
        /// 
        /// For Throw: 0 = NotSet, 1 = right, 2 = left
        /// For TripleJump: 0 = NotSet, 1 = ShortDistance, 2 = NormalDistance (0 = Normaldistance)
        /// </summary>
        public int ExecutionInfo
        {
            // The same integer backs both TripleJumpBoardDistance and ThrowRotationDirection. A
            // change therefore raises notifications for both typed views and both text properties.
            // SetProperty only reports true when the value actually changed.
            get { return _executionInfo; }
            set 
            { 
                if(SetProperty(ref _executionInfo, value))
                {
                    Notify("TripleJumpBoardDistance");
                    Notify("ThrowRotationDirection");
                    Notify("ExecutionInfoText");
                    Notify("ExecutionInfoTextWithCaption");
                }
            }
        }

        [NotMapped]
        [JsonIgnore]
        public string ExecutionInfoTextWithCaption
        {
            get
            {
                // Yields "caption: text" only for events that show execution info on single
                // entries, and an empty string otherwise.
                if (Round.Event.HasExecutionInfoForSingleEntries)
                    return Round.Event.EntryExecutionInfoCaption + ": " + ExecutionInfoText;

                return "";
            }
        }

        [NotMapped]
        [JsonIgnore]
        public string ExecutionInfoText
        {
            get
            {
                // The resource key is the prefix plus the enum member name. Rotation direction is
                // checked first, so an event that reports it never shows board distance text. The
                // printing variants below use the same order with printing and short-printing
                // keys.
                if (Round.Event.HasRotationDirectionInfoForSingleEntries)
                    return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:RotationDirection_" + ThrowRotationDirection.ToString());
                else if (Round.Event.IsTripleJump)
                    return LocExtension.GetLocalizedValue<string>("norririo.resources:ui:TripleJumpBoardDistance_" + TripleJumpBoardDistance.ToString());
                else return "";
            }
        }

        [NotMapped]
        [JsonIgnore]
        public string ExecutionInfoPrintText
        {
            get
            {
                if (Round.Event.HasRotationDirectionInfoForSingleEntries)
                    return norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:RotationDirection_" + ThrowRotationDirection.ToString());
                else if (Round.Event.IsTripleJump)
                    return norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:TripleJumpBoardDistance_" + TripleJumpBoardDistance.ToString());
                else return "";
            }
        }

        [NotMapped]
        [JsonIgnore]
        public string ExecutionInfoPrintShortText
        {
            get
            {
                if (Round.Event.HasRotationDirectionInfoForSingleEntries)
                    return norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:RotationDirection_short_" + ThrowRotationDirection.ToString());
                else if (Round.Event.IsTripleJump)
                    return norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:TripleJumpBoardDistance_short_" + TripleJumpBoardDistance.ToString());
                else return "";
            }
        }

        [NotMapped]
        [JsonIgnore]
        public norririo.resources.Enums.TripleJumpBoardDistance TripleJumpBoardDistance
        {
            get
            {
                // The stored integer is turned into the enum by the helper. Writing the enum's
                // integer goes through ExecutionInfo, so all dependent notifications fire.
                return TripleJumpBoardDistanceHelper.GetTripleJumpBoardDistance(ExecutionInfo);
            }
            set
            {
                ExecutionInfo = (int)value;
            }
        }

        [NotMapped]
        [JsonIgnore]
        public norririo.resources.Enums.RotationDirection ThrowRotationDirection
        {
            get
            {
                // Shares storage with TripleJumpBoardDistance, so setting a rotation direction
                // overwrites any board distance value and the reverse.
                return RotationDirectionHelper.GetRotationDirection(ExecutionInfo);
            }
            set
            {
                ExecutionInfo = (int)value;
            }
        }

        //internal values
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int Id { get; set; }
        public string Evaluating
        {
            get { return _evaluating; }
            set { SetProperty(ref _evaluating, value); }
        }
        public bool Pending
        {
            get { return _pending; }
            set { SetProperty(ref _pending, value); }
        }

        public bool IsBestReadOnly
        {
            get
            {
                // The best is read-only only in competitions with detailed execution and while the
                // entry has no fail state. A missing round or event leaves it editable.
                if (Round == null || Round.Event == null)
                    return false;

                if (Round.Event.Competition.DetailedExecution == false)
                    return false;

                if (HasFailState())
                    return false;

                return true;
            }
        }

        public string SimpleIrmState
        {
            get
            {
                // Fail states show their localized entry-state text from the printing resources,
                // keyed by the state name, and every other state shows "OK".
                if (HasFailState())
                    return norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + State.ToString());

                return "OK";
            }
        }

        public override EntryState State
        {
            get
            {
                return _state;
            }
            set
            {
                // Only an actual change re-runs SetAutomaticStartlistCheck on every single entry
                // of the same competitor, this one included. The null-conditionals skip this when
                // there is no competitor or entry list.
                if (SetProperty(ref _state, value))
                {
                    this.Competitor?.SingleEntries?.ForEach(se => se.SetAutomaticStartlistCheck());
                    Notify("SimpleIrmState");
                }
            }
        }

        [NotMapped]
        [JsonIgnore]
        public virtual ObservableList<AlternativeEvaluationSingleEntry> Evaluations { get; set; }

        [NotMapped]
        [JsonIgnore]
        public Comment CommentObj
        {
            get
            {
                // Each read wraps the current comment string in a new Comment.
                return new Comment(Comment, this);
            }
            set
            {
                // Only CommentValue is kept, and Comment and EntryStatus are notified only when it
                // changed. A null value throws when CommentValue is read.
                var comment = value.CommentValue;

                if (SetProperty(ref _comment, comment))
                {
                    Notify("Comment");
                    Notify("EntryStatus");
                }
            }
        }

        [NotMapped]
        [JsonIgnore]
        public bool HasEntryValue
        {
            get
            {
                // The small threshold treats zero, negative values and tiny leftovers as no entry
                // value.
                if (EntryValue < 0.0001)
                    return false;

                return true;
            }
        }

        public string ExtendedInfo
        {
            get
            {
                // Parts are appended in a fixed order: bib with ": ", name, year of birth, class
                // short name, round time and event name with info. Each part needs its source to
                // be present, so an entry with only a class and round gives " class time event".
                string info = "";
                if (Competitor != null)
                {
                    if (!string.IsNullOrWhiteSpace(Competitor.Bib))
                        info += Competitor.Bib + ": ";

                    info += Competitor.NameSeperated;
                    // The year of birth is added only for single competitors and when
                    // one is set.
                    if (Competitor.Yob > 0 && Competitor.Type == CompetitorType.Single)
                        info += " " + Competitor.Yob.ToString();
                }
                if (Class != null)
                    info += " " + Class.Short;
                if (Round != null)
                {
                    info += " " + Round.Time.ToString();
                    if (Round.Event != null)
                        info += " " + Round.Event.NameWithInfo;
                }
                return info;
            }
        }

        //relation-values

        public ObservableList<Result> Results
        {
            get { return _results; }
            set { SetProperty(ref _results, value); }
        }

        [NotMapped]
        [JsonIgnore]
        [XmlIgnore]
        public List<Result> InputResults
        {
            // Returns null when Results is null. Otherwise it returns a new filtered list on each
            // read, so changes to it do not reach Results.
            get
            {
                var results = Results;
                if (results == null)
                    return null;

                return results.Where(r => r.IsInputResult).ToList();
            }
        }

        //temporary dictionary with startlist in the heatgroup
        [NotMapped]
        public Dictionary<int, int> DropStartlist
        {
            // Holds a temporary startlist for the heat group. HeatPosition keeps key 0 in step
            // with itself.
            get { return _dropStartlist; }
            set { SetProperty(ref _dropStartlist, value); }
        }
        public int HeatSubPosition
        {
            get { return _heatsubposition; }
            // A sub-position change can alter how every entry of the heat shows its position, so
            // all of them are notified, not just this one.
            set { if (SetProperty(ref _heatsubposition, value))
                {
                    Notify("Position");
                    NotifyPositionForDisplayInAllEntriesOfHeat();
                } }
        }
        public int HeatPosition
        {
            get { return _heatposition; }
            set { if (SetProperty(ref _heatposition, value))
                {
                    Notify("Position");
                    NotifyPositionForDisplayInAllEntriesOfHeat();
                }
                // This runs on every set, even when the position is unchanged, as long as a
                // dictionary exists.
                if (DropStartlist != null)
                    DropStartlist[0] = HeatPosition;
            }
        }
        protected void NotifyPositionForDisplayInAllEntriesOfHeat()
        {
            // PositionForDisplay of each entry depends on whether another entry shares its heat
            // position, so all entries in the heat group must refresh.
            Notify("PositionForDisplay");
            if (HeatGroup != null)
                foreach (var entry in HeatGroup.Entries)
                    entry.Notify("PositionForDisplay");
        }

        public string DropStartlistAsJson
        {
            get
            {
                // A null dictionary is written as an empty string rather than JSON null.
                if (DropStartlist == null)
                    return "";

                return JsonConvert.SerializeObject(DropStartlist);
            }
            set
            {
                // A null string clears the dictionary. Any other string is parsed as a JSON object
                // of integer keys to integer values.
                if (value == null)
                {
                    DropStartlist = null;
                    return;
                }

                DropStartlist = JsonConvert.DeserializeObject<Dictionary<int, int>>(value);
            }
        }

        [NotMapped]
        [JsonIgnore]
        public bool HasSameClubAsNeighbor
        {
            get
            {
                if (HeatGroup == null)
                    return false;

                // Only the competing entries directly before and after are checked. For heat
                // position 4, those are positions 3 and 5, and either one sharing the club gives
                // true.
                var before = HeatGroup.RealCompetingSingleEntries.FirstOrDefault(ee => ee.HeatPosition == HeatPosition - 1);
                var after = HeatGroup.RealCompetingSingleEntries.FirstOrDefault(ee => ee.HeatPosition == HeatPosition + 1);

                if (((before != null && before.Competitor.Club == Competitor.Club) || (after != null && after.Competitor.Club == Competitor.Club)))
                    return true;

                return false;
            }
        }



        //overwritten Entry-Properties:

        [NotMapped]
        [JsonIgnore]
        public override string EntryValueDetail
        {
            get
            {
                return EntryHelper.EntryValueToString(this);
            }
        }

        [NotMapped]
        [JsonIgnore]
        public override string PersonalBestDetail
        {
            get
            {
                return EntryHelper.EntryBestsValueToString(this, Personalbest);
            }
        }

        [NotMapped]
        [JsonIgnore]
        public override string SeasonBestDetail
        {
            get
            {
                return EntryHelper.EntryBestsValueToString(this, Seasonbest);
            }
        }
        //dynamic properties

        [NotMapped]
        [JsonIgnore]
        public string Position
        {
            get
            {
                if (HeatGroup == null)
                    return "";

                // None and Mass modes show the heat position alone, such as "3". Other modes add
                // the sub-position, such as "3-2". A null round makes both comparisons false, so
                // the combined form is used.
                if (this.HeatGroup.Round?.EffectiveSetMode == SetMode.None || this.HeatGroup.Round?.EffectiveSetMode == SetMode.Mass)
                    return HeatPosition.ToString();

                return HeatPosition.ToString() + "-" + HeatSubPosition.ToString();
            }
        }

        [NotMapped]
        [JsonIgnore]
        public string PositionForDisplay
        {
            get
            {
                if (HeatGroup == null) return "";
                // The sub-position is shown only when the mode uses one and another entry shares
                // this heat position. Two entries at 3 with sub-positions 1 and 2 show "3-1" and
                // "3-2", and an entry alone at 3 shows "3".
                if (HeatGroup.Round?.EffectiveSetMode != SetMode.None &&
                    HeatGroup.Round?.EffectiveSetMode != SetMode.Mass &&
                    HeatGroup.Entries.Any(e => e!=this && e.HeatPosition == HeatPosition)) return HeatPosition.ToString() + "-" + HeatSubPosition.ToString();
                return HeatPosition.ToString();
            }
        }

        [NotMapped]
        [JsonIgnore]
        public int SimplifiedPosition
        {
            get
            {
                // The null-conditional chain makes this test false when the heat group, round or
                // event is missing, so those cases go to GetSimplifiedPosition.
                if (HeatGroup?.Round?.Event?.Competition.CountSimplifiedPosition == true)
                {
                    switch (HeatGroup?.Round?.EffectiveSetMode)
                    {
                        case SetMode.Double:
                            // In double mode the position is the one-based rank by heat position,
                            // then sub-position, among competing entries; an entry not in that
                            // list gives 0.
                            return HeatGroup.RealCompetingSingleEntries.OrderBy(h => h.HeatPosition).ThenBy(h => h.HeatSubPosition).ToList().IndexOf(this) + 1;
                        case SetMode.Groups:
                            // In groups mode the position counts competing entries on lower
                            // heat positions plus this sub-position; with four entries before it
                            // and sub-position 2 the result is 6.
                            return HeatGroup.RealCompetingSingleEntries.Count(se => se.HeatPosition<HeatPosition) + HeatSubPosition;
                    }

                    // Modes other than Double and Groups, or a missing round, return the heat
                    // position as it is.
                    return HeatPosition;
                }

                return GetSimplifiedPosition(HeatGroup, HeatPosition, HeatSubPosition);
            }
        }

        //other relation-values
        [NotMapped]
        [JsonIgnore]
        public Rank GrouprankObj
        {
            get
            {
                // The wrapper is rebuilt when it is missing or belongs to another entry, but only
                // while a heat group is set. Without one, the current value, possibly null, is
                // returned. A rebuild copies the rank, override flag and uniqueness, and hooks the
                // change handler.
                if ((_grouprankObj == null || _grouprankObj.Owner != this) && HeatGroup != null)
                {
                    _grouprankObj = new Rank(Grouprank, IsGroupRankOverridden, this);
                    _grouprankObj.IsUnique = IsGrouprankUnique;

                    _grouprankObj.PropertyChanged += GrouprankObj_PropertyChanged;
                    Notify("GrouprankObj");
                }
                return _grouprankObj;
            }
            set
            {
                // The old wrapper is unhooked first so its changes no longer reach this entry. The
                // new value is hooked unconditionally, so null throws.
                if (_grouprankObj != null)
                    _grouprankObj.PropertyChanged -= GrouprankObj_PropertyChanged;

                _grouprankObj = value;

                _grouprankObj.PropertyChanged += GrouprankObj_PropertyChanged;

                // Heat group ranks are recalculated only while the global listener has
                // notifications switched on.
                if (resources.GlobalListener.Instance.Notificate)
                    if (HeatGroup != null)
                        HeatGroup.CalculateHeatGroupRanks();

                Notify("GrouprankObj");
            }
        }

        public Height Startheight
        {
            get { return _startheight; }
            set { SetProperty(ref _startheight, value); }
        }

        public bool IsQualificationOverridden
        {
            get { return _isQualificationOverridden; }
            set 
            { 
                // The flag is stored and pushed to the qualification object even when unchanged,
                // so the hard override is always resent.
                _isQualificationOverridden = value; 
                QualificationObj.setOverrideHard(value);
                Notify("IsQualificationOverridden");
            }
        }

        public virtual HeatGroup HeatGroup
        {
            get { return _heatgroup; }
            set
            {
                // Moving to another heat group changes the position text of this entry and the
                // neighbours' display positions.
                if (SetProperty(ref _heatgroup, value))
                {
                    Notify("Position");
                    NotifyPositionForDisplayInAllEntriesOfHeat();
                }
            }
        }

        [NotMapped]
        [JsonIgnore]
        public double Average
        {
            get
            {
                // Only positive input values count, and an entry in a fail state averages to 0.
                // For 7.00, 0, 7.20 and -1 the result is (7.00 + 7.20) / 2 = 7.10, and no positive
                // value gives 0.
                if (HasFailState())
                    return 0;

                double summand = 0;
                int count = 0;

                foreach (Result r in InputResults)
                {
                    if(r.Value>0)
                    {
                        summand += r.Value;
                        count++;
                    }
                }

                if (count > 0)
                    return summand / count;

                return 0;
            }
        }

        [NotMapped]
        [JsonIgnore]
        public bool IsJumpOffEntry
        {
            get { return _isjumpoffentry; }
            set { SetProperty(ref _isjumpoffentry, value); }
        }

        [NotMapped]
        [JsonIgnore]
        public Result FirstUnsetResult
        {
            get
            {
                if (Round == null || Round.Event == null)
                    return null;

                // The first ordered result with an empty tries string is the next one to fill. It
                // is null when all are filled or the entry lacks a round or event.
                foreach (Result r in OrderedResults)
                {
                    if (r.Highjumptries == "")
                        return r;
                }

                return null;
            }
        }

        public double Stand
        {
            // Unlike most properties here, the setter raises no change notification.
            get { return _stand; }
            set { _stand = value; }
        }

        [NotMapped]
        [JsonIgnore]
        public string AverageString
        {
            get
            {
                if (Round == null || Round.Event == null)
                    return "";

                // Runs format the average as a time with two decimals. Other events use
                // fixed-point with the culture's default number of decimals.
                if (EventTypeHelper.isRun(Round.Event.Type))
                {
                    return TextHelper.GetTimeNormalString(Average, 2);
                }
                else
                {
                    return Average.ToString("F");
                }
            }
        }

        [NotMapped]
        [JsonIgnore]
        public ObservableList<Result> OrderedResults
        {
            get
            {
                // The list is built once by generateOrderedResults and cached in _orderedResults.
                if (_orderedResults == null)
                    generateOrderedResults();

                return _orderedResults;
            }
        }

        [NotMapped]
        [JsonIgnore]
        public List<Result> OrderedResultsWithoutJumpOff
        {
            get
            {
                // Only vertical jumps yield results, keeping those with a height that is not a
                // jump-off. Every other event type gets an empty list.
                if (Round == null || Round.Event == null)
                    return new List<Result>();

                if(Round.Event.Type == EventType.VerticalJump)
                {
                    if (OrderedResults == null || OrderedResults.Count == 0)
                        return new List<Result>();

                    return OrderedResults.Where(r => r.Height != null && !r.Height.IsJumpOff).ToList();
                }

                return new List<Result>();
            }
        }

        [NotMapped]
        [JsonIgnore]
        public bool AnyResultSubmitted
        {
            get
            {
                // A missing round or event counts as submitted. Team calculation helpers check all
                // results, not only input results, for a non-zero value.
                if (Round == null || Round.Event == null)
                    return true;

                if(IsTeamCalcHelper)
                {
                    return Results.Any(res => res.Value != 0);
                }

                // Detailed vertical jumps count as submitted once any tries string is filled.
                // Vertical jumps without detailed execution fall back to the non-zero value test.
                if (Round.Event.Type == EventType.VerticalJump && Round.Event.Competition.DetailedExecution)
                {
                    return InputResults.Any(res => res.Highjumptries != "");
                }
                else
                {
                    return InputResults.Any(res => res.Value != 0);
                }
            }
        }

        [NotMapped]
        [JsonIgnore]
        public bool AnyAttemptedResultSubmitted
        {
            get
            {
                if (Round?.Event == null)
                    return true;

                if (Round.Event.Type == EventType.VerticalJump && Round.Event.Competition.DetailedExecution)
                {
                    // Stricter than AnyResultSubmitted: a tries string of "-" does not count, and
                    // a value must be non-zero and above -2. So -1 counts while -2 and lower do
                    // not.
                    return InputResults.Any(res => res.Highjumptries != "" && res.Highjumptries != "-");
                }
                else
                {
                    return InputResults.Any(res => res.Value != 0 && res.Value > -2);
                }
            }
        }

        [NotMapped]
        [JsonIgnore]
        public bool AllResultSubmitted
        {
            get
            {
                if (Round == null || Round.Event == null)
                    return true;

                // Vertical jumps check the tries string whether or not execution is detailed. An
                // entry with no input results yields true here.
                if (Round.Event.Type == EventType.VerticalJump)
                    return InputResults.All(res => res.Highjumptries != "");
                else
                    return InputResults.All(res => res.Value != 0);
            }
        }

        public int? Grouprank
        {
            get { return _grouprank; }
            set
            {
                // Only a real change notifies GrouprankObj. An existing wrapper owned by this
                // entry is not rebuilt by its getter.
                if (SetProperty(ref _grouprank, value))
                    Notify("GrouprankObj");
            }
        }

        public bool IsGroupRankOverridden
        {
            get { return _isgrouprankoverridden; }
            set
            {
                // Reading GrouprankObj here may first build the wrapper. The flag is always
                // stored, pushed as a hard override and notified, even when unchanged.
                _isgrouprankoverridden = value;
                GrouprankObj.setOverrideHard(value);
                Notify("IsGroupRankOverridden");
                Notify("GrouprankObj");
            }
        }
    }
}
