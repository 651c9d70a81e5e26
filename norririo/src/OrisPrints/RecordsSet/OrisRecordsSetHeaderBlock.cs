/*
 * Prints the fixed title row for a records list, with the same eight column widths as
 * OrisRecordsSetContentBlock so each title sits over its values. The row is bordered and
 * vertically centred, with Result right-aligned like the result values. The header is kept from
 * splitting across pages.
 */
using C1.C1Preview;
using System;
using System.Drawing.Printing;
using norririo.competition;
using norririo.resources.Printing;

namespace norririo.OrisPrints.RecordsSet
{
    public class OrisRecordsSetHeaderBlock : BlockbasedPrintBlock
    {

        public OrisRecordsSetHeaderBlock(Competition comp)
        {
            Competition = comp;
            Continue = false;
            Type = PrintBlockType.Header;
        }

        public Competition Competition { get; set; }

        public override RenderObject getContentBlock()
        {
            RenderArea ra = new RenderArea();
            RenderTable rt = new RenderTable();
            rt.Name = "rttop";
            // Widths must stay in step with the content block's columns.
            rt.Cols[0].Width = new Unit(3, UnitTypeEnum.Cm);
            rt.Cols[1].Width = new Unit(6, UnitTypeEnum.Cm);
            rt.Cols[2].Width = new Unit(4, UnitTypeEnum.Cm);
            rt.Cols[3].Width = new Unit(3, UnitTypeEnum.Cm);
            rt.Cols[4].Width = new Unit(6, UnitTypeEnum.Cm);
            rt.Cols[5].Width = new Unit(2, UnitTypeEnum.Cm);
            rt.Cols[6].Width = new Unit(2, UnitTypeEnum.Cm);
            rt.Cols[7].Width = new Unit(4, UnitTypeEnum.Cm);            
            rt.Rows[0].Style.Borders.All = thinLine;
            rt.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;
            // Titles follow the content block's column order: record type, event, phase, date,
            // athlete or team, country, wind, result.
            rt.Cells[0, 0].RenderObject = new RenderText("Record Type", boldFont, AlignHorzEnum.Left);
            rt.Cells[0, 1].RenderObject = new RenderText("Event", boldFont, AlignHorzEnum.Left);
            rt.Cells[0, 2].RenderObject = new RenderText("Phase", boldFont, AlignHorzEnum.Left);
            rt.Cells[0, 3].RenderObject = new RenderText("Date", boldFont, AlignHorzEnum.Left);
            rt.Cells[0, 4].RenderObject = new RenderText("Athlete / Team", boldFont, AlignHorzEnum.Left);
            rt.Cells[0, 5].RenderObject = new RenderText("Ctry", boldFont, AlignHorzEnum.Left);
            rt.Cells[0, 6].RenderObject = new RenderText("Wind", boldFont, AlignHorzEnum.Left);
            rt.Cells[0, 7].RenderObject = new RenderText("Result", boldFont, AlignHorzEnum.Right);
            rt.CellStyle.Padding.Right = new Unit("2mm");

            ra.Children.Add(rt);
            // The header is never split vertically across a page break.
            ra.SplitVertBehavior = SplitBehaviorEnum.Never;
            return ra;
        }
    }
}
