/*
 * Builds the heading printed above one timetable block: a title line with the block's name, then a
 * one-row table of localized column captions, then a blank spacing line. Its column widths and its
 * optional caption cells are set from the same kinds of flags as TimetableElementContentBlock. The
 * captions line up with the content rows only when both blocks are given the same printCrt and
 * hideStatus values. The header is built fresh on each call to getContentBlock, and that call
 * reads only the block name and the stored flags.
 */
using C1.C1Preview;
using System;
using norririo.resources;
using norririo.resources.Printing;
using static norririo.resources.Internationalization.NorririoLocExtension;

namespace norririo.Printing.Timetable
{
    public class TimetableElementHeaderBlock : BlockbasedPrintBlock
    {
        public bool printCrt;
        public competition.Helper.TimetableBlock ttBlock;
        bool printHeats = false;
        bool hideStatus = false;

        public TimetableElementHeaderBlock(competition.Helper.TimetableBlock ttblock, bool printHeats, bool printCrt, bool hideStatus)
        {
            this.printCrt = printCrt;
            ttBlock = ttblock;
            this.printHeats = printHeats;
            this.Type = PrintBlockType.Content;
            this.hideStatus = hideStatus;
        }


        public override C1.C1Preview.RenderObject getContentBlock()
        {
            RenderArea ra = new RenderArea();
            // The block's name is the title, and the second argument is left empty.
            ra.Children.Add(HeaderFooterHelper.getSingleLineHeader(ttBlock.Name, ""));

            // The table starts with six columns, 0 to 5. Column 6 is given a width and a caption
            // only further down, when printCrt is set.
            RenderTable rt = new RenderTable(1, 6) { Name = "rttop" };
            rt.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[1].Width = new Unit(4, UnitTypeEnum.Cm);
            rt.Cols[2].Width = new Unit(4, UnitTypeEnum.Cm);
            rt.Cols[3].Width = new Unit(3, UnitTypeEnum.Cm);
            rt.Cols[4].Width = new Unit(3, UnitTypeEnum.Cm);
            rt.Cols[5].Width = new Unit(2, UnitTypeEnum.Cm);
            // The caption row gets thin borders on all sides, the shared header height and
            // vertically centred text.
            rt.Rows[0].Style.Borders.All = PrintBlock.thinLine;
            rt.Rows[0].Height = PrintBlock.normalHeaderHeight;
            rt.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;

            rt.Cells[0, 0].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:time"), PrintBlock.boldFont);
            rt.Cells[0, 1].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:pevent"), PrintBlock.boldFont);
            rt.Cells[0, 2].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:pclass_multiple"), PrintBlock.boldFont);

            // printHeats changes only this caption: "hg_round" when heats are printed, "round"
            // otherwise. The content rows show the same HeatOrRoundName value in both cases.
            if (printHeats)
                rt.Cells[0, 3].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:hg_round"), PrintBlock.boldFont);
            else
                rt.Cells[0, 3].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:round"), PrintBlock.boldFont);


            // With hideStatus the caption cell stays empty, which matches the empty status cells
            // in the content rows.
            if (!hideStatus)
                rt.Cells[0, 4].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:state"), PrintBlock.boldFont);

            // The caption is centred because the entry counts below it are centred.
            rt.Cells[0, 5].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:entries"), PrintBlock.boldFont, AlignHorzEnum.Center);
            if (printCrt)
            {
                rt.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Cm);
                rt.Cells[0, 6].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:callroom"), PrintBlock.boldFont);
            }

            ra.Children.Add(rt);
            // A blank text in lineWithSpaceFont leaves a gap between the captions and the first
            // content row.
            ra.Children.Add(new RenderText(" ", PrintBlock.lineWithSpaceFont));

            return ra;
        }
    }
}
