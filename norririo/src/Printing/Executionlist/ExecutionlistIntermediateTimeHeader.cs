/*
 * Builds the caption row for the intermediate-time table. The row holds three identical groups of
 * captions: intermediate time, time and bib. They sit in columns 0–2, 4–6 and 8–10, with columns 3
 * and 7 left blank. Column widths repeat those of the matching content block, so each caption lies
 * over its cells. The constructor stores the heat group and the filtered, ordered list.
 * getContentBlock returns an empty area when that list is empty, so nothing is printed for events
 * without intermediate points.
 */
using norririo.competition;
using norririo.resources;
using norririo.resources.Printing;
using C1.C1Preview;
using System.Collections.Generic;
using System.Linq;

namespace norririo.Printing.Executionlist
{

    public class ExecutionlistIntermediateTimeHeader : BlockbasedPrintBlock
    {
        public ExecutionlistIntermediateTimeHeader(HeatGroup hg)
        {
            this.heatgroup = hg;
            this.Type = PrintBlockType.Header;
            // Uses the same filter and order as the content block; only the count matters here,
            // for the empty check.
            intermediateTimesValues = heatgroup.Round.Event.IntermediateTimes
                .Where(it => it.Type != Dradetra.Athletics.Enums.IntermediateType.Other)
                .OrderBy(it => it.Order)
                .ToList();
        }

        public HeatGroup heatgroup { get; set; }
        private readonly List<IntermediateTime> intermediateTimesValues;

        public override RenderObject getContentBlock()
        {
            RenderArea ra = new RenderArea();
            if (intermediateTimesValues == null || intermediateTimesValues.Count == 0)
            {
                return ra;
            }

            RenderTable rt_header = new RenderTable();
            rt_header.Cols[0].Width = new Unit(6, UnitTypeEnum.Centimeter);
            rt_header.Cols[1].Width = new Unit(2.5, UnitTypeEnum.Centimeter);
            rt_header.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt_header.Cols[3].Width = new Unit(1, UnitTypeEnum.Centimeter);

            rt_header.Cols[4].Width = new Unit(6, UnitTypeEnum.Centimeter);
            rt_header.Cols[5].Width = new Unit(2.5, UnitTypeEnum.Centimeter);
            rt_header.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt_header.Cols[7].Width = new Unit(1, UnitTypeEnum.Centimeter);

            rt_header.Cols[8].Width = new Unit(6, UnitTypeEnum.Centimeter);
            rt_header.Cols[9].Width = new Unit(2.5, UnitTypeEnum.Centimeter);
            rt_header.Cols[10].Width = new Unit(1.5, UnitTypeEnum.Centimeter);

            // Borders the single caption row in full, unlike the content template, which borders
            // only its value columns.
            rt_header.Rows[0].Style.Borders.All = PrintBlock.thinLine;

            // Asks for no page break after the caption table.
            rt_header.BreakAfter = BreakEnum.None;

            rt_header.Cells[0, 0].Area.Children.Add(new RenderText("norririo.resources:printing:intermediatetime".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Left));
            rt_header.Cells[0, 1].Area.Children.Add(new RenderText("norririo.resources:printing:time".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Center));
            // The bib caption comes from the event, so it follows whatever wording PrintHelper
            // uses for bibs elsewhere in the list.
            rt_header.Cells[0, 2].Area.Children.Add(new RenderText(PrintHelper.GetBibHeaderText(heatgroup.Round.Event), PrintBlock.boldFont, AlignHorzEnum.Center));

            rt_header.Cells[0, 4].Area.Children.Add(new RenderText("norririo.resources:printing:intermediatetime".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Left));
            rt_header.Cells[0, 5].Area.Children.Add(new RenderText("norririo.resources:printing:time".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Center));
            rt_header.Cells[0, 6].Area.Children.Add(new RenderText(PrintHelper.GetBibHeaderText(heatgroup.Round.Event), PrintBlock.boldFont, AlignHorzEnum.Center));

            rt_header.Cells[0, 8].Area.Children.Add(new RenderText("norririo.resources:printing:intermediatetime".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Left));
            rt_header.Cells[0, 9].Area.Children.Add(new RenderText("norririo.resources:printing:time".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Center));
            rt_header.Cells[0, 10].Area.Children.Add(new RenderText(PrintHelper.GetBibHeaderText(heatgroup.Round.Event), PrintBlock.boldFont, AlignHorzEnum.Center));

            ra.Children.Add(rt_header);

            return ra;
        }
    }
}
