/*
 * Prints the result rows of a heat group, one entry per call, in group-rank order computed once
 * when the block is created. Each call to GetCurrentLine fills the shared table rt_Data for the
 * entry at CurrentLineIndex. The entry's main row comes first: rank, bib, name with warnings,
 * birthdate, nation, club, optional reaction time and class, then result and the
 * record/qualification/points text. Further rows follow when needed for para guides or comments,
 * attempts and a speaker comment. The block reports itself finished once CurrentLineIndex reaches
 * the number of ranked entries. Column positions match those of the result-list header block so
 * that values sit under their headings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Helper;
using norririo.Printing.Resultlist;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using norririo.resources.Internationalization;
using MoreLinq;
using norririo.competition.Comparer;
using WPFLocalizeExtension.Extensions;
using BRARETEC;

namespace norririo.Printing.Startlist
{
    /// <summary>
    /// Implements a PrintBlock for a single Resultlist of a SingleRun based Heat
    /// </summary>
    public class ResultlistSingleRunContentBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// Finished when the index passes the last ranked entry; an empty entry list is finished at
        /// once.
        /// </summary>
        public override bool IsFinished()
        {
            if (CurrentLineIndex >= orderedEntries.Count) { return true; }
            else { return false; }
        }

        /// <summary>
        /// Ranks the entries by group rank using the round's event, when the container has one.
        /// LineCount is the number of ranked entries, so each entry is printed as one logical line.
        /// </summary>
        public ResultlistSingleRunContentBlock(HeatGroup hg, List<SingleEntry> entries, Printings.PrintContainer printContainer, PrintOptions options)
            : base()
        {
            this.printContainer = printContainer;
            this.heatgroup = hg;
            this._options = options;

            Type = PrintBlockType.Content;

            orderedEntries = RankingAndOrdering.GetRanking(RankType.GroupRank, entries, printContainer.Round?.Event, null, true, false).ToList();

            LineCount = (orderedEntries.Count);

            GenerateEventSplitGrid(19);
        }

        #region Properties

        public HeatGroup heatgroup { get; set; }
        public Printings.PrintContainer printContainer { get; set; }

        #endregion

        /// <summary>
        /// The returned table is the same rt_Data object on every call. j counts the rows used by
        /// this entry: row 0 is the main row, and each added row increments j before its cells are
        /// written.
        /// </summary>
        public override RenderObject GetCurrentLine()
        {
            bool UseTeamIfAvailable = PrintHelper.UseTeamIfAvailable(heatgroup?.Round?.Event);
            int j = 0;
            SingleEntry currentEntry = orderedEntries[CurrentLineIndex];
            // Entries of type WE show the without-evaluation text in place of a rank. Entries in a
            // fail state get no rank cell.
            if (currentEntry.Type == EntryType.WE)
            {
                rt_Data.Cells[j, 0].RenderObject =
                    new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation", null, null), boldFont,
                                   AlignHorzEnum.Right);
            }
            else if (!currentEntry.HasFailState())
            {
                string eStr;
                // With several classes in the round and no class filter, the group rank is shown.
                // With a class filter, the class rank is shown with the group rank in brackets,
                // for example class rank 2 and group rank 5 print as "2 (5)". A single class
                // always shows the group rank.
                if (heatgroup.Round.Classes.Count > 1 && printContainer.Class == null)//more than one class 
                {
                    eStr = currentEntry.Grouprank.ToString();
                }
                else if (heatgroup.Round.Classes.Count > 1)//more than one class in one of the groups
                {
                    if (string.IsNullOrEmpty(currentEntry.Grouprank.ToString()))
                    {
                        eStr = currentEntry.Classrank.ToString();
                    }
                    else
                    {
                        eStr = currentEntry.Classrank + " (" + currentEntry.Grouprank + ")";
                    }
                }
                else
                {
                    eStr = currentEntry.Grouprank.ToString();
                }

                rt_Data.Cells[j, 0].RenderObject =
                    new RenderText(eStr, boldFont,
                                   AlignHorzEnum.Right);
            }
            
            rt_Data.Cells[j, 1].RenderObject = PrintHelper.getCompetitorBib(currentEntry);

            string competitorStr = currentEntry.Competitor.GetGdprFilteredName(_options.IgnoreGdpr);
            // Warning text and the lane-infringement code are added to the name cell, which spans
            // columns 2 to 6.
            if (currentEntry.Competitor.Warnings != CompetitorWarnings.None)//add warnings
            {
                competitorStr += (" " + currentEntry.Competitor.PrintWarningText);
            }
            
            if (currentEntry.HasCurrentOrPreviousLaneInfringement)//add warning code
            {
                competitorStr += (" " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:LaneInfringement_WarningCode"));
            }
            rt_Data.Cells[j, 2].RenderObject = new RenderText(competitorStr, boldFont);
            rt_Data.Cells[j, 2].SpanCols = 5;

            // International layout: birthdate in columns 7 to 9, nation in 10, and an empty cell
            // over 11 to 13. National layout: birthdate 7, nation 8, club or team over 9 to 13.
            if (currentEntry.Round.Event.Competition.IsInternationalPrintout)
            {
                rt_Data.Cells[j, 7].RenderObject = new RenderText(PrintHelper.PrintBirthdateWithGdpr(currentEntry.Competitor, _options.IgnoreGdpr), defaultfont,
                               AlignHorzEnum.Center);
                rt_Data.Cells[j, 7].SpanCols = 3;
                rt_Data.Cells[j, 10].RenderObject = new RenderText(NationText.ToSelectedNationText(currentEntry.Competitor), defaultfont,
                               AlignHorzEnum.Center);
                rt_Data.Cells[j, 11].RenderObject = new RenderText("", defaultfont);
                rt_Data.Cells[j, 11].SpanCols = 3;
            }
            else
            {
                rt_Data.Cells[j, 7].RenderObject = new RenderText(PrintHelper.PrintBirthdateWithGdpr(currentEntry.Competitor, _options.IgnoreGdpr), defaultfont,
                               AlignHorzEnum.Center);
                rt_Data.Cells[j, 8].RenderObject = new RenderText(NationText.ToSelectedNationText(currentEntry.Competitor), defaultfont,
                               AlignHorzEnum.Center);
                rt_Data.Cells[j, 9].RenderObject = new RenderText(currentEntry.GetClubOrTeamNameWithSuffix(UseTeamIfAvailable), defaultfont);
                rt_Data.Cells[j, 9].SpanCols = 5;
            }

            // Narrows the wide cell that ends at column 13, exactly as the header does, and frees
            // column 13. The reaction time is written with three to four decimals, for example
            // 0.1234 prints as "0.1234" and 0.12 as "0.120".
            if (heatgroup.Round.Event.UseFalseStart && printContainer.PrintReactionTimes)
            {
                if (currentEntry.Round.Event.Competition.IsInternationalPrintout)
                {
                    rt_Data.Cells[j, 11].SpanCols = 2;
                }
                else
                {
                    rt_Data.Cells[j, 9].SpanCols = 4;
                }

                if (currentEntry.ReactionTime.HasValue)
                {
                    RenderText rtreac = new RenderText(currentEntry.ReactionTime.Value.ToString("0.000#"), smallerFont,
                                                       AlignHorzEnum.Right);
                    rtreac.Style.TextAlignVert = AlignVertEnum.Center;
                    rt_Data.Cells[j, 13].RenderObject = rtreac;
                }
            }

            // Applied after the reaction time step, it narrows the same cell again so that column
            // 12 holds the class short text without wrapping.
            if (printContainer.PrintClassColumn)
            {
                if (currentEntry.Round.Event.Competition.IsInternationalPrintout)
                {
                    rt_Data.Cells[j, 11].SpanCols = 1;
                }
                else
                {
                    rt_Data.Cells[j, 9].SpanCols = 3;
                }

                rt_Data.Cells[j, 12].RenderObject = new RenderText(currentEntry.Class?.ParaOrShort, defaultfont,
                               AlignHorzEnum.Center);
                rt_Data.Cells[j, 12].RenderObject.Style.WordWrap = false;
            }

            rt_Data.Cells[j, 14].SpanCols = 2;

            string hThrdTry = "";
            // Only set or finished entries get a result, a record string and points. Every other
            // state shows a localized state text in column 14 and qualification only.
            if (currentEntry.State == EntryState.Set || currentEntry.State == EntryState.Finished)
            {
                //cell which confirms Bestleistung or note that nothing has been marked
                if (currentEntry.Best == null)
                {
                    rt_Data.Cells[j, 14].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:not_marked"), boldFont,
                                   AlignHorzEnum.Right);

                }
                else
                {
                    rt_Data.Cells[j, 14].RenderObject = new RenderText(currentEntry.Best.PrintString(true),
                                                                       boldFont,
                                                                       AlignHorzEnum.Right);
                    //.00er Zeitanzeige
                    try
                    {
                        if (heatgroup != null)
                        {
                            // Counts the entries in the round with a set or finished state whose
                            // rounded best equals this one, the current entry included, so a count
                            // above 1 means a tie.
                            var results = heatgroup.Round.SingleEntries
                                .Where(o => (o.State == EntryState.Set || o.State == EntryState.Finished) &&
                                            o.Best != null &&
                                            Math.Abs(o.Best.RoundedValue - currentEntry.Best.RoundedValue) <
                                            double.Epsilon)
                                .Count();
                            // For a tie with a positive rounded value and a resolution above 1,
                            // Value is read as milliseconds and its millisecond part is added in
                            // column 16. For example, a Value of 10234 gives " (.234)".
                            if (results > 1 && currentEntry.Best.RoundedValue > 0 && currentEntry.Best.Resolution > 1)
                            {
                                var ts = TimeSpan.FromMilliseconds(currentEntry.Best.Value);
                                var additionalDotZero = ts.Milliseconds.ToString("000");

                                var dotZeroText = new RenderText(" (." + additionalDotZero + ")", smallerFont, AlignHorzEnum.Left);
                                dotZeroText.Style.Padding = new Offsets("0mm", "5doc", "0mm", "0mm");

                                rt_Data.Cells[j, 16].RenderObject = dotZeroText;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                       // A failure here is only logged, so the row still prints with the rounded
                       // result and without the thousandths.
                       GlobalListener.Instance.NotifyGlobalLog(this, ex.ToString(), GlobalLogLevel.Error);
                    }   
                }

                string eTry = currentEntry.GetRecordString();
                if (!string.IsNullOrEmpty(eTry))
                {
                    hThrdTry += eTry;
                }

                // The qualification value is added before the last round, or in any round where
                // one is set, with a space after a record string. For example, a record string and
                // "Q" give "<record> Q".
                if ((heatgroup != null && heatgroup.Round.Event.LastRound != heatgroup.Round)
                    || !string.IsNullOrEmpty(currentEntry.QualificationObj.QualificationValue))
                {
                    string qr = currentEntry.QualificationObj.QualificationValue;

                    if (!string.IsNullOrWhiteSpace(qr))
                    {
                        if (!string.IsNullOrWhiteSpace(hThrdTry))
                        {
                            hThrdTry += " ";
                        }
                        hThrdTry += qr;
                    }
                }
                // Points follow after a "/" when text is already present. A multi-points list is
                // joined with line breaks, so it can take several lines inside the cell.
                if (printContainer.printPoints)
                {
                    if (!string.IsNullOrEmpty(hThrdTry))
                    {
                        hThrdTry += "/";
                    }

                    var multiPoints = currentEntry.getMultiPointsStringList(true);
                    hThrdTry += multiPoints.ToDelimitedString(Environment.NewLine);
                }
            }
            else
            {
                rt_Data.Cells[j, 14].RenderObject =
                    new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + currentEntry.State.ToString(), null, null), boldFont, AlignHorzEnum.Right);
                if ((heatgroup != null && heatgroup.Round.Event.LastRound != heatgroup.Round)
                    || !string.IsNullOrEmpty(currentEntry.QualificationObj.QualificationValue))
                {
                    string qr = currentEntry.QualificationObj.QualificationValue;

                    if (!string.IsNullOrWhiteSpace(qr))
                    {
                        if (!string.IsNullOrWhiteSpace(hThrdTry))
                        {
                            hThrdTry += " ";
                        }
                        hThrdTry += qr;
                    }
                }
            }

            // Columns 18 and 19 hold the combined text under the qualification and points heading.
            rt_Data.Cells[j, 18].RenderObject = new RenderText(hThrdTry, defaultfont, AlignHorzEnum.Right);
            rt_Data.Cells[j, 18].RenderObject.Style.Spacing = lastColRightOffset;
            rt_Data.Cells[j, 18].SpanCols = 2;

            string para = "";
            // Para guides come first, with the comment joined by "; ". Without guides the comment
            // stands alone. A non-empty result takes an extra row over columns 2 to 12.
            if (!currentEntry.ParaGuides.IsNullOrEmtpy())
            {
                para = PrintHelper.GetParaGuidesLine(currentEntry.ParaGuides.ToList());
                if (!string.IsNullOrEmpty(currentEntry.CommentWithRule))
                {
                    para += "; " + currentEntry.CommentWithRule;
                }
            }
            else
            {
                para = currentEntry.CommentWithRule;
            }

            if (!string.IsNullOrEmpty(para))
            {
                j++;
                rt_Data.Cells[j, 2].RenderObject = new RenderText(para, defaultfont, AlignHorzEnum.Left);
                rt_Data.Cells[j, 2].SpanCols = 11;
            }

            // The helper returns the last used row index, so the speaker comment below goes after
            // any attempt rows.
            j = ResultListHelper.FillTriesContentIfApplicable(rt_Data, currentEntry, j, printContainer);

            if (_options.SpeakerComment && !string.IsNullOrWhiteSpace(currentEntry.Competitor.SpeakerComment))
            {
                j++;
                rt_Data.Cells[j, 2].RenderObject = new RenderText(currentEntry.Competitor.SpeakerComment, smallerFont, AlignHorzEnum.Left);
                rt_Data.Cells[j, 2].SpanCols = 11;
            }

            return rt_Data;
        }

        /// <summary>
        /// Supplies the GDPR override for names and birthdates and the speaker-comment switch.
        /// </summary>
        private PrintOptions _options;
        /// <summary>
        /// Fixed at construction; CurrentLineIndex indexes into this list.
        /// </summary>
        private readonly List<SingleEntry> orderedEntries;
    }
}
