/*
 * Builds the column header row for the run result summary as a one-row table inside a render area.
 * Its twelve column widths equal those of the rt_Template in OrisRunResultSummaryContentBlock, so
 * each label sits over the data written there: heat number, lane or start order, group position,
 * heat wind, result, tie-break milliseconds, points and record codes. The round is read only when
 * getContentBlock runs.
 */
using System;
using C1.C1Preview;
using norririo.resources.Internationalization;
using norririo.resources.Printing;
using norririo.competition;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.OrisPrints.ResultSummary {
    public class OrisRunResultSummaryHeaderBlock : BlockbasedPrintBlock {
        public Round round { get; set; }

        public OrisRunResultSummaryHeaderBlock(Round round) {
            this.round = round;
            Continue = false;
            Type = PrintBlockType.Header;
        }

        public override C1.C1Preview.RenderObject getContentBlock() {
            RenderArea ra = new RenderArea();
            // A round without real competing entries gets an empty area, so no header row is
            // printed for it.
            if (round.RealCompetingSingleEntries.Count == 0) {
                return ra;
            }

            RenderTable table = new RenderTable();
            table.Name = "rttop";

            // These widths, totalling 31.1 cm, must stay equal to the content block's widths,
            // because changing one side alone shifts the labels off their data.
            table.Cols[0].Width = new Unit(1.8, UnitTypeEnum.Centimeter);
            table.Cols[1].Width = new Unit(1.8, UnitTypeEnum.Centimeter);
            table.Cols[2].Width = new Unit(7, UnitTypeEnum.Centimeter);
            table.Cols[3].Width = new Unit(2, UnitTypeEnum.Centimeter);
            table.Cols[4].Width = new Unit(2, UnitTypeEnum.Centimeter);
            table.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            table.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            table.Cols[7].Width = new Unit(2, UnitTypeEnum.Centimeter);
            table.Cols[8].Width = new Unit(2.5, UnitTypeEnum.Centimeter);
            table.Cols[9].Width = new Unit(3, UnitTypeEnum.Centimeter);
            table.Cols[10].Width = new Unit(3, UnitTypeEnum.Centimeter);
            table.Cols[11].Width = new Unit(3, UnitTypeEnum.Centimeter);

            // Only row 0 exists, so the thin border frames every label cell and text is
            // top-aligned.
            table.Rows[0].Style.Borders.All = PrintBlock.thinLine;
            table.Rows[0].Style.TextAlignVert = AlignVertEnum.Top;

            table.Cells[0, 0].RenderObject = new RenderText("Rank", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            table.Cells[0, 1].RenderObject = new RenderText("Bib", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            table.Cells[0, 2].RenderObject = new RenderText("Name", OrisPrintDefaults.HeaderFont);
            table.Cells[0, 3].RenderObject = new RenderText("Ctry", OrisPrintDefaults.HeaderFont);
            table.Cells[0, 4].RenderObject = new RenderText("Heat", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            // Mass-start rounds label column 5 Order and others Lane; in both cases the content
            // block fills it from PositionForDisplay.
            if (round.EffectiveSetMode == SetMode.Mass) {
                table.Cells[0, 5].RenderObject = new RenderText("Order", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            } else {
                table.Cells[0, 5].RenderObject = new RenderText("Lane", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            }
            table.Cells[0, 6].RenderObject = new RenderText("Pos", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            // Wind and Points labels are conditional, but their columns keep their widths, so the
            // layout matches the content rows either way.
            if (round.Event.Wind) {
                table.Cells[0, 7].RenderObject = new RenderText("Wind", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            }
            table.Cells[0, 8].RenderObject = new RenderText("Result", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            // This is a blank label over the column where tied entries show their milliseconds.
            table.Cells[0, 9].RenderObject = new RenderText(" ", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            if (!round.Event.HasNoParent) {
                table.Cells[0, 10].RenderObject = new RenderText("Points", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            }
            // This is a blank label over the column holding record codes and the applied rule
            // code.
            table.Cells[0, 11].RenderObject = new RenderText(" ", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
            table.CellStyle.Padding.Right = new Unit("2mm");

            ra.Children.Add(table);
            ra.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
            return ra;
        }
    }
}
