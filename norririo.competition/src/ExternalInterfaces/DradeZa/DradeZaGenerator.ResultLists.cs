/*
 * Builds the DradeZa result lists for race, height and throw/long events, either for one heat
 * group (unit results) or for a whole round. Each list method walks the entries, hands each one to
 * GenerateRaceResult, GenerateHeightResult or GenerateThrowLongResult with a flag saying whether
 * it is a unit result, and keeps the non-null results. Race lists first run CalculateLegs on the
 * heat group or round before any entry is converted. The heat-group race list also merges
 * endurance heat states into the results and assigns fallback rank orders, while every other list
 * is sorted by RankOrder before it is returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using norririo.competition;
using norririo.competition.ExternalInterfaces.DradeZa.Model;
using System.Globalization;
using norririo.resources.Helper;
using MoreLinq;
using norririo.competition.HeatTracking;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.competition.ExternalInterfaces.DradeZa
{
    public partial class DradeZaGenerator
    {
        /// <summary>
        /// Returns the results in SimplifiedPosition order, not re-sorted by RankOrder. For
        /// endurance events the computed heat state can supply a missing result time and the rank,
        /// and entries without a usable rank get the fallback order lapped + 110 +
        /// SimplifiedPosition. For example, with 12 ranked states and position 3 the fallback is
        /// 125.
        /// </summary>
        private List<RaceResult> GenerateRaceResults(HeatGroup hg)
        {
            // Stays null for non-endurance events, which makes every entry take the branch at 95
            // below.
            List<IntermediateRankingState> states = null;
            var lapped = 0;

            var entries = hg.Entries.OrderBy(g => g.SimplifiedPosition);


            if (EventTypeHelper.isEndurance(hg.Round.Event.Type))
            {
                states = hg.CalculateHeatState();
                // Counts the states that carry any rank, including zero, and uses that count as
                // the base of the fallback rank order.
                lapped = states.Count(h => h.Rank != null);
            }

            var results = new List<RaceResult>();
            // Legs are calculated before the loop, so GenerateRaceResult can read each entry's
            // IntermediateLegs.
            hg.CalculateLegs();

            foreach (var se in entries)
            {
                var result = GenerateRaceResult(se, true);

                if (result != null)
                {
                    results.Add(result);

                    if (states != null)
                    {
                        // States are matched to entries by ==; an entry with no state falls into
                        // the else branch below.
                        var state = states.FirstOrDefault(h => h.SingleEntry == se);

                        // A result time is taken from the state only when FillBasicDradeZaResult
                        // left Result null. DQ, DNF and DNS entries already have Result set to an
                        // empty string by GenerateRaceResult, so they reach the branch at 87
                        // instead.
                        if (result.Result == null)
                        {
                            if (state != null)
                            {
                                if (state.Time != null)
                                {
                                    // A ValueFormat of "h" selects the hours format; any comma in
                                    // the formatted time is turned into a dot.
                                    if (se.Round.Event.ValueFormat == "h")
                                    {
                                        result.Result = TextHelper.GetTimeHoursString((double)state.Time, 2, 4).Replace(",", ".");
                                    }
                                    else
                                    {
                                        result.Result = TextHelper.GetTimeNormalString((double)state.Time).Replace(",", ".");
                                    }
                                }

                                // Only a positive state rank is published. A null, zero or
                                // negative rank leaves Rank untouched and pushes the entry to the
                                // fallback order.
                                if (state.Rank != null && state.Rank > 0)
                                {
                                    result.Rank = state.Rank.ToString();
                                    result.RankOrder = state.Rank;
                                }
                                else
                                {
                                    result.RankOrder = lapped + 110 + se.SimplifiedPosition;
                                }
                            }
                            else
                            {
                                // Without a heat state, only failed entries (DQ, DNF, DNS) get the
                                // fallback order; others keep what FillBasicDradeZaResult set.
                                if (se.HasFailState())
                                {
                                    result.RankOrder = lapped + 110 + se.SimplifiedPosition;
                                }
                            }
                        }
                        else
                        {
                            // The result already has a value, so only failed entries are moved to
                            // the fallback order here.
                            if (se.HasFailState())
                            {
                                result.RankOrder = lapped + 110 + se.SimplifiedPosition;
                            }
                        }
                    }
                    else
                    {
                        // Non-endurance path: lapped is 0, so a failed entry at position 4 gets
                        // RankOrder 114.
                        if (se.HasFailState())
                        {
                            result.RankOrder = lapped + 110 + se.SimplifiedPosition;
                        }
                    }

                    // Runs last, so "LAP" replaces any time taken from the heat state above.
                    if (se.IsLapped)
                    {
                        result.Result = "LAP";
                    }

                }
            }
            return results;
        }

        /// <summary>
        /// Converts every entry of the heat group as a unit result and orders the list by
        /// RankOrder.
        /// </summary>
        private List<HeightResult> GenerateHeightResults(HeatGroup hg)
        {
            var results = new List<HeightResult>();

            foreach (var se in hg.Entries)
            {
                var result = GenerateHeightResult(se, true);

                if (result != null)
                {
                    results.Add(result);
                }
            }
            return results.OrderBy(t => t.RankOrder).ToList();

        }

        /// <summary>
        /// Same flow as GenerateHeightResults, but for throw and long-jump results.
        /// </summary>
        private List<ThrowLongResult> GenerateThrowLongResults(HeatGroup hg)
        {
            var results = new List<ThrowLongResult>();

            foreach (var se in hg.Entries)
            {
                var result = GenerateThrowLongResult(se, true);

                if (result != null)
                {
                    results.Add(result);
                }
            }
            return results.OrderBy(t => t.RankOrder).ToList();
        }

        /// <summary>
        /// Works at round level (isUnitResult false), which adds the heat wind to each result. A
        /// null or empty Entries collection gives an empty list without calling CalculateLegs.
        /// </summary>
        private List<RaceResult> GenerateRaceResults(Round rd)
        {
            var results = new List<RaceResult>();

            if (rd.Entries != null && rd.Entries.Any())
            {
                rd.CalculateLegs();

                // Entries without a HeatGroup are skipped, because GenerateRaceResult reads the
                // heat group for the winner diff and the wind. Cast throws if an entry is not a
                // SingleEntry.
                foreach (SingleEntry se in rd.Entries.Cast<SingleEntry>().Where(se => se.HeatGroup != null))
                {
                    var result = GenerateRaceResult(se, false);

                    if (result != null)
                    {
                        results.Add(result);
                    }
                }
            }


            return results.OrderBy(t => t.RankOrder).ToList();
        }

        private List<HeightResult> GenerateHeightResults(Round rd)
        {
            var results = new List<HeightResult>();

            // Unlike the race list, this loop does not check Entries for null or emptiness first.
            foreach (SingleEntry se in rd.Entries.Cast<SingleEntry>().Where(se => se.HeatGroup != null))
            {
                var result = GenerateHeightResult(se, false);

                if (result != null)
                {
                    results.Add(result);
                }
            }
            return results.OrderBy(t => t.RankOrder).ToList();
        }

        private List<ThrowLongResult> GenerateThrowLongResults(Round rd)
        {
            var results = new List<ThrowLongResult>();

            foreach (SingleEntry se in rd.Entries.Cast<SingleEntry>().Where(se => se.HeatGroup != null))
            {
                var result = GenerateThrowLongResult(se, false);

                if (result != null)
                {
                    results.Add(result);
                }
            }
            return results.OrderBy(t => t.RankOrder).ToList();
        }


        /// <summary>
        /// FillBasicDradeZaResult fills the common fields first. Later steps then overwrite Result,
        /// Rank and the related fields, and their order matters: the photo-finish step sets
        /// "PHOTO", and the fail-state step after it replaces that with an empty string for DQ, DNF
        /// and DNS.
        /// </summary>
        private RaceResult GenerateRaceResult(SingleEntry singleEntry, bool isUnitResult)
        {
            var result = new RaceResult();
            FillBasicDradeZaResult(result, singleEntry, isUnitResult);

            if (singleEntry.ReactionTime != null)
            {
                // Formats the value with invariant culture and three decimals, so 0.1234 becomes
                // "0.123".
                result.ReactionTime = ((decimal)singleEntry.ReactionTime).ToString("0.000", CultureInfo.InvariantCulture);
            }

            // The gap is measured against the heat entry with Grouprank 1, so a round-level result
            // still compares within its own heat.
            var diff = singleEntry.GetDiff(singleEntry.HeatGroup.Entries.FirstOrDefault(f => f.Grouprank == 1));

            if (diff != null)
            {
                result.Diff = TextHelper.GetTimeSecondsString(diff.Value, 2, -1, ".").Replace(",", ".");
            }

            // Leg data is added only for team competitors that have relay members. Each member is
            // matched to its leg with ==, and a member without a leg keeps only its order, bib and
            // id.
            if (singleEntry.Competitor.Type == CompetitorType.Team && singleEntry.RelayMembers.Any())
            {
                result.RaceMembers = new List<RaceMember>();

                foreach (var rm in singleEntry.RelayMembers)
                {
                    var raceMember = new RaceMember();
                    // The member is added before its fields are set; the list holds the same
                    // object, so the fields set afterwards still appear in it.
                    result.RaceMembers.Add(raceMember);
                    raceMember.Order = rm.Order;
                    raceMember.Bib = rm.Competitor.Bib;
                    raceMember.ParticipantId = rm.Competitor.ObjId.ToString();

                    if (singleEntry.IntermediateLegs != null)
                    {
                        var leg = singleEntry.IntermediateLegs.FirstOrDefault(l => l.RelayMember == rm);

                        if (leg != null)
                        {
                            raceMember.LegTime = leg.FormattedTimeValue;
                            raceMember.LegRank = leg.Rank.ToString();
                            raceMember.CumulativeTime = leg.Timeline.FormattedTimeValue;
                            raceMember.CumulativeRank = leg.Timeline.Rank.ToString();
                        }
                    }
                }
            }

            if (singleEntry.IntermediateTimelines.Any())
            {
                result.Intermediates = new List<RaceIntermediate>();

                // Intermediates are emitted by ascending distance. Index() pairs each one with its
                // position, but only the value is used.
                foreach (var x in singleEntry.IntermediateTimelines.OrderBy(s => s.IntermediateTime.Distance).Index())
                {
                    var t = x.Value;

                    var ri = new RaceIntermediate();

                    if (t.Gap != null)
                    {
                        if (singleEntry.Round.Event.ValueFormat == "h")
                        {
                            ri.Diff = TextHelper.GetTimeHoursString((double)t.Gap, 2, -1).Replace(",", ".");
                        }
                        else
                        {
                            ri.Diff = TextHelper.GetTimeNormalString((double)t.Gap).Replace(",", ".");
                        }

                        // Only a positive gap gets a "+" prefix; a gap of zero keeps the plain
                        // formatted value.
                        if (t.Gap > 0)
                        {
                            ri.Diff = "+" + ri.Diff;
                        }
                    }

                    // DynamicOrder is shifted by one, so the first intermediate, with DynamicOrder
                    // 0, gets Number 1.
                    ri.Number = t.IntermediateTime.DynamicOrder + 1;

                    if (t.Rank != null && t.Rank > 0)
                    {
                        ri.Rank = t.Rank.ToString();
                    }

                    // RankOrder keeps the raw rank, even where a zero or negative rank was left
                    // out of Rank above.
                    ri.RankOrder = t.Rank;

                    if (t.TimeValue != null)
                    {
                        if (singleEntry.Round.Event.ValueFormat == "h")
                        {
                            ri.Time = TextHelper.GetTimeHoursString((double)t.TimeValue, 2, 4).Replace(",", ".");
                        }
                        else
                        {
                            ri.Time = TextHelper.GetTimeNormalString((double)t.TimeValue).Replace(",", ".");
                        }
                    }

                    // At the finish point, a positive best result of an entry that has not failed
                    // replaces the raw timeline time with BestResultString.
                    if (singleEntry.Best != null && singleEntry.Best.Value > 0 && !singleEntry.HasFailState() && t.IntermediateTime.IsFinish)
                    {
                        ri.Time = singleEntry.BestResultString.Replace(",", ".");
                    }

                    if (t.IntermediateTime.IsFinish)
                    {
                        ri.Type = RaceIntermediateType.Finish;
                    }
                    else if (t.IntermediateTime.IsOfficial)
                    {
                        if (EventTypeHelper.isEndurance(singleEntry.Round.Event.Type))
                        {
                            ri.Type = RaceIntermediateType.RoadOfficial;
                        }
                        else
                        {
                            ri.Type = RaceIntermediateType.StadiumOfficial;
                        }
                    }
                    else
                    {
                        if (EventTypeHelper.isEndurance(singleEntry.Round.Event.Type))
                        {
                            ri.Type = RaceIntermediateType.RoadUnofficial;
                        }
                        else
                        {
                            ri.Type = RaceIntermediateType.StadiumUnofficial;
                        }
                    }

                    // Checked after the best-result step, so a lapped timeline always shows "LAP",
                    // even at the finish.
                    if (t.Lapped)
                    {
                        ri.Time = "LAP";
                    }

                    if (t.RankMoveToPreviousIntermediate != null)
                    {
                        ri.Move = t.RankMoveToPreviousIntermediate;
                    }

                    if (t.DiffToPreviousIntermediate != null)
                    {
                        // The lap time always uses the normal format, whatever the event's
                        // ValueFormat.
                        ri.LapTime = TextHelper.GetTimeNormalString((double)t.DiffToPreviousIntermediate).Replace(",", ".");
                    }

                    result.Intermediates.Add(ri);
                }
            }

            // A pending photo-finish judgement clears the rank and marks the result unconfirmed.
            if (singleEntry.PhotofinishJudgement)
            {
                result.RankIsEqual = false;
                result.Rank = "";
                result.IsUnconfirmed = true;
                result.Result = "PHOTO";
            }

            // Wind is written only for round-level results. A value of 1.4 becomes "+1.4", -0.3
            // becomes "-0.3", and 0 stays "0.0" without a sign.
            if (!isUnitResult)
            {
                if (singleEntry.HeatGroup.Wind != null)
                {
                    result.UnitWindSpeed = singleEntry.HeatGroup.Wind.Value.ToString("0.0", CultureInfo.InvariantCulture);

                    if (singleEntry.HeatGroup.Wind > 0)
                    {
                        result.UnitWindSpeed = "+" + result.UnitWindSpeed;
                    }
                }
            }

            if (singleEntry.HasFailState())
            {
                // Fail states other than Dsq, Dnf and Dns leave Irm and Result unchanged.
                switch (singleEntry.State)
                {
                    case EntryState.Dsq:

                        result.Irm = "DQ";

                        result.DqRule = singleEntry.AppliedRuleCode;
                        result.DqDescription = singleEntry.AppliedRuleDescription;
                        result.Result = "";
                        break;
                    case EntryState.Dnf:
                        result.Irm = "DNF";
                        result.Result = "";
                        break;
                    case EntryState.Dns:
                        result.Irm = "DNS";
                        result.Result = "";
                        break;
                    default:
                        break;
                }
            }

            return result;
        }

    }
}
