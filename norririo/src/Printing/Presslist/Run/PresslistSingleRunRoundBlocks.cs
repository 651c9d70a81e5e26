/*
 * Builds the two parts of a single-run press list for one round with the C1 preview objects. A
 * header block prints the round title, the qualification info and a column heading row. A content
 * block prints one ranked entry per line. Both fill cells at the same column indices, so the class
 * column at 12, the heat column at 17 and the qualification/points column at 18 line up between
 * heading and entries. The content block ranks its entries once in its constructor, and
 * GetCurrentLine then renders the entry at CurrentLineIndex into rt_Data.
 */
using C1.C1Preview;
using MoreLinq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Printing;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources.Internationalization;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.Presslist.Run
{
    /// <summary>
    /// Header block for one round: the title line, the qualification info, and a table row holding
    /// the column headings that sit above the content block's cells.
    /// </summary>
    public class PresslistSingleRunHeaderRoundBlock : BlockbasedPrintBlock
    {
        /// <summary>
        /// Taken from the print container and passed through to the round header helper.
        /// </summary>
        private readonly bool isChild;
        /// <summary>
        /// Passed through unchanged to the round header helper.
        /// </summary>
        private readonly bool resolveCategories;

        public PresslistSingleRunHeaderRoundBlock(Round round, Printings.PrintContainer ptc,
            bool resolveCategories)
        {
            this.round = round;
            this.resolveCategories = resolveCategories;
            this.PrintContainer = ptc;
            this.Class = ptc.Class;
            this.Type = PrintBlockType.Header;
            this.Landscape = false;
            this.Continue = false;
            this.isChild = ptc.IsChild;
        }

        public Round round { get; set; }

        public Class Class { get; set; }

        public Printings.PrintContainer PrintContainer { get; set; }

        public override RenderObject getContentBlock()
        {
            var ra = new RenderArea();
            // Counts as an alternative evaluation only when the evaluation and its entry list are
            // set and the list holds at least one entry.
            bool alternativeEvaluation = PrintContainer.AlternativeEvaluation != null
                             && PrintContainer.AlternativeEvaluationSingleEntries != null
                             && PrintContainer.AlternativeEvaluationSingleEntries.Any();

            // Prüfen, ob Einträge vorliegen
            if (!(PrintContainer.Entries != null && PrintContainer.Entries.Any()) && !alternativeEvaluation)
            {
                // With neither regular entries nor alternative entries, an empty area is returned
                // and no header or column heading is printed.
                return ra;
            }

            // Add header
            if (alternativeEvaluation)
            {
                // For an alternative evaluation, the round header gets an extra subtitle in the
                // form "<localized alternative_evaluation>: <evaluation name>".
                ra.Children.Add(HeaderFooterHelper.getRoundHeaderRoundWind(round, PrintContainer.Squad, this.Continue, this.Class,
                    $"{LocExtension.GetLocalizedValue<string>("norririo.resources:printing:alternative_evaluation")}: {PrintContainer.AlternativeEvaluation.Name}",
                    isChild, resolveCategories, PrintContainer.Timeslot));
            }
            else
            {
                ra.Children.Add(HeaderFooterHelper.getRoundHeaderRoundWind(round, PrintContainer.Squad, this.Continue, this.Class, null, isChild,
                    resolveCategories, PrintContainer.Timeslot));
            }
            // The qualification info for the round is placed directly under the round header.
            ra.Children.Add(HeaderFooterHelper.getRoundQualificationInfo(round));

            RenderTable rt = new RenderTable();
            rt.Name = "rttop";
            rt.StretchColumns = StretchTableEnum.LastVectorOnPage;
            rt.ColumnSizingMode = TableSizingModeEnum.Auto;
            rt.Width = new Unit(19, UnitTypeEnum.Star);
            rt.Clip = false;
            // The 20 columns all get the same star width, so a cell's position and width follow
            // only from its column index and SpanCols.
            for (int i = 0; i < 20; i++)
            {
                rt.Cols[i].Width = new Unit(1, UnitTypeEnum.Star);
            }
            PrintBlock.SetBorderLinings(rt.Rows[0]);

            // First Base Line
            this.SetAthleteEventFirstBaseLine(rt, round?.Event?.Competition.ToSelectedNationTextHeader(),
                PrintHelper.GetClubOrTeamHeaderText(round?.Event), round?.Event?.Competition != null
                                                               && round.Event.Competition.IsInternationalPrintout);

            //  Add optional Class-Column Header
            if (PrintContainer.PrintClassColumn)
            {
                // Mirrors the span changes in GetCurrentLine so column 12 is free for the class
                // heading. Internationally, column 11 shrinks to one column. Otherwise the club
                // heading spanning from column 9 is cut to three columns (9 to 11).
                if (round?.Event?.Competition != null && round.Event.Competition.IsInternationalPrintout)
                {
                    rt.Cells[0, 11].SpanCols = 1;
                }
                else
                {
                    rt.Cells[0, 9].SpanCols = 3;
                }
                rt.Cells[0, 12].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass"), PrintBlock.boldFont,
                    AlignHorzEnum.Center);
                rt.Cells[0, 12].RenderObject.Style.WordWrap = false;
            }
            // A blank heading over column 17, where entries show their group rank and heat number.
            rt.Cells[0, 17].Area.Children.Add(new RenderText(" ", PrintBlock.boldFont));

            var text = "";
            // Builds the heading in the same order as the entry text in column 18. The
            // qualification flag appears only when this is not the event's last round. The points
            // label appears only when points are printed, with "/" between the two.
            if (round.Event.LastRound != round)
            {
                text += NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:qualification_flag");
                if (PrintContainer.printPoints)
                {
                    text += "/";
                }
            }
            if (PrintContainer.printPoints)
            {
                text += NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:points");
            }
            rt.Cells[0, 18].RenderObject = new RenderText(text, PrintBlock.boldFont, AlignHorzEnum.Right);
            rt.Cells[0, 18].RenderObject.Style.Spacing = PrintBlock.lastColRightOffset;
            // Spans columns 18 and 19, right-aligned with the same right offset as the entry
            // cells.
            rt.Cells[0, 18].SpanCols = 2;

            ra.Children.Add(rt);

            // Formatting for correct page layout
            ra.SplitVertBehavior = SplitBehaviorEnum.Never;
            ra.Children.Add(new RenderText(" ", PrintBlock.lineWithSpaceFont));

            return ra;
        }
    }

    /// <summary>
    /// Content block that prints one line per ranked entry of a round, either from the regular
    /// entries or from the alternative evaluation's entries.
    /// </summary>
    public class PresslistSingleRunContentRoundBlock : TableLinebasedPrintBlock
    {
        private readonly List<AlternativeEvaluationSingleEntry> alternativeEntries;
        private readonly List<SingleEntry> orderedEntries;

        private readonly Printings.PrintContainer printContainer;
        private readonly RankType rankType;
        private readonly bool useAlternative;

        /// <summary>
        /// Ranks the entries once here, so that LineCount and the line indices stay fixed while
        /// lines are rendered.
        /// </summary>
        public PresslistSingleRunContentRoundBlock(Round round, List<SingleEntry> entries, Printings.PrintContainer printContainer, RankType rt = RankType.ClassRank, bool useAlternative = false)
        {
            this.rankType = rt;
            this.printContainer = printContainer;
            this.round = round;
            this.Type = PrintBlockType.Content;
            this.useAlternative = useAlternative;
            if (this.useAlternative)
            {
                // In alternative mode the ranking comes from the alternative evaluation entries,
                // and the entries argument is not used.
                this.alternativeEntries = RankingAndOrdering.GetRanking(printContainer.AlternativeEvaluationSingleEntries, round.Event, null, true).ToList();
                this.LineCount = this.alternativeEntries.Count();
            }
            else
            {
                this.orderedEntries = RankingAndOrdering.GetRanking(rankType, entries, printContainer.Round?.Event, null, true).ToList();
                // Für RoundRankType.RoundRank nur qualifizierte Athleten ausgeben
                if (rankType == RankType.RoundRank)
                {
                    // For RoundRank only entries with a round rank no higher than PrintRanks are
                    // kept. With PrintRanks 8, ranks 1 to 8 print, and entries with no round rank
                    // are dropped.
                    orderedEntries = orderedEntries.Where(o => o.Roundrank <= printContainer.PrintRanks && o.Roundrank != null)
                        .ToList();
                }
                this.LineCount = orderedEntries.Count;
            }

            // Based on First Line, Set Grid For Maximum 19 Columns
            this.GenerateEventSplitGrid(19);
        }

        public Round round { get; set; }

        public override RenderObject GetCurrentLine()
        {
            // Decides whether the club cell shows a team name. It is only used in the national
            // layout.
            var showTeam = PrintHelper.UseTeamIfAvailable(round?.Event);
            //Column index
            int i = 0;
            AlternativeEvaluationSingleEntry currentEntryAlt = null;
            SingleEntry currentEntry;
            if (useAlternative)
            {
                // CurrentLineIndex indexes whichever list the constructor filled, whose length was
                // stored as LineCount.
                currentEntryAlt = alternativeEntries[this.CurrentLineIndex];
                currentEntry = currentEntryAlt.SingleEntry;
            }
            else
            {
                currentEntry = orderedEntries[this.CurrentLineIndex];
            }

            // Entries of type WE show the localized without_evaluation text instead of a rank.
            if (currentEntry.Type == EntryType.WE)
            {
                rt_Data.Cells[i, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation"), PrintBlock.boldFont,
                    AlignHorzEnum.Right);
            }
            else
            {
                if (rankType == RankType.ClassRank)
                {
                    rt_Data.Cells[i, 0].RenderObject = new RenderText($"{currentEntry.Classrank}", PrintBlock.boldFont,
                        AlignHorzEnum.Right);
                }
                else if (rankType == RankType.AlternativeRank)
                {
                    // currentEntryAlt is only set in alternative mode. Otherwise the ?. leaves the
                    // rank text null.
                    rt_Data.Cells[i, 0].RenderObject = new RenderText(currentEntryAlt?.OutputRank.ToString(), PrintBlock.boldFont,
                        AlignHorzEnum.Right);
                }
                else if (rankType == RankType.RoundRank)
                {
                    rt_Data.Cells[i, 0].RenderObject = new RenderText($"{currentEntry.Roundrank}", PrintBlock.boldFont,
                        AlignHorzEnum.Right);
                }
            }

            rt_Data.Cells[i, 1].RenderObject = currentEntry.getCompetitorBib();
            var currentSingleName = currentEntry.Competitor.Name;
            // Warning codes are appended to the name, first the competitor's warning text, then
            // the lane infringement code for a current or previous infringement.
            if (currentEntry.Competitor.Warnings != CompetitorWarnings.None)
            {
                currentSingleName += " " + currentEntry.Competitor.PrintWarningText;
            }

            if (currentEntry.HasCurrentOrPreviousLaneInfringement)
            {
                currentSingleName += " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:LaneInfringement_WarningCode");
            }

            rt_Data.Cells[i, 2].RenderObject = new RenderText(currentSingleName, PrintBlock.boldFont);
            rt_Data.Cells[i, 2].SpanCols = 5;

            // The international layout puts the birthdate in columns 7 to 9, the nation in column
            // 10 and an empty cell over columns 11 to 13, and leaves out the club. The national
            // layout puts the birthdate in 7, the nation in 8 and the club or team across 9 to 13.
            if (currentEntry.Round.Event.Competition.IsInternationalPrintout)
            {
                rt_Data.Cells[i, 7].RenderObject = new RenderText(PrintHelper.PrintBirthdate(currentEntry.Competitor),
                    PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[i, 7].SpanCols = 3;
                rt_Data.Cells[i, 10].RenderObject =
                    new RenderText(currentEntry.Competitor.ToSelectedNationText(), PrintBlock.defaultfont,
                        AlignHorzEnum.Center);
                rt_Data.Cells[i, 11].RenderObject = new RenderText("", PrintBlock.defaultfont);
                rt_Data.Cells[i, 11].SpanCols = 3;
            }
            else
            {
                rt_Data.Cells[i, 7].RenderObject = new RenderText(PrintHelper.PrintBirthdate(currentEntry.Competitor),
                    PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[i, 8].RenderObject =
                new RenderText(currentEntry.Competitor.ToSelectedNationText(), PrintBlock.defaultfont,
                    AlignHorzEnum.Center);
                rt_Data.Cells[i, 9].RenderObject = new RenderText(currentEntry.GetClubOrTeamNameWithSuffix(showTeam), PrintBlock.defaultfont);
                
                rt_Data.Cells[i, 9].SpanCols = 5;
            }
            

            // Optional print class column
            if (printContainer.PrintClassColumn)
            {
                // The same span reductions as in the header free column 12 for the entry's class.
                if (currentEntry.Round.Event.Competition.IsInternationalPrintout)
                {
                    rt_Data.Cells[i, 11].SpanCols = 1;
                }
                else
                {
                    rt_Data.Cells[i, 9].SpanCols = 3;
                }
                rt_Data.Cells[i, 12].RenderObject = new RenderText(currentEntry.Class?.ParaOrShort, PrintBlock.defaultfont,
                    AlignHorzEnum.Center);
                rt_Data.Cells[i, 12].RenderObject.Style.WordWrap = false;
            }

            // The span is set before the state branches, so the result or state text always covers
            // columns 14 and 15.
            rt_Data.Cells[i, 14].SpanCols = 2;
            // Entries in state Set or Finished print their best performance, and may print a heat
            // marker and the qualification/points text.
            if (currentEntry.State == EntryState.Set || currentEntry.State == EntryState.Finished)
            {
                rt_Data.Cells[i, 14].RenderObject = new RenderText(currentEntry.Best.PrintString(true), PrintBlock.boldFont, AlignHorzEnum.Right);

                // Print only if competition has more than one evalutaion (in Order to inform Athlete, that qualification is not final )
                if (currentEntry.HeatGroup.Round.HeatGroups.Count > 1)
                {
                    if (currentEntry.Type != EntryType.WE)
                    {
                        rt_Data.Cells[i, 17].RenderObject = new RenderText($"{currentEntry.GrouprankObj.RankValue}./{TextHelper.NumberToRoman(currentEntry.HeatGroup.VirtualOutputHeatNr)}",
                            PrintBlock.defaultfont);
                    }
                    else
                    {
                        rt_Data.Cells[i, 17].RenderObject = new RenderText($"-/{TextHelper.NumberToRoman(currentEntry.HeatGroup.VirtualOutputHeatNr)}",
                            PrintBlock.defaultfont);
                    }
                }

                // Joins the record string, the qualification value (only when this is not the last
                // round) and the points. Example: record "NR", qualification "Q" and points give
                // "NR Q/" followed by the point lines joined by newlines.
                var qualificationString = ""; // "Q" etc.
                var recordString = currentEntry.GetRecordString();
                if (!string.IsNullOrEmpty(recordString))
                {
                    qualificationString += recordString;
                }
                if (round.Event.LastRound != round)
                {
                    if (!string.IsNullOrWhiteSpace(qualificationString))
                    {
                        qualificationString += " ";
                    }

                    qualificationString += currentEntry.QualificationObj.QualificationValue;
                }
                if (printContainer.printPoints)
                {
                    if (!string.IsNullOrEmpty(qualificationString))
                    {
                        qualificationString += "/";
                    }

                    var milist = currentEntry.getMultiPointsStringList(true);
                    qualificationString += milist.ToDelimitedString(Environment.NewLine);
                }
                rt_Data.Cells[i, 18].RenderObject = new RenderText(qualificationString, PrintBlock.defaultfont, AlignHorzEnum.Right);
                rt_Data.Cells[i, 18].RenderObject.Style.Spacing = PrintBlock.lastColRightOffset;
                rt_Data.Cells[i, 18].SpanCols = 2;
            }
            else if (currentEntry.State == EntryState.Finished || currentEntry.State == EntryState.None)
            {
                // An entry in state None is printed with the localized not_marked text.
                rt_Data.Cells[i, 14].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:not_marked"), PrintBlock.boldFont,
                    AlignHorzEnum.Right);
            }
            else
            {
                // Any other state is printed with a localization key built from the enum name,
                // "EntryState_" followed by the state. The heat marker shows "-" in place of a
                // group rank.
                rt_Data.Cells[i, 14].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + currentEntry.State), PrintBlock.boldFont,
                    AlignHorzEnum.Right);
                // Print only if competition has more than one evalutaion (in Order to inform Athlete, that qualification is not final )
                if (currentEntry.HeatGroup.Round.HeatGroups.Count > 1)
                {
                    rt_Data.Cells[i, 17].RenderObject = new RenderText($"-/{TextHelper.NumberToRoman(currentEntry.HeatGroup.VirtualOutputHeatNr)}",
                        PrintBlock.defaultfont);
                }
            }

            // Optional Comment Line
            if (!string.IsNullOrEmpty(currentEntry.CommentWithRule))
            {
                // A comment moves to a second row of the table. It starts under the name column
                // and spans 11 columns.
                ++i;
                rt_Data.Cells[i, 2].RenderObject = new RenderText($"{currentEntry.CommentWithRule}",
                    PrintBlock.defaultfont, AlignHorzEnum.Left);
                rt_Data.Cells[i, 2].SpanCols = 11;
            }

            // Applies the line spacing to the last row written for this entry, which is the
            // comment row when there is one, so the gap comes after the whole entry.
            rt_Data.Cells[i, 2].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
            return rt_Data;
        }
    }
}
