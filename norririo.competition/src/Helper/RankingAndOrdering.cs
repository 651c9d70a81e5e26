/*
 * Builds ordered result lists for athletics events and writes derived ranks back onto entries. For
 * single entries, multi entries and their alternative-evaluation wrappers, a GetRanking variant
 * first emits the entries that carry the requested rank, sorted by that rank with a bib or name
 * tie-break. It then appends the unranked entries in the order produced by the matching
 * GetNoRankEntriesOrdered, which sorts by performance or points and then by state buckets. Class
 * and squad helpers only filter entries before delegating to GetRanking. The Calculate methods
 * renumber Roundrank within each class, squad or custom storing entity, and tied entries share a
 * rank.
 */
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition.Comparer;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;

namespace norririo.competition.Helper
{
    public static class RankingAndOrdering
    {

        /// <summary>
        /// Maps an entry to the rank that GetRanking sorts by. A null result means the entry is
        /// unranked for that rank type and belongs in the unranked tail.
        /// </summary>
        public delegate int? SingleEntryToRankDelegate(SingleEntry e);

        /// <summary>
        /// The Entry-typed accessors below are assigned to the SingleEntry and MultiEntry rank
        /// delegates, which compiles because both entry types convert to Entry. The group rank
        /// accessor takes SingleEntry, so only the single-entry GetRanking offers GroupRank.
        /// </summary>
        public static int? EntryToRoundRank(Entry e)
        {
            return e.Roundrank;
        }
        public static int? EntryToAlternativeRank(Entry e)
        {
            return e.Alternativerank;
        }
        public static int? EntryToClassRank(Entry e)
        {
            return e.Classrank;
        }
        public static int? EntryToSquadRank(Entry e)
        {
            return e.Squadrank;
        }
        public static int? SingleEntryToGroupRank(SingleEntry e)
        {
            return e.Grouprank;
        }

        /// <summary>
        /// Concatenates the class rankings in the order the classes are given, not by Class.Order,
        /// and entries whose class is not listed are dropped. Entries are materialized once up
        /// front so that the per-class filters do not re-enumerate a lazy source for every class.
        /// </summary>
        public static IEnumerable<SingleEntry> GetMultipleClassesRanking(IEnumerable<Class> classes, IEnumerable<SingleEntry> entries, Event ev, ResultListComparer rlc, bool withNonRanked = true)
        {
            List<SingleEntry> resultEntries = new List<SingleEntry>();
            IList<Class> fClasses = classes as IList<Class> ?? classes.ToList();
            // No classes means an empty result, even when entries exist.
            if (!fClasses.Any())
            {
                return resultEntries;
            }

            IList<SingleEntry> fEntries = entries as IList<SingleEntry> ?? entries.ToList();
            foreach (Class c1 in fClasses)
            {
                resultEntries.AddRange(GetClassRanking(c1, fEntries, ev, rlc, withNonRanked));
            }

            return resultEntries;
        }

        /// <summary>
        /// Keeps only the entries of the given class and ranks them by ClassRank. A null entries
        /// sequence gives an empty list rather than an error.
        /// </summary>
        public static IEnumerable<SingleEntry> GetClassRanking(Class filterClass, IEnumerable<SingleEntry> entries, Event ev, ResultListComparer rlc, bool withNonRanked = true)
        {
            if (entries == null)
            {
                return new List<SingleEntry>();
            }

            return GetRanking(RankType.ClassRank, entries.Where(e => e.Class == filterClass), ev, rlc, withNonRanked);
        }

        /// <summary>
        /// Same as GetClassRanking, but it filters by squad and ranks by SquadRank.
        /// </summary>
        public static IEnumerable<SingleEntry> GetSquadRanking(SquadStart filterSquad, IEnumerable<SingleEntry> entries, Event ev, ResultListComparer rlc, bool withNonRanked = true)
        {
            if (entries == null)
            {
                return new List<SingleEntry>();
            }

            return GetRanking(RankType.SquadRank, entries.Where(e => e.Squad == filterSquad), ev, rlc, withNonRanked);
        }

