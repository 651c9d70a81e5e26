/*
 * Prints a section's individual performances as a table with one row per competitor, and can be
 * called repeatedly to continue across pages. The constructor keeps only performances with a
 * competitor and a club, and then only the first per competitor. lastindex counts the printed
 * rows, so each getContentWithHeight call resumes there and Height reports what is left. Each row
 * shows time, wind, name, year of birth, club, date and location. PerformanceMarking entries can
 * recolour cells, change fonts and append text.
 */
using C1.C1Preview;
using MoreLinq;
using Statistica.Converter;
using Statistica.Datamodel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Media;
using norririo.resources.Printing;

namespace Statistica.Printing
{
    public class SinglePerformanceContentBlock : PrintBlock
    {

        public SinglePerformanceContentBlock(PerformanceSection performanceSection)
        {
            this.LineHeight = 3.8;
            this.Type = PrintBlockType.Content;
            performances = performanceSection.GetPrintPerfList().Where(p => p.Competitor != null && p.Club != null).ToList();
            // DistinctBy keeps the first occurrence per competitor, so the order returned by
            // GetPrintPerfList decides which performance of a competitor is printed.
            performances = this.performances.DistinctBy(c => c.Competitor).ToList();
            section = performanceSection;
            lastindex = 0;
        }

        public List<Performance> performances { get; set; }
        private PerformanceSection section;
        /// <summary>
        /// Index of the next performance to print; this class only increments it, and printing is
        /// done once it reaches performances.Count.
        /// </summary>
        public int lastindex { get; set; }

