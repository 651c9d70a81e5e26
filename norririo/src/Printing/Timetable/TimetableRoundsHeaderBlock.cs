/*
 * Builds the heading for a rounds timetable: a title with the weekday and date, a one-row table of
 * localized captions, and a blank spacing line. The round list is used only for the date of its
 * first round. The six base column widths and the optional 1.5 cm callroom column repeat those of
 * TimetableRoundsContentBlock, so captions sit above that block's values. Apart from the callroom
 * caption, which is added only with printCrt, the captions are fixed.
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
    public class TimetableRoundsHeaderBlock : BlockbasedPrintBlock
    {
        public bool printCrt;
        public List<competition.Round> Rounds;

        public TimetableRoundsHeaderBlock(List<competition.Round> Rounds, bool printCrt)
        {
            this.printCrt = printCrt;
            this.Rounds = Rounds;
            this.Type = PrintBlockType.Content;
        }

        public override C1.C1Preview.RenderObject getContentBlock()
        {
            RenderArea ra = new RenderArea();

            // Only the first round's date is used, so the list must not be empty. FirstOrDefault
            // would give null there, and reading Date from it would throw.
            DateTime date = Rounds.FirstOrDefault().Date;
            // The full weekday name comes first, then day, month and four-digit year separated by
            // dots. The weekday name follows the current culture.
            string s = date.ToString("dddd, dd.MM.yyyy");
            ra.Children.Add(HeaderFooterHelper.getSingleLineHeader(s, ""));

            RenderTable rt = new RenderTable(1, 6) { Name = "rttop"};
            rt.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[1].Width = new Unit(4, UnitTypeEnum.Cm);
            rt.Cols[2].Width = new Unit(4, UnitTypeEnum.Cm);
            rt.Cols[3].Width = new Unit(3, UnitTypeEnum.Cm);
            rt.Cols[4].Width = new Unit(3, UnitTypeEnum.Cm);
            rt.Cols[5].Width = new Unit(2, UnitTypeEnum.Cm);
            // The caption row gets thin borders all round, the shared header height and vertically
            // centred text.
            rt.Rows[0].Style.Borders.All = PrintBlock.thinLine;
            rt.Rows[0].Height = PrintBlock.normalHeaderHeight;
            rt.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;
            rt.Cells[0, 0].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:time"), PrintBlock.boldFont);
            rt.Cells[0, 1].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:pevent"), PrintBlock.boldFont);
            rt.Cells[0, 2].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:pclass_multiple"), PrintBlock.boldFont);

            // The caption here is always "round", since the content rows print RoundOrSquadName
            // with no heat option.
            rt.Cells[0, 3].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:round"), PrintBlock.boldFont);


            rt.Cells[0, 4].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:state"), PrintBlock.boldFont);

            rt.Cells[0, 5].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:entries"), PrintBlock.boldFont, AlignHorzEnum.Center);
            // The callroom caption and its 1.5 cm column appear only with printCrt, matching the
            // extra column in the content rows.
            if (printCrt)
            {
                rt.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Cm);
                rt.Cells[0, 6].RenderObject = new RenderText(GetLocalizedValue<string>("norririo.resources:printing:callroom"), PrintBlock.boldFont);
            }

            ra.Children.Add(rt);
            // A blank line in lineWithSpaceFont separates the captions from the first round row.
            ra.Children.Add(new RenderText(" ", PrintBlock.lineWithSpaceFont));

            return ra;
        }
    }
}
