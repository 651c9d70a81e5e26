/*
 * Builds the header block that sits above an execution list for one heat group. It stacks a round
 * header (with or without a QR code), the qualification info, optional event execution info and a
 * 1 mm spacer. Below these comes a table. Row 0 holds the column captions, and the rows after it
 * label each attempt, at most attemptsPerLine to a row. The constructor captures the heat group,
 * its round and the print options, and works out once whether execution info is printed.
 * getContentBlock reads that state each time it builds the block. A round with no real competing
 * single entries yields an empty area.
 */
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using C1.C1Preview;
using System;
using norririo.resources.Internationalization;

namespace norririo.Printing.Executionlist
{
    public class ExecutionlistHorizontalJumpHighTryCountHeaderBlock : BlockbasedPrintBlock
    {
        private PrintOptions _options;
        /// <summary>
        /// Decided once in the constructor; it chooses whether row 0 gives up part of the name span
        /// to an execution-info caption.
        /// </summary>
        private readonly bool printExecutionInfo;

        public ExecutionlistHorizontalJumpHighTryCountHeaderBlock(HeatGroup hg, PrintOptions options)
        {
            this.hg = hg;
            this.round = hg.Round;
            Type = PrintBlockType.Header;
            _options = options;
            // True only when the options ask for entry execution info, the event is reachable
            // without a null, and the event reports execution info for single entries.
            printExecutionInfo = options.EntryExecutionInfo && hg?.Round?.Event != null
                ? hg.Round.Event.HasExecutionInfoForSingleEntries
                : false;

            // getContentBlock passes Continue to the round-header helpers; it starts as false
            // here.
            Continue = false;
        }

        public HeatGroup hg { get; set; }
        public Round round { get; set; }
        /// <summary>
        /// Sets the number of attempt cells per table row. It is also the column index of the 2 cm
        /// caption column to the right of the attempts.
        /// </summary>
        private int attemptsPerLine = 11;

