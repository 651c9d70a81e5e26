/*
 * Lays out a points-ranked list of club performances as a table, one page slice at a time. The
 * constructor keeps only entries with a club, sorts them by points in descending order, and trims
 * them by count and by minimum points. getContentWithHeight then emits rows starting at lastindex
 * and advances it, so repeated calls carry on where the previous slice stopped. Height reports
 * what is still left, so the caller can decide how much room to offer next.
 */
using C1.C1Preview;
using C1.WPF.C1Report;
using MoreLinq;
using Statistica.Converter;
using Statistica.Datamodel;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;
using norririo.resources.Printing;

namespace Statistica.Printing
{
    public class DmmPerformanceContentBlock : PrintBlock
    {
        public DmmPerformanceContentBlock(PerformanceSection performanceSection)
        {
            LineHeight = 3.8;
            Type = PrintBlockType.Content;

            performances = performanceSection.Performances.Where(p => p.Club != null).ToList();
            if (performances.Count > 0)
            {
                performances = performances.OrderByDescending(p => p.Points).ToList();
                // Take runs before the minimum filter. With PrintCount 10 and a minimum of 500,
                // the top ten are kept first and any of them under 500 are then dropped, which can
                // leave fewer than ten. A zero for either setting disables it.
                if (performanceSection.PrintCount > 0)
                {
                    performances = performances.Take(performanceSection.PrintCount).ToList();
                }
                if (performanceSection.PrintMinumumValue > 0)
                {
                    performances = performances.Where(p => p.Points >= performanceSection.PrintMinumumValue).ToList();
                }
            }
            lastindex = 0;
        }

        public List<Performance> performances { get; set; }
        /// <summary>
        /// Index of the next entry to print; it persists between calls, which is what makes the
        /// output resumable.
        /// </summary>
        public int lastindex { get; set; }

        public override RenderArea getContentWithHeight(double height, double availableHeight)
        {
            double heightNeeded = 0;
            RenderArea ret = new RenderArea();

            if (performances.Count == 0)
            {
                return ret;
            }

            RenderTable table = new RenderTable();
            table.Cols[0].Width = new Unit(2, UnitTypeEnum.Cm);
            table.Cols[1].Width = new Unit(1.3, UnitTypeEnum.Cm);
            table.Cols[2].Width = new Unit(4, UnitTypeEnum.Mm);
            table.Cols[3].Width = new Unit(13.2, UnitTypeEnum.Cm);
            table.Cols[4].Width = new Unit(3, UnitTypeEnum.Cm);
            table.Cols[5].Width = new Unit(3, UnitTypeEnum.Mm);
            table.Cols[6].Width = new Unit(5, UnitTypeEnum.Cm);
            table.Name = "rtData";
            table.BreakAfter = BreakEnum.None;

            int idx = 0;
            ret.Children.Add(table);

            for (int i = lastindex; i < performances.Count; i++)
            {
                double floatheight = height - heightNeeded;
                double needed = performances.Count() * LineHeight;
                // Before the first row, the block declines when fewer than four lines fit (15.2 at
                // 3.8 each), or when the list does not fit and the free space is also below
                // availableHeight; with 20 entries, needed is 76. Declining sets RemoveLastHeader
                // and returns the area holding only an empty table.
                if (idx == 0 && ((floatheight < needed && floatheight < availableHeight) || floatheight < 4 * LineHeight))
                {
                    RemoveLastHeader = true;
                    return ret;
                }
                Performance cr = performances[i];
                if (cr.Club == null)
                {
                    lastindex++;
                    continue;
                }

                table.Cells[idx, 0].Area.Children.Add(new RenderText(cr.Points.ToString(), defaultfont9, AlignHorzEnum.Right));
                table.Cells[idx, 3].Area.Children.Add(new RenderText(cr.Club.Name, defaultfont9));
                table.Cells[idx, 4].Area.Children.Add(new RenderText(cr.GetFormattedDate(), defaultfont9, AlignHorzEnum.Right));
                table.Cells[idx, 6].Area.Children.Add(new RenderText(cr.Location, defaultfont9));

                idx++;

                heightNeeded += LineHeight;
                lastindex++;

                // The check comes after the increment, so a slice can overrun height by up to one
                // line. With height 20, rows end at 3.8, 7.6 … 19.0, and a sixth row ending at
                // 22.8 triggers the break.
                if (heightNeeded >= height)
                {
                    break;
                }
            }

            RenderEmpty emptyLine = new RenderEmpty
            {
                Height = new Unit(6, UnitTypeEnum.Mm)
            };
            ret.Children.Add(emptyLine);

            return ret;
        }

        public override double Height()
        {
            // Remaining lines times LineHeight, plus 6 for the closing 6 mm gap: 5 entries left
            // give 3.8 × 5 + 6 = 25, and the result is 0 once everything is printed.
            return lastindex >= performances.Count ? 0 : LineHeight * (performances.Count - lastindex) + 6;
        }
    }
}
