/*
 * Renders one result row per call of GetCurrentLine into the inherited rt_Data table. The
 * constructor chooses the data source once. In alternative mode it takes the alternative
 * evaluation's entries for the round, filtered by class and by Set or Finished state; otherwise it
 * takes the passed entries. Either list is ranked, and its count becomes LineCount. GetCurrentLine
 * reads the entry at CurrentLineIndex and fills rank, bib, name, birth date, nation, club,
 * optional class and class rank, then the result cells. Column indices match those of
 * EnduranceResultHeaderBlock, so values sit under their headings.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using norririo.resources.Internationalization;
using System.Windows;
using static norririo.Printing.Printings;
using norririo.competition;
using norririo.competition.Comparer;
using norririo.competition.Helper;

namespace norririo.Printing.EnduranceResultlist
{
    public class EnduranceResultContentBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// Not readonly because GetCurrentLine rebuilds and re-ranks this list on every call in
        /// alternative mode.
        /// </summary>
        private List<AlternativeEvaluationSingleEntry> alternativeEntries;
        /// <summary>
        /// Set only when useAlternative is false; stays null in alternative mode.
        /// </summary>
        private readonly List<SingleEntry> orderedEntries;

        private readonly PrintContainer printContainer;

        /// <summary>
        /// Chooses which rank GetCurrentLine prints in the first column.
        /// </summary>
        private readonly RankType rankType;

        private readonly bool useAlternative;

        public EnduranceResultContentBlock(Round round, List<SingleEntry> entries, PrintContainer printContainer, RankType rt = RankType.ClassRank, bool useAlternative = false)
        {
            rankType = rt;
            this.printContainer = printContainer;
            this.round = round;
            Type = PrintBlockType.Content;
            this.useAlternative = useAlternative;

            if (this.useAlternative)
            {

                // Alternative entries are kept only when their entry is Set or
                // Finished, and then ranked; GetCurrentLine repeats the same filtering,
                // so both places must change together.
                var aes = printContainer.AlternativeEvaluation.getSingleEntryList(round);
                var filteredAes = new List<AlternativeEvaluationSingleEntry>();
                if (printContainer != null && printContainer.Class != null)
                {
                    // Keeps alternative entries whose entry, cast to Entry, belongs to the
                    // container's class; an entry whose SingleEntry is null yields null and is
                    // dropped.
                    filteredAes = aes.Where(a => ((Entry)a.SingleEntry)?.Class == printContainer.Class).ToList();
                }
                else
                {
                    filteredAes = aes.ToList();
                }

                filteredAes = filteredAes.Where(e => e.SingleEntry.State == EntryState.Set
                    || e.SingleEntry.State == EntryState.Finished).ToList();

                // LineCount comes from this ranked list; GetCurrentLine compares its rebuilt list
                // against this count.
                alternativeEntries = RankingAndOrdering.GetRanking(filteredAes, round.Event, null, true).ToList();
                LineCount = alternativeEntries.Count;
            }
            else
            {
                // The event passed for ranking comes from the container's round, not the round
                // argument, and is null when that round is null.
                orderedEntries = RankingAndOrdering.GetRanking(rankType, entries, printContainer.Round?.Event, null, true, false).ToList();
                LineCount = orderedEntries.Count;
            }


            GenerateEventSplitGrid(39);
        }

        public Round round { get; set; }

        public override RenderObject GetCurrentLine()
        {

            SingleEntry lastEntry;
            // The alternative list is rebuilt on every call, so a row reflects current entry
            // states. If the count has changed since construction, the row index could point at
            // the wrong entry or past the end, so the call logs an error and returns null instead
            // of a row.
            if (useAlternative)
            {
                var aes = printContainer.AlternativeEvaluation.getSingleEntryList(round);
                var filteredAes = new List<AlternativeEvaluationSingleEntry>();
                if (printContainer != null && printContainer.Class != null)
                {
                    filteredAes = aes.Where(a => ((Entry)a.SingleEntry)?.Class == printContainer.Class).ToList();
                }
                else
                {
                    filteredAes = aes.ToList();
                }



                alternativeEntries = filteredAes.Where(e => e.SingleEntry.State == EntryState.Set
                    || e.SingleEntry.State == EntryState.Finished).ToList();

                alternativeEntries = RankingAndOrdering.GetRanking(alternativeEntries, round.Event, null, true).ToList();
                if (LineCount != alternativeEntries.Count)
                {
                    GlobalListener.Instance.NotifyGlobalLog(this, $"Expected Count does not correlate. Expected {LineCount}, Received {alternativeEntries.Count}", GlobalLogLevel.Error);
                    return null;
                }
                // The first ranked entry is the reference for the difference column, so the
                // leader's own row compares against itself.
                lastEntry = alternativeEntries.FirstOrDefault()?.SingleEntry;
            }
            else
            {
                lastEntry = orderedEntries.FirstOrDefault();
            }


            // - Row 1 (Namenszeile)


            int row = 0;

            AlternativeEvaluationSingleEntry alternativeEntry = null;
            SingleEntry singleEntry;
            if (useAlternative)
            {
                // Indexes the list built for the current mode; an index at or past its Count
                // throws.
                alternativeEntry = alternativeEntries[CurrentLineIndex];
                singleEntry = alternativeEntry.SingleEntry;
            }
            else
            {
                singleEntry = orderedEntries[CurrentLineIndex];
            }
            // - Row 1 (Namenszeile)

            var rank = "";
            // Entries of type WE show the localized without-evaluation text instead of any rank.
            if (singleEntry.Type == EntryType.WE)
            {
                rank = "norririo.resources:printing:without_evaluation".GetLocalizedValue<string>();
            }
            else
            {
                if (rankType == RankType.ClassRank)
                {
                    rank = singleEntry.Classrank.ToString();
                }
                // AlternativeRank reads the alternative entry's output rank; outside alternative
                // mode alternativeEntry is null, so rank becomes null.
                if (rankType == RankType.AlternativeRank)
                {
                    rank = alternativeEntry?.OutputRank.ToString();
                }

                if (rankType == RankType.RoundRank)
                {
                    rank = singleEntry.Roundrank.ToString();
                }

            }

            // Each cell is addressed by its left column, and SpanCols gives its width: rank 0–1,
            // bib 2–3, name 4–11, birth date 12–13, nation 14–15, club 16–23.
            rt_Data.Cells[row, 0].RenderObject = new RenderText(rank, boldFont, AlignHorzEnum.Right);

            rt_Data.Cells[row, 0].SpanCols = 2;

            rt_Data.Cells[row, 2].RenderObject = PrintHelper.getCompetitorBib(singleEntry);
            rt_Data.Cells[row, 2].SpanCols = 2;

            var name = singleEntry.Competitor.Name;
            // Any competitor warning is appended to the name after a space.
            if (singleEntry.Competitor.Warnings != CompetitorWarnings.None)
            {
                name = name + " " + singleEntry.Competitor.PrintWarningText;
            }

            rt_Data.Cells[row, 4].RenderObject = new RenderText(name, boldFont);
            rt_Data.Cells[row, 4].SpanCols = 8;



            rt_Data.Cells[row, 12].RenderObject = new RenderText(PrintHelper.PrintBirthdate(singleEntry.Competitor), defaultfont, AlignHorzEnum.Center);

            rt_Data.Cells[row, 12].SpanCols = 2;

            rt_Data.Cells[row, 14].RenderObject = new RenderText(singleEntry.Competitor.ToSelectedNationText(), defaultfont, AlignHorzEnum.Center);
            rt_Data.Cells[row, 14].SpanCols = 2;

            rt_Data.Cells[row, 16].RenderObject = new RenderText(singleEntry.Competitor.Club?.GetNameWithSuffix(), defaultfont);

            rt_Data.Cells[row, 16].SpanCols = 8;


            // With a class column, a domestic printout narrows the club from 8 to 6 columns
            // (16–21) so the class fits at 22–23; an international printout only sets cell 20's
            // span to 2.
            if (printContainer.PrintClassColumn)
            {
                if (singleEntry.Round.Event.Competition.IsInternationalPrintout)
                {
                    rt_Data.Cells[row, 20].SpanCols = 2;
                }
                else
                {
                    rt_Data.Cells[row, 16].SpanCols = 6;
                }

                rt_Data.Cells[row, 22].RenderObject =
                    new RenderText(singleEntry.Class?.ParaOrShort, defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[row, 22].RenderObject.Style.WordWrap = false;
                rt_Data.Cells[row, 22].SpanCols = 2;
            }

            if (printContainer.AppendClassRank)
            {
                // Class rank uses columns 24–25 and is skipped when there is none or the class is
                // excluded from split printing; the text gets a trailing dot, so 3 prints as "3.".
                if (singleEntry.Classrank != null && !singleEntry.Class.ExcludeFromSplitPrint)
                {
                    var classrankText = "";
                    if (singleEntry.Classrank != null)
                    {
                        classrankText = singleEntry.Classrank.ToString() + ".";
                    }

                    rt_Data.Cells[row, 24].RenderObject = new RenderText(classrankText, defaultfont,
                        AlignHorzEnum.Center);
                    rt_Data.Cells[row, 24].RenderObject.Style.WordWrap = false;
                    rt_Data.Cells[row, 24].SpanCols = 2;
                }
            }
            // Result cell 29 gets its four-column span before any branch, so the not-marked and
            // state texts use the same width as a result.
            rt_Data.Cells[row, 29].SpanCols = 4;

            // Result
            if (singleEntry.State == EntryState.Finished || singleEntry.State == EntryState.Set)
            {
                // A netto time, when present, goes in columns 26–28, under the header's netto
                // heading.
                if (singleEntry.NettoFinishtime.HasValue)
                {
                    var nettoString = TextHelper.GetTimeHoursString(singleEntry.NettoFinishtime.Value, 0, -1, null, false);
                    rt_Data.Cells[row, 26].RenderObject = new RenderText(nettoString, defaultfont, AlignHorzEnum.Right);
                    rt_Data.Cells[row, 26].SpanCols = 3;
                    rt_Data.Cells[row, 26].RenderObject.Style.WordWrap = false;
                }
                // Best is printed bold as the main result in columns 29–32.
                rt_Data.Cells[row, 29].RenderObject = new RenderText(singleEntry.Best.PrintString(true),
                            boldFont, AlignHorzEnum.Right);

                if(lastEntry != null)
                {
                    // The difference to the leader is computed with a precision argument of 2.
                    // Empty text leaves columns 33–36 blank; otherwise the cell shows "+ "
                    // followed by the text.
                    var diff = singleEntry.GetDiffText(lastEntry, 2);
                    if (!string.IsNullOrEmpty(diff))
                    {
                        var diffString = $"+ {diff}";
                        rt_Data.Cells[row, 33].RenderObject = new RenderText(diffString, boldFont, AlignHorzEnum.Right);
                        rt_Data.Cells[row, 33].SpanCols = 4;
                    }
                }
                

                var record = "";
                // Record text fills the last columns 37–39, with the same right offset as the
                // header's last column.
                if (!string.IsNullOrEmpty(singleEntry.GetRecordString()))
                {
                    record += singleEntry.GetRecordString();
                }

                rt_Data.Cells[row, 37].RenderObject = new RenderText(record, defaultfont, AlignHorzEnum.Right);
                rt_Data.Cells[row, 37].RenderObject.Style.Spacing = lastColRightOffset;
                rt_Data.Cells[row, 37].SpanCols = 3;
            }
            else if (singleEntry.State == EntryState.Finished || singleEntry.State == EntryState.None)
            {
                // Reached by state None, since Finished is taken by the first branch.
                rt_Data.Cells[row, 29].RenderObject = new RenderText("norririo.resources:printing:not_marked".GetLocalizedValue<string>(),
                            boldFont, AlignHorzEnum.Right);
            }
            else
            {
                // Any other state is shown through a resource key built from the state's name; for
                // example, state X looks up "norririo.resources:printing:EntryState_X".
                rt_Data.Cells[row, 29].RenderObject = new RenderText(("norririo.resources:printing:EntryState_" + singleEntry.State).GetLocalizedValue<string>(),
                            boldFont, AlignHorzEnum.Right);
            }

            // A non-empty comment moves to a second table row, starting at the name column and
            // spanning columns 4–25.
            if (!string.IsNullOrEmpty(singleEntry.Comment))
            {
                row++;
                rt_Data.Cells[row, 4].RenderObject = new RenderText(singleEntry.Comment, defaultfont, AlignHorzEnum.Left);
                rt_Data.Cells[row, 4].SpanCols = 22;
            }
            // Applies line spacing to cell 4 of the last written row: the name cell, or the
            // comment cell when a comment was added.
            rt_Data.Cells[row, 4].RenderObject.Style.Spacing = normalLineOffset;
            // The same rt_Data instance is returned on every call, with its cells overwritten for
            // the current entry.
            return rt_Data;
        }
    }
}
