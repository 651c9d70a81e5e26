/*
 * Lays out a heat group's execution sheet as a C1 preview table with blank try fields, one entry
 * at a time. The constructor sorts the entries by heat position and sub-position and fixes the
 * print options. getContentWithHeight then draws entries from lastindex onward until the given
 * height is used up, advancing lastindex each time, so repeated calls page through the group.
 * Height reports the space still needed. Each entry takes one athlete row, followed by one try
 * row, or two with explicit wind, shaped by the round's number of tries.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.competition;
using norririo.resources;
using norririo.resources.Printing;
using Dradetra.Athletics.Enums;

namespace norririo.Printing.Startlist
{
    public class ExecutionlistHorizontalJumpContentBlock : PrintBlock
    {
        public HeatGroup heatgroup { get; set; }
        /// <summary>
        /// Index of the next entry to draw. It starts at 0; getContentWithHeight advances it and
        /// Height measures the rest from it, so it is the cursor shared across page calls.
        /// </summary>
        public int lastindex { get; set; }

        /// <summary>
        /// Rows to draw: the sorted entries, plus two rows without an entry when EmptyTechPositions
        /// is set. For example, 8 entries give 10.
        /// </summary>
        private readonly int numEntries;
        private readonly bool blanko;
        private readonly bool printClassColumn;
        private readonly bool printEmptyExtra;
        private readonly bool explicit_wind;
        private readonly List<SingleEntry> orderedEntries;

        public ExecutionlistHorizontalJumpContentBlock(HeatGroup hg, PrintOptions options)
        {
            heatgroup = hg;
            // LineHeight is the per-entry budget that getContentWithHeight and Height count with.
            // 36 leaves room for the second try row that explicit wind adds.
            LineHeight = 22;
            explicit_wind = options.ExplicitWind;
            if (explicit_wind)
                LineHeight = 36;
            Type = PrintBlockType.Content;
            orderedEntries = heatgroup.Entries.OrderBy(e => e.HeatPosition).ThenBy(e => e.HeatSubPosition).ToList();
            numEntries = orderedEntries.Count;
            lastindex = 0;
            blanko = options.Blanko;
            printClassColumn = options.ClassColumn;
            printEmptyExtra = options.EmptyTechPositions;
            if (printEmptyExtra)
                numEntries += 2;
            // Vertical jumps draw a single try row per entry even when ExplicitWind is set.
            if (hg.Round.Event.Type == Dradetra.Athletics.Enums.EventType.VerticalJump)
                explicit_wind = false;
        }

        public override RenderArea getContentWithHeight(double height)
        {
            // Initialisieren
            double curheight = 0;
            RenderArea container = new RenderArea();
            RenderTable data = new RenderTable();
            // Ten fixed columns totalling 17.5 cm. Both the athlete row and the try rows span
            // cells over them, so changing one width shifts both layouts.
            data.Cols[0].Width = new Unit(2.0, UnitTypeEnum.Cm);
            data.Cols[1].Width = new Unit(2.0, UnitTypeEnum.Cm);
            data.Cols[2].Width = new Unit(2.0, UnitTypeEnum.Cm);
            data.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Cm);
            data.Cols[4].Width = new Unit(1.0, UnitTypeEnum.Cm);
            data.Cols[5].Width = new Unit(2.0, UnitTypeEnum.Cm);
            data.Cols[6].Width = new Unit(2.0, UnitTypeEnum.Cm);
            data.Cols[7].Width = new Unit(2.0, UnitTypeEnum.Cm);
            data.Cols[8].Width = new Unit(2.0, UnitTypeEnum.Cm);
            data.Cols[9].Width = new Unit(1.0, UnitTypeEnum.Cm);
            data.Name = "rtData";
            data.BreakAfter = BreakEnum.None;

            // Rows are written from 1. c advances by one athlete row plus one or two try rows per
            // entry.
            int c = 1;
            for (int i = lastindex; i < numEntries; i++)
            {
                SingleEntry ent = null;
                // i and lastindex start equal and both grow by one per pass, so this test equals i
                // < Count. The extra rows from EmptyTechPositions fall past the list and keep ent
                // null.
                if (orderedEntries.Count > lastindex)
                {
                    ent = (orderedEntries[i]);
                }

                data.Rows[c].Style.Borders.All = thinLine;
                data.Rows[c].Height = new Unit(normalProtocolAthleteLineHeight);
                data.Rows[c].Style.TextAlignVert = AlignVertEnum.Center;
                // Blank sheets keep only an empty column 0 on the athlete row, leaving bib, name
                // and class cells empty. The try rows below are still drawn.
                if (blanko)
                {
                    data.Cells[c, 0].RenderObject = new RenderText("  ", boldFont, AlignHorzEnum.Center);
                }
                else
                {
                    if (ent != null)
                    {
                        data.Cells[c, 0].RenderObject = new RenderText(ent?.Position, boldFont, AlignHorzEnum.Center);
                    }
                    else
                    {
                        // Extra rows without an entry number themselves from the cursor. For
                        // example, the first extra row after 8 entries shows 9.
                        data.Cells[c, 0].RenderObject = new RenderText((lastindex + 1).ToString(), boldFont, AlignHorzEnum.Center);
                    }
                    if (ent != null)
                    {
                        data.Cells[c, 1].RenderObject = PrintHelper.getCompetitorBib(ent);
                    }

                    string text = ent?.Competitor.Name;
                    // For an extra row both the name and the warning text are null, so the cell
                    // holds only the joining space.
                    if (ent == null || ent.Competitor.Warnings != 0)
                    {
                        text += " " + ent?.Competitor.PrintWarningText;
                    }

                    data.Cells[c, 2].RenderObject = new RenderText(text, boldFont);
                    // With a class column the name spans columns 2–3 and the class sits in 4;
                    // without it the name spans columns 2–4.
                    if (printClassColumn)
                    {
                        data.Cells[c, 2].SpanCols = 2;
                        data.Cells[c, 4].RenderObject = new RenderText(ent?.Class.Short, defaultfont, AlignHorzEnum.Center);
                    }
                    else
                    {
                        data.Cells[c, 2].SpanCols = 3;
                    }

                    data.Cells[c, 5].RenderObject = new RenderText(ent?.Competitor.Yob.ToString(), defaultfont, AlignHorzEnum.Center);
                    data.Cells[c, 6].RenderObject = new RenderText(norririo.competition.Helper.NationText.ToSelectedNationText(ent?.Competitor), defaultfont, AlignHorzEnum.Center);
                    data.Cells[c, 7].RenderObject = new RenderText(ent?.Competitor.Club?.Name, defaultfont);
                    data.Cells[c, 7].SpanCols = 2;

                    // Column 9 shows the detail of the entry's class only when the event has more
                    // than one class. Any failure in the lookup leaves the cell empty.
                    if (heatgroup.Round.Event.Classes.Count > 1)
                    {
                        try
                        {
                            EventsClasses ec = (heatgroup.Round.Event.EventsClasses.FirstOrDefault(e => e.Class == ent?.Class));
                            if (ec != null)
                                data.Cells[c, 9].RenderObject = new RenderText(ec.getDetail(), defaultfont, AlignHorzEnum.Center);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                // Try rows follow, one per entry or two with explicit wind. Columns 0–2 are blank
                // and bordered, and 8–9 are grey.
                c++;
                for (int w = 0; w < (explicit_wind ? 2 : 1); w++)
                {
                    data.Rows[c].Height = new Unit(normalProtocolLineHeight);
                    if (w == 1)
                        data.Rows[c].Height = new Unit(normalProtocolLineHeight);
                    data.Rows[c].Style.TextAlignVert = AlignVertEnum.Center;
                    data.Cells[c, 0].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
                    data.Cells[c, 0].Style.Borders.All = thinLine;
                    data.Cells[c, 1].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
                    data.Cells[c, 1].Style.Borders.All = thinLine;
                    data.Cells[c, 2].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
                    data.Cells[c, 2].Style.Borders.All = thinLine;
                    data.Cells[c, 8].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
                    data.Cells[c, 8].Style.Borders.All = thinLine;
                    data.Cells[c, 8].Style.BackColor = System.Windows.Media.Colors.LightGray;
                    // Entries of type OC are marked in column 9 with the localized
                    // without-evaluation text.
                    if (ent != null)
                    {
                        if (ent.Type == EntryType.OC)
                        {
                            data.Cells[c, 9].RenderObject = new RenderText(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<String>("norririo.resources:printing:without_evaluation", null, null), AlignHorzEnum.Center);
                        }
                        else
                        {
                            data.Cells[c, 9].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
                        }
                    }
                    else
                    {
                        data.Cells[c, 9].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
                    }
                    data.Cells[c, 9].Style.Borders.All = thinLine;
                    data.Cells[c, 9].Style.BackColor = System.Windows.Media.Colors.LightGray;
                    // Columns 3–7 hold the try fields. Three tries give one cell across all five
                    // columns. Four tries give cells over 3–4, 5 and 6–7. Six tries give five
                    // single cells, with 3 and 4 grey. Any other count puts no content in these
                    // columns.
                    if (heatgroup.Round.Tries == 3)
                    {
                        data.Cells[c, 3].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
                        data.Cells[c, 3].Style.Borders.All = thinLine;
                        data.Cells[c, 3].SpanCols = 5;
                    }
                    if (heatgroup.Round.Tries == 4)
                    {
                        data.Cells[c, 3].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
                        data.Cells[c, 3].Style.Borders.All = thinLine;
                        data.Cells[c, 3].SpanCols = 2;
                        data.Cells[c, 5].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
                        data.Cells[c, 5].Style.Borders.All = thinLine;
                        data.Cells[c, 6].RenderObject = new RenderText("  ", AlignHorzEnum.Center);
                        data.Cells[c, 6].Style.Borders.All = thinLine;
                        data.Cells[c, 6].SpanCols = 2;
                    }
                    if (heatgroup.Round.Tries == 6)
                    {
                        data.Cells[c, 3].RenderObject = new RenderText(" ", boldFont, AlignHorzEnum.Center);
                        data.Cells[c, 4].RenderObject = new RenderText(" ", boldFont, AlignHorzEnum.Center);
                        data.Cells[c, 5].RenderObject = new RenderText(" ", boldFont, AlignHorzEnum.Center);
                        data.Cells[c, 6].RenderObject = new RenderText(" ", boldFont, AlignHorzEnum.Center);
                        data.Cells[c, 7].RenderObject = new RenderText(" ", boldFont, AlignHorzEnum.Center);

                        data.Cells[c, 3].Style.BackColor = System.Windows.Media.Colors.LightGray;
                        data.Cells[c, 4].Style.BackColor = System.Windows.Media.Colors.LightGray;

                        data.Cells[c, 3].Style.Borders.All = thinLine;
                        data.Cells[c, 4].Style.Borders.All = thinLine;
                        data.Cells[c, 5].Style.Borders.All = thinLine;
                        data.Cells[c, 6].Style.Borders.All = thinLine;
                        data.Cells[c, 7].Style.Borders.All = thinLine;
                    }
                    c++;
                }
                // Each entry counts as one LineHeight, whatever its real rows measure. The check
                // comes after drawing, so the entry that crosses the limit is kept: with height
                // 100 and LineHeight 22, five entries are drawn (88 is below 100, then 110 is
                // not).
                curheight += LineHeight;
                lastindex++;

                if (curheight >= height) break;
            }
            container.Children.Add(data);
            // A 3 cm empty block follows the table inside the returned area.
            RenderEmpty leerzeile = new RenderEmpty();
            leerzeile.Height = new Unit(3.0, UnitTypeEnum.Cm);
            container.Children.Add(leerzeile);
            return container;
        }

        public override double Height()
        {
            // Nothing is left once the cursor reaches numEntries, extra rows included.
            if (this.lastindex >= this.numEntries)
                return 0;
            // Remaining rows times LineHeight, plus one more line. For example, 10 rows, lastindex
            // 4 and LineHeight 22 give 22 × 6 + 22 = 154.
            return LineHeight * (numEntries - lastindex) + LineHeight;
        }
    }
}
