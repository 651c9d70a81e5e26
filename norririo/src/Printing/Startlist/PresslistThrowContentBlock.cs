/*
 * Renders the press-list body for one heat group of a throw event, page by page. The constructor
 * ranks the group, sorts a copy of its entries by group rank and caps how many athletes are
 * printed. getContentWithHeight emits a table starting at lastindex and advances it, so each
 * further call continues where the previous page stopped. Height reports how much space is still
 * needed and drops to zero once every capped entry has been emitted, which tells the caller
 * whether another call is due. Column indices match those of PresslistThrowHeaderBlock, so each
 * value sits under its caption.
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
    /// Press list content of a heat group for throw events.
    /// </summary>
    public class PresslistThrowContentBlock : PrintBlock
    {


        /// <summary>
        /// ranks is the number of leading athletes to list; it is lowered to the entry count, so a
        /// group of two with the default of 3 prints two.
        /// </summary>
        public PresslistThrowContentBlock(HeatGroup hg, int ranks = 3)
        {
            heatgroup = hg;

            LineHeight = 4;
            Type = PrintBlockType.Content;

            this.ranks = ranks;
            // Called before sorting, since both the sort and the rank column use group ranks.
            hg.CalculateHeatGroupRanks();
            // The list is a copy, so sorting it leaves the heat group's own entry order untouched.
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
        /// <summary>
        /// Index of the next entry to print. getContentWithHeight advances it and Height reads it,
        /// which is how printing resumes on the next page.
        /// </summary>
        public int lastindex { get; set; }

        private readonly int ranks;


        public override RenderArea getContentWithHeight(double height)
        {
            double heightUsed = 0;

            RenderArea ra = new RenderArea();
            RenderTable data = new RenderTable();
            // Relative widths give the rank column 1 share and the other nine 1.5 each, the same
            // split as the header table, so the columns line up.
            data.Cols[0].Width = new Unit(1, UnitTypeEnum.Percent);
            data.Cols[1].Width = new Unit(1.5, UnitTypeEnum.Percent);
            data.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Percent);
            data.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Percent);
            data.Cols[4].Width = new Unit(1.5, UnitTypeEnum.Percent);
            data.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Percent);
            data.Cols[6].Width = new Unit(1.5, UnitTypeEnum.Percent);
            data.Cols[7].Width = new Unit(1.5, UnitTypeEnum.Percent);
            data.Cols[8].Width = new Unit(1.5, UnitTypeEnum.Percent);
            data.Cols[9].Width = new Unit(1.5, UnitTypeEnum.Percent);
            data.Name = "rtData";
            data.Rows[0].Style.Borders.All = new LineDef(Colors.Black);
            data.BreakAfter = BreakEnum.None;
            data.Cells[0, 0].SpanCols = 5;

            // Every call repeats the group caption, including on continuation pages, and counts it
            // as one line of height.
            data.Cells[0, 0].Area.Children.Add(new RenderText("Group " + heatgroup.HeatNr + " of " + heatgroup.Round.HeatGroups.Count, boldFont));
            heightUsed += LineHeight; //Group Name

            int rowCounter = 1;
            // Each athlete takes two table rows: personal data with the best mark, then one cell
            // per try.
            for (int i = lastindex; i < ranks; i++)
            {
                data.Rows[rowCounter].Style.Borders.All = new LineDef(Colors.Black);
                data.Cells[rowCounter, 0].Area.Children.Add(new RenderText(orderedEntries[i].Grouprank.ToString(), boldFont, AlignHorzEnum.Center));
                data.Cells[rowCounter, 1].Area.Children.Add(new RenderText(orderedEntries[i].Competitor.Bib, boldFont, AlignHorzEnum.Center));
                data.Cells[rowCounter, 2].Area.Children.Add(new RenderText(orderedEntries[i].Competitor.Name, boldFont));
                data.Cells[rowCounter, 2].SpanCols = 2;
                data.Cells[rowCounter, 4].Area.Children.Add(new RenderText(orderedEntries[i].Competitor.Yob.ToString(), defaultfont, AlignHorzEnum.Center));
                data.Cells[rowCounter, 5].Area.Children.Add(new RenderText(orderedEntries[i].Competitor.Nation, defaultfont, AlignHorzEnum.Center));
                data.Cells[rowCounter, 6].Area.Children.Add(new RenderText(orderedEntries[i].Competitor.Club.Name, defaultfont));
                data.Cells[rowCounter, 6].SpanCols = 2;

                // Athletes with a failure state show that state in place of a best mark.
                if (orderedEntries[i].HasFailState())
                {
                    data.Cells[rowCounter, 8].Area.Children.Add(new RenderText(orderedEntries[i].State.ToString(), boldFont, AlignHorzEnum.Center));

                }
                else
                {
                    data.Cells[rowCounter, 8].Area.Children.Add(new RenderText(orderedEntries[i].Best.PrintString(true), boldFont, AlignHorzEnum.Center)); //Gib Bestleistung aus
                }
                rowCounter++;
                // Try n goes to column n + 1, so the first try sits under the V1 caption in column
                // 1.
                for (int count = 0; count < orderedEntries[i].Results.Count; count++)
                {
                    // -1 is printed as x and -2 as a dash. Any try equal to the best mark is
                    // underlined, so two tries with the same best distance are both underlined.
                    if (orderedEntries[i].Results[count].Value == -1)
                    {
                        data.Cells[rowCounter, count + 1].Area.Children.Add(new RenderText("x", defaultfont, AlignHorzEnum.Center));
                    }
                    else if (orderedEntries[i].Results[count].Value == -2)
                    {
                        data.Cells[rowCounter, count + 1].Area.Children.Add(new RenderText("-", defaultfont, AlignHorzEnum.Center));
                    }
                    else if (orderedEntries[i].Results[count].Value == orderedEntries[i].Best.Value)
                    {
                        data.Cells[rowCounter, count + 1].Area.Children.Add(new RenderText(orderedEntries[i].Results[count].PrintString(), defaultunderlinedfont, AlignHorzEnum.Center));
                    }
                    else
                    {
                        data.Cells[rowCounter, count + 1].Area.Children.Add(new RenderText(orderedEntries[i].Results[count].PrintString(), defaultfont, AlignHorzEnum.Center));
                    }

                }

                // Only one LineHeight is counted per athlete, although two rows are added.
                heightUsed += LineHeight;
                rowCounter++;
                lastindex++;

                //Break, seite is full
                if (heightUsed >= height)
                {
                    // The check runs after the athlete is added, so the one that reaches the limit
                    // still prints. With height 10 and LineHeight 4, the caption uses 4, the first
                    // athlete brings it to 8 and the second to 12, and the loop stops after the
                    // second.
                    break;
                }

            }

            ra.Children.Add(data);
            // A 3 mm gap separates this group from the next block.
            RenderEmpty space = new RenderEmpty();
            space.Height = new Unit(3, UnitTypeEnum.Millimeter);
            ra.Children.Add(space);

            return ra;

        }



        /// <summary>
        /// Example: with ranks 3 and lastindex 1, the result is 4 * 2 + 4 = 12, covering the two
        /// remaining athletes plus the group caption.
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
