/*
 * Renders one entry per line of a single-event confirmation list, in the order the print container
 * supplies its entries. The constructor copies those entries into a list, sets LineCount to their
 * count and sizes the column template. GetCurrentLine then reads the entry at CurrentLineIndex
 * from that list. Each line has a first row with two confirm boxes, bib, name, birth date,
 * optional class, nation, club or team and the selected values, and may add a second row for
 * guides and entry info. Column positions and widths match the single header block, including the
 * one-column shift for the class column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Converter;
using norririo.competition.Helper;
using norririo.Converter;
using norririo.resources;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using BRARETEC;
using Dradetra.Athletics.Enums;
using EntryBestsValueConverter = norririo.Converter.EntryBestsValueConverter;

namespace norririo.Printing.InternationalConfirmationlist
{
    public class InternationalConfirmationlistSingleContentBlock : TableLinebasedPrintBlock
    {
        private readonly bool classColumn;
        /// <summary>
        /// Filled once in the constructor. CurrentLineIndex indexes into it, so its length is what
        /// LineCount reports.
        /// </summary>
        private readonly List<SingleEntry> orderedEntries;
        private readonly ValueSelection vs;

        public InternationalConfirmationlistSingleContentBlock(Printings.PrintContainer printContainer, bool showClassColumn,
            ValueSelection vs)
        {
            lpc = printContainer;
            this.vs = vs;
            classColumn = showClassColumn;
            squad = lpc.Squad;
            round = lpc.Round;
            Type = PrintBlockType.Content;

            // ToList fixes order and count at construction, so LineCount and later lookups by
            // CurrentLineIndex agree.
            orderedEntries = printContainer.Entries.ToList();
            LineCount = orderedEntries.Count;

            rt_Template = new RenderTable();
            rt_Template.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt_Template.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt_Template.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt_Template.Cols[3].Width = new Unit(5, UnitTypeEnum.Centimeter);
            // Column 4 holds the birth date: 3 cm on international printouts, 1.5 cm otherwise.
            rt_Template.Cols[4].Width = round.Event.Competition.IsInternationalPrintout
                ? new Unit(3, UnitTypeEnum.Centimeter)
                : new Unit(1.5, UnitTypeEnum.Centimeter);

            // Column 5 is sized only when the class column is shown. The remaining four columns
            // start at 6 + catToAdd, so they are 7 to 10 with the class column and 6 to 9 without
            // it.
            int catToAdd = 0;
            if (classColumn)
            {
                catToAdd = 1;
                rt_Template.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            }

            rt_Template.Cols[6 + catToAdd].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt_Template.Cols[7 + catToAdd].Width = round.Event.Competition.IsInternationalPrintout
                ? new Unit(1, UnitTypeEnum.Centimeter)
                : new Unit(5, UnitTypeEnum.Centimeter);
            rt_Template.Cols[8 + catToAdd].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rt_Template.Cols[9 + catToAdd].Width = new Unit(3, UnitTypeEnum.Centimeter);
        }

        public Round round { get; set; }
        public Printings.PrintContainer lpc { get; set; }
        public SquadStart squad { get; set; }

        public override RenderObject GetCurrentLine()
        {
            int catToAdd = 0;
            if (classColumn)
            {
                catToAdd = 1;
            }

            // Converters are created for each line. The SB/PB converter is the norririo.Converter
            // one selected by the using alias.
            var entryValueConverter = new EntryValueConverter();
            var bestConverter = new EntryBestsValueConverter();
            // Decided per event: whether the club cell shows the team name when one is available.
            var usesTeamIfAvailable = PrintHelper.UseTeamIfAvailable(round.Event);
            var rowIndex = 0;
            // rowIndex is 0 for the main row and becomes 1 only when a guides/info row is added
            // below.
            var entry = orderedEntries[CurrentLineIndex];
            // Columns 0 and 1 hold empty bracket boxes, matching the confirm and not-confirm
            // captions in the header.
            rt_Data.Cells[rowIndex, 0].RenderObject = new RenderText("[   ]", PrintBlock.boldFont, AlignHorzEnum.Center);
            rt_Data.Cells[rowIndex, 1].RenderObject = new RenderText("[   ]", PrintBlock.boldFont, AlignHorzEnum.Center);
            // The bib is printed only when the competition's bibs are official; otherwise a blank
            // text fills the cell.
            if (round.Event.Competition.BibsOfficial)
            {
                rt_Data.Cells[rowIndex, 2].RenderObject = PrintHelper.getCompetitorBib(entry);
            }
            else
            {
                rt_Data.Cells[rowIndex, 2].RenderObject = new RenderText(" ", PrintBlock.boldFont, AlignHorzEnum.Center);
            }

            // Entries of type WE get the localized without-evaluation note in parentheses after
            // the name.
            if (entry.Type == EntryType.WE)
            {
                rt_Data.Cells[rowIndex, 3].RenderObject = new RenderText(
                    entry.Competitor.Name + " (" +
                    NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation") + ")",
                    PrintBlock.boldFont);
            }
            else
            {
                rt_Data.Cells[rowIndex, 3].RenderObject = new RenderText(entry.Competitor.Name, PrintBlock.boldFont);
            }

            rt_Data.Cells[rowIndex, 4].RenderObject = new RenderText(PrintHelper.PrintBirthdate(entry.Competitor),
                PrintBlock.defaultfont, AlignHorzEnum.Center);
            if (classColumn)
                rt_Data.Cells[rowIndex, 5].RenderObject = new RenderText(entry.Class.ParaOrShort,
                    PrintBlock.defaultfont, AlignHorzEnum.Center);
            rt_Data.Cells[rowIndex, 6 + catToAdd].RenderObject =
                new RenderText(entry.Competitor.ToSelectedNationText(), PrintBlock.defaultfont, AlignHorzEnum.Center);
            // On international printouts the club/team cell is empty, matching the narrowed 1 cm
            // column and the empty caption.
            rt_Data.Cells[rowIndex, 7 + catToAdd].RenderObject = round.Event.Competition.IsInternationalPrintout
                ? new RenderText("", PrintBlock.defaultfont)
                : new RenderText(entry?.GetClubOrTeamNameWithSuffix(usesTeamIfAvailable),
                    PrintBlock.defaultfont);

            if (vs != ValueSelection.None)
            {
                if (vs == ValueSelection.SBandPB)
                {
                    // Each converter is called with the entry as parameter, and its result is cast
                    // to string for the cell.
                    string sb = (string) bestConverter.Convert(entry.Seasonbest, typeof(string), entry, null);
                    rt_Data.Cells[rowIndex, 8 + catToAdd].RenderObject =
                        new RenderText(sb, PrintBlock.defaultfont, AlignHorzEnum.Center);
                    string pb = (string) bestConverter.Convert(entry.Personalbest, typeof(string), entry, null);
                    rt_Data.Cells[rowIndex, 9 + catToAdd].RenderObject =
                        new RenderText(pb, PrintBlock.defaultfont, AlignHorzEnum.Center);
                }
                else
                {
                    var eV = (string) entryValueConverter.Convert(entry.EntryValue, typeof(string), entry, null);
                    rt_Data.Cells[rowIndex, 8 + catToAdd].RenderObject =
                        new RenderText(eV, PrintBlock.defaultfont, AlignHorzEnum.Center);
                    // The info text is built from location and date, and each part that is present
                    // keeps its trailing separator. Example: with both set it reads "location,
                    // date "; with only a location, "location, "; with neither, the cell is empty.
                    var eVI = "";
                    if (!string.IsNullOrEmpty(entry.EntryValueLocation))
                    {
                        eVI += entry.EntryValueLocation + ", ";
                    }

                    if (entry.EntryValueMoment != null)
                    {
                        // The date format follows the international-printout flag; the second
                        // argument is passed as false.
                        eVI += entry.EntryValueMoment.Value.ConvertInternationalDate(
                                   round.Event.Competition.IsInternationalPrintout, false) +
                               " ";
                    }

                    rt_Data.Cells[rowIndex, 9 + catToAdd].RenderObject =
                        new RenderText(eVI, PrintBlock.defaultfont, AlignHorzEnum.Right);
                }
            }

            var guides = "";
            // Guides text is built only when the entry has para guides.
            if (!entry.ParaGuides.IsNullOrEmtpy())
            {
                guides = PrintHelper.GetParaGuidesLine(entry.ParaGuides.ToList());
            }

            // A second row is added when the competition exports entry infos or guides text
            // exists; otherwise the entry takes a single row.
            if (round.Event.Competition.ExportEntryInfos || !string.IsNullOrEmpty(guides))
            {
                rowIndex += 1;
                if (!string.IsNullOrWhiteSpace(guides))
                {
                    // Guides are placed in column 2, under the bib.
                    rt_Data.Cells[rowIndex, 2].RenderObject = new RenderText(guides, PrintBlock.defaultfont, AlignHorzEnum.Left);
                }

                if (round.Event.Competition.ExportEntryInfos)
                {
                    // Without guides, the info starts at column 2 and spans 7 + catToAdd columns.
                    // With guides, it starts at column 4 and spans 4 + catToAdd, so it begins
                    // after the guides cell.
                    if (string.IsNullOrWhiteSpace(guides))
                    {
                        rt_Data.Cells[rowIndex, 2].RenderObject = new RenderText(entry.Info, PrintBlock.defaultfont, AlignHorzEnum.Right);
                        rt_Data.Cells[rowIndex, 2].SpanCols = 7 + catToAdd;
                    }
                    else
                    {
                        rt_Data.Cells[rowIndex, 4].RenderObject = new RenderText(entry.Info, PrintBlock.defaultfont, AlignHorzEnum.Right);
                        rt_Data.Cells[rowIndex, 4].SpanCols = 4 + catToAdd;
                    }
                }
            }

            // Spacing goes on column 2 of the last row written (row 0 or 1), so the line gap
            // follows the entry's final row.
            rt_Data.Cells[rowIndex, 2].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;

            return rt_Data;
        }
    }
}
