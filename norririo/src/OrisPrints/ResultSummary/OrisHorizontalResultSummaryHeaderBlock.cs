/*
 * Builds the column header row for a horizontal result summary as a one-row table inside a render
 * area. The constructor stores the round and sets the block up as a header with Continue off. The
 * round's entries and event flags are read only when getContentBlock runs, so the header reflects
 * the round as it is at print time.
 */
using System;
using C1.C1Preview;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using norririo.competition;

namespace norririo.OrisPrints.ResultSummary {
    public class OrisHorizontalResultSummaryHeaderBlock : BlockbasedPrintBlock {
        public Round round { get; set; }

        public OrisHorizontalResultSummaryHeaderBlock(Round round) {
            this.round = round;
            Continue = false;
            Type = PrintBlockType.Header;
        }

        public override RenderObject getContentBlock() {
            RenderArea ra = new RenderArea();
            // With no real competing entries, an empty area is returned and no header row is built
            // for an empty list.
            if (round.RealCompetingSingleEntries.Count == 0) {
                return ra;
            }

            RenderTable table = new RenderTable();
            table.Name = "rttop";

            // There are eleven fixed widths at indexes 0 to 10, totalling 29.6 cm
            // (1.8+1.8+6.5+2+4+2+2+2+1.5+3+3).
            table.Cols[0].Width = new Unit(1.8, UnitTypeEnum.Centimeter);
            table.Cols[1].Width = new Unit(1.8, UnitTypeEnum.Centimeter);
            table.Cols[2].Width = new Unit(6.5, UnitTypeEnum.Centimeter);
            table.Cols[3].Width = new Unit(2, UnitTypeEnum.Centimeter);
            table.Cols[4].Width = new Unit(4, UnitTypeEnum.Centimeter);
            table.Cols[5].Width = new Unit(2, UnitTypeEnum.Centimeter);
            table.Cols[6].Width = new Unit(2, UnitTypeEnum.Centimeter);
            table.Cols[7].Width = new Unit(2, UnitTypeEnum.Centimeter);
            table.Cols[8].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            table.Cols[9].Width = new Unit(3, UnitTypeEnum.Centimeter);
            table.Cols[10].Width = new Unit(3, UnitTypeEnum.Centimeter);

            // Only row 0 exists, so the thin border frames every header cell and labels are
            // aligned to the top.
            table.Rows[0].Style.Borders.All = PrintBlock.thinLine;
            table.Rows[0].Style.TextAlignVert = AlignVertEnum.Top;

            table.Cells[0, 0].RenderObject = new RenderText("Rank", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            table.Cells[0, 1].RenderObject = new RenderText("Bib", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            table.Cells[0, 2].RenderObject = new RenderText("Name", OrisPrintDefaults.HeaderFont);
            table.Cells[0, 3].RenderObject = new RenderText("Ctry", OrisPrintDefaults.HeaderFont);
            table.Cells[0, 4].RenderObject = new RenderText("Date of Birth", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            table.Cells[0, 5].RenderObject = new RenderText("Group", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            table.Cells[0, 6].RenderObject = new RenderText("Position", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            table.Cells[0, 7].RenderObject = new RenderText("Result", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            // Only the label is conditional, not the column: the Wind and Points columns keep
            // their widths, so every later column stays at the same horizontal position whether or
            // not the label is shown.
            if (round.Event.Wind) {
                table.Cells[0, 8].RenderObject = new RenderText("Wind", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            }
            // Points are labelled only when the event has a parent; for an event without one the
            // cell stays empty.
            if (!round.Event.HasNoParent) {
                table.Cells[0, 9].RenderObject = new RenderText("Points", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            }
            table.Cells[0, 10].RenderObject = new RenderText(" ", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            // The 2 mm right padding applies to every cell, keeping adjacent labels, including the
            // centred ones, apart.
            table.CellStyle.Padding.Right = new Unit("2mm");

            ra.Children.Add(table);
            // SplitIfNeeded lets the area split across pages only when it does not fit on the
            // current one.
            ra.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
            return ra;
        }
    }
}
