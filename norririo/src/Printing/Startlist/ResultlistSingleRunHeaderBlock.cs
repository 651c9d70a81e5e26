/*
 * Builds the header printed above the result rows of one heat group. It shows the heat-group and
 * wind heading and the round's qualification info, then one column-title row with the same
 * 20-column grid, spans and optional reaction-time and class columns as
 * ResultlistSingleRunContentRoundBlock. If the round has no real competing entries, the area is
 * returned empty and nothing is drawn.
 */
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Printing;
using norririo.Printing.Resultlist;

namespace norririo.Printing.Startlist
{
    public class ResultlistSingleRunHeaderBlock : BlockbasedPrintBlock
    {
        private readonly bool isChild;
        private readonly bool resolveCategories;

        public ResultlistSingleRunHeaderBlock(HeatGroup heatgroup, Printings.PrintContainer ptc, bool resolveCategories)
        {
            this.resolveCategories = resolveCategories;
            this.heatgroup = heatgroup;
            this.round = heatgroup.Round;
            this.PrintContainer = ptc;
            this.Class = ptc.Class;
            this.Type = PrintBlockType.Header;

            // Horizontal-jump events are printed in landscape; every other event type uses
            // portrait.
            if (this.round.Event.Type == Dradetra.Athletics.Enums.EventType.HorizontalJump)
            {
                this.Landscape = true;
            }
            else
            {
                this.Landscape = false;
            }
            this.Continue = false;
            this.isChild = ptc.IsChild;
        }

        public Round round { get; set; }

        public Class Class { get; set; }
        public HeatGroup heatgroup { get; set; }
        public Printings.PrintContainer PrintContainer { get; set; }

        public override RenderObject getContentBlock()
        {
            RenderArea ra = new RenderArea();


            // With no real competing entries, the empty area is returned before any heading or
            // title row is added.
            if (round.RealCompetingSingleEntries.Count == 0)
            {
                return ra;
            }

            ra.Children.Add(HeaderFooterHelper.getRoundHeaderHeatgroupWind(this.heatgroup, Class, Continue, this.isChild, this.resolveCategories));
            ra.Children.Add(HeaderFooterHelper.getRoundQualificationInfo(heatgroup.Round));

            //Header line
            RenderTable rt_top = new RenderTable();
            rt_top.Name = "rttop";
            rt_top.StretchColumns = StretchTableEnum.Columns;
            rt_top.ColumnSizingMode = TableSizingModeEnum.Ratio;
            rt_top.Width = new Unit(19, UnitTypeEnum.Document);
            rt_top.Clip = false;

            // Twenty equal ratio columns stretched over a width of 19 document units, the same
            // grid the content rows index into.
            for (int i = 0; i < 20; i++)
            {
                rt_top.Cols[i].Width = new Unit(1, UnitTypeEnum.Document);
            }
            PrintBlock.SetBorderLinings(rt_top.Rows[0]);

            // Null-safe check; a missing event or competition falls back to the national layout.
            bool isInternational = round?.Event?.Competition != null && round.Event.Competition.IsInternationalPrintout;
            base.SetAthleteEventFirstBaseLine(rt_top, round?.Event?.Competition.ToSelectedNationTextHeader(), PrintHelper.GetClubOrTeamHeaderText(round?.Event), isInternational);

            // Keep these spans in step with the content block. Here the international layout
            // changes column 11, as the content block and the round header do.
            if (round?.Event != null && round.Event.UseFalseStart && PrintContainer.PrintReactionTimes)
            {
                if (isInternational)
                {
                    rt_top.Cells[0, 11].SpanCols = 2;
                }
                else
                {
                    rt_top.Cells[0, 9].SpanCols = 4;
                }

                RenderText rt = new RenderText("w".Localize("printing:reaction_time_short"), PrintBlock.boldFont, AlignHorzEnum.Center);
                rt_top.Cells[0, 13].RenderObject = rt;
            }

            // Applied after the reaction-time narrowing, so with both options on the class gets
            // column 12 and the reaction time column 13, as in the content rows.
            if (PrintContainer.PrintClassColumn)
            {
                if (isInternational)
                {
                    rt_top.Cells[0, 11].SpanCols = 1;
                }
                else
                {
                    rt_top.Cells[0, 9].SpanCols = 3;
                }
                rt_top.Cells[0, 12].RenderObject = new RenderText("t".Localize("printing:pclass"), PrintBlock.boldFont, AlignHorzEnum.Right);
                rt_top.Cells[0, 12].RenderObject.Style.WordWrap = false;
            }

            //Result
            string resultField = "";

            // The title for columns 18-19 is built from the qualification flag (not shown in the
            // last round) and points. With both, the two texts are joined by "/", which matches
            // the "Q/850" style of the content cell.
            if (round.Event.LastRound != round)
            {
                resultField += "t".Localize("printing:qualification_flag");
                if (PrintContainer.printPoints)
                {
                    resultField += "/";
                }
            }
            if (PrintContainer.printPoints)
            {
                resultField += "t".Localize("printing:points");
            }
            rt_top.Cells[0, 18].RenderObject = new RenderText(resultField + "", PrintBlock.boldFont, AlignHorzEnum.Center);
            rt_top.Cells[0, 18].RenderObject.Style.Spacing = PrintBlock.lastColRightOffset;
            rt_top.Cells[0, 18].SpanCols = 2;

            // Tries
            ResultListHelper.FillTriesHeaderIfApplicable(rt_top, this.round, PrintContainer);

            ra.Children.Add(rt_top);
            // Never splitting keeps the heading and column titles together on one page.
            ra.SplitVertBehavior = SplitBehaviorEnum.Never;
            return ra;
        }
    }
}
