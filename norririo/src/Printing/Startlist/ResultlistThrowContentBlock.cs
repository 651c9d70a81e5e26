/*
 * Prints the body rows of a throw-event result list, one competitor per call, as a line-based
 * print block. The constructor ranks the entries once, either from the container's alternative
 * evaluation or from the given entries by rank type, and sets LineCount to that count. Each call
 * to GetCurrentLine reads the entry at CurrentLineIndex and fills the shared rt_Data table: rank,
 * bib, name, birthdate, nation, club or team, class, best mark, heat rank and a last column of
 * records, qualification and points. Extra rows may follow for the entry comment, the tries and
 * the speaker comment. The column indices match those used by ResultlistThrowHeaderBlock, so both
 * must change together.
 */
namespace norririo.Printing.Startlist
{
    using C1.C1Preview;
    using MoreLinq;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using norririo.competition;
    using norririo.competition.Helper;
    using norririo.Printing.Resultlist;
    using norririo.resources;
    using norririo.resources.Internationalization;
    using norririo.resources.Printing;
    using WPFLocalizeExtension.Extensions;
    using Dradetra.Athletics.Enums;

    /// <summary>
    /// For all not split block resultlist:
    /// heatgroup.
    /// </summary>
    public class ResultlistThrowContentBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// Ranked alternative-evaluation entries; only filled when useAlternative is set, otherwise
        /// left null.
        /// </summary>
        private readonly List<AlternativeEvaluationSingleEntry> alternativeEntries;

        /// <summary>
        /// Ranked entries; only filled when useAlternative is false, otherwise left null.
        /// </summary>
        private readonly List<SingleEntry> orderedEntries;

        /// <summary>
        /// Supplies the round, class filter, alternative evaluation and print flags read while
        /// rendering each line.
        /// </summary>
        private readonly Printings.PrintContainer printContainer;

        /// <summary>
        /// Decides which rank goes into the rank cell; the constructor may replace it with
        /// AlternativeRank.
        /// </summary>
        private readonly RankType rankType;

        private readonly bool useAlternative;

        /// <summary>
        /// Supplies the GDPR override for names and birthdates and the speaker-comment switch.
        /// </summary>
        private PrintOptions _options;

        public override string ToString()
            => "ResultlistThrowContentBlock " + this.heatgroup?.ToString();

        /// <summary>
        /// The entries argument is only ranked when useAlternative is false; in alternative mode
        /// the rows come from the container instead.
        /// </summary>
        public ResultlistThrowContentBlock(HeatGroup hg, List<SingleEntry> entries, Printings.PrintContainer printContainer, PrintOptions options, RankType rt = RankType.GroupRank, bool useAlternative = false)
        {
            this.printContainer = printContainer;
            this.heatgroup = hg;
            this.rankType = rt;
            _options = options;

            // With useAlternative, an alternative evaluation on the container overrides the
            // requested rank type, so the rank cell then reads from the alternative entry.
            if (useAlternative && printContainer.AlternativeEvaluation != null)
            {
                this.rankType = RankType.AlternativeRank;
            }

            this.Type = PrintBlockType.Content;
            
            this.useAlternative = useAlternative;
            if (this.useAlternative)
            {
                // The alternative list is used whenever useAlternative is set, even if
                // AlternativeEvaluation is null and rankType kept the requested value.
                this.alternativeEntries = printContainer.AlternativeEvaluationSingleEntries.GetRanking(printContainer.Round?.Event).ToList();
                this.LineCount = this.alternativeEntries.Count;
            }
            else
            {
                this.orderedEntries = RankingAndOrdering.GetRanking(this.rankType, entries, printContainer.Round?.Event).ToList();
                this.LineCount = this.orderedEntries.Count;
            }

            this.GenerateEventSplitGrid(19); // 19 is used within the resultlist grids and summaries, consider properly before changing.
        }

        /// <summary>
        /// May be null; club-or-team selection then falls back to the container's round event.
        /// </summary>
        public HeatGroup heatgroup { get; set; }

