/*
 * Prints the heading of a round's press list: a title line, a date and start-time line and a
 * two-row table with the athlete count and the column captions. The caption columns use the same
 * widths as the content blocks' columns 0 to 6, so captions line up with the entry rows printed
 * below. Orientation is fixed in the constructor from the event type.
 */
namespace norririo.Printing.Startlist
{
    using System;
    using norririo.competition;
    using norririo.resources.Enums;
    using Dradetra.Athletics.Enums;
    using norririo.resources.Printing;
    using C1.C1Preview;
    using norririo.resources;
    using System.Windows.Media;

    public class PresslistSingleRunHeaderBlock : PrintBlock
    {
        public PresslistSingleRunHeaderBlock(Round round)
        {
            this.round = round;
            this.Type = PrintBlockType.Header;

            // Horizontal jump events print in landscape; all others print in portrait.
            if (this.round.Event.Type == EventType.HorizontalJump)
            {
                this.Landscape = true;
            }
            else
            {
                this.Landscape = false;
            }
        }

        public Round round { get; set; }

        /// <summary>
        /// The height argument is ignored; the header is always built whole.
        /// </summary>
        public override RenderArea getContentWithHeight(double height)
        {
            RenderArea ra = new RenderArea();

            // An empty round yields an empty area, which also keeps SingleEntries[0] below from
            // being read.
            if (this.round.SingleEntries.Count == 0)
            {
                return ra; // => no Entries in the Round
            }

            // The class name comes from the first entry only.
            RenderText cell = new RenderText(this.round.Event.Name + ", " + this.round.SingleEntries[0].Class.Name + " - " + this.round.Name, PrintBlock.bigBoldFont);
            ra.Children.Add(cell);

            cell = new RenderText("Date: " + this.round.Date + " Begin: " + this.round.Time);
            ra.Children.Add(cell);

            RenderTable tbl = new RenderTable(2, 8);
            tbl.Name = "rttop";
            tbl.Cols[0].Width = new Unit(1, UnitTypeEnum.Inch);
            tbl.Cols[1].Width = new Unit(1, UnitTypeEnum.Inch);
            tbl.Cols[2].Width = new Unit(6, UnitTypeEnum.Inch);
            tbl.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Inch);
            tbl.Cols[4].Width = new Unit(1.5, UnitTypeEnum.Inch);
            tbl.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Inch);
            tbl.Cols[6].Width = new Unit(6, UnitTypeEnum.Inch);

            tbl.Rows[0].Style.Borders.All = new LineDef(Colors.Black);
            tbl.Rows[1].Style.Borders.All = new LineDef(Colors.Black);

            // The athlete count counts all entries of the round, not just the ranks printed below.
            tbl.Cells[0, 0].Area.Children.Add(new RenderText("Athletes: " + round.SingleEntries.Count, PrintBlock.boldFont));
            tbl.Cells[0, 0].SpanCols = 5;
            tbl.Cells[1, 0].Area.Children.Add(new RenderText("Rk.", PrintBlock.boldFont, AlignHorzEnum.Center));
            tbl.Cells[1, 1].Area.Children.Add(new RenderText("Bib", PrintBlock.boldFont, AlignHorzEnum.Center));
            tbl.Cells[1, 2].Area.Children.Add(new RenderText("Name", PrintBlock.boldFont));
            tbl.Cells[1, 3].Area.Children.Add(new RenderText("Year", PrintBlock.boldFont, AlignHorzEnum.Center));
            tbl.Cells[1, 4].Area.Children.Add(new RenderText("Nat.", PrintBlock.boldFont, AlignHorzEnum.Center));
            tbl.Cells[1, 5].Area.Children.Add(new RenderText("Club", PrintBlock.boldFont));
            tbl.Cells[1, 6].Area.Children.Add(new RenderText("Result", PrintBlock.boldFont));

            ra.Children.Add(tbl);

            // The header is never split vertically, so title and captions stay together.
            ra.SplitVertBehavior = SplitBehaviorEnum.Never;
            return ra;
        }

        /// <summary>
        /// A fixed reservation of 15, independent of the round.
        /// </summary>
        public override double Height()
        {
            return 15;
        }
    }
}
