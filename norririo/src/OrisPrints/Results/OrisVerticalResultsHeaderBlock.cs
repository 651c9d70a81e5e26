/*
 * Builds the header above a heat group's height-event result lines. It shows the group name, start
 * and end times, and a column-heading table. The table's 16 column widths match those of
 * OrisVerticalResultsContentBlock, so the headings sit over the data cells. The height labels use
 * the same eight-per-row wrapping and the same Order sort as the content block's attempt cells.
 */
using C1.C1Preview;
using System.Globalization;
using System.Linq;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;

namespace norririo.OrisPrints.Results
{

    /// <summary>
    /// OrisVerticalResultsHeaderBlock 
    /// </summary>
    public class OrisVerticalResultsHeaderBlock : BlockbasedPrintBlock
    {
        /// <summary>
        /// Takes the round from the heat group; getContentBlock uses it to test whether anyone is
        /// competing.
        /// </summary>
        public OrisVerticalResultsHeaderBlock(HeatGroup hg)
        {
            this.hg = hg;
            this.round = hg.Round;
            Continue = false;
            Type = PrintBlockType.Header;
        }

        public HeatGroup hg { get; set; }

        public Round round { get; set; }

        /// <summary>
        /// Returns an empty area when the round has no real competing single entries, so nothing is
        /// printed above an empty list.
        /// </summary>
        public override RenderObject getContentBlock()
        {
            var ra = new RenderArea();

            if (round.RealCompetingSingleEntries.Count == 0)
            {
                return ra;
            }


            ra.Style.Spacing.Top = new Unit(2, UnitTypeEnum.Mm);

            // The group's print name is the first child; the time texts below position themselves
            // on its line.
            var hl = new RenderText(hg.ExtraNames.Print.Name, boldFont10);

            ra.Children.Add(hl);


            if (hg.RealStarttime.HasValue)
            {
                // Y = "prev.Y" puts the start time on the same line as the previous object, the
                // name, with the left spacing moving it 5 cm to the right.
                var time = new RenderText("Start: " + hg.RealStarttime.Value.ToString("hh\\:mm"), defaultfont9, AlignHorzEnum.Left);
                time.Y = "prev.Y";
                time.Style.Spacing.Left = new Unit(5, UnitTypeEnum.Cm);
                ra.Children.Add(time);
                // The end time is shown only when a start time exists and EndTime is non-zero. It
                // is placed at 7 cm on the same line.
                if (hg.EndTime.Ticks > 0)
                {
                    var enttime = new RenderText("End: " + hg.EndTime.ToString("hh\\:mm"), defaultfont9, AlignHorzEnum.Left);
                    enttime.Y = "prev.Y";
                    enttime.Style.Spacing.Left = new Unit(7, UnitTypeEnum.Cm);
                    ra.Children.Add(enttime);
                }
            }

            var rt = new RenderTable();

            rt.Name = "rttop";

            // These widths must match the content block's template column by column.
            rt.Cols[0].Width = new Unit(1.8, UnitTypeEnum.Cm);
            rt.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[2].Width = new Unit(7.5, UnitTypeEnum.Cm);
            rt.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[4].Width = new Unit(4, UnitTypeEnum.Cm);
            rt.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[7].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[8].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[9].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[10].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[11].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[12].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[13].Width = new Unit(2.5, UnitTypeEnum.Cm);
            rt.Cols[14].Width = new Unit(2.5, UnitTypeEnum.Cm);
            rt.Cols[15].Width = new Unit(3.5, UnitTypeEnum.Cm);

            // Row 0 gets borders and bottom-aligned text. Rows added by height wrapping get their
            // borders inside the loop.
            rt.Rows[0].Style.Borders.All = thinLine;
            rt.Rows[0].Style.TextAlignVert = AlignVertEnum.Bottom;
            rt.Cells[0, 0].RenderObject = new RenderText("Rank", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
            rt.Cells[0, 1].RenderObject = new RenderText("Bib", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
            rt.Cells[0, 2].RenderObject = new RenderText("Name", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Left);
            rt.Cells[0, 3].RenderObject = new RenderText("Ctry", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Left);
            rt.Cells[0, 4].RenderObject = new RenderText("Date of Birth", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
            int col = 0, row = 0;
            // Writes each height label with two decimals in invariant culture (2.1 prints as
            // "2.10"). After eight labels it moves to the next row and gives that row borders.
            foreach (var h in hg.Heights.OrderBy(h => h.Order))
            {
                rt.Cells[row, 5 + col].RenderObject = new RenderText(h.Value.ToString("F2", CultureInfo.InvariantCulture), OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
                col++;
                if (col == 8)
                {
                    col = 0;
                    row++;
                    rt.Rows[row].Style.Borders.All = thinLine;
                }
            }

            rt.Cells[0, 13].RenderObject = new RenderText("Result", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
            // The Points heading appears only when the event's HasNoParent is false. Otherwise
            // column 14 has no heading.
            if (!hg.Round.Event.HasNoParent) rt.Cells[0, 14].RenderObject = new RenderText("Points", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
            rt.Cells[0, 15].RenderObject = new RenderText(" ", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
            rt.CellStyle.Padding.Right = new Unit("2mm");

            ra.Children.Add(rt);
            // Allows the header area to be split vertically across pages.
            ra.SplitVertBehavior = SplitBehaviorEnum.Split;
            return ra;
        }

    }
}
