/*
 * Adds per-try result columns to result lists, but only when the competition uses detailed
 * execution, the container is not set to WithoutDetails and the round has more than one try. Both
 * methods put try i (counting from 0) at column 2*i+1 and span it over two columns, so each try
 * value sits under its header. FillTriesHeaderIfApplicable labels row 1 of the top table, and
 * FillTriesContentIfApplicable writes an entry's tries into the row after its current one.
 */
using C1.C1Preview;
using System;
using static norririo.Printing.Printings;
using norririo.competition;
using norririo.resources;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

namespace norririo.Printing.Resultlist
{
    public static class ResultListHelper
    {
        /// <summary>
        /// Returns the row the caller should continue from. When tries are printed, enti grows by
        /// one and the tries fill that new row; for example, entry row 4 puts the tries in row 5
        /// and returns 5. Otherwise enti comes back unchanged.
        /// </summary>
        public static int FillTriesContentIfApplicable(RenderTable rt_Data, norririo.competition.SingleEntry currentEntry, int enti, PrintContainer printContainer)
        {
            if (currentEntry.Round.Event.Competition.DetailedExecution && !printContainer.WithoutDetails && currentEntry.Round.Tries > 1)
            {
                enti++;
                for (int i = 0; i < currentEntry.OrderedResults.Count; i++)
                {
                    // Every try whose value equals the best result is underlined, so two equal
                    // best tries are both underlined; with no Best, none are.
                    if (currentEntry.Best != null && currentEntry.OrderedResults[i].Value == currentEntry.Best.Value)
                    {
                        rt_Data.Cells[enti, 2 * i + 1].RenderObject = new RenderText(currentEntry.OrderedResults[i].PrintString(false), PrintBlock.defaultunderlinedfont, C1.C1Preview.AlignHorzEnum.Center);
                    }
                    else
                    {
                        rt_Data.Cells[enti, 2 * i + 1].RenderObject = new RenderText(currentEntry.OrderedResults[i].PrintString(false), PrintBlock.defaultfont, C1.C1Preview.AlignHorzEnum.Center);
                    }
                    rt_Data.Cells[enti, 2 * i + 1].SpanCols = 2;

                    // In diamond final 3 mode, the sixth try (i == 5) gets a light gray background
                    // when its value is not zero.
                    if (currentEntry.Round.Event.DiamondFinal3Mode && i == 5 && currentEntry.OrderedResults[i].Value != 0)
                        rt_Data.Cells[enti, 2 * i + 1].Style.BackColor = System.Windows.Media.Colors.LightGray;
                }



                // The line spacing goes on the try row's column 3 when a try row was added, and
                // otherwise on column 2 of the entry row itself.
                if (rt_Data.Cells[enti, 3].RenderObject != null)
                    rt_Data.Cells[enti, 3].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
            }
            else
            if (rt_Data.Cells[enti, 2].RenderObject != null)
                rt_Data.Cells[enti, 2].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;

            return enti;
        }

        public static void FillTriesHeaderIfApplicable(RenderTable rt_top, Round round, PrintContainer printContainer)
        {
            if (round.Event.Competition.DetailedExecution && !printContainer.WithoutDetails && round.Tries > 1)
            {
                // At most six try headers are written, so k = 1..6 goes into columns 1, 3, 5, 7, 9
                // and 11 with localized labels try_1..try_6.
                var tries = Math.Min(round.Tries, 6);
                int i = 1;
                PrintBlock.SetBorderLinings(rt_top.Rows[1]);
                for (int k = 1; k <= tries; k++)
                {
                    rt_top.Cells[1, i].RenderObject = new RenderText(("norririo.resources:printing:try_" + k.ToString()).GetLocalizedValue<string>(), PrintBlock.boldFont, AlignHorzEnum.Center);
                    rt_top.Cells[1, i].SpanCols = 2;
                    i += 2;
                }
            }
        }
    }
}