        /// <summary>
        /// Fills up to height with rows from lastindex onward; availableHeight only decides whether
        /// to defer the whole list.
        /// </summary>
        public override RenderArea getContentWithHeight(double height, double availableHeight)
        {
            Double heightpos = 0;
            this.RemoveLastHeader = false;
            RenderArea ra = new RenderArea();
            // An empty list yields an empty area with no gap, and RemoveLastHeader stays false.
            if (performances.Count == 0) return ra;
            double remainingheight = height - heightpos;

            double perfHeight = performances.Count() * LineHeight;
            // Before any row is printed, the block defers when the whole list misses this space
            // but fits in availableHeight, or when fewer than four lines (15.2) remain. It then
            // sets RemoveLastHeader and returns empty with lastindex still 0. Example: 10 rows
            // need 38, so height 20 with availableHeight 250 defers.
            if ((remainingheight < perfHeight && availableHeight > perfHeight) || (remainingheight < 4 * LineHeight))
            {
                if (lastindex == 0)
                {
                    this.RemoveLastHeader = true;
                    return ra;
                }
            }

            RenderTable rt = new RenderTable();

            // Columns 2 and 7 are narrow spacers that never get content; the others hold time,
            // wind, name, year of birth, club, date and location.
            rt.Cols[0].Width = new Unit(2, UnitTypeEnum.Cm);
            rt.Cols[1].Width = new Unit(1.3, UnitTypeEnum.Cm);
            rt.Cols[2].Width = new Unit(4, UnitTypeEnum.Mm);
            rt.Cols[3].Width = new Unit(6, UnitTypeEnum.Cm);
            rt.Cols[4].Width = new Unit(1.2, UnitTypeEnum.Cm);
            rt.Cols[5].Width = new Unit(6, UnitTypeEnum.Cm);
            rt.Cols[6].Width = new Unit(3, UnitTypeEnum.Cm);
            rt.Cols[7].Width = new Unit(3, UnitTypeEnum.Mm);
            rt.Cols[8].Width = new Unit(5, UnitTypeEnum.Cm);
            rt.Name = "rtData";
            rt.BreakAfter = BreakEnum.None;
            PerformanceValueConverter pvc = new PerformanceValueConverter();

            int cr = 0;


            ra.Children.Add(rt);
            PerformanceMarking pm;
            for (int i = lastindex; i < performances.Count; i++)
            {
                Performance p = performances[i];
                // Drops markings without a Marking or bound to another class. Ordering by Class ==
                // null puts class-specific markings first, so each FirstOrDefault by position
                // prefers them.
                List<PerformanceMarking> markings = p.Markings.Where(mk => mk.Marking != null && (mk.Class == null || mk.Class == section.EventsClasses.Class)).OrderBy(mk => mk.Class == null).ToList();

                if (p.Competitor == null || p.Club == null)
                {
                    lastindex++;
                }
                else
                {
                    Object time = pvc.Convert(new Performance[] { p }, typeof(string), null, CultureInfo.InvariantCulture);
                    pm = markings.FirstOrDefault(mk => mk.Marking.Position == MarkingPosition.Performance);
                    // Every cell follows this pattern: a marking for its position recolours the
                    // cell, supplies the font and appends its Appendix. Without a marking the cell
                    // uses defaultfont9.
                    if(pm != null)
                        pm.Marking.SetC1Style(rt.Cells[cr, 0].Style);
                    rt.Cells[cr, 0].Area.Children.Add(new RenderText(time + pm?.Marking.Appendix, pm == null ? defaultfont9 : pm.Marking.GetFont(), AlignHorzEnum.Right));

                    pm = markings.FirstOrDefault(mk => mk.Marking.Position == MarkingPosition.Wind);
                    if (pm != null)
                        pm.Marking.SetC1Style(rt.Cells[cr, 1].Style);
                    // With no wind reading the cell stays empty, though a wind marking still sets
                    // its colour.
                    if (p.Wind != null)
                    {
                        rt.Cells[cr, 1].Area.Children.Add(new RenderText(norririo.resources.TextHelper.FormatWind(p.Wind, true) +pm?.Marking.Appendix, pm == null ? defaultfont9 : pm.Marking.GetFont(), AlignHorzEnum.Right));
                    }

                    pm = markings.FirstOrDefault(mk => mk.Marking.Position == MarkingPosition.Competitor);
                    if (pm != null)
                        pm.Marking.SetC1Style(rt.Cells[cr, 3].Style);
                    rt.Cells[cr, 3].Area.Children.Add(new RenderText(p.Competitor.NameSeperated + pm?.Marking.Appendix, pm == null ? defaultfont9 : pm.Marking.GetFont()));

                    pm = markings.FirstOrDefault(mk => mk.Marking.Position == MarkingPosition.Yob);
                    if (pm != null)
                        pm.Marking.SetC1Style(rt.Cells[cr, 4].Style);
                    rt.Cells[cr, 4].Area.Children.Add(new RenderText(p.Competitor.Yob.ToString() + pm?.Marking.Appendix, pm == null ? defaultfont9 : pm.Marking.GetFont()));

                    pm = markings.FirstOrDefault(mk => mk.Marking.Position == MarkingPosition.Club);
                    if (pm != null)
                        pm.Marking.SetC1Style(rt.Cells[cr, 5].Style);
                    rt.Cells[cr, 5].Area.Children.Add(new RenderText(p.Club.Name + pm?.Marking.Appendix, pm == null ? defaultfont9 : pm.Marking.GetFont()));

                    pm = markings.FirstOrDefault(mk => mk.Marking.Position == MarkingPosition.Date);
                    if (pm != null)
                        pm.Marking.SetC1Style(rt.Cells[cr, 6].Style);
                    rt.Cells[cr, 6].Area.Children.Add(new RenderText(p.GetFormattedDate() + pm?.Marking.Appendix, pm==null ? defaultfont9 : pm.Marking.GetFont(), AlignHorzEnum.Right));

                    string location = p.Location;
                    PerformanceMarking locationMarking = markings.FirstOrDefault(mk => mk.Marking.Position == MarkingPosition.Location);
                    if (locationMarking != null)
                        locationMarking.Marking.SetC1Style(rt.Cells[cr, 8].Style);
                    // Location collects the Location marking's appendix and then the Line
                    // marking's, but takes its font only from the Location marking.
                    location += locationMarking?.Marking.Appendix;
                        
                    pm = markings.FirstOrDefault(mk => mk.Marking.Position == MarkingPosition.Line);
                    if (pm != null)
                    {
                        // A Line marking colours the text of the whole row.
                        rt.Rows[cr].Style.TextColor = ColorFont.AvailableColors.GetFontColor(pm.Marking.Color).Brush.Color;
                        if(!string.IsNullOrEmpty(pm.Marking.Appendix))
                        {
                            location += pm.Marking.Appendix;
                        }
                    }
                    rt.Cells[cr, 8].Area.Children.Add(new RenderText(location, locationMarking == null ? defaultfont9 : locationMarking.Marking.GetFont()));

                    cr++;

                    // The limit is checked after a row is added, so the last row may pass height.
                    // Example: height 10 with LineHeight 3.8 prints rows ending at 3.8, 7.6 and
                    // 11.4.
                    heightpos += LineHeight;
                    lastindex += 1;
                    if (heightpos >= height)
                    {
                        break;
                    }
                }
            }
            // A 6 mm gap follows the table on every call that reaches here, and Height counts it.
            RenderEmpty ras2 = new RenderEmpty();
            ras2.Height = new Unit(6, UnitTypeEnum.Mm);
            ra.Children.Add(ras2);
            return ra;
        }

        /// <summary>
        /// Remaining rows times LineHeight plus 6 for the gap, or 0 once all are printed. Example:
        /// 10 performances with lastindex 4 give 6 × 3.8 + 6 = 28.8.
        /// </summary>
        public override double Height()
        {
            if (lastindex >= performances.Count)
                return 0;
            return LineHeight * (this.performances.Count - lastindex) + 6;
        }


    }
}
