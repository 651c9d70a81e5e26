/*
 * Prints one multi-medalist as a block of table rows. The constructor puts rank, print name and
 * nation in the first row. getContentBlock adds one row per medal event with the event name and
 * the medal, then writes the medalist's total on the last row and draws a line under it. Column
 * widths match those of the multi-medalist header block, so the two line up.
 */
using System.Linq;
using C1.C1Preview;
using norririo.resources.Printing;
using norririo.competition;

namespace norririo.OrisPrints.MultiMedalists
{
    public class OrisMultiMedalistsContentBlock : BlockbasedPrintBlock
    {

        private readonly Medalist medalist;
        RenderTable rt_Data = new RenderTable();

        public OrisMultiMedalistsContentBlock(Medalist medalist)
        {
            this.medalist = medalist;

            rt_Data.Cols[0].Width = new Unit(2, UnitTypeEnum.Point);
            rt_Data.Cols[1].Width = new Unit(6, UnitTypeEnum.Point);
            rt_Data.Cols[2].Width = new Unit(3, UnitTypeEnum.Point);
            rt_Data.Cols[3].Width = new Unit(6, UnitTypeEnum.Point);
            rt_Data.Cols[4].Width = new Unit(2, UnitTypeEnum.Point);
            rt_Data.Cols[5].Width = new Unit(2, UnitTypeEnum.Point);

            rt_Data.CellStyle.Padding.Right = new Unit("2mm");
            rt_Data.CellStyle.Padding.Bottom = new Unit("1mm");

            rt_Data.Cells[0, 0].RenderObject = new RenderText(medalist.Rank.ToString(), defaultfont, AlignHorzEnum.Center);
            rt_Data.Cells[0, 1].RenderObject = new RenderText(medalist.Competitor.ExtraNames.Print.Name, defaultfont, AlignHorzEnum.Left);
            rt_Data.Cells[0, 2].RenderObject = new RenderText(medalist.Competitor.Club.Nation, defaultfont, AlignHorzEnum.Left);

            rt_Data.Style.Spacing.Bottom = new Unit("2mm");

        }

        public override RenderObject getContentBlock()
        {
            int rowCounter = 0;
            // Events sort by medal rank first, so gold comes before silver and silver before
            // bronze. Next, events that have an Event come before those that don't, because false
            // orders before true. Last, they sort by World Athletics order.
            foreach (MedalistEvent item in medalist.MedalEvents.OrderBy(m => m.Rank).ThenBy(m => m.Event == null).ThenBy(m => m.Event?.getWorldAthleticsOrder()))
            {
                if (item.Event != null)
                {
                    rt_Data.Cells[rowCounter, 3].RenderObject = new RenderText(item.Event.ExtraNames.Print.Name, defaultfont, AlignHorzEnum.Left);
                }
                else if (item.AlternativeEvaluation != null)
                {
                    rt_Data.Cells[rowCounter, 3].RenderObject = new RenderText(item.AlternativeEvaluation.ExtraNames.Print.Name, defaultfont, AlignHorzEnum.Left);
                }
                // Only ranks 1 to 3 get a medal word; any other rank leaves the medal cell empty.
                switch (item.Rank)
                {
                    case 1:
                        rt_Data.Cells[rowCounter, 4].RenderObject = new RenderText("GOLD", defaultfont, AlignHorzEnum.Left);
                        break;
                    case 2:
                        rt_Data.Cells[rowCounter, 4].RenderObject = new RenderText("SILVER", defaultfont, AlignHorzEnum.Left);
                        break;
                    case 3:
                        rt_Data.Cells[rowCounter, 4].RenderObject = new RenderText("BRONZE", defaultfont, AlignHorzEnum.Left);
                        break;
                }
                rowCounter++;
            }
            // rowCounter - 1 is the last row written, so the medalist needs at least one medal
            // event here. For example, two golds and one silver fill rows 0 to 2, and the total
            // lands in row 2.
            rt_Data.Cells[rowCounter - 1, 5].RenderObject = new RenderText(medalist.Total.ToString(), defaultfont, AlignHorzEnum.Right);
            rt_Data.Rows[rowCounter - 1].Style.Borders.Bottom = thinLine;

            return rt_Data;
        }
    }
}
