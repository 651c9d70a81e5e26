/*
 * Builds the header row and the totals row of a club fee overview printout as C1 preview render
 * objects. FeelistOverviewHeaderBlock writes the column captions and FeelistOverviewSumBlock
 * writes the grand totals over all given clubs. Both lay out the same column grid, so their width
 * code must be changed together or the totals will no longer sit under their captions. Two
 * switches shape the grid: PrintOptions.PrintRegion adds a narrow region code column, and a
 * non-empty Competition.FeeItems adds an extras column before the sum. Amounts come from each
 * competitor's getFee and getExtraFeeList, filtered by the chosen FeePaymentState.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.Feelist
{
    /// <summary>
    /// Header block for the fee overview, marked as PrintBlockType.Header; its column grid mirrors
    /// FeelistOverviewSumBlock below.
    /// </summary>
    public class FeelistOverviewHeaderBlock : BlockbasedPrintBlock
    {
        /// <summary>
        /// Read only for its FeeItems, which decides whether the extras column appears.
        /// </summary>
        private Competition competition;

        public FeelistOverviewHeaderBlock(Competition comp, PrintOptions options)
        {
            Type = PrintBlockType.Header;
            Options = options;
            PrintRegion = options.PrintRegion;
            this.competition = comp;
        }

        /// <summary>
        /// Copied from options.PrintRegion in the constructor, so later changes to Options do not
        /// change this value.
        /// </summary>
        public bool PrintRegion { get; set; }

        public PrintOptions Options { get; set; }

        /// <summary>
        /// Builds one caption row plus a 4 mm spacer, wrapped in an area that is not allowed to
        /// split vertically, so the captions and the spacer stay on the same page.
        /// </summary>
        public override RenderObject getContentBlock()
        {
            RenderArea a = new RenderArea();
            RenderTable aTable = new RenderTable();
            aTable.Name = "rttop";

            // Column 0 holds the club at 3 cm; columns 2 to 7 form three pairs of 1.3 cm + 1.8 cm
            // = 3.1 cm for singles, relays and teams, because each caption below spans one pair.
            aTable.Cols[0].Width = new Unit(3, UnitTypeEnum.Cm);
            var ClubRegionCodeWidth = 1.8;
            var StartSingleWidth = 1.3;
            var StartTeamWidth = 2.0;
            // With a region column the sum column shrinks from 2.0 cm to 1.7 cm, while the other
            // two widths keep their default values; column 1 is only given a width in this case.
            if (PrintRegion)
            {
                ClubRegionCodeWidth = 1.8;
                StartSingleWidth = 1.3;
                StartTeamWidth = 1.7;
                aTable.Cols[1].Width = new Unit(0.9, UnitTypeEnum.Cm);
            }
            aTable.Cols[2].Width = new Unit(StartSingleWidth, UnitTypeEnum.Cm);
            aTable.Cols[3].Width = new Unit(ClubRegionCodeWidth, UnitTypeEnum.Cm);
            aTable.Cols[4].Width = new Unit(StartSingleWidth, UnitTypeEnum.Cm);
            aTable.Cols[5].Width = new Unit(ClubRegionCodeWidth, UnitTypeEnum.Cm);
            aTable.Cols[6].Width = new Unit(StartSingleWidth, UnitTypeEnum.Cm);
            aTable.Cols[7].Width = new Unit(ClubRegionCodeWidth, UnitTypeEnum.Cm);
            // With fee items, column 8 is a 0.1 cm gap, 9 holds extras, 10 the sum and 11 a 0.5 cm
            // margin; without them the sum moves to column 8 and the margin to 9.
            if (this.competition.FeeItems.Any())
            {
                aTable.Cols[8].Width = new Unit(0.1, UnitTypeEnum.Cm);
                aTable.Cols[9].Width = new Unit(ClubRegionCodeWidth, UnitTypeEnum.Cm);
                aTable.Cols[10].Width = new Unit(StartTeamWidth, UnitTypeEnum.Cm);
                aTable.Cols[11].Width = new Unit(0.5, UnitTypeEnum.Cm);
            }
            else
            {
                aTable.Cols[8].Width = new Unit(StartTeamWidth, UnitTypeEnum.Cm);
                aTable.Cols[9].Width = new Unit(0.5, UnitTypeEnum.Cm);
            }

            PrintBlock.SetBorderLinings(aTable.Rows[0]);
            aTable.Cells[0, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:club"), PrintBlock.boldFont, AlignHorzEnum.Left);

            if (PrintRegion)
            {
                aTable.Cells[0, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:clubRegionCode_short"), PrintBlock.boldFont, AlignHorzEnum.Center);
            }
            aTable.Cells[0, 2].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts_single"), PrintBlock.boldFont, AlignHorzEnum.Center);
            // Joining columns 2 and 3 lets the caption cover the amount pair sized above; relays
            // and teams do the same at 4 and 6.
            aTable.Cells[0, 2].SpanCols = 2;

            aTable.Cells[0, 4].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts_relay"), PrintBlock.boldFont, AlignHorzEnum.Center);
            aTable.Cells[0, 4].SpanCols = 2;
            aTable.Cells[0, 6].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts_team"), PrintBlock.boldFont, AlignHorzEnum.Center);
            aTable.Cells[0, 6].SpanCols = 2;

            // The sum caption's column must match the one FeelistOverviewSumBlock writes
            // overallSum into: 10 with fee items, 8 without.
            if (this.competition.FeeItems.Any())
            {
                aTable.Cells[0, 9].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:extras"), PrintBlock.boldFont, AlignHorzEnum.Center);
                aTable.Cells[0, 10].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:sum"), PrintBlock.boldFont, AlignHorzEnum.Right);
            }
            else
            {
                aTable.Cells[0, 8].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:sum"), PrintBlock.boldFont, AlignHorzEnum.Right);
            }

            a.Children.Add(aTable);
            // Leaves a 4 mm blank gap below the captions.
            RenderEmpty emptyRenderObj = new RenderEmpty(new Unit(4, UnitTypeEnum.Mm));
            a.Children.Add(emptyRenderObj);
            a.SplitVertBehavior = SplitBehaviorEnum.Never;
            return a;
        }
    }

    /// <summary>
    /// Totals row for the fee overview: it adds up the fees of every competitor of every given club
    /// and prints one bold row on the header's grid.
    /// </summary>
    public class FeelistOverviewSumBlock : BlockbasedPrintBlock
    {
        /// <summary>
        /// Clubs whose competitors are totalled; an empty list gives 0.00 in every cell.
        /// </summary>
        private readonly List<Club> clubs;
        private readonly Competition competition;

        public FeelistOverviewSumBlock(List<Club> clubs, Competition comp, PrintOptions options)
        {
            this.clubs = clubs;
            Type = PrintBlockType.Content;
            PrintRegion = options.PrintRegion;
            Options = options;
            this.competition = comp;
        }

        public bool PrintRegion { get; set; }

        public PrintOptions Options { get; set; }

        /// <summary>
        /// Repeats the header's column widths exactly, then computes the four category totals and
        /// writes them all into row 0.
        /// </summary>
        public override RenderObject getContentBlock()
        {
            RenderArea ra = new RenderArea();
            int row = 0;
            RenderTable table = new RenderTable();
            ra.Children.Add(table);
            table.Cols[0].Width = new Unit(3, UnitTypeEnum.Cm);
            var ClubRegionCodeWidth = 1.8;
            var StartSingleWidth = 1.3;
            var StartTeamWidth = 2.0;
            if (PrintRegion)
            {
                ClubRegionCodeWidth = 1.8;
                StartSingleWidth = 1.3;
                StartTeamWidth = 1.7;
                table.Cols[1].Width = new Unit(0.9, UnitTypeEnum.Cm);
            }
            table.Cols[2].Width = new Unit(StartSingleWidth, UnitTypeEnum.Cm);
            table.Cols[3].Width = new Unit(ClubRegionCodeWidth, UnitTypeEnum.Cm);
            table.Cols[4].Width = new Unit(StartSingleWidth, UnitTypeEnum.Cm);
            table.Cols[5].Width = new Unit(ClubRegionCodeWidth, UnitTypeEnum.Cm);
            table.Cols[6].Width = new Unit(StartSingleWidth, UnitTypeEnum.Cm);
            table.Cols[7].Width = new Unit(ClubRegionCodeWidth, UnitTypeEnum.Cm);
            if (this.competition.FeeItems.Any())
            {
                table.Cols[8].Width = new Unit(0.1, UnitTypeEnum.Cm);
                table.Cols[9].Width = new Unit(ClubRegionCodeWidth, UnitTypeEnum.Cm);
                table.Cols[10].Width = new Unit(StartTeamWidth, UnitTypeEnum.Cm);
                table.Cols[11].Width = new Unit(0.5, UnitTypeEnum.Cm);
            }
            else
            {
                table.Cols[8].Width = new Unit(StartTeamWidth, UnitTypeEnum.Cm);
                table.Cols[9].Width = new Unit(0.5, UnitTypeEnum.Cm);
            }

            // The thin top line separates the totals from the rows printed above it.
            table.Rows[row].Style.Borders.Top = PrintBlock.thinLine;
            // Each category total is the sum of getFee over competitors of that CompetitorType,
            // using the payment state from Options; for example, two clubs with single fees of 10
            // and 15 give 25.
            decimal sumSinglesFee = clubs.Sum(c => c.Competitors.Where(co => co.Type == CompetitorType.Single).Sum(oc => oc.getFee(Options.FeePaymentState)));
            decimal sumRelaysFee = clubs.Sum(c => c.Competitors.Where(co => co.Type == CompetitorType.Relay).Sum(oc => oc.getFee(Options.FeePaymentState)));
            decimal sumTeamsFee = clubs.Sum(c => c.Competitors.Where(co => co.Type == CompetitorType.Team).Sum(oc=> oc.getFee(Options.FeePaymentState)));
            // Extras are summed over all competitors of any type, from the values in each
            // competitor's extra fee list.
            decimal sumExtrasFee = clubs.Sum(c => c.Competitors.Sum(oc => oc.getExtraFeeList(Options.FeePaymentState).Sum(f => f.Value)));
            // overallSum includes extras even when there are no fee items and no extras column is
            // printed; singles 10, relays 20, teams 0 and extras 5 give 35.
            decimal overallSum = sumSinglesFee + sumRelaysFee + sumTeamsFee + sumExtrasFee;
            table.Cells[row, 2].SpanCols = 2;
            // Amounts are shown with two decimals and a localized currency symbol, so 25 becomes
            // "25.00 " followed by the symbol; the decimal separator follows the current culture.
            table.Cells[row, 2].RenderObject = new RenderText(sumSinglesFee.ToString("F2")+ " " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), PrintBlock.boldFont, AlignHorzEnum.Right);
            table.Cells[row, 4].SpanCols = 2;
            table.Cells[row, 4].RenderObject = new RenderText(sumRelaysFee.ToString("F2") + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), PrintBlock.boldFont, AlignHorzEnum.Right);
            table.Cells[row, 6].SpanCols = 2;
            table.Cells[row, 6].RenderObject = new RenderText(sumTeamsFee.ToString("F2") + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), PrintBlock.boldFont, AlignHorzEnum.Right);
            // Uses the same column choice as the header: the overall total goes to column 10 with
            // fee items, otherwise to column 8.
            if (this.competition.FeeItems.Any())
            {
                table.Cells[row, 9].RenderObject = new RenderText(sumExtrasFee.ToString("F2") + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), PrintBlock.boldFont, AlignHorzEnum.Right);
                table.Cells[row, 10].RenderObject = new RenderText(overallSum.ToString("F2") + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), PrintBlock.boldFont, AlignHorzEnum.Right);
                
            }
            else
            {
                table.Cells[row, 8].RenderObject = new RenderText(overallSum.ToString("F2") + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:currencysymbol"), PrintBlock.boldFont, AlignHorzEnum.Right);
            }

            return ra;
        }
    }
}
