/*
 * Prints one timetable line per call as a single table row, so the line-based print flow can place
 * lines one at a time. The constructor fixes the column layout in rt_Template and reports the
 * number of lines through LineCount. GetCurrentLine then fills row 0 of rt_Data from the line at
 * CurrentLineIndex, which the caller sets before each call. The column widths and optional columns
 * follow the same flags as TimetableElementHeaderBlock, so rows line up under its captions only
 * when both get the same flags.
 */
using C1.C1Preview;
using System;
using norririo.competition;
using norririo.resources;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

namespace norririo.Printing.Timetable
{
    public class TimetableElementContentBlock : TableLinebasedPrintBlock
    {
        public bool printCrt;
        public competition.Helper.TimetableBlock ttBlock;
        bool printHeats = false;
        bool hideStatus = false;
        public TimetableElementContentBlock(competition.Helper.TimetableBlock ttblock, bool printHeats, bool printCrt, bool hideStatus)
        {
            this.printCrt = printCrt;
            ttBlock = ttblock;
            this.printHeats = printHeats;
            this.Type = PrintBlockType.Content;
            this.LineCount = ttblock.OrderedLines.Count;
            this.hideStatus = hideStatus;
            this.rt_Template = new RenderTable();
            // Widths add up to 1.5 + 4 + 4 + 3 + 3 + 2 = 17.5 cm and match the header table column
            // for column.
            rt_Template.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[1].Width = new Unit(4, UnitTypeEnum.Cm);
            rt_Template.Cols[2].Width = new Unit(4, UnitTypeEnum.Cm);
            rt_Template.Cols[3].Width = new Unit(3, UnitTypeEnum.Cm);
            rt_Template.Cols[4].Width = new Unit(3, UnitTypeEnum.Cm);
            rt_Template.Cols[5].Width = new Unit(2, UnitTypeEnum.Cm);
            // The callroom column is added only with printCrt, which widens the row to 19 cm.
            if (printCrt)
                rt_Template.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Cm);
        }
        public override C1.C1Preview.RenderObject GetCurrentLine()
        {
            int i = 0;  // line
            var l = ttBlock.OrderedLines[this.CurrentLineIndex];  // timetable line
            // The backslash makes the colon a literal separator between the hour and minute parts.
            this.rt_Data.Cells[i, 0].RenderObject = new RenderText(l.Time.ToString("hh\\:mm"), PrintBlock.defaultfont);
            this.rt_Data.Cells[i, 0].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
            this.rt_Data.Cells[i, 1].RenderObject = new RenderText(l.EventName, PrintBlock.defaultfont);
            this.rt_Data.Cells[i, 2].RenderObject = new RenderText(l.ClassString, PrintBlock.defaultfont);
            this.rt_Data.Cells[i, 3].RenderObject = new RenderText(l.HeatOrRoundName, PrintBlock.defaultfont);
            // With hideStatus the status cell gets no text, but column 4 keeps its width, so the
            // entries and callroom columns stay aligned with the header.
            if (!hideStatus)
                this.rt_Data.Cells[i, 4].RenderObject = new RenderText(l.Status, PrintBlock.defaultfont);
            this.rt_Data.Cells[i, 5].RenderObject = new RenderText(l.EntriesCount, PrintBlock.defaultfont, AlignHorzEnum.Center);
            // A line without a callroom time gets no text in column 6.
            if (printCrt)
                if (l.CallroomTime.HasValue)
                    this.rt_Data.Cells[i, 6].RenderObject = new RenderText(l.CallroomTime.Value.ToString("hh\\:mm"), PrintBlock.defaultfont);

            return this.rt_Data;
        }
    }
}
