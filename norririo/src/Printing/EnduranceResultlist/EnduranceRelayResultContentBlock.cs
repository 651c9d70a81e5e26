/*
 * Renders one ranked relay entry per call as up to three table rows. The first is a main row with
 * rank, bib, name, birth date, nation, club, optional class and class rank, net time, result and
 * gap to the winner. An optional comment row follows, then a row with the relay area. The
 * constructor ranks either the plain entries or the alternative-evaluation entries once and sets
 * LineCount from that list. GetCurrentLine reads the entry at the inherited CurrentLineIndex from
 * the same list, and its column positions mirror EnduranceRelayResultHeaderBlock.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using norririo.competition;
using norririo.competition.Comparer;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

namespace norririo.Printing.EnduranceResultlist
{
    public class EnduranceRelayResultContentBlock: TableLinebasedPrintBlock
    {
        private readonly List<SingleEntry> orderedEntries;
        private readonly Printings.PrintContainer printContainer;
        private readonly RankType rankType;
        private readonly bool useAlternative;
        /// <summary>
        /// Only one of orderedEntries and alternativeEntries is filled, chosen by useAlternative;
        /// the other stays null.
        /// </summary>
        private readonly List<AlternativeEvaluationSingleEntry> alternativeEntries;

        public EnduranceRelayResultContentBlock(Round round, List<SingleEntry> entries, Printings.PrintContainer printContainer, RankType rt = RankType.ClassRank, bool useAlternative = false)
        {
            rankType = rt;
            this.printContainer = printContainer;
            this.round = round;
            Type = PrintBlockType.Content;
            this.useAlternative = useAlternative;
            if (this.useAlternative)
            {
                // Ranks the container's alternative-evaluation entries for this round's event; the
                // entries argument is not used here.
                alternativeEntries = printContainer.AlternativeEvaluationSingleEntries.GetRanking(round.Event, null, true).ToList();
                LineCount = alternativeEntries.Count;
            }
            else
            {
                // Ranks the passed entries by rankType against the container's round event, which
                // is null when the container has no round.
                orderedEntries = RankingAndOrdering.GetRanking(rankType, entries, printContainer.Round?.Event, null, true).ToList();
                LineCount = orderedEntries.Count;
            }
            GenerateEventSplitGrid(39);
        }

        public Round round { get; set; }

        public override RenderObject GetCurrentLine()
        {
            // The winner's value comes from the first ranked entry; an empty list leaves win null,
            // and then no gaps are printed.
            double? win = null;
            if (useAlternative)
            {
                win = alternativeEntries.FirstOrDefault()?.SingleEntry.Best.ResolutionValue;
            }
            else
            {
                win = orderedEntries.FirstOrDefault()?.Best.Value;
            }

            // Rounds up to 10^(3-1) = 100 units, so 12345 becomes ceiling(123.45) * 100 = 12400;
            // each entry's best is rounded the same way below, so gaps compare rounded values.
            int windDifferenceRounder = 3;
            if (win != null && windDifferenceRounder > 0)
            {
                int toRound = Convert.ToInt32(Math.Pow(10, windDifferenceRounder - 1));
                win = Math.Ceiling(1.0 * Convert.ToDouble(win.Value) / toRound) * toRound;
            }

            this.rt_Data.BreakAfter = BreakEnum.None;
            // Row index in rt_Data: row 0 holds the main data, a comment takes the next row, and
            // the relay area takes the one after.
            var i = 0;

            AlternativeEvaluationSingleEntry altEntry = null;
            SingleEntry seEntry;
            if (this.useAlternative)
            {
                altEntry = alternativeEntries[this.CurrentLineIndex];
                seEntry = altEntry.SingleEntry;
            }
            else
            {
                seEntry = this.orderedEntries[this.CurrentLineIndex];
            }

            string rank = "";
            // WE entries show a localized text instead of a number; otherwise rankType picks the
            // rank, and an unlisted rank type leaves the cell empty.
            if (seEntry.Type == EntryType.WE)
            {
                rank = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation");
            }
            else if (rankType == RankType.ClassRank)
            {
                rank = seEntry.Classrank.ToString();
            }
            else if (rankType == RankType.AlternativeRank)
            {
                rank = altEntry?.OutputRank.ToString();
            }
            else if (rankType == RankType.RoundRank)
            {
                rank = seEntry.Roundrank.ToString();
            }

            // Spans put rank at 0-1, bib at 2-3, name at 4-11, birth date at 12-13, nation at
            // 14-15 and club at 16-23, as in the header row.
            rt_Data.Cells[i, 0].RenderObject = new RenderText(rank, PrintBlock.boldFont, AlignHorzEnum.Right);
            rt_Data.Cells[i, 0].SpanCols = 2;

            rt_Data.Cells[i, 2].RenderObject = PrintHelper.getCompetitorBib(seEntry);
            rt_Data.Cells[i, 2].SpanCols = 2;

            var competitorname = seEntry.Competitor.Name;
            if (seEntry.Competitor.Warnings != 0)
            {
                competitorname += " " + seEntry.Competitor.PrintWarningText;
            }

            rt_Data.Cells[i, 4].RenderObject = new RenderText(competitorname, PrintBlock.boldFont);
            rt_Data.Cells[i, 4].SpanCols = 8;

            rt_Data.Cells[i, 12].RenderObject = new RenderText(PrintHelper.PrintBirthdate(seEntry.Competitor), PrintBlock.defaultfont, AlignHorzEnum.Center);
            rt_Data.Cells[i, 12].SpanCols = 2;

            rt_Data.Cells[i, 14].RenderObject = new RenderText(seEntry.Competitor.ToSelectedNationText(), PrintBlock.defaultfont, AlignHorzEnum.Center);
            rt_Data.Cells[i, 14].SpanCols = 2;

            rt_Data.Cells[i, 16].RenderObject = new RenderText(seEntry.Competitor.Club?.GetNameWithSuffix(), PrintBlock.defaultfont);
            rt_Data.Cells[i, 16].SpanCols = 8;

            // With the class column on, the club shrinks to 16-21 so the class fits at 22-23;
            // international printouts set the span of cell 20 to 2 instead.
            if (printContainer.PrintClassColumn)
            {
                if (seEntry.Round.Event.Competition.IsInternationalPrintout)
                {
                    rt_Data.Cells[i, 20].SpanCols = 2;
                }
                else
                {
                    rt_Data.Cells[i, 16].SpanCols = 6;
                }
                rt_Data.Cells[i, 22].RenderObject = new RenderText(seEntry.Class?.ParaOrShort, PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[i, 22].RenderObject.Style.WordWrap = false;
                rt_Data.Cells[i, 22].SpanCols = 2;
            }

            // The class rank is printed with a trailing dot, so 3 appears as "3.".
            if(printContainer.AppendClassRank && seEntry.Classrank != null && !seEntry.Class.ExcludeFromSplitPrint)
            {
                string classrank = "";
                if (seEntry.Classrank != null)
                    classrank = seEntry.Classrank + ".";
                rt_Data.Cells[i, 24].RenderObject = new RenderText(classrank, PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[i, 24].RenderObject.Style.WordWrap = false;
                rt_Data.Cells[i, 24].SpanCols = 2;
            }

            // Sized before the state check because every branch below writes into column 29.
            rt_Data.Cells[i, 29].SpanCols = 4;

            // Set or Finished entries get net time, result, gap and records; other states get only
            // a status text in the result cell.
            if (seEntry.State == EntryState.Set || seEntry.State == EntryState.Finished)
            {
                if (seEntry.NettoFinishtime != null)
                {
                    // The net time goes to columns 26-28 only when the entry has one.
                    var gross = TextHelper.GetTimeHoursString(seEntry.NettoFinishtime.Value, 0);
                    rt_Data.Cells[i, 26].RenderObject = new RenderText(gross, PrintBlock.defaultfont, AlignHorzEnum.Right);
                    rt_Data.Cells[i, 26].SpanCols = 3;
                    rt_Data.Cells[i, 26].RenderObject.Style.WordWrap = false;
                }

                rt_Data.Cells[i, 29].RenderObject = new RenderText(seEntry.Best.PrintString(true, false), PrintBlock.boldFont, AlignHorzEnum.Right);

                if (win != null)
                {
                    double best = seEntry.Best.Value;
                    if (windDifferenceRounder > 0)
                    {
                        int toRound = Convert.ToInt32(Math.Pow(10, windDifferenceRounder - 1));
                        best = Math.Ceiling(1.0 * Convert.ToDouble(best) / toRound) * toRound;
                    }

                    // Both values are multiples of 100, so only gaps of 200 or more pass; a winner
                    // of 12400 and a best of 13000 print "+ " followed by the time string of 600.
                    var difference = best - win.Value;
                    if (difference > 100) //erst ab einer stelle anzeigen
                    {
                        string differenceString = "+ " + TextHelper.GetTimeHoursString(difference, 0, 0);
                        rt_Data.Cells[i, 33].RenderObject = new RenderText(differenceString, PrintBlock.boldFont,
                            AlignHorzEnum.Right);
                        rt_Data.Cells[i, 33].SpanCols = 4;
                    }
                }

                StringBuilder optinalinfos = new StringBuilder();

                // Only the record string fills the last column.
                var recordString = seEntry.GetRecordString(null);
                if (!string.IsNullOrEmpty(recordString))
                {
                    optinalinfos.Append(recordString);
                }

                rt_Data.Cells[i, 37].RenderObject = new RenderText(optinalinfos.ToString(), PrintBlock.defaultfont,
                     AlignHorzEnum.Right);
                rt_Data.Cells[i, 37].RenderObject.Style.Spacing = PrintBlock.lastColRightOffset;

                rt_Data.Cells[i, 37].SpanCols = 3;
            }
            else if (seEntry.State == EntryState.Finished || seEntry.State == EntryState.None)
            {
                // Entries in state None get the localized not-marked text.
                rt_Data.Cells[i, 29].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:not_marked"), PrintBlock.boldFont, AlignHorzEnum.Right);
            }
            else
            {
                // Other states read a key built from the state name, so a state named X looks up
                // printing:EntryState_X.
                rt_Data.Cells[i, 29].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + seEntry.State), PrintBlock.boldFont, AlignHorzEnum.Right);
            }

            //comment
            if (!string.IsNullOrEmpty(seEntry.Comment))
            {
                // The comment gets its own row, spanning columns 4-25.
                i++;
                rt_Data.Cells[i, 4].RenderObject = new RenderText(seEntry.Comment, PrintBlock.defaultfont, AlignHorzEnum.Left);
                rt_Data.Cells[i, 4].SpanCols = 22;
            }

            // The relay area always follows on the next row, spanning columns 4-33.
            i++;
            //relay
            rt_Data.Cells[i, 4].RenderObject = PrintHelper.getRelayArea(seEntry, false, false);
            rt_Data.Cells[i, 4].SpanCols = 30;
            rt_Data.Cells[i, 4].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
            // Returns the inherited rt_Data table it wrote into rather than a new object.
            return rt_Data;
        }
    }
}
