/*
 * Renders one relay team per line of an appeal list as a small table. The constructor copies the
 * container's entries into a list, sets LineCount to their number and lays out a column template.
 * GetCurrentLine then fills rt_Data for the entry at CurrentLineIndex. Each line has a team row
 * with a checkbox, name, optional class, nation, club or team and the chosen values, an optional
 * info row, and a final row with the relay members. The widths repeat those built by
 * AppeallistRelayHeaderBlock, so headings and data line up.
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
using Dradetra.Athletics.Enums;
using EntryBestsValueConverter = norririo.Converter.EntryBestsValueConverter;

namespace norririo.Printing.Appeallist
{
    public class AppeallistRelayContentBlock :
        TableLinebasedPrintBlock
    {
        /// <summary>
        /// When set, a class column is inserted at index 3 and every later column index shifts by
        /// one.
        /// </summary>
        private readonly bool classColumn;
        private readonly List<SingleEntry> orderedEntries;
        private readonly ValueSelection vs;
        private readonly PrintOptions options;

        public AppeallistRelayContentBlock(
            Printings.PrintContainer printContainer,
            PrintOptions options)
        {
            this.options = options;

            vs = options.ValueSelection;
            classColumn = options.ClassColumn;
            lpc = printContainer;
            squad = lpc.Squad;
            round = lpc.Round;

            Type = PrintBlockType.Content;

            // Copied once so the order and count stay fixed while lines are drawn. LineCount must
            // equal this count, since GetCurrentLine indexes the list with CurrentLineIndex.
            orderedEntries = printContainer.Entries.ToList();
            this.LineCount = orderedEntries.Count;

            rt_Template = new RenderTable();

            rt_Template.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Centimeter);   // Checkbox
            rt_Template.Cols[1].Width = new Unit(5, UnitTypeEnum.Centimeter);   // Name
            // Column 2 has no content of its own on the team row. The name spans columns 1 and 2,
            // so this width widens the name field, and more so on international printouts.
            rt_Template.Cols[2].Width = round.Event.Competition.IsInternationalPrintout ? new Unit(3, UnitTypeEnum.Centimeter) : new Unit(1.5, UnitTypeEnum.Centimeter);
            // fix is 1 with a class column and 0 without. For example, nation goes to column 4
            // instead of column 3 when classes are printed.
            var fix = 0;
            if (classColumn)
            {
                fix = 1;
                rt_Template.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            }
            rt_Template.Cols[3 + fix].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            // The club or team column shrinks to 1 cm on international printouts, where
            // GetCurrentLine leaves it empty.
            rt_Template.Cols[4 + fix].Width = round.Event.Competition.IsInternationalPrintout ? new Unit(1, UnitTypeEnum.Centimeter) : new Unit(5, UnitTypeEnum.Centimeter);
            rt_Template.Cols[5 + fix].Width = new Unit(2, UnitTypeEnum.Centimeter);
            rt_Template.Cols[6 + fix].Width = new Unit(4, UnitTypeEnum.Centimeter);


        }

        public Round round { get; set; }

        public Printings.PrintContainer lpc { get; set; }

        /// <summary>
        /// Ausgewählter Start wegen des Athletenfilters im Vorlauf
        /// </summary>
        public SquadStart squad { get; set; }

        public override RenderObject GetCurrentLine()
        {
            // This is the same offset as in the constructor, and both must agree or cells land
            // under the wrong widths.
            var fix = 0;
            if (classColumn)
            {
                fix = 1;
            }

            var eVConverter = new EntryValueConverter();
            var ebConverter = new EntryBestsValueConverter();
            var useTeam = PrintHelper.UseTeamIfAvailable(round.Event);

            int i = 0;
            // Row index i starts at 0 for the team row and is raised for each extra row, so the
            // table ends with two or three rows.
            var e = orderedEntries[CurrentLineIndex];

            // Col 0: check box
            this.rt_Data.Cells[i, 0].RenderObject = new RenderText("[   ]", boldFont, AlignHorzEnum.Center);

            //Starters only
            if (e.Type == EntryType.WE)
            {
                // Entries of type WE get the localized without-evaluation note after the team
                // name.
                this.rt_Data.Cells[i, 1].RenderObject = new RenderText($"{e.Competitor.Name} ({LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation")})", boldFont);
            }
            else
            {
                this.rt_Data.Cells[i, 1].RenderObject = new RenderText(e.Competitor.Name, boldFont);
            }
            this.rt_Data.Cells[i, 1].SpanCols = 2;
            // Col 3: class info
            if (classColumn)
            {
                this.rt_Data.Cells[i, 3].RenderObject = new RenderText(e.Class.ParaOrShort, defaultfont, AlignHorzEnum.Center);
            }
            this.rt_Data.Cells[i, 3 + fix].RenderObject = new RenderText(e.Competitor.ToSelectedNationText(), defaultfont, AlignHorzEnum.Center);
            this.rt_Data.Cells[i, 4 + fix].RenderObject = round.Event.Competition.IsInternationalPrintout ? new RenderText("", defaultfont) : new RenderText(e?.GetClubOrTeamNameWithSuffix(useTeam), defaultfont);
            // Entry info is shown only when the competition exports entry infos. It is printed as
            // its own row further down.
            var info = "";
            if (!string.IsNullOrWhiteSpace(e.Info) && round.Event.Competition.ExportEntryInfos)
            {
                info = e.Info;
            }

            if (this.vs != ValueSelection.None)
            {
                if (this.vs == ValueSelection.SBandPB)
                {
                    var sb = (string)ebConverter.Convert(e.Seasonbest, typeof(string), e, null);
                    this.rt_Data.Cells[i, 5 + fix].RenderObject = new RenderText(sb, defaultfont, AlignHorzEnum.Center);
                    var pb = (string)ebConverter.Convert(e.Personalbest, typeof(string), e, null);
                    this.rt_Data.Cells[i, 6 + fix].RenderObject = new RenderText(pb, defaultfont, AlignHorzEnum.Center);
                }
                else if (vs == ValueSelection.SwissAthleticsChampionshipOrder)
                {
                    // Here info is replaced by the championship order text, so the extra row below
                    // shows that text rather than e.Info, and only when it is not blank.
                    info = e.SwissAthleticsChampionshipOrderInfo;
                    this.rt_Data.Cells[0, 5 + fix].RenderObject = new RenderText(info,
                        defaultfont,
                        AlignHorzEnum.Center);
                }
                else
                {
                    var ev = (string)eVConverter.Convert(e.EntryValue, typeof(string), e, null);
                    this.rt_Data.Cells[i, 5 + fix].RenderObject = new RenderText(ev, defaultfont, AlignHorzEnum.Center);
                    if (vs != ValueSelection.EntryValueWithoutInfo)
                    {
                        // Builds the location and date text. A location alone gives "Location, ",
                        // and a date adds the formatted date plus a trailing space.
                        var les = "";
                        if (!string.IsNullOrEmpty(e.EntryValueLocation))
                        {
                            les += e.EntryValueLocation + ", ";
                        }
                        if (e.EntryValueMoment.HasValue)
                        {
                            les += TextHelper.ConvertInternationalDate(e.EntryValueMoment.Value, round.Event.Competition.IsInternationalPrintout, false) + " ";
                        }

                        // With relay members and no info row, the location cell spans two rows and
                        // reaches down into the relay member row.
                        if ((e.RelayMembers != null) && (e.RelayMembers.Count > 0) && string.IsNullOrWhiteSpace(info))
                        {
                            this.rt_Data.Cells[i, 6 + fix].SpanRows = 2;
                        }
                        this.rt_Data.Cells[i, 6 + fix].RenderObject = new RenderText(les, defaultfont, AlignHorzEnum.Right);
                    }
                }
            }
            if (!string.IsNullOrWhiteSpace(info))
            {
                // The info row is one cell spanning all 7 + fix columns, right aligned.
                i++;
                this.rt_Data.Cells[i, 0].SpanCols = 7 + fix;
                this.rt_Data.Cells[i, 0].RenderObject = new RenderText(info, defaultfont, AlignHorzEnum.Right);
            }
            i++;
            // The last row holds the relay member area from PrintHelper.getRelayArea, spread over
            // four columns starting at column 1.
            this.rt_Data.Cells[i, 1].RenderObject = PrintHelper.getRelayArea(e, true, false);
            this.rt_Data.Cells[i, 1].SpanCols = 4;
            this.rt_Data.Cells[i, 1].RenderObject.Style.Spacing = normalLineOffset;
            return this.rt_Data;
        }
    }
}