        /// <summary>
        /// Ranked entries come first, then the unranked ones if withNonRanked is set. Entries
        /// without a HeatGroup and team calculation helpers never appear in the result. rlc is only
        /// passed on to order the unranked tail.
        /// </summary>
        public static IEnumerable<SingleEntry> GetRanking(RankType rankType, IEnumerable<SingleEntry> entries, Event ev, ResultListComparer rlc = null, bool withNonRanked = true, bool enableHeatPositionSubSort = false)
        {

            SingleEntryToRankDelegate toRank;
            List<SingleEntry> rankingEntries = new List<SingleEntry>();

            // Team calculation helper entries are removed before anything else, so an input made
            // only of helpers returns empty.
            List<SingleEntry> fEntries = entries != null ? entries.Where(e => !e.IsTeamCalcHelper).ToList() : null;
            if (fEntries == null || !fEntries.Any())
            {
                return rankingEntries; //empty
            }

            // Unsupported rank types return an empty list.
            switch (rankType)
            {
                case RankType.GroupRank:
                    toRank = SingleEntryToGroupRank;
                    break;
                case RankType.RoundRank:
                    toRank = EntryToRoundRank;
                    break;
                case RankType.AlternativeRank:
                    toRank = EntryToAlternativeRank;
                    break;
                case RankType.ClassRank:
                    toRank = EntryToClassRank;
                    break;
                case RankType.SquadRank:
                    toRank = EntryToSquadRank;
                    break;
                default:
                    return rankingEntries; //empty
            }

            // The sort keys are rank ascending, then optionally HeatPosition descending, then
            // numeric bib ascending. A missing competitor counts as bib 0, so it sorts ahead of
            // real bibs on a tie. Example: ranks 2,1,1 with bibs 40,12,7 come out as bib 7, bib
            // 12, bib 40.
            IOrderedEnumerable<SingleEntry> rankedEntries = fEntries
                .Where(e => toRank(e).HasValue && e.HeatGroup != null)
                .OrderBy(e => toRank(e));
            if (enableHeatPositionSubSort)
            {
                rankedEntries = rankedEntries.ThenByDescending(e => e.HeatPosition);
            }
            rankedEntries = rankedEntries.ThenBy(e => e.Competitor?.NumericBib ?? 0);

            // MoreLinq's DistinctBy keeps the first entry per competitor, so a competitor with
            // several ranked entries appears once, at their best-sorted position.
            rankingEntries.AddRange(rankedEntries.DistinctBy(d => d.Competitor));

            // The unranked tail is built from fEntries and is not passed through DistinctBy.
            if(withNonRanked)
                rankingEntries.AddRange(GetNoRankEntriesOrdered(fEntries.Where(e => !toRank(e).HasValue && e.HeatGroup != null), ev, rlc));
            
            return rankingEntries;
        }

        /// <summary>
        /// Works like GetRanking, but it reads the rank stored under storingEntity through
        /// GetCustomRank, as written by CalculateCustomRanks. There is no heat-position sub-sort
        /// and no competitor deduplication.
        /// </summary>
        public static IEnumerable<SingleEntry> GetCustomRanking(string storingEntity, IEnumerable<SingleEntry> entries, Event ev, ResultListComparer rlc, bool withNonRanked = true)
        {
            List<SingleEntry> rankingEntries = new List<SingleEntry>();

            List<SingleEntry> fEntries = entries != null ? entries.Where(e => !e.IsTeamCalcHelper).ToList() : null;
            if (fEntries == null || !fEntries.Any())
            {
                return rankingEntries; //empty
            }

            rankingEntries.AddRange(fEntries.Where(e => e.GetCustomRank(storingEntity).HasValue && e.HeatGroup != null)
                .OrderBy(e => e.GetCustomRank(storingEntity))
                .ThenBy(e => e.Competitor?.NumericBib ?? 0));
            if(withNonRanked)
                rankingEntries.AddRange(GetNoRankEntriesOrdered(fEntries.Where(e => !e.GetCustomRank(storingEntity).HasValue && e.HeatGroup != null), ev, rlc));

            return rankingEntries;
        }

