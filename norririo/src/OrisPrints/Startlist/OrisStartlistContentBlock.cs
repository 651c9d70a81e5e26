/*
 * Prints a heat group's start list one entry per call. The constructor orders the competing
 * entries by heat position and then sub-position, sets LineCount and defines an eight-column
 * template whose widths match OrisStartlistHeaderBlock's header table. GetCurrentLine fills the
 * row at CurrentLineIndex with position, bib, name with any warning suffixes, nation, birth date,
 * PB, SB and world rank. For relay teams it also writes each member's bib and name into the rows
 * below.
 */
using System;
using System.Windows.Data;
using C1.C1Preview;
using norririo.competition;
using norririo.Converter;
using norririo.resources.Printing;
using norririo.competition.Converter;
using MoreLinq;
using norririo.resources.Internationalization;
using System.Collections.Generic;
using System.Linq;
using WPFLocalizeExtension.Extensions;
using Dradetra.Athletics.Enums;
using EntryBestsValueConverter = norririo.Converter.EntryBestsValueConverter;

namespace norririo.OrisPrints.Startlist
{
    public class OrisStartlistContentBlock : TableLinebasedPrintBlock
    {
        private readonly List<SingleEntry> orderedEntries;

        public OrisStartlistContentBlock(HeatGroup hg)
        {
            this.heatgroup = hg;
            Type = PrintBlockType.Content;

            // ThenBy breaks ties: two entries at position 3 with sub-positions 1 and 2 print in
            // that order.
            orderedEntries = heatgroup.RealCompetingSingleEntries.OrderBy(e => e.HeatPosition)
                .ThenBy(e => e.HeatSubPosition).ToList();

            LineCount = orderedEntries.Count;

            rt_Template = new RenderTable();

            rt_Template.Cols[0].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rt_Template.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt_Template.Cols[2].Width = new Unit(6, UnitTypeEnum.Centimeter);
            rt_Template.Cols[3].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rt_Template.Cols[4].Width = new Unit(4, UnitTypeEnum.Centimeter);
            rt_Template.Cols[5].Width = new Unit(3, UnitTypeEnum.Centimeter);
            rt_Template.Cols[6].Width = new Unit(3, UnitTypeEnum.Centimeter);
            rt_Template.Cols[7].Width = new Unit(3, UnitTypeEnum.Centimeter);
            rt_Template.CellStyle.Padding.Right = new Unit("2mm");
            rt_Template.CellStyle.Padding.Bottom = new Unit("1mm");
        }

        public HeatGroup heatgroup { get; set; }

        public override RenderObject GetCurrentLine()
        {
            var ev = new EntryValueConverter();
            var bests = new EntryBestsValueConverter();

            var entry = orderedEntries[CurrentLineIndex];

            rt_Data.Cells[0, 0].RenderObject = new RenderText(entry.PositionForDisplay, OrisPrintDefaults.TextFont, AlignHorzEnum.Right);
            rt_Data.Cells[0, 1].RenderObject = new RenderText(entry.Competitor.Bib, OrisPrintDefaults.TextFont, AlignHorzEnum.Right);

            var competitorname = entry.Competitor.Name;

            // The competitor warning text is appended first and the lane-infringement code second.
            // A competitor with both prints "Name <warning> <code>".
            if (entry.Competitor.Warnings != CompetitorWarnings.None)
            {
                competitorname += " " + entry.Competitor.PrintWarningText;
            }


            // The null check comes first, so an entry without an infringement list skips the Any()
            // call.
            if (entry.PreviousLaneInfringements != null && entry.PreviousLaneInfringements.Any())
            {
                competitorname += " " + NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:LaneInfringement_WarningCode");
            }


            // Entries of type WE get a localized label in parentheses after the name. Every other
            // type prints just the name with its suffixes.
            if (entry.Type == EntryType.WE)
            {
                rt_Data.Cells[0, 2].RenderObject = new RenderText($"{competitorname} ({LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation", (IValueConverter)null, null)})", OrisPrintDefaults.TextFontBold, AlignHorzEnum.Left);
            }
            else
            {
                rt_Data.Cells[0, 2].RenderObject = new RenderText(competitorname, OrisPrintDefaults.TextFontBold, AlignHorzEnum.Left);
            }
            rt_Data.Cells[0, 3].RenderObject = new RenderText(entry.Competitor.Nation, OrisPrintDefaults.TextFont, AlignHorzEnum.Left);

            // A positive year on its own prints the year. For example, a year of 1998 with month 0
            // prints "1998".
            var dob = "";
            if (entry.Competitor.Yob > 0)
            {
                dob += entry.Competitor.Yob;
            }

            // The range checks run in order and short-circuit, so DaysInMonth is only called with
            // a valid year and month, and the DateTime constructor cannot throw. For example,
            // February 30 fails the day check and the cell keeps the year only.
            if (entry.Competitor.Yob > 0 && entry.Competitor.Yob <= 9999
                && entry.Competitor.Mob >= 1 && entry.Competitor.Mob <= 12
                && entry.Competitor.Dob >= 1
                && entry.Competitor.Dob <= DateTime.DaysInMonth(entry.Competitor.Yob, entry.Competitor.Mob))
            {
                // Only a complete, valid year, month and day combination is formatted as a full date.
                var date = new DateTime(entry.Competitor.Yob, entry.Competitor.Mob, entry.Competitor.Dob);
                // The format gives the day without a leading zero, an abbreviated month and a
                // four-digit year, upper-cased. No culture is passed, so month names follow the
                // current culture.
                dob = date.ToString("d MMM yyyy").ToUpper();
            }

            rt_Data.Cells[0, 4].RenderObject = new RenderText(dob, OrisPrintDefaults.TextFont, AlignHorzEnum.Right);

            // The bests converter is called directly, as a binding would call it, with the entry
            // as its parameter. Its result is cast to string for the cell.
            var pb = (string)bests.Convert(entry.Personalbest, typeof(string), entry, null);
            rt_Data.Cells[0, 5].RenderObject = new RenderText(pb, OrisPrintDefaults.TextFont, AlignHorzEnum.Right);

            var sb = (string)bests.Convert(entry.Seasonbest, typeof(string), entry, null);
            rt_Data.Cells[0, 6].RenderObject = new RenderText(sb, OrisPrintDefaults.TextFont, AlignHorzEnum.Right);

            rt_Data.Cells[0, 7].RenderObject = new RenderText(entry.WorldRank, OrisPrintDefaults.TextFont, AlignHorzEnum.Right);

            // Members are listed in Order sequence, starting one row below the team row. Each
            // member's bib goes in column 1 and the name in column 2.
            if (heatgroup.Round.Event.IsRelayEvent && entry.RelayMembers.Any())
            {
                foreach (var member in entry.RelayMembers.OrderBy(r => r.Order).Index())
                {
                    rt_Data.Cells[member.Key + 1, 1].RenderObject = new RenderText(member.Value.Competitor.Bib, OrisPrintDefaults.TextFont, AlignHorzEnum.Right);
                    rt_Data.Cells[member.Key + 1, 2].RenderObject = new RenderText(member.Value.Competitor.Name, OrisPrintDefaults.TextResultFont, AlignHorzEnum.Left);
                }
            }


            return rt_Data;
        }
    }
}
