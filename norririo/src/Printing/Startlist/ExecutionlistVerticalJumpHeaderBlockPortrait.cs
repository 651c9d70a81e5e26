/*
 * Builds the portrait header block for one heat group of a vertical-jump execution list: a round
 * header with or without QR code, qualification info, optional execution info, and then a
 * 14-column table. Row 0 of the table labels the athlete columns. Their layout depends on whether
 * the competition prints internationally and on whether the class column is wanted. The rows below
 * hold the planned heights in slots of ten, with result column labels beside them. The constructor
 * only captures the heat group, its round and the options, and getContentBlock reads them when it
 * renders.
 */
using C1.C1Preview;
using System.Linq;
using norririo.resources.Printing;

namespace norririo.Printing.Startlist
{
    public class ExecutionlistVerticalJumpHeaderBlockPortrait : resources.Printing.BlockbasedPrintBlock
    {
        public ExecutionlistVerticalJumpHeaderBlockPortrait(competition.HeatGroup hg, resources.Printing.PrintOptions options)
        {
            this.hg = hg;
            round = hg.Round;
            // Continue stays false here, and getContentBlock passes this flag on to the round
            // header builders.
            Type = resources.Printing.PrintBlockType.Header;
            Continue = false;
            _options = options;
        }

        private resources.Printing.PrintOptions _options;
        public competition.Round round { get; set; }
        public competition.HeatGroup hg { get; set; }

