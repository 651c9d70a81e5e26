/*
 * Builds the heading for a heat group timetable: a title with the weekday and date, a one-row
 * table of localized captions, and a blank spacing line. The heat group list is used only to find
 * the date, which is read from the round of its first element. The column widths repeat those of
 * TimetableHgContentBlock, so these captions sit above that block's rows. The captions are always
 * the same, except for the callroom column, which is added only with printCrt.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;
using norririo.resources.Printing;
using static norririo.resources.Internationalization.NorririoLocExtension;

namespace norririo.Printing.Timetable
{
    public class TimetableHgHeaderBlock : BlockbasedPrintBlock
    {
        public bool printCrt;
        public List<competition.HeatGroup> Heatgroups;

        public TimetableHgHeaderBlock(List<competition.HeatGroup> Heatgroups, bool printCrt)
        {
            this.printCrt = printCrt;
            this.Heatgroups = Heatgroups;
            this.Type = PrintBlockType.Content;
        }

        public override C1.C1Preview.RenderObject getContentBlock()
        {
            RenderArea ra = new RenderArea();

            // Only the first heat group's round date is used, so the list must hold at least one
            // group. FirstOrDefault on an empty list gives null, and reading Round from it would
            // throw.
            DateTime date = Heatgroups.FirstOrDefault().Round.Date;
            // The format gives the full weekday name, then day, month and four-digit year
            // separated by dots. The weekday name follows the current culture.
            string s = date.ToString("dddd, dd.MM.yyyy");
            ra.Children.Add(HeaderFooterHelper.getSingleLineHeader(s, ""));

            RenderTable rt = new RenderTable(1, 6) { Name = "rttop"};
            rt.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[1].Width = new Unit(4, UnitTypeEnum.Cm);
            rt.Cols[2].Width = new Unit(4, UnitTypeEnum.Cm);
            rt.Cols[3].Width = new Unit(3, UnitTypeEnum.Cm);
            rt.Cols[4].Width = new Unit(3, UnitTypeEnum.Cm);
            rt.Cols[5].Width = new Unit(2, UnitTypeEnum.Cm);
            // The caption row's borders and height come from the shared
            // PrintBlock.SetBorderLinings helper.
            PrintBlock.SetBorderLinings(rt.Rows[0]);
            rt.Cells[0, 0].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:time"), PrintBlock.boldFont);
            rt.Cells[0, 1].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:pevent"), PrintBlock.boldFont);
            rt.Cells[0, 2].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:pclass_multiple"), PrintBlock.boldFont);

            // Unlike the element header, this one has no heat or status flags, so the heat/round
            // and state captions are always printed.
            rt.Cells[0, 3].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:hg_round"), PrintBlock.boldFont);


            rt.Cells[0, 4].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:state"), PrintBlock.boldFont);

            rt.Cells[0, 5].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:entries"), PrintBlock.boldFont, AlignHorzEnum.Center);
            // The callroom column gets the same 1.5 cm width as in the content rows.
            if (printCrt)
            {
                rt.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Cm);
                rt.Cells[0, 6].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:callroom"), PrintBlock.boldFont);
            }

            ra.Children.Add(rt);
            // A blank text in lineWithSpaceFont leaves a gap before the first content row.
            ra.Children.Add(new RenderText(" ", PrintBlock.lineWithSpaceFont));

            return ra;
        }
    }
}
