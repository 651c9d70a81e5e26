/*
 * Builds one printed result row, plus any follow-up rows, for each entry of a single-run round.
 * The constructor ranks either the given entries or the container's alternative-evaluation
 * entries, and sets LineCount from that list. GetCurrentLine then takes the entry at
 * CurrentLineIndex and fills the shared rt_Data table. It writes the rank, bib, name and warnings,
 * and birthdate, nation and club. Reaction-time and class columns are optional. After those come
 * the result, any tie resolution, the heat-group rank and a final text of records, qualification
 * and points. Optional rows follow for guides or comments, tries and the speaker comment. Column
 * indices and spans must stay in step with ResultlistSingleRunHeaderBlock and
 * ResultlistSingleRunHeaderRoundBlock.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MoreLinq;
using norririo.competition;
using norririo.competition.Comparer;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using norririo.Printing.Resultlist;
using BRARETEC;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.Startlist
{
    /// <summary>
    /// Used as the Content block, so the base class asks for one row per ranked entry.
    /// </summary>
    public class ResultlistSingleRunContentRoundBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// Only one of these two lists is filled, depending on useAlternative; GetCurrentLine reads
        /// the same one.
        /// </summary>
        private readonly List<AlternativeEvaluationSingleEntry> alternativeEntries;
        private readonly List<SingleEntry> orderedEntries;
        private readonly Printings.PrintContainer printContainer;
        private readonly RankType rankType;
        private readonly bool useAlternative;
        /// <summary>
        /// Supplies IgnoreGdpr for the name and birthdate cells and the SpeakerComment switch for
        /// the last optional row.
        /// </summary>
        private PrintOptions _options;

        public ResultlistSingleRunContentRoundBlock(Round round, List<SingleEntry> entries, Printings.PrintContainer printContainer, PrintOptions options, RankType rt = RankType.ClassRank,
            bool useAlternative = false)
        {
            this.rankType = rt;
            this.printContainer = printContainer;
            this.round = round;
            this._options = options;
            this.Type = PrintBlockType.Content;
            this.useAlternative = useAlternative;
            // LineCount must equal the length of the list that GetCurrentLine indexes with
            // CurrentLineIndex.
            if (this.useAlternative)
            {
                // In alternative mode the entries argument is not used; rows come from the
                // container's alternative-evaluation entries ranked for this round's event.
                this.alternativeEntries = RankingAndOrdering.GetRanking(printContainer.AlternativeEvaluationSingleEntries, round.Event).ToList();
                this.LineCount = this.alternativeEntries.Count;
            }
            else
            {
                // The event comes from printContainer.Round, not from the round argument, and can
                // be null when the container has no round.
                this.orderedEntries = RankingAndOrdering.GetRanking(this.rankType, entries, printContainer.Round?.Event).ToList();
                this.LineCount = this.orderedEntries.Count;
            }
            GenerateEventSplitGrid(19);
        }

        public Round round { get; set; }

        public override RenderObject GetCurrentLine()
        {
            // Passed to GetClubOrTeamNameWithSuffix below; it decides whether the club cell shows
            // a team name.
            bool useCpd = PrintHelper.UseTeamIfAvailable(round?.Event);

            int lineNr = 0;
            SingleEntry currentEntry;
            AlternativeEvaluationSingleEntry aeEntry = null;
            if (useAlternative)
            {
                // aeEntry stays null outside alternative mode, so only the AlternativeRank branch
                // reads its OutputRank.
                aeEntry = alternativeEntries[this.CurrentLineIndex];
                currentEntry = aeEntry.SingleEntry;
            }
            else
            {
                currentEntry = this.orderedEntries[this.CurrentLineIndex];
            }

            // Entries of type WE get a fixed text instead of a rank, whatever rankType is.
            if (currentEntry.Type == EntryType.WE)
            {
                rt_Data.Cells[lineNr, 0].RenderObject = new RenderText("t".Localize("printing:without_evaluation"), PrintBlock.boldFont, AlignHorzEnum.Center);
            }
            else
            {
                if (rankType == RankType.ClassRank)
                {
                    rt_Data.Cells[lineNr, 0].RenderObject = new RenderText(currentEntry.Classrank.ToString(), PrintBlock.boldFont, AlignHorzEnum.Center);
                }
                else if (rankType == RankType.AlternativeRank)
                {
                    rt_Data.Cells[lineNr, 0].RenderObject = new RenderText(aeEntry?.OutputRank.ToString(), PrintBlock.boldFont, AlignHorzEnum.Center);
                }
                else if (rankType == RankType.RoundRank)
                {
                    rt_Data.Cells[lineNr, 0].RenderObject = new RenderText(currentEntry.Roundrank.ToString(), PrintBlock.boldFont, AlignHorzEnum.Center);
                }
            }



            // Column layout used by both headers: 0 rank, 1 bib, 2-6 name, then birthdate, nation
            // and club or spacer, 12 class, 13 reaction time, 14-15 result, 16 tie resolution, 17
            // heat-group rank, 18-19 final text.
            rt_Data.Cells[lineNr, 1].RenderObject = PrintHelper.getCompetitorBib(currentEntry);

            var competitorName = currentEntry.Competitor.GetGdprFilteredName(this._options.IgnoreGdpr);
            if (currentEntry.Competitor.Warnings != CompetitorWarnings.None)
            {
                // Warnings and a lane-infringement code are appended to the same name cell, each
                // after a space.
                competitorName += " " + currentEntry.Competitor.PrintWarningText;
            }

            if (currentEntry.HasCurrentOrPreviousLaneInfringement)
            {
                competitorName += " " + "t".Localize("printing:LaneInfringement_WarningCode");
            }

            rt_Data.Cells[lineNr, 2].RenderObject = new RenderText(competitorName, PrintBlock.boldFont);
            rt_Data.Cells[lineNr, 2].SpanCols = 5;

            // The international layout gives the birthdate three columns (7-9) and puts the nation
            // in 10, with an empty spacer at 11-13. The national layout uses 7 birthdate, 8 nation
            // and 9-13 for club or team.
            if (currentEntry.Round.Event.Competition.IsInternationalPrintout)
            {
                rt_Data.Cells[lineNr, 7].RenderObject = new RenderText(PrintHelper.PrintBirthdateWithGdpr(currentEntry.Competitor, this._options.IgnoreGdpr), PrintBlock.defaultfont, AlignHorzEnum.Right);
                rt_Data.Cells[lineNr, 7].SpanCols = 3;
                rt_Data.Cells[lineNr, 10].RenderObject = new RenderText(NationText.ToSelectedNationText(currentEntry.Competitor), PrintBlock.defaultfont, AlignHorzEnum.Right);
                rt_Data.Cells[lineNr, 11].RenderObject = new RenderText("", PrintBlock.defaultfont);
                rt_Data.Cells[lineNr, 11].SpanCols = 3;
            }
            else
            {
                rt_Data.Cells[lineNr, 7].RenderObject = new RenderText(PrintHelper.PrintBirthdateWithGdpr(currentEntry.Competitor, this._options.IgnoreGdpr), PrintBlock.defaultfont, AlignHorzEnum.Right);
                rt_Data.Cells[lineNr, 8].RenderObject = new RenderText(NationText.ToSelectedNationText(currentEntry.Competitor), PrintBlock.defaultfont, AlignHorzEnum.Right);
                rt_Data.Cells[lineNr, 9].RenderObject = new RenderText(currentEntry.GetClubOrTeamNameWithSuffix(useCpd), PrintBlock.defaultfont);
                rt_Data.Cells[lineNr, 9].SpanCols = 5;
            }

            // Narrowing the spacer or club cell frees column 13 for the reaction time. The header
            // blocks apply the same narrowing, so that columns line up.
            if (round.Event.UseFalseStart && printContainer.PrintReactionTimes)
            {
                if (currentEntry.Round.Event.Competition.IsInternationalPrintout)
                {
                    rt_Data.Cells[lineNr, 11].SpanCols = 2;
                }
                else
                {
                    rt_Data.Cells[lineNr, 9].SpanCols = 4;
                }

                if (currentEntry.ReactionTime != null)
                {
                    // A missing reaction time leaves column 13 empty, but the narrowed span still
                    // applies.
                    RenderText rt = new RenderText(currentEntry.ReactionTime.Value.ToString("0.000"), PrintBlock.smallerFont, AlignHorzEnum.Center);
                    rt.Style.TextAlignVert = AlignVertEnum.Bottom;
                    rt_Data.Cells[lineNr, 13].RenderObject = rt;
                }
            }

            // Runs after the reaction-time check, so its narrower span wins. With both options on
            // in the national layout, the club gets 9-11, the class 12 and the reaction time 13.
            if (printContainer.PrintClassColumn)
            {
                if (currentEntry.Round.Event.Competition.IsInternationalPrintout)
                {
                    rt_Data.Cells[lineNr, 11].SpanCols = 1;
                }
                else
                {
                    rt_Data.Cells[lineNr, 9].SpanCols = 3;
                }
                rt_Data.Cells[lineNr, 12].RenderObject = new RenderText(currentEntry.Class?.ParaOrShort, PrintBlock.defaultfont, AlignHorzEnum.Right);
                rt_Data.Cells[lineNr, 12].RenderObject.Style.WordWrap = false;
            }

            //Result
            rt_Data.Cells[lineNr, 14].SpanCols = 2;
            // Collects record string, qualification and points for column 18; each branch below
            // adds only the parts valid for its entry state.
            string finalLine = "";
            if (currentEntry.State == EntryState.Set || currentEntry.State == EntryState.Finished)
            {
                // A Set or Finished entry with no best mark still prints the not-marked text in
                // the result cell.
                if (currentEntry.Best == null)
                {
                    rt_Data.Cells[lineNr, 14].RenderObject = new RenderText("t".Localize("printing:not_marked"), PrintBlock.boldFont, AlignHorzEnum.Center);
                }
                else
                {
                    rt_Data.Cells[lineNr, 14].RenderObject = new RenderText(currentEntry.Best.PrintString(), PrintBlock.boldFont, AlignHorzEnum.Center);

                    try
                    {
                        // Counts entries in the whole round (not just this block's list) that have
                        // a best mark, are Set or Finished, and share this entry's rounded value.
                        // The current entry counts itself, so more than one means a real tie.
                        if (round.SingleEntries.Where(o => o.Best != null).Where(o => (o.State == EntryState.Set || o.State == EntryState.Finished) && Math.Abs(o.Best.RoundedValue - currentEntry.Best.RoundedValue) < double.Epsilon).Count() > 1)
                        {
                            // The tie is broken visibly by printing thousandths. Best.Value is
                            // treated as milliseconds, so a value of 10234 gives
                            // TimeSpan.Milliseconds 234 and the cell shows " (.234)".
                            if (currentEntry.Best.RoundedValue > 0 && currentEntry.Best.Resolution > 1)
                            {
                                TimeSpan ts = TimeSpan.FromMilliseconds(currentEntry.Best.Value);
                                string resolution = ts.Milliseconds.ToString("000");
                                RenderText rt = new RenderText(" (." + resolution + ")", PrintBlock.smallerFont, AlignHorzEnum.Left);
                                rt.Style.Padding = new Offsets("0mm", "5doc", "0mm", "0mm");
                                rt_Data.Cells[lineNr, 16].RenderObject = rt;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure while checking for ties is only logged; the row still prints,
                        // just without the resolution cell.
                        GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
                    }
                }


                // Group rank and heat number are shown only when the round has more than one heat
                // group. For example, rank 3 in heat 2 prints as 3./II, and WE entries print -/II.
                if (currentEntry.HeatGroup.Round.HeatGroups.Count > 1)
                {
                    if (currentEntry.Type != EntryType.WE)
                    {
                        rt_Data.Cells[lineNr, 17].RenderObject = new RenderText(currentEntry.GrouprankObj.RankValue + "./" + TextHelper.NumberToRoman(currentEntry.HeatGroup.VirtualOutputHeatNr), PrintBlock.defaultfont, AlignHorzEnum.Center);
                    }
                    else
                    {
                        rt_Data.Cells[lineNr, 17].RenderObject = new RenderText("-/" + TextHelper.NumberToRoman(currentEntry.HeatGroup.VirtualOutputHeatNr), PrintBlock.defaultfont, AlignHorzEnum.Center);
                    }
                }

                var recordString = currentEntry.GetRecordString();
                if (!String.IsNullOrEmpty(recordString))
                {
                    finalLine += recordString;
                }

                // Unlike the other branches, this one also prints a qualification value in the
                // last round if the entry has one.
                if (round.Event.LastRound != round || !String.IsNullOrEmpty(currentEntry.QualificationObj.QualificationValue))
                {
                    var qualificationObj = currentEntry.QualificationObj.QualificationValue;
                    // In alternative evaluation the qualification is always blanked, which matches
                    // the round header leaving out the qualification flag.
                    if (useAlternative)
                    {
                        qualificationObj = "";
                    }

                    if (!String.IsNullOrWhiteSpace(qualificationObj))
                    {
                        if (!String.IsNullOrWhiteSpace(finalLine))
                        {
                            finalLine += " ";
                        }

                        finalLine += qualificationObj;
                    }
                }

                // Points follow a "/" only when something precedes them. Several point strings are
                // joined by line breaks, so record NR, qualification Q and points 850 give "NR
                // Q/850".
                if (printContainer.printPoints)
                {
                    if (!String.IsNullOrEmpty(finalLine))
                        finalLine += "/";
                    List<string> multiPointsStringList = currentEntry.getMultiPointsStringList();
                    finalLine += multiPointsStringList.ToDelimitedString(Environment.NewLine);
                }


            }
            else if (currentEntry.State == EntryState.Finished || currentEntry.State == EntryState.Can)
            {
                // Finished entries are caught by the first branch, so this branch is reached only
                // by Can. It prints the not-marked text and, outside the last round, the
                // qualification.
                rt_Data.Cells[lineNr, 14].RenderObject = new RenderText("t".Localize("printing:not_marked"), PrintBlock.boldFont, AlignHorzEnum.Center);

                if (round.Event.LastRound != round)
                {
                    var qualificationObj = currentEntry.QualificationObj.QualificationValue;
                    if (useAlternative)
                    {
                        qualificationObj = "";
                    }

                    if (!String.IsNullOrWhiteSpace(qualificationObj))
                    {
                        if (!String.IsNullOrWhiteSpace(finalLine))
                        {
                            finalLine += " ";
                        }
                        finalLine += qualificationObj;
                    }
                }
            }
            else
            {
                // Any other state prints the localized text looked up under printing:EntryState_
                // plus the enum name. It has no rank in the heat group, hence the "-/" prefix.
                rt_Data.Cells[lineNr, 14].RenderObject = new RenderText(("printing:EntryState_" + currentEntry.State.ToString()).Localize(), PrintBlock.boldFont, AlignHorzEnum.Center);
                if (currentEntry.HeatGroup.Round.HeatGroups.Count > 1)
                {
                    rt_Data.Cells[lineNr, 17].RenderObject = new RenderText(("-/" + TextHelper.NumberToRoman(currentEntry.HeatGroup.VirtualOutputHeatNr)), PrintBlock.defaultfont, AlignHorzEnum.Center);
                }

                if (round.Event.LastRound != round)
                {
                    var qualificationObj = currentEntry.QualificationObj.QualificationValue;
                    if (useAlternative)
                    {
                        qualificationObj = "";
                    }

                    if (!String.IsNullOrWhiteSpace(qualificationObj))
                    {
                        if (!String.IsNullOrWhiteSpace(finalLine))
                        {
                            finalLine += " ";
                        }
                        finalLine += qualificationObj;
                    }
                }
            }

            // The final text spans columns 18-19, and the lastColRightOffset spacing keeps it
            // clear of the right edge, as in the headers.
            rt_Data.Cells[lineNr, 18].RenderObject = new RenderText(finalLine, PrintBlock.defaultfont, AlignHorzEnum.Center);
            rt_Data.Cells[lineNr, 18].RenderObject.Style.Spacing = PrintBlock.lastColRightOffset;

            rt_Data.Cells[lineNr, 18].SpanCols = 2;

            //Comment
            string paraGuidesLine = "";

            // Guide names come first, then the rule comment after "; ". Without guides the rule
            // comment alone is used.
            if (!currentEntry.ParaGuides.IsNullOrEmtpy())
            {
                paraGuidesLine = PrintHelper.GetParaGuidesLine(currentEntry.ParaGuides.ToList());

                if (!string.IsNullOrEmpty(currentEntry.CommentWithRule))
                {
                    paraGuidesLine += "; " + currentEntry.CommentWithRule;
                }
            }
            else
            {
                paraGuidesLine = currentEntry.CommentWithRule;
            }

            // Non-empty comment text gets its own row under the name, spanning columns 2-12.
            if (!String.IsNullOrEmpty(paraGuidesLine))
            {
                lineNr++;
                rt_Data.Cells[lineNr, 2].RenderObject = new RenderText(paraGuidesLine, PrintBlock.defaultfont, AlignHorzEnum.Left);
                rt_Data.Cells[lineNr, 2].SpanCols = 11;
            }

            // Try
            lineNr = ResultListHelper.FillTriesContentIfApplicable(rt_Data, currentEntry, lineNr, printContainer);

            // lineNr here is the row index returned by the tries helper, so the speaker comment
            // goes below any try rows.
            if (this._options.SpeakerComment && !String.IsNullOrWhiteSpace(currentEntry.Competitor.SpeakerComment))
            {
                lineNr++;
                rt_Data.Cells[lineNr, 2].RenderObject = new RenderText(currentEntry.Competitor.SpeakerComment, PrintBlock.smallerFont, AlignHorzEnum.Left);
                rt_Data.Cells[lineNr, 2].SpanCols = 11;
            }

            // The same rt_Data table is returned for every call; its rows hold the cells written
            // for the current entry.
            return rt_Data;
        }
    }
}
