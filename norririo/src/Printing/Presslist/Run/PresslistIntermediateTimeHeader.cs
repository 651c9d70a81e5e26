/*
 * Prints a single heading row above a heat group's intermediate times: the localized
 * intermediate-time label followed by the heat group name. It applies the same filter and ordering
 * as PresslistIntermediateTimeBlock, so the heading only appears when that block has values to
 * list. Height is 15 when values exist and 0 otherwise.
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

namespace norririo.Printing.Presslist.Run
{
    public class PresslistIntermediateTimeHeader : PrintBlock
    {
        private readonly List<IntermediateTimeValue> intermediateTimeValues;
        public PresslistIntermediateTimeHeader(HeatGroup hg, Printings.PrintContainer printContainer)
        {
            this.printContainer = printContainer;
            this.heatgroup = hg;
            this.LineHeight = 4;
            this.Type = PrintBlockType.Content;

            // This must match the block's filter. Otherwise the heading and the rows could
            // disagree about whether anything prints.
            intermediateTimeValues = heatgroup.IntermediateTimeValues
                                        .Where(inter => inter.IntermediateTime != null && inter.TimeValue > 0)
                                        .OrderBy(it => it.IntermediateTime.Order).ToList();

            // Nothing in this class advances lastindex, so the guard below only returns empty when
            // no values qualify or a caller has moved the cursor.
            this.lastindex = 0;
        }

        public HeatGroup heatgroup { get; set; }
        public int lastindex { get; set; }
        public Printings.PrintContainer printContainer { get; set; }

        public override RenderArea getContentWithHeight(double height)
        {
            RenderArea ra = new RenderArea();
            if (intermediateTimeValues == null || intermediateTimeValues.Count == 0 || lastindex >= intermediateTimeValues.Count)
                return ra;

            RenderTable rt = new RenderTable();
            rt.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[2].Width = new Unit(1, UnitTypeEnum.Cm);
            rt.Cols[3].Width = new Unit(4, UnitTypeEnum.Cm);
            rt.Cols[4].Width = new Unit(3, UnitTypeEnum.Cm);
            rt.Cols[5].Width = new Unit(9, UnitTypeEnum.Cm);
            rt.Name = "rtData";
            rt.BreakAfter = BreakEnum.None;

            string value = "norririo.resources:printing:intermediatetime".GetLocalizedValue<string>();
            value += " - " + heatgroup.Name;

            // One cell spans all six columns, which match the block's widths. The bottom border
            // then runs under the full row width.
            rt.Cells[0, 0].SpanCols = 6;
            rt.Cells[0, 0].Area.Children.Add(new RenderText(value, PrintBlock.boldFont, AlignHorzEnum.Left));
            rt.Cells[0, 0].Style.Borders.Bottom = PrintBlock.thinLine;

            ra.Children.Add(rt);

            return ra;
        }

        /// <summary>
        /// The height is fixed and ignores the requested height, because the content is a single
        /// row.
        /// </summary>
        public override double Height()
        {
            if (intermediateTimeValues == null || intermediateTimeValues.Count == 0)
                return 0;
            return 15;
        }
    }
}
