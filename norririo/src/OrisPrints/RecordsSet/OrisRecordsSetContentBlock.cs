/*
 * Lists a set of records under one record-type label in an 8-column table. The constructor sorts
 * the records by the World Athletics order of their event and then by the event's short
 * international name. It writes the record-type label into the first cell of the table.
 * getContentBlock then writes one row per record, starting at row 0, so the label shares a row
 * with the first record. The column widths match OrisRecordsSetHeaderBlock.
 */
using C1.C1Preview;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using norririo.competition;
using norririo.resources.Printing;

namespace norririo.OrisPrints.RecordsSet
{
    public class OrisRecordsSetContentBlock : BlockbasedPrintBlock
    {
        readonly List<Record> records;
        /// <summary>
        /// A single table is kept per block, so the label written in the constructor and the rows
        /// written later end up together.
        /// </summary>
        private RenderTable rt_Data = new RenderTable();

        public OrisRecordsSetContentBlock(List<Record> records, string recordType)
        {
            rt_Data.Cols[0].Width = new Unit(3, UnitTypeEnum.Cm);
            rt_Data.Cols[1].Width = new Unit(6, UnitTypeEnum.Cm);
            rt_Data.Cols[2].Width = new Unit(4, UnitTypeEnum.Cm);
            rt_Data.Cols[3].Width = new Unit(3, UnitTypeEnum.Cm);
            rt_Data.Cols[4].Width = new Unit(6, UnitTypeEnum.Cm);
            rt_Data.Cols[5].Width = new Unit(2, UnitTypeEnum.Cm);
            rt_Data.Cols[6].Width = new Unit(2, UnitTypeEnum.Cm);
            rt_Data.Cols[7].Width = new Unit(4, UnitTypeEnum.Cm);
            rt_Data.CellStyle.Padding.Right = new Unit("2mm");
            rt_Data.CellStyle.Padding.Bottom = new Unit("1mm");

            // Records without an Entry, Round or Event get a null sort key.
            this.records = records.OrderBy(r => r.Entry?.Round?.Event?.getWorldAthleticsOrder()).ThenBy(r => r.EventShortInternational).ToList();
            // The label appears only once, in row 0, column 0; later rows leave column 0 empty.
            rt_Data.Cells[0, 0].RenderObject = new RenderText(recordType, defaultfont, AlignHorzEnum.Left);
            rt_Data.Style.Spacing.Bottom = new Unit("2mm");
        }
 
        public override RenderObject getContentBlock()
        {
            int r = 0;
            foreach (var rc in records)
            {
                // Like the sort key, this tolerates a missing Entry, Round or Event and leaves the
                // affected cells empty.
                rt_Data.Cells[r, 1].RenderObject = new RenderText(rc.Entry?.Round?.Event?.ExtraNames.Print.Name ?? "", defaultfont, AlignHorzEnum.Left);
                // The phase is the round name. When the round has more than one heat group and the
                // entry is a SingleEntry, the heat group name is used instead.
                string ph = rc.Entry?.Round?.Name ?? "";
                if (rc.Entry?.Round?.HeatGroups.Count > 1)
                    if (rc.Entry as SingleEntry is SingleEntry se)
                        ph = se.HeatGroup.Name;
                rt_Data.Cells[r, 2].RenderObject = new RenderText(ph, defaultfont, AlignHorzEnum.Left);
                // Day without a leading zero and an invariant-culture month, for example "5 Mar".
                rt_Data.Cells[r, 3].RenderObject = new RenderText(rc.Date.ToString("%d MMM", System.Globalization.CultureInfo.InvariantCulture), defaultfont, AlignHorzEnum.Left);
                rt_Data.Cells[r, 4].RenderObject = new RenderText(rc.CompetitorFullname, defaultfont, AlignHorzEnum.Left);
                rt_Data.Cells[r, 5].RenderObject = new RenderText(rc.CompetitorNation, defaultfont, AlignHorzEnum.Left);
                string wd = "";
                // Sign is always shown for nonzero wind: 1.2 gives "+1.2" and -0.4 gives "-0.4",
                // while zero, or a value that rounds to zero, gives "0.0". With no wind value the
                // cell stays empty.
                if (rc.Wind.HasValue)
                    wd = rc.Wind.Value.ToString("+0.0;-0.0;0.0");
                rt_Data.Cells[r, 6].RenderObject = new RenderText(wd, defaultfont, AlignHorzEnum.Left);
                // The result is formatted with the event's ValueFormat; with no event reachable
                // the cell is empty.
                rt_Data.Cells[r, 7].RenderObject = new RenderText(rc.Entry?.Round?.Event != null ? rc.OutputValue(rc.Entry.Round.Event.ValueFormat) : "", defaultfont, AlignHorzEnum.Right);
                r++;
            }
            return rt_Data;
        }
    }
}
