/*
 * Prints team results: points, club, date and place on one row, and a smaller row listing each
 * member's name, year of birth and points. The constructor keeps every entry from the section's
 * print list that has a club, in the list's own order. getContentWithHeight emits two table rows
 * per team starting from lastindex and advances it, and Height reports what remains for later
 * calls.
 */
using C1.C1Preview;
using C1.WPF.C1Report;
using MoreLinq;
using Statistica.Converter;
using Statistica.Datamodel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using norririo.resources;
using norririo.resources.Printing;

namespace Statistica.Printing
{
    public class MultiTeamPerformanceContentBlock : PrintBlock
    {
        public MultiTeamPerformanceContentBlock(PerformanceSection performanceSection)
        {
            LineHeight = 8;
            Type = PrintBlockType.Content;

            performances = performanceSection.GetPrintPerfList().Where(p => p.Club != null).ToList();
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
                double needed = (performances.Count - i) * LineHeight;
                // Needed counts only the teams from i onward, so 4 left need 32. Before the first
                // row, the block declines if that exceeds the free space while the free space is
                // under availableHeight, or if less than 32 is free. When it declines, it returns
                // a fresh empty area.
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

                // The member row spans columns 3 to 5, covering the club, date and gap columns.
                table.Cells[idx, 3].SpanCols = 3;
                string s = "";
                foreach (RelayMember relayMember in cr.RelayMembers)
                {
                    s += relayMember?.Competitor?.NameSeperated + " (" + relayMember?.Competitor?.Yob + ") - ";
                    // Points is nullable; a null value or a null member concatenates as an empty
                    // string, giving "Name (1990) - ; ".
                    double? c = relayMember?.Points;
                    s += c + "; ";
                }
                // Only the final "; " is removed; the inner separators stay.
                s = s.TrimEnd(' ');
                s = s.TrimEnd(';');
                table.Cells[idx, 3].Area.Children.Add(new RenderText(s, smallerFont));
                table.Rows[idx].Height = "6mm";
                idx++;

                // The main row and the 6 mm member row are counted together as one LineHeight of
                // 8.
                heightNeeded += LineHeight;
                lastindex++;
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
            // Teams left times 8, plus 6 for the closing gap: 3 left give 30, and the result is 0
            // once all are printed.
            return lastindex >= performances.Count ? 0 : LineHeight * (performances.Count - lastindex) + 6;
        }
    }
}
