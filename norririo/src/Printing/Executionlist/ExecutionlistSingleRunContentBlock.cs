/*
 * Builds the table lines of a run's execution list for one heat group. The constructor sorts the
 * group's competing entries by heat position and sub-position and creates a slot for each line and
 * sub that the set mode allows. It places each entry and any para guides into their slots, then
 * drops empty slots unless blank or empty-lane printing was asked for, and LineCount follows the
 * final slot list. It also sizes the template columns, adding bordered result columns according to
 * the number of tries. GetCurrentLine reads slots[CurrentLineIndex] and hands it to GetEntryLine
 * or GetGuideLine, or prints an empty numbered place, always writing into row 0 of rt_Data.
 */
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using norririo.competition;
using norririo.competition.Helper;
using norririo.resources;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Helper;
using norririo.resources.Printing;

namespace norririo.Printing.Executionlist
{
    public class ExecutionlistSingleRunContentBlock : TableLinebasedPrintBlock
    {
        public ExecutionlistSingleRunContentBlock(HeatGroup hg, PrintOptions options)
            : base()
        {
            TryKeepBlock = true;
            heatgroup = hg;
            slots = new List<ExecSlots>();
            Type = PrintBlockType.Content;

            // Sorting by HeatPosition, then HeatSubPosition, sets the order in which slots are
            // filled below. With duplicate positions, the later entry in this order replaces the
            // earlier one in the slot.
            orderedEntries = heatgroup.RealCompetingSingleEntries.OrderBy(e => e.HeatPosition).ThenBy(e => e.HeatSubPosition).ToList();
            blanko = options.Blanko;
            emptylanes = options.EmptyLanes;
            hipNumber = options.HipNumber;
            printClassColumn = options.ClassColumn;
            printHeightWeightColumn = options.HeightWeightInColumn;

            // LaneNr & Entries
            LineCount = heatgroup.Round.Event.AvailableLanes;
            // At this point LineCount is only the number of lines to build slots for. It starts at
            // the event's available lanes. For runs without lanes it becomes the entry count plus
            // two, e.g. 12 entries give 14.
            if (EventTypeHelper.isNonLaneRun(heatgroup.Round.Event.Type))
            {
                LineCount = orderedEntries.Count + 2;
            }

            // sowohl SetMode.Double (full mode) als auch SetMode.Groups (half mode) verwenden die Lines und die Subs
            if (heatgroup.Round.EffectiveSetMode == SetMode.Double || heatgroup.Round.EffectiveSetMode == SetMode.Groups)
            {
                // Both paired set modes double the count before slots are built, e.g. 8 lanes
                // become 16.
                LineCount *= 2;
            }

            // Sub wird verwendet um die Laufreihenfolge im Lauf anzugeben , etwa bei halben 10000er
            if (heatgroup.Round.EffectiveSetMode == SetMode.Groups) // Laufteilung in der zweiten Reihe
            {
                for (int x = 1; x <= LineCount; x++)
                {
                    slots.Add(new ExecSlots() { LineNumber = 1, Sub = x });
                    slots.Add(new ExecSlots() { LineNumber = 2, Sub = x });
                }
                slots = slots.OrderBy(s => s.LineNumber).ToList();
            }
            else
            {
                // Otherwise each line from 1 to LineCount gets sub 1, plus sub 2 in Double mode. 8
                // lanes in Double mode give LineCount 16 and slots (1,1), (1,2) through (16,2), 32
                // in all. A plain 8-lane run gives 8 slots.
                for (int x = 1; x <= LineCount; x++)
                {
                    slots.Add(new ExecSlots() { LineNumber = x, Sub = 1 });
                    if (heatgroup.Round.EffectiveSetMode == SetMode.Double)
                    {
                        slots.Add(new ExecSlots() { LineNumber = x, Sub = 2 });
                    }
                }
            }

            foreach (SingleEntry orderedEntry in orderedEntries)
            {
                // Each entry's HeatPosition and HeatSubPosition must match a generated slot,
                // because the result is used on the next line without a null check.
                ExecSlots s = slots.FirstOrDefault(sl => sl.LineNumber == orderedEntry.HeatPosition && sl.Sub == orderedEntry.HeatSubPosition);
                s.SingleEntry = orderedEntry;
                if (orderedEntry.ParaGuides != null && orderedEntry.ParaGuides.Any())
                {
                    int guidePosition = orderedEntry.GuidePositionRight ? s.LineNumber + 1 : s.LineNumber - 1;
                    ExecSlots g = slots.Where(sl => sl.LineNumber == guidePosition).FirstOrDefault();
                    if (g != null)
                    {
                        if (g.ParaGuides == null)  // zB Detailpeoplesupport beim Fünfkampf(mixed#)
                        {
                            // Only the first entry pointing at a line sets that line's guides, and
                            // later ones are ignored. ToList stores a new list rather than the
                            // entry's collection.
                            g.ParaGuides = orderedEntry.ParaGuides.ToList();
                        }
                    }
                }
            }

            // Blank and empty-lane printing keep every slot, so empty places appear as lines.
            // Otherwise only slots holding an entry or guides remain. LineCount is then reset to
            // the remaining slot count so that CurrentLineIndex always indexes slots.
            if (blanko || emptylanes)
            {
                LineCount = slots.Count;
            }
            else
            {
                slots = slots.Where(s => s.SingleEntry != null || s.ParaGuides != null).ToList();
                LineCount = slots.Count();
            }

            rt_Template = new RenderTable();

            // Pursuit runs get a wider first column because it shows the start time text instead
            // of a position.
            if (heatgroup.Round.Event.Type == EventType.PursuitRun)
            {
                rt_Template.Cols[0].Width = new Unit(2, UnitTypeEnum.CM);
            }
            else
            {
                rt_Template.Cols[0].Width = new Unit(1, UnitTypeEnum.CM);
            }

            rt_Template.Cols[1].Width = new Unit(1.5, UnitTypeEnum.CM);
            rt_Template.Cols[2].Width = new Unit(4.5, UnitTypeEnum.CM);
            rt_Template.Cols[3].Width = new Unit(1.5, UnitTypeEnum.CM);
            // International printouts widen column 4 (birthdate) to 3 cm and collapse column 6
            // (club or team) to zero width. GetEntryLine writes empty text there in that case.
            rt_Template.Cols[4].Width = heatgroup.Round.Event.Competition.IsInternationalPrintout ? new Unit(3, UnitTypeEnum.CM) : new Unit(1.5, UnitTypeEnum.CM);
            rt_Template.Cols[5].Width = new Unit(1.5, UnitTypeEnum.CM);
            rt_Template.Cols[6].Width = heatgroup.Round.Event.Competition.IsInternationalPrintout ? new Unit(0, UnitTypeEnum.CM) : new Unit(6, UnitTypeEnum.CM);

            // Columns from 7 on are bordered result boxes. Two tries give two 2 cm boxes, three
            // tries give three 1.6 cm boxes, and more than three give four. Any other count, such
            // as 0 or 1, gives a 2.5 cm and a 1.5 cm column.
            if (hg.Round.Tries == 2)
            {
                rt_Template.Cols[7].Width = new Unit(2, UnitTypeEnum.CM);
                rt_Template.Cols[8].Width = new Unit(2, UnitTypeEnum.CM);
                rt_Template.Cols[7].Style.Borders.All = thinLine;
                rt_Template.Cols[8].Style.Borders.All = thinLine;
            }
            else if (hg.Round.Tries == 3)
            {
                rt_Template.Cols[7].Width = new Unit(1.6, UnitTypeEnum.CM);
                rt_Template.Cols[8].Width = new Unit(1.6, UnitTypeEnum.CM);
                rt_Template.Cols[9].Width = new Unit(1.6, UnitTypeEnum.CM);
                rt_Template.Cols[7].Style.Borders.All = thinLine;
                rt_Template.Cols[8].Style.Borders.All = thinLine;
                rt_Template.Cols[9].Style.Borders.All = thinLine;
            }
            else if (hg.Round.Tries > 3)
            {
                rt_Template.Cols[7].Width = new Unit(1.6, UnitTypeEnum.CM);
                rt_Template.Cols[8].Width = new Unit(1.6, UnitTypeEnum.CM);
                rt_Template.Cols[9].Width = new Unit(1.6, UnitTypeEnum.CM);
                rt_Template.Cols[10].Width = new Unit(1.6, UnitTypeEnum.CM);
                rt_Template.Cols[7].Style.Borders.All = thinLine;
                rt_Template.Cols[8].Style.Borders.All = thinLine;
                rt_Template.Cols[9].Style.Borders.All = thinLine;
                rt_Template.Cols[10].Style.Borders.All = thinLine;
            }
            else
            {
                rt_Template.Cols[7].Width = new Unit(2.5, UnitTypeEnum.CM);
                rt_Template.Cols[8].Width = new Unit(1.5, UnitTypeEnum.CM);
                rt_Template.Cols[7].Style.Borders.All = thinLine;
                rt_Template.Cols[8].Style.Borders.All = thinLine;
            }

            // Only row 0 is styled because every line of this block is written into row 0.
            rt_Template.Rows[0].Style.Borders.All = thinLine;
            rt_Template.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;
        }

