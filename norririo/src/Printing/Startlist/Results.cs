/*
 * Builds the printed result-list blocks for relay runs on a C1 preview document: two content
 * blocks that print one ranked relay team per call, one block for a single heat group and one for
 * a whole round, plus a header block with the column captions. Each content block ranks its
 * entries once in its constructor, sets LineCount from that list, lays out rt_Data with
 * GenerateEventSplitGrid(19), and then fills one entry per GetCurrentLine call, chosen by
 * CurrentLineIndex. The header uses the same column indices and span adjustments as the content
 * blocks, so the captions line up with the values. A layout change on one side must be made on the
 * other.
 */
namespace norririo.Printing.Startlist
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using C1.C1Preview;
    using MoreLinq;
    using norririo.competition;
    using norririo.competition.Helper;
    using norririo.Printing.Resultlist;
    using norririo.resources;
    using norririo.resources.Enums;
    using Dradetra.Athletics.Enums;
    using norririo.resources.Internationalization;
    using norririo.resources.Printing;
    using WPFLocalizeExtension.Extensions;

    /// <summary>
    /// Content block for the entries of one heat group, ranked by group rank, with the relay area
    /// under each team.
    /// </summary>
    public class ResultlistRelayRunContentBlock : TableLinebasedPrintBlock
    {
        // Fields
        private readonly List<SingleEntry> orderedEntries;

        /// <summary>
        /// Print options for this block; GetCurrentLine reads only IgnoreGdpr from it, when it
        /// builds the relay area.
        /// </summary>
        private PrintOptions _options;

        /// <summary>
        /// Compares CurrentLineIndex with the ranked list, so an empty heat group reports finished
        /// before any line is requested.
        /// </summary>
        public override bool IsFinished()
        {
            // lines finished?
            if (this.CurrentLineIndex >= this.orderedEntries.Count)
            {
                return true;
            }

            return false;
        }

        // Constructors
        public ResultlistRelayRunContentBlock(HeatGroup hg, List<SingleEntry> entries, Printings.PrintContainer printContainer, PrintOptions options)
        {
            this.printContainer = printContainer;
            this.heatgroup = hg;
            this.Type = PrintBlockType.Content;
            // Ranking happens once, here, and fixes both the print order and LineCount.
            // Round?.Event passes a null event when the container has no round.
            this.orderedEntries = RankingAndOrdering.GetRanking(RankType.GroupRank, entries, this.printContainer.Round?.Event).ToList();
            this.LineCount = this.orderedEntries.Count;
            this.Name = hg.ToString();
            // Builds the rt_Data grid that every GetCurrentLine call writes into. Its column
            // indices are the ones used below.
            GenerateEventSplitGrid(19);
            _options = options;
        }

        // Properties
        public HeatGroup heatgroup { get; set; }

        public Printings.PrintContainer printContainer { get; set; }

        // Methods
        public override RenderObject GetCurrentLine()
        {
            // Chooses between team and nation wording for the event; the result is passed to
            // GetClubOrTeamNameWithSuffix in the national layout.
            var toSelectedNationText = PrintHelper.UseTeamIfAvailable(this.heatgroup?.Round?.Event);
            var rtLineIndex = 0;
            // Each call writes rows starting at 0 of the shared rt_Data table: a main row, an
            // optional comment row, then the relay area row.
            var entry = this.orderedEntries[this.CurrentLineIndex];
            // WE entries show a localized label in place of a rank. Entries in a fail state fall
            // through both branches and get no rank cell.
            if (entry.Type == EntryType.WE)
            {
                this.rt_Data.Cells[rtLineIndex, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation"), PrintBlock.boldFont, AlignHorzEnum.Right);
            }
            else if (!entry.HasFailState())
            {
                string stGrouprank;
                // Several classes with no class filter print the group rank. Several classes with
                // a class filter print the class rank with the group rank in brackets, e.g. class
                // rank 2 and group rank 5 give "2 (5)". A single class prints the group rank.
                if (this.heatgroup.Round.Classes.Count > 1 && this.printContainer.Class == null)
                {
                    stGrouprank = entry.Grouprank.ToString();
                }
                else if (this.heatgroup.Round.Classes.Count > 1)
                {
                    // When the group rank prints as an empty string, only the class rank is shown,
                    // so no empty "()" appears.
                    if (string.IsNullOrEmpty(entry.Grouprank.ToString()))
                    {
                        stGrouprank = entry.Classrank.ToString();
                    }
                    else
                    {
                        stGrouprank = entry.Classrank + " (" + entry.Grouprank + ")";
                    }
                }
                else
                {
                    stGrouprank = entry.Grouprank.ToString();
                }

                this.rt_Data.Cells[rtLineIndex, 0].RenderObject =
                    new RenderText(stGrouprank, PrintBlock.boldFont, AlignHorzEnum.Right);
            }

            // The subject text is the name, then the warning text, then the lane infringement
            // code, each joined with one space.
            var subjectString = entry.Competitor.Name;
            if (entry.Competitor.Warnings != CompetitorWarnings.None)
            {
                subjectString += " " + entry.Competitor.PrintWarningText;
            }

            if (entry.HasCurrentOrPreviousLaneInfringement)
            {
                subjectString = subjectString + " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:LaneInfringement_WarningCode");
            }

            // The name spans columns 2 to 6.
            this.rt_Data.Cells[rtLineIndex, 2].RenderObject = new RenderText(subjectString, PrintBlock.boldFont);
            this.rt_Data.Cells[rtLineIndex, 2].SpanCols = 5;

            // International layout: cell 7 spans 7–9, the nation goes in column 10, and an empty
            // cell covers 11–13. National layout: the nation goes in 8 and the club or team spans
            // 9–13. Later branches shrink these spans to free columns 13 and 12.
            if (entry.Round.Event.Competition.IsInternationalPrintout)
            {
                this.rt_Data.Cells[rtLineIndex, 7].SpanCols = 3;
                this.rt_Data.Cells[rtLineIndex, 10].RenderObject =
                    new RenderText(
                        NationText.ToSelectedNationText(entry.Competitor),
                        PrintBlock.defaultfont, AlignHorzEnum.Center);

                this.rt_Data.Cells[rtLineIndex, 11].RenderObject =
                    new RenderText(string.Empty, PrintBlock.defaultfont);
                this.rt_Data.Cells[rtLineIndex, 11].SpanCols = 3;
                this.rt_Data.Cells[rtLineIndex, 11].RenderObject.Style.WordWrap =
                    false;
            }
            else
            {
                this.rt_Data.Cells[rtLineIndex, 8].RenderObject =
                    new RenderText(
                        NationText.ToSelectedNationText(entry.Competitor),
                        PrintBlock.defaultfont, AlignHorzEnum.Center);
                this.rt_Data.Cells[rtLineIndex, 9].RenderObject =
                    new RenderText(entry.GetClubOrTeamNameWithSuffix(toSelectedNationText), PrintBlock.defaultfont);
                this.rt_Data.Cells[rtLineIndex, 9].SpanCols = 5;
                this.rt_Data.Cells[rtLineIndex, 9].RenderObject.Style.WordWrap =
                    false;
            }

            // The reaction-time column 13 is freed by shrinking the span to 11–12 or 9–12. The
            // "0.000#" format always prints three decimals and adds a fourth only when it is not
            // zero, e.g. 0.15 prints "0.150" and 0.1234 prints "0.1234".
            if (this.heatgroup.Round.Event.UseFalseStart
                && this.printContainer.PrintReactionTimes)
            {
                if (entry.Round.Event.Competition.IsInternationalPrintout)
                {
                    this.rt_Data.Cells[rtLineIndex, 11].SpanCols = 2;
                }
                else
                {
                    this.rt_Data.Cells[rtLineIndex, 9].SpanCols = 4;
                }

                if (entry.ReactionTime.HasValue)
                {
                    var reactionValue = new RenderText($"{entry.ReactionTime:0.000#}", PrintBlock.smallerFont, AlignHorzEnum.Right);
                    reactionValue.Style.TextAlignVert = AlignVertEnum.Center;
                    this.rt_Data.Cells[rtLineIndex, 13].RenderObject = reactionValue;
                }
            }

            // This runs after the reaction-time step, so when both are active the smaller spans
            // win (11 alone, or 9–11). That leaves columns 12 and 13 each their own cell.
            if (this.printContainer.PrintClassColumn)
            {
                if (entry.Round.Event.Competition.IsInternationalPrintout)
                {
                    this.rt_Data.Cells[rtLineIndex, 11].SpanCols = 1;
                }
                else
                {
                    this.rt_Data.Cells[rtLineIndex, 9].SpanCols = 3;
                }

                // Entry.Class may be null, in which case a null string is rendered in the class
                // column.
                this.rt_Data.Cells[rtLineIndex, 12].RenderObject =
                    new RenderText(entry.Class?.ParaOrShort,
                        PrintBlock.defaultfont, AlignHorzEnum.Center);
                this.rt_Data.Cells[rtLineIndex, 12].RenderObject.Style.WordWrap =
                    false;
            }

            // The result cell spans columns 14 and 15.
            this.rt_Data.Cells[rtLineIndex, 14].SpanCols = 2;
            var additionalInfo = "";

            // Finished and set entries show their best mark, or the localized "not marked" text
            // when there is none. Any other state shows the text keyed "EntryState_" plus the
            // state name.
            if (entry.State == EntryState.Finished
                || entry.State == EntryState.Set)
            {
                if (entry.Best == null)
                {
                    this.rt_Data.Cells[rtLineIndex, 14].RenderObject =
                        new RenderText(
                            NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:not_marked"),
                            PrintBlock.boldFont,
                            AlignHorzEnum.Right);
                }
                else
                {
                    this.rt_Data.Cells[rtLineIndex, 14].RenderObject =
                        new RenderText(entry.Best.PrintString(true,false),
                            PrintBlock.boldFont,
                            AlignHorzEnum.Right);
                }

                // additionalInfo gathers the record string, then the qualification value, with no
                // separator between them. When points are printed, a "/" is added before them only
                // if something precedes it.
                var recordString = entry.GetRecordString();

                if (!string.IsNullOrEmpty(recordString))
                {
                    additionalInfo += recordString;
                }

                // The qualification value is added only when this round is not the event's last
                // round, compared by reference.
                if (this.heatgroup.Round.Event.LastRound != this.heatgroup.Round)
                {
                    additionalInfo += entry.QualificationObj.QualificationValue;
                }

                if (this.printContainer.printPoints)
                {
                    if (!string.IsNullOrEmpty(additionalInfo))
                    {
                        additionalInfo += "/";
                    }

                    var strList = entry.getMultiPointsStringList(true);
                    // Points strings are joined with line breaks, so multi-point entries take
                    // several lines in the last column.
                    additionalInfo += strList.ToDelimitedString(Environment.NewLine);
                }
            }
            else
            {
                // Entries that are neither finished nor set still get their qualification value
                // outside the last round, but no record or points.
                this.rt_Data.Cells[rtLineIndex, 14].RenderObject =
                    new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + entry.State), PrintBlock.boldFont, AlignHorzEnum.Right);
                if (this.heatgroup.Round.Event.LastRound != this.heatgroup.Round)
                {
                    additionalInfo += entry.QualificationObj.QualificationValue;
                }
            }

            // QD
            this.rt_Data.Cells[rtLineIndex, 18].RenderObject = new RenderText(additionalInfo, PrintBlock.defaultfont, AlignHorzEnum.Right);
            // The last column uses the shared right offset so its values line up with the header
            // caption.
            this.rt_Data.Cells[rtLineIndex, 18].RenderObject.Style.Spacing = PrintBlock.lastColRightOffset;
            this.rt_Data.Cells[rtLineIndex, 18].SpanCols = 2;

            // A rule comment moves rtLineIndex to row 1 and spans 11 columns from column 2, so the
            // relay area goes one row lower.
            if (!string.IsNullOrEmpty(entry.CommentWithRule))
            {
                rtLineIndex++;
                this.rt_Data.Cells[rtLineIndex, 2].RenderObject = new RenderText(entry.CommentWithRule, PrintBlock.defaultfont, AlignHorzEnum.Left);
                this.rt_Data.Cells[rtLineIndex, 2].SpanCols = 11;
            }

            // The relay area row is row 1 without a comment and row 2 with one, and spans 13
            // columns from column 2.
            rtLineIndex++;

            // relayareas
            this.rt_Data.Cells[rtLineIndex, 2].RenderObject = PrintHelper.getRelayArea(entry, _options.IgnoreGdpr, false);
            this.rt_Data.Cells[rtLineIndex, 2].SpanCols = 13;

            // The helper receives the last used row index and may append try rows under the relay
            // area. It returns the updated index.
            rtLineIndex = ResultListHelper.FillTriesContentIfApplicable(this.rt_Data, entry, rtLineIndex, this.printContainer);

            // The same rt_Data instance is returned on every call, filled for the current entry.
            return this.rt_Data;
        }
    }

    /// <summary>
    /// Content block for a whole round. It either ranks the given entries by the chosen rank type,
    /// or prints the container's alternative evaluation entries with their own output rank.
    /// </summary>
    public class ResultlistRelayRunContentRoundBlock : TableLinebasedPrintBlock
    {
        // Fields
        private readonly List<AlternativeEvaluationSingleEntry> alternativeEntries;

        /// <summary>
        /// Filled only when useAlternative is false; otherwise it stays null.
        /// </summary>
        private readonly List<SingleEntry> orderedEntries;

        /// <summary>
        /// Supplies the print flags (reaction times, class column, points) and, in alternative
        /// mode, the entries themselves.
        /// </summary>
        private readonly Printings.PrintContainer printContainer;

        /// <summary>
        /// Selects which rank is printed in column 0. It defaults to the enum's zero value when the
        /// caller omits it.
        /// </summary>
        private readonly RankType rankType;

        /// <summary>
        /// When true, the entries argument is ignored, lines come from alternativeEntries, and the
        /// qualification value is never printed.
        /// </summary>
        private readonly bool useAlternative;

        /// <summary>
        /// Read for IgnoreGdpr when the name and the relay area are built.
        /// </summary>
        private PrintOptions _options;

        // Constructors
        public ResultlistRelayRunContentRoundBlock(Round round, List<SingleEntry> entries, Printings.PrintContainer printContainer, PrintOptions options, RankType rt = 0, bool useAlternative = false)
        {
            this.rankType = rt;
            this.printContainer = printContainer;
            this.round = round;
            this.rankType = rt;
            this.Type = PrintBlockType.Content;
            this._options = options;
            this.useAlternative = useAlternative;

            // Only one of the two lists is filled, so GetCurrentLine must branch on the same flag
            // to pick the populated one.
            if (this.useAlternative)
            {
                // Alternative ranking takes its entries from the print container, not from the
                // entries parameter.
                this.alternativeEntries = RankingAndOrdering.GetRanking(printContainer.AlternativeEvaluationSingleEntries, round.Event)
                    .ToList();
                this.LineCount = this.alternativeEntries.Count();
            }
            else
            {
                this.orderedEntries = RankingAndOrdering.GetRanking(this.rankType, entries, round.Event).ToList();
                this.LineCount = this.orderedEntries.Count;
            }

            this.Name = round.ToString();
            this.GenerateEventSplitGrid(19);
        }

        // Properties
        public Round round { get; set; }

        // Methods
        public override RenderObject GetCurrentLine()
        {
            var toSelectedNationText = PrintHelper.UseTeamIfAvailable(this.round?.Event);
            var rtLineIndex = 0;

            AlternativeEvaluationSingleEntry alternativeEntry = null;
            // The assignment inside the conditional keeps the alternative wrapper for the
            // AlternativeRank cell. It stays null in normal mode, hence the ?. further down.
            var entry = this.useAlternative
                ? (alternativeEntry = this.alternativeEntries[this.CurrentLineIndex]).SingleEntry
                : this.orderedEntries[this.CurrentLineIndex];

            // Rank types other than RoundRank, ClassRank and AlternativeRank print no rank. WE
            // entries always print the localized label.
            if (entry.Type == EntryType.WE)
            {
                this.rt_Data.Cells[rtLineIndex, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation"), PrintBlock.boldFont, AlignHorzEnum.Right);
            }
            else if (this.rankType == RankType.RoundRank)
            {
                this.rt_Data.Cells[rtLineIndex, 0].RenderObject = new RenderText(entry.Roundrank.ToString(), PrintBlock.boldFont, AlignHorzEnum.Right);
            }
            else if (this.rankType == RankType.ClassRank)
            {
                // Class rank, with the round rank in brackets when the round has several classes
                // and a round rank exists, e.g. "3 (7)".
                var rankstr = entry.Classrank.ToString();
                if (entry.Roundrank.HasValue
                    && this.round.Classes.Count > 1)
                {
                    rankstr += " (" + entry.Roundrank + ")";
                }

                this.rt_Data.Cells[rtLineIndex, 0].RenderObject = new RenderText(rankstr, PrintBlock.boldFont, AlignHorzEnum.Right);
            }
            else if (this.rankType == RankType.AlternativeRank)
            {
                this.rt_Data.Cells[rtLineIndex, 0].RenderObject =
                    new RenderText(alternativeEntry?.OutputRank.ToString(), PrintBlock.boldFont, AlignHorzEnum.Right);
            }

            // The name is filtered according to the GDPR option, which is the same flag later
            // passed to the relay area.
            var subjectString = entry.Competitor.GetGdprFilteredName(_options.IgnoreGdpr);
            if (entry.Competitor.Warnings != CompetitorWarnings.None)
            {
                subjectString += " " + entry.Competitor.PrintWarningText;
            }

            if (entry.HasCurrentOrPreviousLaneInfringement)
            {
                subjectString = subjectString + " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:LaneInfringement_WarningCode");
            }

            this.rt_Data.Cells[rtLineIndex, 2].RenderObject = new RenderText(subjectString, PrintBlock.boldFont);
            this.rt_Data.Cells[rtLineIndex, 2].SpanCols = 5;
            // Word wrap is off so long names stay on the single line the row reserves.
            this.rt_Data.Cells[rtLineIndex, 2].RenderObject.Style.WordWrap = false;

            // Same international and national column layout as the heat-group block, so the spans
            // match the header captions.
            if (entry.Round.Event.Competition.IsInternationalPrintout)
            {
                this.rt_Data.Cells[rtLineIndex, 7].SpanCols = 3;
                this.rt_Data.Cells[rtLineIndex, 10].RenderObject =
                    new RenderText(NationText.ToSelectedNationText(entry.Competitor), PrintBlock.defaultfont, AlignHorzEnum.Center);

                this.rt_Data.Cells[rtLineIndex, 11].RenderObject = new RenderText(string.Empty, PrintBlock.defaultfont);
                this.rt_Data.Cells[rtLineIndex, 11].SpanCols = 3;
                this.rt_Data.Cells[rtLineIndex, 11].RenderObject.Style.WordWrap = false;
            }
            else
            {
                this.rt_Data.Cells[rtLineIndex, 8].RenderObject =
                    new RenderText(NationText.ToSelectedNationText(entry.Competitor), PrintBlock.defaultfont, AlignHorzEnum.Center);
                this.rt_Data.Cells[rtLineIndex, 9].RenderObject = new RenderText(entry.GetClubOrTeamNameWithSuffix(toSelectedNationText), PrintBlock.defaultfont);
                this.rt_Data.Cells[rtLineIndex, 9].SpanCols = 5;
                this.rt_Data.Cells[rtLineIndex, 9].RenderObject.Style.WordWrap = false;
            }

            // The reaction-time and class-column span changes match the heat-group block; the
            // class column step runs last, so its spans win.
            if (this.round.Event.UseFalseStart && this.printContainer.PrintReactionTimes)
            {
                if (entry.Round.Event.Competition.IsInternationalPrintout)
                {
                    this.rt_Data.Cells[rtLineIndex, 11].SpanCols = 2;
                }
                else
                {
                    this.rt_Data.Cells[rtLineIndex, 9].SpanCols = 4;
                }

                if (entry.ReactionTime.HasValue)
                {
                    var reactionValue = new RenderText($"{entry.ReactionTime:0.000#}", PrintBlock.smallerFont, AlignHorzEnum.Right);
                    reactionValue.Style.TextAlignVert = AlignVertEnum.Center;
                    this.rt_Data.Cells[rtLineIndex, 13].RenderObject = reactionValue;
                }
            }

            if (this.printContainer.PrintClassColumn)
            {
                if (entry.Round.Event.Competition.IsInternationalPrintout)
                {
                    this.rt_Data.Cells[rtLineIndex, 11].SpanCols = 1;
                }
                else
                {
                    this.rt_Data.Cells[rtLineIndex, 9].SpanCols = 3;
                }

                this.rt_Data.Cells[rtLineIndex, 12].RenderObject =
                    new RenderText(entry.Class?.ParaOrShort,
                        PrintBlock.defaultfont, AlignHorzEnum.Center);
                this.rt_Data.Cells[rtLineIndex, 12].RenderObject.Style.WordWrap = false;
            }

            this.rt_Data.Cells[rtLineIndex, 14].SpanCols = 2;
            var additionalInfo = "";

            if (entry.State == EntryState.Finished
    || entry.State == EntryState.Set)
            {
                if (entry.Best == null)
                {
                    this.rt_Data.Cells[rtLineIndex, 14].RenderObject =
                        new RenderText(
                            NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:not_marked"),
                            PrintBlock.boldFont,
                            AlignHorzEnum.Right);
                }
                else
                {
                    this.rt_Data.Cells[rtLineIndex, 14].RenderObject =
                        new RenderText(entry.Best.PrintString(true,false),
                            PrintBlock.boldFont,
                            AlignHorzEnum.Right);
                }

                // When the round has more than one heat group, column 17 shows the group rank and
                // the virtual heat number, converted by NumberToRoman. For example, rank 2 in heat
                // 3 prints "2./" followed by the converted 3. WE entries print "-/" followed by
                // the heat.
                if (entry.HeatGroup.Round.HeatGroups.Count > 1)
                {
                    if (entry.Type != EntryType.WE)
                    {
                        this.rt_Data.Cells[rtLineIndex, 17].RenderObject = new RenderText($"{entry.GrouprankObj.RankValue}./{TextHelper.NumberToRoman(entry.HeatGroup.VirtualOutputHeatNr)}", PrintBlock.defaultfont, AlignHorzEnum.Right);
                    }
                    else
                    {
                        this.rt_Data.Cells[rtLineIndex, 17].RenderObject = new RenderText($"-/{TextHelper.NumberToRoman(entry.HeatGroup.VirtualOutputHeatNr)}", PrintBlock.defaultfont, AlignHorzEnum.Right);
                    }
                }

                var recordString = entry.GetRecordString();

                if (!string.IsNullOrEmpty(recordString))
                {
                    additionalInfo += recordString;
                }

                // The qualification value is skipped in the last round and in alternative mode.
                if (this.round.Event.LastRound != this.round && !this.useAlternative)
                {
                    additionalInfo += entry.QualificationObj.QualificationValue;
                }

                if (this.printContainer.printPoints)
                {
                    if (!string.IsNullOrEmpty(additionalInfo))
                    {
                        additionalInfo += "/";
                    }

                    var strList = entry.getMultiPointsStringList(true);
                    additionalInfo += strList.ToDelimitedString(Environment.NewLine);
                }
            }
            else
            {
                this.rt_Data.Cells[rtLineIndex, 14].RenderObject =
                    new RenderText(NorririoLocExtension.GetLocalizedValue<string>(
                            "norririo.resources:printing:EntryState_" + entry.State), PrintBlock.boldFont,
                        AlignHorzEnum.Right);
                // Unfinished entries keep the heat reference with "-" in place of a rank, so the
                // column stays filled across multi-heat rounds.
                if (entry.HeatGroup.Round.HeatGroups.Count > 1)
                {
                    this.rt_Data.Cells[rtLineIndex, 17].RenderObject = new RenderText($"-/{TextHelper.NumberToRoman(entry.HeatGroup.VirtualOutputHeatNr)}", PrintBlock.defaultfont, AlignHorzEnum.Right);
                }

                if (this.round.Event.LastRound != this.round && !this.useAlternative)
                {
                    additionalInfo += entry.QualificationObj.QualificationValue;
                }
            }

            // QD
            this.rt_Data.Cells[rtLineIndex, 18].RenderObject = new RenderText(additionalInfo, PrintBlock.defaultfont, AlignHorzEnum.Right);
            this.rt_Data.Cells[rtLineIndex, 18].RenderObject.Style.Spacing = PrintBlock.lastColRightOffset;
            this.rt_Data.Cells[rtLineIndex, 18].SpanCols = 2;

            // A comment pushes the relay area from row 1 down to row 2.
            if (!string.IsNullOrEmpty(entry.CommentWithRule))
            {
                rtLineIndex++;
                this.rt_Data.Cells[rtLineIndex, 2].RenderObject = new RenderText(entry.CommentWithRule, PrintBlock.defaultfont, AlignHorzEnum.Left);
                this.rt_Data.Cells[rtLineIndex, 2].SpanCols = 11;
            }

            rtLineIndex++;

            // relayareas
            this.rt_Data.Cells[rtLineIndex, 2].RenderObject = PrintHelper.getRelayArea(entry, _options.IgnoreGdpr, false);
            this.rt_Data.Cells[rtLineIndex, 2].SpanCols = 13;

            // Try rows are added after the relay area, starting from the current row index.
            rtLineIndex = ResultListHelper.FillTriesContentIfApplicable(this.rt_Data, entry, rtLineIndex, this.printContainer);

            return this.rt_Data;
        }
    }

    /// <summary>
    /// Header block for a heat group's relay result list: the round and wind heading, qualification
    /// info, and a caption row that matches the content blocks' columns.
    /// </summary>
    public class ResultlistRelayRunHeaderBlock : BlockbasedPrintBlock
    {
        // Fields
        private readonly bool isChild;
        /// <summary>
        /// Passed to the round heading helper together with the container's class and isChild flag.
        /// </summary>
        private readonly bool resolveCategories;

        // Constructors
        public ResultlistRelayRunHeaderBlock(HeatGroup heatgroup, Printings.PrintContainer ptc, bool resolveCategories)
        {
            this.resolveCategories = resolveCategories;

            this.heatgroup = heatgroup;
            this.printContainer = ptc;
            this.round = heatgroup.Round;
            this.Class = ptc.Class;

            this.Type = PrintBlockType.Header;

            // Only sprint runs print landscape.
            if (this.round.Event.Type == EventType.SprintRun)
            {
                this.Landscape = true;
            }
            else
            {
                this.Landscape = false;
            }

            // Continue is false here and is passed to the heading helper.
            this.Continue = false;
            this.isChild = ptc.IsChild;
        }

        // Properties
        public Round round { get; set; }

        public Class Class { get; set; }

        public HeatGroup heatgroup { get; set; }

        public Printings.PrintContainer printContainer { get; set; }

        // Methods
        public override RenderObject getContentBlock()
        {
            var result = new RenderArea();

            // A round with no real competing entries gets an empty area, so nothing is printed for
            // it.
            if (this.round.RealCompetingSingleEntries.Count == 0)
            {
                return result;
            }

            // Children are added in order: heading with wind, qualification info, then the caption
            // table.
            result.Children.Add(HeaderFooterHelper.getRoundHeaderHeatgroupWind(this.heatgroup, this.Class, this.Continue, this.isChild, this.resolveCategories));
            result.Children.Add(HeaderFooterHelper.getRoundQualificationInfo(this.round));

            // Table erstellen
            var rtTop = new RenderTable();
            // The table has 20 fixed 1 cm columns inside a 19 cm width, and may only stretch. The
            // column indices here match the content grid.
            rtTop.Name = "rttop";
            rtTop.StretchColumns = StretchTableEnum.StretchOnly;
            rtTop.ColumnSizingMode = TableSizingModeEnum.Fixed;
            rtTop.Width = new Unit(19, UnitTypeEnum.Cm);
            rtTop.Clip = false;

            for (var j = 0; j < 20; j++)
            {
                rtTop.Cols[j].Width = new Unit(1, UnitTypeEnum.Cm);
            }

            // Border linings go on the single caption row.
            PrintBlock.SetBorderLinings(rtTop.Rows[0]);

            // The international flag is null-guarded here, but the content blocks read it without
            // guards. Both must agree for the captions to line up.
            var hasDifferentNations = this.round?.Event?.Competition != null && this.round.Event.Competition.IsInternationalPrintout;
            // Writes the base captions for rank, name, nation and club or team, using the same
            // nation and team wording helpers as the content rows.
            this.SetAthleteEventFirstBaseLine(rtTop, this.round?.Event == null ? null : PrintHelper.ToSelectedNationTextHeader(this.round.Event.Competition), PrintHelper.GetClubOrTeamHeaderText(this.round?.Event), hasDifferentNations, true, false);

            // Reaktionszeit
            if (this.round?.Event != null && this.round.Event.UseFalseStart && this.printContainer.PrintReactionTimes)
            {
                // The caption spans shrink exactly like the content rows: 11–12 or 9–12, freeing
                // column 13 for the reaction-time caption.
                if (hasDifferentNations)
                {
                    rtTop.Cells[0, 11].SpanCols = 2;
                }
                else
                {
                    rtTop.Cells[0, 9].SpanCols = 4;
                }

                var reactionTime = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:reaction_time_short"), PrintBlock.boldFont, AlignHorzEnum.Right);
                rtTop.Cells[0, 13].RenderObject = reactionTime;
            }

            // P-Klasse
            if (this.printContainer.PrintClassColumn)
            {
                // Applied after the reaction-time step, as in the content blocks, so column 12
                // gets the class caption.
                if (hasDifferentNations)
                {
                    rtTop.Cells[0, 11].SpanCols = 1;
                }
                else
                {
                    rtTop.Cells[0, 9].SpanCols = 3;
                }

                rtTop.Cells[0, 12].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass"), PrintBlock.boldFont, AlignHorzEnum.Center);
                rtTop.Cells[0, 12].RenderObject.Style.WordWrap = false;
            }

            // A blank bold text in column 17 keeps the heat column's caption cell present, though
            // it has no label.
            rtTop.Cells[0, 17].Area.Children.Add(new RenderText(" ", PrintBlock.boldFont));

            // The caption is the qualification flag when this is not the last round, a "/" when
            // points follow, then the points label. For example, a non-final round with points
            // prints "flag/points".
            var qdText = "";
            if (this.round.Event.LastRound != this.round)
            {
                qdText = qdText + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:qualification_flag");
                if (this.printContainer.printPoints)
                {
                    qdText = qdText + "/";
                }
            }

            if (this.printContainer.printPoints)
            {
                qdText = qdText + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:points");
            }

            // The last caption uses the same right offset and two-column span as the content cells
            // it sits above.
            rtTop.Cells[0, 18].RenderObject = new RenderText(qdText, PrintBlock.boldFont, AlignHorzEnum.Right);
            rtTop.Cells[0, 18].RenderObject.Style.Spacing = PrintBlock.lastColRightOffset;
            rtTop.Cells[0, 18].SpanCols = 2;

            // Adds try-column captions when the helper decides they apply to this round and
            // container.
            ResultListHelper.FillTriesHeaderIfApplicable(rtTop, this.round, this.printContainer);

            result.Children.Add(rtTop);
            // Never splitting vertically keeps the heading and captions together on one page.
            result.SplitVertBehavior = SplitBehaviorEnum.Never;

            return result;
        }
    }
}
