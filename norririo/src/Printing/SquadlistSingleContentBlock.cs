/*
 * Prints the single entries of a print container as a table that can continue over several pages.
 * Each getContentWithHeight call starts at lastindex and renders one row per entry: bib, name,
 * year of birth, optional class, nation, club, squad, and either season and personal best or entry
 * value and info. lastindex moves forward with each row, so successive calls print successive
 * slices. Height shrinks to what remains and reaches zero once every entry is out. The column
 * widths must stay in step with the header block that prints the column titles.
 */
using C1.C1Preview;
using System;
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
    public class SquadlistSingleContentBlock : PrintBlock
    {
        /// <summary>
        /// Adds a class column at index 3; every column after it shifts right by one.
        /// </summary>
        private readonly bool classColumn;
        /// <summary>
        /// Copied from lpc.Entries once, in the constructor, keeping the container's order.
        /// </summary>
        private readonly List<SingleEntry> orderedEntries;
        private readonly ValueSelection vs;
        public Round round { get; set; }
        public Printings.PrintContainer lpc { get; set; }
        public SquadStart squad { get; set; }
        /// <summary>
        /// Public and settable, so setting it back to 0 makes the next call start again from the
        /// first entry.
        /// </summary>
        public int lastindex { get; set; }

        public SquadlistSingleContentBlock(Printings.PrintContainer lpc, bool showClassColumn, ValueSelection vs)
        {
            this.vs = vs;
            this.lpc = lpc;
            classColumn = showClassColumn;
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
            // With the class column, diff is 1: nation moves from column 3 to 4, club to 5, squad
            // to 6, and the values to 7 and 8.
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

            // Both converters receive the entry as their parameter along with the value to format.
            EntryValueConverter valueConverter = new EntryValueConverter();
            EntryBestsValueConverter bestValueConverter = new EntryBestsValueConverter();

            int rindex = 0;
            // Resumes at the first entry not yet printed. Each call prints entries until the
            // next row would no longer fit in the space given.
            for (int i = lastindex; i < orderedEntries.Count; i++)
            {
                table.Cells[rindex, 0].RenderObject = PrintHelper.getCompetitorBib(orderedEntries[i]);
                // Entries of type WE get a localized without-evaluation note added after the name.
                if (orderedEntries[i].Type == EntryType.WE)
                {
                    table.Cells[rindex, 1].RenderObject = new RenderText(orderedEntries[i].Competitor.Name + " (" + LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation", null, null) + ")", boldFont);
                }
                else
                {
                    table.Cells[rindex, 1].RenderObject = new RenderText(orderedEntries[i].Competitor.Name, boldFont);
                }
                // Joining with an empty string turns the year of birth into text.
                table.Cells[rindex, 2].RenderObject = new RenderText("" + orderedEntries[i].Competitor.Yob, defaultfont, AlignHorzEnum.Center);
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
                // SBandPB shows season best and personal best through the bests converter; any
                // other selection shows the entry value and the info text.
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

                rheight += LineHeight;

                rindex++;
                lastindex++;
                // The row just added always stays, and the loop stops when one more row would
                // overflow. With height 3 and LineHeight 4, a single row prints, since 4 + 4 > 3.
                if (rheight + LineHeight > height)
                {
                    break;
                }
            }

            result.Children.Add((RenderObject)table);
            // Each slice ends with 3 cm of empty space.
            RenderEmpty spaceBelow = new RenderEmpty();
            spaceBelow.Height = new Unit(3, UnitTypeEnum.Cm);
            result.Children.Add((RenderObject)spaceBelow);
            return result;
        }

        public override double Height()
        {
            if (lastindex >= orderedEntries.Count)
                return 0;

            // One LineHeight per remaining entry plus one more. With 10 entries left and
            // LineHeight 4, this is 44.
            return LineHeight * (orderedEntries.Count - lastindex) + LineHeight;
        }
    }
}
