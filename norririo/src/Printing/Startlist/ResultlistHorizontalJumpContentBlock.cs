/*
 * Prints the body of a horizontal jump result list: each competitor gets a group of table rows in
 * a 20-column grid, one centimetre per column on a 19 cm width, stretched to fit. The constructor
 * ranks the entries once, either the normal entries by the chosen rank type or the alternative
 * evaluation entries, and sets LineCount to the size of that list. GetCurrentLine then reads the
 * entry at CurrentLineIndex and fills rt_Data. It writes a main row with rank, bib, name, birth
 * date, nation, club or team, optional class, best mark, wind, heat placing and
 * record/qualification/points text, then optional rows for a comment, the single attempts, their
 * winds and a speaker comment. Column positions must match the headings written by the header
 * block.
 */
using C1.C1Preview;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using norririo.competition;
using norririo.competition.Comparer;
using norririo.competition.Helper;
using norririo.Converter;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.Startlist
{
    /// <summary>
    /// This is the content block of the result list for horizontal jumping events.
    /// </summary>
    public class ResultlistHorizontalJumpContentBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// Ranked alternative evaluation entries; filled only when useAlternative is set, otherwise
        /// null and orderedEntries is used instead.
        /// </summary>
        private readonly List<AlternativeEvaluationSingleEntry> alternativeEntries;

        private readonly int numEntries;
        /// <summary>
        /// Entries sorted by rankType; filled only when useAlternative is false.
        /// </summary>
        private readonly List<SingleEntry> orderedEntries;
        private readonly Printings.PrintContainer printContainer;
        /// <summary>
        /// Chooses which rank text goes into column 0; the constructor may replace it with
        /// AlternativeRank.
        /// </summary>
        private readonly RankType rankType;
        private readonly bool useAlternative;
        private PrintOptions _options;

        public override string ToString()
        {

            return "ResultlistHorizontalJumpContentBlock " + heatgroup;
        }

        /// <summary>
        /// Rankings are turned into lists with ToList here, so LineCount and the index used by
        /// GetCurrentLine refer to this snapshot and not to later changes in entries.
        /// </summary>
        public ResultlistHorizontalJumpContentBlock(HeatGroup hg, List<SingleEntry> entries, Printings.PrintContainer printContainer, PrintOptions options,
            RankType rt = RankType.GroupRank, bool useAlternative = false)
        {
            this.printContainer = printContainer;
            heatgroup = hg;
            _options = options;
            this.rankType = rt;

            Type = PrintBlockType.Content;

            // Without a heat group the name comes from the container's round, so
            // printContainer.Round must be set in that case.
            if (hg != null)
            {
                Name = hg.ToString();
            }
            else
            {
                Name = printContainer.Round.Name;
            }
            // With useAlternative, an alternative evaluation overrides the rank type given by the
            // caller, so the rank column is then filled from the alternative entry's OutputRank,
            // not from the group, class or round rank.
            if (useAlternative && printContainer.AlternativeEvaluation != null)
            {
                rankType = RankType.AlternativeRank;
            }

            this.useAlternative = useAlternative;

            // Which list is built depends only on the flag, not on whether AlternativeEvaluation
            // is set.
            if (this.useAlternative)
            {
                alternativeEntries =
                    RankingAndOrdering.GetRanking(printContainer.AlternativeEvaluationSingleEntries, printContainer.Round?.Event, null, true)
                        .ToList();
                LineCount = alternativeEntries.Count;
            }
            else
            {
                orderedEntries = RankingAndOrdering.GetRanking(rankType, entries, printContainer.Round?.Event, null, true).ToList();
                LineCount = orderedEntries.Count;
            }

            // Template geometry matches the header table: 20 manual columns of 1 cm each on a 19
            // cm width, stretched in both directions.
            rt_Template = new RenderTable();

            rt_Template.StretchColumns = StretchTableEnum.Both;
            rt_Template.ColumnSizingMode = TableSizingModeEnum.Manual;
            rt_Template.Width = new Unit(19, UnitTypeEnum.Cm);
            rt_Template.Clip = false;

            var numCols = 20;
            for (var i = 0; i < numCols; i++)
            {
                rt_Template.Cols[i].Width = new Unit(1, UnitTypeEnum.Cm);
            }
            rt_Template.BreakAfter = BreakEnum.None;
        }


        public HeatGroup heatgroup { get; set; }

        /// <summary>
        /// Fills rt_Data from row 0 and returns that same table; rowNumber is incremented for each
        /// extra row, so one entry uses between one and five rows.
        /// </summary>
        public override RenderObject GetCurrentLine()
        {
            bool useTeam;
            // Club cells show team names when the event allows it; the event is taken from the
            // heat group or, without one, from the container's round.
            if (heatgroup != null)
            {
                useTeam = PrintHelper.UseTeamIfAvailable(heatgroup.Round.Event);
            }
            else
            {
                useTeam = PrintHelper.UseTeamIfAvailable(printContainer.Round.Event);
            }
            var rowNumber = 0;

            SingleEntry currentEntry;
            AlternativeEvaluationSingleEntry aeEntry = null;
            if (useAlternative)
            {
                aeEntry = alternativeEntries[CurrentLineIndex];
                currentEntry = aeEntry.SingleEntry;
            }
            else
            {
                currentEntry = orderedEntries[CurrentLineIndex];
            }

            // WE entries get the localized "without evaluation" text in the rank column instead of
            // any rank.
            if (currentEntry.Type == EntryType.WE)
            {
                rt_Data.Cells[rowNumber, 0].RenderObject =
                    new RenderText(
                        LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation"),
                        boldFont, AlignHorzEnum.Right);
            }
            else
            {
                // Ranks are printed only for entries without a fail state; for a failed entry the
                // rank cell is left empty.
                if ((rankType == RankType.GroupRank || rankType == RankType.RoundRank) && !currentEntry.HasFailState())
                {
                    var rank = "";
                    // Several classes and no class filter: the plain group or round rank is
                    // printed, as in a single-class round.
                    if (printContainer.Round.Classes.Count > 1 && printContainer.Class == null)
                    {
                        switch (rankType)
                        {
                            case RankType.GroupRank:
                                rank = "" + currentEntry.Grouprank;
                                break;

                            case RankType.RoundRank:
                                rank = "" + currentEntry.Roundrank;
                                break;
                        }
                    }
                    else if (printContainer.Round.Classes.Count > 1)
                    {
                        if (string.IsNullOrEmpty(currentEntry.Grouprank + ""))
                        {
                            rank = currentEntry.Classrank + "";
                        }
                        else
                        {
                            rank = currentEntry.Classrank + " (" + currentEntry.Grouprank + ")";
                        }
                    }
                    else
                    {
                        switch (rankType)
                        {
                            case RankType.GroupRank:
                                rank = "" + currentEntry.Grouprank;
                                break;

                            case RankType.RoundRank:
                                rank = "" + currentEntry.Roundrank;
                                break;
                        }
                    }

                    rt_Data.Cells[rowNumber, 0].RenderObject = new RenderText(rank, boldFont, AlignHorzEnum.Right);
                }
                else if (rankType == RankType.AlternativeRank && !currentEntry.HasFailState())
                {
                    rt_Data.Cells[rowNumber, 0].RenderObject = new RenderText(aeEntry?.OutputRank.ToString(), boldFont,
                        AlignHorzEnum.Right);
                }
            }

            rt_Data.Cells[rowNumber, 1].RenderObject = PrintHelper.getCompetitorBib(currentEntry);
            // The name follows the GDPR option, and when the competitor has warnings their print
            // text is appended after a space.
            var nameText = currentEntry.Competitor.GetGdprFilteredName(_options.IgnoreGdpr);
            if(currentEntry.Competitor.Warnings  != CompetitorWarnings.None)
            {
                nameText = $"{nameText} {currentEntry.Competitor.PrintWarningText}";
            }
            rt_Data.Cells[rowNumber, 2].RenderObject =
                new RenderText(nameText, boldFont);
            rt_Data.Cells[rowNumber, 2].SpanCols = 5;

            // International printouts put birth date over columns 7–9, nation in 10 and an empty
            // filler over 11–13 with no club; otherwise birth date is in 7, nation in 8 and club
            // or team over 9–13.
            if (currentEntry.Round.Event.Competition.IsInternationalPrintout)
            {
                rt_Data.Cells[rowNumber, 7].RenderObject =
                    new RenderText(currentEntry.Competitor.PrintBirthdateWithGdpr(_options.IgnoreGdpr), defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[rowNumber, 7].SpanCols = 3;
                rt_Data.Cells[rowNumber, 10].RenderObject = new RenderText(NationText.ToSelectedNationText(currentEntry.Competitor),
                    defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[rowNumber, 11].RenderObject = new RenderText("", defaultfont);
                rt_Data.Cells[rowNumber, 11].SpanCols = 3;
            }
            else
            {
                rt_Data.Cells[rowNumber, 7].RenderObject =
                    new RenderText(currentEntry.Competitor.PrintBirthdateWithGdpr(_options.IgnoreGdpr), defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[rowNumber, 8].RenderObject = new RenderText(NationText.ToSelectedNationText(currentEntry.Competitor),
                    defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[rowNumber, 9].RenderObject = new RenderText(currentEntry.GetClubOrTeamNameWithSuffix(useTeam), defaultfont);
                rt_Data.Cells[rowNumber, 9].SpanCols = 5;
            }

            // A class column shortens the span before column 12 so that column is free: the filler
            // shrinks to column 11 alone, or the club to columns 9–11.
            if (printContainer.PrintClassColumn)
            {
                if (currentEntry.Round.Event.Competition.IsInternationalPrintout)
                {
                    rt_Data.Cells[rowNumber, 11].SpanCols = 1;
                }
                else
                {
                    rt_Data.Cells[rowNumber, 9].SpanCols = 3;
                }

                rt_Data.Cells[rowNumber, 12].RenderObject = new RenderText(currentEntry.Class?.ParaOrShort, defaultfont, AlignHorzEnum.Center);
                ((RenderText)rt_Data.Cells[rowNumber, 12].RenderObject).Style.WordWrap = false;
            }


            // The converter yields the wind string of the best result; a negative best value gets
            // no wind text.
            var wavc = new ResultValueWindConverter();
            rt_Data.Cells[rowNumber, 14].SpanCols = 2;
            var windText = (string)wavc.Convert(currentEntry.Best, typeof(string), null, null);
            if (currentEntry.Best.Value < 0)
            {
                windText = "";
            }

            // Only set or finished entries show the best mark; every other state prints its
            // localized state name in column 14.
            if (currentEntry.State == EntryState.Set || currentEntry.State == EntryState.Finished)
            {
                rt_Data.Cells[rowNumber, 14].RenderObject =
                    new RenderText(currentEntry.Best.PrintString(), boldFont, AlignHorzEnum.Right);
                rt_Data.Cells[rowNumber, 16].RenderObject = new RenderText(windText, boldFont, AlignHorzEnum.Center);
                // With more than one heat group, column 17 shows group rank and heat number in
                // Roman numerals, e.g. rank 3 in heat 2 gives "3./II"; WE entries get "-/II".
                if (currentEntry.HeatGroup.Round.HeatGroups.Count > 1)
                {
                    if (currentEntry.Type != EntryType.WE)
                    {
                        rt_Data.Cells[rowNumber, 17].RenderObject = new RenderText(currentEntry.GrouprankObj.RankValue+ "./" + TextHelper.NumberToRoman(currentEntry.HeatGroup.VirtualOutputHeatNr), defaultfont, AlignHorzEnum.Right);
                    }
                    else
                    {
                        rt_Data.Cells[rowNumber, 17].RenderObject = new RenderText("-/" + TextHelper.NumberToRoman(currentEntry.HeatGroup.VirtualOutputHeatNr), defaultfont, AlignHorzEnum.Right);
                    }
                }

                // Column 18 joins the record text, a qualification mark separated by a space, and
                // after a slash the point values, each on its own line.
                var recordText = "";
                var recordString = currentEntry.GetRecordString();

                if (!string.IsNullOrEmpty(recordString))
                {
                    recordText += recordString;
                }

                // Qualification marks appear only in rounds before the event's last round, and are
                // cleared for alternative lists.
                if (printContainer.Round != null && printContainer.Round.Event.LastRound !=
                    printContainer.Round)
                {
                    var textre = currentEntry.QualificationObj.QualificationValue;

                    if (useAlternative)
                    {
                        textre = "";
                    }
                    if (!string.IsNullOrWhiteSpace(textre))
                    {
                        if (!string.IsNullOrWhiteSpace(recordText))
                        {
                            recordText += " ";
                        }

                        recordText += textre;
                    }
                }

                if (printContainer.printPoints)
                {
                    if (!string.IsNullOrEmpty(recordText))
                    {
                        recordText += "/";
                    }

                    var pointsStringList = currentEntry.getMultiPointsStringList();
                    recordText += pointsStringList.ToDelimitedString(Environment.NewLine);
                }

                rt_Data.Cells[rowNumber, 18].RenderObject = new RenderText(recordText, defaultfont, AlignHorzEnum.Right);
                rt_Data.Cells[rowNumber, 18].RenderObject.Style.Spacing = lastColRightOffset;
                rt_Data.Cells[rowNumber, 18].SpanCols = 2;
            }
            else
            {
                rt_Data.Cells[rowNumber, 14].RenderObject =
                    new RenderText(
                        NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" +
                                                                  currentEntry.State), boldFont,
                        AlignHorzEnum.Right);

                // In this branch the heat column is filled only when the block belongs to a heat
                // group.
                if(heatgroup!=null)
                {
                    if (currentEntry.HeatGroup.Round.HeatGroups.Count > 1)
                    {
                        rt_Data.Cells[rowNumber, 17].RenderObject = new RenderText("-/" + TextHelper.NumberToRoman(currentEntry.HeatGroup.VirtualOutputHeatNr), defaultfont, AlignHorzEnum.Right);
                    }
                }
            }

            // A comment with rule adds its own row spanning columns 2–12.
            if (!string.IsNullOrEmpty(currentEntry.CommentWithRule))
            {
                rowNumber++;
                rt_Data.Cells[rowNumber, 2].RenderObject = new RenderText(
                    currentEntry.CommentWithRule,
                    defaultfont, AlignHorzEnum.Left);
                rt_Data.Cells[rowNumber, 2].SpanCols = 11;
            }

            // s holds the attempts to underline. International rules take the single highest
            // attempt whose wind is at most MAX_WIND; other rules take every attempt equal to the
            // best value, so tied attempts are all underlined.
            List<Result> s = new List<Result>();

            if(currentEntry.Competitor.Competition.Regulation == Regulations.International)
            {
                s.Add(currentEntry.OrderedResults.Where(or=>or.Wind <= AthleticConstants.MAX_WIND).OrderByDescending(or=>or.Value).FirstOrDefault());
            }
            else
            {
                s = currentEntry.OrderedResults.Where(or => Math.Abs(or.Value - currentEntry.Best.Value) < double.Epsilon).ToList();

            }

            // Attempt rows print only with detailed execution and when the container does not
            // suppress details.
            if (currentEntry.Round.Event.Competition.DetailedExecution && !printContainer.WithoutDetails)
            {
                // line 2
                rowNumber++;

                // Attempt i fills columns 2i+1 and 2i+2, e.g. attempt 0 in 1–2 and attempt 5 in
                // 11–12, lining up with the try headings.
                for (var i = 0; i < currentEntry.OrderedResults.Count; i++)
                {
                    if (s.Contains(currentEntry.OrderedResults[i]))
                    {
                        rt_Data.Cells[rowNumber, i * 2 + 1].RenderObject =
                            new RenderText(currentEntry.OrderedResults[i].PrintString(false), defaultunderlinedfont,
                                AlignHorzEnum.Center);
                    }
                    else
                    {
                        rt_Data.Cells[rowNumber, i * 2 + 1].RenderObject =
                            new RenderText(currentEntry.OrderedResults[i].PrintString(false), defaultfont,
                                AlignHorzEnum.Center);
                    }

                    rt_Data.Cells[rowNumber, i * 2 + 1].SpanCols = 2;

                    // In DiamondFinal3Mode the sixth attempt (index 5) gets a light gray
                    // background when its value is not zero.
                    if (currentEntry.Round.Event.DiamondFinal3Mode && i == 5 && currentEntry.OrderedResults[i].Value != 0)
                    {
                        rt_Data.Cells[rowNumber, i * 2 + 1].Style.BackColor = Colors.LightGray;
                    }
                }

                // line 3
                if (printContainer.Round != null && printContainer.Round.Event != null && printContainer.Round.Event.Wind)
                {
                    // A wind row is added only for wind events; attempts with a positive value or
                    // a value of -1 show their wind, all others stay blank.
                    rowNumber++;
                    var allResults = currentEntry.OrderedResults;
                    for (var i = 0; i < allResults.Count; i++)
                    {
                        if (allResults[i].Value > 0 || allResults[i].Value == -1)
                        {
                            windText = (string)wavc.Convert(allResults[i], typeof(string), null, null);
                        }
                        else
                        {
                            windText = "";
                        }

                        rt_Data.Cells[rowNumber, i * 2 + 1].RenderObject = new RenderText(windText, defaultfont,
                            AlignHorzEnum.Center);
                        rt_Data.Cells[rowNumber, i * 2 + 1].SpanCols = 2;

                        if (currentEntry.Round.Event.DiamondFinal3Mode && i == 5 && currentEntry.OrderedResults[i].Value != 0)
                        {
                            rt_Data.Cells[rowNumber, i * 2 + 1].Style.BackColor = Colors.LightGray;
                        }
                    }
                }

                // Line spacing goes on the last row written: column 1 when the entry has input
                // results and that cell has content, else column 0 when it is filled.
                if (currentEntry.InputResults.Any() &&
                    rt_Data.Cells[rowNumber, 1].RenderObject != null)
                {
                    rt_Data.Cells[rowNumber, 1].RenderObject.Style.Spacing = normalLineOffset;
                }
                else if (rt_Data.Cells[rowNumber, 0].RenderObject != null)
                {
                    rt_Data.Cells[rowNumber, 0].RenderObject.Style.Spacing = normalLineOffset;
                }
            }
            else
            {
                // Without detail rows the spacing goes on the name cell of the current row.
                rt_Data.Cells[rowNumber, 2].RenderObject.Style.Spacing = normalLineOffset;
            }

            // Speaker comments get an extra row in a smaller font, only when the option is on and
            // the text is not blank.
            if (_options.SpeakerComment && !string.IsNullOrWhiteSpace(currentEntry.Competitor.SpeakerComment))
            {
                rowNumber++;
                rt_Data.Cells[rowNumber, 2].RenderObject = new RenderText(
                    currentEntry.Competitor.SpeakerComment,
                    smallerFont, AlignHorzEnum.Left);
                rt_Data.Cells[rowNumber, 2].SpanCols = 11;
            }

            return rt_Data;
        }
    }
}
