/*
 * Prints two kinds of press list block. PresslistHorizontalJumpHeaderBlock prints the round
 * heading and a three-row column title table for horizontal jumps, with attempt labels chosen from
 * the round's number of tries. PresslistRelayRunContentBlock prints the top-ranked relay teams of
 * one heat group. Each team gets a summary row with rank, name, nation, club and result or state,
 * followed by rows listing its members two per row. Like the jump content block, the relay block
 * keeps its place in lastindex across calls to getContentWithHeight and reports the remaining
 * height through Height.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using norririo.competition;
using norririo.Printing;
using norririo.Sorter;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using norririo.resources.Printing;

namespace norririo.Printing.Startlist
{
    public class PresslistHorizontalJumpHeaderBlock : norririo.resources.Printing.PrintBlock
    {
        /// <summary>
        /// Round supplying the entries, the number of tries and the heading data; set in the
        /// constructor.
        /// </summary>
        public Round round { get; set; }

        public PresslistHorizontalJumpHeaderBlock(Round round)
            : base()
        {
            this.round = round;
            this.Type = resources.Printing.PrintBlockType.Header;

            // GenericRun events print landscape and every other event type prints portrait.
            if (this.round.Event.Type == EventType.GenericRun)
            {
                this.Landscape = true;
            }
            else
            {
                this.Landscape = false;
            }
        }

        public override C1.C1Preview.RenderArea getContentWithHeight(double height)
        {
            C1.C1Preview.RenderArea ra = new C1.C1Preview.RenderArea();

            // No entries means an empty header: neither the round heading nor the column titles
            // are printed.
            if (this.round.SingleEntries.Count == 0)
            {
                return ra;
            }

            // The round title comes from HeaderFooterHelper instead of being assembled line by
            // line as in the relay header.
            ra.Children.Add(HeaderFooterHelper.getRoundHeaderNoWindNoCount(this.round, null, true));

            C1.C1Preview.RenderTable rtTop = new C1.C1Preview.RenderTable(3, 8);
            rtTop.Name = "rttop";

            // Widths are a narrow rank column followed by nine equal columns, the same as
            // PresslistHorizontalJumpContentBlock, so each title sits over its value.
            rtTop.Cols[0].Width = new C1.C1Preview.Unit(1, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtTop.Cols[1].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtTop.Cols[2].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtTop.Cols[3].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtTop.Cols[4].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtTop.Cols[5].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtTop.Cols[6].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtTop.Cols[7].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtTop.Cols[8].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtTop.Cols[9].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.CharacterWidth);

            rtTop.Rows[0].Style.Borders.All = new C1.C1Preview.LineDef(Colors.Black);
            rtTop.Rows[1].Style.Borders.All = new C1.C1Preview.LineDef(Colors.Black);
            rtTop.Rows[2].Style.Borders.All = new C1.C1Preview.LineDef(Colors.Black);

            // Row 0 shows the athlete count of the whole round, not of one heat group, spanning
            // five columns.
            rtTop.Cells[0, 0].Area.Children.Add(new C1.C1Preview.RenderText("Athletes: " + this.round.SingleEntries.Count, boldFont));
            rtTop.Cells[0, 0].SpanCols = 5;
            // Row 1 titles each entry's summary row: Name and Club each span two columns, Result
            // sits in column 8 and Wind in column 9, each with its own border.
            rtTop.Cells[1, 0].Area.Children.Add(new C1.C1Preview.RenderText("Rk.", boldFont, C1.C1Preview.AlignHorzEnum.Center));
            rtTop.Cells[1, 1].Area.Children.Add(new C1.C1Preview.RenderText("Bib", boldFont, C1.C1Preview.AlignHorzEnum.Center));
            rtTop.Cells[1, 2].Area.Children.Add(new C1.C1Preview.RenderText("Name", boldFont));
            rtTop.Cells[1, 2].SpanCols = 2;
            rtTop.Cells[1, 4].Area.Children.Add(new C1.C1Preview.RenderText("Year", boldFont, C1.C1Preview.AlignHorzEnum.Center));
            rtTop.Cells[1, 5].Area.Children.Add(new C1.C1Preview.RenderText("Nat.", boldFont, C1.C1Preview.AlignHorzEnum.Center));
            rtTop.Cells[1, 6].Area.Children.Add(new C1.C1Preview.RenderText("Club", boldFont));
            rtTop.Cells[1, 6].SpanCols = 2;

            //ResultTh --> result
            rtTop.Cells[1, 8].Area.Children.Add(new C1.C1Preview.RenderText("Result", boldFont, C1.C1Preview.AlignHorzEnum.Center));
            rtTop.Cells[1, 8].Style.Borders.All = new C1.C1Preview.LineDef(Colors.Black);
            //ResultTh --> wind
            rtTop.Cells[1, 9].Area.Children.Add(new C1.C1Preview.RenderText("Wind", boldFont, C1.C1Preview.AlignHorzEnum.Center));
            rtTop.Cells[1, 9].Style.Borders.All = new C1.C1Preview.LineDef(Colors.Black);

            // Row 2 titles the attempt row: V1 to V3 fill columns 1 to 3, matching the content
            // block, which writes attempt j into column j+1.
            rtTop.Cells[2, 1].Area.Children.Add(new C1.C1Preview.RenderText("- V1 -", boldFont, C1.C1Preview.AlignHorzEnum.Center));
            rtTop.Cells[2, 1].Style.Borders.All = new C1.C1Preview.LineDef(Colors.Black);
            rtTop.Cells[2, 2].Area.Children.Add(new C1.C1Preview.RenderText("- V2 -", boldFont, C1.C1Preview.AlignHorzEnum.Center));
            rtTop.Cells[2, 2].Style.Borders.All = new C1.C1Preview.LineDef(Colors.Black);
            rtTop.Cells[2, 3].Area.Children.Add(new C1.C1Preview.RenderText("- V3 -", boldFont, C1.C1Preview.AlignHorzEnum.Center));
            rtTop.Cells[2, 3].Style.Borders.All = new C1.C1Preview.LineDef(Colors.Black);
            // Four tries adds V4 and six tries adds V4 to V6; any other count, including 5, shows
            // only the three default labels.
            if (this.round.Tries == 4)
            {
                rtTop.Cells[2, 4].Area.Children.Add(new C1.C1Preview.RenderText("- V4 -", boldFont, C1.C1Preview.AlignHorzEnum.Center));
                rtTop.Cells[2, 4].Style.Borders.All = new C1.C1Preview.LineDef(Colors.Black);
            }
            else if (this.round.Tries == 6)
            {
                rtTop.Cells[2, 4].Area.Children.Add(new C1.C1Preview.RenderText("- V4 -", boldFont, C1.C1Preview.AlignHorzEnum.Center));
                rtTop.Cells[2, 5].Area.Children.Add(new C1.C1Preview.RenderText("- V5 -", boldFont, C1.C1Preview.AlignHorzEnum.Center));
                rtTop.Cells[2, 6].Area.Children.Add(new C1.C1Preview.RenderText("- V6 -", boldFont, C1.C1Preview.AlignHorzEnum.Center));
                rtTop.Cells[2, 4].Style.Borders.All = new C1.C1Preview.LineDef(Colors.Black); rtTop.Cells[2, 5].Style.Borders.All = new C1.C1Preview.LineDef(Colors.Black); rtTop.Cells[2, 6].Style.Borders.All = new C1.C1Preview.LineDef(Colors.Black);
            }

         

            ra.Children.Add(rtTop);

            // The header is never split across pages.
            ra.SplitVertBehavior = C1.C1Preview.SplitBehaviorEnum.Never;

            return ra;
        }


        /// <summary>
        /// Fixed height of 15, also when an empty area is returned.
        /// </summary>
        public override double Height()
        {
            return 15;
        }
    }

    /// <summary>
    /// Pages through the first ranks teams of a heat group, sorted the same way as the jump block,
    /// with column widths that match PresslistRelayRunHeaderBlock.
    /// </summary>
    public class PresslistRelayRunContentBlock : norririo.resources.Printing.PrintBlock
    {
        public HeatGroup heatgroup { get; set; }
        /// <summary>
        /// Private sorted copy of the group's entries, so the group's own order stays as it was.
        /// </summary>
        List<SingleEntry> orderedEntries;
        int ranks;
        /// <summary>
        /// Next team to print; it persists between render calls and drives Height.
        /// </summary>
        public int lastindex { get; set; }

        public PresslistRelayRunContentBlock(HeatGroup hg, int ranks = 3)
            : base()
        {
            this.heatgroup = hg;
            this.LineHeight = 4;
            this.Type = resources.Printing.PrintBlockType.Content;
            this.ranks = ranks;

            // Group ranks are calculated before the copy is sorted; the summary row prints
            // GrouprankObj.RankValue.
            hg.CalculateHeatGroupRanks();

            //sort by rank
            this.orderedEntries = this.heatgroup.Entries.ToList<SingleEntry>();
            this.orderedEntries.Sort(new EntrySorter(norririo.competition.RankType.RoundRank));

            // Caps ranks at the entry count so indexing stays in range: 5 entries with ranks 3
            // keeps 3, and 2 entries lowers it to 2.
            if (this.ranks > this.orderedEntries.Count)
            {
                this.ranks = this.orderedEntries.Count;
            }

            this.lastindex = 0;

        }

        public override C1.C1Preview.RenderArea getContentWithHeight(double height)
        {
            double currentHeight = 0;

            C1.C1Preview.RenderArea ra = new C1.C1Preview.RenderArea();

            C1.C1Preview.RenderTable rtData = new C1.C1Preview.RenderTable();
            rtData.Cols[0].Width = new C1.C1Preview.Unit(1, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtData.Cols[1].Width = new C1.C1Preview.Unit(1, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtData.Cols[2].Width = new C1.C1Preview.Unit(6, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtData.Cols[3].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtData.Cols[4].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtData.Cols[5].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtData.Cols[6].Width = new C1.C1Preview.Unit(6, C1.C1Preview.UnitTypeEnum.CharacterWidth);

            // Borders on columns 6 and 7 frame the result area in every row.
            rtData.Cols[6].Style.Borders.All = new C1.C1Preview.LineDef(Colors.Black);
            rtData.Cols[7].Style.Borders.All = new C1.C1Preview.LineDef(Colors.Black);

            rtData.Name = "rtData";


            rtData.Rows[0].Style.Borders.All = new C1.C1Preview.LineDef(Colors.Black);
            rtData.BreakAfter = C1.C1Preview.BreakEnum.None;

            //set heatgroup index in header 2/4
            rtData.Cells[0, 0].SpanCols = 5;
            // The title row shows the run number out of the total, spanning five columns, plus a
            // Wind label in column 6.
            rtData.Cells[0, 0].Area.Children.Add(new C1.C1Preview.RenderText("Run " + heatgroup.HeatNr + " of " + heatgroup.Round.HeatGroups.Count, boldFont));

            //set Wind
            rtData.Cells[0, 6].Area.Children.Add(new C1.C1Preview.RenderText("Wind:", boldFont));
            currentHeight += LineHeight;

            int count = 1;
          
            // Each team uses a summary row plus member rows but adds only one LineHeight;
            // lastindex moves before the height test, so the team that reaches the limit is still
            // printed and the next call resumes after it.
            for (int i = this.lastindex; i < this.ranks; i++)
            {
                rtData.Rows[count].Style.Borders.All = new C1.C1Preview.LineDef(Colors.Black);

                rtData.Cells[count, 0].Area.Children.Add(new C1.C1Preview.RenderText(this.orderedEntries[i].GrouprankObj.RankValue.ToString(), boldFont, C1.C1Preview.AlignHorzEnum.Center));

                //description
                rtData.Cells[count, 1].Area.Children.Add(new C1.C1Preview.RenderText(this.orderedEntries[i].Competitor.Name, boldFont));
                rtData.Cells[count, 1].SpanCols = 2;

                //nation
                rtData.Cells[count, 4].Area.Children.Add(new C1.C1Preview.RenderText(this.orderedEntries[i].Competitor.Nation, defaultfont, C1.C1Preview.AlignHorzEnum.Center));

                //club
                rtData.Cells[count, 5].Area.Children.Add(new C1.C1Preview.RenderText(this.orderedEntries[i].Competitor.Club.Name, defaultfont));
                
                // Teams in state Set show their best result followed by the qualification value;
                // any other state prints the state's name in place of a result.
                if (this.orderedEntries[i].State == EntryState.Set)
                {
                    rtData.Cells[count, 6].Area.Children.Add(new C1.C1Preview.RenderText(this.orderedEntries[i].Best.PrintString(true, false) + "  " + this.orderedEntries[i].QualificationObj.QualificationValue, defaultfont));
                }
                else
                {
                    rtData.Cells[count, 6].Area.Children.Add(new C1.C1Preview.RenderText(this.orderedEntries[i].State.ToString(), defaultfont));
                }
                count++;

                // j numbers the members from 1 and j2 picks the start column. With four members, 1
                // goes in column 1 and 2 in column 4 on one row; j reaching 3 moves to the next
                // row, where 3 goes in column 1 and 4 in column 4. Each spans three columns.
                int j = 1;
                int j2 = j;
                foreach (RelayMember rm in this.orderedEntries[i].RelayMembers)
                {
                    string linedesc = j + ": " + rm.Competitor.Bib + ", " + rm.Competitor.Name + " (" + rm.Competitor.Yob + ")";
                    rtData.Cells[count, j2].Area.Children.Add(new C1.C1Preview.RenderText(linedesc));
                    rtData.Cells[count, j2].SpanCols = 3;          
                 
                    j++;
                    j2 = 4;
                    if (j == 3)
                    {
                        j2 = 1;
                        count++;
                    }
                }
              

                // The row advance after the loop puts the next team's summary row below the last
                // member row.
                currentHeight += LineHeight;
                count++;

                this.lastindex++;

                if (currentHeight >= height)
                {
                    break;
                }
            }
            ra.Children.Add(rtData);
                     
            // A 3 mm spacer after the table separates this group from the following block.
            C1.C1Preview.RenderEmpty re = new C1.C1Preview.RenderEmpty();
            re.Height = new C1.C1Preview.Unit(3, C1.C1Preview.UnitTypeEnum.Millimeter);
            ra.Children.Add(re);

            return ra;
        }


        /// <summary>
        /// Returns 0 when all capped teams are printed; otherwise one title line plus one
        /// LineHeight per remaining team, so ranks 3 and lastindex 0 give 4 + 3 × 4 = 16.
        /// </summary>
        public override double Height()
        {
            if (lastindex >= ranks)
            {
                return 0;
            }
            //Header
            double ownHeight = LineHeight;

            //one line per remaining entry
            ownHeight += (ranks - lastindex) * LineHeight;

            return ownHeight;
        }
    }
}
