/*
 * Builds the page header for one heat group's execution list. It stacks a round header (with a QR
 * code when the options ask for it), the qualification info, optional event execution info, a 1 mm
 * spacer and a two-row, ten-column heading table. The constructor fixes the heat group, its round
 * and whether per-entry execution info is printed. getContentBlock then assembles everything into
 * a new RenderArea on each call. ExecutionlistHorizontalJumpHighTryCountContentBlock fills the
 * same cell indices in its entry row, so a column change here needs the same change there.
 */
using C1.C1Preview;
using System;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

namespace norririo.Printing.Executionlist
{
    public class ExecutionlistHorizontalJumpHeaderBlock: BlockbasedPrintBlock
    {

        private PrintOptions _options;
        public HeatGroup hg { get; set; }
        public Round round { get; set; }

        /// <summary>
        /// Set once in the constructor. It is true only when the options request entry execution
        /// info, the round's event exists, and that event has execution info for single entries.
        /// </summary>
        private readonly bool printExecutionInfo = false;
        /// <summary>
        /// hg must not be null, since its Round is read unconditionally before the flag is
        /// computed; the null-conditional checks only guard the execution-info flag. Continue
        /// starts false and is passed on to the round header helper.
        /// </summary>
        public ExecutionlistHorizontalJumpHeaderBlock(HeatGroup hg, PrintOptions options)
        {
            this.hg = hg;
            this.round = hg.Round;
            this.Type = PrintBlockType.Header;
            this._options = options;
            this.printExecutionInfo = options.EntryExecutionInfo && ((hg?.Round?.Event) is not null) && hg.Round.Event.HasExecutionInfoForSingleEntries;
            this.Continue = false;
        }

        public override RenderObject getContentBlock()
        {
            RenderArea ra = new RenderArea();
            // Checks the whole round, not just this heat group. A round with no real competing
            // single entries yields an empty area, so no header is printed.
            if (round.RealCompetingSingleEntries.Count == 0)
            {
                //Keine Wettbewerber, sinnlos
                return ra;
            }
            // Only throws get the height/weight column, even when the option is on.
            bool printHeightWeightColumn = this._options.HeightWeightInColumn
                                            && (round.Event.Type == EventType.Throw);
            if (this._options.QrCode)
            {
                ra.Children.Add(HeaderFooterHelper.getRoundHeaderEmptyWindWithQR(hg, this.Continue, this._options.ResolveCategories, this._options.CallroomTimes, printHeightWeightColumn));
            }
            else
            {
                ra.Children.Add(HeaderFooterHelper.getRoundHeaderEmptyWind(hg, this.Continue, this._options.ResolveCategories, this._options.CallroomTimes, printHeightWeightColumn));
            }
            ra.Children.Add(HeaderFooterHelper.getRoundQualificationInfo(round));
            if (this._options.EventExecutionInfo)
            {
                ra.Children.Add(HeaderFooterHelper.getEventExecutionInfo(round));
            }

            RenderEmpty re = new RenderEmpty();
            re.Height = new Unit(1, UnitTypeEnum.Mm);
            ra.Children.Add(re);

            // Two rows by ten columns: row 0 holds the entry headings, row 1 the attempt headings.
            // Widths are in character units, with columns 3, 4 and 9 narrower than the rest.
            RenderTable rt = new RenderTable(2, 10);
            rt.Name = "rttop";
            rt.Cols[0].Width = new Unit(2, UnitTypeEnum.Char);
            rt.Cols[1].Width = new Unit(2, UnitTypeEnum.Char);
            rt.Cols[2].Width = new Unit(2, UnitTypeEnum.Char);
            rt.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Char);
            rt.Cols[4].Width = new Unit(1, UnitTypeEnum.Char);
            rt.Cols[5].Width = new Unit(2, UnitTypeEnum.Char);
            rt.Cols[6].Width = new Unit(2, UnitTypeEnum.Char);
            rt.Cols[7].Width = new Unit(2, UnitTypeEnum.Char);
            rt.Cols[8].Width = new Unit(2, UnitTypeEnum.Char);
            rt.Cols[9].Width = new Unit(1, UnitTypeEnum.Char);

            SetBorderLinings(rt.Rows[0]);
            SetBorderLinings(rt.Rows[1]);

