/*
 * Prints the press-list lines for a vertical-jump event, one ranked entry per line. The
 * constructor ranks either the container's alternative-evaluation entries or the given entries by
 * rank type, limits LineCount to the container's PrintRanks and sets up a 19-column grid.
 * GetCurrentLine fills rt_Data for the entry at CurrentLineIndex. It writes a main row with rank,
 * bib, name, personal columns, best mark, group rank per heat and a records/qualification/points
 * cell. An optional comment row may follow, and then rows of attempt strings per height when
 * detailed execution is on.
 */
using C1.C1Preview;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.competition.Helper;
using static norririo.Printing.Printings;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.Presslist
{
    public class PresslistVerticalJumpContentBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// Filled only when useAlternative is set; orderedEntries is filled only otherwise, so
        /// exactly one of the two is non-null.
        /// </summary>
        private readonly List<AlternativeEvaluationSingleEntry> alternativeEntries;
        private readonly List<SingleEntry> orderedEntries;
        private readonly PrintContainer printContainer;
        private readonly RankType rankType;
        private readonly bool useAlternative;

        /// <summary>
        /// With useAlternative, when the container has an alternative evaluation, rankType is
        /// forced to OutputRank regardless of rt.
        /// </summary>
        public PresslistVerticalJumpContentBlock(HeatGroup hg, List<SingleEntry> entries, PrintContainer printContainer, RankType rt = RankType.GroupRank, bool useAlternative = false)
        {
            this.printContainer = printContainer;
            heatgroup = hg;
            rankType = rt;
            Type = PrintBlockType.Content;
            // Both the flag and a non-null AlternativeEvaluation are needed to switch the rank
            // type; the flag alone keeps rt.
            if (useAlternative && printContainer.AlternativeEvaluation != null)
            {
                rankType = RankType.AlternativeRank;
            }
            this.useAlternative = useAlternative;
            if (this.useAlternative)
            {
                // With useAlternative the entries argument is ignored; ranking uses the
                // container's alternative entries and the round's event.
                alternativeEntries = RankingAndOrdering
                    .GetRanking(printContainer.AlternativeEvaluationSingleEntries, printContainer.Round?.Event)
                    .ToList();
                LineCount = alternativeEntries.Count();
            }
            else
            {
                orderedEntries = RankingAndOrdering.GetRanking(rankType, entries, printContainer.Round?.Event).ToList();
                LineCount = orderedEntries.Count;
            }
            // Example: 12 ranked entries with PrintRanks 8 gives LineCount 8, so only the first
            // eight ranked lines print.
            if (LineCount > printContainer.PrintRanks)
            {
                LineCount = printContainer.PrintRanks;
            }

            GenerateEventSplitGrid(19);
        }

        public HeatGroup heatgroup { get; set; }

        /// <summary>
        /// lineIndex is a row inside rt_Data and restarts at 0 on every call; one entry can occupy
        /// several rows.
        /// </summary>
        public override RenderObject GetCurrentLine()
        {
            SingleEntry currentEntry;
            var lineIndex = 0;
            List<Height> heights;

            if (heatgroup != null)
            {
                // Heat-group heights are sorted by Order; without a heat group the round's heights
                // are used as returned.
                heights = heatgroup.Heights.OrderBy(h => h.Order).ToList();
            }
            else
            {
                heights = printContainer.Round.GetRoundHeights();
            }
            AlternativeEvaluationSingleEntry aEntry = null;
            if (useAlternative)
            {
                // CurrentLineIndex indexes the ranked list, which the LineCount cap keeps within
                // its bounds.
                aEntry = alternativeEntries[CurrentLineIndex];
                currentEntry = aEntry.SingleEntry;
            }
            else
            {
                currentEntry = orderedEntries[CurrentLineIndex];
            }
            //Ranking
            if (currentEntry.Type == EntryType.WE)
            {
                rt_Data.Cells[lineIndex, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation"), PrintBlock.boldFont, AlignHorzEnum.Right);
            }
            else
            {
                String rString = "";
                // A rank is printed only for GroupRank/RoundRank or AlternativeRank entries
                // without a failure state; other rank types and failed entries leave cell 0 empty.
                if ((rankType == RankType.GroupRank || rankType == RankType.RoundRank)
                    && !currentEntry.HasFailState())
                {
                    rString = "";
                    // Several classes and no class filter print the plain group or round rank.
                    // Several classes with a class filter print the class rank with the group rank
                    // in parentheses, e.g. "2 (5)". A single class prints the plain rank.
                    if (printContainer.Round.Classes.Count > 1 && printContainer.Class == null)
                    {
                        if (rankType == RankType.GroupRank)
                        {
                            rString = currentEntry.Grouprank.ToString();
                        }
                        else if (rankType == RankType.RoundRank)
                        {
                            rString = currentEntry.Roundrank.ToString();
                        }
                    }
                    else if (printContainer.Round.Classes.Count > 1)
                    {
                        if (string.IsNullOrEmpty(currentEntry.Grouprank.ToString()))
                        {
                            rString = currentEntry.Classrank.ToString();
                        }
                        else
                        {
                            rString = currentEntry.Classrank.ToString() + " (" + currentEntry.Grouprank.ToString() + ")";
                        }
                    }
                    else
                    {
                        if (rankType == RankType.GroupRank)
                        {
                            rString = currentEntry.Grouprank.ToString();
                        }
                        else if (rankType == RankType.RoundRank)
                        {
                            rString = currentEntry.Roundrank.ToString();
                        }
                    }
                    rt_Data.Cells[lineIndex, 0].RenderObject = new RenderText(rString, PrintBlock.boldFont, AlignHorzEnum.Right);
                }
                else if (rankType == RankType.AlternativeRank
                    && !currentEntry.HasFailState())
                {
                    // output rank
                    rt_Data.Cells[lineIndex, 0].RenderObject = new RenderText(aEntry?.OutputRank.ToString(), PrintBlock.boldFont, AlignHorzEnum.Right);
                }
            }

            // Bib goes in column 1, and the name, plus the warning text when any warning is set,
            // spans columns 2–6.
            rt_Data.Cells[lineIndex, 1].RenderObject = PrintHelper.getCompetitorBib(currentEntry);
            var cr_cl = currentEntry.Competitor.Name;
            if (currentEntry.Competitor.Warnings != CompetitorWarnings.None)
            {
                cr_cl += " " + currentEntry.Competitor.PrintWarningText;
            }

            rt_Data.Cells[lineIndex, 2].RenderObject = new RenderText(cr_cl, PrintBlock.boldFont);
            rt_Data.Cells[lineIndex, 2].SpanCols = 5;
            // International layout: birthdate spans 7–9, nation sits at 10 and a blank spans
            // 11–13. Otherwise birthdate is at 7, nation at 8 and club spans 9–13.
            if (currentEntry.Round.Event.Competition.IsInternationalPrintout)
            {
                rt_Data.Cells[lineIndex, 7].RenderObject = new RenderText(PrintHelper.PrintBirthdate(currentEntry.Competitor)
                    , PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[lineIndex, 7].SpanCols = 3;
                rt_Data.Cells[lineIndex, 10].RenderObject = new RenderText(currentEntry.Competitor.ToSelectedNationText()
                    , PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[lineIndex, 11].RenderObject = new RenderText("", PrintBlock.defaultfont);
                rt_Data.Cells[lineIndex, 11].SpanCols = 3;
            }
            else
            {
                rt_Data.Cells[lineIndex, 7].RenderObject = new RenderText(PrintHelper.PrintBirthdate(currentEntry.Competitor)
                    , PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[lineIndex, 8].RenderObject = new RenderText(currentEntry.Competitor.ToSelectedNationText()
                    , PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[lineIndex, 9].RenderObject = new RenderText(currentEntry.Competitor.Club?.GetNameWithSuffix(), PrintBlock.defaultfont);
                rt_Data.Cells[lineIndex, 9].SpanCols = 5;
            }
            // Column 12 holds the class short name; the preceding span shrinks exactly as in the
            // header block so columns line up.
            if (printContainer.PrintClassColumn)
            {
                if (currentEntry.Round.Event.Competition.IsInternationalPrintout)
                {
                    rt_Data.Cells[lineIndex, 11].SpanCols = 1;
                }
                else
                {
                    rt_Data.Cells[lineIndex, 9].SpanCols = 3;
                }
                rt_Data.Cells[lineIndex, 12].RenderObject = new RenderText(currentEntry.Class?.ParaOrShort
                    , PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[lineIndex, 12].RenderObject.Style.WordWrap = false;
            }
            rt_Data.Cells[lineIndex, 14].SpanCols = 2;
            // Only set or finished entries show a mark; without a best result the cell shows the
            // not-marked label.
            if (currentEntry.State == EntryState.Set || currentEntry.State == EntryState.Finished)
            {
                if (currentEntry.Best == null)
                {
                    rt_Data.Cells[lineIndex, 14].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:not_marked"), PrintBlock.boldFont, AlignHorzEnum.Right);
                }
                else
                {
                    rt_Data.Cells[lineIndex, 14].RenderObject = new RenderText(currentEntry.Best.PrintString(
                        true
                        ), PrintBlock.boldFont, AlignHorzEnum.Right);
                }

                // With several heat groups, column 17 shows group rank and Roman heat number, e.g.
                // rank 3 in heat 2 gives "3./II"; WE entries get "-/II".
                if (currentEntry.HeatGroup.Round.HeatGroups.Count > 1)
                {
                    if (currentEntry.Type != EntryType.WE)
                    {
                        rt_Data.Cells[lineIndex, 17].RenderObject = new RenderText(currentEntry.GrouprankObj.RankValue + "./" + TextHelper.NumberToRoman(currentEntry.HeatGroup.VirtualOutputHeatNr), PrintBlock.defaultfont);
                    }
                    else
                    {
                        rt_Data.Cells[lineIndex, 17].RenderObject = new RenderText("-/" + TextHelper.NumberToRoman(currentEntry.HeatGroup.VirtualOutputHeatNr), PrintBlock.defaultfont);
                    }
                }
                // The cell is built in order: records, then a space and the qualification value
                // when this is not the last round, then "/" and the points lines joined by
                // newlines when points are printed.
                var bestString = "";
                var records = currentEntry.GetRecordString();
                if (!string.IsNullOrEmpty(records))
                {
                    bestString += records;
                }
                if (printContainer.Round.Event.LastRound != printContainer.Round)
                {
                    if (!string.IsNullOrWhiteSpace(bestString))
                    {
                        bestString += " ";
                    }
                    bestString += currentEntry.QualificationObj.QualificationValue;
                }
                if (printContainer.printPoints)
                {
                    if (!string.IsNullOrEmpty(bestString))
                    {
                        bestString += "/";
                    }
                    var s = currentEntry.getMultiPointsStringList(true);
                    bestString += MoreEnumerable.ToDelimitedString(s, Environment.NewLine);
                }
                rt_Data.Cells[lineIndex, 18].RenderObject = new RenderText(bestString, PrintBlock.defaultfont, AlignHorzEnum.Right);
                rt_Data.Cells[lineIndex, 18].RenderObject.Style.Spacing = PrintBlock.lastColRightOffset;
                rt_Data.Cells[lineIndex, 18].SpanCols = 2;
            }
            else
            {
                // Other states print the localized text keyed by "EntryState_" plus the state
                // name; the heat suffix appears only when a heat group was given.
                rt_Data.Cells[lineIndex, 14].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + currentEntry.State.ToString()), PrintBlock.boldFont, AlignHorzEnum.Right);
                if (heatgroup != null && currentEntry.HeatGroup.Round.HeatGroups.Count > 1)
                {
                    rt_Data.Cells[lineIndex, 17].RenderObject = new RenderText("-/" + TextHelper.NumberToRoman(currentEntry.HeatGroup.VirtualOutputHeatNr), PrintBlock.defaultfont);
                }
            }
            // A comment takes its own row spanning columns 2–12 and pushes the attempt rows down
            // by one.
            if (!string.IsNullOrEmpty(currentEntry.CommentWithRule))
            {
                lineIndex++;
                rt_Data.Cells[lineIndex, 2].RenderObject = new RenderText(currentEntry.CommentWithRule
                    , PrintBlock.defaultfont, AlignHorzEnum.Left);
                rt_Data.Cells[lineIndex, 2].SpanCols = 11;
            }
            lineIndex++;

            var colIndex = 0;
            var position = 0;
            // Column 0 gets a blank so the attempts row always exists.
            rt_Data.Cells[lineIndex, 0].RenderObject = new RenderText(" ", PrintBlock.defaultfont, AlignHorzEnum.Center);
            // Each height takes one cell from column 2. After 13 heights the next row starts, e.g.
            // 15 heights fill columns 2–14, then columns 2–3 of the next row.
            if (currentEntry.Round?.Event?.Competition.DetailedExecution ?? false)
            {
                for (position = 0; position < heights.Count; position++)
                {
                    List<Result> results;
                    if (heatgroup != null)
                    {
                        // With a heat group, results come from that height filtered to this entry;
                        // otherwise they are matched by height value and jump-off flag.
                        results = heights[position].Results.Where(r => r.Entry == currentEntry).ToList();
                    }
                    else
                    {
                        results = currentEntry.ResultsForHeightValue(heights[position].Value, heights[position].IsJumpOff);
                    }
                    var triesToPrint = currentEntry.HighjumpTriesForResults(results);
                    rt_Data.Cells[lineIndex, colIndex + 2].RenderObject = new RenderText(triesToPrint
                        , PrintBlock.defaultfont, AlignHorzEnum.Center);
                    colIndex++;
                    if (colIndex > (12))
                    {
                        lineIndex++;
                        colIndex = 0;
                    }
                }
                // Spacing goes on the last attempt row only if a height landed in its column 2.
                if (rt_Data.Cells[lineIndex, 2].RenderObject != null)
                {
                    rt_Data.Cells[lineIndex, 2].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
                }
            }
            else
            {
                // Cell 2 gets a blank render object here so the spacing can be set.
                rt_Data.Cells[lineIndex, 2].RenderObject = new RenderText(" ", PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[lineIndex, 2].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
            }
            // Returns the shared rt_Data grid that this call filled.
            return rt_Data;
        }
    }
}
