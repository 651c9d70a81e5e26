/*
 * Builds the heading of a team result list. It returns an empty area when the event has no multi
 * entries. Otherwise it returns a bordered caption row laid out in the same seven columns as
 * OrisTeamResultContentBlock. Nations cup mode adds the class title and the bib, event, position
 * and result captions. Rank, country/name and points captions are always present.
 */
using C1.C1Preview;
using norririo.competition;
using norririo.resources.Printing;

namespace norririo.OrisPrints.TeamResult
{
    public class OrisTeamResultHeaderBlock : BlockbasedPrintBlock
    {
        public Event evt { get; set; }
        public OrisTeamResultHeaderBlock(Event ev)
        {
            evt = ev;
            Continue = false;
            Type = PrintBlockType.Header;
        }

        public override RenderObject getContentBlock()
        {
            RenderArea ra = new RenderArea();

            // With no teams there is nothing to head, so the empty area keeps the heading from
            // printing.
            if (evt.MultiEntries.Count == 0)
            {
                return ra;
            }

            // The title is built in every case but only added in nations cup mode.
            RenderText rt = new RenderText(evt.ClassesString, bigBoldFont);

            if (evt.NationsCupMode)
            {
                ra.Children.Add(rt);
            }


            RenderTable rt_Data = new RenderTable();
            rt_Data.Name = "rttop";
            // Widths match the content block exactly; changing one table without the other
            // misaligns captions and values.
            rt_Data.Cols[0].Width = new Unit(2, UnitTypeEnum.Millimeter);
            rt_Data.Cols[1].Width = new Unit(2, UnitTypeEnum.Millimeter);
            rt_Data.Cols[2].Width = new Unit(8, UnitTypeEnum.Millimeter);
            rt_Data.Cols[3].Width = new Unit(6, UnitTypeEnum.Millimeter);
            rt_Data.Cols[4].Width = new Unit(2, UnitTypeEnum.Millimeter);
            rt_Data.Cols[5].Width = new Unit(4, UnitTypeEnum.Millimeter);
            rt_Data.Cols[6].Width = new Unit(4, UnitTypeEnum.Millimeter);
            rt_Data.Rows[0].Style.Borders.All = thinLine;
            rt_Data.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;

            rt_Data.Cells[0, 0].RenderObject = new RenderText("Rank", boldFont, AlignHorzEnum.Right);
            if (evt.NationsCupMode)
                rt_Data.Cells[0, 1].RenderObject = new RenderText("Bib", boldFont, AlignHorzEnum.Right);

            // Country and name captions share column 2, held as two texts in one RenderArea. The
            // content block uses that same column for the club name and nation.
            RenderArea ra2 = new RenderArea();
            RenderText rt2 = new RenderText("Ctry", boldFont, AlignHorzEnum.Left);
            RenderText rt3 = new RenderText("Name", boldFont, AlignHorzEnum.Left);
            ra2.Children.Add(rt2);
            ra2.Children.Add(rt3);

            rt_Data.Cells[0, 2].RenderObject = ra2;

            if (evt.NationsCupMode)
            {
                rt_Data.Cells[0, 3].RenderObject = new RenderText("Event", boldFont, AlignHorzEnum.Left);
                rt_Data.Cells[0, 4].RenderObject = new RenderText("Position", boldFont, AlignHorzEnum.Right);
                rt_Data.Cells[0, 5].RenderObject = new RenderText("Result", boldFont, AlignHorzEnum.Right);
            }
            rt_Data.Cells[0, 6].RenderObject = new RenderText("Points", boldFont, AlignHorzEnum.Right);
            rt_Data.CellStyle.Padding.Right = new Unit("2mm");

            ra.Children.Add(rt_Data);
            // The heading is never split vertically, so the title and caption row stay on one
            // page.
            ra.SplitVertBehavior = SplitBehaviorEnum.Never; // Nie oddelit toto subec
            return ra;
        }
    }
}
