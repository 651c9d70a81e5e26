/*
 * Prints the heading for a timetable day: a single-line header with the date of the first round, a
 * bordered title row for the round listing, and a blank line below. A call-room column is added
 * only when printCrt is set. The reported height is a fixed 14.
 */
using C1.C1Preview;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;

namespace norririo.Printing
{
    public class TimetableRoundsHeaderBlock : PrintBlock
    {
        public bool printCrt;
        public List<Round> Rounds;

        public TimetableRoundsHeaderBlock(List<Round> Rounds, bool printCrt)
        {
            this.printCrt = printCrt;
            this.Rounds = Rounds;
            Type = PrintBlockType.Content;
        }

        public override RenderArea getContentWithHeight(double height)
        {
            RenderArea result = new RenderArea();
            // Created with one row and six columns; the call-room column, when requested, is the
            // seventh, at index 6.
            RenderTable table = new RenderTable(1, 6);

            // Only the first round's date is used; the other rounds in the list do not affect the
            // header.
            System.DateTime date = Rounds.FirstOrDefault().Date;
            // The pattern gives the full weekday name, then a two-digit day and month and a
            // four-digit year, formatted with the current culture.
            string dateText = date.ToString("dddd, dd.MM.yyyy");
            result.Children.Add(HeaderFooterHelper.getSingleLineHeader(dateText, ""));

            table.Name = "rttop";
            table.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Relative);
            table.Cols[1].Width = new Unit(4, UnitTypeEnum.Relative);
            table.Cols[2].Width = new Unit(4, UnitTypeEnum.Relative);
            table.Cols[3].Width = new Unit(3, UnitTypeEnum.Relative);
            table.Cols[4].Width = new Unit(3, UnitTypeEnum.Relative);
            table.Cols[5].Width = new Unit(2, UnitTypeEnum.Relative);

            table.Rows[0].Style.Borders.All = thinLine;
            // The title row uses the shared header height and centers its text vertically.
            table.Rows[0].Height = normalHeaderHeight;
            table.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;
            table.Cells[0, 0].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:time", null, null), boldFont);
            table.Cells[0, 1].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:pevent", null, null), boldFont);
            table.Cells[0, 2].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass_multiple", null, null), boldFont);
            table.Cells[0, 3].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:round", null, null), boldFont);
            table.Cells[0, 4].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:state", null, null), boldFont);
            // The entries title is centered; the other titles keep the default alignment.
            table.Cells[0, 5].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:entries", null, null), boldFont, AlignHorzEnum.Center);

            if (printCrt)
            {
                table.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Relative);
                table.Cells[0, 6].RenderObject = new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:callroom", null, null), boldFont);
            }
            result.Children.Add(table);
            // A line holding one space in lineWithSpaceFont separates the titles from what
            // follows.
            result.Children.Add(new RenderText(" ", lineWithSpaceFont));

            return result;
        }

        public override double Height()
        {
            return 14.0;
        }
    }
}
