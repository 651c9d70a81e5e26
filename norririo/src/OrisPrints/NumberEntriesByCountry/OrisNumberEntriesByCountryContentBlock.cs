/*
 * Builds one printed table row per club for a count of entries by nation. The constructor orders
 * the competition's clubs by nation, sets LineCount to their number and prepares a four-column
 * template. Each GetCurrentLine call fills rt_Data for the club at CurrentLineIndex and returns
 * it. The column widths match the header and totals blocks in this folder, so their columns line
 * up.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using C1.C1Preview;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using static norririo.resources.Printing.PrintBlock;

namespace norririo.OrisPrints.NumberEntriesByCountry
{
    public class OrisNumberEntriesByCountryContentBlock : TableLinebasedPrintBlock
    {
        #region Properties

        private readonly List<Club> orderedClubs;

        #endregion Properties

        #region Constructors

        public OrisNumberEntriesByCountryContentBlock(Competition comp) : base()
        {
            Type = PrintBlockType.Content;
            // OrderBy is stable, so clubs that share a nation keep the order they have in
            // comp.Clubs.
            orderedClubs = comp.Clubs.OrderBy(r => r.Nation).ToList();
            LineCount = orderedClubs.Count;

            rt_Template = new RenderTable();
            rt_Template.Cols[0].Width = new Unit(7, UnitTypeEnum.mm);
            rt_Template.Cols[1].Width = new Unit(4, UnitTypeEnum.mm);
            rt_Template.Cols[2].Width = new Unit(4, UnitTypeEnum.mm);
            rt_Template.Cols[3].Width = new Unit(4, UnitTypeEnum.mm);

            // The same 2mm right padding is used by the header and totals rows, so right-aligned
            // figures end at the same place in every row.
            rt_Template.CellStyle.Padding.Right = new Unit("2mm");
            rt_Template.CellStyle.Padding.Bottom = new Unit("1mm");
            rt_Template.CellStyle.Borders.All = thinLine;
        }

        #endregion Constructors

        #region Public Methods

        public override RenderObject GetCurrentLine()
        {
            Club c = orderedClubs[CurrentLineIndex];

            rt_Data.Cells[0, 0].RenderObject = new RenderText(c.Nation + " - " + c.Name, defaultfont, AlignHorzEnum.Left);

            // This counts entries, not people: it takes the first-round entries of single
            // competitors, so a man entered in two events adds 2 to the Men column but only 1 to
            // Total Athletes. Example: one man with two first-round entries and one woman with
            // none gives Men 2, Women blank and Total 2.
            List<Entry> entries = c.Competitors.Where(competitor => competitor.Type == CompetitorType.Single).SelectMany(competitor => competitor.Entries).Where( competitor => competitor.IsFirstRoundEntry).ToList();
            int men = entries.Where(e => e.Competitor.Gender == Gender.Male).Count();
            // A zero count prints as an empty cell rather than 0.
            rt_Data.Cells[0, 1].RenderObject = new RenderText(men > 0 ? men.ToString() : "", defaultfont, AlignHorzEnum.Right);
            int women = entries.Where(e => e.Competitor.Gender == Gender.Female).Count();
            rt_Data.Cells[0, 2].RenderObject = new RenderText(women > 0 ? women.ToString() : "", defaultfont, AlignHorzEnum.Right);
            rt_Data.Cells[0, 3].RenderObject = new RenderText(c.Competitors .Where(competitor => competitor.Type == CompetitorType.Single).Count().ToString(), defaultfont, AlignHorzEnum.Right);
            
            return rt_Data;
         }

        #endregion Public Methods
    }
}
