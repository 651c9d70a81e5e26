/*
 * Renders one ranked entry of a vertical-jump result list (high jump style, with heights and
 * tries) as one or more table rows for a line-based print block. The constructor ranks the entries
 * once, either the normal entries by the chosen rank type or the alternative-evaluation entries,
 * and sets LineCount to match. The base block then calls GetCurrentLine for each index and reads
 * the rt_Data table it fills. Each call writes a main row with rank, bib, name, birthdate, nation,
 * club or class, best height and a remarks column. It can then add rows for the rule comment, the
 * per-height tries and the speaker comment.
 */
using C1.C1Preview;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using norririo.competition;
using norririo.competition.Comparer;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.Startlist
{
    public class ResultlistVerticalJumpContentBlock : TableLinebasedPrintBlock
    {
        public HeatGroup heatgroup { get; set; }
        /// <summary>
        /// Filled only when useAlternative is set; otherwise orderedEntries is filled instead, and
        /// GetCurrentLine indexes whichever list applies.
        /// </summary>
        private readonly List<AlternativeEvaluationSingleEntry> alternativeEntries;

        private readonly List<SingleEntry> orderedEntries;
        private readonly Printings.PrintContainer printContainer;
        private readonly RankType rankType;
        private readonly bool useAlternative;
        private PrintOptions _options;

        /// <summary>
        /// rt is ignored when useAlternative is set and the container has an alternative
        /// evaluation, which forces EvaluationGroup ranking.
        /// </summary>
        public ResultlistVerticalJumpContentBlock(HeatGroup hg, List<SingleEntry> entries, Printings.PrintContainer printContainer,
            PrintOptions options, RankType rt = RankType.GroupRank, bool useAlternative = false)
        {
            this.printContainer = printContainer;
            heatgroup = hg;
            rankType = rt;
            this._options = options;
            Type = PrintBlockType.Content;
            // The forced AlternativeRank makes GetCurrentLine take the rank from the alternative
            // entry's OutputRank instead of the group, round or class rank.
            if (useAlternative && printContainer.AlternativeEvaluation != null)
            {
                rankType = RankType.AlternativeRank;
            }

            this.useAlternative = useAlternative;
            if (this.useAlternative)
            {
                // LineCount must equal the length of the list that GetCurrentLine indexes with
                // CurrentLineIndex, so both branches set it from the list they just built.
                alternativeEntries =
                    RankingAndOrdering.GetRanking(printContainer.AlternativeEvaluationSingleEntries, printContainer.Round?.Event).ToList();
                LineCount = alternativeEntries.Count;
            }
            else
            {
                orderedEntries = RankingAndOrdering.GetRanking(rankType, entries, printContainer.Round?.Event, null, true).ToList();
                LineCount = orderedEntries.Count;
            }

            // The column layout used below has columns 0 to 19, with the remarks cell at 18
            // spanning two columns.
            GenerateEventSplitGrid(19);
        }

        /// <summary>
        /// Builds the rows for the entry at CurrentLineIndex. Row i starts at 0 and is incremented
        /// for each extra row, so later blocks always write below the last row used.
        /// </summary>
        public override RenderObject GetCurrentLine()
        {
            
            var i = 0;

            // With a heat group, only that group's heights are shown, sorted by Order; otherwise
            // the heights of the whole round are used.
            List<Height> heights;
            bool useTeam;
            if (heatgroup != null)
            {
                heights = heatgroup.Heights.OrderBy(h => h.Order).ToList();
                useTeam = PrintHelper.UseTeamIfAvailable(heatgroup.Round.Event);
            }
            else
            {
                heights = printContainer.Round.GetRoundHeights();
                useTeam = PrintHelper.UseTeamIfAvailable(printContainer.Round.Event);
            }
            
            AlternativeEvaluationSingleEntry altEntry = null;
            SingleEntry currentEntry;
            if (useAlternative)
            {
                altEntry = alternativeEntries[CurrentLineIndex];
                currentEntry = altEntry.SingleEntry;
            }
            else
            {
                currentEntry = orderedEntries[CurrentLineIndex];
            }

            // A null entry leaves rt_Data as it is and returns it without writing any cells.
            if (currentEntry == null)
            {
                return rt_Data;
            }

            // Entries without evaluation show a localized label instead of a rank. Entries in a
            // fail state get no rank in any branch.
            if (currentEntry.Type == EntryType.WE)
            {
                rt_Data.Cells[i, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation"),
                    boldFont, AlignHorzEnum.Right);
            }
            else if ((rankType == RankType.GroupRank || rankType == RankType.RoundRank) && !currentEntry.HasFailState())
            {
                var s = "";
                // With several classes and no class filter, the group or round rank is printed.
                // With a class filter, the class rank is printed, followed by the group rank in
                // brackets, for example "2 (5)".
                if (printContainer.Round.Classes.Count > 1 && printContainer.Class == null)
                {
                    if (rankType == RankType.GroupRank)
                    {
                        s = currentEntry.Grouprank.ToString();
                    }
                    else if (rankType == RankType.RoundRank)
                    {
                        s = currentEntry.Roundrank.ToString();
                    }
                }
                else if (printContainer.Round.Classes.Count > 1)
                {
                    if (string.IsNullOrEmpty(currentEntry.Grouprank.ToString()))
                    {
                        s = currentEntry.Classrank.ToString();
                    }
                    else
                    {
                        s = currentEntry.Classrank + " (" + currentEntry.Grouprank + ")";
                    }
                }
                else if (rankType == RankType.GroupRank)
                {
                    s = currentEntry.Grouprank.ToString();
                }
                else if (rankType == RankType.RoundRank)
                {
                    s = currentEntry.Roundrank.ToString();
                }

                rt_Data.Cells[i, 0].RenderObject = new RenderText(s, boldFont, AlignHorzEnum.Right);
            }
            else if (rankType == RankType.AlternativeRank && !currentEntry.HasFailState())
            {
                rt_Data.Cells[i, 0].RenderObject = new RenderText(altEntry?.OutputRank.ToString(), boldFont, AlignHorzEnum.Right);
            }

            // The name cell spans columns 2 to 6; the competitor's warning text, if any, is
            // appended after a space.
            rt_Data.Cells[i, 1].RenderObject = PrintHelper.getCompetitorBib(currentEntry);

            var NameString = currentEntry.Competitor.GetGdprFilteredName(_options.IgnoreGdpr);
            if (currentEntry.Competitor.Warnings != CompetitorWarnings.None)
            {
                NameString += " " + currentEntry.Competitor.PrintWarningText;
            }
            rt_Data.Cells[i, 2].RenderObject = new RenderText(NameString, boldFont);

            rt_Data.Cells[i, 2].SpanCols = 5;

            // International printouts show birthdate in columns 7 to 9, nation in 10 and an empty
            // cell over 11 to 13. Otherwise birthdate is in 7, nation in 8 and club or team in 9
            // to 13.
            if (currentEntry.Round.Event.Competition.IsInternationalPrintout)
            {
                rt_Data.Cells[i, 7].RenderObject =
                    new RenderText(PrintHelper.PrintBirthdateWithGdpr(currentEntry.Competitor, _options.IgnoreGdpr), defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[i, 7].SpanCols = 3;
                rt_Data.Cells[i, 10].RenderObject =
                    new RenderText(currentEntry.Competitor.ToSelectedNationText(), defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[i, 11].RenderObject = new RenderText("", defaultfont);
                rt_Data.Cells[i, 11].SpanCols = 3;
            }
            else
            {
                rt_Data.Cells[i, 7].RenderObject =
                    new RenderText(PrintHelper.PrintBirthdateWithGdpr(currentEntry.Competitor, _options.IgnoreGdpr), defaultfont, AlignHorzEnum.Center);

                rt_Data.Cells[i, 8].RenderObject = new RenderText(currentEntry.Competitor.ToSelectedNationText(), defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[i, 9].RenderObject = new RenderText(currentEntry.GetClubOrTeamNameWithSuffix(useTeam), defaultfont);
                rt_Data.Cells[i, 9].SpanCols = 5;
            }

            // Narrowing cell 11 to one column, or cell 9 to three columns (9 to 11), frees column
            // 12 for the class text. The header block applies the same spans, so the columns stay
            // aligned.
            if (printContainer.PrintClassColumn)
            {
                if (currentEntry.Round.Event.Competition.IsInternationalPrintout)
                {
                    rt_Data.Cells[i, 11].SpanCols = 1;
                }
                else
                {
                    rt_Data.Cells[i, 9].SpanCols = 3;
                }

                rt_Data.Cells[i, 12].RenderObject =
                    new RenderText(currentEntry.Class?.ParaOrShort, defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[i, 12].RenderObject.Style.WordWrap = false;
            }

            // The best height is printed right-aligned across columns 14 and 15.
            rt_Data.Cells[i, 14].SpanCols = 2;
            if (currentEntry.State == EntryState.Set || currentEntry.State == EntryState.Finished)
            {
                if (currentEntry.Best == null)
                {
                    rt_Data.Cells[i, 14].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:not_marked"),
                        boldFont, AlignHorzEnum.Right);
                }
                else
                {
                    rt_Data.Cells[i, 14].RenderObject = new RenderText(currentEntry.Best.PrintString(), boldFont, AlignHorzEnum.Right);
                }

                // With more than one heat group in the round, column 17 shows the group rank and
                // the Roman heat number, for example "3./II", or "-/II" for entries without
                // evaluation.
                if (currentEntry.HeatGroup.Round.HeatGroups.Count > 1)
                {
                    if (currentEntry.Type != EntryType.WE)
                    {
                        rt_Data.Cells[i, 17].RenderObject = new RenderText(
                            currentEntry.GrouprankObj.RankValue + "./" + TextHelper.NumberToRoman(currentEntry.HeatGroup.VirtualOutputHeatNr),
                            defaultfont, AlignHorzEnum.Right);
                    }
                    else
                    {
                        rt_Data.Cells[i, 17].RenderObject =
                            new RenderText("-/" + TextHelper.NumberToRoman(currentEntry.HeatGroup.VirtualOutputHeatNr), defaultfont,
                                AlignHorzEnum.Right);
                    }
                }

                // The remarks cell joins the record string, then the qualification mark after a
                // space, then "/" and the points, one per line. For example, a record plus a
                // qualification mark plus points gives "record mark/points".
                var s = "";
                var record = currentEntry.GetRecordString();
                if (!string.IsNullOrEmpty(record))
                {
                    s += record;
                }

                if (printContainer.Round.Event.LastRound != printContainer.Round)
                {
                    // Qualification marks appear only before the event's last round and are left
                    // out for alternative evaluations.
                    var qualification = currentEntry.QualificationObj.QualificationValue;
                    if (useAlternative)
                    {
                        qualification = "";
                    }

                    if (!string.IsNullOrWhiteSpace(qualification))
                    {
                        if (!string.IsNullOrWhiteSpace(s))
                        {
                            s += " ";
                        }

                        s += qualification;
                    }
                }

                if (printContainer.printPoints)
                {
                    if (!string.IsNullOrEmpty(s))
                    {
                        s += "/";
                    }

                    var points = currentEntry.getMultiPointsStringList();
                    s += points.ToDelimitedString(Environment.NewLine);
                }

                rt_Data.Cells[i, 18].RenderObject = new RenderText(s, defaultfont, AlignHorzEnum.Right);
                rt_Data.Cells[i, 18].RenderObject.Style.Spacing = lastColRightOffset;
                rt_Data.Cells[i, 18].SpanCols = 2;
            }
            else
            {
                // Entries that are neither set nor finished show their localized state text in
                // place of a height. The heat column then carries only "-/" and the heat number,
                // and only when printing a single heat group.
                rt_Data.Cells[i, 14].RenderObject =
                    new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + currentEntry.State.ToString()),
                        boldFont, AlignHorzEnum.Right);


                if (heatgroup != null)
                {
                    if (currentEntry.HeatGroup.Round.HeatGroups.Count > 1)
                    {
                        rt_Data.Cells[i, 17].RenderObject =
                            new RenderText("-/" + TextHelper.NumberToRoman(currentEntry.HeatGroup.VirtualOutputHeatNr), defaultfont,
                                AlignHorzEnum.Right);
                    }
                }
            }

            // The rule comment takes its own row beneath the main row, spanning columns 2 to 12.
            if (!string.IsNullOrEmpty(currentEntry.CommentWithRule))
            {
                i++;
                rt_Data.Cells[i, 2].RenderObject = new RenderText(currentEntry.CommentWithRule, defaultfont, AlignHorzEnum.Left);
                rt_Data.Cells[i, 2].SpanCols = 11;
            }

            // In detailed mode one more row lists the tries per height. Column 0 gets a blank
            // text, and the height columns start at column 2, matching the header's height row.
            if (currentEntry.Round.Event.Competition.DetailedExecution && !printContainer.WithoutDetails)
            {
                i++;
                var klickspaces = 0;
                var ausAnfangsTabelleEine = 0;


                rt_Data.Cells[i, 0].RenderObject = new RenderText(" ", defaultfont, AlignHorzEnum.Center);

                for (var c = 0; c < heights.Count; c++)
                {
                    List<Result> results;
                    // With a heat group, the results for a height are filtered to this entry. For
                    // a whole round, the entry's own results are looked up by height value and
                    // jump-off flag.
                    if (heatgroup != null)
                    {
                        // hier nur die Resultate der HeatGroup verwenden!
                        results = heights[c].Results.Where(r => r.Entry == currentEntry).ToList();
                    }
                    else
                    {
                        // nur Resultate der Entry verwenden
                        results = currentEntry.ResultsForHeightValue(heights[c].Value, heights[c].IsJumpOff);
                    }

                    var resultString = currentEntry.HighjumpTriesForResults(results);
                    rt_Data.Cells[i, klickspaces + 2].RenderObject =
                        new RenderText(resultString, defaultfont, AlignHorzEnum.Center);

                    klickspaces++;
                    // Thirteen heights fit in one row (columns 2 to 14). For example, 15 heights
                    // fill row i with 13 and put the last two at columns 2 and 3 of the next row.
                    if (klickspaces > 12)
                    {
                        i++;
                        klickspaces = 0;
                    }
                }

                // Spacing is set only on the last row written, and only when its column 2 holds a
                // cell. If that row is empty, no spacing is set.
                if (rt_Data.Cells[i, 2].RenderObject != null)
                {
                    rt_Data.Cells[i, 2].RenderObject.Style.Spacing = normalLineOffset;
                }
            }
            else if (rt_Data.Cells[i, 2].RenderObject != null)
            {
                rt_Data.Cells[i, 2].RenderObject.Style.Spacing = normalLineOffset;
            }

            // The speaker comment is printed in a smaller font on a further row when the print
            // options enable it and the comment is not blank.
            if (_options.SpeakerComment && !string.IsNullOrWhiteSpace(currentEntry.Competitor.SpeakerComment))
            {
                i++;
                rt_Data.Cells[i, 2].RenderObject = new RenderText(currentEntry.Competitor.SpeakerComment, smallerFont, AlignHorzEnum.Left);
                rt_Data.Cells[i, 2].SpanCols = 11;
            }

            return rt_Data;
        }
    }
}
