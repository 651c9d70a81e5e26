/*
 * Renders relay teams from a print container as a table, one page-sized slice at a time. The
 * constructor copies the entries once. Each getContentWithHeight call starts at lastindex, writes
 * the rows for one team after another until the height budget is reached, and advances lastindex
 * so the next call resumes with the next team. Height reports the space still needed and drops to
 * 0 once every entry has been printed. Each team takes a main row, an optional info row and a row
 * holding the relay member area.
 */
using System;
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
    public class EntrylistRelayContentBlock : PrintBlock
    {
        /// <summary>
        /// When true, a class column is inserted at index 3 and every later column shifts right by
        /// one.
        /// </summary>
        private readonly bool classColumn;
        /// <summary>
        /// Snapshot of the container's entries, taken by ToList in the constructor; later changes
        /// to the container's sequence are not seen here.
        /// </summary>
        private readonly List<SingleEntry> orderedEntries;
        private readonly ValueSelection vs;

        public EntrylistRelayContentBlock(Printings.PrintContainer printContainer,
            bool showClassColumn, ValueSelection vs)
        {
            this.vs = vs;
            this.classColumn = showClassColumn;
            this.lpc = printContainer;
            this.squad = lpc.Squad;
            round = lpc.Round;
            // Each team counts as one normal line plus the relay member block when it is measured
            // against the page budget.
            this.LineHeight = normalLineHeight + relayLineBlockHeight;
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
            // Column 0 stays empty for relays; these widths match EntrylistRelayHeaderBlock so the
            // titles line up with the data.
            t.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            t.Cols[1].Width = new Unit(6, UnitTypeEnum.Cm);
            t.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Cm);
            int cols = 0;
            if (classColumn)
            {
                cols = 1;
                t.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Cm);
            }

            // cols is 0 or 1. With the class column, nation lands in column 4, club in 5 and the
            // two value columns in 6 and 7; without it, they occupy columns 3 to 6.
            t.Cols[3 + cols].Width = new Unit(1.5, UnitTypeEnum.Cm);
            t.Cols[4 + cols].Width = new Unit(6, UnitTypeEnum.Cm);
            t.Cols[5 + cols].Width = new Unit(2, UnitTypeEnum.Cm);
            t.Cols[6 + cols].Width = new Unit(2, UnitTypeEnum.Cm);
            t.Name = "rtData";
            t.BreakAfter = BreakEnum.None;

            EntryValueConverter entryValueConverter = new EntryValueConverter();
            EntryBestsValueConverter entryBestsValueConverter = new EntryBestsValueConverter();
            var rowCount = 0;
            // Resumes at lastindex; rowCount is the next free row in this call's table and
            // restarts at 0 on every call.
            for (var i = lastindex; i < orderedEntries.Count; i++)
            {
                // Entries of type WE get the localized without-evaluation text appended in
                // parentheses after the team name.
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

                // The name spans columns 1 and 2, since relay rows have no year of birth.
                t.Cells[rowCount, 1].SpanCols = 2;
                if (classColumn)
                    t.Cells[rowCount, 3].RenderObject = new RenderText(this.orderedEntries[i].Class.Short,
                        defaultfont, AlignHorzEnum.Center);
                t.Cells[rowCount, 3 + cols].RenderObject = new RenderText(
                    NationText.ToSelectedNationText(orderedEntries[i].Competitor), defaultfont, AlignHorzEnum.Center);
                // The null-conditional gives null text when the team has no club.
                t.Cells[rowCount, 4 + cols].RenderObject =
                    new RenderText(orderedEntries[i].Competitor.Club?.Name, defaultfont);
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
                    // When the team has members, the location/date cell spans two rows so it
                    // reaches into the following row.
                    if (orderedEntries[i].RelayMembers != null && orderedEntries[i].RelayMembers.Count > 0)
                    {
                        t.Cells[rowCount, 6 + cols].SpanRows = 2;
                    }

                    t.Cells[rowCount, 6 + cols].RenderObject =
                        new RenderText(textzusatz, defaultfont, AlignHorzEnum.Right);
                }

                // The info row spans all 7 + cols columns and is added only for a non-empty Info;
                // it adds nothing to currentHeight.
                if (!string.IsNullOrEmpty(orderedEntries[i].Info))
                {
                    rowCount++;
                    t.Cells[rowCount, 0].SpanCols = 7 + cols;
                    t.Cells[rowCount, 0].RenderObject =
                        new RenderText(orderedEntries[i].Info, defaultfont, AlignHorzEnum.Right);
                }

                rowCount++;
                // The relay member area goes one row below the main or info row and spans columns
                // 1 to 4.
                t.Cells[rowCount, 1].RenderObject = PrintHelper.getRelayArea(orderedEntries[i]);
                t.Cells[rowCount, 1].SpanCols = 4;
                t.Cells[rowCount, 1].RenderObject.Style.Spacing = normalLineOffset;

                rowCount++;
                // The budget is checked after the team is written, so the last team of a slice can
                // overrun height; the loop stops once the running sum reaches it.
                currentHeight += LineHeight;
                lastindex++;
                if (currentHeight >= height)
                    break;
            }

            retval.Children.Add(t);

            // A 3 mm spacer follows the table inside the returned area.
            RenderEmpty renderEmpty = new RenderEmpty {Height = new Unit(3, UnitTypeEnum.Mm)};
            retval.Children.Add(renderEmpty);
            return retval;
        }

        public override double Height()
        {
            if (lastindex >= orderedEntries.Count)
                return 0;
            // Remaining entries times LineHeight plus one extra line: 10 entries with lastindex 4
            // give 7 * LineHeight.
            return LineHeight * (orderedEntries.Count - lastindex) + LineHeight;
        }
    }
}