        /// <summary>
        /// Get Rendered Line and Increment Resultlist LineList Index.
        /// </summary>
        /// <returns>
        /// Rendered Block.
        /// </returns>
        public override RenderObject GetCurrentLine()
        {
            // Decides whether the club cell shows the team, taken from the heat group's event if
            // present, else the container's round event.
            bool useTeamIfAvailable = false;
            if (this.heatgroup != null)
            {
                useTeamIfAvailable = PrintHelper.UseTeamIfAvailable(heatgroup.Round.Event);
            }
            else
            {
                useTeamIfAvailable = PrintHelper.UseTeamIfAvailable(printContainer.Round.Event);
            }

            // Row offset inside rt_Data: 0 is the main competitor row, and each extra row
            // (comment, tries, speaker comment) increments it.
            int index = 0;
            AlternativeEvaluationSingleEntry current = null;
            SingleEntry currentEntry;
            if (this.useAlternative)
            {
                // CurrentLineIndex must stay below LineCount, which was set from this same list.
                current = this.alternativeEntries[this.CurrentLineIndex];
                currentEntry = current.SingleEntry;
            }
            else
            {
                currentEntry = this.orderedEntries[this.CurrentLineIndex];
            }

            // Entries of type WE get a localized label in the rank column instead of a rank.
            if (currentEntry.Type == EntryType.WE)
            {
                this.rt_Data.Cells[index, 0].RenderObject = new RenderText(
                    LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation", null, null),
                    boldFont,
                    AlignHorzEnum.Right);
            }
            else
            {
                if (this.rankType == RankType.GroupRank || this.rankType == RankType.RoundRank)
                {
                    if (currentEntry.HasFailState() == false)
                    {
                        string rankText = string.Empty;
                        // With several classes and no class filter, the group or round rank is
                        // shown; with several classes and a class filter, the class rank plus the
                        // group rank, e.g. "2 (5)"; with one class, the group or round rank again.
                        if (printContainer.Round.Classes.Count > 1 && printContainer.Class == null)
                        {
                            if (this.rankType == RankType.GroupRank)
                            {
                                rankText = currentEntry.Grouprank.ToString();
                            }

                            else if (this.rankType == RankType.RoundRank)
                            {
                                rankText = currentEntry.Roundrank.ToString();
                            }
                        }
                        else if (printContainer.Round.Classes.Count > 1)
                        {
                            // The class rank is shown alone only when the group rank's text is
                            // empty.
                            if (string.IsNullOrEmpty(currentEntry.Grouprank.ToString()))
                            {
                                rankText = currentEntry.Classrank.ToString();
                            }
                            else
                            {
                                rankText = currentEntry.Classrank.ToString() + " (" + currentEntry.Grouprank.ToString() + ")";
                            }
                        }
                        else if (this.rankType == RankType.GroupRank)
                        {
                            rankText = currentEntry.Grouprank.ToString();
                        }
                        else if (this.rankType == RankType.RoundRank)
                        {
                            rankText = currentEntry.Roundrank.ToString();
                        }

                        // Entries in a fail state get no rank cell at all.
                        this.rt_Data.Cells[index, 0].RenderObject = new RenderText(rankText, boldFont, AlignHorzEnum.Right);
                    }
                }
                else if (this.rankType == RankType.AlternativeRank)
                {
                    if (currentEntry.HasFailState() == false)
                    {
                        // current is only set in alternative mode; otherwise the null-conditional
                        // yields null text.
                        this.rt_Data.Cells[index, 0].RenderObject = new RenderText(current?.OutputRank.ToString(), boldFont, AlignHorzEnum.Right);
                    }
                }
            }

            // Bib in column 1, name across columns 2 to 6.
            this.rt_Data.Cells[index, 1].RenderObject = PrintHelper.getCompetitorBib(currentEntry);
            string name = currentEntry.Competitor.GetGdprFilteredName(_options.IgnoreGdpr);
            // Any competitor warning appends its print text after the name.
            if (currentEntry.Competitor.Warnings != competition.CompetitorWarnings.None)
            {
                name += " " + currentEntry.Competitor.PrintWarningText;
            }

            this.rt_Data.Cells[index, 2].RenderObject = new RenderText(name, boldFont);
            this.rt_Data.Cells[index, 2].SpanCols = 5;

            // International layout: birthdate in 7 to 9, nation in 10, an empty cell in 11 to 13
            // and no club; national layout: birthdate in 7, nation in 8, club or team in 9 to 13.
            if (currentEntry.Round.Event.Competition.IsInternationalPrintout == true)
            {
                this.rt_Data.Cells[index, 7].RenderObject = new RenderText(
                    PrintHelper.PrintBirthdateWithGdpr(currentEntry.Competitor, _options.IgnoreGdpr),
                    PrintBlock.defaultfont, 
                    AlignHorzEnum.Center);
                this.rt_Data.Cells[index, 7].SpanCols = 3;
                this.rt_Data.Cells[index, 10].RenderObject = new RenderText(
                    currentEntry.Competitor.ToSelectedNationText(), 
                    PrintBlock.defaultfont, 
                    AlignHorzEnum.Center);
                this.rt_Data.Cells[index, 11].RenderObject = new RenderText(
                    string.Empty, 
                    PrintBlock.defaultfont);
                this.rt_Data.Cells[index, 11].SpanCols = 3;
            }
            else
            {
                this.rt_Data.Cells[index, 7].RenderObject = new RenderText(
                    PrintHelper.PrintBirthdateWithGdpr(currentEntry.Competitor, _options.IgnoreGdpr),
                    PrintBlock.defaultfont,
                    AlignHorzEnum.Center);
                this.rt_Data.Cells[index, 8].RenderObject = new RenderText(
                    currentEntry.Competitor.ToSelectedNationText(), 
                    PrintBlock.defaultfont,
                    AlignHorzEnum.Center);
                this.rt_Data.Cells[index, 9].RenderObject = new RenderText(
                    currentEntry.GetClubOrTeamNameWithSuffix(useTeamIfAvailable),
                    PrintBlock.defaultfont);
                this.rt_Data.Cells[index, 9].SpanCols = 5;
            }

            // The class column sits at 12, so the span before it is cut to end at column 11: cell
            // 11 spans 1 in the international layout and cell 9 spans 3 in the national one.
            if (this.printContainer.PrintClassColumn)
            {
                if (currentEntry.Round.Event.Competition.IsInternationalPrintout == true)
                {
                    this.rt_Data.Cells[index, 11].SpanCols = 1;
                }
                else
                {
                    this.rt_Data.Cells[index, 9].SpanCols = 3;
                }

                this.rt_Data.Cells[index, 12].RenderObject = new RenderText(
                    currentEntry.Class?.ParaOrShort,
                    PrintBlock.defaultfont,
                    AlignHorzEnum.Center);
                this.rt_Data.Cells[index, 12].RenderObject.Style.WordWrap = false;
            }

            // The best mark or the fail-state text fills columns 14 and 15.
            this.rt_Data.Cells[index, 14].SpanCols = 2;
            if (!currentEntry.HasFailState())
            {
                this.rt_Data.Cells[index, 14].RenderObject = new RenderText(currentEntry.Best.PrintString(), boldFont, AlignHorzEnum.Right);
                // With more than one heat group in the round, column 17 shows group rank and Roman
                // heat number, e.g. group rank 3 in virtual heat 2 gives "3./II", and WE entries
                // get "-/II".
                if (currentEntry.HeatGroup.Round.HeatGroups.Count > 1)
                {
                    if (currentEntry.Type != EntryType.WE)
                    {
                        this.rt_Data.Cells[index, 17].RenderObject = new RenderText(currentEntry.GrouprankObj.RankValue.ToString() + "./" + currentEntry.HeatGroup.VirtualOutputHeatNr.NumberToRoman(), PrintBlock.defaultfont, AlignHorzEnum.Right);
                    }
                    else
                    {
                        this.rt_Data.Cells[index, 17].RenderObject = new RenderText("-/" + currentEntry.HeatGroup.VirtualOutputHeatNr.NumberToRoman(), PrintBlock.defaultfont, AlignHorzEnum.Right);
                    }
                }

                // Hier kommt alles rein, was in die letzte Spalte kommt.
                string cellValue = string.Empty;

                // Records
                string recordString = currentEntry.GetRecordString();
                // The last column is built by concatenation: records first, then qualification,
                // then points.
                if (!string.IsNullOrEmpty(recordString))
                {
                    cellValue += recordString;
                }

                // Qualifikationskennzeichen
                if (printContainer.Round != null && printContainer.Round.Event.LastRound != printContainer.Round)
                {
                    string qualiString = currentEntry.QualificationObj.QualificationValue;
                    if (this.useAlternative)
                    {
                        qualiString = string.Empty;
                    }

                    // A space separates the qualification mark from a preceding record text.
                    if (string.IsNullOrWhiteSpace(qualiString) == false)
                    {
                        if (string.IsNullOrWhiteSpace(cellValue) == false)
                        {
                            cellValue += " ";
                        }

                        cellValue += qualiString;
                    }
                }

                // Punkte
                if (printContainer.printPoints)
                {
                    // A slash separates points from earlier text, and several point values are
                    // stacked with line breaks.
                    if (string.IsNullOrEmpty(cellValue) == false)
                    {
                        cellValue += "/";
                    }

                    List<string> points = currentEntry.getMultiPointsStringList(true);
                    cellValue += points.ToDelimitedString(Environment.NewLine);
                }

                this.rt_Data.Cells[index, 18].RenderObject = new RenderText(cellValue, defaultfont, AlignHorzEnum.Right);
                // Columns 18 and 19, right-aligned with lastColRightOffset spacing like the
                // header's last caption.
                this.rt_Data.Cells[index, 18].RenderObject.Style.Spacing = lastColRightOffset;

                this.rt_Data.Cells[index, 18].SpanCols = 2;
            }
            else
            {
                // Fail-state entries show the localized name of their State value in the result
                // column, looked up by a key built from the enum name.
                this.rt_Data.Cells[index, 14].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>($"norririo.resources:printing:EntryState_{currentEntry.State.ToString()}"), boldFont, AlignHorzEnum.Right);

                // Auf Block-Nummer umbrechen, falls Gruppenmeldung und 2 Blöcke existieren.
                if (this.heatgroup != null)
                {
                    // Unlike the successful branch, the heat marker here also requires the block's
                    // own heat group to be set.
                    if (currentEntry.HeatGroup.Round.HeatGroups.Count > 1)
                    {
                        this.rt_Data.Cells[index, 17].RenderObject = new RenderText("-/" + currentEntry.HeatGroup.VirtualOutputHeatNr.NumberToRoman(), PrintBlock.defaultfont, AlignHorzEnum.Right);
                    }
                }
            }

            if (string.IsNullOrEmpty(currentEntry.CommentWithRule) == false)
            {
                // The rule comment goes on its own row under the name, spanning columns 2 to 12.
                index++;
                this.rt_Data.Cells[index, 2].RenderObject = new RenderText(currentEntry.CommentWithRule, PrintBlock.defaultfont, AlignHorzEnum.Left);
                this.rt_Data.Cells[index, 2].SpanCols = 11;
            }

            // Calculation of rows in addition to the 1 where athletes name and numbers are printed. Should allways be the case as this will be skipped for corner blocks completely
            index = ResultListHelper.FillTriesContentIfApplicable(this.rt_Data, currentEntry, index, printContainer);

            // Comment
            if (this._options.SpeakerComment && !String.IsNullOrWhiteSpace(currentEntry.Competitor.SpeakerComment))
            {
                index++;
                this.rt_Data.Cells[index, 2].RenderObject = new RenderText(currentEntry.Competitor.SpeakerComment, PrintBlock.smallerFont, AlignHorzEnum.Left);
                this.rt_Data.Cells[index, 2].SpanCols = 11;
            }

            // The same rt_Data table is filled and returned on every call.
            return this.rt_Data;
        }
    }
}