            // Position and bib headings are centred. The name heading is left-aligned, and its
            // span is set below according to the layout.
            rt.Cells[0, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pos"), boldFont, AlignHorzEnum.Center);
            rt.Cells[0, 1].RenderObject = new RenderText(PrintHelper.GetBibHeaderText(round.Event), boldFont, AlignHorzEnum.Center);
            rt.Cells[0, 2].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:name"), boldFont);

            // International printouts give the name four columns (2–5), birth date 6, nation 7,
            // and leave 8 empty. Otherwise the name gets three columns (2–4), birth date 5, nation
            // 6, and club or team spanning 7–8. A class column or execution info each take one
            // column from the right end of the name span.
            if (round.Event.Competition.IsInternationalPrintout)
            {
                rt.Cells[0, 2].SpanCols = 4;
                if (_options.ClassColumn == true)
                {
                    rt.Cells[0, 2].SpanCols = 3;
                    rt.Cells[0, 5].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass"), boldFont, AlignHorzEnum.Center);
                }
                // Execution info sits just right of the name: column 5 with span 3, or column 4
                // with span 2 when the class already occupies 5. With both options the name keeps
                // only columns 2 and 3.
                if (printExecutionInfo == true)
                {
                    int cellnr = 5;
                    int span = 3;
                    if (_options.ClassColumn == true)
                    {
                        cellnr = 4;
                        span = 2;
                    }
                    rt.Cells[0, 2].SpanCols = span;
                    rt.Cells[0, cellnr].RenderObject = new RenderText(hg.Round.Event.EntryExecutionInfoPrintShortCaption, boldFont, AlignHorzEnum.Center);
                }
                rt.Cells[0, 6].RenderObject = new RenderText(PrintHelper.GetDateOfBirthOrYearHeaderText(round.Event), boldFont, AlignHorzEnum.Center);
                rt.Cells[0, 7].RenderObject = new RenderText(round?.Event != null ? PrintHelper.ToSelectedNationTextHeader(round.Event.Competition) : null, boldFont, AlignHorzEnum.Center);
                rt.Cells[0, 8].RenderObject = new RenderText("", boldFont);
            }
            else
            {
                rt.Cells[0, 2].SpanCols = 3;
                if (_options.ClassColumn == true)
                {
                    rt.Cells[0, 2].SpanCols = 2;
                    rt.Cells[0, 4].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:pclass"), boldFont, AlignHorzEnum.Center);
                }
                // Same rule shifted one column left: execution info goes in column 4 with span 2,
                // or column 3 with span 1 when the class sits in 4. That leaves the name a single
                // column.
                if (printExecutionInfo == true)
                {
                    int cellnr = 4;
                    int span = 2;
                    if (_options.ClassColumn == true)
                    {
                        cellnr = 3;
                        span = 1;
                    }
                    rt.Cells[0, 2].SpanCols = span;
                    rt.Cells[0, cellnr].RenderObject = new RenderText(hg.Round.Event.EntryExecutionInfoPrintShortCaption, boldFont, AlignHorzEnum.Center);
                }
                rt.Cells[0, 5].RenderObject = new RenderText(PrintHelper.GetDateOfBirthOrYearHeaderText(round.Event), boldFont, AlignHorzEnum.Center);
                rt.Cells[0, 6].RenderObject = new RenderText(round?.Event != null ? PrintHelper.ToSelectedNationTextHeader(round.Event.Competition) : null, boldFont, AlignHorzEnum.Center);
                rt.Cells[0, 7].RenderObject = new RenderText(PrintHelper.GetClubOrTeamHeaderText(round?.Event), boldFont);
                rt.Cells[0, 7].SpanCols = 2;
            }

            // The weight heading in column 9 appears only for throws, and only when the event has
            // more than one class or the height/weight option applies. Other event types leave
            // column 9 empty in this row.
            if (round.Event.Classes.Count > 1 || printHeightWeightColumn)
            {
                if (round.Event.Type == EventType.Throw)
                {
                    rt.Cells[0, 9].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:weight_short"), boldFont, AlignHorzEnum.Center);
                }
            }

            // In row 1 the first three attempts always occupy columns 0–2, and best and rank are
            // fixed at columns 8 and 9.
            if (round.Tries >= 1)
            {
                rt.Cells[1, 0].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_1"), boldFont, AlignHorzEnum.Center);
                rt.Cells[1, 0].Style.Borders.All = thinLine; ;
            }
            if (round.Tries >= 2)
            {
                rt.Cells[1, 1].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_2"), boldFont, AlignHorzEnum.Center);
                rt.Cells[1, 1].Style.Borders.All = thinLine;
            }
            if (round.Tries >= 3)
            {
                rt.Cells[1, 2].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_3"), boldFont, AlignHorzEnum.Center);
                rt.Cells[1, 2].Style.Borders.All = thinLine;
            }
            rt.Cells[1, 8].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_best"), boldFont, AlignHorzEnum.Center);
            rt.Cells[1, 8].Style.Borders.All = thinLine;
            rt.Cells[1, 9].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_rank"), boldFont, AlignHorzEnum.Center);
            rt.Cells[1, 9].Style.Borders.All = thinLine;

            // Exactly four attempts put attempt 4 in column 5, with columns 3 and 4 left blank.
            // More than four put an intermediate result in 3 and an intermediate rank in 4 before
            // attempt 4. For example, Tries 5 fills columns 3–6, and column 7 still gets a border
            // but no text.
            if (round.Tries == 4)
            {
                rt.Cells[1, 5].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_4"), boldFont, AlignHorzEnum.Center);
                rt.Cells[1, 5].Style.Borders.All = thinLine;
            }
            else if (round.Tries > 4)
            {
                rt.Cells[1, 3].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_intermediate"), boldFont, AlignHorzEnum.Center);
                rt.Cells[1, 4].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_rank"), boldFont, AlignHorzEnum.Center);
                rt.Cells[1, 5].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_4"), boldFont, AlignHorzEnum.Center);
                if (round.Tries >= 5)
                {
                    rt.Cells[1, 6].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_5"), boldFont, AlignHorzEnum.Center);
                }
                if (round.Tries >= 6)
                {
                    rt.Cells[1, 7].RenderObject = new RenderText(NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:try_6"), boldFont, AlignHorzEnum.Center);
                }
                rt.Cells[1, 3].Style.Borders.All = thinLine;
                rt.Cells[1, 4].Style.Borders.All = thinLine;
                rt.Cells[1, 5].Style.Borders.All = thinLine;
                rt.Cells[1, 6].Style.Borders.All = thinLine;
                rt.Cells[1, 7].Style.Borders.All = thinLine;
            }

            ra.Children.Add(rt);

            // Lets the renderer split the whole header area across pages if it does not fit.
            ra.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
            return ra;
        }
    }
}
