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
    /// Timetable content listing one round per row with the same columns as the heat group
    /// timetable; paged from lastindex across calls.
    /// </summary>
    public class TimetableRoundsContentBlock : PrintBlock
    {
        /// <summary>
        /// A List containing the Rounds that should be printed
        /// </summary>
        public List<Round> Rounds;

        public bool printCrt;

        /// <summary>
        /// Initializes the TimetableRoundsContentBlock
        /// </summary>
        /// <param name="Rounds">List of Rounds to be printed</param>
        /// <param name="printCrt">if true CallRooms will be printed, otherwise they will be hidden</param>
        public TimetableRoundsContentBlock(List<Round> Rounds, bool printCrt)
        {
            // Set LineHeight to normal Height, this allows to use this.LineHeight instead of setting 
            // the Height of each Row
            LineHeight = normalLineHeight;
            // Controls the seventh column; must agree with the header used alongside it.
            this.printCrt = printCrt;

            // sort the List by Time
            this.Rounds = Rounds.OrderBy(r => r.Time).ToList();

            // Set the Type of the Block
            this.Type = PrintBlockType.Content;

            // set lastindex to 0
            lastindex = 0;
        }

        /// <summary>
        /// Next round to print; persists so each page continues where the last stopped.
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
            // Widths mirror the heat group header, which is the header layout these columns align
            // to.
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
            // Reserves one line up front, matching the extra LineHeight in Height().
            usedheight += LineHeight;

            // counter for current row
            int count = 0;

            // loop over rows
            for (int z = lastindex; z < Rounds.Count; z++)
            {
                Round round = Rounds[z];

                table.Cells[count, 0].RenderObject = new RenderText(round.Time.ToString(@"hh\:mm"), defaultfont);
                table.Cells[count, 0].RenderObject.Style.Spacing = normalLineOffset;
                table.Cells[count, 1].RenderObject = new RenderText(round.Event.Name, defaultfont);
                table.Cells[count, 2].RenderObject = new RenderText(round.Event.getClassesString(false, false, true), defaultfont);
                table.Cells[count, 3].RenderObject = new RenderText(round.Name, defaultfont);
                // Resource key is built from the state enum name, so each state needs a
                // RoundState_ entry.
                var state = LocExtension.GetLocalizedValue<string>("norririo.resources:ui:RoundState_" + round.State, null, null);
                table.Cells[count, 4].RenderObject = new RenderText(state, defaultfont);
                table.Cells[count, 5].RenderObject = new RenderText($"{round.SingleEntries.Count}", defaultfont, AlignHorzEnum.Center);

                if (printCrt)
                {
                    table.Cells[count, 6].RenderObject = new RenderText(round.getCallroomTime().ToString(@"hh\:mm"), defaultfont);
                }


                usedheight += LineHeight;
                count++;
                lastindex++;

                // Tested after adding the row, so the last row may overrun height by one line.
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
        /// Calculates the Height of the remaining part of the TimetableRoundsContentBlock.
        /// </summary>
        /// <returns>The approximated Height of the remaining Block</returns>
        public override double Height()
        {
            // LineHeight * count of lines
            if (lastindex >= Rounds.Count)
            {
                return 0;
            }
            else
            {
                // Example: 7 rounds left at LineHeight L give 7L + L = 8L.
                return LineHeight * (Rounds.Count - lastindex) + LineHeight;
            }
        }
    }
}
