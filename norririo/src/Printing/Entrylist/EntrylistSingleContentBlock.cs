/*
 * Builds the body rows of an individual entry list, one entry per line. The constructor copies the
 * container's entries, sets LineCount and sets GridMM column widths on rt_Template. GetCurrentLine
 * fills rt_Data for the entry at CurrentLineIndex and returns it, or returns an empty table once
 * IsFinished reports true. Row 0 holds bib, name, birthdate, optional class, nation, club and the
 * selected values; further rows may hold para guides, entry info and a speaker comment. In both
 * methods the local named Type is the class-column offset, not the block's Type property.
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
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;
using BRARETEC;
using Dradetra.Athletics.Enums;
using EntryBestsValueConverter = norririo.Converter.EntryBestsValueConverter;

namespace norririo.Printing.Entrylist
{
    public class EntrylistSingleContentBlock : TableLinebasedPrintBlock
    {
        public Round round { get; set; }
        public Printings.PrintContainer lpc { get; set; }
        public SquadStart squad { get; set; }
        private PrintOptions _options;

        public EntrylistSingleContentBlock(Printings.PrintContainer printContainer, PrintOptions options)
        {
            this.lpc = printContainer;
            _options = options;
            this.squad = this.lpc.Squad;
            this.round = this.lpc.Round;
            this.Type = PrintBlockType.Content;
            // Entries are copied once, and LineCount is set from this list at the end of the
            // constructor.
            this.orderedEntries = printContainer.Entries.ToList();

            this.rt_Template = new RenderTable();
            this.rt_Template.Cols[0].Width = new Unit(1.5, UnitTypeEnum.GridMM);
            this.rt_Template.Cols[1].Width = new Unit(5, UnitTypeEnum.GridMM);
            // International printouts widen the birthdate column 2 to 3 and shrink the club column
            // to 1, because club text is then left blank.
            this.rt_Template.Cols[2].Width = this.round.Event.Competition.IsInternationalPrintout ? new Unit(3, UnitTypeEnum.GridMM) : new Unit(1.5, UnitTypeEnum.GridMM);
            // Type is the class-column offset, 0 or 1. With the offset, nation moves from column 3
            // to 4 and the last value column from 6 to 7, giving eight columns.
            int Type = 0;
            if (_options.ClassColumn)
            {
                Type = 1;
                this.rt_Template.Cols[3].Width = new Unit(1.5, UnitTypeEnum.GridMM);
            }
            this.rt_Template.Cols[3 + Type].Width = new Unit(1.5, UnitTypeEnum.GridMM);
            this.rt_Template.Cols[4 + Type].Width = this.round.Event.Competition.IsInternationalPrintout ? new Unit(1, UnitTypeEnum.GridMM) : new Unit(5, UnitTypeEnum.GridMM);
            this.rt_Template.Cols[5 + Type].Width = new Unit(2, UnitTypeEnum.GridMM);
            this.rt_Template.Cols[6 + Type].Width = new Unit(4, UnitTypeEnum.GridMM);
            // No page break is requested after the template table.
            this.rt_Template.BreakAfter = BreakEnum.None;
            this.LineCount = orderedEntries.Count;

        }


        private List<SingleEntry> orderedEntries;

        public override RenderObject GetCurrentLine()
        {
            // This must match the constructor's offset so that cells land in the columns sized
            // there.
            int Type = 0;
            if (_options.ClassColumn)
            {
                Type = 1;
            }

            // Past the last entry an empty RenderTable is returned, so the entry list is never
            // indexed out of range.
            if (IsFinished())
            {
                return new RenderTable();
            }

            var valueConverter = new EntryValueConverter();
            var bestsValueConverter = new EntryBestsValueConverter();

            var useTeamIfAvailable = PrintHelper.UseTeamIfAvailable(this.round.Event);
            var entry = this.orderedEntries[CurrentLineIndex];

            // Bibs are printed only when the competition's bibs are official; otherwise column 0
            // gets a single space in the bold font.
            if (this.round.Event.Competition.BibsOfficial)
            {
                rt_Data.Cells[0, 0].RenderObject = PrintHelper.getCompetitorBib(entry);
            }
            else
            {
                rt_Data.Cells[0, 0].RenderObject = new RenderText(" ", boldFont, AlignHorzEnum.Center);
            }
            // Entries of type WE get the localized without_evaluation text appended after the name
            // in parentheses.
            if (entry.Type == EntryType.WE)
            {
                rt_Data.Cells[0, 1].RenderObject = new RenderText(entry.Competitor.Name + " (" + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation") + ")", boldFont);

            }
            else
            {
                rt_Data.Cells[0, 1].RenderObject = new RenderText(entry.Competitor.Name, boldFont);
            }
            // Column 2 holds the birthdate here, unlike relay rows, where the name spans it.
            rt_Data.Cells[0, 2].RenderObject = new RenderText(PrintHelper.PrintBirthdate(entry.Competitor), defaultfont, AlignHorzEnum.Center);
            if (_options.ClassColumn)
            {
                rt_Data.Cells[0, 3].RenderObject = new RenderText(entry.Class.ParaOrShort, defaultfont, AlignHorzEnum.Center);
            }
            rt_Data.Cells[0, 3 + Type].RenderObject = new RenderText(entry.Competitor.ToSelectedNationText(), defaultfont, AlignHorzEnum.Center);
            rt_Data.Cells[0, 4 + Type].RenderObject = this.round.Event.Competition.IsInternationalPrintout ? new RenderText("", defaultfont) : new RenderText(entry.GetClubOrTeamNameWithSuffix(useTeamIfAvailable), defaultfont);

            if (_options.ValueSelection != ValueSelection.None)
            {
                // SB and PB are formatted by the bests converter with the entry as parameter and
                // placed in the last two value columns.
                if (_options.ValueSelection == ValueSelection.SBandPB)
                {
                    var Sb = (String)bestsValueConverter.Convert(entry.Seasonbest, typeof(String), entry, null);
                    rt_Data.Cells[0, 5 + Type].RenderObject = new RenderText(Sb, defaultfont, AlignHorzEnum.Center);

                    var Pb = (String)bestsValueConverter.Convert(entry.Personalbest, typeof(String), entry, null);
                    rt_Data.Cells[0, 6 + Type].RenderObject = new RenderText(Pb, defaultfont, AlignHorzEnum.Center);
                }
                else if (_options.ValueSelection == ValueSelection.SBandPBWithRanking)
                {
                    var Sb = (String)bestsValueConverter.Convert(entry.Seasonbest, typeof(String), entry, null);
                    // A season-best rank of 3 turns "<SB>" into "<SB> (3)", and a personal-best
                    // moment in 2019 adds "(19)" through the "yy" format.
                    if (entry.SeasonBestRank.HasValue)
                    {
                        Sb = Sb + " (" + entry.SeasonBestRank.Value.ToString() + ")";
                    }
                    rt_Data.Cells[0, 5 + Type].RenderObject = new RenderText(Sb, defaultfont, AlignHorzEnum.Center);

                    var Pb = (String)bestsValueConverter.Convert(entry.Personalbest, typeof(String), entry, null);
                    if (entry.PersonalBestMoment.HasValue)
                    {
                        Pb = Pb + " (" + entry.PersonalBestMoment.Value.ToString("yy") + ")";
                    }
                    rt_Data.Cells[0, 6 + Type].RenderObject = new RenderText(Pb, defaultfont, AlignHorzEnum.Center);
                }
                else if (_options.ValueSelection == ValueSelection.SwissAthleticsChampionshipOrder)
                {
                    // For the championship-order selection, BrineRexChampionshipOrderInfo goes in
                    // the first value column and the last column stays empty.
                    var InfoText = entry.BrineRexChampionshipOrderInfo;
                    rt_Data.Cells[0, 5 + Type].RenderObject = new RenderText(InfoText, defaultfont, AlignHorzEnum.Center);
                }
                else
                {
                    var evText = (string)valueConverter.Convert(entry.EntryValue, typeof(string), entry, null);
                    rt_Data.Cells[0, 5 + Type].RenderObject = new RenderText(evText, defaultfont, AlignHorzEnum.Center);

                    if (_options.ValueSelection != ValueSelection.EntryValueWithoutInfo)
                    {
                        // The comment is "location, " then "date ", each part only if present,
                        // e.g. a location X and a date D give "X, D ".
                        var EvComment = "";
                        if (!string.IsNullOrEmpty(entry.EntryValueLocation))
                        {
                            EvComment += entry.EntryValueLocation + ", ";
                        }
                        if (entry.EntryValueMoment.HasValue)
                        {
                            EvComment += entry.EntryValueMoment.Value.ConvertInternationalDate(this.round.Event.Competition.IsInternationalPrintout) + " ";
                        }

                        // Waiting-list entries get the localized marker appended after a space
                        // when the entry's own competition uses a waiting list. Continuing the
                        // example, this gives "X, D  <marker>", with two spaces before the marker.
                        if (entry.Round.Event.Competition.UseWaitinglist && entry.WaitinglistStatus == norririo.resources.Enums.EntryWaitinglistStatus.Waitinglist)
                        {
                            EvComment += " " + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:waitinglist_print_marker");
                        }

                        rt_Data.Cells[0, 6 + Type].RenderObject = new RenderText(EvComment, defaultfont, AlignHorzEnum.Right);

                    }
                }
            }

            // lineCounter is the index of the last row written. Extra rows are added below row 0
            // in the order para guides, info, speaker comment.
            var lineCounter = 0;
            var paraLine = "";
            // Para guides are turned into a single line of text by PrintHelper.
            if (!entry.ParaGuides.IsNullOrEmtpy())
            {
                paraLine = PrintHelper.GetParaGuidesLine(entry.ParaGuides.ToList());
            }

            var specLine = "";
            if (_options.SpeakerComment && !string.IsNullOrWhiteSpace(entry.Competitor.SpeakerComment))
            {
                specLine = entry.Competitor.SpeakerComment;
            }

            // Extra rows are considered only if entry infos are exported or a para or speaker line
            // exists; otherwise spacing goes straight onto the name cell.
            if (this.round.Event.Competition.ExportEntryInfos || !string.IsNullOrEmpty(paraLine) || !string.IsNullOrEmpty(specLine))
            {
                if (!string.IsNullOrWhiteSpace(paraLine))
                {

                    lineCounter++;
                    rt_Data.Cells[lineCounter, 1].RenderObject = new RenderText(paraLine, defaultfont, AlignHorzEnum.Left);
                    // Spanning 6+Type columns from column 1 reaches the last column, e.g. columns
                    // 1 to 7 with the class column.
                    rt_Data.Cells[lineCounter, 1].SpanCols = 6 + Type;
                }

                if (this.round.Event.Competition.ExportEntryInfos && !string.IsNullOrWhiteSpace(entry.Info))
                {
                    // Without a para line the info gets its own right-aligned full-width row; with
                    // one, it shares the para row.
                    if (string.IsNullOrWhiteSpace(paraLine))
                    {
                        lineCounter++;
                        rt_Data.Cells[lineCounter, 1].RenderObject = new RenderText(entry.Info, defaultfont, AlignHorzEnum.Right);
                        rt_Data.Cells[lineCounter, 1].SpanCols = 6 + Type;
                    }
                    else
                    {
                        // The para cell is cut back to columns 1 and 2, and the info takes columns
                        // 3 through 6+Type on the same row, so lineCounter does not advance.
                        rt_Data.Cells[lineCounter, 1].SpanCols = 2;
                        rt_Data.Cells[lineCounter, 3].RenderObject = new RenderText(entry.Info, defaultfont, AlignHorzEnum.Right);
                        rt_Data.Cells[lineCounter, 3].SpanCols = 4 + Type;
                    }
                }

                if (!string.IsNullOrWhiteSpace(specLine))
                {
                    lineCounter++;
                    // The speaker comment uses the smaller font on its own full-width row.
                    rt_Data.Cells[lineCounter, 1].RenderObject = new RenderText(entry.Competitor.SpeakerComment, smallerFont, AlignHorzEnum.Left);
                    rt_Data.Cells[lineCounter, 1].SpanCols = 6 + Type;
                }
                // Spacing goes on column 1 of the last row written. If entry infos are exported
                // but no extra row is written, lineCounter is 0 and this is the name cell, as in
                // the else branch. For example, para, info and speaker comment use rows 1 and 2,
                // and the spacing lands on row 2.
                rt_Data.Cells[lineCounter, 1].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
            }
            else
            {
                rt_Data.Cells[0, 1].RenderObject.Style.Spacing = PrintBlock.normalLineOffset;
            }


            // The shared rt_Data table is returned rather than a new one.
            return this.rt_Data;
        }

    }
}
