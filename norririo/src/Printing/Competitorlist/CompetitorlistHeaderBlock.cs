/*
 * Builds the column heading row for the competitor list as a one-row table inside a RenderArea.
 * Column widths and the choices for international printouts and the class column mirror
 * CompetitorlistContentBlock, so each heading stays over the data it labels. All texts except the
 * nation heading come from localized resource keys.
 */
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

namespace norririo.Printing.Competitorlist
{
    public class CompetitorlistHeaderBlock : BlockbasedPrintBlock
    {

        public CompetitorlistHeaderBlock(Competition competition, PrintOptions options)
        {
            this.competition = competition;
            _options = options;
            Type = PrintBlockType.Header;
        }

        public Competition competition { get; set; }

        public override RenderObject getContentBlock()
        {
            RenderArea handicapResults = new RenderArea();

            RenderTable rt = new RenderTable(1, 6);
            rt.Name = "rttop";

            rt.Cols[0].Width = new Unit(1, UnitTypeEnum.Inch);
            // These are the same widths as the content rows: in international printouts the name
            // and date-of-birth columns widen and the club column narrows.
            rt.Cols[1].Width = competition.IsInternationalPrintout ? new Unit(8, UnitTypeEnum.Inch) : new Unit(5, UnitTypeEnum.Inch);
            rt.Cols[2].Width = competition.IsInternationalPrintout ? new Unit(5, UnitTypeEnum.Inch) : new Unit(1.5, UnitTypeEnum.Inch);
            rt.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Inch);
            rt.Cols[4].Width = competition.IsInternationalPrintout ? new Unit(1, UnitTypeEnum.Inch) : new Unit(6, UnitTypeEnum.Inch);
            rt.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Inch);
            rt.Cols[6].Width = competition.IsInternationalPrintout ? new Unit(4, UnitTypeEnum.Inch) : new Unit(5, UnitTypeEnum.Inch);


            SetBorderLinings(rt.Rows[0]);

            if (this.competition.BibsOfficial)
            {
                // The bib heading appears only when bibs are official, matching the bib cell in
                // each content row; otherwise a space fills the cell.
                rt.Cells[0, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:bib"), boldFont, AlignHorzEnum.Center);
            } else
            {
                rt.Cells[0, 0].RenderObject = new RenderText(" ", boldFont, AlignHorzEnum.Center);
            }
            rt.Cells[0, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"), boldFont);
            // International printouts head this column "date of birth" and others "year". The
            // value in each row comes from PrintHelper.PrintBirthdateWithGdpr.
            rt.Cells[0, 2].RenderObject = competition.IsInternationalPrintout ? 
                new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:dateOfBirth"), boldFont, AlignHorzEnum.Center) : 
                new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:year"), boldFont, AlignHorzEnum.Center);
            rt.Cells[0, 3].RenderObject = new RenderText(PrintHelper.ToSelectedNationTextHeader(this.competition), boldFont);
            // The club heading is empty in international printouts because content rows leave the
            // club cell blank there.
            rt.Cells[0, 4].RenderObject = competition.IsInternationalPrintout ?
                new RenderText("", boldFont) : new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:club"), boldFont);

            // The class heading is written only when ClassColumn is set, which is the same
            // condition the content rows use for the class cell.
            if (_options.ClassColumn)
            {
                rt.Cells[0, 5].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass"), boldFont);
            }


            rt.Cells[0, 6].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:events"), boldFont);

            handicapResults.Children.Add(rt);


            return handicapResults;

        }

        private PrintOptions _options;
    }
}
