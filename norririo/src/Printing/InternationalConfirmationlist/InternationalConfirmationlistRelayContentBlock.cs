/*
 * Prints one relay team per call of GetCurrentLine for an international confirmation list, filling
 * the shared rt_Data table from the entry at CurrentLineIndex. The constructor copies the
 * container's entries into a list, sets LineCount to its size and fixes the column widths of the
 * template once. Each team line holds two empty check boxes, the team name, an optional class, the
 * nation, the club and the marks chosen by the ValueSelection. An entry-info row may follow, and a
 * relay-members row always does.
 */
using System.Linq;
using C1.C1Preview;
using norririo.Converter;
using norririo.competition;
using norririo.competition.Converter;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using norririo.UI;
using Dradetra.Athletics.Enums;
using EntryBestsValueConverter = norririo.Converter.EntryBestsValueConverter;

namespace norririo.Printing.InternationalConfirmationlist
{
    public class InternationalConfirmationlistRelayContentBlock : TableLinebasedPrintBlock
    {
        private readonly bool classColumn;
        /// <summary>
        /// Copy of the container's entries taken in the constructor; CurrentLineIndex indexes into
        /// it, so LineCount must stay equal to its Count.
        /// </summary>
        private readonly System.Collections.Generic.List<SingleEntry> orderedEntries;
        private readonly ValueSelection vs;

        public InternationalConfirmationlistRelayContentBlock(Printings.PrintContainer printContainer,
            bool showClassColumn, ValueSelection vs)
        {
            this.vs = vs;
            classColumn = showClassColumn;
            lpc = printContainer;
            squad = lpc.Squad;
            round = lpc.Round;
            Type = PrintBlockType.Content;
            orderedEntries = printContainer.Entries.ToList();
            LineCount = orderedEntries.Count;
            // Prepare the template:
            rt_Template = new RenderTable();
            // Columns 0 and 1 receive only the "[   ]" boxes in GetCurrentLine.
            rt_Template.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Inch);
            rt_Template.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Inch);
            rt_Template.Cols[2].Width = new Unit(5.0, UnitTypeEnum.Inch);
            // Column 3 never gets content of its own: the name cell in column 2 spans two columns,
            // so this width only widens the name area. International printouts widen it because
            // their club cell is left empty.
            rt_Template.Cols[3].Width = round.Event.Competition.IsInternationalPrintout
                ? new Unit(3, UnitTypeEnum.Inch)
                : new Unit(1.5, UnitTypeEnum.Inch);
            // With the class column on, every later column index is shifted by one; GetCurrentLine
            // recomputes the same offset, and the two must agree.
            var add = 0;
            if (classColumn)
            {
                add = 1;
                rt_Template.Cols[4].Width = new Unit(1.5, UnitTypeEnum.Inch);
            }

