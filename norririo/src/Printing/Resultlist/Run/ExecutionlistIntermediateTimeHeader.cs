/*
 * Builds the column-heading row for an intermediate-time execution list. It is laid out as three
 * side-by-side groups of intermediate time, time and bib, separated by narrow gap columns. The
 * constructor reads the intermediate times defined on the heat group's event rather than recorded
 * values. Here that list only decides whether a heading is printed at all. Height is fixed at 15.
 */
using C1.C1Preview;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing.Resultlist.Run
{
    public class ExecutionlistIntermediateTimeHeader : PrintBlock
    {
        private readonly List<IntermediateTime> intermediateTimesValues;
        public ExecutionlistIntermediateTimeHeader(HeatGroup hg)
        {
            this.heatgroup = hg;
            this.LineHeight = 4;
            this.Type = PrintBlockType.Content;

            // The event's intermediate times come through heatgroup.Round.Event, so the heat group
            // must have a round with an event. Only the count is used in this class.
            intermediateTimesValues = heatgroup.Round.Event.IntermediateTimes.OrderBy(it => it.Order).ToList();

            this.lastindex = 0;
        }

        public HeatGroup heatgroup { get; set; }
        public int lastindex { get; set; }

        public override RenderArea getContentWithHeight(double height)
        {
            RenderArea ra = new RenderArea();
            // An event with no intermediate times yields an empty area. lastindex is never
            // advanced in this class.
            if (intermediateTimesValues == null || intermediateTimesValues.Count == 0 || lastindex >= intermediateTimesValues.Count)
            {
                return ra;
            }

            RenderTable rt = new RenderTable();
            // There are eleven columns. Groups sit at 0–2, 4–6 and 8–10, with 1 cm gaps at 3 and
            // 7. Each group is 6+2.5+1.5 = 10 cm, so the row is 3*10+2*1 = 32 cm wide.
            rt.Cols[0].Width = new Unit(6, UnitTypeEnum.Cm);
            rt.Cols[1].Width = new Unit(2.5, UnitTypeEnum.Cm);
            rt.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[3].Width = new Unit(1, UnitTypeEnum.Cm);
            rt.Cols[4].Width = new Unit(6, UnitTypeEnum.Cm);
            rt.Cols[5].Width = new Unit(2.5, UnitTypeEnum.Cm);
            rt.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[7].Width = new Unit(1, UnitTypeEnum.Cm);
            rt.Cols[8].Width = new Unit(6, UnitTypeEnum.Cm);
            rt.Cols[9].Width = new Unit(2.5, UnitTypeEnum.Cm);
            rt.Cols[10].Width = new Unit(1.5, UnitTypeEnum.Cm);

            // The border is applied to the whole first row, so the gap columns are outlined as
            // well.
            rt.Rows[0].Style.Borders.All = PrintBlock.thinLine;
            rt.Name = "rtData";
            rt.BreakAfter = BreakEnum.None;

            rt.Cells[0, 0].Area.Children.Add(new RenderText("norririo.resources:printing:intermediatetime".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Left));
            rt.Cells[0, 1].Area.Children.Add(new RenderText("norririo.resources:printing:time".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Center));
            rt.Cells[0, 2].Area.Children.Add(new RenderText("norririo.resources:printing:bib".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Center));

            // The second group repeats the first group's three headings. Its cells are offset by
            // four columns to skip the gap.
            rt.Cells[0, 4].Area.Children.Add(new RenderText("norririo.resources:printing:intermediatetime".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Left));
            rt.Cells[0, 5].Area.Children.Add(new RenderText("norririo.resources:printing:time".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Center));
            rt.Cells[0, 6].Area.Children.Add(new RenderText("norririo.resources:printing:bib".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Center));

            // The third group is offset by eight columns and uses the same headings again.
            rt.Cells[0, 8].Area.Children.Add(new RenderText("norririo.resources:printing:intermediatetime".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Left));
            rt.Cells[0, 9].Area.Children.Add(new RenderText("norririo.resources:printing:time".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Center));
            rt.Cells[0, 10].Area.Children.Add(new RenderText("norririo.resources:printing:bib".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Center));


            ra.Children.Add(rt);

            return ra;
        }

        /// <summary>
        /// Returns 15 regardless of the requested height and of how many intermediate times the
        /// event has.
        /// </summary>
        public override double Height()
        {
            return 15;
        }
    }
}
