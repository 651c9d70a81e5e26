/*
 * Lays out the press-list rows for a horizontal jump event, one competitor per line, with marks
 * and wind. The constructor picks the ranking source: alternative-evaluation entries from the
 * print container when useAlternative is set, otherwise the given entries ranked by rankType. It
 * caps the line count at PrintRanks and prepares the grid. GetCurrentLine then reads the entry at
 * CurrentLineIndex and fills rt_Data with rank, bib, name, birth year, nation, club or class, best
 * mark and wind, group rank, and a combined record/qualification/points text. It can add a comment
 * row and, for detailed execution, rows listing every attempt and its wind.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.competition.Comparer;
using norririo.competition.Helper;
using norririo.Converter;
using norririo.resources;
using norririo.resources.Helper;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;
using static norririo.resources.Printing.PrintBlock;
using Dradetra.Athletics.Enums;

namespace norririo.Printing.Presslist
{
    public class PresslistHorizontalJumpContentBlock : TableLinebasedPrintBlock
    {
        readonly Printings.PrintContainer printContainer;
        readonly List<SingleEntry> orderedEntries;
        readonly List<AlternativeEvaluationSingleEntry> alternativeEntries;
        readonly RankType rankType;
        readonly bool useAlternative;

        /// <summary>
        /// When hg is null, the block is named after printContainer.Round, so the container must
        /// then carry a round.
        /// </summary>
        public PresslistHorizontalJumpContentBlock(HeatGroup hg, List<SingleEntry> entries, Printings.PrintContainer printContainer, RankType rt = RankType.GroupRank, bool useAlternative = false)
        {
            this.printContainer = printContainer;
            this.heatgroup = hg;
            this.rankType = rt;
            this.Type = norririo.resources.Printing.PrintBlockType.Content;
            if (hg != null) this.Name = hg.ToString();
            else this.Name = printContainer.Round.Name;

            // If we have an alternative eval, we must print in that rank
            if (useAlternative && printContainer.AlternativeEvaluation != null)
            {
                // With useAlternative, an alternative evaluation forces byRank, overriding the
                // rank type passed in.
                this.rankType = RankType.AlternativeRank;
            }
            // useAlternative is stored as passed, so it chooses the data source even when no
            // alternative evaluation exists and rankType keeps its passed value.
            this.useAlternative = useAlternative;

            var lineHeight = normalLineHeight;
            if (this.useAlternative)
            {
                // Only one of alternativeEntries and orderedEntries is filled; the other stays
                // null, and GetCurrentLine reads the same one that useAlternative chose here.
                var list = RankingAndOrdering.GetRanking(
                    printContainer.AlternativeEvaluationSingleEntries,
                    printContainer.Round?.Event,
                    null, true
                ).ToList();
                this.alternativeEntries = list;

                LineCount = list.Count();
            }
            else
            {
                // Entries are ranked by the chosen rankType before they are stored, so line index
                // 0 is the top-ranked entry.
                var list = RankingAndOrdering.GetRanking(
                    rankType, entries, printContainer.Round?.Event, null, true, false
                ).ToList();
                this.orderedEntries = list;

                LineCount = orderedEntries.Count;

            }

            // Because the lists are ranked, the cap keeps only the leading entries; e.g. 25
            // entries with PrintRanks 8 give LineCount 8.
            if (LineCount > printContainer.PrintRanks)
                LineCount = printContainer.PrintRanks;

            GenerateEventSplitGrid(19);
        }

        public HeatGroup heatgroup { get; set; }

        public override RenderObject GetCurrentLine()
        {
            // heatgroup may be null, in which case a null event is passed to UseTeamIfAvailable.
            var prefersTeamName = PrintHelper.UseTeamIfAvailable(heatgroup?.Round?.Event);
            // Starts at row 0 and is advanced for the optional comment row and the attempt and
            // wind rows, so one line can fill up to four rows.
            var currentRow = 0;



            AlternativeEvaluationSingleEntry aentry = null;
            SingleEntry entry;
            if (this.useAlternative)
            {
                // In alternative mode, the displayed data comes from the wrapped SingleEntry,
                // while the rank comes from aentry itself.
                aentry = alternativeEntries[CurrentLineIndex];
                entry = aentry.SingleEntry;
            }
            else
            {
                entry = orderedEntries[CurrentLineIndex];
            }

            // WE entries get the localized "without evaluation" label in the rank column instead
            // of a number.
            if (entry.Type == EntryType.WE)
            {
                rt_Data.Cells[currentRow, 0]
                    .RenderObject = new RenderText(
                        LocExtension.GetLocalizedValue<string>(
                            "norririo.resources:printing:without_evaluation"), boldFont, AlignHorzEnum.Right);
            }
            else
            {
                // A rank is shown only for group or round ranking and only for entries without a
                // fail state; otherwise the rank cell is left untouched.
                if ((this.rankType == RankType.GroupRank || this.rankType == RankType.RoundRank) && (!entry.HasFailState()))
                {
                    var ranktxt = "";
                    // Several classes in the round and no class selected: the plain group or round
                    // rank is printed.
                    if (printContainer.Round.Classes.Count > 1 && printContainer.Class == null)
                    {
                        if (this.rankType == RankType.GroupRank)
                            ranktxt = entry.Grouprank.ToString();
                        else if (this.rankType == RankType.RoundRank)
                            ranktxt = entry.Roundrank.ToString();
                    }
                    else if (printContainer.Round.Classes.Count > 1)
                    {
                        // A class is selected in a multi-class round: the class rank is printed
                        // with the group rank in brackets, e.g. "2 (5)". If the group rank text is
                        // empty, only the class rank is printed.
                        if (entry.Grouprank.ToString() == "")
                            ranktxt = entry.Classrank.ToString();
                        else
                            ranktxt = entry.Classrank.ToString() + " (" + entry.Grouprank.ToString() + ")";
                    }
                    else if (this.rankType == RankType.GroupRank)
                        ranktxt = entry.Grouprank.ToString();
                    else if (this.rankType == RankType.RoundRank)
                        ranktxt = entry.Roundrank.ToString();

                    rt_Data.Cells[currentRow, 0]
                        .RenderObject = new RenderText(ranktxt, boldFont, AlignHorzEnum.Right);
                }
                else if (this.rankType == RankType.AlternativeRank && !entry.HasFailState())
                {
                    // aentry is only set in alternative mode; otherwise the null-conditional
                    // yields null text.
                    rt_Data.Cells[currentRow, 0].RenderObject = new RenderText(aentry?.OutputRank.ToString(), boldFont, AlignHorzEnum.Right);

                }
            }

            rt_Data.Cells[currentRow, 1].RenderObject = PrintHelper.getCompetitorBib(entry);

            // Warning text is appended to the name, e.g. "Name" plus the competitor's
            // PrintWarningText.
            var displayName = entry.Competitor.Name;
            if (entry.Competitor.Warnings != CompetitorWarnings.None)
            {
                displayName += " " + entry.Competitor.PrintWarningText;
            }

            rt_Data
                .Cells[currentRow, 2]
                .RenderObject = new RenderText(displayName, boldFont);

            // The name occupies columns 2 to 6.
            rt_Data.Cells[currentRow, 2].SpanCols = 5;

            // International layout: birth year spans columns 7–9, nation sits in column 10, and
            // column 11 is written empty and spans 11–13, so no club is printed.
            if (entry.Round.Event.Competition.IsInternationalPrintout)
            {
                rt_Data
                .Cells[currentRow, 7]
                .RenderObject = new RenderText(PrintHelper.PrintBirthdate(entry.Competitor), defaultfont,
                                                AlignHorzEnum.Center);
                rt_Data.Cells[currentRow, 7].SpanCols = 3;
                rt_Data
                .Cells[currentRow, 10]
                .RenderObject = new RenderText(NationText.ToSelectedNationText(entry.Competitor), defaultfont,
                                                AlignHorzEnum.Center);
                rt_Data
               .Cells[currentRow, 11]
               .RenderObject = new RenderText("", defaultfont);

                rt_Data.Cells[currentRow, 11].SpanCols = 3;
            }
            else
            {
                // National layout: birth year in 7, nation in 8, and club or team name spanning
                // columns 9–13.
                rt_Data
                .Cells[currentRow, 7]
                .RenderObject = new RenderText(PrintHelper.PrintBirthdate(entry.Competitor), defaultfont,
                                                AlignHorzEnum.Center);
                rt_Data
                .Cells[currentRow, 8]
                .RenderObject = new RenderText(NationText.ToSelectedNationText(entry.Competitor), defaultfont,
                                                AlignHorzEnum.Center);
                rt_Data
               .Cells[currentRow, 9]
               .RenderObject = new RenderText(entry.GetClubOrTeamNameWithSuffix(prefersTeamName), defaultfont);

                rt_Data.Cells[currentRow, 9].SpanCols = 5;
            }

            // The class goes into column 12, so the span in front of it is shortened: column 11 to
            // one column in the international layout, and columns 9–11 in the national layout.
            if (printContainer.PrintClassColumn)
            {
                if (entry.Round.Event.Competition.IsInternationalPrintout)
                {
                    rt_Data.Cells[currentRow, 11].SpanCols = 1;
                }
                else
                {
                    rt_Data.Cells[currentRow, 9].SpanCols = 3;
                }
                rt_Data
               .Cells[currentRow, 12]
               .RenderObject = new RenderText(entry.Class?.ParaOrShort, defaultfont,
                                                AlignHorzEnum.Center);

                // Word wrap is turned off so the short class label stays on one line.
                rt_Data.Cells[currentRow, 12].RenderObject.Style.WordWrap = false;
            }


            // The wind text of the best attempt is computed first; a negative best value blanks
            // it.
            var windconverter = new ResultValueWindConverter();
            rt_Data.Cells[currentRow, 14].SpanCols = 2;

            var text = (string)windconverter.Convert(entry.Best, typeof(string), null, null);
            if (entry.Best.Value < 0)
            {
                text = "";
            }

            // Only set or finished entries show a mark: the best mark spans columns 14–15, and its
            // wind goes in column 16.
            if (entry.State == EntryState.Set || entry.State == EntryState.Finished)
            {
                rt_Data
                .Cells[currentRow, 14]
                .RenderObject = new RenderText(entry.Best.PrintString(), boldFont, AlignHorzEnum.Right);

                // windrt
                rt_Data
                .Cells[currentRow, 16]
                .RenderObject = new RenderText(text, boldFont, AlignHorzEnum.Center);

                // With more than one heat group in the round, column 17 shows the group rank
                // followed by "./" and the heat number converted by TextHelper.NumberToRoman. WE
                // entries get "-/" in place of the rank.
                if (entry.HeatGroup.Round.HeatGroups.Count > 1)
                {
                    if (entry.Type != EntryType.WE)
                    {
                        rt_Data.Cells[currentRow, 17].RenderObject = new RenderText(entry.GrouprankObj.RankValue + "./" + TextHelper.NumberToRoman(entry.HeatGroup.VirtualOutputHeatNr), defaultfont);
                    }
                    else { rt_Data.Cells[currentRow, 17].RenderObject = new RenderText("-/" + TextHelper.NumberToRoman(entry.HeatGroup.VirtualOutputHeatNr), defaultfont); }
                }

                // The last column concatenates the record string, a space and the qualification
                // value, then "/" and the points. The qualification value is added only when the
                // heat group's round is not the event's last round, and points only when
                // printPoints is set. Multiple point strings are joined with line breaks.
                var recstr = "";
                var recordString = entry.GetRecordString(null);
                if (!string.IsNullOrEmpty(recordString))
                {
                    recstr += recordString;
                }
                if (heatgroup != null && heatgroup.Round.Event.LastRound != heatgroup.Round)
                {
                    if (!string.IsNullOrWhiteSpace(recstr))
                    { recstr += " "; }
                    recstr += entry.QualificationObj.QualificationValue;
                }
                if (printContainer.printPoints)
                {
                    if (!string.IsNullOrEmpty(recstr))
                    { recstr += "/"; }
                    recstr += string.Join(Environment.NewLine, entry.getMultiPointsStringList(true));
                }
                rt_Data
               .Cells[currentRow, 18]
               .RenderObject = new RenderText(recstr, defaultfont,
                                               AlignHorzEnum.Right);

                // The text spans columns 18–19 and is kept off the right edge by
                // lastColRightOffset.
                rt_Data.Cells[currentRow, 18].RenderObject.Style.Spacing = lastColRightOffset;
                rt_Data.Cells[currentRow, 18].SpanCols = 2;

            }
            else
            {
                // Entries in any other state show their localized state name, looked up as
                // "EntryState_" plus the enum name.
                rt_Data.Cells[currentRow, 14].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + entry.State.ToString()), boldFont, AlignHorzEnum.Right);

                // Unlike the finished branch, this branch also requires a non-null heatgroup
                // before it prints the "-/" heat marker.
                if (heatgroup != null && entry.HeatGroup.Round.HeatGroups.Count > 1)
                {
                    rt_Data.Cells[currentRow, 17].RenderObject = new RenderText("-/" + TextHelper.NumberToRoman(entry.HeatGroup.VirtualOutputHeatNr), defaultfont);
                }
            }


            // A comment opens a second row, starting under the name and spanning columns 2–12.
            if (!string.IsNullOrEmpty(entry.CommentWithRule))
            {
                currentRow++;
                rt_Data
                    .Cells[currentRow, 2]
                    .RenderObject = new RenderText(entry.CommentWithRule, defaultfont, AlignHorzEnum.Left);
                rt_Data.Cells[currentRow, 2].SpanCols = 11;
            }

            // Detailed execution adds a row of all attempts. Attempt i goes in columns 2i+1 and
            // 2i+2; e.g. attempt 0 fills 1–2 and attempt 3 fills 7–8.
            if (entry.Round.Event.Competition.DetailedExecution)
            {
                currentRow++;

                var ordered = entry.OrderedResults;

                for (int i = 0; i < ordered.Count; i++)
                {
                    // Every attempt equal to the best value is underlined, so tied best attempts
                    // are all marked.
                    if (ordered[i].Value == entry.Best.Value)
                    {
                        rt_Data
                            .Cells[currentRow, 2 * i + 1]
                            .RenderObject = new RenderText(ordered[i].PrintString(false), defaultunderlinedfont,
                                                           AlignHorzEnum.Center);
                    }
                    else
                    {
                        rt_Data.Cells[currentRow, 2 * i + 1].RenderObject = new RenderText(ordered[i].PrintString(false), defaultfont, AlignHorzEnum.Center);
                    }
                    rt_Data.Cells[currentRow, 2 * i + 1].SpanCols = 2;
                }
                // The wind row is only added when the container's round belongs to a wind-measured
                // event.
                if (printContainer.Round != null && printContainer.Round.Event != null && printContainer.Round.Event.Wind)
                {
                    currentRow++;
                    for (int i = 0; i < ordered.Count; i++)
                    {
                        // Wind is printed for positive values and for -1; every other value leaves
                        // its cell blank. Reusing text does not affect the best-mark wind cell,
                        // which was already built.
                        if (ordered[i].Value > 0 || ordered[i].Value == -1)
                        {
                            text = (string)windconverter.Convert(ordered[i], typeof(string), null, null);
                        }
                        else
                        {
                            text = "";
                        }

                        rt_Data.Cells[currentRow, 2 * i + 1].RenderObject
                            = new RenderText(text, defaultfont,
                                             AlignHorzEnum.Center);
                        rt_Data.Cells[currentRow, 2 * i + 1].SpanCols = 2;
                    }
                }
                // The spacing below needs an object in column 1 of the last row, so an empty text
                // is placed there if nothing else was.
                if (rt_Data.Cells[currentRow, 1].RenderObject == null)
                    rt_Data.Cells[currentRow, 1].RenderObject = new RenderText("", defaultfont);
                rt_Data.Cells[currentRow, 1].RenderObject.Style.Spacing = normalLineOffset;
            }
            else
            {
                // Without details, the spacing is applied to column 2 of the last row written,
                // which is the name row or the comment row.
                rt_Data.Cells[currentRow, 2].RenderObject.Style.Spacing = normalLineOffset;
            }

            // The same rt_Data table is returned for every line, with the cells for this entry
            // filled in.
            return rt_Data;
        }
    }
}
