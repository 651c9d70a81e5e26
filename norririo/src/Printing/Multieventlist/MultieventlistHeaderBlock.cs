/*
 * Builds the header of a multi-event result list: a heading from HeaderFooterHelper and a bordered
 * caption table. An optional second row of the table names each sub-event. The heading is passed
 * the order of the last counted sub-event when the list stops before the final one, and -1
 * otherwise. When a print container is given, its alternative evaluation name is added to the
 * heading and its alternative entries decide whether anything is printed. Rounds without multi
 * entries yield an empty area.
 */
using System;
using System.Linq;
using C1.C1Preview;
using norririo.competition.Helper;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using norririo.UI;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.Multieventlist
{
    /// <summary>
    /// Header block for Results or starting lists for multi events
    /// </summary>
    public class MultieventlistHeaderBlock : BlockbasedPrintBlock
    {
        private PrintOptions _options;

        /// <summary>
        /// The class and print container are optional. A null class makes the heading be requested
        /// without class mode. Continue is reset so the heading is not marked as a continuation.
        /// </summary>
        public MultieventlistHeaderBlock(norririo.competition.Round round, norririo.competition.Subevent untilEvent, SquadItem squad, PrintOptions options, norririo.competition.Class cls = null,Printings.PrintContainer lpc = null)
        {
            _options = options;
            Class = cls;
            this.round = round;
            this.untilEvent = untilEvent;
            this.squad = squad;
            this.Type = PrintBlockType.Header;
            this.Continue = false;
            Lpc = lpc;
        }

        public Printings.PrintContainer Lpc { get; set; }
        public norririo.competition.Round round { get; set; }
        public norririo.competition.Subevent untilEvent { get; set; }
        public SquadItem squad { get; set; }
        public norririo.competition.Class Class { get; set; }



        public override RenderObject getContentBlock()
        {
            var ro = new RenderArea();
            //if there are no multi entries, do not print a page

            if (round.MultiEntries.Count == 0)
            {
                return ro;
            }
            // With a container, an empty alternative-evaluation entry list also suppresses the
            // header, even when the round itself has multi entries.
            if (Lpc != null)
            {
                if (Lpc.AlternativeEvaluationMultiEntries.Count() == 0)
                {
                    return ro;
                }
            }
            bool usingClass = false;
            if (Class != null)
            {
                usingClass = true;
            }
            // The sub-event with the highest Order is taken as the final one; Last throws if the
            // event has no children.
            var lastEvent = round.Event.Children.OrderBy(e => e.Order).Last();
            // A stop event before the final one means intermediate standings, so the heading gets
            // both orders. Otherwise -1, -1 is passed, including when untilEvent is the final
            // event itself.
            if (untilEvent != null && untilEvent != lastEvent)
            {
                if (Lpc != null)
                {
                    ro.Children.Add(HeaderFooterHelper.getMultiHeaderFinal(round, squad, Class, untilEvent.Order, lastEvent.Order, Continue, usingClass, _options.ResolveCategories, Lpc.AlternativeEvaluation?.Name));
                }
                else
                {
                    ro.Children.Add(HeaderFooterHelper.getMultiHeaderFinal(round, squad, Class, untilEvent.Order, lastEvent.Order, Continue, usingClass, _options.ResolveCategories));
                }
            }
            else
            {
                if (Lpc != null)
                {
                    ro.Children.Add(HeaderFooterHelper.getMultiHeaderFinal(round, squad, Class, -1, -1, Continue, usingClass, _options.ResolveCategories, Lpc.AlternativeEvaluation?.Name));
                }
                else
                {
                    ro.Children.Add(HeaderFooterHelper.getMultiHeaderFinal(round, squad, Class, -1, -1, Continue, usingClass, _options.ResolveCategories));
                }
            }

            // Column plan: 0 rank, 1–10 at 1.3 cm each for personal data in the caption row and
            // one sub-event label per column in the detail row, 11 points, 12 a narrow column left
            // without content here.
            var table = new RenderTable();
            table.Name = "rttop";
            table.Cols[0].Width = new Unit(1, UnitTypeEnum.Cm);
            table.Cols[1].Width = new Unit(1.3, UnitTypeEnum.Cm);
            table.Cols[2].Width = new Unit(1.3, UnitTypeEnum.Cm);
            table.Cols[3].Width = new Unit(1.3, UnitTypeEnum.Cm);
            table.Cols[4].Width = new Unit(1.3, UnitTypeEnum.Cm);
            table.Cols[5].Width = new Unit(1.3, UnitTypeEnum.Cm);
            table.Cols[6].Width = new Unit(1.3, UnitTypeEnum.Cm);
            table.Cols[7].Width = new Unit(1.3, UnitTypeEnum.Cm);
            table.Cols[8].Width = new Unit(1.3, UnitTypeEnum.Cm);
            table.Cols[9].Width = new Unit(1.3, UnitTypeEnum.Cm);
            table.Cols[10].Width = new Unit(1.3, UnitTypeEnum.Cm);
            table.Cols[11].Width = new Unit(2, UnitTypeEnum.Cm);
            table.Cols[12].Width = new Unit(0.5, UnitTypeEnum.Cm);
            // The second row is only bordered when sub-event details are printed, matching the
            // loop further down.
            PrintBlock.SetBorderLinings(table.Rows[0]);
            if (!_options.WithoutDetails)
            {
                PrintBlock.SetBorderLinings(table.Rows[1]);
            }

            table.Cells[0, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:rank", null, null), PrintBlock.boldFont, AlignHorzEnum.Center);
            table.Cells[0, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:bib", null, null), PrintBlock.boldFont, AlignHorzEnum.Center);
            table.Cells[0, 2].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"), PrintBlock.boldFont);
            // The name caption covers columns 2–4.
            table.Cells[0, 2].SpanCols = 3;
            // International printouts show date of birth or year across columns 5–6 and nation in
            // 7, with no club or class caption. National printouts use year 5, nation 6, and
            // club/team from 7 onward.
            if (round.Event.Competition.IsInternationalPrintout)
            {

                table.Cells[0, 5].RenderObject = new RenderText(PrintHelper.GetDateOfBirthOrYearHeaderText(round.Event), PrintBlock.boldFont, AlignHorzEnum.Center);
                table.Cells[0, 5].SpanCols = 2;
                table.Cells[0, 7].RenderObject = new RenderText(round?.Event?.Competition.ToSelectedNationTextHeader(), PrintBlock.boldFont, AlignHorzEnum.Center);
                table.Cells[0, 7].SpanCols = 1;
            }
            else
            {
                table.Cells[0, 5].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:year_of_birth_short"), PrintBlock.boldFont, AlignHorzEnum.Center);
                table.Cells[0, 6].RenderObject = new RenderText(round?.Event?.Competition.ToSelectedNationTextHeader(), PrintBlock.boldFont, AlignHorzEnum.Center);
                table.Cells[0, 7].RenderObject = new RenderText(PrintHelper.GetClubOrTeamHeaderText(round?.Event), PrintBlock.boldFont);
                // Club/team spans 7–8 so the class caption fits in 9. Without a class column it
                // spans 7–9.
                if (_options.ClassColumn)
                {
                    table.Cells[0, 7].SpanCols = 2;
                    table.Cells[0, 9].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass"), PrintBlock.boldFont);
                }
                else
                {
                    table.Cells[0, 7].SpanCols = 3;
                }
            }
            var pType = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:points");
            // Performance-oriented points tables get the performance caption instead of points.
            // The null-conditional chain passes a possibly null table to IsPerformanceOriented.
            if ((round?.Event?.PointsTable).IsPerformanceOriented())
            {
                pType = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:performance");
            }
            table.Cells[0, 11].RenderObject = new RenderText(pType, PrintBlock.boldFont, AlignHorzEnum.Center);
            // Sub-event labels start in column 1, under the bib caption, not under rank.
            int i = 1;
            var lastChild = round.Event.Children.Count;
            //The last Index on which we break is one higher the the order of the event which should be the last one
            //e.g. for WT50km, the round is printed like a 30km Walk
            //this event has an order of 3, so we break once i = 4
            if (untilEvent != null)
            {
                // For example, an untilEvent with Order 3 gives lastChild 4. Without untilEvent, a
                // round with 10 sub-events gives lastChild 10.
                lastChild = untilEvent.Order + 1;
            }
            if (!_options.WithoutDetails)
            {
                // Sub-events are visited by Order. The label is written before the stop check, so
                // the column equal to lastChild is still filled: with lastChild 4, columns 1, 2, 3
                // and 4 get labels.
                foreach (var subEvent in round.Event.Children.OrderBy(e => e.Order))
                {
                    // The event code info replaces the short name whenever it is not blank.
                    string resultText = subEvent.Child.Short;
                    if (!string.IsNullOrWhiteSpace(subEvent.Child.EventCodeInfo))
                    {
                        resultText = subEvent.Child.EventCodeInfo;
                    }
                    table.Cells[1, i].RenderObject = new RenderText(resultText, PrintBlock.defaultfont, AlignHorzEnum.Center);
                    if (i == lastChild)
                    {
                        break;
                    }

                    i++;
                }
            }

            ro.Children.Add(table);
            // A 1 mm gap separates the header from the content that follows.
            var empty = new RenderEmpty(new Unit(1, UnitTypeEnum.Mm));
            ro.Children.Add(empty);
            ro.SplitVertBehavior = SplitBehaviorEnum.DefaultWhilePrinting;

            return ro;
        }
    }
}
