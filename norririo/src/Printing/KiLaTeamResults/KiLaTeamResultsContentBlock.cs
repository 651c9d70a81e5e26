/*
 * Prints one team of a multi-event ranking per call of GetCurrentLine into a table whose column
 * widths match KiLaTeamResultsHeaderBlock. Each team gets a rank, a name and a club spread over
 * the discipline columns, and total points with the gap to the leader. Optional rows below show
 * each discipline's result and points. The constructor picks the source: either the round's own
 * multi ranking, recalculated up to untilEvent, or the print container's alternative evaluation
 * ranked by RankingAndOrdering. GetCurrentLine reads alternativeEntries or orderedEntries
 * according to that same choice. Rank and points stay blank until at least one sub-event's first
 * round has reached InProgress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Converter;
using norririo.competition.Helper;
using norririo.Converter;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.KiLaTeamResults
{
    public class KiLaTeamResultsContentBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// A shared static instance used by every block of this type.
        /// </summary>
        private static readonly ResultValueWindConverter rvwc = new ResultValueWindConverter();
        /// <summary>
        /// Filled only when a print container is given; it stays null otherwise, and GetCurrentLine
        /// reads it only when PrintContainer is set.
        /// </summary>
        private readonly List<AlternativeEvaluationMultiEntry> alternativeEntries;

        public KiLaTeamResultsContentBlock(Round round, Subevent untilEvent, UI.SquadItem squad, Class cls = null,
            bool ignoreAutomaticStatus = false, Printings.PrintContainer printcontainer = null,
            bool withoutDetails = false)
        {
            Class = cls;
            this.round = round;
            this.untilEvent = untilEvent;
            this.squad = squad;
            Type = PrintBlockType.Content;
            IgnoreAutomaticStatus = ignoreAutomaticStatus;
            if (printcontainer == null)
            {
                // Points and ranks are recalculated up to untilEvent's Order before ranking, so
                // the ranking reflects only the disciplines up to that point.
                round.CalculateMultiPointsAndRanks(untilEvent.Order);
                orderedEntries = round.GetMultiRanking(true).ToList();
                LineCount = orderedEntries.Count;
            }
            else
            {
                PrintContainer = printcontainer;
                alternativeEntries = RankingAndOrdering
                    .GetRanking(printcontainer.AlternativeEvaluationMultiEntries, round.Event, true).ToList();
                // The MultiEntry list mirrors the alternative ranking, so index 0 is still the
                // leader that GetCurrentLine uses for the points gap.
                orderedEntries = alternativeEntries.Select(o => o.MultiEntry).ToList();
                LineCount = alternativeEntries.Count;
            }

            WithoutDetails = withoutDetails;

            // Prepare the template
            rt_Template = new RenderTable();
            // Column 0 holds the rank, columns 1 to 10 hold one discipline each, column 11 holds
            // the points and column 12 is narrow. The header block builds the same widths so the
            // columns line up.
            rt_Template.Cols[0].Width = new Unit(1.0, UnitTypeEnum.Inch);

            var count = Math.Min(round.Event.Children.Count, 10);
            for (var i = 0; i < count; i++) rt_Template.Cols[i + 1].Width = new Unit(1.3, UnitTypeEnum.Inch);
            //maximaler Platz auf 10 disziplinen basiert
            for (var i = count; i < 10; i++)
                rt_Template.Cols[i + 1].Width = new Unit(0.0, UnitTypeEnum.Inch);

            // Unused discipline columns get zero width, so the points column stays at index 11
            // whatever the number of disciplines.
            rt_Template.Cols[11].Width = new Unit(2.0, UnitTypeEnum.Inch);
            rt_Template.Cols[12].Width = new Unit(0.5, UnitTypeEnum.Inch);
        }

        public bool IgnoreAutomaticStatus { get; set; }

        public Round round { get; set; }

        public Subevent untilEvent { get; set; }

        public UI.SquadItem squad { get; set; }

        public List<MultiEntry> orderedEntries { get; set; }

        public Class Class { get; set; }

        public Printings.PrintContainer PrintContainer { get; set; }

        public bool WithoutDetails { get; set; }

        public override RenderObject GetCurrentLine()
        {
            // No more entries left, abort the cycle.
            if (orderedEntries.Count == 0) return rt_Data;
            var cell_idx = 0;
            // The first ordered entry is treated as the leader, and every team's gap is measured
            // against its points.
            var firstMultipoints = orderedEntries[0].getMultiPoints(untilEvent.Order);

            var countAllColumns = Math.Min(round.Event.Children.Count, 10);
            // Name and club share the discipline columns: the name takes the larger half and the
            // club the rest. With 5 disciplines, the name spans columns 1 to 3 and the club
            // columns 4 to 5.
            var countRank = (countAllColumns + 1) / 2;
            var countResult = countAllColumns / 2;

            // This is true as soon as any sub-event's first round has at least reached InProgress.
            // Before that, rank, points and gap are printed blank.
            var nrSevWithStartedOrInProgressRounds =
                round.Event.Children.Any(sev =>
                    sev.Child?.FirstRound != null
                    && sev.Child.FirstRound.OverallMinimalRoundSquadTimeslotState >= RoundState.InProgress);

            AlternativeEvaluationMultiEntry orderedEntry = null;
            MultiEntry mpe;
            if (PrintContainer != null)
            {
                orderedEntry = alternativeEntries[CurrentLineIndex];
                mpe = orderedEntry.MultiEntry;
            }
            else
            {
                mpe = orderedEntries[CurrentLineIndex];
            }

            // The default format prints up to three decimals; addition tables force at least two.
            // For example, 12.5 prints as "12.5" by default and as "12.50" for addition tables.
            var IO2D = "{0:#,0.###}";
            if (mpe.Round.Event.PointsTable.intType == (int)PointTableType.Addition || mpe.Round.Event.PointsTable.intType == (int)PointTableType.ReversedAddition) IO2D = "{0:#,0.00#}";
            var rankString = "";
            // The rank cell is chosen in this order: the WE text first, then blank for failed
            // entries or entries without points, and only then a numeric rank.
            if (mpe.Type == EntryType.WE)
            {
                rankString = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation");
            }
            else if (mpe.HasFailState())
            {
                rankString = "";
            }
            else if (!mpe.getsMultiPoints(untilEvent.Order))
            {
                rankString = "";
            }
            else if (PrintContainer == null)
            {
                // The rank shown matches the selection: class rank if a class is given, squad rank
                // for a single squad, and round rank otherwise. With a container, the alternative
                // ranking's OutputRank is used instead.
                if (Class == null)
                {
                    if (squad != null && !squad.IsAll)
                        rankString = mpe.Squadrank.ToString();
                    else
                        rankString = mpe.Roundrank.ToString();
                }
                else
                {
                    rankString = mpe.Classrank.ToString();
                }
            }
            else
            {
                rankString = orderedEntry.OutputRank.ToString();
            }

            if (!nrSevWithStartedOrInProgressRounds)
                rankString = " ";

            rt_Data.Cells[cell_idx, 0].RenderObject = new RenderText(rankString, boldFont, AlignHorzEnum.Center);
            rt_Data.Cells[cell_idx, 1].RenderObject = new RenderText(mpe.Competitor.Name, boldFont);
            rt_Data.Cells[cell_idx, 1].SpanCols = countRank;
            rt_Data.Cells[cell_idx, 1 + countRank].RenderObject =
                new RenderText(mpe.Competitor?.Club?.GetNameWithSuffix(), defaultfont);
            rt_Data.Cells[cell_idx, 1 + countRank].SpanCols = countResult;

            if (mpe.HasFailState())
            {
                // A failed team shows its localized state name in the points column instead of
                // points.
                rt_Data.Cells[cell_idx, 11].RenderObject = new RenderText(
                    LocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + mpe.State.ToString()),
                    boldFont, AlignHorzEnum.Center);
            }
            else if (mpe.getsMultiPoints(untilEvent.Order) || IgnoreAutomaticStatus)
            {
                var currentMultiPoint = mpe.getMultiPoints(untilEvent.Order);
                var curenttMpointsString = string.Format(IO2D, currentMultiPoint);
                // The gap is leader minus current. A positive gap prints as a deficit, for example
                // leader 30 and team 27.5 give " (-2.5)".
                var diff = firstMultipoints - currentMultiPoint;
                var diffString = " ";
                if (diff > 0)
                {
                    diffString = " (-" + string.Format(IO2D, diff) + ")";
                }
                else if (round.Event.PointsTable.intType == (int)PointTableType.ReversedAddition || round.Event.PointsTable.intType == (int)PointTableType.RankingPoints)
                {
                    if (Math.Abs(diff) > double.Epsilon)
                    {
                        diff *= -1;
                        diffString = " (+" + string.Format(IO2D, diff) + ")";
                    }
                }


                if (!nrSevWithStartedOrInProgressRounds)
                {
                    curenttMpointsString = " ";
                    diffString = " ";
                }

                rt_Data.Cells[cell_idx, 11].RenderObject =
                    new RenderText(curenttMpointsString, boldFont, AlignHorzEnum.Center);
                var rt = new RenderText(diffString, defaultfont, AlignHorzEnum.Center);
                // The gap goes in the row below the total, in the same column.
                rt_Data.Cells[cell_idx + 1, 11].RenderObject = rt;
            }
            else
            {
                rt_Data.Cells[cell_idx, 11].RenderObject =
                    new RenderText(
                        LocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" +
                                                               mpe.GetDynamicState(untilEvent.Order).ToString()),
                        boldFont, AlignHorzEnum.Center);
            }

            // A team comment overrides the gap: it is written after the gap into the same cell,
            // which is extended over two rows.
            if (!string.IsNullOrEmpty(mpe.Comment))
            {
                rt_Data.Cells[cell_idx + 1, 11].SpanRows = 2;
                rt_Data.Cells[cell_idx + 1, 11].RenderObject = new RenderText(mpe.Comment, defaultfont,
                    AlignHorzEnum.Center);
            }


            cell_idx += 1;

            //in case the switch is set, an empty linie is rendered, to display the string for the results.
            if (WithoutDetails)
            {
                cell_idx += 1;
            }
            else
            {
                // Only entries from each sub-event's first round are used, sorted by the Order
                // that links their event to this multi-event.
                var orderedSEs = mpe.Children.Where(mp => mp.SingleEntry.Round.Event.FirstRound == mp.SingleEntry.Round)
                    .OrderBy(mp => mp.SingleEntry.Round.Event.Parents.Where(p => p.Parent == round.Event)
                        .Select(sev => sev.Order).FirstOrDefault()).Select(c => c.SingleEntry).ToList();
                // Disciplines are filled from Order 0 up to untilEvent's Order. Column i+1 shows
                // the result, and the row below shows that discipline's points.
                for (var i = 0; i < untilEvent.Order + 1; i++)
                {
                    SingleEntry se = null;
                    se = orderedSEs.FirstOrDefault(entry => entry.Round.Event ==
                                                            round.Event.Children.FirstOrDefault(ec => ec.Order == i)
                                                                ?.Child);

                    // A missing entry, or a squad whose round has not started, gets blank cells in
                    // both rows.
                    if (se == null || se.Round.GetRoundSquadState(se.Squad) < RoundState.InProgress)
                    {
                        rt_Data.Cells[cell_idx, i + 1].RenderObject =
                            new RenderText(" ", defaultfont, AlignHorzEnum.Center);
                        rt_Data.Cells[cell_idx + 1, i + 1].RenderObject =
                            new RenderText(" ", defaultfont, AlignHorzEnum.Center);
                        continue;
                    }

                    if (se.HasFailState())
                    {
                        rt_Data.Cells[cell_idx, i + 1].RenderObject =
                            new RenderText(
                                LocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" +
                                                                       se.State.ToString()),
                                defaultfont, AlignHorzEnum.Center);
                        // For Can and Dns, the points row stays blank. Other failed states fall
                        // through and still print points below the state text.
                        if (se.State == EntryState.Can || se.State == EntryState.Dns)
                        {
                            rt_Data.Cells[cell_idx + 1, i + 1].RenderObject =
                                new RenderText(" ", defaultfont, AlignHorzEnum.Center);
                            continue;
                        }
                    }
                    else
                    {
                        var curenttResultsString = "";
                        // If nothing was submitted, the cell is empty; if results were submitted
                        // without a valid best, it shows the localized "not marked" text.
                        if (se.AnyResultSubmitted)
                            if (se.Best == null)
                                curenttResultsString =
                                    NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:not_marked");
                            else
                                curenttResultsString = se.Best.PrintString(true, false);
                        rt_Data.Cells[cell_idx, i + 1].RenderObject =
                            new RenderText(curenttResultsString, defaultfont, AlignHorzEnum.Center);
                    }

                    string curenttMpointsString = " ";
                    if (se.Round.OverallMinimalRoundSquadTimeslotState >= RoundState.InProgress)
                    {
                        var currentMultiPoint = se.getMultiPoints(mpe, 100);
                        curenttMpointsString = string.Format(IO2D, currentMultiPoint);
                        // A sub-event that is itself a multi-event shows no points.
                        if (se.Round.Event.Type == EventType.Multi)
                        {
                            curenttMpointsString = " ";
                        }
                    }

                    rt_Data.Cells[cell_idx + 1, i + 1].RenderObject =
                        new RenderText(curenttMpointsString, defaultfont, AlignHorzEnum.Center);
                }
            }

            return rt_Data;
        }
    }
}
