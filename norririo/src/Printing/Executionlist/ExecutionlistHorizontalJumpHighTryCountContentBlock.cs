/*
 * Produces one execution-list line per competing entry of a heat group. Each line is a table whose
 * first row repeats the entry data under the header's column positions; the rows after it hold
 * empty attempt boxes, eleven per row. The constructor sorts the entries, derives the line count
 * and the number of attempt rows, and sets the column widths of rt_Template. GetCurrentLine then
 * fills rt_Data for the entry at CurrentLineIndex. Cell indices in the first row match those of
 * ExecutionlistHorizontalJumpHeaderBlock, so the data lines up under its headings.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

namespace norririo.Printing.Executionlist
{
    public class ExecutionlistHorizontalJumpHighTryCountContentBlock: TableLinebasedPrintBlock
    {
        public HeatGroup heatgroup { get; set; }

        private bool blanko = false;
        private bool printClassColumn = false;
        private bool printEmptyExtra = false;
        private bool printHeightWeightColumn = false;
        private readonly bool printExecutionInfo = false;
        private bool explicit_wind = false;
        /// <summary>
        /// Entries in print order. CurrentLineIndex indexes this list, and indices past its end are
        /// the extra blank lines.
        /// </summary>
        private List<SingleEntry> orderedEntries;
        /// <summary>
        /// Number of attempt-box rows under each entry row, computed once in the constructor.
        /// </summary>
        private int neededLines;
        private Round round;
        /// <summary>
        /// Boxes per attempt row; also the index of the extra column after them.
        /// </summary>
        private int attemptsPerLine = 11;

        public ExecutionlistHorizontalJumpHighTryCountContentBlock(HeatGroup hg, PrintOptions options)
        {
            heatgroup = hg;
            Type = PrintBlockType.Content;

            // Sorting by heat position, then sub-position, fixes the printed order.
            orderedEntries = heatgroup.RealCompetingSingleEntries.OrderBy(e => e.HeatPosition).ThenBy(e => e.HeatSubPosition).ToList();
            this.LineCount = orderedEntries.Count; ;

            this.blanko = options.Blanko;
            this.printClassColumn = options.ClassColumn;
            this.printHeightWeightColumn = options.HeightWeightInColumn;
            this.printEmptyExtra = options.EmptyTechPositions;
            this.printExecutionInfo = options.EntryExecutionInfo && ((hg?.Round?.Event) is not null) && hg.Round.Event.HasExecutionInfoForSingleEntries;
            // Two extra lines for empty positions: 8 entries give LineCount 10, and the last two
            // lines have no competitor.
            if (printEmptyExtra)
            {
                LineCount += 2;
            }
            // Wind rows apply only when the event records wind and is not a throw; then the
            // ExplicitWind option decides.
            if (hg.Round.Event.Type == EventType.Throw || !(hg.Round.Event.Wind))
            {
                explicit_wind = false;
            }
            else
            {
                explicit_wind = options.ExplicitWind;
            }
            rt_Template = new RenderTable();
            round = hg.Round;
            // Attempt rows needed at 11 per row: 15 tries give ceil(15/11) = 2 rows, and 11 tries
            // give 1. Explicit wind doubles this, for example from 2 to 4.
            neededLines = (int)Math.Ceiling(round.Tries * 1.0 / attemptsPerLine);
            if(explicit_wind == true)
            {
                neededLines = neededLines * 2;
            }
            int i = 0;
            // After the loop i equals attemptsPerLine, so the next line sizes column 11, the wider
            // column after the boxes.
            for(i = 0; i < attemptsPerLine; i++)
            {
                rt_Template.Cols[i].Width = new Unit(1.5, UnitTypeEnum.Char);
            }
            rt_Template.Cols[i].Width = new Unit(2, UnitTypeEnum.Char);//Beste

            rt_Template.Rows[0].Style.Borders.All = thinLine;
            rt_Template.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;
        }

        public override RenderObject GetCurrentLine()
        {
            bool useTeam = PrintHelper.UseTeamIfAvailable(heatgroup.Round.Event);

            int rownumber = 0;
            SingleEntry currentCompetitor = null;
            // For the extra blank lines from EmptyTechPositions the index is past the list end, so
            // currentCompetitor stays null.
            if (orderedEntries.Count > CurrentLineIndex)
            {
                currentCompetitor = orderedEntries[CurrentLineIndex];
            }



            rt_Data.Cells[rownumber, 0].CellStyle.Spacing = new Offsets("0mm", "2mm", "0mm", "2mm");

            // Blank mode puts only spaces in the position cell and leaves the rest of the first
            // row unset; attempt boxes are still drawn below.
            if (blanko)
            {
                rt_Data.Cells[rownumber, 0].RenderObject = new RenderText("  ", boldFont, AlignHorzEnum.Center);
            }
            else
            {
                if (currentCompetitor != null)
                {
                    rt_Data.Cells[rownumber, 0].RenderObject = new RenderText(currentCompetitor?.Position, boldFont, AlignHorzEnum.Center);
                }
                else
                {
                    // Without a competitor the line is numbered by its one-based index, so index 8
                    // prints 9.
                    rt_Data.Cells[rownumber, 0].RenderObject = new RenderText((CurrentLineIndex + 1).ToString(), boldFont, AlignHorzEnum.Center);
                }

                if (currentCompetitor != null)
                {
                    rt_Data.Cells[rownumber, 1].RenderObject = PrintHelper.getCompetitorBib(currentCompetitor);
                }


                string startText = currentCompetitor?.Competitor.Name;
                // With no competitor the null-conditional comparison is also true, so startText
                // becomes a single space and the name cell is blank.
                if (currentCompetitor?.Competitor.Warnings != CompetitorWarnings.None)
                {
                    startText += " " + currentCompetitor?.Competitor.PrintWarningText;
                }
                rt_Data.Cells[rownumber, 2].RenderObject = new RenderText(startText, boldFont);

                // Same layout as the header's first row: the name span shrinks by one for the
                // class column and by one for execution info, which sits at column 5 or 4 here.
                if (heatgroup.Round.Event.Competition.IsInternationalPrintout)
                {
                    rt_Data.Cells[rownumber, 2].SpanCols = 4;

                    if (printClassColumn == true)
                    {
                        rt_Data.Cells[rownumber, 2].SpanCols = 3;
                        rt_Data.Cells[rownumber, 5].RenderObject = new RenderText((currentCompetitor)?.Class.ParaOrShort, defaultfont, AlignHorzEnum.Center);

                    }
                    if (printExecutionInfo == true)
                    {
                        int cellnr = 5;
                        int span = 3;
                        if (printClassColumn == true)
                        {
                            cellnr = 4;
                            span = 2;
                        }

                        rt_Data.Cells[rownumber, 2].SpanCols = span;

                        rt_Data.Cells[rownumber, cellnr].RenderObject = new RenderText(currentCompetitor?.ExecutionInfoPrintShortText, defaultfont, AlignHorzEnum.Center);
                    }
                    rt_Data.Cells[rownumber, 6].RenderObject = new RenderText(currentCompetitor != null ? PrintHelper.PrintBirthdate(currentCompetitor.Competitor) : null, defaultfont, AlignHorzEnum.Center);
                    rt_Data.Cells[rownumber, 7].RenderObject = new RenderText(currentCompetitor != null ? NationText.ToSelectedNationText(currentCompetitor.Competitor) : null, defaultfont, AlignHorzEnum.Center);
                    rt_Data.Cells[rownumber, 8].RenderObject = new RenderText("", defaultfont);
                }
                else
                {
                    rt_Data.Cells[rownumber, 2].SpanCols = 3;

                    if (printClassColumn == true)
                    {
                        rt_Data.Cells[rownumber, 2].SpanCols = 2;
                        rt_Data.Cells[rownumber, 4].RenderObject = new RenderText(currentCompetitor?.Class.ParaOrShort, defaultfont, AlignHorzEnum.Center);
                    }
                    if (printExecutionInfo == true)
                    {
                        int cellnr = 4;
                        int span = 2;
                        if (printClassColumn == true)
                        {
                            cellnr = 3;
                            span = 1;
                        }

                        rt_Data.Cells[rownumber, 2].SpanCols = span;

                        rt_Data.Cells[rownumber, cellnr].RenderObject = new RenderText(currentCompetitor?.ExecutionInfoPrintShortText, defaultfont, AlignHorzEnum.Center);
                    }

                    rt_Data.Cells[rownumber, 5].RenderObject = new RenderText(currentCompetitor != null ? PrintHelper.PrintBirthdate(currentCompetitor.Competitor) : null, defaultfont, AlignHorzEnum.Center);

                    rt_Data.Cells[rownumber, 6].RenderObject = new RenderText(currentCompetitor != null ? NationText.ToSelectedNationText(currentCompetitor.Competitor) : null, defaultfont, AlignHorzEnum.Center);
                    rt_Data.Cells[rownumber, 7].RenderObject = new RenderText(currentCompetitor?.GetClubOrTeamNameWithSuffix(useTeam), defaultfont);
                    rt_Data.Cells[rownumber, 7].SpanCols = 2;
                }

                // Column 9 shows the entry's class detail when the event has several classes or
                // the height/weight option is on. The header's weight heading additionally
                // requires a throw. Any exception from getDetail leaves the cell empty for this
                // line.
                if (heatgroup.Round.Event.Classes.Count > 1 || printHeightWeightColumn)
                {
                    try
                    {
                        var ec = currentCompetitor?.EventClass;
                        if (ec !=null)
                        {
                            rt_Data.Cells[rownumber, 9].RenderObject = new RenderText(ec.getDetail(), defaultfont, AlignHorzEnum.Center);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // Attempt rows start at row 1, below the entry data.
            rownumber += 1;

            int realCols = 0;
            // Only the first attempt row gets the bordered empty box in column 11.
            rt_Data.Cells[rownumber, attemptsPerLine].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
            rt_Data.Cells[rownumber, attemptsPerLine].Style.Borders.All = thinLine;
            // realCols counts boxes across all rows, so exactly Tries boxes are drawn: with 15
            // tries row 1 gets 11 and row 2 gets 4. Once the count is reached, later rows, such as
            // the extra rows from explicit wind, get no boxes.
            for (var ln = rownumber; ln < (neededLines + 1); ln++)
            {
                for (var col = 0; col < attemptsPerLine; col++)
                {
                    if (realCols >= round.Tries)
                        break;
                    rt_Data.Cells[ln, col].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
                    rt_Data.Cells[ln, col].Style.Borders.All = thinLine;
                    // Horizontal padding of 3 mm, against 2 mm on the position cell.
                    rt_Data.Cells[ln, col].CellStyle.Spacing = new Offsets("0mm", "3mm", "0mm", "3mm");
                    realCols++;
                }
            }
            return rt_Data;
        }

    }
}