        public HeatGroup heatgroup { get; set; }
        private readonly List<SingleEntry> orderedEntries;
        private readonly bool blanko;
        private readonly bool emptylanes;
        private readonly bool hipNumber;
        private readonly bool printClassColumn;
        private readonly bool printHeightWeightColumn;
        /// <summary>
        /// The constructor replaces this list with the filtered one. Its order is the print order,
        /// and GetCurrentLine reads it by index.
        /// </summary>
        List<ExecSlots> slots;

        public override RenderObject GetCurrentLine()
        {
            int i = 0;
            rt_Data.Cells[i, 0].CellStyle.Spacing = new Offsets("0mm", "2mm", "0mm", "2mm");
            // Blank mode reads no slot at all. Each line is an empty row of protocol line height,
            // so the list has one blank row per slot even where entries exist.
            if (blanko)
            {
                rt_Data.Rows[i].Height = new Unit(normalProtocolLineHeight, UnitTypeEnum.MM);
                rt_Data.Rows[i].Style.TextAlignVert = AlignVertEnum.Center;
                rt_Data.Cells[i, 0].RenderObject = new RenderText("  ", PrintBlock.boldFont, AlignHorzEnum.Center);
            }
            else if (emptylanes)
            {
                // With empty lanes kept, a slot may hold an entry, guides or nothing, and the last
                // case prints only a label.
                ExecSlots s = slots[CurrentLineIndex];
                if (s.SingleEntry != null)
                {
                    GetEntryLine(s.SingleEntry);
                }
                else if (s.ParaGuides != null)
                {
                    GetGuideLine(s);
                }
                else  // kein Eintrag
                {
                    rt_Data.Rows[i].Height = new Unit(normalProtocolLineHeight, UnitTypeEnum.MM);
                    rt_Data.Rows[i].Style.TextAlignVert = AlignVertEnum.Center;

                    string number = s.LineNumber.ToString();
                    if (heatgroup.Round.EffectiveSetMode == SetMode.Double || heatgroup.Round.EffectiveSetMode == SetMode.Groups)
                    {
                        number += "-" + s.Sub.ToString();
                    }

                    if (heatgroup.Round.Event.Type == EventType.PursuitRun)
                    {
                        rt_Data.Cells[i, 0].RenderObject = new RenderText(" ", PrintBlock.boldFont, AlignHorzEnum.Center);
                    }
                    else if (hipNumber && heatgroup.Round.EffectiveSetMode == SetMode.Double) // der im HalbeHeat genutzte Lauf ist mit -1 und -2 versehen ; Soll-Position wird in Klammern angezeigt
                    {
                        // The label goes into a two-row cell table. The lane label is on top, and
                        // the position from SingleEntry.GetSimplifiedPosition appears in
                        // parentheses below.
                        RenderTable cellTable = new RenderTable();
                        cellTable.Cells[0, 0].RenderObject = new RenderText(number, PrintBlock.boldFont, AlignHorzEnum.Center);
                        cellTable.Cells[1, 0].RenderObject = new RenderText("(" + SingleEntry.GetSimplifiedPosition(heatgroup, s.LineNumber, s.Sub).ToString() + ")", PrintBlock.defaultfont, AlignHorzEnum.Center);
                        rt_Data.Cells[i, 0].RenderObject = cellTable;
                    }
                    else
                    {
                        rt_Data.Cells[i, 0].RenderObject = new RenderText(number, PrintBlock.boldFont, AlignHorzEnum.Center);
                    }
                }
            }
            else // Liste ohne fehlende Bahnen/Plätze
            {
                // After the constructor's filtering, every slot here holds an entry or guides, so
                // one of the two branches always runs.
                ExecSlots s = slots[CurrentLineIndex];
                if (s.SingleEntry != null)
                {
                    GetEntryLine(s.SingleEntry);
                }
                else if (s.ParaGuides != null)
                {
                    GetGuideLine(s);
                }
            }

            return rt_Data;
        }

