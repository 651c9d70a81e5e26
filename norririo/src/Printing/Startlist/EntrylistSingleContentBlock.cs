/*
 * Renders individual entries from a print container as a table, one page-sized slice at a time.
 * The constructor copies the entries once. Each getContentWithHeight call starts at lastindex,
 * writes one row per competitor plus an optional info row, and stops when the height budget is
 * reached. lastindex is then left at the first unprinted entry for the next call. Height reports
 * the space still needed and drops to 0 once every entry is printed.
 */
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Helper;
using norririo.Converter;
using norririo.resources.Printing;
using Printings = norririo.resources.Printing;
using Dradetra.Athletics.Enums;

namespace norririo.Printing.Startlist
{
    public class EntrylistSingleContentBlock : PrintBlock
    {
        private readonly bool classColumn;
        /// <summary>
        /// Snapshot of the container's entries, taken by ToList in the constructor; later changes
        /// to the container's sequence are not seen here.
        /// </summary>
        private readonly List<SingleEntry> orderedEntries;

        private readonly ValueSelection vs;

        public EntrylistSingleContentBlock(Printings.PrintContainer printContainer, bool showClassColumn, ValueSelection vs)
        {
            this.lpc = printContainer;
            this.vs = vs;
            this.classColumn = showClassColumn;
            this.squad = lpc.Squad;
            round = lpc.Round;
            // One normal line per row; info rows are counted separately inside
            // getContentWithHeight.
            this.LineHeight = normalLineHeight;
            this.Type = PrintBlockType.Content;
            this.orderedEntries = printContainer.Entries.ToList();
            lastindex = 0;
        }

        public Round round { get; set; }
        public Printings.PrintContainer lpc { get; set; }
        public norririo.competition.SquadStart squad { get; set; }
        /// <summary>
        /// Index of the next entry to print; getContentWithHeight advances it and Height measures
        /// what is left from it.
        /// </summary>
        public int lastindex { get; set; }

        public override RenderArea getContentWithHeight(double height)
        {
            double currentHeight = 0;
              
            RenderArea retval = new RenderArea();

            RenderTable t = new RenderTable();
            // These widths match EntrylistSingleHeaderBlock: bib, 5 cm name, year, optional class,
            // nation, 5 cm club, a 2 cm value column and a 4 cm extra column.
            t.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            t.Cols[1].Width = new Unit(5, UnitTypeEnum.Cm);
            t.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Cm);
            int cols = 0;
            if (classColumn)
            {
                cols = 1;
                t.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Cm);
            }

