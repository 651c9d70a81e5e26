/*
 * Prints the entries of non-competing athletes, one line per entry, sorted by numeric bib and then
 * by event order so that all entries of one competitor sit together. GetCurrentLine prints bib,
 * name and date of birth only on a competitor's first line, using prevCompetitor to remember who
 * was printed last. It always prints the event short name, and for relay entries it adds one row
 * per relay member beneath.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources.Printing;
using C1.C1Preview;
using norririo.competition;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using MoreLinq.Extensions;
using Microsoft.CSharp.RuntimeBinder;

namespace norririo.OrisPrints.NonCompetingEntries
{
    public class OrisNonCompetingEntriesContentBlock : TableLinebasedPrintBlock
    {

        private readonly List<SingleEntry> orderedEntries;
        private Competitor prevCompetitor = null;

        public OrisNonCompetingEntriesContentBlock(List<SingleEntry> clubGenderEts)
        {
            Type = PrintBlockType.Content;

            orderedEntries = clubGenderEts
                .OrderBy(r => r.Competitor.NumericBib)
                .ThenBy(r => r.Round.Event.Order)
                .ToList();

            LineCount = orderedEntries.Count;

            rt_Template = new RenderTable();
            rt_Template.Cols[0].Width = new Unit(2, UnitTypeEnum.Point);
            rt_Template.Cols[1].Width = new Unit(2, UnitTypeEnum.Point);
            rt_Template.Cols[2].Width = new Unit(5, UnitTypeEnum.Point);
            rt_Template.Cols[3].Width = new Unit(3, UnitTypeEnum.Point);
            rt_Template.Cols[4].Width = new Unit(5, UnitTypeEnum.Point);

            rt_Template.CellStyle.Padding.Right = new Unit("2mm");
            rt_Template.CellStyle.Padding.Bottom = new Unit("1mm");
        }

        public override RenderObject GetCurrentLine()
        {

            if (CurrentLineIndex == 0)
            {
                prevCompetitor = null;
            }

            var item = orderedEntries[CurrentLineIndex];




            // Consecutive entries for the same competitor show only the event; this works because
            // the constructor's sort groups them.
            if (prevCompetitor != item.Competitor)
            {
                rt_Data.Cells[0, 1].RenderObject = new RenderText(item.Competitor.Bib, defaultfont, AlignHorzEnum.Right);
                rt_Data.Cells[0, 2].RenderObject = new RenderText(item.Competitor.Name, defaultfont, AlignHorzEnum.Left);
                if (item.Competitor.Type == CompetitorType.Single)
                {
                    // Falls back to the year alone; a full date needs a positive year and a
                    // non-zero month and day. For example, year 1999, month 3, day 7 prints "7 MAR
                    // 1999", using the current culture's month name upper-cased.
                    string _dob = item.Competitor.Yob.ToString();
                    if (item.Competitor.Yob > 0 && item.Competitor.Mob != 0 && item.Competitor.Dob != 0)
                    {
                        DateTime dob = new DateTime(item.Competitor.Yob,item.Competitor.Mob,item.Competitor.Dob);
                        _dob = dob.ToString("d MMM yyyy").ToUpper();
                    }
                    rt_Data.Cells[0, 3].RenderObject = new RenderText(_dob, defaultfont, AlignHorzEnum.Right);
                }
            }
            rt_Data.Cells[0, 4].RenderObject = new RenderText(item.Round.Event.ExtraNames.Print.ShortName, defaultfont, AlignHorzEnum.Left);

            if (item.Round.Event.IsRelayEvent)
                if (item.RelayMembers.Any())
                {
                    int rowCounter = 1;
                    // Index() pairs each member with its position. Members print in Order from row
                    // 1 down, with the name indented 3 mm below the entry's own row.
                    foreach (var reMember in item.RelayMembers.OrderBy(r => r.Order).Index())
                    {
                        rt_Data.Cells[rowCounter, 1].RenderObject = new RenderText(reMember.Value.Competitor.Bib, defaultfont, AlignHorzEnum.Right);
                        rt_Data.Cells[rowCounter, 2].RenderObject = new RenderText(reMember.Value.Competitor.ExtraNames.Print.Name, defaultfont, AlignHorzEnum.Left);
                        rt_Data.Cells[rowCounter, 2].RenderObject.Style.Spacing.Left = new Unit(3, UnitTypeEnum.Mm);

                        rowCounter++;
                    }
                }

            prevCompetitor = item.Competitor;



            return rt_Data;
        }
    }
}
