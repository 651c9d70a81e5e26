/*
 * Prints a list of round items as timetable rows in one block. Each row holds the start time,
 * event, classes, round or squad name, localized state, entry count and, with printCrt, the
 * callroom time. The constructor sorts the items by start time into a new list. getContentBlock
 * writes one row per item from lastindex onward, advancing lastindex, and ends with a 3 mm spacer.
 * The widths match TimetableRoundsHeaderBlock, so its captions line up with these columns.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;
using static norririo.resources.Internationalization.NorririoLocExtension;

namespace norririo.Printing.Timetable
{
    public class TimetableRoundsContentBlock : BlockbasedPrintBlock
    {
        public List<competition.RoundItem> RoundItems;
        public bool printCrt;

        public TimetableRoundsContentBlock(List<competition.RoundItem> Rounds, bool printCrt)
        {
            this.printCrt = printCrt;
            // Items are sorted only by start time. LINQ OrderBy is stable, so items with equal
            // start times keep their input order.
            this.RoundItems = Rounds.OrderBy(r => r.StartTime).ToList();
            this.Type = PrintBlockType.Content;
            this.lastindex = 0;
        }

        /// <summary>
        /// This is the index of the first item not yet printed. After one getContentBlock call it
        /// equals RoundItems.Count, so a further call produces an empty table unless lastindex is
        /// reset.
        /// </summary>
        public int lastindex { get; set; }
        public override C1.C1Preview.RenderObject getContentBlock()
        {
            RenderArea ra = new RenderArea();

            RenderTable rt = new RenderTable();
            rt.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[1].Width = new Unit(4, UnitTypeEnum.Cm);
            rt.Cols[2].Width = new Unit(4, UnitTypeEnum.Cm);
            rt.Cols[3].Width = new Unit(3, UnitTypeEnum.Cm);
            rt.Cols[4].Width = new Unit(3, UnitTypeEnum.Cm);
            rt.Cols[5].Width = new Unit(2, UnitTypeEnum.Cm);
            if (printCrt)
                rt.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Cm);
            // No page break is forced after the table.
            rt.BreakAfter = BreakEnum.None;

            // linectr counts rows within this table, while i walks the full list from lastindex.
            int linectr = 0;
            for (int i = this.lastindex; i < RoundItems.Count; i++)
            {
                var r = RoundItems[i];
                rt.Cells[linectr, 0].RenderObject = new RenderText(r.StartTime.ToString("hh\\:mm"), PrintBlock.defaultfont);
                rt.Cells[linectr, 0].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
                rt.Cells[linectr, 1].RenderObject = new RenderText(r.Round.Event.Name, PrintBlock.defaultfont);
                rt.Cells[linectr, 2].RenderObject = new RenderText(r.Round.Event.getClassesString(false, false, true), PrintBlock.defaultfont);
                rt.Cells[linectr, 3].RenderObject = new RenderText(r.RoundOrSquadName, PrintBlock.defaultfont);
                // The key is built from the state's name, e.g.
                // "norririo.resources:printing:RoundState_" followed by that name.
                var rState = LocExtension.GetLocalizedValue<string>("norririo.resources:printing:RoundState_" + r.State.ToString());

                rt.Cells[linectr, 4].RenderObject = new RenderText(rState, PrintBlock.defaultfont);
                // The count is always printed, so zero shows as "0", unlike the heat group block,
                // which leaves the cell blank.
                var count = r.SingleEntries.Count();
                rt.Cells[linectr, 5].RenderObject = new RenderText(count.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Center);
                if (printCrt)
                    rt.Cells[linectr, 6].RenderObject = new RenderText(r.Round.GetCallroomDateTime(r.Squad).ToString("HH\\:mm"), PrintBlock.defaultfont);
                linectr++;
                this.lastindex++;
            }
            ra.Children.Add(rt);

            var rempty = new RenderEmpty();
            // A 3 mm empty object separates this table from the next printed content.
            rempty.Height= new Unit(3, UnitTypeEnum.Mm);
            ra.Children.Add(rempty);

            return ra;
        }
    }
}
