/*
 * Prints the top-ranked relay teams of a round as a bordered table that can be split across
 * several page portions. The constructor ranks the round, sorts a copy of its entries by round
 * rank and caps the print count at the entry count. Each getContentWithHeight call resumes at
 * lastindex, adds teams until the height budget is used and advances lastindex. Height reports the
 * unprinted remainder and returns 0 once all capped entries are out.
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

    public class PresslistRelayRunContentRoundBlock : PrintBlock
    {
        public PresslistRelayRunContentRoundBlock(Round round, int ranks = 3)
        {
            this.round = round;
            this.LineHeight = 4;
            this.Type = PrintBlockType.Content;
            this.ranks = ranks;

            // Sort the Entries of the Round
            round.CalculateRoundRanks();
            // ToList makes a copy, so sorting leaves round.SingleEntries in its original order.
            // Ranks are calculated just above so the sort and the printed Roundrank agree.
            this.orderedEntries = round.SingleEntries.ToList();
            this.orderedEntries.Sort(new EntrySorter(RankType.RoundRank));

            // Keeps the loop index inside orderedEntries: with the default of 3 and two entries,
            // ranks becomes 2.
            if (this.ranks > this.orderedEntries.Count)
            {
                this.ranks = this.orderedEntries.Count;
            }

            this.lastindex = 0;
        }

        public Round round { get; set; }

        /// <summary>
        /// Index of the next team to print, advanced by getContentWithHeight and read by Height.
        /// </summary>
        public int lastindex { get; set; }

        private readonly List<SingleEntry> orderedEntries;

        private readonly int ranks;

        /// <summary>
        /// The team that pushes heightneeded to or past height is still printed. With height 10 and
        /// LineHeight 4, the header makes 4, team one makes 8 and team two makes 12, so two teams
        /// print and lastindex moves by 2.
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

            // Row 0 holds an empty cell spanning five columns plus the wind label, and counts as
            // one line.
            tbl.Cells[0, 0].SpanCols = 5;
            tbl.Cells[0, 6].Area.Children.Add(new RenderText("Wind:", PrintBlock.boldFont));
            heightneeded += this.LineHeight;

            int tablerow = 1;

            for (int i = this.lastindex; i < this.ranks; ++i)
            {
                tbl.Rows[tablerow].Style.Borders.All = new LineDef(Colors.Black);
                tbl.Cells[tablerow, 0].Area.Children.Add(new RenderText(this.orderedEntries[i].Roundrank.ToString(), PrintBlock.boldFont, AlignHorzEnum.Center));
                tbl.Cells[tablerow, 1].Area.Children.Add(new RenderText(this.orderedEntries[i].Competitor.Name, PrintBlock.boldFont));
                tbl.Cells[tablerow, 1].SpanCols = 2;
                tbl.Cells[tablerow, 4].Area.Children.Add(new RenderText(this.orderedEntries[i].Competitor.Nation, PrintBlock.defaultfont, AlignHorzEnum.Center));
                tbl.Cells[tablerow, 5].Area.Children.Add(new RenderText(this.orderedEntries[i].Competitor.Club.Name, PrintBlock.defaultfont));
                if (this.orderedEntries[i].State == EntryState.Set)
                {
                    tbl.Cells[tablerow, 6].Area.Children.Add(new RenderText(this.orderedEntries[i].Best.PrintString(true, false) + "  " + this.orderedEntries[i].QualificationObj.QualificationValue, PrintBlock.defaultfont));
                }
                else
                {
                    tbl.Cells[tablerow, 6].Area.Children.Add(new RenderText(this.orderedEntries[i].State.ToString(), PrintBlock.defaultfont));
                }

                tablerow += 1;
                int relaypersoncolumn = 1;
                int relayname = relaypersoncolumn;
                // Members go two per row on the rows below the team. With four members, 1 lands in
                // column 1 and 2 in column 4. The counter reaching 3 wraps to a new row, then 3
                // lands in column 1 and 4 in column 4.
                foreach (RelayMember rm in this.orderedEntries[i].RelayMembers)
                {
                    string rel = relaypersoncolumn + ": " + rm.Competitor.Bib + ", " + rm.Competitor.Name + " (" + rm.Competitor.Yob + ")";
                    tbl.Cells[tablerow, relayname].Area.Children.Add(new RenderText(rel));
                    tbl.Cells[tablerow, relayname].SpanCols = 3;
                    relaypersoncolumn++;
                    relayname = 4;
                    if (relaypersoncolumn == 3)
                    {
                        relayname = 1;
                        tablerow += 1;
                    }
                }

                // Only one LineHeight is counted per team, member rows included.
                heightneeded += this.LineHeight;

                tablerow += 1;
                this.lastindex++;

                if (heightneeded >= height)
                {
                    break;
                }
            }

            ra.Children.Add(tbl);

            RenderEmpty re = new RenderEmpty();
            re.Height = new Unit(3, UnitTypeEnum.Millimeter);
            ra.Children.Add(re);

            return ra;
        }

        /// <summary>
        /// Remaining teams times LineHeight plus one header line: ranks 3 and lastindex 1 give 4 *
        /// 2 + 4 = 12.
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