            rt_Template.Cols[4 + add].Width = new Unit(1.5, UnitTypeEnum.Inch);
            // The club column shrinks to 1 inch for international printouts because GetCurrentLine
            // writes an empty string there in that case.
            rt_Template.Cols[5 + add].Width = round.Event.Competition.IsInternationalPrintout
                ? new Unit(1.0, UnitTypeEnum.Inch)
                : new Unit(5.0, UnitTypeEnum.Inch);
            // Column 6+add holds the entry value or season best; column 7+add holds the place and
            // date or personal best.
            rt_Template.Cols[6 + add].Width = new Unit(2.0, UnitTypeEnum.Inch);
            rt_Template.Cols[7 + add].Width = new Unit(4.0, UnitTypeEnum.Inch);
        }

        public Round round { get; set; }

        public Printings.PrintContainer lpc { get; set; }

        public SquadStart squad { get; set; }

        public override RenderObject GetCurrentLine()
        {
            var add = 0;
            if (classColumn) add = 1;
            var evc = new EntryValueConverter();
            var cbvc = new EntryBestsValueConverter();
            var usepara = PrintHelper.UseTeamIfAvailable(round.Event);
            int clcellidx = 0;
            var se = orderedEntries[CurrentLineIndex];
            rt_Data.Cells[clcellidx, 0].RenderObject = new RenderText("[   ]", boldFont, AlignHorzEnum.Center);
            rt_Data.Cells[clcellidx, 1].RenderObject = new RenderText("[   ]", boldFont, AlignHorzEnum.Center);
            // Entries of type WE keep their name but get the localized "without evaluation" suffix
            // in brackets.
            if (se.Type == EntryType.WE)
            {
                rt_Data.Cells[clcellidx, 2].RenderObject =
                    new RenderText(se.Competitor.Name + " (" +
                                   NorririoLocExtension.GetLocalizedValue<string>(
                                       "norririo.resources:printing:without_evaluation") + ")", boldFont);
            }
            else
            {
                rt_Data.Cells[clcellidx, 2].RenderObject = new RenderText(se.Competitor.Name, boldFont);
            }

            rt_Data.Cells[clcellidx, 2].SpanCols = 2;
            if (classColumn)
                rt_Data.Cells[clcellidx, 4].RenderObject = new RenderText(se.Class.ParaOrShort, defaultfont,
                    AlignHorzEnum.Center);
            rt_Data.Cells[clcellidx, 4 + add].RenderObject = new RenderText(
                norririo.competition.Helper.NationText.ToSelectedNationText(se.Competitor), defaultfont,
                AlignHorzEnum.Center);
            // International printouts leave the club empty; otherwise usepara decides whether a
            // team name may replace the club.
            rt_Data.Cells[clcellidx, 5 + add].RenderObject = round.Event.Competition.IsInternationalPrintout
                ? new RenderText("", defaultfont)
                : new RenderText(se?.GetClubOrTeamNameWithSuffix(usepara), defaultfont);
            // Entry infos reach the printout only when the competition is set to export them;
            // otherwise the info row below is skipped entirely.
            var entryInfoString = "";
            if (!string.IsNullOrWhiteSpace(se.Info) && round.Event.Competition.ExportEntryInfos)
                entryInfoString = se.Info;
            // ValueSelection.None prints no marks; measures prints season and personal best; any
            // other value prints entry value with place and date.
            if (vs != ValueSelection.None)
            {
                if (vs == ValueSelection.SBandPB)
                {
                    var seas = (string) cbvc.Convert(se.Seasonbest, typeof(string), se, null);
                    rt_Data.Cells[clcellidx, 6 + add].RenderObject =
                        new RenderText(seas, defaultfont, AlignHorzEnum.Center);
                    var pers = (string) cbvc.Convert(se.Personalbest, typeof(string), se, null);
                    rt_Data.Cells[clcellidx, 7 + add].RenderObject =
                        new RenderText(pers, defaultfont, AlignHorzEnum.Center);
                }
                else
                {
                    var ev = (string) evc.Convert(se.EntryValue, typeof(string), se, null);
                    rt_Data.Cells[clcellidx, 6 + add].RenderObject =
                        new RenderText(ev, defaultfont, AlignHorzEnum.Center);
                    // Builds "place, date " from whichever parts exist. For example, location
                    // "Oslo" with no date gives "Oslo, ", and a date alone gives just the
                    // converted date and a space.
                    var location = "";
                    if (!string.IsNullOrEmpty(se.EntryValueLocation))
                        location += se.EntryValueLocation + ", ";
                    if (se.EntryValueMoment.HasValue)
                        location += se.EntryValueMoment.Value
                                        .ConvertInternationalDate(round.Event.Competition.IsInternationalPrintout,
                                            false) +
                                    " ";
                    // When relay members follow and no info row sits between, the location cell
                    // reaches down into the relay row, so a long place and date can use that
                    // height.
                    if (se.RelayMembers != null && se.RelayMembers.Count > 0 &&
                        string.IsNullOrWhiteSpace(entryInfoString))
                        rt_Data.Cells[clcellidx, 7 + add].SpanRows = 2;
                    rt_Data.Cells[clcellidx, 7 + add].RenderObject =
                        new RenderText(location, defaultfont, AlignHorzEnum.Right);
                }
            }

            // The info row is placed directly below the team line, spanning from column 0 across
            // 7+add columns and aligned right.
            if (!string.IsNullOrWhiteSpace(entryInfoString))
            {
                clcellidx++;
                rt_Data.Cells[clcellidx, 0].SpanCols = 7 + add;
                rt_Data.Cells[clcellidx, 0].RenderObject =
                    new RenderText(entryInfoString, defaultfont, AlignHorzEnum.Right);
            }

            // Relay members go in the next row, spanning columns 2 to 5. An entry therefore uses
            // two rows, or three with an info row.
            clcellidx++;
            rt_Data.Cells[clcellidx, 2].RenderObject = PrintHelper.getRelayArea(se, true, false);
            rt_Data.Cells[clcellidx, 2].SpanCols = 4;
            rt_Data.Cells[clcellidx, 2].RenderObject.Style.Spacing = normalLineOffset;
            // The same rt_Data instance is returned each time; the cells written here are
            // overwritten on the next call.
            return rt_Data;
        }
    }
}