        public override RenderObject getContentBlock()
        {
            RenderArea wrapper = new RenderArea();
            // A round with no real competing single entries yields an empty wrapper, so both the
            // header texts and the height table are skipped.
            if (round.RealCompetingSingleEntries.Count == 0)
            {
                return wrapper;
            }
            // headerblock (Title, Job Descriptions, Timings):
            if (_options.QrCode)
            {
                wrapper.Children.Add(HeaderFooterHelper.getRoundHeaderEmptyWindWithQR(hg, Continue, _options.ResolveCategories, _options.CallroomTimes));
            }
            else
            {
                wrapper.Children.Add(HeaderFooterHelper.getRoundHeaderEmptyWind(hg, Continue, _options.ResolveCategories, _options.CallroomTimes));
            }
            wrapper.Children.Add(HeaderFooterHelper.getRoundQualificationInfo(round));

            if (_options.EventExecutionInfo) wrapper.Children.Add(HeaderFooterHelper.getEventExecutionInfo(round));

            // A 1 mm spacer separates the header texts from the table below.
            RenderEmpty emptyLine = new RenderEmpty();
            emptyLine.Height = new Unit(1, UnitTypeEnum.Mm);
            wrapper.Children.Add(emptyLine);



            RenderTable rt_Data = new RenderTable();
            rt_Data.CellStyle.Spacing = new Offsets();
            rt_Data.Name = "rttop";
            // Columns 0–9 hold the height slots and columns 10–13 hold performance, tries, fails
            // and rank; the result columns are given a slightly larger width.
            for (int col = 0; col < 10; col++)
            {
                rt_Data.Cols[col].Width = new Unit(1, UnitTypeEnum.Percent);
            }
            for (int col = 10; col < 14; col++)
            {
                rt_Data.Cols[col].Width = new Unit(1.1, UnitTypeEnum.Percent);
            }
            // Borders are lined only on the label row here, while the height and result cells get
            // their borders one by one further down.
            PrintBlock.SetBorderLinings(rt_Data.Rows[0]);
            rt_Data.Cells[0, 0].RenderObject = new RenderText(resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pos"), PrintBlock.boldFont, AlignHorzEnum.Center);
            rt_Data.Cells[0, 1].RenderObject = new RenderText(PrintHelper.GetBibHeaderText(round.Event), PrintBlock.boldFont, AlignHorzEnum.Center);
            rt_Data.Cells[0, 2].RenderObject = new RenderText(resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"), PrintBlock.boldFont);
            // The row 0 layout for international printouts covers columns 0–11. With a class
            // column, the name spans 2–6, class takes 7, date of birth 8–9, nation 10, and 11 is
            // blank. Without a class column, the name spans 2–7.
            if (round.Event.Competition.IsInternationalPrintout)
            {
                if (_options.ClassColumn)
                {
                    rt_Data.Cells[0, 2].SpanCols = 5;
                    rt_Data.Cells[0, 7].RenderObject = new RenderText(resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass"), PrintBlock.boldFont, AlignHorzEnum.Center);
                }
                else
                {
                    rt_Data.Cells[0, 2].SpanCols = 6;
                }
                rt_Data.Cells[0, 8].RenderObject = new RenderText(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:dateOfBirth"), PrintBlock.boldFont, AlignHorzEnum.Center);
                rt_Data.Cells[0, 8].SpanCols = 2;
                rt_Data.Cells[0, 10].RenderObject = new RenderText(round?.Event?.Competition.ToSelectedNationTextHeader(), PrintBlock.boldFont, AlignHorzEnum.Center);
                rt_Data.Cells[0, 11].RenderObject = new RenderText("", PrintBlock.boldFont);
            }
            else
            {
                // In the national layout, the name spans 2–4 with class at 5, or spans 2–5 without
                // it; year takes 6, nation 7, and club or team spans 8–11. Columns 12 and 13 of
                // row 0 are left empty in both layouts.
                if (_options.ClassColumn)
                {
                    rt_Data.Cells[0, 2].SpanCols = 3;
                    rt_Data.Cells[0, 5].RenderObject = new RenderText(resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass"), PrintBlock.boldFont, AlignHorzEnum.Center);
                }
                else
                {
                    rt_Data.Cells[0, 2].SpanCols = 4;
                }
                rt_Data.Cells[0, 6].RenderObject = new RenderText(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:year"), PrintBlock.boldFont, AlignHorzEnum.Center);
                rt_Data.Cells[0, 7].RenderObject = new RenderText(round?.Event?.Competition.ToSelectedNationTextHeader(), PrintBlock.boldFont, AlignHorzEnum.Center);
                rt_Data.Cells[0, 8].RenderObject = new RenderText(PrintHelper.GetClubOrTeamHeaderText(round?.Event), PrintBlock.boldFont);
                rt_Data.Cells[0, 8].SpanCols = 4;
            }



            // Höhen:
            // wenn mehr als 10 Höhen vorhanden sind --> 2 Zeilen

            var heights = hg.Heights.OrderBy(h => h.Order).ToList();
            // rowIndex starts at 1 because row 0 holds the column labels, and each height slot
            // uses a label row with its value row directly below.
            int rowIndex = 1;
            int colIndex = 0;
            int heightsCount = 10;

            // The slot count is fixed at 10, or at 20 once there are more than ten heights, which
            // adds a second label and value row pair.
            if (heights.Count > 10)
            {
                // 10 pro Zeile:
                heightsCount = 20;
            }

            // Example with 12 heights: positions 0–9 fill H1–H10 in rows 1–2. At position 10
            // colIndex has wrapped to 0 and rowIndex to 3, so H11 and H12 get values in row 4 and
            // H13–H20 get blanks.
            for (int position = 0; position < heightsCount; position++)
            {
                // Height and vertical centering are set on both rows of the current pair on every
                // pass, and repeating this for each column leaves the same values.
                rt_Data.Rows[rowIndex].Height = normalHeaderHeight;
                rt_Data.Rows[rowIndex].Style.TextAlignVert = AlignVertEnum.Center;
                rt_Data.Rows[rowIndex + 1].Height = normalHeaderHeight;
                rt_Data.Rows[rowIndex + 1].Style.TextAlignVert = AlignVertEnum.Center;

                if (colIndex < 10)
                {
                    rt_Data.Cells[rowIndex, colIndex].RenderObject = new RenderText("H" + (position + 1), boldFont, AlignHorzEnum.Center);
                    rt_Data.Cells[rowIndex, colIndex].Style.Borders.All = thinLine;
                }
                // Slots past the last available height get a single-space text instead of a value,
                // which leaves an empty bordered box.
                if (position > heights.Count - 1)
                {
                    rt_Data.Cells[rowIndex + 1, colIndex].RenderObject = new RenderText(" ", boldFont, AlignHorzEnum.Center);
                }
                else
                {
                    // Height values use the "F" fixed-point format of the current culture.
                    rt_Data.Cells[rowIndex + 1, colIndex].RenderObject = new RenderText(heights[position].Value.ToString("F"), boldFont, AlignHorzEnum.Center);
                }
                rt_Data.Cells[rowIndex, colIndex].Style.Borders.All = thinLine;
                rt_Data.Cells[rowIndex + 1, colIndex].Style.Borders.All = thinLine;
                colIndex++;
                // After the tenth column the next slot wraps to column 0 of the next pair, two
                // rows down.
                if (colIndex == 10)
                {
                    colIndex = 0;
                    rowIndex += 2;
                }

            }

            // The result labels sit in row 1, level with the first height label row. Row 2 below
            // them gets bordered empty cells in the same four columns.
            rt_Data.Cells[1, 10].RenderObject = new RenderText(resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:performance"), PrintBlock.boldFont, AlignHorzEnum.Center);
            rt_Data.Cells[1, 11].RenderObject = new RenderText(resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:tries"), PrintBlock.boldFont, AlignHorzEnum.Center);
            rt_Data.Cells[1, 12].RenderObject = new RenderText(resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:fails"), PrintBlock.boldFont, AlignHorzEnum.Center);
            rt_Data.Cells[1, 13].RenderObject = new RenderText(resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:rank"), PrintBlock.boldFont, AlignHorzEnum.Center);
            rt_Data.Cells[1, 10].Style.Borders.All = thinLine;
            rt_Data.Cells[1, 11].Style.Borders.All = thinLine;
            rt_Data.Cells[1, 12].Style.Borders.All = thinLine;
            rt_Data.Cells[1, 13].Style.Borders.All = thinLine;

            rt_Data.Cells[2, 10].Style.Borders.All = thinLine;
            rt_Data.Cells[2, 11].Style.Borders.All = thinLine;
            rt_Data.Cells[2, 12].Style.Borders.All = thinLine;
            rt_Data.Cells[2, 13].Style.Borders.All = thinLine;

            wrapper.Children.Add(rt_Data);
            // SplitVertBehavior Never keeps the header texts and the table together as one unit
            // instead of splitting them at a page break.
            wrapper.SplitVertBehavior = SplitBehaviorEnum.Never;
            return wrapper;
        }


    }
}