        /// <summary>
        /// Cell 0 shows only the line number, without the sub. Each guide, ordered by Order, is
        /// appended as a child to the areas of the bib, name, birth year and nation cells. This
        /// stacks several guides inside the same row instead of adding rows. Column 7 carries the
        /// fixed label.
        /// </summary>
        private void GetGuideLine(ExecSlots slot)
        {
            rt_Template.Rows[0].Style.Borders.All = thinLine; // für den Fall dass längere Zeilen vorher angelegt wurden.
            rt_Template.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;
            rt_Data.Cells[0, 0].RenderObject = new RenderText(slot.LineNumber.ToString(), boldFont, AlignHorzEnum.Center);

            foreach (ParaGuide g in slot.ParaGuides.OrderBy(o => o.Order).ToList())
            {
                rt_Data.Cells[0, 1].Area.Children.Add(new RenderText(g.Bib, boldFont, AlignHorzEnum.Center));
                rt_Data.Cells[0, 2].Area.Children.Add(new RenderText(g.Fullname, defaultfont));
                // The birth year is added only when it is set and above zero.
                if (g.Yob != null && g.Yob > 0)
                {
                    rt_Data.Cells[0, 4].Area.Children.Add(new RenderText(g.Yob.Value.ToString(), defaultfont, AlignHorzEnum.Center));
                }
                rt_Data.Cells[0, 5].Area.Children.Add(new RenderText(g.Nation, defaultfont, AlignHorzEnum.Center));
            }
            rt_Data.Cells[0, 7].RenderObject = new RenderText("Guide", boldFont, AlignHorzEnum.Center);
        }