        /// <summary>
        /// Orders entries that have no rank. WE entries with a positive best and no fail state come
        /// first, sorted by performance according to the event type. Then come, in turn: entries
        /// with no valid mark but an attempted result; the Can, Dns, Dnf and Dsq states; and
        /// finally entries with no mark and nothing attempted. A null entries sequence or a null
        /// event gives an empty list.
        /// </summary>
        public static IEnumerable<SingleEntry> GetNoRankEntriesOrdered(IEnumerable<SingleEntry> entries, Event ev, ResultListComparer rlc = null)
        {
            ObservableList<SingleEntry> outputEntries = new ObservableList<SingleEntry>();
            if (entries == null || ev == null)
            {
                return outputEntries;
            }
            
            // Helper entries are dropped here as well, since the alternative-evaluation overload
            // passes SingleEntry values without that filter.
            List<SingleEntry> rankEntries = entries.Where(e => !e.IsTeamCalcHelper).ToList();
            IEnumerable<SingleEntry> succEntries = rankEntries.Where(e =>
                e.Type == EntryType.WE && e.Best != null && e.Best.Value > 0.0 && !e.HasFailState());

            // The event type checks run in order, so a run event sorts by SortValue ascending even
            // when detailed execution is on. The other branches sort their values descending.
            if (EventTypeHelper.isRun(ev.Type))
            {
                outputEntries.AddIfNotExists(succEntries.OrderBy(e => e.Best.SortValue).ThenBy(e => e.Competitor?.NumericBib ?? 0));
            } else if (ev.Type == EventType.VerticalJump && ev.Competition != null && ev.Competition.DetailedExecution)
            {
                // Vertical jumps with detailed execution break height ties by Best.xCount, then by
                // the entry's Xcount(), both ascending, and then by bib.
                outputEntries.AddIfNotExists(succEntries.OrderByDescending(e => e.Best.Value).ThenBy(e => e.Best.xCount).ThenBy(e => e.Xcount()).ThenBy(e => e.Competitor?.NumericBib ?? 0));
            } else if (ev.Competition != null && ev.Competition.DetailedExecution && ev.Type != EventType.VerticalJump)
            {
                // A default comparer is created when none is supplied, so the full InputResults
                // list of each entry can be compared descending.
                if (rlc == null)
                    rlc = new ResultListComparer();
                outputEntries.AddIfNotExists(succEntries.OrderByDescending(e => e.InputResults, rlc).ThenBy(e => e.Competitor?.NumericBib ?? 0));
            } else
            {
                outputEntries.AddIfNotExists(succEntries.OrderByDescending(e => e.Best.Value).ThenBy(e => e.Competitor?.NumericBib ?? 0));
            }

            // This bucket holds entries with no positive best, or whose Best.Highjumptries equals
            // "XXX", that have no fail state and have AnyAttemptedResultSubmitted set. Ordering by
            // Type == WE puts non-WE entries first because false sorts before true; heat position
            // and sub-position follow.
            outputEntries.AddIfNotExists(rankEntries.Where(e => ((e.Best == null || e.Best.Value <= 0.0 || e.Best.Highjumptries == "XXX") && !e.HasFailState() && e.AnyAttemptedResultSubmitted)).OrderBy(e => e.Type == EntryType.WE).ThenBy(e => e.HeatPosition).ThenBy(e => e.HeatSubPosition));
            // The four state buckets follow in the fixed order Can, Dns, Dnf, Dsq, each in heat
            // order.
            outputEntries.AddIfNotExists(rankEntries.Where(e => e.State == EntryState.Can).OrderBy(e => e.HeatPosition).ThenBy(e => e.HeatSubPosition));
            outputEntries.AddIfNotExists(rankEntries.Where(e => e.State == EntryState.Dns).OrderBy(e => e.HeatPosition).ThenBy(e => e.HeatSubPosition));
            outputEntries.AddIfNotExists(rankEntries.Where(e => e.State == EntryState.Dnf).OrderBy(e => e.HeatPosition).ThenBy(e => e.HeatSubPosition));
            outputEntries.AddIfNotExists(rankEntries.Where(e => e.State == EntryState.Dsq).OrderBy(e => e.HeatPosition).ThenBy(e => e.HeatSubPosition));
            // Entries with no valid mark and no attempt come last, in start order.
            outputEntries.AddIfNotExists(rankEntries.Where(e => (e.Best == null || e.Best.Value <= 0.0) && !e.HasFailState() && !e.AnyAttemptedResultSubmitted).OrderBy(e => e.HeatPosition).ThenBy(e => e.HeatSubPosition));

            // When duplicate entries are allowed, every non-failed entry is offered again, sorted
            // by SortValue. An entry with a null Best gives a null key, which sorts first in
            // ascending order for runs and last in descending order otherwise.
            if (ev.Competition != null && ev.Competition.AllowDuplicateEntries)
            {
                if (EventTypeHelper.isRun(ev.Type))
                {
                    outputEntries.AddIfNotExists(rankEntries.Where(e => !e.HasFailState()).OrderBy(e => e.Best?.SortValue).ThenBy(e => e.Competitor?.NumericBib ?? 0));
                } else
                {
                    outputEntries.AddIfNotExists(rankEntries.Where(e => !e.HasFailState()).OrderByDescending(e => e.Best?.SortValue).ThenBy(e => e.Competitor?.NumericBib ?? 0));
                }
            }
            return outputEntries;
        }

