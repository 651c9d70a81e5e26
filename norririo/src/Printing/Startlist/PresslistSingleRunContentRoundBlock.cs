/*
 * Prints the top-ranked single entries of a whole round as a bordered table, column for column
 * like the heat-group variant. The constructor calculates round ranks, sorts a copy of the round's
 * entries by round rank and caps the print count at the entry count. Successive
 * getContentWithHeight calls each resume at lastindex and advance it as rows are added. Height
 * shrinks by one line per printed entry until it returns 0.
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

    public class PresslistSingleRunContentRoundBlock : PrintBlock
    {
        public PresslistSingleRunContentRoundBlock(Round round, int ranks = 3)
        {
            this.round = round;
            // Round ranks are calculated before the round-rank sort and before Roundrank is
            // printed.
            round.CalculateRoundRanks();
            this.LineHeight = 4;
            this.Type = PrintBlockType.Content;
            this.ranks = ranks;

            // Sort the Entries of the Round
            this.orderedEntries = round.SingleEntries.ToList();
            this.orderedEntries.Sort(new EntrySorter(RankType.RoundRank));

            // Caps the print count, e.g. a default of 3 becomes 1 for a single-entry round.
            if (this.ranks > this.orderedEntries.Count)
            {
                this.ranks = this.orderedEntries.Count;
            }

            this.lastindex = 0;
        }

        public Round round { get; set; }

        public int lastindex { get; set; }

        private readonly List<SingleEntry> orderedEntries;

        private readonly int ranks;

        /// <summary>
        /// The rows filled, starting at table row 1, are the entries from lastindex to ranks. The
        /// row that meets or exceeds height is kept, so output can run one line over the budget.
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

            // Row 0 leaves its five-column span empty and only shows the wind label.
            tbl.Cells[0, 0].SpanCols = 5;
            tbl.Cells[0, 6].Area.Children.Add(new RenderText("Wind:", PrintBlock.boldFont));
            heightneeded += this.LineHeight;

            int tablerow = 1;

            for (int i = this.lastindex; i < this.ranks; ++i)
            {
                tbl.Rows[tablerow].Style.Borders.All = new LineDef(Colors.Black);
                tbl.Cells[tablerow, 0].Area.Children.Add(new RenderText(this.orderedEntries[i].Roundrank.ToString(), PrintBlock.boldFont, AlignHorzEnum.Center));
                tbl.Cells[tablerow, 1].Area.Children.Add(new RenderText(this.orderedEntries[i].Competitor.Bib, PrintBlock.boldFont, AlignHorzEnum.Center));
                tbl.Cells[tablerow, 2].Area.Children.Add(new RenderText(this.orderedEntries[i].Competitor.Name, PrintBlock.boldFont));

                tbl.Cells[tablerow, 3].Area.Children.Add(new RenderText(this.orderedEntries[i].Competitor.Yob.ToString(), PrintBlock.defaultfont, AlignHorzEnum.Center));
                tbl.Cells[tablerow, 4].Area.Children.Add(new RenderText(this.orderedEntries[i].Competitor.Nation, PrintBlock.defaultfont, AlignHorzEnum.Center));
                tbl.Cells[tablerow, 5].Area.Children.Add(new RenderText(this.orderedEntries[i].Competitor.Club.Name, PrintBlock.defaultfont));
                // Three cases for the result column: a Set entry shows its best mark plus the
                // qualification value, a None entry shows a localized text, and any other state
                // shows its enum name.
                if (this.orderedEntries[i].State == EntryState.Set)
                {
                    tbl.Cells[tablerow, 6].Area.Children.Add(new RenderText(this.orderedEntries[i].Best.PrintString(true, false) + "  " + this.orderedEntries[i].QualificationObj.QualificationValue, PrintBlock.defaultfont));
                }
                else if (this.orderedEntries[i].State == EntryState.None)
                {
                    tbl.Cells[tablerow, 6].Area.Children.Add(new RenderText(WPFLocalizeExtension.Extensions.LocExtension.GetLocalizedValue<string>("norririo.resources:printing:not_marked"), PrintBlock.defaultfont));
                }
                else
                {
                    tbl.Cells[tablerow, 6].Area.Children.Add(new RenderText(this.orderedEntries[i].State.ToString(), PrintBlock.defaultfont));
                }

                heightneeded += this.LineHeight;

                tablerow += 1;
                // lastindex is the state shared with Height and with the next call.
                this.lastindex++;

                if (heightneeded >= height)
                {
                    break;
                }
            }

            ra.Children.Add(tbl);

            RenderEmpty re = new RenderEmpty();
            // A 3 mm spacer follows the table.
            re.Height = new Unit(3, UnitTypeEnum.Millimeter);
            ra.Children.Add(re);

            return ra;
        }

        /// <summary>
        /// Returns 0 once lastindex reaches ranks. Otherwise it returns one LineHeight per
        /// unprinted entry plus one for the header row.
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
