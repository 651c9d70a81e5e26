/*
 * Prints a club's fee summary: starts and fee totals for single athletes, relays and teams, then a
 * grand total and a signature line. The constructor orders the club's competitors once, by numeric
 * bib or by name, and the layout call sums fees over that list by competitor type. The block is
 * all-or-nothing. getContentWithHeight draws it only when at least 50 units of height are offered,
 * then marks it printed, so Height drops from 50 to 0 and the block is not placed again.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xaml;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.Startlist
{
    public class FeelistContentClubSummaryBlock : PrintBlock
    {
        private readonly List<Competitor> orderedCompetitors;
        private bool printed;

        /// <summary>
        /// Any sorting other than Bib falls back to ordering by name.
        /// </summary>
        public FeelistContentClubSummaryBlock(Club club, CompetitorSorting cs)
        {
            Club = club;
            CompetitorSorting = cs;
            this.lastindex = 0;
            if (cs == CompetitorSorting.Bib)
            {
                this.orderedCompetitors = this.Club.Competitors.OrderBy(c => c.NumericBib).ToList();
            }
            else
            {
                this.orderedCompetitors = this.Club.Competitors.OrderBy(c => c.Name).ToList();
            }
            this.LineHeight = PrintBlock.normalLineHeight;
            this.Type = PrintBlockType.Content;
        }

        public Club Club { get; set; }

        public int lastindex { get; set; }

        public CompetitorSorting CompetitorSorting { get; set; }

        public override RenderArea getContentWithHeight(double height)
        {
            RenderArea ra = new RenderArea();
            // Too little room yields an empty area without setting printed, so Height keeps
            // reporting 50 and the whole summary can be placed later in one piece.
            if (height < 50)
            {
                return ra;
            }
            RenderTable rt = new RenderTable();
            // The column widths add up to 17.8 cm, the table width set here.
            rt.Width = new Unit(17.8d, UnitTypeEnum.Cm);
            rt.Cols[0].Width = new Unit(1.8d, UnitTypeEnum.Cm);
            rt.Cols[1].Width = new Unit(8d, UnitTypeEnum.Cm);
            rt.Cols[2].Width = new Unit(5d, UnitTypeEnum.Cm);
            rt.Cols[3].Width = new Unit(3d, UnitTypeEnum.Cm);

            rt.Name = "rtData";
            rt.BreakAfter = BreakEnum.None;
            // ind is the running row number; each ++ind moves on to the next row of the summary.
            int ind = 0;        
            // Single-space text rows act as vertical spacers, their height set by the font used.
            rt.Cells[ind, 0].RenderObject = new RenderText(" ", PrintBlock.spaceFont, AlignHorzEnum.Left);
            ++ind;
            rt.Cells[ind, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:sum"), PrintBlock.boldFont, AlignHorzEnum.Left);
            rt.Cells[ind, 0].SpanCols = 3;
            ++ind;
            rt.Cells[ind, 0].RenderObject = new RenderText(" ", PrintBlock.spaceFont, AlignHorzEnum.Left);
            ++ind;
            rt.Cells[ind, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:athletes"), PrintBlock.defaultfont, AlignHorzEnum.Left);
            // Each type row shows the FeeStartsCount sum with the IncreasedFeeStartsCount sum in
            // brackets: 7 and 2 print as ": 7 (2 " followed by the increased caption and ")".
            int fees = this.orderedCompetitors.Where(oc => oc.Type == CompetitorType.Single).Sum(oc => oc.FeeStartsCount());
            int increasedFees = this.orderedCompetitors.Where(oc => oc.Type == CompetitorType.Single).Sum(oc => oc.IncreasedFeeStartsCount());
            rt.Cells[ind, 2].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts") + ": " + fees + " (" + increasedFees + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:increased") + ")", PrintBlock.defaultfont, AlignHorzEnum.Left);
            // Fees are summed as doubles and printed with two decimals and a euro sign, so 12.5
            // appears as 12.50 in the current number format.
            double indFeeSum = this.orderedCompetitors.Where(oc => oc.Type == CompetitorType.Single).Sum(oc => oc.getFee());
            rt.Cells[ind, 3].RenderObject = new RenderText(indFeeSum.ToString("F2") + " €", PrintBlock.defaultfont, AlignHorzEnum.Left);
            ++ind;
            rt.Cells[ind, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:relays"), PrintBlock.defaultfont, AlignHorzEnum.Left);
            int relFees = this.orderedCompetitors.Where(oc => oc.Type == CompetitorType.Relay).Sum(oc => oc.FeeStartsCount());
            // increasedFees is reused for each type; the grand total row shows only starts and
            // fees, not increased counts.
            increasedFees = this.orderedCompetitors.Where(oc => oc.Type == CompetitorType.Relay).Sum(oc => oc.IncreasedFeeStartsCount());
            rt.Cells[ind, 2].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts") + ": " + relFees + " (" + increasedFees + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:increased") + ")", PrintBlock.defaultfont, AlignHorzEnum.Left);
            double relFeeSum = this.orderedCompetitors.Where(oc => oc.Type == CompetitorType.Relay).Sum(oc => oc.getFee());
            rt.Cells[ind, 3].RenderObject = new RenderText(relFeeSum.ToString("F2") + " €", PrintBlock.defaultfont, AlignHorzEnum.Left);
            ++ind;
            rt.Cells[ind, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:teams"), PrintBlock.defaultfont, AlignHorzEnum.Left);
            int teamFees = this.orderedCompetitors.Where(oc => oc.Type == CompetitorType.Team).Sum(oc => oc.FeeStartsCount());
            increasedFees = this.orderedCompetitors.Where(oc => oc.Type == CompetitorType.Team).Sum(oc => oc.IncreasedFeeStartsCount());
            rt.Cells[ind, 2].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts") + ": " + teamFees + " (" + increasedFees + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:increased") + ")", PrintBlock.defaultfont, AlignHorzEnum.Left);
            double teamFeeSum = this.orderedCompetitors.Where(oc => oc.Type == CompetitorType.Team).Sum(oc => oc.getFee());
            rt.Cells[ind, 3].RenderObject = new RenderText(teamFeeSum.ToString("F2") + " €", PrintBlock.defaultfont, AlignHorzEnum.Left);
            // A thin rule under the team row separates the three type rows from the total.
            rt.Rows[ind].Style.Borders.Bottom = thinLine;
            ++ind;
            rt.Cells[ind, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:sum") + ":", PrintBlock.defaultfont, AlignHorzEnum.Left);
            // The totals add only the Single, Relay and Team sums, so competitors of any other
            // type count nowhere.
            rt.Cells[ind, 2].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts") + ": " + (fees + relFees + teamFees), PrintBlock.defaultfont, AlignHorzEnum.Left);
            rt.Cells[ind, 3].RenderObject = new RenderText((indFeeSum + relFeeSum + teamFeeSum).ToString("F2") + " €", PrintBlock.defaultfont, AlignHorzEnum.Left);
            // A 2-point black rule closes the total row.
            rt.Rows[ind].Style.Borders.Bottom = new LineDef(new Unit(2, UnitTypeEnum.Point), System.Windows.Media.Colors.Black);
            ++ind;
            // A spacer row in the big bold font leaves room above the signature line.
            rt.Cells[ind, 0].RenderObject = new RenderText(" ", PrintBlock.bigBoldFont, AlignHorzEnum.Left);
            ++ind;
            rt.Cells[ind, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:signature") + ":_________________", PrintBlock.boldFont10, AlignHorzEnum.Left);
            // Spanning all four columns lets the signature text use the full 17.8 cm width.
            rt.Cells[ind, 0].SpanCols = 4;
            // Set only here, after the full layout, so the block prints once.
            this.printed = true;
            ra.Children.Add(rt);
            RenderEmpty spaceAfter = new RenderEmpty();
            spaceAfter.Height = new Unit(3, UnitTypeEnum.Mm);
            ra.Children.Add(spaceAfter);
            return ra;
        }

        public override double Height()
        {
            if (this.printed)
            {
                return 0;
            }
            // 50 equals the minimum height checked in getContentWithHeight, keeping the reported
            // size and the drawing threshold in step.
            return 50;
        }
    }
}