        /// <summary>
        /// Multi-entry counterpart of SingleEntryToRankDelegate. No group rank accessor exists for
        /// multi entries.
        /// </summary>
        private delegate int? MultiEntryToRankDelegate(MultiEntry e);

        /// <summary>
        /// Follows the same flow as the single-entry overload, without the result comparer.
        /// </summary>
        public static IEnumerable<MultiEntry> GetMultipleClassesRanking(IEnumerable<Class> classes, IEnumerable<MultiEntry> entries, Event ev, bool withNonRanked = true)
        {
            List<MultiEntry> resultEntries = new List<MultiEntry>();
            IList<Class> fClasses = classes as IList<Class> ?? classes.ToList();
            if (!fClasses.Any()) { 
                return resultEntries;
            }

            IList<MultiEntry> fEntries = entries as IList<MultiEntry> ?? entries.ToList();
            foreach (Class c1 in fClasses)
            {
                resultEntries.AddRange(GetClassRanking(c1, fEntries, ev, withNonRanked));
            }

            return resultEntries;
        }

        public static IEnumerable<MultiEntry> GetClassRanking(Class filterClass, IEnumerable<MultiEntry> entries, Event ev, bool withNonRanked = true)
        {
            if (entries == null)
            {
                return new List<MultiEntry>();
            }

            return GetRanking(RankType.ClassRank, entries.Where(e => e.Class == filterClass), ev, withNonRanked);
        }

        public static IEnumerable<MultiEntry> GetSquadRanking(SquadStart filterSquad, IEnumerable<MultiEntry> entries, Event ev, bool withNonRanked = true)
        {
            if (entries == null)
            {
                return new List<MultiEntry>();
            }

            return GetRanking(RankType.SquadRank, entries.Where(e => e.Squad == filterSquad), ev, withNonRanked);
        }