        public override RenderObject getContentBlock()
        {
            RenderArea ra = new RenderArea();

            // Returns the area with no header at all rather than a table with no entries under it.
            if (round.RealCompetingSingleEntries.Count == 0)
            {
                return ra;
            }

            // Tells the round header to show weight in a column; this applies only to throw
            // events, and only when the options ask for it.
            bool printWeightInColumn = _options.HeightWeightInColumn && round.Event.Type == EventType.Throw;
            if (_options.QrCode)
            {
                ra.Children.Add(HeaderFooterHelper.getRoundHeaderEmptyWindWithQR(hg, Continue, _options.ResolveCategories, _options.CallroomTimes, printWeightInColumn));
            }
            else
            {
                ra.Children.Add(HeaderFooterHelper.getRoundHeaderEmptyWind(hg, Continue, _options.ResolveCategories, _options.CallroomTimes, printWeightInColumn));
            }
            ra.Children.Add(HeaderFooterHelper.getRoundQualificationInfo(round));
            if (_options.EventExecutionInfo)
            {
                ra.Children.Add(HeaderFooterHelper.getEventExecutionInfo(round));
            }
            // Leaves a 1 mm gap between the textual header parts and the caption table.
            RenderEmpty re = new RenderEmpty();
            re.Height = new Unit(1, UnitTypeEnum.Mm);
            ra.Children.Add(re);

            RenderTable rt_header = new RenderTable(2, 2 + (!_options.SeedTimingColumn ? 8 : 9));
            rt_header.Name = "rttop";
            // Counts the attempt rows needed: 6 tries gives ceil(6/11) = 1 row, 15 tries gives 2
            // rows and 22 gives 2.
            var rows = (int)Math.Ceiling((round.Tries * 1.0) / attemptsPerLine);
            int i = 0;
            for (i = 0; i < attemptsPerLine; i++)
            {
                rt_header.Cols[i].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            }
            // After the loop i equals attemptsPerLine (11), so this widens column 11, the column
            // holding the seed or best caption.
            rt_header.Cols[i].Width = new Unit(2, UnitTypeEnum.Centimeter);

            PrintBlock.SetBorderLinings(rt_header.Rows[0]);

            // Attempt rows are numbered 1 to rows, because row 0 carries the column captions.
            for (int r = 1; r < rows + 1; r++)
            {
                PrintBlock.SetBorderLinings(rt_header.Rows[r]);
            }

            rt_header.Cells[0, 0].RenderObject = new RenderText("norririo.resources:printing:pos".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Center);
            rt_header.Cells[0, 1].RenderObject = new RenderText(PrintHelper.GetBibHeaderText(round.Event), PrintBlock.boldFont, AlignHorzEnum.Center);
            rt_header.Cells[0, 2].RenderObject = new RenderText("norririo.resources:printing:name".GetLocalizedValue<string>(), PrintBlock.boldFont);
            // Here the name spans columns 2–5, or 2–4 with a class column at 5. Birth goes in 6,
            // nation in 7, and column 8 is left with an empty caption.
            if (round.Event.Competition.IsInternationalPrintout)
            {
                rt_header.Cells[0, 2].SpanCols = 4;
                if (_options.ClassColumn)
                {
                    rt_header.Cells[0, 2].SpanCols = 3;
                    rt_header.Cells[0, 5].RenderObject = new RenderText("norririo.resources:printing:pclass".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Center);
                }

                // The execution-info caption takes the last column of the name span. That is
                // column 5 (name span 3), or column 4 (name span 2) when a class column also
                // exists.
                if (printExecutionInfo)
                {
                    int col = 5;
                    int cellSpan = 3;
                    if (_options.ClassColumn)
                    {
                        col = 4;
                        cellSpan = 2;
                    }
                    rt_header.Cells[0, 2].SpanCols = cellSpan;
                    rt_header.Cells[0, col].RenderObject = new RenderText(hg.Round.Event.EntryExecutionInfoPrintShortCaption, PrintBlock.boldFont, AlignHorzEnum.Center);
                }

                rt_header.Cells[0, 6].RenderObject = new RenderText(PrintHelper.GetDateOfBirthOrYearHeaderText(round.Event), PrintBlock.boldFont, AlignHorzEnum.Center);

                // country
                rt_header.Cells[0, 7].RenderObject = new RenderText(round?.Event?.Competition.ToSelectedNationTextHeader(), PrintBlock.boldFont, AlignHorzEnum.Center);

                // Nat-Rank
                rt_header.Cells[0, 8].RenderObject = new RenderText("", PrintBlock.boldFont);
            }
            else
            {
                // Here the name spans columns 2–4, or 2–3 with a class column at 4. Birth goes in
                // 5, nation in 6, and the club or team caption spans columns 7–8.
                rt_header.Cells[0, 2].SpanCols = 3;
                if (_options.ClassColumn)
                {
                    rt_header.Cells[0, 2].SpanCols = 2;
                    rt_header.Cells[0, 4].RenderObject = new RenderText("norririo.resources:printing:pclass".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Center);
                }

                // This follows the same pattern with every index one lower. It uses column 4 with
                // span 2, or column 3 with span 1 when there is a class column, so the name may
                // shrink to a single cell.
                if (printExecutionInfo)
                {
                    int col = 4;
                    int cellSpan = 2;
                    if (_options.ClassColumn)
                    {
                        col = 3;
                        cellSpan = 1;
                    }
                    rt_header.Cells[0, 2].SpanCols = cellSpan;
                    rt_header.Cells[0, col].RenderObject = new RenderText(hg.Round.Event.EntryExecutionInfoPrintShortCaption, PrintBlock.boldFont, AlignHorzEnum.Center);
                }

                rt_header.Cells[0, 5].RenderObject = new RenderText(PrintHelper.GetDateOfBirthOrYearHeaderText(round.Event), PrintBlock.boldFont, AlignHorzEnum.Center);

                // country
                rt_header.Cells[0, 6].RenderObject = new RenderText(round?.Event?.Competition.ToSelectedNationTextHeader(), PrintBlock.boldFont, AlignHorzEnum.Center);

                // Club
                rt_header.Cells[0, 7].RenderObject = new RenderText(PrintHelper.GetClubOrTeamHeaderText(round?.Event), PrintBlock.boldFont);
                rt_header.Cells[0, 7].SpanCols = 2;

            }

            // A weight caption goes in column 9 only for throw events with more than one class or
            // with height/weight in column. For other event types nothing is written.
            if (round.Event.Classes.Count > 1 || _options.HeightWeightInColumn)
            {
                if (round.Event.Type == EventType.Throw)
                {
                    rt_header.Cells[0, 9].RenderObject = new RenderText("norririo.resources:printing:weight_short".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Center);
                }
            }

            // Row 1, column 11 shows the seeded time for track events, the seed mark for other
            // events, or the best-try caption when no seed column is requested.
            if (_options.SeedTimingColumn)
            {
                if (round.Event.IsTrackEvent)
                {
                    rt_header.Cells[1, attemptsPerLine].RenderObject = new RenderText("norririo.resources:printing:seeded".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Center);
                }
                else
                {
                    rt_header.Cells[1, attemptsPerLine].RenderObject = new RenderText("norririo.resources:printing:seed_mark".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Center);
                }
            }
            else
            {
                rt_header.Cells[1, attemptsPerLine].RenderObject = new RenderText("norririo.resources:printing:try_best".GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Center);
            }
            rt_header.Cells[1, attemptsPerLine].Style.Borders.All = PrintBlock.thinLine;

            // Runs across all attempt rows, so numbering continues from one row to the next: with
            // 15 tries, row 1 shows tries 1–11 and row 2 shows 12–15.
            int attempt_index = 0;
            for (int r = 1; r < rows + 1; r++)
            {
                for (int c = 0; c < attemptsPerLine; c++)
                {
                    // Stops filling once every try has a label, so the rest of the last row stays
                    // empty and unbordered.
                    if (attempt_index >= round.Tries)
                    {
                        break;
                    }
                    rt_header.Cells[r, c].RenderObject = new RenderText("norririo.resources:printing:try_short".GetLocalizedValue<string>() + " " + (attempt_index + 1), PrintBlock.boldFont, AlignHorzEnum.Center);
                    rt_header.Cells[r, c].Style.Borders.All = PrintBlock.thinLine;
                    attempt_index++;
                }
            }

            ra.Children.Add(rt_header);
            // Allows the area to break across pages when it does not fit vertically.
            ra.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
            return ra;
        }


    }


}
