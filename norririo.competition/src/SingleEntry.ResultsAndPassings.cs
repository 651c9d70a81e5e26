/*
 * Keeps an entry's Result objects shaped to fit its event, derives values from them, and records
 * transponder passings into intermediate timelines. CreateResults builds or prunes Results by
 * event kind: one result for team-calc helpers and for endurance or steeplechase, one per height
 * (or one summary) for vertical jumps, and otherwise one per try plus an optional Order -1 sum
 * result. It then refreshes navigations and the ordered view. Best, the X counts,
 * BestWithoutJumpoff and HasRetired read the ordered lists. InsertPassing turns a passing into
 * milliseconds since the heat's real start, drops passings that come too soon after the last
 * recorded one, and writes the time into the timeline that GetNextTimelineForChannel selects.
 */
using MoreLinq;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Threading.Tasks;
using norririo.competition.ExternalDevices.Transponder;
using norririo.competition.Helper;
using norririo.competition.JsonData;
using norririo.jsondata;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition
{
    public partial class SingleEntry : Entry
    {

        #region TeamCalcHelpers

        /// <summary>
        /// Creates Results if it is null, then stops there if there is no competition. It also
        /// stops when execution is not detailed and there is exactly one input result.
        /// </summary>
        public void CreateResults()
        {
            if (Results == null)
                Results = new ObservableList<Result>();
            if (this.Round.Event?.Competition == null)
            {
                norririo.resources.GlobalListener.Instance.NotifyGlobalLog(this, "Unable to Create Results, Comp is null", GlobalLogLevel.Warning);
                return;
            }


            if (!this.Round.Event.Competition.DetailedExecution && InputResults.Count == 1)
                return;


            // Results that have no Serie are given this entry's Serie and registered in that
            // Serie's result list, so every result points at the same series.
            foreach (var res in Results)
            {
                if (res.Serie == null)
                {
                    res.Serie = this.Serie;
                    this.Serie.Results.AddIfNotExists(res);
                }
            }

            Result newResult;
            // Team-calc helper: an existing single result is left as is and the method returns
            // early. Otherwise DeleteNavigations is called on each existing result and one fresh
            // aggregate result is added.
            if (IsTeamCalcHelper)
            {
                if (Results.Count == 1)
                    return;
                foreach (Result res in Results.Reverse())
                {
                    res.DeleteNavigations();
                }
                // Run events not formatted as meters or points use Time, with resolution 1 when
                // hand-timed and 2 otherwise. Format "h" forces 0, so a hand-timed run in "h" ends
                // up as Time with resolution 0. Points format gives Points with resolution 0.
                // Everything else stays Meters with resolution 2.
                int resolution = 2;
                ResultType type = ResultType.Meters;
                if (EventTypeHelper.isRun(Round.Event.Type) && !this.Round.Event.ValueFormatIsMeterOrPoints)
                {
                    type = ResultType.Time;
                    if (this.Round.Event.Competition.Handtimed)
                    {
                        resolution = 1;
                    }
                    else
                    {
                        resolution = 2;
                    }
                    if (this.Round.Event.ValueFormat == "h")
                    {
                        resolution = 0;
                    }
                }
                else if (this.Round.Event.ValueFormatIsPoints)
                {
                    resolution = 0;
                    type = ResultType.Points;
                }
                newResult = new Result(Serie)
                {
                    Entry = this,
                    Resolution = resolution,
                    Type = type,
                };
                Results.Add(newResult);
            }
            else if (this.Round.Event.Type == EventType.VerticalJump)
            {

                // Without detailed execution a vertical jump keeps one summary result: the first
                // with Order 0 and no Height is reused, DeleteNavigations is called on every other
                // result, and a new one is created if none matched.
                if (!Round.Event.Competition.DetailedExecution)
                {
                    newResult = Results.FirstOrDefault(r => r.Order == 0 && r.Height == null);
                    foreach (Result res in Results.Reverse())
                    {
                        if (res != newResult)
                            res.DeleteNavigations();
                    }
                    if (newResult == null)
                    {
                        newResult = new Result(Serie)
                        {
                            Resolution = 2,
                            Entry = this,
                            Type = ResultType.Meters,
                            Order = 0
                        };
                        Results.Add(newResult);
                    }
                }
                else if(this.HeatGroup?.Heights != null && this.HeatGroup.Heights.Count > 0)
                {
                    foreach (Height h in this.HeatGroup.Heights)
                    {
                        var res = Results.FirstOrDefault(r => r.Height == h);
                        if (res == null)
                        {

                            newResult = new Result(Serie)
                            {
                                Resolution = 2,
                                Height = h,
                                Value = (double)h.Value,
                                Entry = this,
                                Type = ResultType.Meters
                            };
                            Results.Add(newResult);

                        }
                        else
                        {
                            res.Value = (double)h.Value;
                            res.Type = ResultType.Meters;
                        }
                    }

                    // Walks backwards by index, so any removal from Results done by
                    // DeleteNavigations does not shift the entries still to be visited. Results
                    // whose Height is not in the heat group's list are detached this way.
                    for (int i = Results.Count - 1; i >= 0; i--)
                    {
                        if (!HeatGroup.Heights.Contains(Results[i].Height))
                        {
                            Results[i].DeleteNavigations();
                        }
                    }

                }
            }
            else if (EventTypeHelper.isEndurance(Round.Event.Type) || Round.Event.IsSteeplechase)
            {
                // Endurance and steeplechase keep one Time result. If exactly one already exists,
                // the method returns before navigations are updated. Otherwise the list is cleared
                // with Clear and rebuilt.
                if (Results.Count == 1)
                    return;
                Results.Clear();
                newResult = new Result(Serie);
                // Same resolution rule as for runs: 1 when hand-timed, 2 otherwise, and 0 for
                // format "h".
                if (this.Round.Event.Competition.Handtimed)
                {
                    newResult.Resolution = 1;
                }
                else
                {
                    newResult.Resolution = 2;
                }
                if (this.Round.Event.ValueFormat == "h")
                {
                    newResult.Resolution = 0;
                }
                newResult.Entry = this;
                newResult.Type = ResultType.Time;
                Results.Add(newResult);
            }
            else
            {

                int resolution = 2;
                ResultType type = ResultType.Meters;
                if (EventTypeHelper.isRun(Round.Event.Type) && !this.Round.Event.ValueFormatIsMeterOrPoints)
                {
                    type = ResultType.Time;
                    if (this.Round.Event.Competition.Handtimed)
                    {
                        resolution = 1;
                    }
                    else
                    {
                        resolution = 2;
                    }
                    if (this.Round.Event.ValueFormat == "h")
                    {
                        resolution = 0;
                    }
                }
                else if (this.Round.Event.ValueFormatIsPoints)
                {
                    resolution = 0;
                    type = ResultType.Points;
                }
                // The sum result (Order -1) exists only when more than one try counts. It is
                // created on demand and removed from Results when CountedTries drops to 1 or less.
                Result calcResIndiv = SumResult;
                if (Round.CountedTries > 1)
                {
                    if (calcResIndiv == null)
                    {
                        calcResIndiv = new Result(Serie)
                        {
                            Entry = this,
                            Resolution = resolution,
                            Type = type,
                            Order = -1
                        };
                        Results.Add(calcResIndiv);
                    }
                }
                else if (calcResIndiv != null)
                {
                    Results.Remove(calcResIndiv);
                    calcResIndiv = null;
                }
                // Only results with Order of 0 or more are counted. When their number already
                // equals Round.Tries, the method returns and the update and ordering calls at the
                // end are skipped.
                if (Results.Count(r => r.Order >= 0) == Round.Tries)
                {
                    return;
                }

                // Detaches tries beyond the configured count. For example, if Tries drops from 6
                // to 3, the results with Order 3, 4 and 5 are affected.
                foreach (Result res in Results.Reverse())
                {
                    if (res.Order >= Round.Tries)
                    {
                        res.DeleteNavigations();
                    }
                }
                // Fills any gaps so that Orders 0 to Tries-1 each have a result; results that
                // already exist are reused and keep their values.
                for (int i = 0; i < Round.Tries; i++)
                {
                    newResult = Results.FirstOrDefault(r => r.Order == i);
                    if (newResult == null)
                    {
                        newResult = new Result(Serie)
                        {
                            Entry = this,
                            Resolution = resolution,
                            Type = type,
                            Order = i
                        };
                        Results.Add(newResult);
                    }

                }

            }

            // Reached only when no branch returned early. Every remaining result updates its
            // navigation, and then the ordered view is rebuilt from the final list.
            Results.ForEach(r =>
            {
                r.UpdateNavigation();
            });

            generateOrderedResults();
        }

        /// <summary>
        /// The getter recalculates when the cached best is null or no longer belongs to an entry.
        /// The setter never stores into _best. Without detailed execution it overwrites Results[0];
        /// in every case it raises notifications for the dependent properties. It does nothing at
        /// all when the round has no event.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public Result Best
        {
            get
            {
                if (_best == null || _best.Entry == null)
                    RecalcBest();
                return _best;
            }
            set
            {
                if (Round.Event == null)
                    return;
                if (!Round.Event.Competition.DetailedExecution)
                    Results[0] = value;
                Notify("Best");
                Notify("GrouprankObj");
                Notify("OrderedResults");
                Notify("BestResultString");
            }
        }

        /// <summary>
        /// True only when at least one para guide has a non-blank last name; a null list gives
        /// false.
        /// </summary>
        public bool HasParaGuides => ParaGuides?.Any(p => !String.IsNullOrWhiteSpace(p.Lastname)) == true;
        #endregion

        /// <summary>
        /// Stored with precision 18 and scale 10. SetProperty assigns the value and raises the
        /// change notification.
        /// </summary>
        [EfPrecision(18, 10)]
        public decimal? ReactionTime
        {
            get
            {
                return _reactionTime;
            }
            set
            {
                SetProperty(ref _reactionTime, value,nameof(ReactionTime));
            }
        }

        /// <summary>
        /// Joins the Highjumptries strings of the results without jump-off, cuts the text after the
        /// last 'O', and then counts the characters left once 'O' and '-' are removed. For example
        /// "O","XO","XXX" gives "OXOXXX"; the last O is at index 2, so "OXO" is kept and the count
        /// is 1. With no 'O' at all, the whole string is counted. Non-vertical-jump events return
        /// 0.
        /// </summary>
        public int XcountWithoutJumpOff()
        {
            if (Round.Event.Type != EventType.VerticalJump) return 0;
            String toCount = "";
            foreach (Result r in OrderedResultsWithoutJumpOff)
            {
                toCount += r.Highjumptries;
            }
            int sl = toCount.LastIndexOf('O') + 1;
            if (sl > 0)
                toCount = toCount.Substring(0, sl);
            toCount = toCount.Replace("O", "");
            toCount = toCount.Replace("-", "");
            return toCount.Length;
        }
        /// <summary>
        /// Same count without cutting after the last clearance, so the failures after the last
        /// clearance are included: "OXOXXX" gives 4.
        /// </summary>
        public int TotalXcountWithoutJumpOff()
        {
            if (Round.Event.Type != EventType.VerticalJump) return 0;
            String toCount = "";
            foreach (Result r in OrderedResultsWithoutJumpOff)
            {
                toCount += r.Highjumptries;
            }
            toCount = toCount.Replace("O", "");
            toCount = toCount.Replace("-", "");
            return toCount.Length;
        }
        /// <summary>
        /// -1 when no height was cleared or the best result is no longer attached to an entry.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public int BestWithoutJumpoffxCount
        {
            get
            {
                if (BestWithoutJumpoff == null)
                    return -1;
                else if (BestWithoutJumpoff.Entry != null)
                    return BestWithoutJumpoff.xCount;
                else return -1;
            }
        }

        /// <summary>
        /// The highest Value among results without jump-off that have at least one clearance
        /// (oCount &gt; 0). Null when there is none. Ties go to the earliest result in ordered
        /// sequence, because OrderByDescending is stable.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public Result BestWithoutJumpoff
        {
            get
            {
                Result res =
                     OrderedResultsWithoutJumpOff.Where(r => r.oCount > 0)
                     .OrderByDescending(r => r.Value)
                     .FirstOrDefault();
                if (res == null)
                    return null;
                else
                    return res;
            }
        }
        /// <summary>
        /// Same computation as XcountWithoutJumpOff, but over OrderedResults, so jump-off attempts
        /// are included.
        /// </summary>
        public int Xcount()
        {
            if (Round.Event.Type != EventType.VerticalJump) return 0;
            String toCount = "";
            foreach (Result r in OrderedResults)
            {
                toCount += r.Highjumptries;
            }
            int sl = toCount.LastIndexOf('O') + 1;
            if (sl > 0)
                toCount = toCount.Substring(0, sl);
            toCount = toCount.Replace("O", "");
            toCount = toCount.Replace("-", "");
            return toCount.Length;
        }
        public int TotalXcount()
        {          
            if (Round.Event.Type != EventType.VerticalJump) return 0;
            String toCount = "";
            foreach (Result r in OrderedResults)
            {
                toCount += r.Highjumptries;
            }
            toCount = toCount.Replace("O", "");
            toCount = toCount.Replace("-", "");
            return toCount.Length;
        }

        /// <summary>
        /// An entry counts as retired when any ordered result has Value -2 together with the try
        /// string "r"; a null list gives false.
        /// </summary>
        public bool HasRetired()
        {
            if (OrderedResults == null) return false;


            if (OrderedResults.Any(or => or.Value == -2 && or.Highjumptries == "r"))
                return true;
            return false;
        }


        /// <summary>
        /// The first result with Order -1, or null; a null Results list also gives null.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public Result SumResult
        {
            get
            {
                var res =
                    Results?.FirstOrDefault(r => r.Order == -1);
                return res;
            }
        }

        /// <summary>
        /// Entries outside relay events, or with no event, are always valid. Relay entries need
        /// exactly MinRelayMembers members, so both fewer and more fail.
        /// </summary>
        public override bool GetRelayMembersValid()
        {
            if (Round?.Event == null || !Round.Event.IsRelayEvent)
                return true;

            return Round.Event.MinRelayMembers == this.RelayMembers.Count;
        }

        /// <summary>
        /// The last non-lapped timeline that has a positive time, or null if none has.
        /// </summary>
        public Timeline GetLastIntermediateTimeline()
        {
            return IntermediateTimelines.Where(i => i.Lapped==false)
                .LastOrDefault(i => i.TimeValue > 0);
        }

        public async Task AppendToPassingsFile(TransponderPassing p, string filePath)
        {
        }
        /// <summary>
        /// Returns the next timeline without a time for the given channel, starting at the last timeline that has a time.
        /// </summary>
        public static Timeline GetNextTimelineForChannel(List<Timeline> intermediateTimelines, String channel)
        {
       
            // FindLastIndex returns -1 when no timeline has a time, and Skip(-1) skips nothing, so
            // the search then covers the whole list. The timeline at lastIndex has a time and is
            // filtered out, so the first untimed one on the channel after it is returned. For
            // [A:1200, B:-1, A:-1] and channel A the result is the third entry. Here a TimeValue
            // of 0 counts as timed.
            var lastIndex = intermediateTimelines.FindLastIndex(i => i.TimeValue >= 0);
            
            return intermediateTimelines
                    .Skip(lastIndex)
                    .Where(t => t.IntermediateTime.DecoderChannel == channel)
                    .FirstOrDefault(f => f.TimeValue >= 0 == false);
        }


        public async Task<Timeline> InsertPassing(TransponderPassing passing, String channel, Boolean finishArmed = true)
        {


            // Passings for entries in a fail state or lapped are logged with the reason and
            // discarded.
            if (EntryStateHelper.IsFailState(State) || IsLapped)
            {
                GlobalListener.Instance.NotifyGlobalLog(this, $"Passing ignored ({(!IsLapped ? State.ToString() : "lapped")}): Bib {Competitor?.Bib}, Time {passing.Time}, Transponder {passing.TransponderID}, Channel {channel}", GlobalLogLevel.Warning);
                return null;
            }

            // Without a real start time no relative time can be worked out, so the passing is
            // dropped without a log entry.
            if (this.HeatGroup.RealStarttime == null) return null;

            // Milliseconds since the heat's real start, cut to int. A passing at 10:00:05.250
            // after a start at 10:00:00 gives 5250. A passing before the start gives a negative
            // value.
            int timeSinceStartMs = (int)passing.Time.Subtract((TimeSpan)this.HeatGroup.RealStarttime).TotalMilliseconds;

            if (!IntermediateTimelines.Any())
            {
                GlobalListener.Instance.NotifyGlobalLog(this, "No Timelines for Passing found", GlobalLogLevel.Error);
                return null;
            }

            // Debounce against the last timeline with a positive time. A repeat on the same
            // decoder channel must be at least PASSING_BLOCKTIME_SAME_INTERMEDIATE later; a
            // different channel must be at least PASSING_BLOCKTIME later.
            if (IntermediateTimelines.LastOrDefault(l => l.TimeValue > 0) != null)
            {
                var lastTimeline = IntermediateTimelines.Last(l => l.TimeValue > 0);
                var diffToLastPassing = timeSinceStartMs - lastTimeline.TimeValue;
                if (lastTimeline.IntermediateTime.DecoderChannel == channel) //Same intermediate time
                {

                    if (diffToLastPassing < TransponderStaticValues.PASSING_BLOCKTIME_SAME_INTERMEDIATE)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "Passing too close to Same intermediate time, ignoring passing", GlobalLogLevel.Warning);
                        return null;
                    }
                }
                else
                {
                    if (diffToLastPassing < TransponderStaticValues.PASSING_BLOCKTIME)
                    {
                        GlobalListener.Instance.NotifyGlobalLog(this, "Passing too close to last intermediate time, ignoring passing", GlobalLogLevel.Warning);
                        return null;
                    }
                }

            }

            Timeline timeline = GetNextTimelineForChannel(IntermediateTimelines, channel);

            if (timeline != null)
            {
                // While the finish is not armed, a passing that would land on a finish timeline is
                // ignored, and that timeline stays open.
                if (!finishArmed && timeline.IntermediateTime.IsFinish)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, $"Finish not armed, ignoring passing {passing.TransponderID} at {passing.Time}", GlobalLogLevel.Warning);
                    return null;
                }

                // Stores the relative milliseconds and the absolute moment built from the
                // passing's date plus its time of day. The filled timeline is returned; null means
                // nothing was recorded.
                timeline.TimeValue = timeSinceStartMs;
                timeline.PrecisionDateTime = passing.Date.Add(passing.Time);

                return timeline;
            }
            return null;
        }


        /// <summary>
        /// Positive when this entry's rounded best is larger than the reference's. Null when there
        /// is no reference.
        /// </summary>
        public double? GetDiff(SingleEntry reference)
        {
            if (reference == null)
                return null;

            return this.Best.RoundedValue - reference.Best.RoundedValue;
        }

        /// <summary>
        /// Empty text when there is no reference or the difference is zero or negative, so only the
        /// larger value gets a text: 12.34 against 12.10 formats 0.24. ValueFormat "h" or "m"
        /// selects the hours or minutes formatter; any other format uses seconds.
        /// </summary>
        public string GetDiffText(SingleEntry reference, int resolution = 2, int roundingSize = -1, string decimalSeparator = null)
        {
            var diff = GetDiff(reference);
            if (diff == null || diff.Value <= 0)
                return "";

            switch (this.Round?.Event?.ValueFormat)
            {
                case "h":
                    return TextHelper.GetTimeHoursString(diff.Value, resolution, roundingSize, decimalSeparator);
                case "m":
                    return TextHelper.GetTimeMinutesString(diff.Value, resolution, roundingSize, decimalSeparator);
                default:
                    return TextHelper.GetTimeSecondsString(diff.Value, resolution, roundingSize, decimalSeparator);
            }
        }



    }
}
