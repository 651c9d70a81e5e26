/*
 * Lays out one official communication as a single print block. It shows a centred main title with
 * the item number right-aligned on the same line, then a secondary title, a "Summary:" label and
 * the content text. A three-row information table follows, listing the issuer, creation time and
 * date, and three boxes that mark whether the decision affects results, schedule or other matters.
 * All text is read from the Communication given to the constructor at the time getContentBlock
 * runs.
 */
using C1.C1Preview;
using norririo.competition;
using norririo.resources.Printing;
using static norririo.resources.Printing.PrintBlock;

namespace norririo.OrisPrints.OfficialCommunication
{
    public class OrisOfficialCommunicationContentBlock : BlockbasedPrintBlock
    {
        #region Fields

        private Communication _offcom;

        #endregion Fields

        #region Constructors

        public OrisOfficialCommunicationContentBlock(Communication offcom)
        {
            _offcom = offcom;
            Continue = false;
            Type = PrintBlockType.Content;
        }

        #endregion Constructors

        #region Public Methods

        public override RenderObject getContentBlock()
        {
            // Create Top Section
            var ro = new RenderArea();

            #region Top

            RenderText rt_title = new RenderText(_offcom.TitleMain, boldFont10, AlignHorzEnum.Center);
            ro.Children.Add(rt_title);

            RenderText rt_resultnumber = new RenderText($"Item: {_offcom.ItemNumber}", boldFont, AlignHorzEnum.Right);
            // "prev.Y" puts the item number at the vertical position of the previous child, the
            // title, instead of below it, so both share one line.
            rt_resultnumber.Y = "prev.Y";
            ro.Children.Add(rt_resultnumber);

            RenderText rt_reasoninfo = new RenderText(_offcom.TitleSecondary, boldFont, AlignHorzEnum.Left);
            // The small top spacing separates the secondary title from the line that holds the
            // title and item number.
            rt_reasoninfo.Style.Spacing.Top = new Unit(1, UnitTypeEnum.mm);
            ro.Children.Add(rt_reasoninfo);

            RenderText rt_summary = new RenderText("Summary:", boldFont, AlignHorzEnum.Left);
            rt_summary.Style.Spacing.Top = new Unit(5, UnitTypeEnum.pt);
            ro.Children.Add(rt_summary);

            RenderText rt_content = new RenderText(_offcom.Content, defaultfont, AlignHorzEnum.Left);
            ro.Children.Add(rt_content);

            #endregion

            #region Information Table

            RenderTable rt_info = new RenderTable();
            rt_info.Style.Spacing.Top = new Unit(2, UnitTypeEnum.mm);
            rt_info.Cols[0].Width = new Unit(3, UnitTypeEnum.mm);
            rt_info.Cols[1].Width = new Unit(9, UnitTypeEnum.mm);
            rt_info.Cols[2].Width = new Unit(6, UnitTypeEnum.mm);
            rt_info.Cols[3].Width = new Unit(2.5, UnitTypeEnum.mm);
            rt_info.Cols[4].Width = new Unit(0.5, UnitTypeEnum.mm);
            rt_info.Cols[5].Width = new Unit(3, UnitTypeEnum.mm);


            rt_info.Cells[0, 0].RenderObject = new RenderText("Issued by:", defaultfont, AlignHorzEnum.Left);
            rt_info.Cells[1, 0].RenderObject = new RenderText("Time:", defaultfont, AlignHorzEnum.Left);
            rt_info.Cells[2, 0].RenderObject = new RenderText("Date:", defaultfont, AlignHorzEnum.Left);

            rt_info.Cells[0, 1].RenderObject = new RenderText(_offcom.Issuer, defaultfont, AlignHorzEnum.Left);
            // CreatedOn is nullable, and .Value throws InvalidOperationException when it is empty,
            // so a communication needs a creation time before it can print. "hh\\:mm" on a
            // TimeSpan gives zero-padded hours and minutes; for example, 9 hours 5 minutes prints
            // as 09:05.
            rt_info.Cells[1, 1].RenderObject = new RenderText(_offcom.CreatedOn.Value.TimeOfDay.ToString("hh\\:mm"), defaultfont, AlignHorzEnum.Left);
            // Prints the day as two digits, then the abbreviated month name and a four-digit year.
            // The month name follows the current culture because no format provider is passed.
            rt_info.Cells[2, 1].RenderObject = new RenderText(_offcom.CreatedOn.Value.Date.ToString("dd MMM yyyy"), defaultfont, AlignHorzEnum.Left);

            // Only row 0 of column 2 holds text; it labels the three boxes to its right.
            rt_info.Cells[0, 2].RenderObject = new RenderText("This decision affects:", defaultfont, AlignHorzEnum.Right);
            rt_info.Cells[0, 2].RenderObject.Style.Spacing.Right = new Unit(2, UnitTypeEnum.pt);

            rt_info.Cells[0, 3].RenderObject = new RenderText("Results", defaultfont, AlignHorzEnum.Left);
            rt_info.Cells[1, 3].RenderObject = new RenderText("Schedule", defaultfont, AlignHorzEnum.Left);
            rt_info.Cells[2, 3].RenderObject = new RenderText("Other", defaultfont, AlignHorzEnum.Left);

            // Column 4 holds the tick boxes: an X when the flag is set, otherwise a single space.
            rt_info.Cells[0, 4].RenderObject = new RenderText(_offcom.AffectsResults ? "X" : " ", defaultfont, AlignHorzEnum.Center);
            rt_info.Cells[1, 4].RenderObject = new RenderText(_offcom.AffectsSchedule ? "X" : " ", defaultfont, AlignHorzEnum.Center);
            rt_info.Cells[2, 4].RenderObject = new RenderText(_offcom.AffectsOther ? "X" : " ", defaultfont, AlignHorzEnum.Center);

            rt_info.Cells[0, 5].RenderObject = new RenderText(" ", defaultfont, AlignHorzEnum.Left);


            // Bordering every cell of the narrow column 4 draws the three boxes; no other column
            // of this table gets borders here.
            rt_info.Cols[4].CellStyle.Borders.All = thinLine;
            ro.Children.Add(rt_info);

            #endregion Information Table

            return ro;
        }

        #endregion Public Methods
    }
}