        /// <summary>
        /// Unlike the single-entry version, ranked entries get no HeatGroup filter and no
        /// competitor deduplication. GroupRank falls to the default branch and yields an empty
        /// list.
        /// </summary>
        public static IEnumerable<MultiEntry> GetRanking(RankType rankType, IEnumerable<MultiEntry> entries, Event ev, bool withNonRanked = true)
        {
            MultiEntryToRankDelegate toRank;
            List<MultiEntry> rankingEntries = new List<MultiEntry>();

            IList<MultiEntry> fEntries = entries as IList<MultiEntry> ?? entries?.ToList();
            if (fEntries == null || !fEntries.Any())
            {
                return rankingEntries; //empty
            }

            switch (rankType)
            {
                case RankType.RoundRank:
                    toRank = EntryToRoundRank;
                    break;
                case RankType.AlternativeRank:
                    toRank = EntryToAlternativeRank;
                    break;
                case RankType.ClassRank:
                    toRank = EntryToClassRank;
                    break;
                case RankType.SquadRank:
                    toRank = EntryToSquadRank;
                    break;
                default:
                    return rankingEntries; //empty
            }

            // Team events break rank ties by competitor Name, with null read as an empty string.
            // Other events break ties by numeric bib.
            if (EventTypeHelper.isTeamEvent(ev.Type))
            {
                rankingEntries.AddRange(fEntries.Where(e => toRank(e).HasValue).OrderBy(e => toRank(e)).ThenBy(e => e.Competitor?.Name ?? ""));
            } else
            {
                rankingEntries.AddRange(fEntries.Where(e => toRank(e).HasValue).OrderBy(e => toRank(e)).ThenBy(e => e.Competitor?.NumericBib ?? 0));
            }
            if (withNonRanked)
            {
                if (EventTypeHelper.isTeamEvent(ev.Type)) {
                    rankingEntries.AddRange(GetNoRankEntriesOrdered(fEntries.Where(e => !toRank(e).HasValue), ev));
                } else {
                    // For non-team events, an unranked multi entry is kept only if at least one
                    // child has a SingleEntry in a heat group. Entries with null Children are
                    // excluded.
                    rankingEntries.AddRange(GetNoRankEntriesOrdered(fEntries.Where(e => !toRank(e).HasValue && e.Children != null && e.Children.Select(c => c.SingleEntry).Where(se => se != null).Any(se => se.HeatGroup != null)), ev));
                }
            }

            return rankingEntries;
        }

        /// <summary>
        /// Orders unranked multi entries: finished WE entries by points first, then the Can, Dns,
        /// Dnf and Dsq buckets.
        /// </summary>
        public static IEnumerable<MultiEntry> GetNoRankEntriesOrdered(IEnumerable<MultiEntry> entries, Event ev, MultiEntryComparer rlc = null)
        {
            List<MultiEntry> outputEntries = new List<MultiEntry>();
            if (entries == null || ev == null)
            {
                return outputEntries;
            }

            IList<MultiEntry> rankEntries = entries as IList<MultiEntry> ?? entries.ToList();
            // States are computed once per entry and reused by every filter below. Dictionary.Add
            // throws if the same entry occurs twice in the input.
            Dictionary<MultiEntry, EntryState> stateDict = new Dictionary<MultiEntry, EntryState>();
            foreach (MultiEntry e in rankEntries)
            {
                if (e.HasFailState())
                {
                    stateDict.Add(e, e.State);
                } else
                {
                    // Entries without a fail state take their state from GetDynamicState instead
                    // of the stored State.
                    stateDict.Add(e, e.GetDynamicState(100));
                }
            }

            // Only entries of type WE whose state is Finished count as successful. Every other entry
            // goes to failEntries. Of those, only Can, Dns, Dnf and Dsq are output below, so
            // entries in other states are not returned.
            List<MultiEntry> succEntries = rankEntries.Where(e => e.Type == EntryType.WE && !e.HasFailState() && stateDict[e] == EntryState.Finished).ToList();
            List<MultiEntry> failEntries = rankEntries.Except(succEntries).ToList();

            // For ReversedAddition and RankingPoints tables, successful entries are sorted
            // ascending by MultiPoints. Every other table sorts them descending. Example: points
            // 12 and 30 put 12 first under RankingPoints and 30 first otherwise.
            if (ev.PointsTable.intType == (int)PointTableType.ReversedAddition || ev.PointsTable.intType == (int)PointTableType.RankingPoints)
            {
                outputEntries.AddRange(succEntries.OrderBy(e => e.MultiPoints));
                // Inside each state bucket, non-WE entries come first (false before true), then
                // points in the same direction as the successful entries.
                outputEntries.AddRange(failEntries.Where(e => stateDict[e] == EntryState.Can).OrderBy(e => e.Type == EntryType.WE).ThenBy(e => e.MultiPoints));
                outputEntries.AddRange(failEntries.Where(e => stateDict[e] == EntryState.Dns).OrderBy(e => e.Type == EntryType.WE).ThenBy(e => e.MultiPoints));
                outputEntries.AddRange(failEntries.Where(e => stateDict[e] == EntryState.Dnf).OrderBy(e => e.Type == EntryType.WE).ThenBy(e => e.MultiPoints));
                outputEntries.AddRange(failEntries.Where(e => stateDict[e] == EntryState.Dsq).OrderBy(e => e.Type == EntryType.WE).ThenBy(e => e.MultiPoints));
            } else
            {
                outputEntries.AddRange(succEntries.OrderByDescending(e => e.MultiPoints));
                outputEntries.AddRange(failEntries.Where(e => stateDict[e] == EntryState.Can).OrderBy(e => e.Type == EntryType.WE).ThenByDescending(e => e.MultiPoints));
                outputEntries.AddRange(failEntries.Where(e => stateDict[e] == EntryState.Dns).OrderBy(e => e.Type == EntryType.WE).ThenByDescending(e => e.MultiPoints));
                outputEntries.AddRange(failEntries.Where(e => stateDict[e] == EntryState.Dnf).OrderBy(e => e.Type == EntryType.WE).ThenByDescending(e => e.MultiPoints));
                outputEntries.AddRange(failEntries.Where(e => stateDict[e] == EntryState.Dsq).OrderBy(e => e.Type == EntryType.WE).ThenByDescending(e => e.MultiPoints));
            }

            return outputEntries;
        }

