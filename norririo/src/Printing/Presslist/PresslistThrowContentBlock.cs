/*
 * Prints one ranked entry of a throwing event per call as up to three table rows: a main row with
 * rank, bib, name, birthdate, nation, club or class, best result, heat-group rank and a record,
 * qualification and points cell, then an optional comment row and an optional attempts row. The
 * constructor ranks the entries once, from either the alternative-evaluation list or the normal
 * entries, and caps the line count at the container's PrintRanks. GetCurrentLine reads the entry
 * at CurrentLineIndex and writes it into rt_Data. The column positions match those of the
 * horizontal jump header block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using SystemMediaColor = System.Windows.Media.Color;
using C1.C1Preview;
using norririo.competition;
using norririo.resources;
using norririo.resources.Printing;
using MoreLinq;
using norririo.Printing;
using norririo.competition.Helper;
using WPFLocalizeExtension.Extensions;
using static WPFLocalizeExtension.Extensions.LocExtension;
using static norririo.resources.Internationalization.NorririoLocExtension;
using Dradetra.Athletics.Enums;

namespace norririo.Printing.Presslist
{
    public class PresslistThrowContentBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// Filled only when useAlternative is set; otherwise orderedEntries is filled and this
        /// stays null.
        /// </summary>
        private readonly List<AlternativeEvaluationSingleEntry> alternativeEntries;
        private readonly List<SingleEntry> orderedEntries;
        private readonly Printings.PrintContainer printContainer;
        private readonly RankType rankType;
        private readonly bool useAlternative;

        /// <summary>
        /// With useAlternative, which decides that the lines are read from the alternative list,
        /// an alternative evaluation on the container forces alternative ranks, whatever rt says.
        /// </summary>
        public PresslistThrowContentBlock(HeatGroup hg, List<SingleEntry> entries, Printings.PrintContainer printContainer, RankType rt = RankType.GroupRank, bool useAlternative = false)
        {
            this.printContainer = printContainer;
            this.heatgroup = hg;
            this.rankType = rt;
            if (useAlternative && printContainer.AlternativeEvaluation != null)
            {
                this.rankType = RankType.AlternativeRank;
            }
            Type = PrintBlockType.Content;
            this.useAlternative = useAlternative;
            // Both lists are ranked here in the constructor, so GetCurrentLine only indexes into a
            // list that is already sorted.
            if (this.useAlternative)
            {
                this.alternativeEntries = printContainer.AlternativeEvaluationSingleEntries.GetRanking((printContainer.Round?.Event)).ToList();
                LineCount = alternativeEntries.Count();
            }
            else
            {
                this.orderedEntries = RankingAndOrdering.GetRanking(rankType, entries, printContainer.Round?.Event, null, true, false).ToList();
                LineCount = orderedEntries.Count;
            }
            // The cap keeps only the leading ranks: with 12 ranked entries and PrintRanks 8,
            // LineCount becomes 8 and the last four are never printed.
            if (LineCount > printContainer.PrintRanks)
                LineCount = printContainer.PrintRanks;

            // The 19 matches the header's grid, so content columns line up under the title
            // columns.
            GenerateEventSplitGrid(19);
        }
        public HeatGroup heatgroup { get; set; }
        public override RenderObject GetCurrentLine()
        {
            // Row offset within rt_Data for this entry; it grows by one for each comment or
            // attempts row added below.
            int current = 0;

            AlternativeEvaluationSingleEntry altEntry = null;
            SingleEntry entry;
            if (useAlternative)
            {
                // In alternative mode the printed entry is the single entry wrapped by the
                // alternative entry, whose OutputRank is used for the rank column.
                altEntry = this.alternativeEntries[CurrentLineIndex];
                entry = altEntry.SingleEntry;
            }
            else
            {
                entry = orderedEntries[CurrentLineIndex];
            }

            // Entries of type WE show a localized label instead of a rank, whatever rankType is.
            if (entry.Type == EntryType.WE)
            {
                rt_Data.Cells[current, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation"), PrintBlock.boldFont, AlignHorzEnum.Right);
            }
            else
            {
                // Entries with a fail state get no rank text at all, and the column stays empty.
                if ((rankType == RankType.GroupRank || rankType == RankType.RoundRank) && !entry.HasFailState())
                {
                    string ranktext = "";
                    // When several classes are printed together without a class filter, the plain
                    // group or round rank is shown.
                    if (printContainer.Round.Classes.Count > 1 && printContainer.Class == null)
                    {
                        if (rankType == RankType.GroupRank)
                            ranktext = entry.Grouprank.ToString();
                        else if (rankType == RankType.RoundRank)
                            ranktext = entry.Roundrank.ToString();
                    }
                    else
                    {
                        // For a single class in a multi-class round, the class rank comes first
                        // and the group rank follows in brackets, e.g. class rank 2 and group rank
                        // 5 print as "2 (5)".
                        if (printContainer.Round.Classes.Count > 1)
                        {
                            if (string.IsNullOrEmpty(entry.Grouprank.ToString()))
                            {
                                ranktext = entry.Classrank.ToString();
                            }
                            else
                            {
                                ranktext = entry.Classrank.ToString() + " (" + entry.Grouprank.ToString() + ")";
                            }

                        }
                        else
                        {
                            if (rankType == RankType.GroupRank)
                                ranktext = entry.Grouprank.ToString();
                            else if (rankType == RankType.RoundRank)
                                ranktext = entry.Roundrank.ToString();
                        }
                    }
                    rt_Data.Cells[current, 0].RenderObject = new RenderText(ranktext, PrintBlock.boldFont, AlignHorzEnum.Right);
                }
                // altEntry is set only in alternative mode; outside it the null-conditional call
                // yields null text.
                if (rankType == RankType.AlternativeRank && !entry.HasFailState())
                {
                    rt_Data.Cells[current, 0].RenderObject = new RenderText(altEntry?.OutputRank.ToString(), PrintBlock.boldFont, AlignHorzEnum.Right);
                }
            }

            rt_Data.Cells[current, 1].RenderObject = PrintHelper.getCompetitorBib(entry);
            string name = entry.Competitor.Name;
            // Any warning flag appends the competitor's warning text after the name, separated by
            // a space.
            if (entry.Competitor.Warnings != CompetitorWarnings.None)
            {
                name += " " + entry.Competitor.PrintWarningText;
            }
            rt_Data.Cells[current, 2].RenderObject = new RenderText(name, PrintBlock.boldFont);
            // The name covers columns 2 to 6.
            rt_Data.Cells[current, 2].SpanCols = 5;

            // International printouts show nation instead of club: birthdate spans 7 to 9, nation
            // sits at 10 and an empty cell covers 11 to 13; national printouts place birthdate at
            // 7, nation at 8 and club across 9 to 13.
            if (entry.Round.Event.Competition.IsInternationalPrintout)
            {
                rt_Data.Cells[current, 7].RenderObject = new RenderText(PrintHelper.PrintBirthdate(entry.Competitor), PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[current, 7].SpanCols = 3;
                rt_Data.Cells[current, 10].RenderObject = new RenderText(entry.Competitor.ToSelectedNationText(), PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[current, 11].RenderObject = new RenderText("", PrintBlock.defaultfont);
                rt_Data.Cells[current, 11].SpanCols = 3;
            }
            else
            {
                rt_Data.Cells[current, 7].RenderObject = new RenderText(PrintHelper.PrintBirthdate(entry.Competitor), PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[current, 8].RenderObject = new RenderText(entry.Competitor.ToSelectedNationText(), PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[current, 9].RenderObject = new RenderText(entry.Competitor.Club?.GetNameWithSuffix(), PrintBlock.defaultfont);
                rt_Data.Cells[current, 9].SpanCols = 5;
            }

            // Narrowing column 11 or 9 here frees column 12 for the class, in the same way the
            // header does for its class label.
            if (printContainer.PrintClassColumn)
            {
                if (entry.Round.Event.Competition.IsInternationalPrintout)
                {
                    rt_Data.Cells[current, 11].SpanCols = 1;
                }
                else
                {
                    rt_Data.Cells[current, 9].SpanCols = 3;
                }
                rt_Data.Cells[current, 12].RenderObject = new RenderText(entry.Class?.ParaOrShort, PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[current, 12].RenderObject.Style.WordWrap = false;
            }

            // Column 14 spans two columns for either the best result or the state label.
            rt_Data.Cells[current, 14].SpanCols = 2;

            if (!entry.HasFailState())
            {
                rt_Data.Cells[current, 14].RenderObject = new RenderText(entry.Best.PrintString(), PrintBlock.boldFont, AlignHorzEnum.Right);

                // The heat-group rank column appears only when the round has more than one heat
                // group; it shows the group rank, "./" and the heat number passed through
                // NumberToRoman, with "-" standing in for the rank of WE entries.
                if (entry.HeatGroup.Round.HeatGroups.Count > 1)
                {
                    if (entry.Type != EntryType.WE)
                    {
                        rt_Data.Cells[current, 17].RenderObject = new RenderText(
                            entry.GrouprankObj.RankValue.ToString() + "./" + TextHelper.NumberToRoman(entry.HeatGroup.VirtualOutputHeatNr),
                            PrintBlock.defaultfont);
                    }
                    else
                    {
                        rt_Data.Cells[current, 17].RenderObject = new RenderText(
                            "-" + @"/" + TextHelper.NumberToRoman(entry.HeatGroup.VirtualOutputHeatNr),
                            PrintBlock.defaultfont);
                    }
                }

                // The right cell is built in order: record string, then a space and the
                // qualification value for non-final rounds, then "/" and the points; e.g. record
                // "NR", qualification "Q" and one points entry "1050" give "NR Q/1050".
                string bottomText = "";

                string recordString = entry.GetRecordString();

                if (!String.IsNullOrEmpty(recordString))
                {
                    bottomText += recordString;
                }

                // Qualification is only added when a heat group is known and its round is not the
                // event's last.
                if (heatgroup != null && heatgroup.Round.Event.LastRound != heatgroup.Round)
                {
                    if (!String.IsNullOrWhiteSpace(bottomText))
                    {
                        bottomText += " ";
                    }
                    bottomText += entry.QualificationObj.QualificationValue;
                }

                if (printContainer.printPoints)
                {
                    if (!String.IsNullOrEmpty(bottomText))
                    {
                        bottomText += @"/";
                    }

                    List<string> pointList = entry.getMultiPointsStringList();
                    // Several point values are stacked one per line inside the cell.
                    bottomText += MoreEnumerable.ToDelimitedString(pointList, Environment.NewLine);
                }

                rt_Data.Cells[current, 18].RenderObject = new RenderText(bottomText, PrintBlock.defaultfont, AlignHorzEnum.Right);

                rt_Data.Cells[current, 18].RenderObject.Style.Spacing = PrintBlock.lastColRightOffset;
                rt_Data.Cells[current, 18].SpanCols = 2;
                // Spanning two rows lets a multi-line record, qualification and points text run
                // down into the comment or attempts row below.
                rt_Data.Cells[current, 18].SpanRows = 2;

            }
            else
            {
                // Entries with a fail state show their state's localized label in place of a
                // result, keyed by "EntryState_" plus the state name.
                rt_Data.Cells[current, 14].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + entry.State.ToString()), PrintBlock.boldFont, AlignHorzEnum.Right);
                // Unlike the main branch, this heat marker also needs a heat group on the block.
                if (heatgroup != null && entry.HeatGroup.Round.HeatGroups.Count > 1)
                {
                    rt_Data.Cells[current, 17].RenderObject = new RenderText(
                        "-" + @"/" + TextHelper.NumberToRoman(entry.HeatGroup.VirtualOutputHeatNr),
                        PrintBlock.defaultfont);
                }
            }

            // A comment takes its own row, with the text spanning columns 2 to 12.
            if (!String.IsNullOrEmpty(entry.CommentWithRule))
            {
                ++current;
                rt_Data.Cells[current, 2].RenderObject = new RenderText(entry.CommentWithRule, PrintBlock.defaultfont, AlignHorzEnum.Left);
                rt_Data.Cells[current, 2].SpanCols = 11;
            }

            // Detailed execution adds a row of every attempt, placed at column 2j+1 and spanning
            // two columns to sit under the header's attempt labels.
            if (entry.Round.Event.Competition.DetailedExecution)
            {
                ++current;

                ObservableList<Result> ary = entry.OrderedResults;
                for (int j = 0; j < ary.Count; j++)
                {
                    // Every attempt whose value equals the best is underlined, so tied attempts
                    // are all marked.
                    if (ary[j].Value == entry.Best.Value)
                        rt_Data.Cells[current, (2 * j) + 1].RenderObject = new RenderText(ary[j].PrintString(false), PrintBlock.defaultunderlinedfont, AlignHorzEnum.Center);
                    else
                        rt_Data.Cells[current, (2 * j) + 1].RenderObject = new RenderText(ary[j].PrintString(false), PrintBlock.defaultfont, AlignHorzEnum.Center);

                    rt_Data.Cells[current, (2 * j) + 1].SpanCols = 2;
                }

                // The row spacing is set on the second attempt's cell when present; otherwise the
                // name or comment cell in column 2 of the last row gets it.
                if (rt_Data.Cells[current, 3].RenderObject != null)
                    rt_Data.Cells[current, 3].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
            }
            else
            {
                if (rt_Data.Cells[current, 2].RenderObject != null)
                    rt_Data.Cells[current, 2].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
            }

            // The same rt_Data table is returned for each call with this entry's rows filled in.
            return rt_Data;
        }
    }
}
