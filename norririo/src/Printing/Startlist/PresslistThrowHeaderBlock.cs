/*
 * Builds the press-list heading for one round of a throw event: event, class and round name, date
 * and start time, athlete count, and column captions that include one caption per try. The table
 * follows the same column proportions and indices as PresslistThrowContentBlock, which writes its
 * data beneath these captions. The block reports a fixed height and uses landscape layout only for
 * multi events.
 */
using norririo.resources.Printing;
using norririo.competition;
using C1.C1Preview;
using System.Linq;
using System.Windows.Media;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Printing.Startlist
{
    /// <summary>
    /// Press list header for throw events.
    /// </summary>
    public class PresslistThrowHeaderBlock : PrintBlock
    {

        public PresslistThrowHeaderBlock(Round round)
        {

            this.round = round;
            Type = PrintBlockType.Header;

            // Multi-event rounds print in landscape and all others in portrait.
            if (this.round.Event.Type == EventType.Multi)
            {
                Landscape = true;
            }
            else
            {
                Landscape = false;
            }

        }

        public Round round { get; set; }

        public override RenderArea getContentWithHeight(double height)
        {
            RenderArea ra = new RenderArea();

            // Returns an empty area when the round has no entries; the title below reads the class
            // from the first entry.
            if (round.SingleEntries.Count == 0)
            {
                return ra;
            }


            // Only the first single entry's class name appears in the title.
            RenderText eventname = new RenderText(round.Event.Name + ", " + round.SingleEntries[0].Class.Name + " - " + round.Name, bigBoldFont);
            ra.Children.Add(eventname);
            RenderText competitoramount = new RenderText("Date: " + round.Date + " Begin: " + round.Time);
            ra.Children.Add(competitoramount);

            // The widths below give rank 1 share and the rest 1.5 each, matching the content block
            // so that captions align with its data.
            RenderTable header = new RenderTable(3, 8);
            header.Name = "rttop";
            header.Cols[0].Width = new Unit(1, UnitTypeEnum.Percent);
            header.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Percent);
            header.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Percent);
            header.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Percent);
            header.Cols[4].Width = new Unit(1.5, UnitTypeEnum.Percent);
            header.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Percent);
            header.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Percent);
            header.Cols[7].Width = new Unit(1.5, UnitTypeEnum.Percent);
            header.Cols[8].Width = new Unit(1.5, UnitTypeEnum.Percent);
            header.Cols[9].Width = new Unit(1.5, UnitTypeEnum.Percent);

            header.Rows[0].Style.Borders.All = new LineDef(Colors.Black);
            header.Rows[1].Style.Borders.All = new LineDef(Colors.Black);
            header.Rows[2].Style.Borders.All = new LineDef(Colors.Black);

            // Counts every single entry of the round, not only those of one heat group.
            header.Cells[0, 0].Area.Children.Add(new RenderText("Athletes: " + round.SingleEntries.Count, boldFont));
            header.Cells[0, 0].SpanCols = 5;

            // Caption columns are rank 0, bib 1, name 2 to 3, year 4, nation 5, club 6 to 7 and
            // result 8; the content block writes to the same indices.
            header.Cells[1, 0].Area.Children.Add(new RenderText("Rk.", boldFont, AlignHorzEnum.Center));
            header.Cells[1, 1].Area.Children.Add(new RenderText("Bib", boldFont, AlignHorzEnum.Center));
            header.Cells[1, 2].Area.Children.Add(new RenderText("Name", boldFont));
            header.Cells[1, 2].SpanCols = 2;
            header.Cells[1, 4].Area.Children.Add(new RenderText("Year", boldFont, AlignHorzEnum.Center));
            header.Cells[1, 5].Area.Children.Add(new RenderText("Nat.", boldFont, AlignHorzEnum.Center));
            header.Cells[1, 6].Area.Children.Add(new RenderText("Club", boldFont));
            header.Cells[1, 6].SpanCols = 2;
            header.Cells[1, 8].Area.Children.Add(new RenderText("Result", boldFont, AlignHorzEnum.Center));
            header.Cells[1, 8].Style.Borders.All = new LineDef(Colors.Black);

            // Try captions start at column 1 because the content block writes try n to column n +
            // 1.
            header.Cells[2, 1].Area.Children.Add(new RenderText("- V1 -", boldFont, AlignHorzEnum.Center));
            header.Cells[2, 1].Style.Borders.All = new LineDef(Colors.Black);
            header.Cells[2, 2].Area.Children.Add(new RenderText("- V2 -", boldFont, AlignHorzEnum.Center));
            header.Cells[2, 2].Style.Borders.All = new LineDef(Colors.Black);
            header.Cells[2, 3].Area.Children.Add(new RenderText("- V3 -", boldFont, AlignHorzEnum.Center));
            header.Cells[2, 3].Style.Borders.All = new LineDef(Colors.Black);

            // Only 4 or 6 tries add captions beyond V3; any other count leaves three try captions.
            if (round.Tries == 4)
            {
                header.Cells[2, 4].Area.Children.Add(new RenderText("- V4 -", boldFont, AlignHorzEnum.Center));
                header.Cells[2, 4].Style.Borders.All = new LineDef(Colors.Black);
            }
            else if (round.Tries == 6)
            {
                header.Cells[2, 4].Area.Children.Add(new RenderText("- V4 -", boldFont, AlignHorzEnum.Center));
                header.Cells[2, 5].Area.Children.Add(new RenderText("- V5 -", boldFont, AlignHorzEnum.Center));
                header.Cells[2, 6].Area.Children.Add(new RenderText("- V6 -", boldFont, AlignHorzEnum.Center));
                header.Cells[2, 4].Style.Borders.All = new LineDef(Colors.Black);
                header.Cells[2, 5].Style.Borders.All = new LineDef(Colors.Black);
                header.Cells[2, 6].Style.Borders.All = new LineDef(Colors.Black);
            }

            ra.Children.Add(header);

            // Lets the heading split across pages when it does not fit.
            ra.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;

            return ra;
        }

        /// <summary>
        /// The height is fixed, whatever number of try captions was drawn.
        /// </summary>
        public override double Height()
        {
            return 15;
        }
    }
}