        /// <summary>
        /// Ranked wrappers are sorted by OutputRank, then bib. Unranked wrappers are then placed by
        /// where their SingleEntry lands in the single-entry no-rank ordering. With
        /// addQualificationRank, the combined list is re-sorted by OutputRank, with unranked
        /// entries last via int.MaxValue, then by qualification mark. The previous position is the
        /// final key, so for example two rank-3 entries marked "q" and "Q" swap, while everything
        /// else keeps its order.
        /// </summary>
        public static IEnumerable<AlternativeEvaluationSingleEntry> GetRanking(this IEnumerable<AlternativeEvaluationSingleEntry> entries, Event ev, ResultListComparer rlc = null, bool withNonRanked = true, bool addQualificationRank = false)
        {
            List<AlternativeEvaluationSingleEntry> rankingEntries = new List<AlternativeEvaluationSingleEntry>();

            IList<AlternativeEvaluationSingleEntry> fEntries = entries as IList<AlternativeEvaluationSingleEntry> ?? entries?.ToList();
            if (fEntries == null || !fEntries.Any())
            {
                return rankingEntries; //empty
            }

            rankingEntries.AddRange(fEntries.Where(e => e.OutputRank.HasValue && e.OutputRank.HasValue).OrderBy(e => e.OutputRank).ThenBy(e => e.SingleEntry?.Competitor?.NumericBib ?? 0));
            if (withNonRanked)
            {
                // Only unranked wrappers whose SingleEntry has a heat group are considered.
                List<AlternativeEvaluationSingleEntry> nonRankEntries = fEntries.Where(e => !e.OutputRank.HasValue && e.SingleEntry?.HeatGroup != null).ToList();
                List<SingleEntry> sortedSE = GetNoRankEntriesOrdered(nonRankEntries.Select(e => e.SingleEntry), ev, rlc).ToList();
                // IndexOf returns -1 for a SingleEntry that the no-rank ordering did not output,
                // so such wrappers sort ahead of the ordered ones. OrderBy is stable, so wrappers
                // with the same index keep their input order.
                rankingEntries.AddRange(nonRankEntries.OrderBy(e => sortedSE.IndexOf(e.SingleEntry)));
            }

            // addQualificationRank: qualified entries (Q before q) first among equal output ranks.
            if (addQualificationRank)
                return rankingEntries.Select((e, i) => new { e, i }).OrderBy(x => x.e.OutputRank ?? int.MaxValue)
                    .ThenBy(x => (x.e.SingleEntry?.Qualification ?? "").StartsWith("Q") ? 0 : (x.e.SingleEntry?.Qualification ?? "").StartsWith("q") ? 1 : 2)
                    .ThenBy(x => x.i).Select(x => x.e).ToList();
            return rankingEntries;
        }

