/*
 * Prints the body of a multi-event entry list, one table row per entry. The constructor fixes
 * everything that is the same for all rows: the ordered entries, LineCount, whether the class and
 * squad columns appear, and the column widths of the template. GetCurrentLine is then called for
 * each CurrentLineIndex and fills the cells of that entry's row. Every column from nation onwards
 * moves right by one when the class column is shown, which is why those indexes add
 * additionalCols.
 */
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Helper;
using norririo.Converter;
using norririo.resources.Printing;
using Dradetra.Athletics.Enums;

namespace norririo.Printing.MultiEntryList
{
    /// <summary>
    /// One line per multi-event entry of the container, in the columns of
    /// MultiEntrylistSingleHeaderBlock: bib, name, year, optional class, nation, club or team,
    /// optional squad and the two value columns the ValueSelection asks for.
    /// </summary>
    public class MultiEntrylistSingleContentBlock : TableLinebasedPrintBlock
    {
        /// <summary>
        /// Taken once in the constructor; LineCount comes from its count.
        /// </summary>
        private readonly List<MultiEntry> orderedEntries;
        private readonly PrintOptions _options;
        /// <summary>
        /// 1 when the class column is printed, else 0; it is added to every column index from the
        /// nation column onwards.
        /// </summary>
        private readonly int additionalCols;
        /// <summary>
        /// Decided once in the constructor, so every row has the same columns.
        /// </summary>
        private readonly bool showSquad;

        public MultiEntrylistSingleContentBlock(Printings.PrintContainer printContainer, PrintOptions options)
        {
            lpc = printContainer;
            _options = options;
            Type = PrintBlockType.Content;
            // The container's entries keep the order the list sorting gave them.
            orderedEntries = (lpc.MultiEntries ?? lpc.Round.MultiEntries).ToList();
            LineCount = orderedEntries.Count;

            additionalCols = _options.ClassColumn ? 1 : 0;
            // The squad column appears only when it is requested, the container is not already
            // limited to one squad, and the round has squads.
            showSquad = _options.SquadColumn && lpc.Squad == null && lpc.Round?.RoundSquads != null && lpc.Round.RoundSquads.Count > 0;
            rt_Template = new RenderTable();
            // With class and squad columns the widths are bib 1.5, name 6, year 1.5, class 1.5,
            // nation 1.5, club 6, squad 2 and two value columns of 2 cm each; without the squad
            // column the club column widens to 8 cm.
            rt_Template.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[1].Width = new Unit(6, UnitTypeEnum.Cm);
            rt_Template.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Cm);
            if (_options.ClassColumn)
            {
                rt_Template.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Cm);
            }
            rt_Template.Cols[3 + additionalCols].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[4 + additionalCols].Width = showSquad ? new Unit(6, UnitTypeEnum.Cm) : new Unit(8, UnitTypeEnum.Cm);
            if (showSquad)
            {
                rt_Template.Cols[5 + additionalCols].Width = new Unit(2, UnitTypeEnum.Cm);
            }
            // The value columns keep indexes 6 and 7 (plus additionalCols) whether or not the
            // squad column is shown.
            rt_Template.Cols[6 + additionalCols].Width = new Unit(2, UnitTypeEnum.Cm);
            rt_Template.Cols[7 + additionalCols].Width = new Unit(2, UnitTypeEnum.Cm);
        }

        public Printings.PrintContainer lpc { get; set; }

        public override RenderObject GetCurrentLine()
        {
            var entry = orderedEntries[CurrentLineIndex];
            var ev = lpc.Round.Event;

            // Without official bibs the bib cell is left unset.
            if (ev.Competition.BibsOfficial)
            {
                rt_Data.Cells[0, 0].RenderObject = entry.getCompetitorBib();
            }
            var name = entry.Competitor.Name;
            // Entries of type WE get a localized "without evaluation" suffix after the name.
            if (entry.Type == EntryType.WE)
            {
                name += " (" + resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation") + ")";
            }
            rt_Data.Cells[0, 1].RenderObject = new RenderText(name, boldFont);
            rt_Data.Cells[0, 2].RenderObject = new RenderText(entry.Competitor.Yob.ToString(), defaultfont, AlignHorzEnum.Center);
            if (_options.ClassColumn)
            {
                rt_Data.Cells[0, 3].RenderObject = new RenderText(entry.Class?.ParaOrShort, defaultfont, AlignHorzEnum.Center);
            }
            rt_Data.Cells[0, 3 + additionalCols].RenderObject = new RenderText(entry.Competitor.ToSelectedNationText(), defaultfont, AlignHorzEnum.Center);
            rt_Data.Cells[0, 4 + additionalCols].RenderObject = new RenderText(entry.GetClubOrTeamNameWithSuffix(PrintHelper.UseTeamIfAvailable(ev)), defaultfont);
            if (showSquad)
            {
                rt_Data.Cells[0, 5 + additionalCols].RenderObject = new RenderText(entry.Squad?.Name ?? "", defaultfont);
            }

            // With no value selection the row ends after the club or squad column, and the value
            // cells stay empty.
            if (_options.ValueSelection == ValueSelection.None)
            {
                return rt_Data;
            }
            // The two SB/PB selections print season best and personal best; any other selection
            // prints the entry value and the info.
            if (_options.ValueSelection == ValueSelection.SBandPB || _options.ValueSelection == ValueSelection.SBandPBWithRanking)
            {
                var bestConverter = new EntryBestsValueConverter();
                rt_Data.Cells[0, 6 + additionalCols].RenderObject = new RenderText((string)bestConverter.Convert(entry.Seasonbest, typeof(string), entry, null), defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[0, 7 + additionalCols].RenderObject = new RenderText((string)bestConverter.Convert(entry.Personalbest, typeof(string), entry, null), defaultfont, AlignHorzEnum.Center);
            }
            else
            {
                var converter = new EntryValueConverter();
                rt_Data.Cells[0, 6 + additionalCols].RenderObject = new RenderText((string)converter.Convert(entry.EntryValue, typeof(string), entry, null), defaultfont, AlignHorzEnum.Center);
                // The info is printed only when it is set and the competition exports entry infos;
                // otherwise the cell gets a single space.
                var info = !string.IsNullOrEmpty(entry.Info) && ev.Competition.ExportEntryInfos ? entry.Info : " ";
                rt_Data.Cells[0, 7 + additionalCols].RenderObject = new RenderText(info, defaultfont, AlignHorzEnum.Center);
            }
            return rt_Data;
        }
    }
}
