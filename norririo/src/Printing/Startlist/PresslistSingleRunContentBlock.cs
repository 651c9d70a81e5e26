/*
 * Prints the top-ranked entries of one heat group as a bordered table whose header row reads "Run
 * n of m". The constructor calculates group ranks, sorts a copy of the entries by group rank and
 * caps the print count at the entry count. getContentWithHeight continues from lastindex on every
 * call and stops once the height budget is reached. Height reports the rest and returns 0 when all
 * capped entries are printed.
 */
namespace norririo.Printing.Startlist
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using norririo.competition;
    using norririo.resources;
    using norririo.resources.Enums;
    using Dradetra.Athletics.Enums;
    using norririo.resources.Printing;
    using norririo.Sorter;
    using C1.C1Preview;
    using System.Windows.Media;

    public class PresslistSingleRunContentBlock : PrintBlock
    {
        public PresslistSingleRunContentBlock(HeatGroup hg, int ranks = 3)
        {
            this.heatgroup = hg;
            // Group ranks must exist before the group-rank sort below and before GrouprankObj is
            // printed.
            hg.CalculateHeatGroupRanks();
            this.LineHeight = 4;
            this.Type = PrintBlockType.Content;
            this.ranks = ranks;

            // Sort the Entries of the HeatGroup
            this.orderedEntries = this.heatgroup.Entries.ToList();
            this.orderedEntries.Sort(new EntrySorter(RankType.GroupRank));

            // With ranks 3 and two entries, ranks drops to 2, so the loop never indexes past the
            // list.
            if (this.ranks > this.orderedEntries.Count)
            {
                this.ranks = this.orderedEntries.Count;
            }

            this.lastindex = 0;
        }

        public HeatGroup heatgroup { get; set; }

        public int lastindex { get; set; }

        private readonly List<SingleEntry> orderedEntries;

        private readonly int ranks;

        /// <summary>
        /// Each call builds a new table: a header row, then one row per entry from lastindex. The
        /// entry that reaches or passes height is still included before the loop breaks.
        /// </summary>
        public override RenderArea getContentWithHeight(double height)
        {
            double heightneeded = 0;

            RenderArea ra = new RenderArea();
            RenderTable tbl = new RenderTable();
            tbl.Cols[0].Width = new Unit(1, UnitTypeEnum.Inch);
            tbl.Cols[1].Width = new Unit(1, UnitTypeEnum.Inch);
            tbl.Cols[2].Width = new Unit(6, UnitTypeEnum.Inch);
            tbl.Cols[3].Width = new Unit(1.5, UnitTypeEnum.Inch);
            tbl.Cols[4].Width = new Unit(1.5, UnitTypeEnum.Inch);
            tbl.Cols[5].Width = new Unit(1.5, UnitTypeEnum.Inch);
            tbl.Cols[6].Width = new Unit(6, UnitTypeEnum.Inch);

            tbl.Cols[6].Style.Borders.All = new LineDef(Colors.Black);
            tbl.Cols[7].Style.Borders.All = new LineDef(Colors.Black);

            tbl.Name = "rtData";
            tbl.Rows[0].Style.Borders.All = new LineDef(Colors.Black);
            tbl.BreakAfter = BreakEnum.None;
            tbl.Cells[0, 0].SpanCols = 5;
            // The total comes from the parent round's heat-group count, e.g. "Run 2 of 4".
            tbl.Cells[0, 0].Area.Children.Add(new RenderText("Run " + this.heatgroup.HeatNr + " of " + this.heatgroup.Round.HeatGroups.Count, PrintBlock.boldFont));
            tbl.Cells[0, 6].Area.Children.Add(new RenderText("Wind:", PrintBlock.boldFont));
            heightneeded += this.LineHeight;

            int tablerow = 1;

            for (int i = this.lastindex; i < this.ranks; ++i)
            {
                tbl.Rows[tablerow].Style.Borders.All = new LineDef(Colors.Black);
                tbl.Cells[tablerow, 0].Area.Children.Add(new RenderText(this.orderedEntries[i].GrouprankObj.RankValue.ToString(), PrintBlock.boldFont, AlignHorzEnum.Center));
                tbl.Cells[tablerow, 1].Area.Children.Add(new RenderText(this.orderedEntries[i].Competitor.Bib, PrintBlock.boldFont, AlignHorzEnum.Center));
                tbl.Cells[tablerow, 2].Area.Children.Add(new RenderText(this.orderedEntries[i].Competitor.Name, PrintBlock.boldFont));

                tbl.Cells[tablerow, 3].Area.Children.Add(new RenderText(this.orderedEntries[i].Competitor.Yob.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Center));
                tbl.Cells[tablerow, 4].Area.Children.Add(new RenderText(this.orderedEntries[i].Competitor.Nation, PrintBlock.defaultfont, AlignHorzEnum.Center));
                tbl.Cells[tablerow, 5].Area.Children.Add(new RenderText(this.orderedEntries[i].Competitor.Club.Name, PrintBlock.defaultfont));
                // Set entries show Best.PrintString, two spaces and the qualification value. Any
                // other state prints its enum name.
                if (this.orderedEntries[i].State == EntryState.Set)
                {
                    tbl.Cells[tablerow, 6].Area.Children.Add(new RenderText(this.orderedEntries[i].Best.PrintString(true, false) + "  " + this.orderedEntries[i].QualificationObj.QualificationValue, PrintBlock.defaultfont));
                }
                else
                {
                    tbl.Cells[tablerow, 6].Area.Children.Add(new RenderText(this.orderedEntries[i].State.ToString(), PrintBlock.defaultfont));
                }

                heightneeded += this.LineHeight;

                tablerow += 1;
                // Advancing the shared index here lets the next call start at the first unprinted
                // entry.
                this.lastindex++;

                if (heightneeded >= height)
                {
                    break;
                }
            }

            ra.Children.Add(tbl);

            RenderEmpty re = new RenderEmpty();
            // A 3 mm empty element separates this table from the next block.
            re.Height = new Unit(3, UnitTypeEnum.Millimeter);
            ra.Children.Add(re);

            return ra;
        }

        /// <summary>
        /// For ranks 5 and lastindex 2: 4 * 3 + 4 = 16, one line per remaining entry plus the
        /// header row.
        /// </summary>
        public override double Height()
        {
            if (this.lastindex >= this.ranks)
            {
                return 0;
            }

            return this.LineHeight * (this.ranks - this.lastindex) + this.LineHeight;
        }
    }
}
