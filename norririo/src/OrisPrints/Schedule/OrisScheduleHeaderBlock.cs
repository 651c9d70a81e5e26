/*
 * Builds the header for one schedule day: an upper-cased date title above a bordered row of
 * "Time", "Event" and "Round" labels. The row uses the same 5/8/8 cm widths as the schedule
 * content rows. The constructor sets Continue to false and marks the block as a header, and
 * getContentBlock builds new render objects on every call.
 */
using C1.C1Preview;
using norririo.resources.Printing;
using System;

namespace norririo.OrisPrints.Schedule
{
    public class OrisScheduleHeaderBlock : BlockbasedPrintBlock
    {
        public OrisScheduleHeaderBlock(DateTime day)
        {
            Day = day;
            this.Continue = false;

            this.Type = PrintBlockType.Header;
        }

        public DateTime Day { get; set; }

        public override RenderObject getContentBlock()
        {
            var ret = new RenderArea();

            // InvariantCulture keeps day and month abbreviations in English whatever the machine
            // locale. "%d" gives the day without a leading zero, and ToUpper turns the whole title
            // into capitals.
            var head = new RenderText(Day.ToString("ddd %d MMM yyyy", System.Globalization.CultureInfo.InvariantCulture).ToUpper(),
                PrintBlock.boldFont, AlignHorzEnum.Center);

            ret.Children.Add(head);

            // The table has one row and eight columns. Only the first three get widths and labels.
            var rt = new RenderTable(1, 8);
            rt.Name = "rttop";

            rt.Cols[0].Width = new Unit(5, UnitTypeEnum.Centimeter);
            rt.Cols[1].Width = new Unit(8, UnitTypeEnum.Centimeter);
            rt.Cols[2].Width = new Unit(8, UnitTypeEnum.Centimeter);

            //draw a border around all the headers
            rt.Rows[0].Style.Borders.All = thinLine;
            rt.Rows[0].Style.TextAlignVert = AlignVertEnum.Bottom;

            rt.Cells[0, 0].RenderObject = new RenderText("Time", PrintBlock.boldFont, AlignHorzEnum.Right);
            rt.Cells[0, 1].RenderObject = new RenderText("Event", PrintBlock.boldFont, AlignHorzEnum.Left);
            rt.Cells[0, 2].RenderObject = new RenderText("Round", PrintBlock.boldFont, AlignHorzEnum.Left);

            rt.CellStyle.Padding.Right = new Unit("2mm");
            ret.Children.Add(rt);
            // Never splitting keeps the date title and the column labels together on one page.
            ret.SplitVertBehavior = SplitBehaviorEnum.Never;
            return ret;
        }
    }
}
