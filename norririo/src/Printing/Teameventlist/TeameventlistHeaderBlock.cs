/*
 * Builds the heading of a team event list: a multi-event title from HeaderFooterHelper, followed
 * by a table of column titles. The table uses the same eight widths as the content rows so the
 * titles line up with the data. It has one title row, plus a second row of detail titles unless
 * WithoutDetails is set. When the round has no team entries an empty area is returned. The
 * finished area is never split across pages.
 */
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Printing;
using C1.C1Preview;
using WPFLocalizeExtension.Extensions;
using norririo.resources.Internationalization;
using System;
using System.Linq;

namespace norririo.Printing.Teameventlist
{
    public class TeameventlistHeaderBlock : BlockbasedPrintBlock
    {

        public Round round { get; set; }
        public Subevent untilEvent { get; set; }

        public AlternativeEvaluation AlternativeEvaluation { get; set; }

        public bool WithoutDetails { get; set; }

        public TeameventlistHeaderBlock(Round round, Subevent untilEvent, bool withoutDetails = false, AlternativeEvaluation altEval = null)
        {
            this.round = round;
            this.untilEvent = untilEvent;
            Type = PrintBlockType.Header;
            // Continue is always false here and is passed on to the title helper.
            Continue = false;
            AlternativeEvaluation = altEval;
            WithoutDetails = withoutDetails;
        }

        public override RenderObject getContentBlock()
        {
            RenderArea area = new RenderArea();

            if (round.MultiEntries.Count == 0)
            {
                return area;
            }

            // The last child event by Order decides whether the list is partial; Last throws when
            // the event has no children.
            var lastevent = round.Event.Children.OrderBy(e => e.Order).Last();

            // A partial list passes untilEvent's order and the last order, e.g. 5 and 10; a
            // complete one passes -1 for both. In both cases the alternative evaluation's name is
            // passed when one is set, otherwise null.
            if (untilEvent != lastevent)
            {
                if (AlternativeEvaluation != null)
                {
                    area.Children.Add(HeaderFooterHelper.getMultiHeaderFinal(round, null, null, untilEvent.Order, lastevent.Order, Continue, false, true, AlternativeEvaluation.Name));
                }
                else
                {
                    area.Children.Add(HeaderFooterHelper.getMultiHeaderFinal(round, null, null, untilEvent.Order, lastevent.Order, Continue, false, true, null));
                }
            }
            else
            {
                if (AlternativeEvaluation != null)
                {
                    area.Children.Add(HeaderFooterHelper.getMultiHeaderFinal(round, null, null, -1, -1, Continue, false, true, AlternativeEvaluation.Name));
                }
                else
                {
                    area.Children.Add(HeaderFooterHelper.getMultiHeaderFinal(round, null, null, -1, -1, Continue, false, true, null));
                }
            }

            RenderTable rt = new RenderTable();

            rt.Name = "rttop";

            rt.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[1].Width = new Unit(3, UnitTypeEnum.Cm);
            rt.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[3].Width = new Unit(3, UnitTypeEnum.Cm);
            rt.Cols[4].Width = new Unit(1, UnitTypeEnum.Cm);
            rt.Cols[5].Width = new Unit(1, UnitTypeEnum.Cm);
            rt.Cols[6].Width = new Unit(2, UnitTypeEnum.Cm);
            rt.Cols[7].Width = new Unit(3, UnitTypeEnum.Cm);

            // Row 1 gets borders only with details, because only then does it hold titles.
            PrintBlock.SetBorderLinings(rt.Rows[0]);
            if (!WithoutDetails) PrintBlock.SetBorderLinings(rt.Rows[1]);

            rt.Cells[0, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:rank"), PrintBlock.boldFont, AlignHorzEnum.Center);
            rt.Cells[0, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"), PrintBlock.boldFont, AlignHorzEnum.Left);

            string pp = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:points");
            // With a performance-oriented table the points title becomes "performance", and column
            // 6 is left blank, because the content block then prints the result in column 7.
            bool show = true;
            if (PointTableHelper.IsPerformanceOriented(round?.Event?.PointsTable))
            {
                pp = NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:performance");
                show = false;
            }

            rt.Cells[0, 7].RenderObject = new RenderText(pp, PrintBlock.boldFont, AlignHorzEnum.Center);

            if (!WithoutDetails)
            {
                rt.Cells[1, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pevent"), PrintBlock.defaultfont);
                rt.Cells[1, 2].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:bib"), PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt.Cells[1, 3].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"), PrintBlock.defaultfont, AlignHorzEnum.Left);
                rt.Cells[1, 4].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:year"), PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt.Cells[1, 5].RenderObject = new RenderText(round?.Event != null ? PrintHelper.ToSelectedNationTextHeader(round.Event.Competition) : null, PrintBlock.defaultfont, AlignHorzEnum.Center);

                if (show)
                {
                    rt.Cells[1, 6].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:result"), PrintBlock.defaultfont, AlignHorzEnum.Right);
                    rt.Cells[1, 7].RenderObject = new RenderText(pp, PrintBlock.defaultfont, AlignHorzEnum.Center);
                }
                else
                {
                    rt.Cells[1, 6].RenderObject = new RenderText(" ", PrintBlock.defaultfont, AlignHorzEnum.Right);
                    rt.Cells[1, 7].RenderObject = new RenderText(pp, PrintBlock.defaultfont, AlignHorzEnum.Center);
                }
            }
            area.Children.Add(rt);

            // A one-pixel empty object follows the table as a spacer.
            var emptyRender = new RenderEmpty(new Unit(1, UnitTypeEnum.Pixel));

            area.Children.Add(emptyRender);
            area.SplitVertBehavior = SplitBehaviorEnum.Never;
            return area;
        }
    }
}
