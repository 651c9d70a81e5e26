/*
 * Produces one printed row per ranked club in a placing table. The constructor drops entries
 * without a rank, sorts the rest by rank and sets LineCount; GetCurrentLine then fills rt_Data for
 * the entry at CurrentLineIndex. Its 19 columns must match OrisPlacingTableHeaderBlock: rank,
 * club, eight place/points pairs, then total points.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using C1.C1Preview;
using norririo.competition;
using norririo.resources.Printing;
using static norririo.resources.Printing.PrintBlock;

namespace norririo.OrisPrints.PlacingTable
{
    public class OrisPlacingTableContentBlock : TableLinebasedPrintBlock
    {
        #region Properties

        public List<PlacingTableEntry> orderedPlacingTableEntries { get; set; }

        #endregion Properties

        #region Constructors

        public OrisPlacingTableContentBlock(norririo.competition.PlacingTable pte) : base()
        {
            Type = PrintBlockType.Content;
            orderedPlacingTableEntries =
                pte.PlacingTableEntries.Where(r => r.Rank.HasValue).OrderBy(r => r.Rank).ToList();
            LineCount = orderedPlacingTableEntries.Count;

            rt_Template = new RenderTable();

            rt_Template.Cols[0].Width = new Unit(2, UnitTypeEnum.mm);
            rt_Template.Cols[1].Width = new Unit(6, UnitTypeEnum.mm);

            // Columns 2 to 17 are the sixteen narrow cells for the eight place/points pairs.
            for (int i = 2; i < 18; i++)
            {
                rt_Template.Cols[i].Width = new Unit(1.1, UnitTypeEnum.mm);
            }
            rt_Template.Cols[18].Width = new Unit(1.7, UnitTypeEnum.mm);

            rt_Template.CellStyle.Borders.All = thinLine;
            rt_Template.CellStyle.Padding.Right = new Unit("2mm");
            rt_Template.CellStyle.Padding.Left = new Unit("2mm");
        }

        #endregion Constructors

        #region Public Methods

        public override RenderObject GetCurrentLine()
        {
            PlacingTableEntry pte = orderedPlacingTableEntries[CurrentLineIndex];

            rt_Data.Cells[0, 0].RenderObject = new RenderText(pte.Rank.ToString(), defaultfont, AlignHorzEnum.Right);

            rt_Data.Cells[0, 1].RenderObject = new RenderText($"{pte.Club.Name} - {pte.Club.Nation}", defaultfont, AlignHorzEnum.Left);

            // Place i maps to columns 2i and 2i+1; for example, place 1 goes to columns 2 and 3
            // and place 8 to columns 16 and 17. A place missing from PlacingTableRanks leaves its
            // two cells unwritten by this call. A count of zero prints a space, while its points
            // still print.
            for (int i = 1; i <= 8; i++)
            {
                if(pte.PlacingTableRanks.TryGetValue(i, out PlacingTableRank v)){
                    rt_Data.Cells[0, i * 2].RenderObject = new RenderText(v.Count > 0 ? v.Count.ToString() : " ", defaultfont, AlignHorzEnum.Center);

                    rt_Data.Cells[0, i * 2 + 1].RenderObject = new RenderText(v.Points.ToString(), defaultfont, AlignHorzEnum.Center);
                }
            }

            // The total in column 18 is taken from pte.Points and is not summed from the eight
            // pairs here.
            rt_Data.Cells[0, 18].RenderObject = new RenderText(pte.Points.ToString(), defaultfont, AlignHorzEnum.Right);

            return rt_Data;
        }

        #endregion Public Methods
    }
}
