/*
 * Prints the column titles for the race-analysis table of one heat group. Row 0 names the same 11
 * columns of 1.5 cm that the content block fills, and row 1 is a thin spacer. From row 2 on, the
 * names of the intermediate times marked for race analysis appear, ten per row in columns 1–10,
 * each boxed. The header is built only when the group has real competing single entries and is
 * kept in one piece across pages.
 */
using C1.C1Preview;
using MoreLinq;
using System;
using System.Drawing;
using System.Linq;
using System.Windows;
using norririo.competition;
using norririo.resources.Printing;

namespace norririo.OrisPrints.RaceAnalysis
{
    public class OrisRaceAnalysisHeaderBlock : BlockbasedPrintBlock
    {

        public OrisRaceAnalysisHeaderBlock(HeatGroup hg)
        {
            this.hg = hg;
            Continue = false;
            Type = PrintBlockType.Header;
        }
        /// <summary>
        /// Heat group whose event supplies the intermediate-time names.
        /// </summary>
        public HeatGroup hg { get; set; }
       
        public override RenderObject getContentBlock()
        {
            RenderArea ra = new RenderArea();
            // Without real competing single entries an empty area is returned and no header is
            // printed.
            if (hg.RealCompetingSingleEntries.Count == 0) return ra;
            RenderTable rt = new RenderTable();

            rt.Name = "rttop";
            rt.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[4].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[7].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[8].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[9].Width = new Unit(1.5, UnitTypeEnum.Cm);
            rt.Cols[10].Width = new Unit(1.5, UnitTypeEnum.Cm);
 
            rt.Rows[0].Style.Borders.All = thinLine;
            rt.Rows[0].Style.TextAlignVert = AlignVertEnum.Center;
            // Titles mirror the content row: Name spans columns 2–4, Date of Birth spans 6–7, and
            // column 10 stays blank above the record codes.
            rt.Cells[0, 0].RenderObject = new RenderText("Rank", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
            rt.Cells[0, 1].RenderObject = new RenderText("Bib", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
            rt.Cells[0, 2].RenderObject = new RenderText("Name", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Left);
            rt.Cells[0, 2].SpanCols = 3;
            rt.Cells[0, 5].RenderObject = new RenderText("Ctry", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Left);
            rt.Cells[0, 6].RenderObject = new RenderText("Date of Birth", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
            rt.Cells[0, 6].SpanCols = 2;
            rt.Cells[0, 8].RenderObject = new RenderText("Result", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
            rt.Cells[0, 9].RenderObject = new RenderText("Time behind", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
            rt.Cells[0, 10].RenderObject = new RenderText(" ", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Right);
            rt.CellStyle.Padding.Right = new Unit("2mm");
            int count = 1;
            // A blank cell in a 2-point font makes row 1 a very low gap before the intermediate
            // names.
            rt.Cells[1, 1].RenderObject = new RenderText(" ", new Font(FontFamily.GenericSerif,2), AlignHorzEnum.Right);
            int curspot = 2;
     

            // Same filter and order as the content block. Here each ten intermediates take one
            // row, whereas the content block uses two rows per ten, but the columns line up.
            foreach (var inter in hg.Round.Event.IntermediateTimes.Where(i => i.PrintRaceAnalysis).OrderBy(i => i.Distance))
            {

                rt.Cells[curspot, count].RenderObject = new RenderText(inter.Name, OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
                rt.Cells[curspot, count].Style.Borders.All = thinLine;
                count++;
                if (count == 11)
                {
                    curspot++;
                    count = 1;
                }
            }
            // Remaining columns of the last row get bordered blanks so the row reads as a full
            // grid.
            if (count < 11)
            {
                for (int i = count; i < 11; i++)
                {
                    rt.Cells[curspot, i].RenderObject = new RenderText(" ", OrisPrintDefaults.HeaderFont, AlignHorzEnum.Center);
                    rt.Cells[curspot, i].Style.Borders.All = thinLine;
                }
            }
            ra.Children.Add(rt);
            // The header is never split vertically across a page break.
            ra.SplitVertBehavior = SplitBehaviorEnum.Never;
            return ra;
        }
    }
}
