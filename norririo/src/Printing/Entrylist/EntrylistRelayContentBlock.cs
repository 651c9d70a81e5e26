/*
 * Builds the body rows of a relay entry list, one entry per line, in a table whose column layout
 * matches the relay header block. The constructor copies the container's entries, sets LineCount
 * to their count and sets the column widths on rt_Template. GetCurrentLine then fills rt_Data for
 * the entry at CurrentLineIndex and returns it. Each entry takes a name row, an optional
 * full-width info row and a row holding the relay members area. When ClassColumn is on, every
 * column from index 3 onward moves right by one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Converter;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Printing;
using norririo.Converter;
using WPFLocalizeExtension.Extensions;
using Dradetra.Athletics.Enums;
using EntryBestsValueConverter = norririo.Converter.EntryBestsValueConverter;

namespace norririo.Printing.Entrylist
{
    public class EntrylistRelayContentBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// Entries are copied into a list at construction, so CurrentLineIndex indexes a fixed
        /// order and count that later changes to the container's collection do not reach.
        /// </summary>
        private List<SingleEntry> orderedEntries;

        public Round round { get; set; }
        public Printings.PrintContainer lpc { get; set; }
        public SquadStart squad { get; set; }
        private PrintOptions _options;


        /// <summary>
        /// The options are kept for GetCurrentLine, which must use the same ClassColumn value to
        /// place cells in the columns sized here.
        /// </summary>
        public EntrylistRelayContentBlock(Printings.PrintContainer printContainer, PrintOptions options)
        {
            _options = options;
            lpc = printContainer;
            this.squad = this.lpc.Squad;
            this.round = this.lpc.Round;
            this.Type = PrintBlockType.Content;
            this.orderedEntries = printContainer.Entries.ToList();
            this.LineCount = orderedEntries.Count;

            this.rt_Template = new RenderTable();
            this.rt_Template.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Percent);
            this.rt_Template.Cols[1].Width = new Unit(5, UnitTypeEnum.Percent);
            // International printouts widen column 2 to 3, and the club column below shrinks to 1
            // because its text is then left blank.
            this.rt_Template.Cols[2].Width = this.round.Event.Competition.IsInternationalPrintout ? new Unit(3, UnitTypeEnum.Percent) : new Unit(1.5, UnitTypeEnum.Percent);
            int offset = 0;
            // With the class column, offset 1 shifts the nation, club and value columns. Nation
            // moves from column 3 to 4 and the last column from 6 to 7, giving eight columns
            // instead of seven.
            if (_options.ClassColumn)
            {
                offset = 1;
                this.rt_Template.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Percent);
            }
            this.rt_Template.Cols[3 + offset].Width = new Unit(1.5, UnitTypeEnum.Percent);
            this.rt_Template.Cols[4 + offset].Width = this.round.Event.Competition.IsInternationalPrintout ? new Unit(1, UnitTypeEnum.Percent) : new Unit(5, UnitTypeEnum.Percent);
            this.rt_Template.Cols[5 + offset].Width = new Unit(2, UnitTypeEnum.Percent);
            this.rt_Template.Cols[6 + offset].Width = new Unit(4, UnitTypeEnum.Percent);
        }

        public override RenderObject GetCurrentLine()
        {
            // This offset must match the constructor's so that each cell lands in the column sized
            // for it.
            int offset = 0;
            if (_options.ClassColumn)
            {
                offset = 1;
            }
            EntryValueConverter _valueConverter = new EntryValueConverter();
            EntryBestsValueConverter _bestsValueConverter = new EntryBestsValueConverter();

            bool useTeamIfAvailable = PrintHelper.UseTeamIfAvailable(this.round.Event);

            int row = 0;

            // CurrentLineIndex must lie between 0 and LineCount - 1, since it indexes the entry
            // list directly.
            var entry = this.orderedEntries[CurrentLineIndex];

            // Entries of type WE get the localized without_evaluation text appended after the name
            // in parentheses.
            if (entry.Type == EntryType.WE)
            {
                rt_Data.Cells[row, 1].RenderObject = new RenderText(entry.Competitor.Name + " (" + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation") + ")", boldFont);
            }
            else
            {
                rt_Data.Cells[row, 1].RenderObject = new RenderText(entry.Competitor.Name, boldFont);
            }

            // The name spans columns 1 and 2, so relay rows have no separate column-2 value.
            rt_Data.Cells[row, 1].SpanCols = 2;

            // class
            if (_options.ClassColumn)
            {
                rt_Data.Cells[row, 3].RenderObject = new RenderText(entry.Class.ParaOrShort, defaultfont, AlignHorzEnum.Center);
            }

            // nation
            rt_Data.Cells[row, 3 + offset].RenderObject = new RenderText(entry.Competitor.ToSelectedNationText(), defaultfont, AlignHorzEnum.Center);

            // club or team name
            rt_Data.Cells[row, 4 + offset].RenderObject = this.round.Event.Competition.IsInternationalPrintout ? new RenderText("", defaultfont) : new RenderText(entry.GetClubOrTeamNameWithSuffix(useTeamIfAvailable), defaultfont);

            // Info is used only when the competition exports entry infos and the text is not
            // blank. Otherwise it stays empty, which also decides the row layout further down.
            string info = "";
            if (!string.IsNullOrWhiteSpace(entry.Info) && this.round.Event.Competition.ExportEntryInfos)
            {
                info = entry.Info;
            }

            if (_options.ValueSelection != ValueSelection.None)
            {
                // SB and PB are each formatted by the bests converter, with the entry passed as
                // parameter, and placed in the last two columns.
                if (_options.ValueSelection == ValueSelection.SBandPB)
                {
                    // bests
                    String Sb = (String)_bestsValueConverter.Convert(entry.Seasonbest, typeof(String), entry, null);
                    rt_Data.Cells[row, 5 + offset].RenderObject = new RenderText(Sb, defaultfont, AlignHorzEnum.Center);

                    String Pb = (String)_bestsValueConverter.Convert(entry.Personalbest, typeof(String), entry, null);
                    rt_Data.Cells[row, 6 + offset].RenderObject = new RenderText(Pb, defaultfont, AlignHorzEnum.Center);
                }
                else if (_options.ValueSelection == ValueSelection.SBandPBWithRanking)
                {
                    // bests
                    String Sb = (String)_bestsValueConverter.Convert(entry.Seasonbest, typeof(String), entry, null);
                    // The season-best rank is appended in parentheses, e.g. rank 3 gives "<SB>
                    // (3)".
                    if (entry.SeasonBestRank.HasValue)
                    {
                        Sb = Sb + " (" + entry.SeasonBestRank.Value.ToString() + ")";
                    }
                    rt_Data.Cells[row, 5 + offset].RenderObject = new RenderText(Sb, defaultfont, AlignHorzEnum.Center);

                    String Pb = (String)_bestsValueConverter.Convert(entry.Personalbest, typeof(String), entry, null);
                    // The personal best gets its two-digit year through the "yy" format, e.g. a
                    // moment in 2019 gives "<PB> (19)".
                    if (entry.PersonalBestMoment.HasValue)
                    {
                        Pb = Pb + " (" + entry.PersonalBestMoment.Value.ToString("yy") + ")";
                    }
                    rt_Data.Cells[row, 6 + offset].RenderObject = new RenderText(Pb, defaultfont, AlignHorzEnum.Center);
                }
                else
                {
                    // entry
                    string evText = (string)_valueConverter.Convert(entry.EntryValue, typeof(string), entry, null);
                    // Any other non-None selection prints the entry value converted by the entry
                    // value converter.
                    rt_Data.Cells[row, 5 + offset].RenderObject = new RenderText(evText, defaultfont, AlignHorzEnum.Center);
                    if (_options.ValueSelection != ValueSelection.EntryValueWithoutInfo)
                    {
                        // The comment is built as "location, " followed by "date ", each part only
                        // if present. With both missing it stays empty, but the cell is still
                        // written.
                        String EvComment = "";
                        if (!string.IsNullOrEmpty(entry.EntryValueLocation))
                        {
                            EvComment += entry.EntryValueLocation + ", ";
                        }
                        if (entry.EntryValueMoment.HasValue)
                        {
                            EvComment += entry.EntryValueMoment.Value.ConvertInternationalDate(this.round.Event.Competition.IsInternationalPrintout) + " ";
                        }
                        if (entry.RelayMembers != null && entry.RelayMembers.Count > 0 && string.IsNullOrWhiteSpace(info))
                        {
                            // With relay members and no info row, the comment cell spans two rows
                            // and so reaches into the relay row, which covers only columns 1 to
                            // 4+offset.
                            rt_Data.Cells[row, 6 + offset].SpanRows = 2;
                        }

                        rt_Data.Cells[row, 6 + offset].RenderObject = new RenderText(EvComment, defaultfont, AlignHorzEnum.Right);
                    }
                }
            }


            // An info row takes row 1 and spans all 7+offset columns from column 0, which pushes
            // the relay row down to row 2.
            if (!string.IsNullOrWhiteSpace(info))
            {
                row++; // neue Zeile
                rt_Data.Cells[row, 0].SpanCols = 7 + offset;
                rt_Data.Cells[row, 0].RenderObject = new RenderText(info, defaultfont, AlignHorzEnum.Right);
            }
            row++; // neue Zeile

            // The relay members area goes in the row after the name or info row. It spans columns
            // 1 through 4+offset and leaves the value columns to its right, and getRelayArea
            // receives the IgnoreGdpr option.
            rt_Data.Cells[row, 1].RenderObject = PrintHelper.getRelayArea(entry, _options.IgnoreGdpr, true);
            rt_Data.Cells[row, 1].SpanCols = 4 + offset;
            // Spacing is set on the relay area, which is the entry's last row.
            rt_Data.Cells[row, 1].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;

            // The shared rt_Data table is returned rather than a new one.
            return this.rt_Data;
        }


    }
}
