/*
 * Prints a list of heat groups as timetable rows in one block. Each row holds the time, event,
 * classes, heat group name, localized state, entry count and, with printCrt, the callroom time.
 * The constructor sorts the groups into a new list. getContentBlock then writes one table row per
 * group, starting at lastindex and advancing it as it goes, and ends with a 3 mm spacer. The
 * column widths match TimetableHgHeaderBlock, so its captions sit above these columns.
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
    public class TimetableHgContentBlock : BlockbasedPrintBlock
    {
        public List<competition.HeatGroup> HeatGroups;
        public bool printCrt;

        public TimetableHgContentBlock(List<competition.HeatGroup> HeatGroups, bool printCrt)
        {
            this.printCrt = printCrt;
            // Groups are sorted by time, then by event name, round name and heat group name.
            // ToList builds a new list, so the caller's list keeps its order.
            this.HeatGroups = HeatGroups.OrderBy(r => r.Time).ThenBy(hg => hg.Round.Event.Name).ThenBy(hg => hg.Round.Name).ThenBy(hg => hg.Name).ToList();
            this.Type = PrintBlockType.Content;
            this.lastindex = 0;
        }

        /// <summary>
        /// This is the index of the first heat group not yet printed. Each getContentBlock call
        /// renders from here to the end and leaves it at HeatGroups.Count, so a further call yields
        /// a table with no rows unless lastindex is reset.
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

            // linectr numbers the rows inside this table, while i indexes the whole list. Rows
            // therefore start at 0 even when lastindex does not, e.g. lastindex 3 puts
            // HeatGroups[3] in row 0.
            int linectr = 0;
            for (int i = this.lastindex; i < HeatGroups.Count; i++)
            {
                var hg = HeatGroups[i];
                rt.Cells[linectr, 0].RenderObject = new RenderText(hg.Time.ToString("hh\\:mm"), PrintBlock.defaultfont);
                rt.Cells[linectr, 0].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
                rt.Cells[linectr, 1].RenderObject = new RenderText(hg.Round.Event.Name, PrintBlock.defaultfont);
                rt.Cells[linectr, 2].RenderObject = new RenderText(hg.Round.Event.getClassesString(false, false, true), PrintBlock.defaultfont);
                rt.Cells[linectr, 3].RenderObject = new RenderText(hg.Name, PrintBlock.defaultfont);
                // The resource key is built from the enum name, e.g. a state of HeatSet looks up
                // "norririo.resources:printing:HeatgroupState_HeatSet".
                var hgState = GetLocalizedValue<string>("norririo.resources:printing:HeatgroupState_" + hg.State.ToString());

                // A group marked HeatSet with no real competing entries shows a separate
                // pseudo-state text instead of the normal HeatSet text.
                if(hg.State == Dradetra.Athletics.Enums.HeatgroupState.HeatSet && hg.RealCompetingSingleEntries.Count == 0)
                            hgState = LocExtension.GetLocalizedValue<string>("norririo.resources:printing:HeatgroupPseudoState_HeatSet");

                rt.Cells[linectr, 4].RenderObject = new RenderText(hgState, PrintBlock.defaultfont);
                // A count of zero leaves the cell blank rather than printing "0".
                rt.Cells[linectr, 5].RenderObject = new RenderText(hg.RealCompetingSingleEntries.Count > 0 ? hg.RealCompetingSingleEntries.Count.ToString() : "", PrintBlock.defaultfont, AlignHorzEnum.Center);
                if (printCrt)
                    rt.Cells[linectr, 6].RenderObject = new RenderText(hg.CallroomTime.ToString("hh\\:mm"), PrintBlock.defaultfont);
                linectr++;
                this.lastindex++;
            }

            ra.Children.Add(rt);

            var rempty = new RenderEmpty();
            // A 3 mm empty object separates this table from whatever is printed next.
            rempty.Height= new Unit(3, UnitTypeEnum.Mm);
            ra.Children.Add(rempty);

            return ra;
        }
    }
}
