/*
 * Prints the event's intermediate points, leaving out those of type Other and sorting by Order,
 * three side by side on each line. The 11-column layout has three groups: a 6 cm name column, then
 * 2.5 cm and 1.5 cm bordered cells. The first two groups are followed by a 1 cm bordered column.
 * The constructor builds the filtered list and sets LineCount to its size. It also lays out the
 * template table. Each GetCurrentLine call fills rt_Data with the names starting at
 * CurrentLineIndex and then moves CurrentLineIndex on by three.
 */
using norririo.competition;
using norririo.resources.Printing;
using C1.C1Preview;
using System.Collections.Generic;
using System.Linq;

namespace norririo.Printing.Executionlist
{
    public class ExecutionlistIntermediateTimeBlock : TableLinebasedPrintBlock
    {
        public ExecutionlistIntermediateTimeBlock(HeatGroup hg)
        {
            this.heatgroup = hg;
            this.Type = PrintBlockType.Content;
            // The same filter and order as in the intermediate-time header, so captions and lines
            // line up group by group.
            intermediateTimeValues = heatgroup.Round.Event.IntermediateTimes
                .Where(it => it.Type != Dradetra.Athletics.Enums.IntermediateType.Other)
                .OrderBy(it => it.Order)
                .ToList();
            this.LineCount = intermediateTimeValues.Count;

            rt_Template = new RenderTable();
            // These widths match the header's columns one for one; a change to either table would
            // shift the captions against these cells.
            rt_Template.Cols[0].Width = new Unit(6, UnitTypeEnum.Centimeter);
            rt_Template.Cols[1].Width = new Unit(2.5, UnitTypeEnum.Centimeter);
            rt_Template.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt_Template.Cols[3].Width = new Unit(1, UnitTypeEnum.Centimeter);

            rt_Template.Cols[4].Width = new Unit(6, UnitTypeEnum.Centimeter);
            rt_Template.Cols[5].Width = new Unit(2.5, UnitTypeEnum.Centimeter);
            rt_Template.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt_Template.Cols[7].Width = new Unit(1, UnitTypeEnum.Centimeter);

            rt_Template.Cols[8].Width = new Unit(6, UnitTypeEnum.Centimeter);
            rt_Template.Cols[9].Width = new Unit(2.5, UnitTypeEnum.Centimeter);
            rt_Template.Cols[10].Width = new Unit(1.5, UnitTypeEnum.Centimeter);

            // Only the value columns get borders; the name columns 0, 4 and 8 stay unbordered at
            // the column level.
            rt_Template.Cols[1].Style.Borders.All = PrintBlock.thinLine;
            rt_Template.Cols[2].Style.Borders.All = PrintBlock.thinLine;
            rt_Template.Cols[3].Style.Borders.All = PrintBlock.thinLine;

            rt_Template.Cols[5].Style.Borders.All = PrintBlock.thinLine;
            rt_Template.Cols[6].Style.Borders.All = PrintBlock.thinLine;
            rt_Template.Cols[7].Style.Borders.All = PrintBlock.thinLine;

            rt_Template.Cols[9].Style.Borders.All = PrintBlock.thinLine;
            rt_Template.Cols[10].Style.Borders.All = PrintBlock.thinLine;
        }

        public HeatGroup heatgroup { get; set; }
        private readonly List<IntermediateTime> intermediateTimeValues;


        public override RenderObject GetCurrentLine()
        {
            // CurrentLineIndex must point at an existing entry, since this index is read without a
            // bounds check.
            IntermediateTime it = intermediateTimeValues[CurrentLineIndex];
            // we layout the line manually since we might cut of the time by the page height
            rt_Data.Rows[0].Height = new Unit(PrintBlock.normalLineHeight, UnitTypeEnum.Mm);
            rt_Data.Rows[0].Style.Borders.All = PrintBlock.thinLine;
            rt_Data.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;

            rt_Data.Cells[0, 0].Area.Children.Add(new RenderText(it.Name, PrintBlock.boldFont, AlignHorzEnum.Left));
            // Sizes the text to its cell's height; row height and vertical centring are set on the
            // row above.
            rt_Data.Cells[0, 0].Area.Children[0].Height = new Unit("parent.height");


            // The second slot is filled only when an entry exists after the current one. With 5
            // entries and index 3, 4 > 3 fills it with entry 4. Then 3 > 3 fails, so the third
            // slot stays empty.
            if ((intermediateTimeValues.Count - 1) > CurrentLineIndex)
            {
                IntermediateTime it2 = intermediateTimeValues[CurrentLineIndex + 1];
                rt_Data.Cells[0, 4].Area.Children.Add(new RenderText(it2.Name, PrintBlock.boldFont, AlignHorzEnum.Left));
                rt_Data.Cells[0, 4].Area.Children[0].Height = new Unit("parent.height");
            }

            if ((intermediateTimeValues.Count - 2) > CurrentLineIndex)
            {
                IntermediateTime it3 = intermediateTimeValues[CurrentLineIndex + 2];
                rt_Data.Cells[0, 8].Area.Children.Add(new RenderText(it3.Name, PrintBlock.boldFont, AlignHorzEnum.Left));
                rt_Data.Cells[0, 8].Area.Children[0].Height = new Unit("parent.height");
            }
            // One printed line uses three entries, so the next call starts three entries further
            // on.
            CurrentLineIndex += 3;

            return rt_Data;
        }


    }


}