        /// <summary>
        /// Follows the multi-entry GetRanking pattern, but team ties are broken by the competitor's
        /// Lastname instead of Name.
        /// </summary>
        public static IEnumerable<AlternativeEvaluationMultiEntry> GetRanking(this IEnumerable<AlternativeEvaluationMultiEntry> entries, Event ev, bool withNonRanked = true)
        {
            List<AlternativeEvaluationMultiEntry> rankingEntries = new List<AlternativeEvaluationMultiEntry>();

            IList<AlternativeEvaluationMultiEntry> fEntries = entries as IList<AlternativeEvaluationMultiEntry> ?? entries?.ToList();
            if (fEntries == null || !fEntries.Any())
            {
                return rankingEntries; //empty
            }

            if (EventTypeHelper.isTeamEvent(ev.Type))
            {
                rankingEntries.AddRange(fEntries.Where(e => e.OutputRank.HasValue).OrderBy(e => e.OutputRank).ThenBy(e => e.MultiEntry?.Competitor?.Lastname ?? ""));
            } else
            {
                rankingEntries.AddRange(fEntries.Where(e => e.OutputRank.HasValue).OrderBy(e => e.OutputRank).ThenBy(e => e.MultiEntry?.Competitor?.NumericBib ?? 0));
            }
            if (withNonRanked)
            {
                List<AlternativeEvaluationMultiEntry> nonRankEntries;
                if (EventTypeHelper.isTeamEvent(ev.Type)) {
                    nonRankEntries = fEntries.Where(e => !e.OutputRank.HasValue).ToList();
                } else {
                    // Children without a SingleEntry are skipped before se.HeatGroup is read.
                    nonRankEntries = fEntries.Where(e => !e.OutputRank.HasValue && e.MultiEntry.Children.Select(c => c.SingleEntry).Where(se => se != null).Any(se => se.HeatGroup != null)).ToList();
                }
                // The no-rank ordering runs on the underlying MultiEntry values, and each wrapper
                // is placed by its MultiEntry's index. An index of -1, meaning not output, sorts
                // first.
                List<MultiEntry> sortedSE = GetNoRankEntriesOrdered(nonRankEntries.Select(e => e.MultiEntry), ev).ToList();
                rankingEntries.AddRange(nonRankEntries.OrderBy(e => sortedSE.IndexOf(e.MultiEntry)));
            }

            return rankingEntries;
        }

        /// <summary>
        /// Returns the classes sorted by Order as a new list. A null input gives an empty list.
        /// </summary>
        public static IEnumerable<Class> GetClassesOrdered(IEnumerable<Class> classes)
        {
            return classes?.OrderBy(c => c.Order).ToList() ?? new List<Class>();
        }

        /// <summary>
        /// Writes ranks derived from Roundrank under storingEntity. Tied round ranks share a rank
        /// and the next rank skips; for example, round ranks 3,3,7 give custom ranks 1,1,3. Entries
        /// with no round rank or with a round rank of 0 get null.
        /// </summary>
        public static void CalculateCustomRanks(string storingEntity, IEnumerable<Entry> list)
        {
            if (list == null || !list.Any())
            {
                return;
            }

            // The storing entity is checked only after the empty-list return, so an empty list
            // with a blank entity does not throw.
            if (string.IsNullOrWhiteSpace(storingEntity))
            {
                throw new Exception("No Storing Entity provided");
            }

            int currentPos = 1;
            
            // OrderBy places null round ranks first, then 0, then positive ranks, so all unranked
            // entries are handled before the first numbered one.
            List<Entry> entries = list.OrderBy(e => e.Roundrank).ToList();
            Entry first = entries.First();
            foreach (Entry entry in entries)
            {
                // currentPos is not advanced here, so unranked entries do not use up positions.
                if (!entry.Roundrank.HasValue || entry.Roundrank == 0)//Q or R
                {
                    entry.SetCustomRank(storingEntity, null);
                } else if (first.Roundrank == entry.Roundrank && first != entry)
                {
                    // A tie copies the previous entry's stored rank and still advances currentPos,
                    // which produces the skip. The first != entry check stops the very first entry
                    // from matching itself and copying its own rank, which is not yet set.
                    entry.SetCustomRank(storingEntity, first.GetCustomRank(storingEntity));
                    first = entry;//always remember the last entry that was ranked
                    currentPos++;
                } else
                {
                    // Trace for 3,3,7: the first entry takes 1 (pos becomes 2), the second ties
                    // and copies 1 (pos 3), and the third takes 3.
                    entry.SetCustomRank(storingEntity, currentPos++);
                    first = entry;//always remember the last entry that was ranked
                }
            }
        }

