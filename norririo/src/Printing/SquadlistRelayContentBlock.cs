/*
 * Prints the relay entries of a print container as a table that can continue over several pages.
 * Each call to getContentWithHeight starts at lastindex and gives each entry two table rows. The
 * first row holds the team name, optional class, nation, club, squad, and either season and
 * personal bests or entry value and info. The second row holds the relay area. lastindex moves
 * forward with each printed entry, so Height depends on how many calls came before. Column widths
 * repeat those of the relay header block so the two tables line up.
 */
using C1.C1Preview;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.competition.Helper;
using norririo.Converter;
using norririo.resources.Printing;
using WPFLocalizeExtension.Extensions;
using Dradetra.Athletics.Enums;

namespace norririo.Printing
{
    public class SquadlistRelayContentBlock : PrintBlock
    {
        /// <summary>
        /// When true, a class column is inserted at index 3 and every later column moves right by
        /// one.
        /// </summary>
        private readonly bool classColumn;
        /// <summary>
        /// A snapshot of the container's entries, taken once in the constructor by ToList.
        /// </summary>
        private readonly List<SingleEntry> orderedEntries;
        private readonly ValueSelection vs;
        public Round round { get; set; }
        public Printings.PrintContainer lpc { get; set; }
        public SquadStart squad { get; set; }
        /// <summary>
        /// Index of the next entry to print; set to 0 in the constructor and advanced by
        /// getContentWithHeight.
        /// </summary>
        public int lastindex { get; set; }

        public SquadlistRelayContentBlock(Printings.PrintContainer lpc, bool showClassColumn, ValueSelection vs)
        {
            this.vs = vs;
            classColumn = showClassColumn;
            this.lpc = lpc;
            round = lpc.Round;
            LineHeight = 4.0;
            Type = PrintBlockType.Content;
            orderedEntries = lpc.Entries.ToList();
            lastindex = 0;
        }

        public override RenderArea getContentWithHeight(double height)
        {
            double rheight = 0;
            RenderArea result = new RenderArea();
            RenderTable table = new RenderTable();
            table.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Relative);
            table.Cols[1].Width = new Unit(6, UnitTypeEnum.Relative);
            table.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Relative);
            // Column offset: 0 without the class column, 1 with it. Without it, nation sits in
            // column 3, club in 4, squad in 5 and the two value columns in 6 and 7; with it, these
            // become 4 to 8.
            int diff = 0;
            if (classColumn)
            {
                diff = 1;
                table.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Relative);
            }
            table.Cols[3 + diff].Width = new Unit(1.5, UnitTypeEnum.Relative);
            table.Cols[4 + diff].Width = new Unit(6, UnitTypeEnum.Relative);
            table.Cols[5 + diff].Width = new Unit(2, UnitTypeEnum.Relative);
            table.Cols[6 + diff].Width = new Unit(2, UnitTypeEnum.Relative);
            table.Cols[7 + diff].Width = new Unit(2, UnitTypeEnum.Relative);
            table.Name = "rtData";
            table.BreakAfter = BreakEnum.None;

            // The converters are created on each call and turn the entry's stored values into
            // display strings, with the entry itself passed as the converter parameter.
            EntryValueConverter valueConverter = new EntryValueConverter();
            EntryBestsValueConverter bestValueConverter = new EntryBestsValueConverter();

            int rindex = 0;
            for (int i = lastindex; i < orderedEntries.Count; i++)
            {
                if (orderedEntries[i].Type == EntryType.WE)
                {
                    table.Cells[rindex, 1].RenderObject = new RenderText(orderedEntries[i].Competitor.Name + " (" + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation", null, null) + ")", boldFont);
                }
                else
                {
                    table.Cells[rindex, 1].RenderObject = new RenderText(orderedEntries[i].Competitor.Name, boldFont);
                }
                // The name spans columns 1 and 2; column 0 stays empty in relay rows.
                table.Cells[rindex, 1].SpanCols = 2;
                if (classColumn)
                {
                    table.Cells[rindex, 3].RenderObject = new RenderText(orderedEntries[i].Class.Short, defaultfont, AlignHorzEnum.Center);
                }
                table.Cells[rindex, 3 + diff].RenderObject = new RenderText(NationText.ToSelectedNationText(orderedEntries[i].Competitor), defaultfont, AlignHorzEnum.Center);
                table.Cells[rindex, 4 + diff].RenderObject = new RenderText(orderedEntries[i].Competitor.Club?.Name, defaultfont);
                if (orderedEntries[i].Squad != null)
                {
                    table.Cells[rindex, 5 + diff].RenderObject = new RenderText(orderedEntries[i].Squad.Name, defaultfont);
                }
                if (vs == ValueSelection.SBandPB)
                {
                    string sb = (string)bestValueConverter.Convert(orderedEntries[i].Seasonbest, typeof(string), orderedEntries[i], null);
                    table.Cells[rindex, 6 + diff].RenderObject = new RenderText(sb, defaultfont, AlignHorzEnum.Center);
                    string pb = (string)bestValueConverter.Convert(orderedEntries[i].Personalbest, typeof(string), orderedEntries[i], null);
                    table.Cells[rindex, 7 + diff].RenderObject = new RenderText(pb, defaultfont, AlignHorzEnum.Center);
                }
                else
                {
                    string ev = (string)valueConverter.Convert(orderedEntries[i].EntryValue, typeof(string), orderedEntries[i], null);
                    table.Cells[rindex, 6 + diff].RenderObject = new RenderText(ev, defaultfont, AlignHorzEnum.Center);
                    table.Cells[rindex, 7 + diff].RenderObject = new RenderText(orderedEntries[i].Info, defaultfont, AlignHorzEnum.Center);
                }
                rindex++;
                // Second row of the entry: the relay area, spanning four columns from column 1.
                table.Cells[rindex, 1].RenderObject = PrintHelper.getRelayArea(orderedEntries[i]);
                table.Cells[rindex, 1].SpanCols = 4;
                rindex++;
                // Height is counted as one LineHeight per entry, even though each entry fills two
                // table rows.
                rheight += LineHeight;
                lastindex++;
                // The check comes after the entry is added, so at least one entry is printed even
                // when height is smaller than LineHeight. With height 10 and LineHeight 4, two
                // entries print (4, 8).
                if (rheight + LineHeight > height)
                {
                    break;
                }
            }

            result.Children.Add((RenderObject)table);
            // Every slice of the table is followed by a 3 cm gap.
            RenderEmpty spaceBelow = new RenderEmpty();
            spaceBelow.Height = new Unit(3, UnitTypeEnum.Cm);
            result.Children.Add((RenderObject)spaceBelow);
            return result;
        }

        public override double Height()
        {
            // Once every entry has been printed, the block reports zero height.
            if (lastindex >= orderedEntries.Count)
                return 0;

            // One LineHeight per remaining entry plus one more. With 5 entries, lastindex 2 and
            // LineHeight 4, this gives 4 * 3 + 4 = 16.
            return LineHeight * (orderedEntries.Count - lastindex) + LineHeight;
        }
    }
}
