/*
 * Lays out the rows of an execution list for one heat group. Each printed line is a small block of
 * rows in rt_Data: the start position, competitor, nation, club or team and empty result boxes,
 * then the relay area. The constructor sorts the competing entries, decides how many lines there
 * are and sizes the column template. GetCurrentLine reads CurrentLineIndex and works in one of
 * three modes taken from the print options: blank lines, one line per lane slot with gaps where no
 * entry sits, or one line per entry. The column widths match ExecutionlistRelayRunHeaderBlock, so
 * the captions line up with the data.
 */
using C1.C1Preview;
using System;
using System.Collections.Generic;
using System.Linq;
using WPFLocalizeExtension.Extensions;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.resources.Internationalization;
using norririo.resources.Printing;

namespace norririo.Printing.Executionlist
{
    public class ExecutionlistRelayRunContentBlock : TableLinebasedPrintBlock
    {
        public HeatGroup heatgroup { get; set; }
        /// <summary>
        /// Sorted by HeatPosition, then HeatSubPosition. GetCurrentLine both indexes this list
        /// directly and searches it by slot.
        /// </summary>
        List<SingleEntry> orderedEntries;
        private bool blanko;
        private bool printClassColumn;

        private bool printHeightWeightColumn;
        private bool emptylanes;
        /// <summary>
        /// Filled only in blank or empty-lane mode. In that case its count equals LineCount after
        /// the constructor, so CurrentLineIndex can index it directly.
        /// </summary>
        private List<ExecSlots> slots;

        private bool hipNumber;

        public ExecutionlistRelayRunContentBlock(HeatGroup hg, PrintOptions options) : base()
        {
            TryKeepBlock = true;
            heatgroup = hg;
            slots = new();
            Type = PrintBlockType.Content;
            // The entries are sorted once here. Equal HeatPosition values are ordered by
            // HeatSubPosition, so for example 3/2 follows 3/1.
            orderedEntries = heatgroup.RealCompetingSingleEntries.OrderBy(e => e.HeatPosition).ThenBy(e => e.HeatSubPosition).ToList();

            blanko = options.Blanko;
            emptylanes = options.EmptyLanes;
            hipNumber = options.HipNumber;
            printClassColumn = options.ClassColumn;
            printHeightWeightColumn = options.HeightWeightInColumn;
            // In blank or empty-lane mode the line count comes from the event's lanes, not from
            // the entries, so lanes without an entry still get a line.
            if (blanko || emptylanes)
            {
                LineCount = heatgroup.Round.Event.AvailableLanes;
                if (heatgroup.Round.EffectiveSetMode == SetMode.Groups)
                {
                    // In Groups mode each lane index i yields one slot in group 1 and one in group
                    // 2. The sort below then puts all group-1 slots first. With 3 lanes the order
                    // becomes (1,1),(1,2),(1,3),(2,1),(2,2),(2,3).
                    for (int i = 1; i <= LineCount; i++)
                    {
                        slots.Add(new ExecSlots()
                        {
                            LineNumber = 1,
                            Sub = i
                        });
                        slots.Add(new ExecSlots()
                        {
                            LineNumber = 2,
                            Sub = i
                        });
                    }

                    // OrderBy is stable, so within each LineNumber the Sub values keep their
                    // ascending order.
                    slots = slots.OrderBy(s => s.LineNumber).ToList();
                }
                else
                {
                    // Otherwise each lane gets one slot with Sub 1, plus a Sub 2 slot in Double
                    // mode. With 3 lanes in Double mode the order is
                    // (1,1),(1,2),(2,1),(2,2),(3,1),(3,2).
                    for (int i = 1; i <= LineCount; i++)
                    {
                        slots.Add(new ExecSlots()
                        {
                            LineNumber = i,
                            Sub = 1
                        });
                        if (heatgroup.Round.EffectiveSetMode == SetMode.Double)
                        {
                            slots.Add(new ExecSlots()
                            {
                                LineNumber = i,
                                Sub = 2
                            });
                        }
                    }
                }

                // Doubling keeps LineCount equal to the number of slots built above, which is 2 ×
                // lanes in both Double and Groups mode.
                if (heatgroup.Round.EffectiveSetMode == SetMode.Double || heatgroup.Round.EffectiveSetMode == SetMode.Groups)
                {
                    LineCount *= 2;
                }
            }
            else
            {
                // Without blank or empty-lane mode there is exactly one line per competing entry.
                LineCount = orderedEntries.Count;
            }

            rt_Template = new RenderTable();
            if (hg.Round.Event.Type == EventType.PursuitRun)
            {
                rt_Template.Cols[0].Width = new Unit(2, UnitTypeEnum.Cm);
            }
            else
            {
                rt_Template.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            }

            rt_Template.Cols[1].Width = new Unit(6, UnitTypeEnum.Cm);
            rt_Template.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt_Template.Cols[4].Width = new Unit(6, UnitTypeEnum.Cm);

            // The result columns depend on the number of tries. Two tries use two 2 cm boxes, and
            // more than two use three 1.6 cm boxes in columns 5 to 7. Otherwise column 5 holds the
            // result and column 6 the rank field.
            if (hg.Round.Tries == 2)
            {
                rt_Template.Cols[5].Width = new Unit(2, UnitTypeEnum.Cm);
                rt_Template.Cols[6].Width = new Unit(2, UnitTypeEnum.Cm);
            }
            else if (hg.Round.Tries > 2)
            {
                rt_Template.Cols[5].Width = new Unit(1.6, UnitTypeEnum.Cm);
                rt_Template.Cols[6].Width = new Unit(1.6, UnitTypeEnum.Cm);
                rt_Template.Cols[7].Width = new Unit(1.6, UnitTypeEnum.Cm);
            }
            else
            {
                rt_Template.Cols[5].Width = new Unit(2.5, UnitTypeEnum.Cm);
                rt_Template.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Cm);
            }
            rt_Template.Rows[0].Style.Borders.All = thinLine;
            rt_Template.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;
        }

