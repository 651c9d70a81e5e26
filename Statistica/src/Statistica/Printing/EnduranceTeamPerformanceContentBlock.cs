/*
 * Prints relay or team performances sorted ascending by SortValue, each as two table rows. The
 * first row holds the result, wind, club, date and place; the second is a smaller line listing the
 * members with their own values. The constructor filters, sorts and limits the list once, and
 * getContentWithHeight consumes it from lastindex, one team per LineHeight of 8. Height reports
 * what remains, so the caller can page the block across several calls. RemoveLastHeader is cleared
 * at the start of each call and set only when the block declines to start in the current space.
 */
using C1.C1Preview;
using C1.WPF.C1Report;
using MoreLinq;
using Statistica.Converter;
using Statistica.Datamodel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using norririo.resources;
using norririo.resources.Printing;

namespace Statistica.Printing
{
    public class EnduranceTeamPerformanceContentBlock : PrintBlock
    {
        public EnduranceTeamPerformanceContentBlock(PerformanceSection performanceSection)
        {
            LineHeight = 8;
            Type = PrintBlockType.Content;

            performances = performanceSection.Performances.Where(p => p.Club != null).ToList();
            if (performances.Count > 0)
            {
                performances = performances.OrderBy(p => p.SortValue).ToList();
                if (performanceSection.PrintCount > 0)
                {
                    performances = performances.Take(performanceSection.PrintCount).ToList();
                }
                if (performanceSection.PrintMinumumValue > 0)
                {
                    // Here the minimum acts as an upper bound on Value and is applied after Take.
                    // With PrintCount 8, the first eight by SortValue are kept, and any of them
                    // above the limit are then removed.
                    performances = performances.Where(p => p.Value <= performanceSection.PrintMinumumValue).ToList();
                }
            }
            lastindex = 0;
        }

        public List<Performance> performances { get; set; }
        public int lastindex { get; set; }

        public override RenderArea getContentWithHeight(double height, double availableHeight)
        {
            double heightNeeded = 0;
            RemoveLastHeader = false;
            RenderArea ret = new RenderArea();

            if (performances.Count == 0)
            {
                return ret;
            }

            PerformanceValueConverter performanceValueConverter = new PerformanceValueConverter();
            RelayMemberValueConverter relayMemberValueConverter = new RelayMemberValueConverter();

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
                // The check uses only the remaining entries, so with 10 teams left at 8 per line it
                // wants 80 before starting while less than the available height is free.
                double needed = (performances.Count - i) * LineHeight;
                // Besides the whole-list test, a slice never starts with less than 32 free (four
                // lines of 8); declining returns the area with an empty table.
                if (idx == 0 && ((floatheight < needed && floatheight < availableHeight) || floatheight < 4 * LineHeight))
                {
                    RemoveLastHeader = true;
                    return ret;
                }
                Performance cr = performances[i];
                if (cr.Club == null)
                {
                    continue;
                }

                object t = performanceValueConverter.Convert(new Performance[] { cr }, typeof(string), null, System.Globalization.CultureInfo.InvariantCulture);

                table.Cells[idx, 0].Area.Children.Add(new RenderText(t.ToString(), defaultfont9, AlignHorzEnum.Right));
                if (cr.Wind.HasValue)
                {
                    // The format puts a sign on positive and negative values: 1.2 prints "+1.2",
                    // -0.5 prints "-0.5" and zero prints "0.0".
                    table.Cells[idx, 1].Area.Children.Add(new RenderText(cr.Wind.Value.ToString("+0.0;-0.0;0.0"), defaultfont9, AlignHorzEnum.Center));
                }
                table.Cells[idx, 3].Area.Children.Add(new RenderText(cr.Club.Name, defaultfont9));
                table.Cells[idx, 4].Area.Children.Add(new RenderText(cr.GetFormattedDate(), defaultfont9, AlignHorzEnum.Right));
                table.Cells[idx, 6].Area.Children.Add(new RenderText(cr.Location, defaultfont9));

                // This first idx++ moves to the member row, so each team uses two table rows but
                // only one LineHeight of the height budget.
                idx++;

                // The member line spans columns 3, 4 and 5, giving it the club, date and gap
                // widths combined (13.2 cm + 3 cm + 3 mm).
                table.Cells[idx, 3].SpanCols = 3;
                string s = "";
                foreach (RelayMember relayMember in cr.RelayMembers)
                {
                    // Null-conditional access leaves the name and year empty for a missing member
                    // or competitor instead of throwing.
                    s += relayMember?.Competitor?.NameSeperated + " (" + relayMember?.Competitor?.Yob + ") - ";
                    object memberValue = relayMemberValueConverter.Convert(new RelayMember[] { relayMember, relayMember }, typeof(string), null, System.Globalization.CultureInfo.InvariantCulture);
                    s += memberValue + "; ";
                }
                // Trimming spaces and then semicolons removes only the final separator: "A (1990)
                // - 12.3; B (1991) - 11.0; " becomes "A (1990) - 12.3; B (1991) - 11.0".
                s = s.TrimEnd(' ');
                s = s.TrimEnd(';');
                table.Cells[idx, 3].Area.Children.Add(new RenderText(s, smallerFont));
                table.Rows[idx].Height = "4mm";
                idx++;

                heightNeeded += LineHeight;
                // lastindex advances only after both rows are filled, so a break leaves it at the
                // first team not yet printed.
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
            // Eight per remaining team plus 6 for the closing gap: three teams left give 30.
            return lastindex >= performances.Count ? 0 : LineHeight * (performances.Count - lastindex) + 6;
        }
    }
}
