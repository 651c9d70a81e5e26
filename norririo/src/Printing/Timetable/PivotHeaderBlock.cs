/*
 * Builds the heading of the class timetable: a single-line header carrying the date of the first
 * round in the list as given, then a one-row table with a localized time label and each class's
 * short name. Column widths of 1.5 cm match the content blocks, so the class columns line up with
 * the grid below. The landscape class differs only in setting `Landscape`.
 */
namespace norririo.Printing.Timetable
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using C1.C1Preview;
    using norririo.competition;
    using norririo.Converter;
    using norririo.resources.Helper;
    using norririo.resources.Printing;
    using WPFLocalizeExtension.Extensions;

    public class PivotHeaderBlock : BlockbasedPrintBlock
    {
        public List<Round> Rounds;
        private readonly List<Class> classes;

        public PivotHeaderBlock(List<Round> Rounds, List<Class> classes)
        {
            this.Rounds = Rounds;
            this.classes = classes;
            this.Type = PrintBlockType.Header;
        }

        public override RenderObject getContentBlock()
        {
            RenderArea renderArea = new RenderArea();
            RenderTable table = new RenderTable();
            // The date comes from the first round in the list as passed in; this block does not
            // sort the list.
            renderArea.Children.Add(HeaderFooterHelper.getSingleLineHeader(this.Rounds.FirstOrDefault().Date.ToShortDateString(), string.Empty));
            table.Name = "rttop";
            table.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            table.Cells[0, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:time"), boldFont, AlignHorzEnum.Center);

            int j = 1;
            foreach (Class c in this.classes)
            {
                table.Cols[j].Width = new Unit(1.5, UnitTypeEnum.Cm);
                // Header columns follow the order of `classes`, which must match the list given to
                // the content block for the columns to align.
                table.Cells[0, j].RenderObject = new RenderText(c.Short, boldFont, AlignHorzEnum.Center);
                j++;
            }

            // Only the header row gets a border here; the content rows are bordered by the content
            // block.
            table.Rows[0].Style.Borders.All = thinLine;

            renderArea.Children.Add(table);

            return renderArea;
        }
    }

    public class PivotHeaderBlockLandscape : BlockbasedPrintBlock
    {
        public List<Round> Rounds;
        private readonly List<Class> classes;

        public PivotHeaderBlockLandscape(List<Round> Rounds, List<Class> classes)
        {
            this.Rounds = Rounds;
            this.Landscape = true;
            this.Type = PrintBlockType.Header;
            this.classes = classes;
        }

        public override RenderObject getContentBlock()
        {
            RenderArea renderArea = new RenderArea();
            RenderTable table = new RenderTable();
            // Same header as the portrait block; only the page orientation differs.
            renderArea.Children.Add(HeaderFooterHelper.getSingleLineHeader(this.Rounds.FirstOrDefault().Date.ToShortDateString(), string.Empty));
            table.Name = "rttop";
            table.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            table.Cells[0, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:time"), boldFont, AlignHorzEnum.Center);

            int j = 1;
            foreach (Class c in this.classes)
            {
                table.Cols[j].Width = new Unit(1.5, UnitTypeEnum.Cm);
                table.Cells[0, j].RenderObject = new RenderText(c.Short, boldFont, AlignHorzEnum.Center);
                j++;
            }

            table.Rows[0].Style.Borders.All = thinLine;

            renderArea.Children.Add(table);

            return renderArea;
        }
    }
}
