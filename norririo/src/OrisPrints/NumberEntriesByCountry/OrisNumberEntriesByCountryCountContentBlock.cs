/*
 * Prints a single totals row for the whole competition, using the same four column widths as the
 * per-club rows so the columns align. The row shows the club count, the first-round entry counts
 * of single competitors by gender, and the number of single competitors. Unlike the per-club rows,
 * zero counts print as 0 rather than being left blank.
 */
using System.Linq;
using System.Windows;
using C1.C1Preview;
using static norririo.resources.Printing.PrintBlock;
using norririo.resources.Printing;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.OrisPrints.NumberEntriesByCountry
{
    public class OrisNumberEntriesByCountryCountContentBlock : BlockbasedPrintBlock
    {
        private Competition comp;
        public OrisNumberEntriesByCountryCountContentBlock(Competition c)
        {
            comp = c;
            Continue = false;
            Type = PrintBlockType.Content;
        }

        public override RenderObject getContentBlock()
        {
            // Create Top Section
            var ro = new RenderArea();

            RenderTable rt = new RenderTable();
            rt.Name = "rttop";

            rt.Cols[0].Width = new Unit(7, UnitTypeEnum.mm);
            rt.Cols[1].Width = new Unit(4, UnitTypeEnum.mm);
            rt.Cols[2].Width = new Unit(4, UnitTypeEnum.mm);
            rt.Cols[3].Width = new Unit(4, UnitTypeEnum.mm);

            rt.Rows[0].Style.Borders.All = thinLine;

            rt.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;

            // This counts clubs, not nations, so two clubs from one nation add 2 here.
            rt.Cells[0, 0].RenderObject = new RenderText("Total: " + comp.Clubs.Count, boldFont, AlignHorzEnum.Right);

            // As in the per-club rows, entries are counted, so a competitor with several
            // first-round entries counts once per entry.
            var entries = comp.Competitors.Where(competitor => competitor.Type == CompetitorType.Single).SelectMany(competitor => competitor.Entries).Where(competitor => competitor.IsFirstRoundEntry).ToList();
           
            rt.Cells[0, 1].RenderObject = new RenderText(entries.Where(e => e.Competitor.Gender == Gender.Male).Count().ToString(), boldFont, AlignHorzEnum.Right);
            rt.Cells[0, 2].RenderObject = new RenderText(entries.Where(e => e.Competitor.Gender == Gender.Female).Count().ToString(), boldFont, AlignHorzEnum.Right);
            // Every single competitor is counted here, whether or not they have any first-round
            // entry.
            rt.Cells[0, 3].RenderObject = new RenderText(comp.Competitors.Where(competitor => competitor.Type == CompetitorType.Single).Count().ToString(), boldFont, AlignHorzEnum.Right);

            rt.CellStyle.Padding.Right = new Unit("2mm");
            ro.Children.Add(rt);

            // Keeps the totals table from being split across a page break.
            ro.SplitVertBehavior = SplitBehaviorEnum.Never;

            return ro;
        }
    }
}
