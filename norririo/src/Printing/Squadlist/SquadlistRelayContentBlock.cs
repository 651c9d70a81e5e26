/*
 * Renders a relay squad list one entry at a time. The constructor copies the print container's
 * entries into a list and sets the column widths. Each GetCurrentLine call fills two rows of
 * rt_Data for the entry at CurrentLineIndex. The first row carries the team name, an optional
 * class, nation, club or team, squad and up to two value columns chosen by the ValueSelection. The
 * second row holds the relay area built by PrintHelper. LineCount is set to the number of entries,
 * so each entry is one line of the block.
 */
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Converter;
using norririo.competition.Helper;
using norririo.Converter;
using norririo.resources.Helper;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;
using Dradetra.Athletics.Enums;
using EntryBestsValueConverter = norririo.Converter.EntryBestsValueConverter;

namespace norririo.Printing.Squadlist
{
    public class SquadlistRelayContentBlock : TableLinebasedPrintBlock
    {
        public Round round { get; set; }
        public SquadStart squad { get; set; }
        public Printings.PrintContainer lpc { get; set; }
        private readonly bool classColumn;
        private readonly ValueSelection vs;
        /// <summary>
        /// A list copied from lpc.Entries in the constructor; CurrentLineIndex indexes into it, and
        /// LineCount is taken from its count.
        /// </summary>
        private readonly List<SingleEntry> orderedEntries;

        public SquadlistRelayContentBlock(Printings.PrintContainer lpc, bool showClassColumn, ValueSelection vs)
        {
            this.vs = vs;
            classColumn = showClassColumn;
            this.lpc = lpc;
            this.round = lpc.Round;
            Type = PrintBlockType.Content;
            orderedEntries = lpc.Entries.ToList();
            LineCount = orderedEntries.Count;

            rt_Template = new RenderTable();
            rt_Template.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Inch);
            rt_Template.Cols[1].Width = new Unit(6, UnitTypeEnum.Inch);
            rt_Template.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Inch);

            // c shifts every later column right by one: with the class column, nation lands at 4
            // and the last value column at 8; without it, at 3 and 7.
            int c = 0;
            if(classColumn)
            {
                c = 1;
                rt_Template.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Inch);
            }
            rt_Template.Cols[3 + c].Width = new Unit(1.5, UnitTypeEnum.Inch);
            rt_Template.Cols[4 + c].Width = new Unit(6, UnitTypeEnum.Inch);
            rt_Template.Cols[5 + c].Width = new Unit(2, UnitTypeEnum.Inch);
            rt_Template.Cols[6 + c].Width = new Unit(2, UnitTypeEnum.Inch);
            rt_Template.Cols[7 + c].Width = new Unit(2, UnitTypeEnum.Inch);
        }


        public override RenderObject GetCurrentLine()
        {
            // Must match the constructor's c so that the cell indices written here line up with
            // the template column widths.
            int classShift = 0;
            if(classColumn)
            {
                classShift = 1;
            }

            EntryValueConverter evc = new EntryValueConverter();
            EntryBestsValueConverter beste=new EntryBestsValueConverter();
            // Passed to GetClubOrTeamNameWithSuffix for the club/team column.
            bool _useTeamIfAvailable = PrintHelper.UseTeamIfAvailable(round?.Event);

            // Row 0 is the entry's main line; the index is bumped once before the relay area is
            // written into row 1.
            int currentLine = 0;
            SingleEntry entry = orderedEntries[CurrentLineIndex];

            if (entry.Type == EntryType.WE)
            {
                // Entries without evaluation (WE) get a localized suffix after the team name.
                rt_Data.Cells[currentLine, 1].RenderObject = new RenderText(entry.Competitor.Name + " (" + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation") + ")", boldFont);
            }
            else
            {
                rt_Data.Cells[currentLine, 1].RenderObject = new RenderText(entry.Competitor.Name, boldFont);
            }
            // The name spans columns 1 and 2, so column 2 gets no content of its own.
            rt_Data.Cells[currentLine, 1].SpanCols = 2;

            if(classColumn)
            {
                // Row 0 is written directly here, which is the same row as currentLine at this
                // point.
                rt_Data.Cells[0, 3].RenderObject = new RenderText(entry.Class.Short, defaultfont, AlignHorzEnum.Center);
            }
            rt_Data.Cells[currentLine, 3 + classShift].RenderObject = new RenderText(NationText.ToSelectedNationText(entry.Competitor), defaultfont, AlignHorzEnum.Center);
            rt_Data.Cells[currentLine, 4 + classShift].RenderObject = new RenderText(entry.GetClubOrTeamNameWithSuffix(_useTeamIfAvailable), defaultfont);
            if (entry.Squad != null)
            { 
                rt_Data.Cells[currentLine, 5 + classShift].RenderObject = new RenderText(entry.Squad.PrintName, defaultfont); 
            }

            // With ValueSelection.None both value columns stay unwritten; SBandPB shows season and
            // personal best, and every other selection shows the entry value plus the info text.
            if (vs != ValueSelection.None)
            {
                if (vs == ValueSelection.SBandPB)
                {
                    string seasonbestvalue = (string)beste.Convert(entry.Seasonbest, typeof(string), entry, null);
                    rt_Data.Cells[currentLine, 6 + classShift].RenderObject = new RenderText(seasonbestvalue, defaultfont, AlignHorzEnum.Center);
                    string personalvalue = (string)beste.Convert(entry.Personalbest, typeof(string), entry, null);
                    rt_Data.Cells[currentLine, 7 + classShift].RenderObject = new RenderText(personalvalue, defaultfont, AlignHorzEnum.Center);
                }
                else
                {
                    string entryValue = (string)evc.Convert(entry.EntryValue, typeof(string), entry, null);
                    rt_Data.Cells[currentLine, 6 + classShift].RenderObject = new RenderText(entryValue, defaultfont, AlignHorzEnum.Center);

                    // Info is printed only when the entry has text and the competition exports
                    // entry infos; otherwise the cell gets a single space.
                    if (!string.IsNullOrEmpty(entry.Info) && round.Event.Competition.ExportEntryInfos)
                    {
                        rt_Data.Cells[currentLine, 7 + classShift].RenderObject = new RenderText(entry.Info, defaultfont, AlignHorzEnum.Center);
                    }
                    else
                    {
                        rt_Data.Cells[currentLine, 7 + classShift].RenderObject = new RenderText(" ", defaultfont, AlignHorzEnum.Center);
                    }
                }
            }


            currentLine++;

            // The relay area starts at column 1 and spans four columns, i.e. columns 1 to 4, below
            // the name.
            rt_Data.Cells[currentLine, 1].RenderObject = PrintHelper.getRelayArea(entry, false, false);
            rt_Data.Cells[currentLine, 1].SpanCols = 4;
            // Both rows are returned together as one line of the block.
            return rt_Data;
        }
    }
}
