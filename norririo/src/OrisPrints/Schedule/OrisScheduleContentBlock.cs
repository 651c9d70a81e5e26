/*
 * Prints a day's schedule as one table row per scheduled line, in time order. The constructor
 * sorts the lines by DateTime, records the count in LineCount and sets up a three-column template
 * of 5, 8 and 8 cm, the same widths as OrisScheduleHeaderBlock's header table, so the columns line
 * up. Each GetCurrentLine call then fills the row at CurrentLineIndex with the start time, the
 * event short name and a round label.
 */
using C1.C1Preview;
using norririo.resources.Printing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace norririo.OrisPrints.Schedule
{
    public class OrisScheduleContentBlock : TableLinebasedPrintBlock
    {
        public OrisScheduleContentBlock(List<OrisScheduleLine> lines)
        {
            Type = PrintBlockType.Content;

            // Sorting once here makes the line index follow time order. OrderBy is stable, so
            // lines with the same DateTime keep their input order.
            orderedscheduleLines = lines.OrderBy(r => r.DateTime).ToList();

            LineCount = orderedscheduleLines.Count;

            rt_Template = new RenderTable();

            rt_Template.Cols[0].Width = new Unit(5, UnitTypeEnum.Centimeter);
            rt_Template.Cols[1].Width = new Unit(8, UnitTypeEnum.Centimeter);
            rt_Template.Cols[2].Width = new Unit(8, UnitTypeEnum.Centimeter);

            rt_Template.CellStyle.Padding.Right = new Unit("2mm");
            rt_Template.CellStyle.Padding.Bottom = new Unit("1mm");
        }

        private readonly List<OrisScheduleLine> orderedscheduleLines;

        public override RenderObject GetCurrentLine()
        {
            var entry = orderedscheduleLines[CurrentLineIndex];

            // Only the time of day is printed, as two-digit hours and minutes. The backslash
            // escapes the colon, which a TimeSpan custom format requires.
            rt_Data.Cells[0, 0].RenderObject = new RenderText(entry.DateTime.TimeOfDay.ToString(@"hh\:mm"), PrintBlock.defaultfont, AlignHorzEnum.Right);

            // An alternative evaluation's short name takes precedence over the event's own. Its
            // null-conditional chain can yield null text, whereas the event branch dereferences
            // every level directly.
            if (entry.AlternativeEvaluation != null)
            {
                rt_Data.Cells[0, 1].RenderObject = new RenderText(entry.AlternativeEvaluation.ExtraNames?.Print?.ShortName, PrintBlock.defaultfont, AlignHorzEnum.Left);

            }
            else
            {
                rt_Data.Cells[0, 1].RenderObject = new RenderText(entry.Event.ExtraNames.Print.ShortName, PrintBlock.defaultfont, AlignHorzEnum.Left);
            }

            // The third column is chosen by priority: the medal ceremony label, then the heat
            // group name, then the round name. If none applies, this call assigns nothing to that
            // cell.
            if (entry.MedalCeremony)
            {
                rt_Data.Cells[0, 2].RenderObject = new RenderText("Medal Ceremony", PrintBlock.defaultfont, AlignHorzEnum.Left);
            }
            else if (entry.HeatGroup != null)
            {
                rt_Data.Cells[0, 2].RenderObject = new RenderText(entry.HeatGroup.ExtraNames?.Print?.Name, PrintBlock.defaultfont, AlignHorzEnum.Left);
            }
            else if (entry.Round != null)
            {
                rt_Data.Cells[0, 2].RenderObject = new RenderText(entry.Round.ExtraNames?.Print?.Name, PrintBlock.defaultfont, AlignHorzEnum.Left);
            }

            return rt_Data;
        }
    }
}
