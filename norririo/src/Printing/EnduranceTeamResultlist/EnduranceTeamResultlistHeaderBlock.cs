/*
 * Renders the heading of a team result list: a page header from HeaderFooterHelper followed by a
 * one-row label table whose columns 0, 4, 24, 29 and 33 line up with the cells filled by
 * EnduranceTeamResultlistContentBlock. When nothing would be listed, getContentBlock returns an
 * empty RenderArea, so no heading is printed.
 */
using C1.C1Preview;
using norririo.competition;
using norririo.resources.Printing;
using norririo.resources.Internationalization;

namespace norririo.Printing.EnduranceTeamResultlist
{
    public class EnduranceTeamResultlistHeaderBlock : BlockbasedPrintBlock
    {
        public EnduranceTeamResultlistHeaderBlock(AlternativeEvaluation ae, Round rd, Printings.PrintContainer lpc = null)
        {
            this.ae = ae;
            round = rd;
            Type = PrintBlockType.Header;
            PrintContainer = lpc;
        }

        public Round round { get; set; }
        public AlternativeEvaluation ae { get; set; }
        public Printings.PrintContainer PrintContainer { get; set; }

        public override RenderObject getContentBlock()
        {
            RenderArea ra = new RenderArea();
            // With a container, the emptiness check uses ae.SingleEntries and the header shows the
            // container evaluation's name. Without one, the teams are regenerated for the round
            // only to test whether any exist, and the header text is the localized continued
            // marker when Continue is set, otherwise empty.
            if (PrintContainer != null)
            {
                if (ae.SingleEntries.Count == 0)
                {
                    return ra;
                }
                ra.Children.Add(HeaderFooterHelper.getMultiTeamHeaderFinal(ae,PrintContainer.AlternativeEvaluation.Name));
            }
            else
            {
                if (ae.GenerateAeTeams(round).Count == 0)
                {
                    return ra;
                }
                ra.Children.Add(HeaderFooterHelper.getMultiTeamHeaderFinal(ae, Continue ? NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:continued"):""));
            }

            RenderTable rtTop = new RenderTable();
            rtTop.Name = "rttop";
            rtTop.StretchColumns = StretchTableEnum.StretchLast;
            rtTop.ColumnSizingMode = TableSizingModeEnum.ManualAutofit;
            rtTop.Width = new Unit(19, UnitTypeEnum.GridMM);
            rtTop.Clip = false;

            //Spaltenbreite

            for (int i = 0; i < 40; i++)
            {
                // Forty equal columns of 0.5 grid units; the spans below (2, 16, 4, 4, 4) group
                // them into the five labelled fields.
                rtTop.Cols[i].Width = new Unit(0.5, UnitTypeEnum.GridMM);
            }
            SetBorderLinings(rtTop.Rows[0]);
            rtTop.Cells[0, 0].RenderObject =
                new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:rank"), boldFont, AlignHorzEnum.Right);
            rtTop.Cells[0, 0].SpanCols = 2;
            rtTop.Cells[0, 4].RenderObject =
                new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:club"), boldFont);
            rtTop.Cells[0, 4].SpanCols = 16;
            rtTop.Cells[0, 24].RenderObject =
                new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:team"), boldFont, AlignHorzEnum.Center);
            rtTop.Cells[0, 24].SpanCols = 4;
            // The fourth label follows the content block's choice: points, centred, for rank-based
            // evaluations, otherwise result, right-aligned like the formatted times.
            if (ae.Calculation == Dradetra.Athletics.Enums.EvaluationCalculation.Rank)
            {
                rtTop.Cells[0, 29].RenderObject =
                    new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:points"), boldFont, AlignHorzEnum.Center);

            }
            else
            {
                rtTop.Cells[0, 29].RenderObject =
                    new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:result"), boldFont, AlignHorzEnum.Right);
            }

            rtTop.Cells[0, 29].SpanCols = 4;
            rtTop.Cells[0, 33].RenderObject =
                new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:difference"), boldFont, AlignHorzEnum.Right);
            rtTop.Cells[0, 33].SpanCols = 4;

            ra.Children.Add(rtTop);
            // SplitIfNeeded lets the area be split vertically when it does not fit.
            ra.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
            // A blank line in lineWithSpaceFont separates the labels from the first content line.
            ra.Children.Add(new RenderText(" ", lineWithSpaceFont));
            return ra;
        }
    }
}
