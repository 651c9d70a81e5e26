#region Using Directives

using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

#endregion

namespace norririo.Printing
{
    /// <summary>
    /// Timetable content listing one heat group per row: time, event, classes, heat group with
    /// round, state, entry count and optionally call room time. Rows are emitted page by page from
    /// lastindex.
    /// </summary>
    public class TimetableHgContentBlock : PrintBlock
    {
        /// <summary>
        /// A List containing the HeatGroups that should be printed
        /// </summary>
        public List<HeatGroup> HeatGroups;

        public bool printCrt;

        /// <summary>
        /// Initializes the TimetableHgContentBlock
        /// </summary>
        /// <param name="HeatGroups">List of HeatGroups to be printed</param>
        /// <param name="printCrt">if true CallRooms will be printed, otherwise they will be hidden</param>
        public TimetableHgContentBlock(List<HeatGroup> HeatGroups, bool printCrt)
        {
            // Set LineHeight to normal Height, this allows to use this.LineHeight instead of setting 
            // the Height of each Row
            LineHeight = normalLineHeight;
            // Decides whether a seventh column exists; must match the header block's setting or
            // columns misalign.
            this.printCrt = printCrt;

            // sort the List by Time
            this.HeatGroups = HeatGroups.OrderBy(r => r.Time).ToList();

            // Set the Type of the Block
            this.Type = PrintBlockType.Content;

            // set lastindex to 0
            lastindex = 0;
        }

        /// <summary>
        /// Next heat group to print; advanced per row so successive calls continue across pages.
        /// </summary>
        public int lastindex { get; set; }

        public override RenderArea getContentWithHeight(double height)
        {
            // create an empty RenderArea
            RenderArea area = new RenderArea();

            // create a RenderTable
            RenderTable table = new RenderTable();

            // set width's for each Column
            table.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            // Widths mirror TimetableHgHeaderBlock so headers line up with data.
            table.Cols[1].Width = new Unit(4, UnitTypeEnum.Centimeter);
            table.Cols[2].Width = new Unit(4, UnitTypeEnum.Centimeter);
            table.Cols[3].Width = new Unit(3, UnitTypeEnum.Centimeter);
            table.Cols[4].Width = new Unit(3, UnitTypeEnum.Centimeter);
            table.Cols[5].Width = new Unit(2, UnitTypeEnum.Centimeter);

            if (printCrt)
            {
                table.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            }

            // Name the Table
            table.Name = "rtData";

            // The Table shouldn't break on a page
            table.BreakAfter = BreakEnum.None;

            // get used heigth
            double usedheight = 0;
            // The first line is reserved before any row, mirroring the extra LineHeight in
            // Height().
            usedheight += LineHeight;

            // counter for current row
            int count = 0;

            // loop over rows
            for (int z = lastindex; z < HeatGroups.Count; z++)
            {
                HeatGroup hg = HeatGroups[z];

                table.Cells[count, 0].RenderObject = new RenderText(hg.Time.ToString(@"hh\:mm"), defaultfont);
                table.Cells[count, 0].RenderObject.Style.Spacing = normalLineOffset;
                table.Cells[count, 1].RenderObject = new RenderText(hg.Round.Event.Name, defaultfont);
                table.Cells[count, 2].RenderObject = new RenderText(hg.Round.Event.getClassesString(false, false, true), defaultfont);
                table.Cells[count, 3].RenderObject = new RenderText(hg.Name + "(" + hg.Round.Name + ")", defaultfont);
                // The state is looked up under a key built from the enum's name, so every state
                // value needs a matching resource entry.
                var state = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:HeatgroupState_" + hg.State, null, null);
                table.Cells[count, 4].RenderObject = new RenderText(state, defaultfont);
                table.Cells[count, 5].RenderObject = new RenderText($"{hg.Entries.Count}", defaultfont, AlignHorzEnum.Center);

                if (printCrt)
                {
                    table.Cells[count, 6].RenderObject = new RenderText(hg.getCallroomTime().ToString(@"hh\:mm"), defaultfont);
                }


                usedheight += LineHeight;
                count++;
                lastindex++;

                // The check follows the row, so a page can hold one row beyond height.
                if (usedheight >= height)
                {
                    break;
                }
            }

            // add the table to the area
            area.Children.Add(table);

            // add an empty area to the end of the block to avoid a space to the footer
            RenderEmpty renderempty = new RenderEmpty() { Height = new Unit(3, UnitTypeEnum.Millimeter) };
            area.Children.Add(renderempty);

            return area;
        }

        /// <summary>
        /// Calculates the Height of the remaining part of the TimetableHgContentBlock.
        /// </summary>
        /// <returns>The approximated Height of the remaining Block</returns>
        public override double Height()
        {
            // LineHeight * count of lines
            if (lastindex >= HeatGroups.Count)
            {
                return 0;
            }
            else
            {
                // Example: 20 heat groups with 12 printed and LineHeight L give 8L + L = 9L.
                return LineHeight * (HeatGroups.Count - lastindex) + LineHeight;
            }
        }
    }
}