        /// <summary>
        /// Fills row 0 for one competitor. Column 0 holds the position. Columns 1 to 6 hold bib,
        /// name, class or hurdle detail, birthdate, nation and club or team. Column 8 holds an
        /// evaluation note.
        /// </summary>
        private void GetEntryLine(SingleEntry ent)
        {
            bool renderTeamInfos = PrintHelper.UseTeamIfAvailable(heatgroup.Round.Event);

            int i = 0;

            // Pursuit runs show the start time. Hip-number mode in a paired set mode shows
            // position over simplified position. Otherwise the position is shown alone.
            // PositionForDisplay is used when empty lanes are printed and Position otherwise.
            if (ent.Round.Event.Type == EventType.PursuitRun)
            {
                rt_Data.Cells[i, 0].RenderObject = new RenderText(ent.PursuitStartTimeText, PrintBlock.boldFont, AlignHorzEnum.Center);
            }
            else if (hipNumber && (heatgroup.Round.EffectiveSetMode == SetMode.Double || heatgroup.Round.EffectiveSetMode == SetMode.Groups))
            {
                // von HeatPosition auf SimplifiedPosition abbilden, weil im HipNumbe Modus nur eine SimplifiedPosition anfällt
                // wird die ExecList ohne LaneListe erzeugt, kann die Position immer als die anzutreffende Position verwendet werden, wird jedoch die LaneListe mit angewendet
                //  (adaption mit CompetitionInfoWindow foreach liste,relay,combinedevent angepasst für combi und Rel) so hat ein Eintrag immer eine Laufinfo (Sub).  ein Sub>1 bedeutet also einen weiteren Eintrag diner Bahn
                RenderTable cellTable = new RenderTable();
                cellTable.Cells[0, 0].RenderObject = new RenderText(emptylanes ? ent?.PositionForDisplay : ent?.Position, PrintBlock.boldFont, AlignHorzEnum.Center);
                cellTable.Cells[1, 0].RenderObject = new RenderText("(" + ent.SimplifiedPosition.ToString() + ")", PrintBlock.defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[i, 0].RenderObject = cellTable;
            }
            else
            {
                rt_Data.Cells[i, 0].RenderObject = new RenderText(emptylanes ? ent?.PositionForDisplay : ent?.Position, PrintBlock.boldFont, AlignHorzEnum.Center);
            }

            rt_Data.Cells[i, 1].RenderObject = PrintHelper.getCompetitorBib(ent);
            string fullName = ent.Competitor.Name;
            // Warning text and the lane-infringement code are appended to the name, each after a
            // space, when they apply.
            if (ent.Competitor.Warnings != CompetitorWarnings.None)
            {
                fullName += " " + ent.Competitor.PrintWarningText;
            }
            if ((ent.PreviousLaneInfringements != null) && ent.PreviousLaneInfringements.Any())
            {
                fullName += " " + resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:LaneInfringement_WarningCode");
            }
            rt_Data.Cells[i, 2].RenderObject = new RenderText(fullName, boldFont);

            // Height and weight detail is printed only for hurdle runs when the option asks for
            // it. If the class is also requested, both go into a two-row table in column 3. If
            // neither is printed, the name cell spans columns 2 and 3.
            bool printHeightWeight = printHeightWeightColumn && heatgroup.Round.Event.Type == EventType.HurdleRun;
            if (printClassColumn && printHeightWeight)
            {
                // Stil aussehend wie Eintrag in der EventList
                RenderTable cellTable = new RenderTable();
                cellTable.Cells[0, 0].RenderObject = new RenderText(ent.Class.ParaOrShort, defaultfont, AlignHorzEnum.Center);
                cellTable.Cells[1, 0].RenderObject = new RenderText(ent?.EventClass?.getDetail(), defaultfont, AlignHorzEnum.Center);
                rt_Data.Cells[i, 3].RenderObject = cellTable;
            }
            else if (printClassColumn)
            {
                rt_Data.Cells[i, 3].RenderObject = new RenderText(ent.Class.ParaOrShort, defaultfont, AlignHorzEnum.Center);
            }
            else if (printHeightWeight)
            {
                rt_Data.Cells[i, 3].RenderObject = new RenderText(ent?.EventClass?.getDetail(), defaultfont, AlignHorzEnum.Center);
            }
            else
            {
                rt_Data.Cells[i, 2].SpanCols = 2;
            }

            rt_Data.Cells[i, 4].RenderObject = new RenderText(ent != null ? PrintHelper.PrintBirthdate(ent.Competitor) : null, defaultfont, AlignHorzEnum.Center);
            rt_Data.Cells[i, 5].RenderObject = new RenderText(ent != null ? norririo.competition.Helper.NationText.ToSelectedNationText(ent.Competitor) : null, defaultfont, AlignHorzEnum.Center);
            rt_Data.Cells[i, 6].RenderObject = heatgroup.Round.Event.Competition.IsInternationalPrintout ? new RenderText("", defaultfont) : new RenderText(ent?.GetClubOrTeamNameWithSuffix(renderTeamInfos), defaultfont);
            // The without-evaluation note goes into column 8 only for WE entries with fewer than
            // two tries. From two tries on, column 8 is a result box and stays blank, as it does
            // for every other entry.
            if (ent.Type == EntryType.WE && ent.Round.Tries < 2)
            {
                rt_Data.Cells[i, 8].RenderObject = new RenderText(norririo.resources.Internationalization.NorririoLocExtension.GetLocalizedValue<string>("norririo.resources:printing:without_evaluation"), AlignHorzEnum.Center);
            }
            else
            {
                rt_Data.Cells[i, 8].RenderObject = new RenderText(" ", AlignHorzEnum.Center);
            }
        }

        /// <summary>
        /// One printable place made of a line number and a sub. It may carry an entry, guides taken
        /// from a neighbouring entry, or nothing.
        /// </summary>
        private class ExecSlots
        {
            public int LineNumber { get; set; }
            public int Sub { get; set; }
            public List<ParaGuide> ParaGuides { get; set; }
            public SingleEntry SingleEntry { get; set; }
        }
    }
}
