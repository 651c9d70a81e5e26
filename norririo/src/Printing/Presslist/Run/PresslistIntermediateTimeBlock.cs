/*
 * Renders a heat group's recorded intermediate times as table rows, one row per value, spread over
 * as many page slices as needed. The constructor filters and sorts the values once. lastindex is
 * the cursor shared by getContentWithHeight and Height: each content call resumes at it and
 * advances it, and Height reports only the rows still left.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;

namespace norririo.Printing.Presslist.Run
{
    public class PresslistIntermediateTimeBlock : PrintBlock
    {
        private readonly List<IntermediateTimeValue> intermediateTimesValues;
        public PresslistIntermediateTimeBlock(HeatGroup hg, Printings.PrintContainer printContainer)
        {
            this.printContainer = printContainer;
            this.heatgroup = hg;
            this.LineHeight = 4;
            this.Type = PrintBlockType.Content;

            // Values with no IntermediateTime are dropped because the rows read its Name and
            // Order. Values with a TimeValue of zero or less are dropped too, so they never print.
            intermediateTimesValues = heatgroup.IntermediateTimeValues
                .Where(inter => inter.IntermediateTime != null && inter.TimeValue > 0)
                .OrderBy(it => it.IntermediateTime.Order).ToList();
            this.lastindex = 0;
        }

        public HeatGroup heatgroup { get; set; }

        public int lastindex { get; set; }
        public Printings.PrintContainer printContainer { get; set; }

        /// <summary>
        /// Rows are added until the running total reaches the height budget. The check comes after
        /// each row, so at least one row is emitted and the last may overshoot. With height 10 and
        /// LineHeight 4, the totals go 4, 8, 12, so three rows print.
        /// </summary>
        public override RenderArea getContentWithHeight(double height)
        {
            double gesamt = 0;
            RenderArea ra = new RenderArea();

            // Once the cursor passes the last value, an empty area is returned, so repeated calls
            // stop producing rows.
            if (intermediateTimesValues == null || intermediateTimesValues.Count == 0 || lastindex >= intermediateTimesValues.Count)
            {
                return ra;
            }

            RenderTable rt = new RenderTable();
            rt.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[2].Width = new Unit(1, UnitTypeEnum.Cm);
            rt.Cols[3].Width = new Unit(4, UnitTypeEnum.Cm);
            rt.Cols[4].Width = new Unit(3, UnitTypeEnum.Cm);
            rt.Cols[5].Width = new Unit(9, UnitTypeEnum.Cm);
            rt.Name = "rtData";
            rt.BreakAfter = BreakEnum.None;
            int rowcounter = 0;
            for (int i = lastindex; i < intermediateTimesValues.Count; i++)
            {
                IntermediateTimeValue inter = intermediateTimesValues[i];
                rt.Cells[rowcounter, 0].Area.Children.Add(new RenderText(inter.IntermediateTime.Name, PrintBlock.boldFont, AlignHorzEnum.Left));

                string value = TextHelper.GetTimeString(inter.TimeValue, 2, heatgroup.Round.Event.ValueFormat);

                rt.Cells[rowcounter, 1].Area.Children.Add(new RenderText(value, PrintBlock.defaultfont, AlignHorzEnum.Center));
                // A value without an Entry still prints its name and time, but the bib, name and
                // nation cells stay blank.
                if (inter.Entry != null)
                {
                    rt.Cells[rowcounter, 2].Area.Children.Add(new RenderText(inter.Entry.Competitor.Bib, PrintBlock.defaultfont, AlignHorzEnum.Center));
                    rt.Cells[rowcounter, 3].Area.Children.Add(new RenderText(inter.Entry.Competitor.Name, PrintBlock.defaultfont, AlignHorzEnum.Left));
                    rt.Cells[rowcounter, 4].Area.Children.Add(new RenderText(competition.Helper.NationText.ToSelectedNationText(inter.Entry.Competitor), PrintBlock.defaultfont, AlignHorzEnum.Center));
                }
                gesamt += LineHeight;
                rowcounter++;
                lastindex++;
                if (gesamt >= height)
                    break;
            }
            ra.Children.Add(rt);
            var line = new RenderEmpty();
            line.Height = new Unit(3, UnitTypeEnum.Mm);
            ra.Children.Add(line);
            return ra;
        }

        public override double Height()
        {
            if (lastindex >= intermediateTimesValues.Count)
                return 0;
            // This is the remaining rows plus one extra LineHeight. With 5 values and lastindex 2,
            // it gives 4*3+4 = 16.
            return LineHeight * (intermediateTimesValues.Count - lastindex) + LineHeight;
        }
    }
}
