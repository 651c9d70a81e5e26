/*
 * Prints the heading of a relay squad list: the round header, then a single bordered row of column
 * titles. Its column widths repeat those of the relay content block so both tables align,
 * including the one-column shift when the class column is shown. The titles of the last two
 * columns follow the same value selection as the content rows. The block is kept whole and reports
 * a fixed height.
 */
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing
{
    public class SquadlistRelayHeaderBlock : PrintBlock
    {
        private readonly bool classColumn;
        private readonly ValueSelection vs;
        public Round round { get; set; }
        public Printings.PrintContainer lpc { get; set; }
        public SquadStart squad { get; set; }

        public SquadlistRelayHeaderBlock(Printings.PrintContainer lpc, bool showClassColumn, ValueSelection vs)
        {
            this.lpc = lpc;
            this.vs = vs;
            classColumn = showClassColumn;
            round = lpc.Round;
            Type = PrintBlockType.Content;
        }

        public override RenderArea getContentWithHeight(double height)
        {
            RenderArea result = new RenderArea();

            // A round without single entries yields an empty area, so no header is printed at all.
            if (round.SingleEntries.Count <= 0)
            {
                return result;
            }

            // The round header is built from the container's round, class and squad, without wind
            // information.
            result.Children.Add(HeaderFooterHelper.getRoundHeaderNoWind(lpc.Round, lpc.Class, lpc.Squad, true, true, Continue));

            RenderTable table = new RenderTable();
            table.Name = "rttop";
            table.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Relative);
            table.Cols[1].Width = new Unit(6, UnitTypeEnum.Relative);
            table.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Relative);
            // diff is 1 when the class column is shown, which moves every later column title right
            // by one to match the data rows.
            int diff = 0;
            if (classColumn)
            {
                diff = 1;
                table.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Relative);
            }
            table.Cols[3 + diff].Width = new Unit(1.5, UnitTypeEnum.Relative);
            table.Cols[4 + diff].Width = new Unit(6, UnitTypeEnum.Relative);
            table.Cols[5 + diff].Width = new Unit(2, UnitTypeEnum.Relative);
            table.Cols[6 + diff].Width = new Unit(2, UnitTypeEnum.Relative);
            table.Cols[7 + diff].Width = new Unit(2, UnitTypeEnum.Relative);
            // Thin borders frame only the title row.
            table.Rows[0].Style.Borders.All = thinLine;
            table.Cells[0, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:name", null, null), smallerBoldFont);
            if (classColumn)
            {
                table.Cells[0, 3].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass", null, null), smallerBoldFont, AlignHorzEnum.Center);
            }
            // The nation column title depends on the competition that the round's event belongs
            // to.
            table.Cells[0, 3 + diff].RenderObject = new RenderText(PrintHelper.ToSelectedNationTextHeader(round?.Event?.Competition), smallerBoldFont, AlignHorzEnum.Center);
            table.Cells[0, 4 + diff].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:club", null, null), smallerBoldFont);
            table.Cells[0, 5 + diff].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:squad", null, null), smallerBoldFont);
            // SBandPB uses the sb and pb titles for the value columns; any other selection uses
            // the ev and info titles, matching what the content block fills in.
            if (vs == ValueSelection.SBandPB)
            {
                table.Cells[0, 6 + diff].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:sb", null, null), smallerBoldFont, AlignHorzEnum.Center);
                table.Cells[0, 7 + diff].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:pb", null, null), smallerBoldFont, AlignHorzEnum.Center);
            }
            else
            {
                table.Cells[0, 6 + diff].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:ev", null, null), smallerBoldFont, AlignHorzEnum.Center);
                table.Cells[0, 7 + diff].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:info", null, null), smallerBoldFont, AlignHorzEnum.Center);
            }

            result.Children.Add(table);

            result.SplitVertBehavior = SplitBehaviorEnum.Never;
            return result;
        }

        public override double Height()
        {
            // Fixed at 15 for every round, including a round with no entries, where the rendered
            // area is empty.
            return 15.0;
        }
    }
}
