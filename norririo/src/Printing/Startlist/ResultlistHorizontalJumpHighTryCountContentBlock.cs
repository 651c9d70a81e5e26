/*
 * Prints one result-list line per entry for a jump event, with one cell per try. The constructor
 * picks and ranks the entries, which are either the container's alternative-evaluation entries or
 * the given entries. It sets LineCount to match and builds a 19 cm template of twenty 1 cm
 * columns. Each GetCurrentLine call reads the entry at CurrentLineIndex and fills rt_Data from row
 * 0 down. The main row comes first, followed by an optional comment row, the attempt rows and an
 * optional speaker-comment row. Its column indices line up with the title row built by the header
 * block.
 */
using C1.C1Preview;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.competition.Comparer;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.Startlist
{
    public class ResultlistHorizontalJumpHighTryCountContentBlock : TableLinebasedPrintBlock
    {
        #region attributes
        /// <summary>
        /// Try cells per detail row, in columns 1 to 11. With 13 tries, Ceiling(13 / 11) gives 2
        /// rows: 11 cells in the first and 2 in the second.
        /// </summary>
        private int attemptsPerLine = 11;
        /// <summary>
        /// Filled only when useAlternative is set; orderedEntries is filled otherwise. The other
        /// list stays null.
        /// </summary>
        List<AlternativeEvaluationSingleEntry> alternativeEntries;
        int numEntries;
        List<SingleEntry> orderedEntries;
        Printings.PrintContainer printContainer;
        RankType rankType;

        PrintOptions _options;
        bool useAlternative;


        #endregion
        #region constructors

        /// <summary>
        /// The entries argument is read only on the ordinary path; the alternative path ranks the
        /// container's own alternative entries instead. When hg is null, printContainer.Round must
        /// be set for the name and for later use in GetCurrentLine.
        /// </summary>
        public ResultlistHorizontalJumpHighTryCountContentBlock(HeatGroup hg, List<SingleEntry> entries, Printings.PrintContainer printContainer, PrintOptions options, RankType rt = RankType.GroupRank, bool useAlternative = false)
        {
            this.printContainer = printContainer;
            this.heatgroup = hg;
            this._options = options;
            rankType = rt;
            Type = norririo.resources.Printing.PrintBlockType.Content;
            if (hg != null)
            {
                Name = hg.ToString();
            }
            else
            {
                this.Name = printContainer.Round.Name;
            }

            // An alternative evaluation on the container forces the alternative rank column when
            // the lines come from alternativeEntries; from orderedEntries there is no alternative
            // entry to read that rank from, so rt stays.
            if (useAlternative && printContainer.AlternativeEvaluation != null) this.rankType = RankType.AlternativeRank;

            this.useAlternative = useAlternative;


            // LineCount counts entries, not table rows: each line can use several rows of rt_Data.
            if (this.useAlternative)
            {
                alternativeEntries = printContainer.AlternativeEvaluationSingleEntries.GetRanking(printContainer.Round?.Event).ToList();

                LineCount = alternativeEntries.Count;
            }
            else
            {
                // Here rankType is still rt, because the alternative rank is only forced when
                // useAlternative is set, and that takes the other branch.
                orderedEntries = RankingAndOrdering.GetRanking(rankType, entries, printContainer.Round?.Event).ToList();
                LineCount = orderedEntries.Count;
            }

            // The 20 columns stretched over 19 cm give the grid that GetCurrentLine addresses by
            // index, from column 0 (rank) to columns 18 and 19 (additions).
            rt_Template = new RenderTable();
            rt_Template.StretchColumns = StretchTableEnum.All;
            rt_Template.ColumnSizingMode = TableSizingModeEnum.Stretch;
            rt_Template.Width = new Unit(19, UnitTypeEnum.Cm);
            rt_Template.Clip = false;
            for (int i = 0; i < 20; i++)
            {
                rt_Template.Cols[i].Width = new Unit(1, UnitTypeEnum.Cm);
            }
            rt_Template.BreakAfter = BreakEnum.None;

        }

        public HeatGroup heatgroup { get; set; }
        #endregion
        #region methods

        public override RenderObject GetCurrentLine()
        {

            // Decides whether column 9 shows a team or a club. It is read from the heat group's
            // event or, without a heat group, from the container round's event.
            bool useTeamIfAvailable;
            if (heatgroup != null)
            {
                useTeamIfAvailable = heatgroup.Round.Event.UseTeamIfAvailable();
            }
            else
            {
                useTeamIfAvailable = printContainer.Round.Event.UseTeamIfAvailable();
            }

            // Row offset within rt_Data. It rises for the comment row, the first detail row and
            // the speaker-comment row, so later cells land below earlier ones.
            int line = 0;

            SingleEntry entry;
            AlternativeEvaluationSingleEntry alternativeEntry = null;

            if (useAlternative)
            {
                alternativeEntry = alternativeEntries[this.CurrentLineIndex];
                entry = alternativeEntry.SingleEntry;
            }
            else
            {
                entry = orderedEntries[this.CurrentLineIndex];
            }



            #region rank

            // WE entries get the localized label whatever rankType is. For other entries, a rank
            // is printed only when they have no fail state; otherwise column 0 stays empty.
            if (entry.Type == EntryType.WE)
            {
                rt_Data.Cells[line, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation"), PrintBlock.boldFont, AlignHorzEnum.Right);
                
            }
            else if (((rankType == RankType.GroupRank || rankType == RankType.RoundRank) && !entry.HasFailState()))
            {
                //rank
                string rank="";

                // With several classes and no class filter, the plain group or round rank is
                // printed. With several classes and one class chosen, the class rank comes first
                // and the group rank follows in brackets, e.g. class 2 and group 5 give "2 (5)".
                // With a single class, the group or round rank is printed.
                if (printContainer.Round.Classes.Count>1 && printContainer.Class==null)
                {
                    if (rankType== RankType.GroupRank)
                    {
                        rank = entry.Grouprank.ToString();
                    }
                    else if (rankType == RankType.RoundRank)
                    {
                        rank = entry.Roundrank.ToString();
                    }
                }
                else if (printContainer.Round.Classes.Count > 1)
                {
                    if(string.IsNullOrEmpty(entry.Grouprank.ToString()))
                    {
                        rank = entry.Classrank.ToString();
                    }
                    else
                    {
                        rank = entry.Classrank.ToString() + " (" + entry.Grouprank.ToString() + ")";
                    }
                }
                else if (rankType == RankType.GroupRank)
                {
                    rank = entry.Grouprank.ToString();
                }
                else if (rankType == RankType.RoundRank)
                {
                    rank = entry.Roundrank.ToString();
                }

                rt_Data.Cells[line, 0].RenderObject = new RenderText(rank, PrintBlock.boldFont, AlignHorzEnum.Right);
                
            }
            else if (rankType == RankType.AlternativeRank && !entry.HasFailState())
            {
                //rank
                rt_Data.Cells[line, 0].RenderObject = new RenderText(alternativeEntry?.OutputRank.ToString(), PrintBlock.boldFont, AlignHorzEnum.Right);
            }

            #endregion
            #region Competitioninfo


            rt_Data.Cells[line, 1].RenderObject = PrintHelper.getCompetitorBib(entry);

                        
            // The name is filtered for GDPR unless IgnoreGdpr is set, and any warning text is
            // appended after a space.
            string name = entry.Competitor.GetGdprFilteredName(_options.IgnoreGdpr);
            if (entry.Competitor.Warnings!= CompetitorWarnings.None)
            {
                name += " " + entry.Competitor.PrintWarningText;
            }

            rt_Data.Cells[line, 2].RenderObject = new RenderText( name, PrintBlock.boldFont);
            rt_Data.Cells[line, 2].SpanCols = 5;



            // In international printouts, columns 7-9 hold the birthdate, column 10 the nation and
            // columns 11-13 an empty cell. Otherwise column 7 holds the birthdate, column 8 the
            // nation and columns 9-13 the club or team.
            if (entry.Round.Event.Competition.IsInternationalPrintout)
            {
                rt_Data.Cells[line, 7].RenderObject = new RenderText(PrintHelper.PrintBirthdateWithGdpr(entry.Competitor, _options.IgnoreGdpr), 
                    PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[line, 7].SpanCols = 3;
                rt_Data.Cells[line, 10].RenderObject = new RenderText(NationText.ToSelectedNationText(entry.Competitor), PrintBlock.defaultfont,AlignHorzEnum.Center);
                rt_Data.Cells[line, 11].RenderObject = new RenderText("",PrintBlock.defaultfont);
                rt_Data.Cells[line, 11].SpanCols = 3;
            }
            else
            {
                rt_Data.Cells[line, 7].RenderObject = new RenderText(PrintHelper.PrintBirthdateWithGdpr(entry.Competitor, _options.IgnoreGdpr), 
                    PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[line, 8].RenderObject = new RenderText(NationText.ToSelectedNationText(entry.Competitor), PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[line, 9].RenderObject = new RenderText(entry.GetClubOrTeamNameWithSuffix(useTeamIfAvailable), PrintBlock.defaultfont);
                rt_Data.Cells[line, 9].SpanCols = 5;
            }


            // Narrows the span before column 12 so that column 12 is free for the class: it
            // becomes column 11 alone in international printouts and columns 9-11 otherwise.
            if (printContainer.PrintClassColumn)
            {
                if (entry.Round.Event.Competition.IsInternationalPrintout)
                {
                    rt_Data.Cells[line, 11].SpanCols = 1;
                }
                else
                {
                    rt_Data.Cells[line, 9].SpanCols = 3;
                }
                rt_Data.Cells[line, 12].RenderObject = new RenderText(entry.Class?.ParaOrShort, PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[line, 12].RenderObject.Style.WordWrap = false;
               
            }

            #endregion
            #region Result

            var vwc = new Converter.ResultValueWindConverter();

            rt_Data.Cells[line, 14].SpanCols = 2;

            // The wind text for the best result is cleared when the best value is negative.
            string wind = (string)vwc.Convert(entry.Best, typeof(string), null, null);
            if (entry.Best.Value < 0)
            {
                wind = "";
            }


            // Only Set or Finished entries show a result. Other states show the localized text for
            // the key "EntryState_" plus the state name in columns 14-15.
            if (entry.State == EntryState.Set || entry.State == EntryState.Finished)
            {


                rt_Data.Cells[line, 14].RenderObject = new RenderText(entry.Best.PrintString(), PrintBlock.boldFont, AlignHorzEnum.Right);
                rt_Data.Cells[line, 16].RenderObject = new RenderText(wind, PrintBlock.boldFont, AlignHorzEnum.Center);


                // With more than one heat group in the round, column 17 shows the group rank and
                // the heat number in Roman numerals, e.g. rank 3 in heat 2 gives "3./II". WE
                // entries show "-" instead of a rank.
                if (entry.HeatGroup.Round.HeatGroups.Count > 1)
                {
                    if (entry.Type != EntryType.WE)
                    {
                        rt_Data.Cells[line, 17].RenderObject = new RenderText(entry.GrouprankObj.RankValue + "./" + TextHelper.NumberToRoman(entry.HeatGroup.VirtualOutputHeatNr),
                        PrintBlock.defaultfont, AlignHorzEnum.Right);
                    }
                    else
                    {
                        rt_Data.Cells[line, 17].RenderObject = new RenderText("-/" + TextHelper.NumberToRoman(entry.HeatGroup.VirtualOutputHeatNr),
                        PrintBlock.defaultfont, AlignHorzEnum.Right);
                    }
                }



                // Column 18 collects the record string, then the qualification mark after a space,
                // then "/" and the points lines joined by newlines. With all three filled, a
                // record "NR", mark "Q" and points "850" give "NR Q/850".
                string resultadd = "";

                string record = entry.GetRecordString();

                if (!string.IsNullOrEmpty(record))
                {
                    resultadd += record;
                }





                if (printContainer.Round != null)
                {
                    // True when this round is not the event's last round; only then is the
                    // qualification mark read. Alternative evaluations blank it in any round.
                    var numberOfRounds = printContainer.Round.Event.LastRound != printContainer.Round;
                    string qual = numberOfRounds ? entry.QualificationObj.QualificationValue : null;


                    if (useAlternative)
                    {
                        qual = "";
                    }

                    if (!string.IsNullOrWhiteSpace(qual))
                    {
                        if (!string.IsNullOrWhiteSpace(resultadd))
                        {
                            resultadd += " ";
                        }
                        resultadd += qual;
                    }
                }
                if (printContainer.printPoints)
                {
                    if (!string.IsNullOrEmpty(resultadd))
                    {
                        resultadd += "/";
                    }

                    string pointsText;

                    List<string> lines = entry.getMultiPointsStringList(true);


                    pointsText = lines.ToDelimitedString(Environment.NewLine);


                    resultadd += pointsText;
                }

                rt_Data.Cells[line, 18].RenderObject = new RenderText(resultadd, PrintBlock.defaultfont, AlignHorzEnum.Right);
                rt_Data.Cells[line, 18].RenderObject.Style.Spacing = PrintBlock.lastColRightOffset;
                rt_Data.Cells[line, 18].SpanCols = 2;

            }
            else
            {
                rt_Data.Cells[line, 14].RenderObject = new RenderText(norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + entry.State.ToString()), PrintBlock.boldFont, AlignHorzEnum.Right);

                // Unlike the Set/Finished branch, this requires the block itself to have a heat
                // group before it prints the heat number.
                if (this.heatgroup != null && entry.HeatGroup.Round.HeatGroups.Count > 1)
                {
                    rt_Data.Cells[line, 17].RenderObject = new RenderText("-/" + TextHelper.NumberToRoman(entry.HeatGroup.VirtualOutputHeatNr),
                        PrintBlock.defaultfont, AlignHorzEnum.Right);
                }
            }

            #endregion

            // The comment gets its own row below the main row, across columns 2 to 12.
            if (!string.IsNullOrEmpty(entry.CommentWithRule))
            {
                line++;
                rt_Data.Cells[line, 2].RenderObject = new RenderText(entry.CommentWithRule, PrintBlock.defaultfont, AlignHorzEnum.Left);
                rt_Data.Cells[line, 2].SpanCols = 11;
            }


            #region result tries

            

            // Detail rows needed for the tries, doubled when the event has wind. With 8 tries and
            // wind: Ceiling(8 / 11) = 1, doubled to 2 rows. Only the first rows receive text,
            // because j stops at Tries.
            int numAttempts = (int)Math.Ceiling(printContainer.Round.Tries * 1.0d / attemptsPerLine);
            if (printContainer.Round != null && printContainer.Round.Event != null && printContainer.Round.Event.Wind)
            {
                numAttempts = numAttempts * 2;
            }
            // Details are printed only when the competition has DetailedExecution and the
            // container does not ask for WithoutDetails. Otherwise no attempt rows are added.
            if (entry.Round.Event.Competition.DetailedExecution && !printContainer.WithoutDetails)
            {
                line++;
                int j = 0;
                #region details

                // numAttempts detail rows are filled from the start row, after a comment row too;
                // j stops at the round's try count.
                for (int i = line; i < (line + numAttempts); i++)
                {
                    // Every reserved row gets border lines, even one that ends up holding no
                    // attempt.
                    PrintBlock.SetBorderLinings(rt_Data.Rows[i]);
                    for (int lengthcounter = 0; lengthcounter < this.attemptsPerLine; lengthcounter++)
                    {
                        if (j >= entry.Round.Tries)
                        {
                            break;
                        }
                        // OrderedResults is indexed up to Tries - 1, so it must hold at least
                        // Tries results.
                        rt_Data.Cells[i, lengthcounter + 1].RenderObject = new RenderText(GetAttemptText(entry, entry.OrderedResults[j]), PrintBlock.defaultfont, AlignHorzEnum.Center);
                        j++;
                    }
                }
                #endregion

                // Extra spacing goes on the first detail row: on column 1 when the entry has input
                // results and that cell was filled, otherwise on column 0 if that cell is set.
                if (entry.InputResults.Any() && rt_Data.Cells[line, 1].RenderObject != null)
                {
                    rt_Data.Cells[line, 1].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
                }
                else if(rt_Data.Cells[line, 0].RenderObject != null)
                {
                    rt_Data.Cells[line, 0].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
                }

            }
            else
            {
                // Without details, the spacing goes on column 2 of the current row. That is the
                // comment cell if a comment row was added, and the name cell otherwise.
                rt_Data.Cells[line, 2].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
            }
            #endregion

            // The speaker comment is printed in the smaller font on an extra row across columns
            // 2-12, only when the option is on and the comment is not blank.
            if (_options.SpeakerComment)
            {
                if(!string.IsNullOrWhiteSpace(entry.Competitor.SpeakerComment))
                {
                    line += 1;
                    rt_Data.Cells[line, 2].RenderObject = new RenderText(entry.Competitor.SpeakerComment, 
                        PrintBlock.smallerFont, AlignHorzEnum.Left);
                    rt_Data.Cells[line, 2].SpanCols = 11;
                }
                
            }


            // The same rt_Data table is returned, holding every row filled for this entry.
            return rt_Data;
        }

        /// <summary>
        /// In O/X count jumps, result value 1 prints "O", -1 prints "X" and 0 prints a blank. Any
        /// other value, and every other event, uses PrintString(false).
        /// </summary>
        private string GetAttemptText(SingleEntry entry, Result result)
        {
            if (EventAndEvaluationTypeHelper.IsOxCountHorizontalJump(entry.Round))
            {
                if (result.Value == 1) return "O";
                if (result.Value == -1) return "X";
                if (result.Value == 0) return " ";
            }

            return result.PrintString(false);
        }

        #endregion

        public override string ToString()
        {
            return ("ResultlistHorizontalJumpHighTryCountContentBlock "+heatgroup)?.ToString();
        }
    }
}
