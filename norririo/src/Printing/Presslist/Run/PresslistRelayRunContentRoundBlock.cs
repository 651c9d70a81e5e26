/*
 * Renders the ranked result lines of a relay run round for a press list, producing one entry per
 * GetCurrentLine call. The constructor ranks the entries once, either from the print container's
 * alternative evaluation or by the requested rank type. It caps that count at the container's
 * PrintRanks and stores it as LineCount, and CurrentLineIndex must stay below LineCount because it
 * indexes the ranked list directly. Each line fills rt_Data with rank, team name and warnings,
 * nation or club, optional class, best mark with heat rank and a qualification/points cell. An
 * optional comment row and the relay member area follow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using MoreLinq;
using norririo.Printing.Presslist;
using norririo.competition;
using norririo.competition.Comparer;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;
using static norririo.Printing.HeaderFooterHelper;
using System.Windows;

namespace norririo.Printing.Presslist.Run
{
    public class PresslistRelayRunContentRoundBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// Only one of the two lists is filled, chosen by useAlternative; the other stays null and
        /// must not be read.
        /// </summary>
        private readonly List<AlternativeEvaluationSingleEntry> alternativeEntries;
        private readonly List<SingleEntry> orderedEntries;
        private readonly Printings.PrintContainer printContainer;
        private readonly RankType rankType;
        private readonly bool useAlternative;

        /// <summary>
        /// entries is used only when useAlternative is false; otherwise the lines come from the
        /// alternative evaluation entries held by printContainer.
        /// </summary>
        public PresslistRelayRunContentRoundBlock(Round round, List<SingleEntry> entries, Printings.PrintContainer printContainer, RankType rt = RankType.ClassRank, bool useAlternative = false)        {
            rankType = rt;
            this.printContainer = printContainer;
            this.round = round;
            rankType = rt;
            Type = PrintBlockType.Content;
            this.useAlternative = useAlternative;
            if (this.useAlternative)
            {
                alternativeEntries = printContainer.AlternativeEvaluationSingleEntries.GetRanking(round.Event).ToList();
                LineCount = alternativeEntries.Count();
            }
            else
            {
                orderedEntries = RankingAndOrdering.GetRanking(rankType, entries, round.Event, null, true).ToList();
                LineCount = orderedEntries.Count;
            }

            // Capping LineCount is what limits how many ranks are printed. For example, 12 ranked
            // teams and a PrintRanks of 8 print the first 8 of the ordered list.
            if (LineCount > printContainer.PrintRanks)
                LineCount = printContainer.PrintRanks;
            this.Name = this.round.ToString();

            GenerateEventSplitGrid(19);
        }

        public Round round { get; set; }

        public override RenderObject GetCurrentLine()
        {
            // row counts the rt_Data rows this line uses: 0 for the main row, then an optional
            // comment row and the relay row.
            int row = 0;
            AlternativeEvaluationSingleEntry alternativeEntry = null;
            SingleEntry entry = null;
            if (useAlternative)
            {
                alternativeEntry = alternativeEntries[CurrentLineIndex];
                entry = alternativeEntry.SingleEntry;
            }
            else
                entry = orderedEntries[CurrentLineIndex];
            string competitorString;
            // WE entries show the without-evaluation text whatever the rank type. A round rank
            // prints alone, and a class rank prints with the round rank in brackets, e.g. "3 (5)".
            // An alternative rank uses the alternative entry's output rank and is empty when there
            // is no such entry. Any other rank type leaves column 0 untouched.
            if (entry.Type == EntryType.WE)
                rt_Data.Cells[row, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation"), boldFont, AlignHorzEnum.Right);
            else if (rankType == RankType.RoundRank)
                rt_Data.Cells[row, 0].RenderObject = new RenderText((entry.Roundrank).ToString(), boldFont, AlignHorzEnum.Right);
            else if (rankType == RankType.ClassRank)
                rt_Data.Cells[row, 0].RenderObject = new RenderText((entry.Classrank) + (" (") + (entry.Roundrank) + (")"), boldFont, AlignHorzEnum.Right);
            else if (rankType == RankType.AlternativeRank)
                rt_Data.Cells[row, 0].RenderObject = new RenderText((alternativeEntry?.OutputRank.ToString()), boldFont, AlignHorzEnum.Right);
            // Competitor warnings and a current or previous lane infringement code are appended to
            // the team name, each preceded by a space.
            competitorString = entry.Competitor.Name;
            if (entry.Competitor.Warnings != CompetitorWarnings.None)
                competitorString += " " + entry.Competitor.PrintWarningText;
            if (entry.HasCurrentOrPreviousLaneInfringement)
            {
                competitorString += " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:LaneInfringement_WarningCode");
            }
            rt_Data.Cells[row, 2].RenderObject = new RenderText(competitorString, boldFont);
            rt_Data.Cells[row, 2].SpanCols = 5;
            // In the international layout, column 7 spans three, the nation sits at 10, and an
            // empty cell at 11 spans three. Otherwise the nation is at 8 and the club at 9 spans
            // five. These positions match the caption cells of the headers.
            if (entry.Round.Event.Competition.IsInternationalPrintout)
            {
                rt_Data.Cells[row, 7].SpanCols = 3;
                rt_Data.Cells[row, 10].RenderObject = new RenderText(entry.Competitor.ToSelectedNationText(), defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[row, 11].RenderObject = new RenderText("", defaultfont);
                rt_Data.Cells[row, 11].SpanCols = 3;
                rt_Data.Cells[row, 11].RenderObject.Style.WordWrap = false;
            }
            else
            {
                rt_Data.Cells[row, 8].RenderObject = new RenderText(entry.Competitor.ToSelectedNationText(), defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[row, 9].RenderObject = new RenderText(entry.Competitor.Club?.GetNameWithSuffix(), defaultfont);
                rt_Data.Cells[row, 9].SpanCols = 5;
                rt_Data.Cells[row, 9].RenderObject.Style.WordWrap = false;
            }

            // The class column shrinks the neighbouring span to free column 12, the same
            // adjustment the headers make to their captions.
            if (printContainer.PrintClassColumn)
            {
                if (entry.Round.Event.Competition.IsInternationalPrintout)
                {

                    rt_Data.Cells[row, 11].SpanCols = 1;
                }
                else
                {
                    rt_Data.Cells[row, 9].SpanCols = 3;
                }

                rt_Data.Cells[row, 12].RenderObject = new RenderText(entry.Class?.ParaOrShort, defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[row, 12].RenderObject.Style.WordWrap = false;
            }
            rt_Data.Cells[row, 14].SpanCols = 2;
            // Only set or finished entries have a mark to print. Other states show localized text
            // whose resource key is the prefix plus the state name.
            if (entry.State == EntryState.Set || entry.State == EntryState.Finished)
            {

                rt_Data.Cells[row, 14].RenderObject = new RenderText(entry.Best.PrintString(true), boldFont, AlignHorzEnum.Right);
                // The heat rank is printed only when the round has more than one heat group, as
                // group rank, "./" and the heat number in Roman numerals. For example, rank 2 in
                // heat 3 gives "2./III", and WE entries print "-" instead of the rank.
                if (entry.HeatGroup.Round.HeatGroups.Count > 1)
                {
                    if (entry.Type != EntryType.WE)
                        rt_Data.Cells[row, 17].RenderObject = new RenderText((entry.GrouprankObj.RankValue) + ("./") + (entry.HeatGroup.VirtualOutputHeatNr.NumberToRoman()), defaultfont);
                    else
                        rt_Data.Cells[row, 17].RenderObject = new RenderText(("-/") + (entry.HeatGroup.VirtualOutputHeatNr.NumberToRoman()), defaultfont);
                }
                // The last column starts with the record string. Before the last round it adds a
                // space and the qualification value, and with points on it adds "/" and the point
                // values, one per line. For example, record "NR", qualification "q" and points
                // "950" give "NR q/950".
                string resultStr = "";
                var recordString = entry.GetRecordString();
                if (!string.IsNullOrEmpty(recordString))
                {
                    resultStr += recordString;
                }

                if (round.Event.LastRound != round)
                {
                    if (!string.IsNullOrWhiteSpace(resultStr))
                        resultStr += " ";
                    resultStr += entry.QualificationObj.QualificationValue;
                }
                if (printContainer.printPoints)
                {
                    if (!string.IsNullOrEmpty(resultStr))
                        resultStr += "/";
                    List<string> pts = entry.getMultiPointsStringList(true);
                    resultStr += pts.ToDelimitedString(Environment.NewLine);
                }
                rt_Data.Cells[row, 18].RenderObject = new RenderText(resultStr, defaultfont, AlignHorzEnum.Right);
                rt_Data.Cells[row, 18].RenderObject.Style.Spacing = lastColRightOffset;
                rt_Data.Cells[row, 18].SpanCols = 2;
            }
            else
            {
                rt_Data.Cells[row, 14].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + entry.State), boldFont, AlignHorzEnum.Right);

                if (entry.HeatGroup.Round.HeatGroups.Count > 1)
                {
                    rt_Data.Cells[row, 17].RenderObject = new RenderText(("-/") + (entry.HeatGroup.VirtualOutputHeatNr.NumberToRoman()), defaultfont);
                }
            }
            // A comment takes its own row under the main row and pushes the relay area down by one
            // row.
            if (!string.IsNullOrEmpty(entry.CommentWithRule))
            {
                row++;
                rt_Data.Cells[row, 2].RenderObject = new RenderText(entry.CommentWithRule, defaultfont, AlignHorzEnum.Left);
                rt_Data.Cells[row, 2].SpanCols = 11;
            }
            // The relay member area always comes last, spanning 13 columns from column 2, so a
            // line uses two rows, or three with a comment.
            row++;
            rt_Data.Cells[row, 2].RenderObject = PrintHelper.getRelayArea(entry);
            rt_Data.Cells[row, 2].SpanCols = 13;
            rt_Data.Cells[row, 2].RenderObject.Style.Spacing = normalLineOffset;

            return rt_Data;
        }
    }
}