            // cols is 0 or 1. With the class column, nation lands in column 4, club in 5 and the
            // value columns in 6 and 7; without it, they occupy columns 3 to 6.
            t.Cols[3 + cols].Width = new Unit(1.5, UnitTypeEnum.Cm);
            t.Cols[4 + cols].Width = new Unit(5, UnitTypeEnum.Cm);
            t.Cols[5 + cols].Width = new Unit(2, UnitTypeEnum.Cm);
            t.Cols[6 + cols].Width = new Unit(4, UnitTypeEnum.Cm);
            t.Name = "rtData";
            t.BreakAfter = BreakEnum.None;
            EntryValueConverter entryValueConverter = new EntryValueConverter();
            EntryBestsValueConverter entryBestsValueConverter = new EntryBestsValueConverter();
            var rowCount = 0;
            for (var i = lastindex; i < orderedEntries.Count; i++)
            {
                // Column 0 holds the bib render object built by PrintHelper.
                t.Cells[rowCount, 0].RenderObject = PrintHelper.getCompetitorBib(orderedEntries[i]);
                // Entries of type WE get the localized without-evaluation text appended in
                // parentheses after the competitor's name.
                if (orderedEntries[i].Type == EntryType.WE)
                {
                    t.Cells[rowCount, 1].RenderObject = new RenderText(
                        $"{orderedEntries[i].Competitor.Name} ({WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation", default(System.Windows.Data.IValueConverter), default(System.Globalization.CultureInfo))})",
                        boldFont);
                }
                else
                {
                    t.Cells[rowCount, 1].RenderObject = new RenderText(orderedEntries[i].Competitor.Name, boldFont);
                }

                // Year of birth in its plain ToString form.
                t.Cells[rowCount, 2].RenderObject =
                    new RenderText(orderedEntries[i].Competitor.Yob.ToString(), defaultfont, AlignHorzEnum.Center);
                if (classColumn)
                    t.Cells[rowCount, 3].RenderObject = new RenderText(orderedEntries[i].Class.Short,
                        defaultfont, AlignHorzEnum.Center);
                t.Cells[rowCount, 3 + cols].RenderObject = new RenderText(
                    NationText.ToSelectedNationText(orderedEntries[i].Competitor), defaultfont, AlignHorzEnum.Center);
                // Every step of the chain is null-conditional, so a missing competitor or club
                // gives null text.
                t.Cells[rowCount, 4 + cols].RenderObject =
                    new RenderText(orderedEntries[i]?.Competitor?.Club?.Name, defaultfont);
                // SBandPB shows season best and personal best; any other selection shows the entry
                // value plus its location and date.
                if (vs == ValueSelection.SBandPB)
                {
                    string text = (string) entryBestsValueConverter.Convert(orderedEntries[i].Seasonbest, typeof(string),
                        orderedEntries[i], default(System.Globalization.CultureInfo));
                    t.Cells[rowCount, 5 + cols].RenderObject =
                        new RenderText(text, defaultfont, AlignHorzEnum.Center);
                    string textpb = (string) entryBestsValueConverter.Convert(orderedEntries[i].Personalbest,
                        typeof(string), orderedEntries[i], default(System.Globalization.CultureInfo));
                    t.Cells[rowCount, 6 + cols].RenderObject =
                        new RenderText(textpb, defaultfont, AlignHorzEnum.Center);
                }
                else
                {
                    string text = (string) entryValueConverter.Convert(orderedEntries[i].EntryValue, typeof(string),
                        this.orderedEntries[i], default(System.Globalization.CultureInfo));
                    t.Cells[rowCount, 5 + cols].RenderObject =
                        new RenderText(text, defaultfont, AlignHorzEnum.Center);
                    // Location and date are optional parts: "Arena" with a date gives "Arena, "
                    // followed by the formatted date and a trailing space, and each part is
                    // skipped when absent.
                    string textzusatz = "";
                    if (!string.IsNullOrEmpty(orderedEntries[i].EntryValueLocation))
                        textzusatz += orderedEntries[i].EntryValueLocation + ", ";
                    if (orderedEntries[i].EntryValueMoment.HasValue)
                        textzusatz += $"{orderedEntries[i].EntryValueMoment.Value.ToString("dd.MM.yyy")} ";
                    t.Cells[rowCount, 6 + cols].RenderObject =
                        new RenderText(textzusatz, defaultfont, AlignHorzEnum.Right);
                }

                // A non-empty Info adds a row spanning all 7 + cols columns and counts one extra
                // LineHeight, unlike the relay block.
                if (!string.IsNullOrEmpty(orderedEntries[i].Info))
                {
                    currentHeight += LineHeight;
                    rowCount++;
                    t.Cells[rowCount, 0].SpanCols = 7 + cols;
                    t.Cells[rowCount, 0].RenderObject =
                        new RenderText(orderedEntries[i].Info, defaultfont, AlignHorzEnum.Right);
                }

                // rowCount still points at this entry's last row, so the spacing goes on the info
                // row when there is one and on the bib cell otherwise.
                t.Cells[rowCount, 0].RenderObject.Style.Spacing = normalLineOffset;
                // The budget is checked after each entry, so the last one may overrun: with height
                // 3 * LineHeight and no info rows, exactly three entries are written.
                currentHeight += LineHeight;
                rowCount++;
                lastindex++;
                if (currentHeight >= height)
                    break;
            }

            retval.Children.Add(t);

            RenderEmpty renderEmpty = new RenderEmpty {Height = new Unit(3, UnitTypeEnum.Mm)};
            retval.Children.Add(renderEmpty);
            return retval;
        }

        public override double Height()
        {
            if (lastindex >= orderedEntries.Count)
                return 0;
            // Counts one line per remaining entry plus one and ignores info rows: 8 entries with
            // lastindex 5 give 4 * LineHeight.
            return LineHeight * (orderedEntries.Count - lastindex) + LineHeight;
        }
    }
}