        /// <summary>
        /// Uses the same numbering as CalculateCustomRanks, applied separately to each listed class
        /// and written into Classrank. Entries of unlisted classes keep their Classrank, and
        /// classes without entries are skipped. Example: in one class, round ranks 2,2,5 become
        /// class ranks 1,1,3.
        /// </summary>
        public static void CalculateClassranks(IEnumerable<Entry> list, IEnumerable<Class> filterClasses)
        {
            if (list == null || !list.Any())
            {
                return;
            }

            if (filterClasses == null || !filterClasses.Any())
            {
                return;
            }

            foreach (Class cls in filterClasses)
            {
                List<Entry> filteredEntries = list.Where(e => e.Class == cls).ToList();
                if (!filteredEntries.Any()) continue;

                int currentPos = 1;

                // The class rank is the position within the class, so the round ranks supply only
                // the order and the tie information.
                IOrderedEnumerable<Entry> entries = filteredEntries.OrderBy(e => e.Roundrank);
                Entry first = entries.First();
                foreach (Entry entry in entries)
                {
                    if (!entry.Roundrank.HasValue || entry.Roundrank == 0) //Q or R
                    {
                        entry.Classrank = null;
                    } else if (first.Roundrank == entry.Roundrank && first != entry)
                    {
                        // Reads the tied predecessor's Classrank, which this loop has just set, so
                        // ties within the class share the value.
                        entry.Classrank = first.Classrank;
                        first = entry;//always remember the last entry that was ranked
                        currentPos++;
                    } else
                    {
                        entry.Classrank = currentPos++;
                        first = entry;//always remember the last entry that was ranked
                    }
                }
            }
        }

        /// <summary>
        /// Squad counterpart of CalculateClassranks that writes Squadrank. Entries of unlisted
        /// squads are left unchanged.
        /// </summary>
        public static void CalculateSquadRanks(IEnumerable<Entry> list, IEnumerable<SquadStart> filterSquads)
        {
            if (list == null || !list.Any())
            {
                return;
            }

            if (filterSquads == null || !filterSquads.Any())
            {
                return;
            }

            foreach (SquadStart squad in filterSquads)
            {
                List<Entry> filteredEntries = list.Where(e => e.Squad == squad).ToList();
                if (!filteredEntries.Any()) continue;

                int currentPos = 1;

                IOrderedEnumerable<Entry> entries = filteredEntries.OrderBy(e => e.Roundrank);
                Entry first = entries.First();
                foreach (Entry entry in entries)
                {
                    // A null or zero round rank clears any earlier squad rank.
                    if (!entry.Roundrank.HasValue || entry.Roundrank == 0) //Q or R
                    {
                        entry.Squadrank = null;
                    } else if (first.Roundrank == entry.Roundrank && first != entry)
                    {
                        entry.Squadrank = first.Squadrank;
                        first = entry;//always remember the last entry that was ranked
                        currentPos++;
                    } else
                    {
                        entry.Squadrank = currentPos++;
                        first = entry;//always remember the last entry that was ranked
                    }
                }
            }
        }
    }
}
