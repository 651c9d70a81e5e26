/*
 * Prints two side-by-side top-ten lists for an event: European all-time best performers and
 * European best performers of the current year. The constructor reads two JSON files from a fixed
 * directory, named from the event's international short name and gender. It sorts each list by
 * position and keeps the first ten, and any exception is logged rather than thrown.
 * getContentBlock lays out each non-empty list with GetPerformersTable inside an outer table, and
 * returns an empty area when both lists are empty.
 */
using C1.C1Preview;
using ExternalInterfaces.WorldAthletics.DataModel;
using MoreLinq;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using norririo.competition;
using norririo.Converter;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;
using System.IO;
using norririo.resources.Helper;
using System.Dynamic;

namespace norririo.OrisPrints.Startlist
{
    public class OrisStartlistAllTimePerformanceBlock : BlockbasedPrintBlock
    {
        public OrisStartlistAllTimePerformanceBlock(Event ev)
        {
            this._event = ev;

            try
            {
                // Without the directory nothing is read, both lists stay empty from their field
                // initializers, and the block renders nothing.
                if (Directory.Exists(@"C:\alltimebestdata"))
                {
                    // For example, a short name "HJ" reads EU_ALLTIME_HJ_ followed by the gender's
                    // string form and ".json".
                    var file =
                        File.ReadAllText(Path.Combine(@"C:\alltimebestdata",
                            $"EU_ALLTIME_{this._event.InternationalShort}_{this._event.Gender}.json"));
                    // Take(10) keeps at most ten records, and a shorter file just gives fewer
                    // rows. A JSON "null" deserializes to null, so OrderBy throws and the catch
                    // below logs the error.
                    this.allTimeEuropean =
                        JsonConvert.DeserializeObject<List<WaAllTimeBestResult>>(file)
                            .OrderBy(r => r.position).Take(10).ToList();

                    var file2 =
                        File.ReadAllText(Path.Combine(@"C:\alltimebestdata",
                            $"EU_ANNUAL_{this._event.InternationalShort}_{this._event.Gender}.json"));
                    // This file is read after the all-time file, so a failure here leaves the
                    // all-time list filled and the annual list empty.
                    this.annualEuropean =
                        JsonConvert.DeserializeObject<List<WaAllTimeBestResult>>(file2)
                            .OrderBy(r => r.position).Take(10).ToList();
                }
            }
            catch (Exception e)
            {
                // The error is logged and not rethrown, so a missing or malformed file does not
                // stop the block from being built.
                GlobalListener.Instance.NotifyGlobalLog(this,$"unable to generate All performers block {e}", GlobalLogLevel.Error);
            }
        }

        /// <summary>
        /// Both lists start empty and are only ever replaced by non-null lists. This lets
        /// getContentBlock call Any() without null checks.
        /// </summary>
        List<WaAllTimeBestResult> allTimeEuropean = new List<WaAllTimeBestResult>();
        List<WaAllTimeBestResult> annualEuropean = new List<WaAllTimeBestResult>();

        /// <summary>
        /// Shared 6-point sans-serif font for every performer row in every instance.
        /// </summary>
        public static System.Drawing.Font performersFont =
            new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 6);
        private readonly Event _event;

        RenderTable GetPerformersTable(List<WaAllTimeBestResult> pers, string head)
        {
            // The table has 11 rows: row 0 for the heading and rows 1–10 for up to ten performers,
            // matching Take(10). The columns hold result, name, nationality, venue and date, with
            // widths adding up to 10 cm.
            var _table = new RenderTable(11, 5);
            _table.Cols[0].Width = new Unit(1, UnitTypeEnum.Centimeter);
            _table.Cols[1].Width = new Unit(3, UnitTypeEnum.Centimeter);
            _table.Cols[2].Width = new Unit(1, UnitTypeEnum.Centimeter);
            _table.Cols[3].Width = new Unit(3, UnitTypeEnum.Centimeter);
            _table.Cols[4].Width = new Unit(2, UnitTypeEnum.Centimeter);

            _table.Cells[0, 0].RenderObject = new RenderText(head, smallerBoldFont, AlignHorzEnum.Center);
            _table.Cells[0, 0].RenderObject.Style.Borders.Bottom = thinLine;
            // The heading spans all five columns, so its bottom border runs under the full width.
            _table.Cells[0, 0].SpanCols = 5;

            // Index() pairs each performer with its zero-based position in Key, so the performer
            // at Key 0 goes into row 1 under the heading.
            foreach (var item in pers.Index())
            {
                _table.Cells[item.Key + 1, 0].RenderObject = new RenderText(item.Value.result, performersFont);
                var tt = new RenderText(item.Value.competitor.name, performersFont);
                // Turning off word wrap keeps long names, and venues below, on a single line so
                // each row stays one line high.
                tt.Style.WordWrap = false;
                _table.Cells[item.Key + 1, 1].RenderObject = tt;
                _table.Cells[item.Key + 1, 2].RenderObject = new RenderText(item.Value.competitor.nationality, performersFont);
                var tt2 = new RenderText(item.Value.venue, performersFont);
                tt2.Style.WordWrap = false;

                _table.Cells[item.Key + 1, 3].RenderObject = tt2;
                // A performer without a parsed date gets an empty cell instead of a formatted
                // date.
                _table.Cells[item.Key + 1, 4].RenderObject = new RenderText(item.Value.dateParsed.HasValue ? item.Value.dateParsed.Value.ToString("%d MMM yyyy", CultureInfo.InvariantCulture) : "", performersFont, AlignHorzEnum.Right);
            }

            _table.Style.Borders.All = thinLine;

            return _table;
        }


        public override RenderObject getContentBlock()
        {
            var RenderArea = new RenderArea();

            if (!annualEuropean.Any() && !allTimeEuropean.Any())
            {
                return RenderArea;
            }

            // The outer layout is a 2 cm margin, an 8 cm all-time column, a 0.2 cm gap, an 8 cm
            // annual column and a 2 cm margin.
            var rtemcpre = new RenderTable(1, 4);
            rtemcpre.Cols[0].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rtemcpre.Cols[1].Width = new Unit(8, UnitTypeEnum.Centimeter);
            rtemcpre.Cols[2].Width = new Unit(0.2, UnitTypeEnum.Centimeter);
            rtemcpre.Cols[3].Width = new Unit(8, UnitTypeEnum.Centimeter);
            rtemcpre.Cols[4].Width = new Unit(2, UnitTypeEnum.Centimeter);
            
            // Each list is placed only if it has entries. An empty list leaves its cell blank
            // while the other list still prints.
            if (allTimeEuropean.Any())
            {
                rtemcpre.Cells[0, 1].RenderObject = GetPerformersTable(allTimeEuropean, "All Time European Best Performers");
            }

            if (annualEuropean.Any())
            {
                // The year in the heading comes from the system clock, not from the data file.
                rtemcpre.Cells[0, 3].RenderObject = GetPerformersTable(annualEuropean, DateTime.Now.Year + " European Best Performers");
            }

            RenderArea.Children.Add(rtemcpre);

            return RenderArea;
        }

    }
}
