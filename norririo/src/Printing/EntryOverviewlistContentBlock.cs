/*
 * Builds the summary block of one club's entry overview. The constructor takes a sorted copy of
 * the club's competitors, ordered by type and then by numeric bib or by name. getContentBlock
 * counts the athletes, relays and teams in that copy and sums their entries. It lays the results
 * out in a table: a bold heading, a spacer row, one row per type and a total row. All labels are
 * localized resource strings. The sort order does not change any count.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using Internationalization = norririo.resources.Internationalization;

namespace norririo.Printing
{
    public class EntryOverviewlistContentBlock : BlockbasedPrintBlock
    {
        /// <summary>
        /// Filled once in the constructor with ToList. Later changes to the club's competitors, or
        /// to Club or CompetitorSorting, are not reflected here.
        /// </summary>
        private readonly List<Competitor> orderedCompetitors;

        /// <summary>
        /// club is dereferenced at once, so it must not be null. Any CompetitorSorting value other
        /// than Bib sorts by name.
        /// </summary>
        public EntryOverviewlistContentBlock(Club club, CompetitorSorting cs)
        {
            Club = club;
            CompetitorSorting = cs;

            //Get all Competitors and order them by type and bib or name
            if (cs == CompetitorSorting.Bib)
                orderedCompetitors = club.Competitors.OrderBy(c => c.Type).ThenBy(c => c.NumericBib).ToList();
            else
                orderedCompetitors = club.Competitors.OrderBy(c => c.Type).ThenBy(c => c.Name).ToList();
            Type = PrintBlockType.Content;
        }

        public Club Club { get; set; }
        public CompetitorSorting CompetitorSorting { get; set; }

        public override RenderObject getContentBlock()
        {
            RenderArea renderArea = new RenderArea();

            RenderTable tbl = new RenderTable();
            renderArea.Children.Add(tbl);
            // Six column widths are set, totalling 21.5 cm. The rows below only place content in
            // columns 0 to 2.
            tbl.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            tbl.Cols[1].Width = new Unit(6, UnitTypeEnum.Cm);
            tbl.Cols[2].Width = new Unit(3, UnitTypeEnum.Cm);
            tbl.Cols[3].Width = new Unit(3, UnitTypeEnum.Cm);
            tbl.Cols[4].Width = new Unit(6, UnitTypeEnum.Cm);
            tbl.Cols[5].Width = new Unit(2, UnitTypeEnum.Cm);

            int curRow = 0;
            tbl.Cells[curRow, 0].RenderObject = new RenderText(Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:sum"), PrintBlock.boldFont, AlignHorzEnum.Left);
            // The heading spans the first three columns. Text for the counts starts in column 1,
            // so it is indented under the heading.
            tbl.Cells[curRow, 0].SpanCols = 3;
            curRow += 1;

            //Create Space
            tbl.Cells[curRow, 0].RenderObject = new RenderText(" ", PrintBlock.spaceFont, AlignHorzEnum.Left);
            // Skips the spacer row so the counts start below a blank line.
            curRow += 1;


            //Athletes
            int numAthletes = orderedCompetitors.Count(oc => oc.Type == CompetitorType.Single);
            tbl.Cells[curRow, 1].RenderObject = new RenderText(Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:athletes") + ": " +  numAthletes.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Left);
            // The entry count for athletes, and likewise for relays, calls EntriesCount with true.
            // Teams call it with false.
            int numAthleteEntries = orderedCompetitors.Where(oc => oc.Type == CompetitorType.Single).Sum(oc => oc.EntriesCount(true));
            tbl.Cells[curRow, 2].RenderObject = new RenderText(Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:entries") + ": " + numAthleteEntries.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Left);


            curRow += 1;


            //Relays
            int numRelays = orderedCompetitors.Count(oc => oc.Type == CompetitorType.Relay);
            tbl.Cells[curRow, 1].RenderObject = new RenderText(Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:relays") + ": " + numRelays.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Left);
            int numRelayEntries = orderedCompetitors.Where(oc => oc.Type == CompetitorType.Relay).Sum(oc => oc.EntriesCount(true));
            tbl.Cells[curRow, 2].RenderObject = new RenderText(Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:entries") + ": " + numRelayEntries.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Left);


            curRow += 1;


            //Teams
            int numTeams = orderedCompetitors.Count(oc => oc.Type == CompetitorType.Team);
            tbl.Cells[curRow, 1].RenderObject = new RenderText(Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:teams") + ": " + numTeams.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Left);
            int numTeamEntries = orderedCompetitors.Where(oc => oc.Type == CompetitorType.Team).Sum(oc => oc.EntriesCount(false));
            tbl.Cells[curRow, 2].RenderObject = new RenderText(Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:entries") + ": " + numTeamEntries.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Left);
            // A thin line under the teams row sets the three type rows apart from the total.
            tbl.Rows[curRow].Style.Borders.Bottom = PrintBlock.thinLine;


            curRow += 1;

            //Total
            int totalNum = numAthletes + numRelays + numTeams;
            tbl.Cells[curRow, 1].RenderObject = new RenderText(Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:sum") + ": " + totalNum.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Left);
            // Adds up the three entry sums worked out above, rather than counting again.
            tbl.Cells[curRow, 2].RenderObject = new RenderText(Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:entries") + ": " +  (numAthleteEntries + numRelayEntries + numTeamEntries).ToString(), PrintBlock.defaultfont, AlignHorzEnum.Left);
            // A 2-point black line under the total closes the table.
            tbl.Rows[curRow].Style.Borders.Bottom = new LineDef(new Unit(2, UnitTypeEnum.Point), System.Windows.Media.Colors.Black);


            return renderArea;
        }
    }
}