        /// <summary>
        /// Fills rt_Data for one entry. The variable col is the row index, since RenderTable cells
        /// are addressed [row, column]. Row 0 holds the entry data, row 1 the relay area and row 2
        /// a spacer.
        /// </summary>
        private void GetEntryLine(SingleEntry ent)
        {
            int col = 0;

            bool useClubOrTeam = PrintHelper.UseTeamIfAvailable(heatgroup.Round.Event);
            if (ent.Round.Event.Type == EventType.PursuitRun)
            {
                rt_Data.Cells[col, 0].RenderObject =
                      new RenderText(ent.PursuitStartTimeText, boldFont, AlignHorzEnum.Center);
            }
            else
            {
                // With hipNumber in Double or Groups mode, a nested table stacks the position over
                // the simplified position in parentheses. Empty-lane mode shows Position;
                // otherwise PositionForDisplay is shown.
                if (hipNumber && (heatgroup.Round.EffectiveSetMode == SetMode.Double || heatgroup.Round.EffectiveSetMode == SetMode.Groups))
                {
                    RenderTable rt = new RenderTable();
                    rt.Cells[0, 0].RenderObject =
                   new RenderText(emptylanes ? ent?.Position : ent?.PositionForDisplay, boldFont, AlignHorzEnum.Center);
                    rt.Cells[1, 0].RenderObject =
                    new RenderText("(" + ent.SimplifiedPosition + ")", defaultfont, AlignHorzEnum.Center);

                    rt_Data.Cells[col, 0].RenderObject = rt;
                }
                else
                {
                    rt_Data.Cells[col, 0].RenderObject =
                   new RenderText(emptylanes ? ent?.Position : ent?.PositionForDisplay, boldFont, AlignHorzEnum.Center);

                }
            }
            rt_Data.Cells[col, 0].CellStyle.Spacing = new Offsets("0mm", "2mm", "0mm", "2mm");

            // The warning text and the localized lane-infringement code are appended to the name,
            // so they print in the same bold cell.
            string name = ent.Competitor.Name;

            if (ent.Competitor.Warnings != CompetitorWarnings.None)
            {
                name += " " + ent.Competitor.PrintWarningText;
            }
            if (ent.PreviousLaneInfringements != null && ent.PreviousLaneInfringements.Any())
            {
                name += " " + $"norririo.resources:printing:LaneInfringement_WarningCode".GetLocalizedValue<string>();
            }
            rt_Data.Cells[col, 1].RenderObject = new RenderText(name, boldFont);

            // Column 2 gets the event class detail only for technical runs with the height/weight
            // column option; otherwise the name spans columns 1 and 2. The header block uses the
            // same condition for its category flag.
            if (printHeightWeightColumn && ent.Round.Event.Type == EventType.TechnicalRun)
            {
                rt_Data.Cells[col, 2].RenderObject = new RenderText(ent?.EventClass?.getDetail(), defaultfont, AlignHorzEnum.Center);
            }
            else
            {
                rt_Data.Cells[col, 1].SpanCols = 2;
            }

            rt_Data.Cells[col, 3].RenderObject = new RenderText(
                NationText.ToSelectedNationText(ent.Competitor),
                defaultfont,
                AlignHorzEnum.Center);
            // In international printouts the club cell stays empty, matching the empty caption in
            // the header block.
            rt_Data.Cells[col, 4].RenderObject =
                heatgroup.Round.Event.Competition.IsInternationalPrintout
                    ? new RenderText("", defaultfont)
                    : new RenderText(ent?.GetClubOrTeamNameWithSuffix(useClubOrTeam), defaultfont);

            rt_Data.Cells[col, 5].Style.Borders.All = thinLine;
            rt_Data.Cells[col, 6].Style.Borders.All = thinLine;

            // Column 7 only has a width in the template when there are more than two tries.
            if (heatgroup.Round.Tries > 2)
            {
                rt_Data.Cells[col, 7].Style.Borders.All = thinLine;
            }
            // With fewer than two tries, column 6 is the rank field. Entries of type WE show the
            // localized without-evaluation text there instead of a blank.
            if (ent.Type == EntryType.WE && ent.Round.Tries < 2)
            {
                rt_Data.Cells[col, 6].RenderObject =
                   new RenderText(LocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation"), AlignHorzEnum.Center);
            }
            else
            {
                rt_Data.Cells[col, 6].RenderObject =
                    new RenderText(" ", AlignHorzEnum.Center);
            }

            col++;
            // Row 1 carries the relay area from PrintHelper.getRelayArea. It starts in column 1
            // and spans four columns, under name through club.
            rt_Data.Cells[col, 1].RenderObject = PrintHelper.getRelayArea(ent, true, false);
            rt_Data.Cells[col, 1].SpanCols = 4;

            col++;
            // Row 2 holds only a spacer in spaceFont, which separates this entry from the next.
            rt_Data.Cells[col, 0].RenderObject = new RenderText(" ", spaceFont, AlignHorzEnum.Left);
        }

        /// <summary>
        /// Builds the rows for line CurrentLineIndex and returns rt_Data. The index must lie below
        /// LineCount: in empty-lane mode it indexes slots, otherwise orderedEntries.
        /// </summary>
        public override RenderObject GetCurrentLine()
        {
            int col = 0;
            // Blank mode ignores both entries and slots. It writes two empty rows, the second at
            // the normal protocol line height, plus a spacer row.
            if (blanko)
            {
                rt_Data.Rows[col].Style.TextAlignVert = AlignVertEnum.Center;
                rt_Data.Cells[col, 0].RenderObject = new RenderText("  ", boldFont, AlignHorzEnum.Center);
                col++;

                rt_Data.Rows[col].Height = new Unit(normalProtocolLineHeight, UnitTypeEnum.Point);
                rt_Data.Rows[col].Style.TextAlignVert = AlignVertEnum.Center;

                rt_Data.Cells[col, 0].RenderObject = new RenderText("  ", boldFont, AlignHorzEnum.Center);
                col++;
                rt_Data.Cells[col, 0].RenderObject = new RenderText(" ", spaceFont, AlignHorzEnum.Left);
            }
            else if (emptylanes)
            {
                ExecSlots currentSlot = slots[CurrentLineIndex];
                // An entry fills the slot when both HeatPosition and HeatSubPosition match. If
                // several match, the first in sorted order is used; entries whose positions have
                // no slot are not printed.
                SingleEntry ent = orderedEntries.FirstOrDefault(e => e.HeatPosition == currentSlot.LineNumber && e.HeatSubPosition == currentSlot.Sub);
                if (ent is not null)
                {
                    GetEntryLine(ent);
                }
                else
                {
                    rt_Data.Rows[col].Height = new Unit(normalProtocolLineHeight, UnitTypeEnum.Point);
                    rt_Data.Rows[col].Style.TextAlignVert = AlignVertEnum.Center;


                    rt_Data.Cells[col, 5].Style.Borders.All = thinLine;
                    rt_Data.Cells[col, 6].Style.Borders.All = thinLine;

                    if (heatgroup.Round.Tries > 2)
                    {
                        rt_Data.Cells[col, 7].Style.Borders.All = thinLine;
                    }
                    // The lane label is the slot's LineNumber, extended with "-Sub" in Double and
                    // Groups mode. For example, slot (3,2) prints "3-2", while in a single mode
                    // slot (3,1) prints "3".
                    string text = currentSlot.LineNumber.ToString();

                    if (heatgroup.Round.EffectiveSetMode == SetMode.Double || heatgroup.Round.EffectiveSetMode == SetMode.Groups)
                    {
                        text += "-" + currentSlot.Sub;
                    }
                    if (heatgroup.Round.Event.Type == EventType.PursuitRun)
                    {
                        rt_Data.Cells[col, 0].RenderObject = new RenderText(" ", boldFont, AlignHorzEnum.Center);
                    }
                    else if (hipNumber && (heatgroup.Round.EffectiveSetMode == SetMode.Double))
                    {
                        RenderTable rtp = new();
                        rtp.Cells[0, 0].RenderObject = new RenderText(text, boldFont, AlignHorzEnum.Center);
                        rtp.Cells[1, 0].RenderObject = new RenderText("(" + SingleEntry.GetSimplifiedPosition(heatgroup, currentSlot.LineNumber, currentSlot.Sub) + ")", defaultfont, AlignHorzEnum.Center);
                        rt_Data.Cells[col, 0].RenderObject = rtp;
                    }
                    else
                    {
                        rt_Data.Cells[col, 0].RenderObject = new RenderText(text, boldFont, AlignHorzEnum.Center);
                    }
                    col++;
                    rt_Data.Rows[col].Height = new Unit(normalProtocolLineHeight, UnitTypeEnum.Point);
                    rt_Data.Rows[col].Style.TextAlignVert = AlignVertEnum.Center;

                    rt_Data.Cells[col, 0].RenderObject = new RenderText("  ", boldFont, AlignHorzEnum.Center);
                    col++;
                    col++;
                    rt_Data.Cells[col, 0].RenderObject = new RenderText(" ", spaceFont, AlignHorzEnum.Left);

                    if (heatgroup.Round.EffectiveSetMode == SetMode.Double || heatgroup.Round.EffectiveSetMode == SetMode.Groups)
                    {
                        col++;
                    }
                }
            }
            else
            {
                // Entry mode indexes the sorted entries directly, so line i shows the i-th entry
                // in heat order.
                SingleEntry ent = orderedEntries[CurrentLineIndex];
                GetEntryLine(ent);
            }

            return rt_Data;
        }

        /// <summary>
        /// Slot bei leeren Bahnen
        /// </summary>
        private class ExecSlots
        {
            public int LineNumber { get; set; }

            public int Sub { get; set; }
        }
    }
}
