/*
 * Renders the press-list body for one heat group of a vertical jump event, continuing across pages
 * through lastindex. The constructor ranks the group, sorts a copy of its entries and caps how
 * many are printed. getContentWithHeight emits entries from lastindex and advances it, and Height
 * reports what remains. Each athlete's attempts are laid out on an 18-column grid that wraps after
 * 14 heights, using the same rule as PresslistVerticalJumpHeaderBlock so the marks line up with
 * the heights.
 */
using norririo.resources.Printing;
using System.Collections.Generic;
using System.Linq;
using C1.C1Preview;
using norririo.competition;
using norririo.Sorter;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using System.Windows.Media;

namespace norririo.Printing.Startlist
{
    /// <summary>
    /// Press list content of a heat group for vertical jump events.
    /// </summary>
    public class PresslistVerticalJumpContentBlock : PrintBlock
    {


        /// <summary>
        /// ranks is lowered to the entry count when the group has fewer athletes.
        /// </summary>
        public PresslistVerticalJumpContentBlock(HeatGroup hg, int ranks = 3)
        {
            heatgroup = hg;

            LineHeight = 4;
            Type = PrintBlockType.Content;

            this.ranks = ranks;
            hg.CalculateHeatGroupRanks();
            orderedEntries = heatgroup.Entries.ToList();
            orderedEntries.Sort(new EntrySorter(RankType.GroupRank));
            if (this.ranks > orderedEntries.Count)
            {
                this.ranks = orderedEntries.Count;
            }
            lastindex = 0;

        }





        private readonly List<SingleEntry> orderedEntries;
        public HeatGroup heatgroup { get; set; }
        public int lastindex { get; set; }

        private readonly int ranks;


        public override RenderArea getContentWithHeight(double height)
        {
            double heightUsed = 0;

            RenderArea ra = new RenderArea();
            RenderTable data = new RenderTable();
            // Eighteen equal columns, the same grid as the header block.
            for (int count=0; count < 18; count++) {
                data.Cols[count].Width = new Unit(1, UnitTypeEnum.Percent);
            }
            data.Name = "rtData";
            data.Rows[0].Style.Borders.All = new LineDef(Colors.Black);
            data.BreakAfter = BreakEnum.None;
            data.Cells[0, 0].SpanCols = 5;

            data.Cells[0, 0].Area.Children.Add(new RenderText("Group " + heatgroup.HeatNr + " of " + heatgroup.Round.HeatGroups.Count, boldFont));
            heightUsed += LineHeight; //Group Name

            int rowCounter = 1;


            for (int i = lastindex; i < ranks; i++)
            {
                data.Rows[rowCounter].Style.Borders.All = new LineDef(Colors.Black);
                data.Cells[rowCounter, 0].Area.Children.Add(new RenderText(orderedEntries[i].Grouprank.ToString(), boldFont, AlignHorzEnum.Center));
                data.Cells[rowCounter, 1].Area.Children.Add(new RenderText(orderedEntries[i].Competitor.Bib, boldFont, AlignHorzEnum.Center));
                data.Cells[rowCounter, 2].Area.Children.Add(new RenderText(orderedEntries[i].Competitor.Name, boldFont));
                // The name spans columns 2 to 4 and the club 8 to 11. Columns 5 and 12 to 14 stay
                // empty, and the best height fills 15 to 17.
                data.Cells[rowCounter, 2].SpanCols = 3;
                data.Cells[rowCounter, 6].Area.Children.Add(new RenderText(orderedEntries[i].Competitor.Yob.ToString(), defaultfont, AlignHorzEnum.Center));
                data.Cells[rowCounter, 7].Area.Children.Add(new RenderText(orderedEntries[i].Competitor.Nation, defaultfont, AlignHorzEnum.Center));
                data.Cells[rowCounter, 8].Area.Children.Add(new RenderText(orderedEntries[i].Competitor.Club.Name, defaultfont));
                data.Cells[rowCounter, 8].SpanCols = 4;
                data.Cells[rowCounter, 15].Area.Children.Add(new RenderText(orderedEntries[i].Best.Height.Value.ToString(), boldFont, AlignHorzEnum.Center));
                data.Cells[rowCounter, 15].SpanCols = 3;

                rowCounter++;
                int steprow = 0;
                int stepCol = 0;
                int stepCounter = 0;
                // Result n goes to column n + 3 of the first try row while n is below 14. From 14
                // on it moves to the next row at column n - 11, so with 16 results, indices 14 and
                // 15 land in columns 3 and 4.
                for (steprow = 0; steprow < orderedEntries[i].OrderedResults.Count; steprow++)
                {
                    if (steprow < 14)
                    {
                        stepCol = rowCounter;
                        stepCounter = steprow + 3;
                    }
                    else
                    {
                        stepCol = rowCounter + 1;
                        stepCounter = steprow - 11;
                    }
                    data.Cells[stepCol, stepCounter].Area.Children.Add(new RenderText(orderedEntries[i].OrderedResults[steprow].Highjumptries, boldFont, AlignHorzEnum.Center));
                }

                // After the loop steprow equals the result count, so 14 or more results reserve an
                // extra row for the wrapped ones.
                if (steprow >= 14)
                {
                    rowCounter++;
                }

                // One LineHeight is counted per athlete, however many table rows that athlete
                // takes.
                heightUsed += LineHeight;
                rowCounter++;
                lastindex++;

                //Break, seite is full
                if (heightUsed >= height)
                {
                    // The limit is checked after the athlete is added, so the one crossing it
                    // still prints.
                    break;
                }

            }

            ra.Children.Add(data);
            RenderEmpty space = new RenderEmpty();
            space.Height = new Unit(3, UnitTypeEnum.Millimeter);
            ra.Children.Add(space);

            return ra;

        }



        /// <summary>
        /// Remaining athletes plus the group caption at one LineHeight each; for example, ranks 3
        /// and lastindex 0 give 4 * 3 + 4 = 16.
        /// </summary>
        public override double Height()
        {
            //True if all results have been printed.
            if (lastindex >= ranks)
            {
                return 0;
            }
            else
            {
                return LineHeight * (ranks - lastindex) + LineHeight; /*Headerheight*/
            }

        }


    }
}
