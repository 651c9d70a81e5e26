/*
 * Prints one block per competitor in a combined-events result list: a header row with rank, bib,
 * name, birthdate, nation, club or class and total points, followed by one column for each
 * sub-event with its best result, wind, points and running total. The constructor decides which
 * ranking to print and fixes the row count and column widths. The base print block then asks
 * GetCurrentLine for each line index. GetCurrentLine fills rt_Data for the entry at
 * CurrentLineIndex.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Resources;
using norririo.competition;
using norririo.competition.Helper;
using norririo.Converter;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using norririo.UI;
using norririo.resources.Internationalization;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.Multieventlist
{
    public class MultieventlistContentBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// When true, total points and the gap to the leader are printed even for entries that
        /// getsMultiPoints rejects up to untilEvent, instead of their dynamic state text.
        /// </summary>
        public bool IgnoreAutomaticStatus { set; get; } = false;
        public Round round { set; get; }
        public Subevent untilEvent { set; get; }
        public SquadItem squad { set; get; }
        public List<MultiEntry> orderedEntries { set; get; }
        public Class Class { set; get; }
        public Printings.PrintContainer PrintContainer { set; get; } = null;
        public bool WithoutDetails { set; get; } = false;
        /// <summary>
        /// Filled only when a print container is given, in the same order as orderedEntries.
        /// GetCurrentLine reads it only when PrintContainer is non-null.
        /// </summary>
        private readonly List<AlternativeEvaluationMultiEntry> alternativeEntries = null;

        private PrintOptions _options;

        public MultieventlistContentBlock(Round round, Subevent untilEvent, SquadItem squad, PrintOptions options,
            Class cls = null, bool ignoreAutomaticStatus = false, Printings.PrintContainer printcontainer = null, bool withoutDetails = false)
        {
            Class = cls;
            this.round = round;
            this.untilEvent = untilEvent;

            _options = options;

            this.squad = squad;
            Type = PrintBlockType.Content;

            IgnoreAutomaticStatus = ignoreAutomaticStatus;

            if (null == printcontainer)
            {
                // Points and ranks are recomputed up to untilEvent.Order before any ranking is
                // read, so the ranks printed match the events counted so far.
                round.CalculateMultiPointsAndRanks(untilEvent.Order);

                // A class ranking takes precedence over a squad. A squad counts only when it is
                // set and not the "all" squad; otherwise the overall round ranking is used.
                if (null == Class)
                {
                    if (squad != null && !squad.IsAll)
                    {
                        orderedEntries = round.GetMultiSquadRanking(squad.Squad, true).ToList();
                    }
                    else
                    {
                        orderedEntries = round.GetMultiRanking(true).ToList();
                    }
                }
                else
                {
                    orderedEntries = round.GetMultiClassRanking(Class, true).ToList();
                }
                // One print line per ranked entry; GetCurrentLine is driven with CurrentLineIndex
                // in this range.
                LineCount = orderedEntries.Count;


            }
            else
            {
                PrintContainer = printcontainer;

                // The alternative evaluation supplies its own order and output ranks.
                // orderedEntries is projected from it so that both lists share indices and
                // orderedEntries[0] is that evaluation's leader.
                alternativeEntries = (printcontainer.AlternativeEvaluationMultiEntries).GetRanking(round.Event, true).ToList();
                orderedEntries = alternativeEntries.Select(o => o.MultiEntry).ToList();
                LineCount = alternativeEntries.Count;
            }


            WithoutDetails = withoutDetails;

            // Thirteen columns: 1 cm rank, ten 1.3 cm columns shared by bib/name/personal data and
            // by the sub-event results, 2 cm for total points and 0.5 cm for the record marker,
            // 16.5 cm in all.
            rt_Template = new RenderTable();
            rt_Template.Cols[0].Width = new Unit(1.0, UnitTypeEnum.Cm);
            rt_Template.Cols[1].Width = new Unit(1.3, UnitTypeEnum.Cm);
            rt_Template.Cols[2].Width = new Unit(1.3, UnitTypeEnum.Cm);
            rt_Template.Cols[3].Width = new Unit(1.3, UnitTypeEnum.Cm);
            rt_Template.Cols[4].Width = new Unit(1.3, UnitTypeEnum.Cm);
            rt_Template.Cols[5].Width = new Unit(1.3, UnitTypeEnum.Cm);
            rt_Template.Cols[6].Width = new Unit(1.3, UnitTypeEnum.Cm);
            rt_Template.Cols[7].Width = new Unit(1.3, UnitTypeEnum.Cm);
            rt_Template.Cols[8].Width = new Unit(1.3, UnitTypeEnum.Cm);
            rt_Template.Cols[9].Width = new Unit(1.3, UnitTypeEnum.Cm);
            rt_Template.Cols[10].Width = new Unit(1.3, UnitTypeEnum.Cm);
            rt_Template.Cols[11].Width = new Unit(2, UnitTypeEnum.Cm);
            rt_Template.Cols[12].Width = new Unit(0.5, UnitTypeEnum.Cm);
        }

        /// <summary>
        /// Shared by all blocks to turn a field result into its wind text.
        /// </summary>
        static readonly ResultValueWindConverter rvwc = new ResultValueWindConverter();

        public override RenderObject GetCurrentLine()
        {
            // With no entries the template is returned without reading orderedEntries[0].
            if (orderedEntries.Count == 0) { return rt_Data; }

            int i;
            int indx = 0;

            // Total of the first entry in the ranking, used as the reference for every gap printed
            // below.
            double firstMulti = this.orderedEntries[0].getMultiPoints(this.untilEvent.Order);

            bool IsTeam = PrintHelper.UseTeamIfAvailable(round?.Event);
            bool isKIMultiEvent = EventAndEvaluationTypeHelper.IsKiLaMultiEvent(round.Event.Type, round.Event.EvaluationType);

            AlternativeEvaluationMultiEntry altMultiEntry = null;
            MultiEntry multiEntry;
            if(PrintContainer != null)
            {
                altMultiEntry = this.alternativeEntries[CurrentLineIndex];
                multiEntry = altMultiEntry.MultiEntry;
            }
            else
            {
                multiEntry = this.orderedEntries[CurrentLineIndex];
            }

            // Default format drops trailing zeros: 1234.5 gives "1,234.5". Addition tables keep
            // two decimals: 1234.5 gives "1,234.50". Separators follow the current culture.
            string multiDecFormatString = "{0:#,0.###}";
            if (multiEntry.Round.Event.PointsTable.intType == (int)PointTableType.Addition || multiEntry.Round.Event.PointsTable.intType == (int)PointTableType.ReversedAddition)
            {
                multiDecFormatString = "{0:#,0.00#}";
            }

            // No rank is printed for entries without evaluation (shown with a localized label),
            // for failed entries, or for entries that get no points yet up to untilEvent.
            string rankString = "";
            if (multiEntry.Type == EntryType.WE)
                rankString = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation");
            else if (multiEntry.HasFailState())
                rankString = "";
            else if (!multiEntry.getsMultiPoints(untilEvent.Order))
                rankString = "";

            else
            {
                // The rank property read must match the ranking chosen in the constructor: squad,
                // round or class rank, or the alternative evaluation's output rank.
                if (PrintContainer == null)
                {
                    if (null == Class)
                    {

                        if (this.squad != null && !this.squad.IsAll)
                        {
                            rankString = multiEntry.Squadrank.ToString();
                        }
                        else
                        {
                            rankString = multiEntry.Roundrank.ToString();
                        }
                    }
                    else
                    {
                        rankString = multiEntry.Classrank.ToString();
                    }
                }
                else
                {
                    rankString = altMultiEntry.OutputRank.ToString();
                }
            }

            rt_Data.Cells[indx, 0].RenderObject = new RenderText(rankString, boldFont, AlignHorzEnum.Center);
            rt_Data.Cells[indx, 1].RenderObject = PrintHelper.getCompetitorBib(multiEntry);

            rt_Data.Cells[indx, 2].RenderObject = new RenderText(multiEntry.Competitor.GetGdprFilteredName(_options.IgnoreGdpr), boldFont);
            // The name covers columns 2 to 4.
            rt_Data.Cells[indx, 2].SpanCols = 3;

            // International printouts give the birthdate two columns (5 and 6) and put the nation
            // in column 7 with no club column. Otherwise birthdate, nation and club sit in columns
            // 5, 6 and 7.
            if (round.Event.Competition.IsInternationalPrintout)
            {
                rt_Data.Cells[indx, 5].RenderObject = new RenderText(PrintHelper.PrintBirthdateWithGdpr(multiEntry.Competitor, _options.IgnoreGdpr), defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[indx, 5].SpanCols = 2;
                rt_Data.Cells[indx, 7].RenderObject = new RenderText(NationText.ToSelectedNationText(multiEntry.Competitor), defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[indx, 7].SpanCols = 1;
            }
            else
            {
                rt_Data.Cells[indx, 5].RenderObject = new RenderText(PrintHelper.PrintBirthdateWithGdpr(multiEntry.Competitor, _options.IgnoreGdpr), defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[indx, 6].RenderObject = new RenderText(NationText.ToSelectedNationText(multiEntry.Competitor), defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[indx, 7].RenderObject = new RenderText(multiEntry.GetClubOrTeamNameWithSuffix(IsTeam), defaultfont);

                if (this._options.ClassColumn)
                {
                    // indx is still 0 here, so row 0 is the header row being filled. With a class
                    // column, the club spans 7 to 8 and the class goes in 9; without it, the club
                    // spans 7 to 9.
                    rt_Data.Cells[0, 7].SpanCols = 2;
                    rt_Data.Cells[0, 9].RenderObject = new RenderText(multiEntry.Class.ParaOrShort, defaultfont);
                }
                else
                {
                    rt_Data.Cells[0, 7].SpanCols = 3;
                }


            }

            // Column 11 shows, in this order of priority: the failure state, the total with its
            // gap, or the dynamic state for entries not yet scoring.
            if (multiEntry.HasFailState())
            {
                rt_Data.Cells[indx, 11].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + multiEntry.State.ToString()), boldFont, AlignHorzEnum.Center);
            }
            else if (multiEntry.getsMultiPoints(this.untilEvent.Order) || IgnoreAutomaticStatus)
            {
                double points = multiEntry.getMultiPoints(this.untilEvent.Order);
                string cellString = string.Format(multiDecFormatString, points);
                rt_Data.Cells[indx, 11].RenderObject = new RenderText(cellString, boldFont, AlignHorzEnum.Center);

                // Example: leader 5000, this entry 4800 gives dif 200, printed as " (-200)" on the
                // row below the total. The leader itself gets dif 0 and stays a single space.
                double dif = firstMulti - points;
                string difString = " ";

                if (dif > 0)
                {
                    difString = " (-" + string.Format(multiDecFormatString, dif) + ")";
                }
                else if (round.Event.PointsTable.intType == (int)PointTableType.ReversedAddition || round.Event.PointsTable.intType == (int)PointTableType.RankingPoints)
                {
                    // For reversed-addition and ranking-point tables, a total above the leader's
                    // gives a negative dif. That dif is flipped and shown with a plus sign: leader
                    // 10, entry 12 gives " (+2)". Equal totals print nothing.
                    if (Math.Abs(dif) > double.Epsilon)
                    {
                        dif *= -1;
                        difString = " (+" + string.Format(multiDecFormatString, dif) + ")";
                    }
                }

                RenderText curDifCell = new RenderText(difString, defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[indx + 1, 11].RenderObject = curDifCell;

                // A non-empty record marker goes into the narrow column 12 next to the total.
                string recordString = multiEntry.GetRecordString();
                if (!string.IsNullOrEmpty(recordString))
                {
                    var curRecordCell = new RenderText(recordString, defaultfont, AlignHorzEnum.Center);
                    rt_Data.Cells[indx, 12].RenderObject = curRecordCell;
                }

            }
            else
            {
                rt_Data.Cells[indx, 11].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + multiEntry.GetDynamicState(untilEvent.Order).ToString()), boldFont, AlignHorzEnum.Center);
            }

            if (!string.IsNullOrEmpty(multiEntry.Comment))
            {
                // A comment replaces the gap text and takes two rows under the total.
                rt_Data.Cells[indx + 1, 11].SpanRows = 2;
                rt_Data.Cells[indx + 1, 11].RenderObject = new RenderText(multiEntry.Comment, defaultfont, AlignHorzEnum.Center);
            }

            // The detail rows for the sub-events start on row 1.
            indx++;

            // Without details, only the header row is filled; per-event results, wind and points
            // are skipped.
            if (WithoutDetails)
            {
                indx = indx + 1;
                return rt_Data;
            }

            bool anyWind = false;

            // If any sub-event measures wind, every event column gets an extra wind row so the
            // points rows line up across columns.
            List<SingleEntry> childEntries = multiEntry.GetOrderedChildren().ConvertAll(mp => mp.SingleEntry);
            anyWind = childEntries.Any(se => se.Round.Event.Wind);

            // Row layout under the header: result on row indx, wind on indx+1 when anyWind, then
            // single points, then, except for KiLa events, the running total.
            int extraLineForWind = anyWind ? 1 : 0;

            string val;
            // Columns 1 to untilEvent.Order+1 hold the sub-events with Order 0 to
            // untilEvent.Order, one column each.
            for (i = 0; i < this.untilEvent.Order + 1; i++)
            {
                SingleEntry multiEntryChild = null;


                // A child entry matches when it has a heat group and its event is the child
                // subevent with Order i. If no subevent has that Order, FirstOrDefault gives null
                // and reading Child throws, which leads to the catch below.
                try
                {
                    multiEntryChild = childEntries.Where((c) =>
                    {

                        if (c.HeatGroup == null) { return false; }

                        return c.Round.Event == round.Event.Children.Where((ec) => ec.Order == i).FirstOrDefault().Child;
                    }).FirstOrDefault();
                }
                catch (Exception)
                {
                    //On some events, we may not retrieve the Event Children for some reason. We try to rebuild it here.. 
                    if (round.Event != null && round.Event.Children != null && round.Event.Children.Count > 0)
                    {
                        // Renumbers the event's subevents 0, 1, 2… in collection order. This
                        // changes the stored Order values on the subevents themselves, not just
                        // for this printout.
                        int childOrder = 0;
                        foreach (Subevent a in round.Event.Children)
                        {
                            a.Order = childOrder;
                            childOrder++;
                        }
                    }

                    // The retry checks for a missing subevent before reading Child, so an
                    // unmatched index yields null instead of throwing.
                    try
                    {
                        multiEntryChild = childEntries.Where((c) =>
                        {
                            Subevent findSub = round.Event.Children.Where((ec) => ec.Order == i).FirstOrDefault();

                            if (findSub == null) { return false; }
                            if (c.HeatGroup == null) { return false; }

                            return c.Round.Event == findSub.Child;
                        }).FirstOrDefault();
                    }
                    catch (Exception multiex2)
                    {
                        throw new Exception("Unable to find MultiEvent Child: " + multiex2);


                    }

                }

                // Missing entries, entries without a heat group and heat groups not yet Finished
                // get blank cells in every row this layout uses. This keeps the block height the
                // same for every column.
                if (multiEntryChild == null || multiEntryChild.HeatGroup == null || multiEntryChild.HeatGroup.RoundSquadState < RoundState.Finished)
                {
                    this.rt_Data.Cells[indx, i + 1].RenderObject = new RenderText(" ", defaultfont, AlignHorzEnum.Center);
                    this.rt_Data.Cells[indx + 1, i + 1].RenderObject = new RenderText(" ", defaultfont, AlignHorzEnum.Center);

                    // A third row exists when there is a wind row or a running-total row. A fourth
                    // exists only when both are present.
                    if (anyWind || !isKIMultiEvent)
                    {
                        this.rt_Data.Cells[indx + 2, i + 1].RenderObject = new RenderText(" ", defaultfont, AlignHorzEnum.Center);
                    }
                    if (anyWind == true && isKIMultiEvent == false)
                    {
                        this.rt_Data.Cells[indx + 3, i + 1].RenderObject = new RenderText(" ", defaultfont, AlignHorzEnum.Center);
                    }
                }
                else
                {
                    if (multiEntryChild.HasFailState())
                    {
                        rt_Data.Cells[indx, i + 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:EntryState_" + multiEntryChild.State.ToString()), defaultfont, AlignHorzEnum.Center);
                        // Disqualified and did-not-start entries show only the state text. Their
                        // other rows are blanked, and the wind and points steps are skipped. Other
                        // failure states continue to wind and points.
                        if (multiEntryChild.State == EntryState.Dsq || multiEntryChild.State == EntryState.Dns)
                        {
                            this.rt_Data.Cells[indx + 1, i + 1].RenderObject = new RenderText(" ", defaultfont, AlignHorzEnum.Center);
                            if (anyWind || !isKIMultiEvent)
                            {
                                this.rt_Data.Cells[indx + 2, i + 1].RenderObject = new RenderText(" ", defaultfont, AlignHorzEnum.Center);
                            }
                            if (anyWind == true && isKIMultiEvent == false)
                            {
                                this.rt_Data.Cells[indx + 3, i + 1].RenderObject = new RenderText(" ", defaultfont, AlignHorzEnum.Center);
                            }
                            continue;
                        }
                    }
                    else
                    {
                        val = "";
                        // No submitted result leaves the cell empty. Submitted results without a
                        // best value get the localized "not marked" text.
                        if (multiEntryChild.AnyResultSubmitted)
                        {
                            if (multiEntryChild.Best == null)
                            {
                                val = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:not_marked");
                            }
                            else
                            {
                                val = multiEntryChild.Best.PrintString();
                            }
                        }

                        this.rt_Data.Cells[indx, i + 1].RenderObject = new RenderText(val, defaultfont, AlignHorzEnum.Center);
                    }

                    // Wind
                    if (multiEntryChild.Round.Event.Wind == true)
                    {
                        // For running events, the wind comes from the heat group: 1.2 gives
                        // "(+1.2)", -0.5 gives "(-0.5)" and 0 gives "(0.0)", formatted with one
                        // decimal. For other events, the wind of the best attempt is used.
                        if (norririo.resources.Helper.EventTypeHelper.isRun(multiEntryChild.Round.Event.Type))
                        {
                            val = "";
                            if (multiEntryChild.HeatGroup.Wind != null)
                            {
                                val = "(";

                                if (multiEntryChild.HeatGroup.Wind > 0)
                                {
                                    val = val + "+";
                                }

                                val = val + multiEntryChild.HeatGroup.Wind.Value.ToString("F1");
                                val = val + ")";
                            }

                            this.rt_Data.Cells[indx + 1, i + 1].RenderObject = new RenderText(val, defaultfont, AlignHorzEnum.Center);
                        }
                        else
                        {
                            // The converter's text is discarded when there is no best result or
                            // its value is negative; the cell is then left untouched.
                            val = (string)rvwc.Convert(multiEntryChild.Best, typeof(String), null, null);
                            if (multiEntryChild.Best == null || multiEntryChild.Best.Value < 0)
                            {
                                val = "";
                            }
                            if (!string.IsNullOrEmpty(val))
                            {
                                this.rt_Data.Cells[indx + 1, i + 1].RenderObject = new RenderText("(" + val + ")", defaultfont, AlignHorzEnum.Center);
                            }
                        }
                    }
                    else if (anyWind == true) // The Multi has some Wind Events. The single machts are not wind events. We add one empty row to match to the rest
                    {
                        // A blank is placed in the wind row so this column has the same height as
                        // the wind event columns.
                        rt_Data.Cells[indx + 1, i + 1].RenderObject = new RenderText(" ", defaultfont, AlignHorzEnum.Center);

                    }
                    // Points
                    double curSinglePoints = multiEntryChild.getMultiPoints(multiEntry, 100);
                    // Points for this single event go in the row after the result and optional
                    // wind row.
                    rt_Data.Cells[indx + extraLineForWind + 1, i + 1].RenderObject = new RenderText(String.Format(multiDecFormatString, curSinglePoints), defaultfont, AlignHorzEnum.Center);


                    if (!isKIMultiEvent)
                    {
                        string addString = "";
                        // Running total up to and including event i, from the combined entry. The
                        // first event column leaves this row empty.
                        if (i > 0)
                        {
                            double cSinglePoints = multiEntry.getMultiPoints(i);
                            addString = String.Format(multiDecFormatString, cSinglePoints);
                        }
                        rt_Data.Cells[indx + extraLineForWind + 2, i + 1].RenderObject = new RenderText(addString, defaultfont, AlignHorzEnum.Center);
                    }



                }
            }

            return rt_Data;
        }
    }
}
