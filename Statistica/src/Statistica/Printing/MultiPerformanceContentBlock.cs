/*
 * Prints combined-event results, one competitor per entry. The first row holds points, name, year
 * of birth, club, date and place, and a smaller row below lists the individual discipline results.
 * The constructor takes the section's print list, keeps entries that have both a competitor and a
 * club, and keeps only the first entry per competitor. getContentWithHeight fills rows from
 * lastindex until the height budget is used, advancing lastindex as it goes. Height, which the fit
 * check also calls, reports the remaining space.
 */
using C1.C1Preview;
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
    public class MultiPerformanceContentBlock : PrintBlock
    {
        public MultiPerformanceContentBlock(PerformanceSection performanceSection)
        {
            LineHeight = 8;
            Type = PrintBlockType.Content;

            performances = performanceSection.GetPrintPerfList().Where(p => p.Competitor != null && p.Club != null).ToList();
            // DistinctBy keeps the first occurrence, so the order of GetPrintPerfList decides
            // which entry each competitor keeps.
            performances = performances.DistinctBy(c => c.Competitor).ToList();
            lastindex = 0;
        }

        public List<Performance> performances { get; set; }
        public int lastindex { get; set; }

        public override RenderArea getContentWithHeight(double height, double availableHeight)
        {
            this.RemoveLastHeader = false;
            double heightNeeded = 0;
            RenderArea ret = new RenderArea();

            if (performances.Count == 0)
            {
                return ret;
            }

            PerformanceValueConverter performanceValueConverter = new PerformanceValueConverter();

            RenderTable table = new RenderTable();
            table.Cols[0].Width = new Unit(2, UnitTypeEnum.Cm);
            table.Cols[1].Width = new Unit(1.3, UnitTypeEnum.Cm);
            table.Cols[2].Width = new Unit(4, UnitTypeEnum.Mm);
            table.Cols[3].Width = new Unit(6, UnitTypeEnum.Cm);
            table.Cols[4].Width = new Unit(1.2, UnitTypeEnum.Cm);
            table.Cols[5].Width = new Unit(6, UnitTypeEnum.Cm);
            table.Cols[6].Width = new Unit(3, UnitTypeEnum.Cm);
            table.Cols[7].Width = new Unit(3, UnitTypeEnum.Mm);
            table.Cols[8].Width = new Unit(5, UnitTypeEnum.Cm);
            table.Name = "rtData";
            table.BreakAfter = BreakEnum.None;

            int idx = 0;

            ret.Children.Add(table);

            for (int i = lastindex; i < performances.Count; i++)
            {
                double floatheight = height - heightNeeded;
                // Needed is the remaining height from Height(): with 6 competitors left, 8 × 6 + 6
                // = 54. Before its first row, the block declines if that does not fit while free
                // space is under availableHeight, or if less than 32 (four lines) is free. When it
                // declines, it returns a new empty area rather than the table.
                double needed = Height();
                if (idx == 0 && ((floatheight < needed && floatheight < availableHeight) || floatheight < 4 * LineHeight))
                {
                    RemoveLastHeader = true;
                    if (idx == 0)
                    {
                        return new RenderArea();
                    }
                    return ret;
                }
                Performance cr = performances[i];
                if (cr.Competitor == null || cr.Club == null)
                {
                    lastindex++;
                    continue;
                }
                table.Cells[idx, 0].Area.Children.Add(new RenderText(cr.Points.ToString(), defaultfont9, AlignHorzEnum.Right));
                table.Cells[idx, 3].Area.Children.Add(new RenderText(cr.Competitor.NameSeperated, defaultfont9));
                table.Cells[idx, 4].Area.Children.Add(new RenderText(cr.Competitor.Yob.ToString(), defaultfont9));
                table.Cells[idx, 5].Area.Children.Add(new RenderText(cr.Club.Name, defaultfont9));
                table.Cells[idx, 6].Area.Children.Add(new RenderText(cr.GetFormattedDate(), defaultfont9, AlignHorzEnum.Right));
                table.Cells[idx, 8].Area.Children.Add(new RenderText(cr.Location, defaultfont9));

                idx++;

                // The detail row spans columns 3 through 6, covering the name, year, club and date
                // columns.
                table.Cells[idx, 3].SpanCols = 4;
                string s = "";
                // Separators depend on Subevent.Day: " - " within a day and " || " when the day
                // changes, tracked from day 1. For example, orders 1 and 2 on day 1 and order 3 on
                // day 2, with results a, b and c, give "a - b || c". No separator is added before
                // the first text or for an Order of 0 or less.
                int lastday = 1;
                foreach (Performance subperf in cr.Children.OrderBy(c => c.Subevent.Order))
                {
                    if (subperf.Subevent.Order > 0 && !string.IsNullOrEmpty(s))
                    {
                        if (subperf.Subevent.Day != lastday)
                        {
                            lastday = subperf.Subevent.Day;
                            s += " || ";
                        }
                        else
                        {
                            s += " - ";
                        }
                    }

                    string t = performanceValueConverter.Convert(new Performance[] { subperf }, typeof(string), null, System.Globalization.CultureInfo.InvariantCulture) as string;
                    if (string.IsNullOrEmpty(t))
                    {
                        // An empty conversion is replaced by the fixed marker, so every discipline
                        // still fills a slot between separators.
                        t = "ogV.";
                    }
                    s += t;
                    if (subperf.EventsClasses.Wind)
                    {
                        // Wind is appended only for disciplines whose event class records wind.
                        s += " " + TextHelper.FormatWind(subperf.Wind, true);
                    }
                }
                // Trims spaces, then dashes, then spaces again, so a trailing "a - b - " ends as
                // "a - b".
                s = s.TrimEnd(' ');
                s = s.TrimEnd('-');
                s = s.TrimEnd(' ');
                table.Cells[idx, 3].Area.Children.Add(new RenderText(s, smallerFont));
                table.Rows[idx].Height = "4mm";
                // One LineHeight of 8 covers both rows of a competitor.
                heightNeeded += LineHeight;
                idx++;

                lastindex++;
                if (heightNeeded >= height)
                {
                    break;
                }
            }

            RenderEmpty emptyLine = new RenderEmpty
            {
                Height = new Unit(1, UnitTypeEnum.Mm)
            };
            ret.Children.Add(emptyLine);

            return ret;
        }

        public override double Height()
        {
            // Remaining competitors times 8, plus 6: 10 left give 86, and the result is 0 once
            // lastindex reaches the end.
            return lastindex >= performances.Count ? 0 : LineHeight * (performances.Count - lastindex) + 6;
        }
    }
}
