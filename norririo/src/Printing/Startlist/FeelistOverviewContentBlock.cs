/*
 * Builds a printable fee overview with one table row per club, giving starts and fees for male
 * singles, female singles and relays, plus the club's total fee. Rows are produced page by page:
 * each getContentWithHeight call resumes at the club stored in lastindex and advances it for every
 * row it places. Height reports what is still left to print from that same cursor. Once the last
 * club has been placed, that same call appends a bold totals row computed over every club.
 */
using C1.C1Preview;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.Startlist
{
    public class FeelistOverviewContentBlock : PrintBlock
    {
        /// <summary>
        /// Held by reference and indexed through lastindex across calls, so reordering or resizing
        /// it between calls changes which clubs get skipped or repeated.
        /// </summary>
        private readonly List<Club> clubs;

        public FeelistOverviewContentBlock(List<Club> clubs)
        {
            this.clubs = clubs;
            lastindex = 0;
            LineHeight = normalLineHeight;
            Type = PrintBlockType.Content;
        }

        /// <summary>
        /// Cursor shared by getContentWithHeight and Height: it is the index of the next club to
        /// print, and it reaches clubs.Count once every club row has been placed.
        /// </summary>
        public int lastindex { get; set; }

        public override RenderArea getContentWithHeight(double height)
        {
            double usedheight = 0;
            RenderArea a = new RenderArea();

            RenderTable rt = new RenderTable();
            // Column 0 holds the club name; columns 1 to 6 hold starts and fee pairs for male
            // singles, female singles and relays; column 7 holds the club total.
            rt.Cols[0].Width = new Unit(6, UnitTypeEnum.Centimeter);
            rt.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt.Cols[4].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt.Cols[7].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rt.Cols[8].Width = new Unit(0.5, UnitTypeEnum.Centimeter);

            rt.Name = "rtData";
            rt.BreakAfter = BreakEnum.None;
            int row = 0;
            // Starts at the first club not yet printed, so each page continues where the previous
            // call stopped.
            for (int i = lastindex; i < clubs.Count; i++)
            {
                Club c = clubs[i];

                rt.Cells[row, 0].RenderObject = new RenderText(c.Name, defaultfont, AlignHorzEnum.Left);
                // The starts column sums FeeStartsCount per competitor rather than counting
                // competitors, so one athlete with several fee-bearing starts adds more than one.
                int males = c.Competitors.Where(oc => oc.Type == CompetitorType.Single && oc.Gender == Gender.Male).Sum(oc => oc.FeeStartsCount());
                double malesum = c.Competitors.Where(oc => oc.Type == CompetitorType.Single && oc.Gender == Gender.Male).Sum(oc => oc.getFee());
                // The count is joined to a localized word looked up from the printing resources,
                // so the label follows the current UI language.
                rt.Cells[row, 1].RenderObject = new RenderText(males + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts"), defaultfont , AlignHorzEnum.Right);
                // Fees use two decimals in the current culture's number format, followed by a euro
                // sign.
                rt.Cells[row, 2].RenderObject = new RenderText(malesum.ToString("F2") + " €", defaultfont, AlignHorzEnum.Right);

                int females = c.Competitors.Where(oc => oc.Type == CompetitorType.Single && oc.Gender == Gender.Female).Sum(oc => oc.FeeStartsCount());
                double femalesum = c.Competitors.Where(oc => oc.Type == CompetitorType.Single && oc.Gender == Gender.Female).Sum(oc => oc.getFee());
                rt.Cells[row, 3].RenderObject = new RenderText(females + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts"), defaultfont, AlignHorzEnum.Right);
                rt.Cells[row, 4].RenderObject = new RenderText(femalesum.ToString("F2") + " €", defaultfont , AlignHorzEnum.Right);

                int relayTeams = c.Competitors.Where(oc => oc.Type == CompetitorType.Relay).Sum(oc => oc.FeeStartsCount());
                double relaySum = c.Competitors.Where(oc => oc.Type == CompetitorType.Relay).Sum(oc => oc.getFee());
                rt.Cells[row, 5].RenderObject = new RenderText(relayTeams + " " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:starts"), defaultfont,  AlignHorzEnum.Right);
                rt.Cells[row, 6].RenderObject = new RenderText(relaySum.ToString("F2") + " €", defaultfont, AlignHorzEnum.Right);

                // The club total adds only the three sums shown in this row, so competitors of any
                // other type or gender are not counted.
                double clubsum = malesum + femalesum + relaySum;
                rt.Cells[row, 7].RenderObject = new RenderText(clubsum.ToString("F2") + " €", defaultfont, AlignHorzEnum.Right);
                rt.Cells[row, 0].RenderObject.Style.Spacing = normalLineOffset;
                
                row++;
                usedheight += LineHeight;
                lastindex++;
                // The row is placed before the check, so every call prints at least one club; with
                // height 20 and LineHeight 5 it prints four clubs and stops at 20.
                if (usedheight >= height)
                    break;
            }
            // The totals row goes on the page that places the last club; it uses index row, the one
            // right after the last club row, and its top border separates it from the club lines.
            if (lastindex >= clubs.Count)
            {
                rt.Rows[row].Style.Borders.Top = thinLine;
                // These totals are recomputed from the whole clubs list, not from the rows on this
                // page, so they cover every club.
                double malesclubsum = clubs.Sum(c => c.Competitors.Where(co => co.Type == CompetitorType.Single && co.Gender == Gender.Male ).Sum(oc => oc.getFee()));
                double femalesclubsum = clubs.Sum(c => c.Competitors.Where(co => co.Type == CompetitorType.Single && co.Gender == Gender.Female).Sum(oc => oc.getFee()));
                double relaysclubsum = clubs.Sum(c => c.Competitors.Where(co => co.Type == CompetitorType.Relay).Sum(oc => oc.getFee()));
                double sum = malesclubsum + femalesclubsum + relaysclubsum;

                rt.Cells[row, 2].RenderObject = new RenderText(malesclubsum.ToString("F2") + " €", boldFont , AlignHorzEnum.Right);
                rt.Cells[row, 4].RenderObject = new RenderText(femalesclubsum.ToString("F2") + " €", boldFont , AlignHorzEnum.Right);
                rt.Cells[row, 6].RenderObject = new RenderText(relaysclubsum.ToString("F2") + " €", boldFont , AlignHorzEnum.Right);
                rt.Cells[row, 7].RenderObject = new RenderText(sum.ToString("F2")+" €", boldFont , AlignHorzEnum.Right);
            }
            a.Children.Add(rt);
            RenderEmpty empty = new RenderEmpty();
            // A 3 mm empty gap follows the table.
            empty.Height = new Unit(3, UnitTypeEnum.Millimiter);
            a.Children.Add(empty);
            return a;
        }

        public override double Height()
        {
            if (lastindex >= clubs.Count) //Already fully rendered
                return 0;
            else
            {
                // The extra LineHeight reserves room for the totals row; with 10 clubs and
                // lastindex 4 it returns 7 × LineHeight.
                return LineHeight * (clubs.Count - lastindex) + LineHeight;
            }
            
        }
    }
}
