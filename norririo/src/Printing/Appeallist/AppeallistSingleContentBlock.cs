/*
 * Renders one individual entry per line of an appeal list. The constructor copies the container's
 * entries into a list, sets LineCount to their number and defines column widths. GetCurrentLine
 * then builds rt_Data for the entry at CurrentLineIndex. The first row carries checkbox, bib,
 * name, birthdate, optional class, nation, club or team, and the values picked by ValueSelection.
 * A second row is added for para guides or exported entry infos, and hammer throw and triple jump
 * get an empty underlined cell at the end of the first row.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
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

namespace norririo.Printing.Appeallist
{
    public class AppeallistSingleContentBlock :
        TableLinebasedPrintBlock
    {
        private readonly bool classColumn;
        private readonly List<SingleEntry> orderedEntries;
        private readonly ValueSelection vs;
        private readonly PrintOptions options;

        public AppeallistSingleContentBlock(
            Printings.PrintContainer printContainer,
            PrintOptions options)
        {
            lpc = printContainer;
            this.options = options;

            this.vs = options.ValueSelection;
            this.classColumn = options.ClassColumn;
            this.squad = lpc.Squad;
            this.round = lpc.Round;

            this.Type = PrintBlockType.Content;

            // The entries are kept as a list so GetCurrentLine can index them by CurrentLineIndex,
            // and LineCount must match its count.
            this.orderedEntries = printContainer.Entries.ToList();
            this.LineCount = orderedEntries.Count;

            this.rt_Template = new RenderTable();

            this.rt_Template.Cols[0].Width = new Unit(1, UnitTypeEnum.Centimeter);   // Checkbox
            this.rt_Template.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Centimeter);   // No
            this.rt_Template.Cols[2].Width = new Unit(5, UnitTypeEnum.Centimeter);   // Name
            // Column 3 holds the birthdate and is wider on international printouts.
            this.rt_Template.Cols[3].Width = round.Event.Competition.IsInternationalPrintout ? new Unit(3, UnitTypeEnum.Centimeter) : new Unit(1.5, UnitTypeEnum.Centimeter);
            // With a class column, class sits in column 4 and the later columns start at 6.
            // Without it they start at 5, so nation lands in column 5 instead of column 6.
            var fix = 0;
            if (classColumn)
            {
                fix = 1;
                this.rt_Template.Cols[4].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            }
            this.rt_Template.Cols[5 + fix].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            // The club or team column is narrow on international printouts, where its cells stay
            // empty.
            this.rt_Template.Cols[6 + fix].Width = round.Event.Competition.IsInternationalPrintout ? new Unit(1, UnitTypeEnum.Centimeter) : new Unit(5, UnitTypeEnum.Centimeter);
            this.rt_Template.Cols[7 + fix].Width = new Unit(2, UnitTypeEnum.Centimeter);
            this.rt_Template.Cols[8 + fix].Width = new Unit(3, UnitTypeEnum.Centimeter);
            // Column 9 + fix is filled only for hammer throw and triple jump.
            this.rt_Template.Cols[9 + fix].Width = new Unit(3, UnitTypeEnum.Centimeter);
        }

        public Round round { get; set; }

        public Printings.PrintContainer lpc { get; set; }

        /// <summary>
        /// Ausgewählter Start wegen des Athletenfilters im Vorlauf
        /// </summary>
        public SquadStart squad { get; set; }


        public override RenderObject GetCurrentLine()
        {
            var fix = 0;
            if (classColumn)
            {
                fix = 1;
            }

            var eVConverter = new EntryValueConverter();
            var ebConverter = new EntryBestsValueConverter();
            var useTeam = PrintHelper.UseTeamIfAvailable(round.Event);

            // i is the current row: 0 for the main row, and 1 once a second row is added.
            int i = 0;
            var e = orderedEntries[CurrentLineIndex];

            // Col 0: check box
            this.rt_Data.Cells[i, 0].RenderObject = new RenderText("[   ]", boldFont, AlignHorzEnum.Center);

            // Col 1: bib info
            if (round.Event.Competition.BibsOfficial)
            {
                // Bibs are printed only when the competition marks them as official. Otherwise a
                // blank text still fills the cell.
                this.rt_Data.Cells[i, 1].RenderObject = PrintHelper.getCompetitorBib(e);
            }
            else
            {
                this.rt_Data.Cells[i, 1].RenderObject = new RenderText(" ", boldFont, AlignHorzEnum.Center);
            }

            //Starters only
            if (e.Type == EntryType.WE)
            {
                // Entries of type WE get the localized without-evaluation note after the name.
                this.rt_Data.Cells[i, 2].RenderObject = new RenderText($"{e.Competitor.Name} ({LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation")})", boldFont);
            }
            else
            {
                this.rt_Data.Cells[i, 2].RenderObject = new RenderText(e.Competitor.Name, boldFont);
            }
            this.rt_Data.Cells[i, 3].RenderObject = new RenderText(PrintHelper.PrintBirthdate(e.Competitor), defaultfont, AlignHorzEnum.Center);

            // Col 4: class info
            if (classColumn)
            {
                this.rt_Data.Cells[i, 4].RenderObject = new RenderText(e.Class.ParaOrShort, defaultfont, AlignHorzEnum.Center);
            }
            this.rt_Data.Cells[i, 5 + fix].RenderObject = new RenderText(e.Competitor.ToSelectedNationText(), defaultfont, AlignHorzEnum.Center);
            this.rt_Data.Cells[i, 6 + fix].RenderObject = round.Event.Competition.IsInternationalPrintout ? new RenderText("", defaultfont) : new RenderText(e?.GetClubOrTeamNameWithSuffix(useTeam), defaultfont);
            if (this.vs != ValueSelection.None)
            {
                if (this.vs == ValueSelection.SBandPB)
                {
                    var sb = (string)ebConverter.Convert(e.Seasonbest, typeof(string), e, null);
                    this.rt_Data.Cells[i, 7 + fix].RenderObject = new RenderText(sb, defaultfont, AlignHorzEnum.Center);
                    var pb = (string)ebConverter.Convert(e.Personalbest, typeof(string), e, null);
                    this.rt_Data.Cells[i, 8 + fix].RenderObject = new RenderText(pb, defaultfont, AlignHorzEnum.Center);
                }
                else if (vs == ValueSelection.SwissAthleticsChampionshipOrder)
                {
                    // The championship order text goes into row 0 of column 7 + fix, and column 8
                    // + fix stays empty in this case.
                    var info = e.SwissAthleticsChampionshipOrderInfo;
                    rt_Data.Cells[0, 7 + fix].RenderObject = new RenderText(info,
                        defaultfont,
                        AlignHorzEnum.Center);
                }
                else
                {
                    var ev = (string)eVConverter.Convert(e.EntryValue, typeof(string), e, null);
                    this.rt_Data.Cells[i, 7 + fix].RenderObject = new RenderText(ev, defaultfont, AlignHorzEnum.Center);
                    if (vs != ValueSelection.EntryValueWithoutInfo)
                    {
                        // Builds the location and date of the entry value. A location alone yields
                        // "Location, ", and a date adds the formatted date and a trailing space.
                        var les = "";
                        if (!string.IsNullOrEmpty(e.EntryValueLocation))
                        {
                            les += e.EntryValueLocation + ", ";
                        }
                        if (e.EntryValueMoment.HasValue)
                        {
                            les += TextHelper.ConvertInternationalDate(e.EntryValueMoment.Value,
                                round.Event.Competition.IsInternationalPrintout,
                                false) + " ";
                        }
                        this.rt_Data.Cells[i, 8 + fix].RenderObject = new RenderText(les, defaultfont, AlignHorzEnum.Right);
                    }
                }
            }

            //Parasport

            string parasport_text = "";
            // Para guides are joined into one text line. Without guides, parasport_text stays
            // empty.
            if (!e.ParaGuides.IsNullOrEmtpy())
            {
                parasport_text = PrintHelper.GetParaGuidesLine(e.ParaGuides.ToList());
            }

            // A second row is needed either for entry infos, which then appear for every entry, or
            // for guide text.
            if (round.Event.Competition.ExportEntryInfos || !string.IsNullOrEmpty(parasport_text))
            {
                i++;
                if (!string.IsNullOrWhiteSpace(parasport_text))
                {
                    this.rt_Data.Cells[i, 1].RenderObject = new RenderText(parasport_text, defaultfont, AlignHorzEnum.Left);
                }
                if (round.Event.Competition.ExportEntryInfos)
                {
                    // Without guide text, the info starts at column 1 and spans 7 + fix columns.
                    // With guide text, the guides take columns 1 and 2 and the info moves to
                    // column 3, spanning 4 + fix columns.
                    if (string.IsNullOrWhiteSpace(parasport_text))
                    {
                        this.rt_Data.Cells[i, 1].RenderObject = new RenderText(e.Info, defaultfont, AlignHorzEnum.Right);
                        this.rt_Data.Cells[i, 1].SpanCols = 7 + fix;
                    }
                    else
                    {
                        this.rt_Data.Cells[i, 3].RenderObject = new RenderText(e.Info, defaultfont, AlignHorzEnum.Right);
                        this.rt_Data.Cells[i, 3].SpanCols = 4 + fix;
                        this.rt_Data.Cells[i, 1].SpanCols = 2;
                    }
                }
            }

            // Hammer throw and triple jump get an empty cell with a thin bottom border in the last
            // column of the first row.
            if (round.Event.IsHammerThrow || round.Event.IsTripleJump)
            {
                this.rt_Data.Cells[0, 9 + fix].RenderObject = new RenderText(" ");
                this.rt_Data.Cells[0, 9 + fix].RenderObject.Style.Borders.Bottom = thinLine;
            }

            // Cell [i, 1] always holds an object at this point: the bib or blank on row 0, or the
            // guide or info text on row 1. Its spacing applies the normal line offset to the last
            // row.
            this.rt_Data.Cells[i, 1].RenderObject.Style.Spacing = normalLineOffset;

            return this.rt_Data;
        }
    }
}
