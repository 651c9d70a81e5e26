/*
 * Builds the column-heading row for a printed competitor start list as a one-row, six-column table
 * of bold labels. The competition given to the constructor or set through the property feeds the
 * nation heading. Height reports a fixed 10.0 whatever the content.
 */
using System;

using WPFLocalizeExtension.Extensions;

using norririo.resources.Printing;
using norririo.competition;

namespace norririo.Printing.Startlist
{
    public class CompetitorlistHeaderBlock : PrintBlock
    {
        //
        // Constructor
        //
        public CompetitorlistHeaderBlock(Competition competition = null)
        {
            this.competition = competition;
            // Marking the block as a header is the only setup besides storing the competition.
            Type = PrintBlockType.Header;
        }

        //
        // Public
        //

        public Competition competition { get; set; }

        public override C1.C1Preview.RenderArea getContentWithHeight(double height)
        {
            C1.C1Preview.RenderArea container = new C1.C1Preview.RenderArea();

            // Table for Bib, Name, Year, Nation, Club and Events
            var rtTop = new C1.C1Preview.RenderTable(1, 6);
            rtTop.Name = "rttop";
            // Widths in centimetres add up to 1 + 5 + 1.5 + 1.5 + 7 + 5 = 21 cm across the row.
            rtTop.Cols[0].Width = new C1.C1Preview.Unit(1, C1.C1Preview.UnitTypeEnum.Cm);
            rtTop.Cols[1].Width = new C1.C1Preview.Unit(5, C1.C1Preview.UnitTypeEnum.Cm);
            rtTop.Cols[2].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.Cm);
            rtTop.Cols[3].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.Cm);
            rtTop.Cols[4].Width = new C1.C1Preview.Unit(7, C1.C1Preview.UnitTypeEnum.Cm);
            rtTop.Cols[5].Width = new C1.C1Preview.Unit(5, C1.C1Preview.UnitTypeEnum.Cm);
            SetBorderLinings(rtTop.Rows[0]);

            // Bib, name, year, club and events labels come from localized resource keys. Only bib
            // is centred; the rest use the default alignment.
            rtTop.Cells[0, 0].RenderObject = new C1.C1Preview.RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:bib", null, null), boldFont, C1.C1Preview.AlignHorzEnum.Center);
            rtTop.Cells[0, 1].RenderObject = new C1.C1Preview.RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:name", null, null), boldFont);
            rtTop.Cells[0, 2].RenderObject = new C1.C1Preview.RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:year", null, null), boldFont);
            // The nation label is built from the current competition rather than from a fixed key,
            // so competition needs to be assigned before this method runs.
            rtTop.Cells[0, 3].RenderObject = new C1.C1Preview.RenderText(PrintHelper.ToSelectedNationTextHeader(competition), boldFont);
            rtTop.Cells[0, 4].RenderObject = new C1.C1Preview.RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:club", null, null), boldFont);
            rtTop.Cells[0, 5].RenderObject = new C1.C1Preview.RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:events", null, null), boldFont);
            // The table is returned inside a new RenderArea. The height argument plays no part in
            // the layout.
            container.Children.Add(rtTop);
            return container;
        }

        public override double Height()
        {
            // A constant value, so a change to the column widths or fonts does not change what
            // this reports.
            return 10.0;
        }
    }
}
