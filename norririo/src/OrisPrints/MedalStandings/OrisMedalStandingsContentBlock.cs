/*
 * Builds the content lines of a medal standings table. The constructor keeps only standings that
 * have a rank, sorts them by rank and sets up a 14-column template. GetCurrentLine then fills one
 * table row for the standing at CurrentLineIndex. LineCount is the size of the sorted list, so the
 * indexes GetCurrentLine reads stay within it. Each row shows rank, then club and nation, then
 * gold, silver, bronze and total counts for men, for women and overall.
 */
using C1.C1Preview;
using System.Collections.Generic;
using System.Linq;
using norririo.competition.Helper;
using norririo.resources.Printing;

namespace norririo.OrisPrints.MedalStandings
{
    public class OrisMedalStandingsContentBlock : TableLinebasedPrintBlock
    {
        private readonly List<MedalStanding> medalStandings;

        /// <summary>
        /// Holds the standings that have a rank, in ascending rank order; standings whose Rank is
        /// null are left out and never printed.
        /// </summary>
        public List<MedalStanding> orderedMedalStandings { get; set; }

        public OrisMedalStandingsContentBlock(List<MedalStanding> ms)
        {
            Type = PrintBlockType.Content;

            // Filtering before sorting means unranked standings get no line at all; equal ranks
            // keep their input order because OrderBy is a stable sort.
            orderedMedalStandings = ms.Where(r => r.Rank != null).OrderBy(r => r.Rank).ToList();

            LineCount = orderedMedalStandings.Count;

            rt_Template = new RenderTable();
            // Relative widths share the table width in proportion: 2 + 6 + twelve columns of 1
            // make 20 units, so rank takes 10%, club 30% and each medal count 5%.
            rt_Template.Cols[0].Width = new Unit(2, UnitTypeEnum.Relative);
            rt_Template.Cols[1].Width = new Unit(6, UnitTypeEnum.Relative);
            rt_Template.Cols[2].Width = new Unit(1, UnitTypeEnum.Relative);
            rt_Template.Cols[3].Width = new Unit(1, UnitTypeEnum.Relative);
            rt_Template.Cols[4].Width = new Unit(1, UnitTypeEnum.Relative);
            rt_Template.Cols[5].Width = new Unit(1, UnitTypeEnum.Relative);
            rt_Template.Cols[6].Width = new Unit(1, UnitTypeEnum.Relative);
            rt_Template.Cols[7].Width = new Unit(1, UnitTypeEnum.Relative);
            rt_Template.Cols[8].Width = new Unit(1, UnitTypeEnum.Relative);
            rt_Template.Cols[9].Width = new Unit(1, UnitTypeEnum.Relative);
            rt_Template.Cols[10].Width = new Unit(1, UnitTypeEnum.Relative);
            rt_Template.Cols[11].Width = new Unit(1, UnitTypeEnum.Relative);
            rt_Template.Cols[12].Width = new Unit(1, UnitTypeEnum.Relative);
            rt_Template.Cols[13].Width = new Unit(1, UnitTypeEnum.Relative);

            rt_Template.CellStyle.Borders.All = thinLine;
            rt_Template.CellStyle.Padding.Right = new Unit("2mm");
            rt_Template.CellStyle.Padding.Left = new Unit("2mm");

        }

        /// <summary>
        /// Reads the standing at CurrentLineIndex, writes its values into row 0 of rt_Data and
        /// returns that table.
        /// </summary>
        public override RenderObject GetCurrentLine()
        {

            var medalStand = orderedMedalStandings[CurrentLineIndex];


            rt_Data.Cells[0, 0].RenderObject = new RenderText(medalStand.Rank.ToString(), defaultfont, AlignHorzEnum.Right);
            rt_Data.Cells[0, 1].RenderObject = new RenderText(medalStand.Club.Name + " - " + medalStand.Club.Nation, defaultfont, AlignHorzEnum.Left);


            // A count of zero or less prints as an empty cell: Male_Gold 0 gives "" and Male_Gold
            // 3 gives "3". The same rule holds for every medal column.
            rt_Data.Cells[0, 2].RenderObject = new RenderText(medalStand.Male_Gold > 0 ? medalStand.Male_Gold.ToString() : "", defaultfont, AlignHorzEnum.Right);
            rt_Data.Cells[0, 3].RenderObject = new RenderText(medalStand.Male_Silver > 0 ? medalStand.Male_Silver.ToString() : "", defaultfont, AlignHorzEnum.Right);
            rt_Data.Cells[0, 4].RenderObject = new RenderText(medalStand.Male_Bronze > 0 ? medalStand.Male_Bronze.ToString() : "", defaultfont, AlignHorzEnum.Right);
            rt_Data.Cells[0, 5].RenderObject = new RenderText(medalStand.Male_Total > 0 ? medalStand.Male_Total.ToString() : "", defaultfont, AlignHorzEnum.Right);

            // Columns 6 to 9 hold the women's counts and columns 10 to 13 the overall counts, in
            // the same gold, silver, bronze, total order as the men's columns 2 to 5.
            rt_Data.Cells[0, 6].RenderObject = new RenderText(medalStand.Female_Gold > 0 ? medalStand.Female_Gold.ToString() : "", defaultfont, AlignHorzEnum.Right);
            rt_Data.Cells[0, 7].RenderObject = new RenderText(medalStand.Female_Silver > 0 ? medalStand.Female_Silver.ToString() : "", defaultfont, AlignHorzEnum.Right);
            rt_Data.Cells[0, 8].RenderObject = new RenderText(medalStand.Female_Bronze > 0 ? medalStand.Female_Bronze.ToString() : "", defaultfont, AlignHorzEnum.Right);
            rt_Data.Cells[0, 9].RenderObject = new RenderText(medalStand.Female_Total > 0 ? medalStand.Female_Total.ToString() : "", defaultfont, AlignHorzEnum.Right);

            rt_Data.Cells[0, 10].RenderObject = new RenderText(medalStand.Gold > 0 ? medalStand.Gold.ToString() : "", defaultfont, AlignHorzEnum.Right);
            rt_Data.Cells[0, 11].RenderObject = new RenderText(medalStand.Silver > 0 ? medalStand.Silver.ToString() : "", defaultfont, AlignHorzEnum.Right);
            rt_Data.Cells[0, 12].RenderObject = new RenderText(medalStand.Bronze > 0 ? medalStand.Bronze.ToString() : "", defaultfont, AlignHorzEnum.Right);
            rt_Data.Cells[0, 13].RenderObject = new RenderText(medalStand.Total > 0 ? medalStand.Total.ToString() : "", defaultfont, AlignHorzEnum.Right);

            return rt_Data;
        }
    }
}
