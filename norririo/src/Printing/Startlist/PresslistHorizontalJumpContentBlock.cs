/*
 * Prints the top-ranked entries of one heat group for a horizontal jump press list, using three
 * table rows per entry. The first is a summary row with rank, bib, name, year, nation, club, best
 * result and its wind. The second holds every attempt, and the third holds each attempt's wind.
 * The constructor ranks and sorts the group once and caps how many entries are printed. Rendering
 * then walks the sorted list from lastindex, so repeated calls to getContentWithHeight continue
 * where the previous page stopped, and Height reports what is still left.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using norririo.resources.Printing;
using norririo.competition;
using norririo.Sorter;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;
using System.Windows.Media;
using norririo.Converter;

namespace norririo.Printing.Startlist
{
    public class PresslistHorizontalJumpContentBlock : norririo.resources.Printing.PrintBlock
    {
        public HeatGroup heatgroup { get; set; }
        /// <summary>
        /// Private copy of the heat group's entries in print order; ToList makes a new list, so
        /// sorting it leaves the group's own collection in its order.
        /// </summary>
        List<SingleEntry> orderedEntries;
        /// <summary>
        /// Number of entries to print, never more than the group holds once the constructor has
        /// clamped it.
        /// </summary>
        int ranks;
        /// <summary>
        /// Index of the next entry to print; getContentWithHeight advances it and Height reads it,
        /// so it carries paging state between calls.
        /// </summary>
        public int lastindex { get; set; }

        public PresslistHorizontalJumpContentBlock(HeatGroup hg, int ranks = 3)
            : base()
        {
            this.heatgroup = hg;
            this.LineHeight = 4;
            this.ranks = ranks;            
            this.Type = resources.Printing.PrintBlockType.Content;

            // Group ranks are calculated before the entries are copied and sorted; the summary row
            // later prints each entry's Grouprank.
            hg.CalculateHeatGroupRanks();

            //sort by rank
            this.orderedEntries = this.heatgroup.Entries.ToList<SingleEntry>();
            this.orderedEntries.Sort(new EntrySorter(norririo.competition.RankType.RoundRank));

            // Clamps the requested count: with the default 3 and a group of 2 entries, ranks
            // becomes 2, so the loop never indexes past the list.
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

            // Ten column widths, a narrow rank column followed by nine equal ones, mirror
            // PresslistHorizontalJumpHeaderBlock so each title sits over its value.
            C1.C1Preview.RenderTable rtData = new C1.C1Preview.RenderTable();
            rtData.Cols[0].Width = new C1.C1Preview.Unit(1, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtData.Cols[1].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtData.Cols[2].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtData.Cols[3].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtData.Cols[4].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtData.Cols[5].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtData.Cols[6].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtData.Cols[7].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtData.Cols[8].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.CharacterWidth);
            rtData.Cols[9].Width = new C1.C1Preview.Unit(1.5, C1.C1Preview.UnitTypeEnum.CharacterWidth);

            rtData.Name = "rtData";


            rtData.Rows[0].Style.Borders.All = new C1.C1Preview.LineDef(Colors.Black);
            rtData.BreakAfter = C1.C1Preview.BreakEnum.None;

            //set heatgroup index in header 1/3
            rtData.Cells[0, 0].SpanCols = 5;
            rtData.Cells[0, 0].Area.Children.Add(new C1.C1Preview.RenderText("Group " + heatgroup.HeatNr + " of " + heatgroup.Round.HeatGroups.Count, boldFont));

            // The group title row counts as one LineHeight against the available height.
            currentHeight += LineHeight;


            int count = 1;
            
            // Each pass writes three rows (count, count+1, count+2) but adds only one LineHeight,
            // and lastindex is advanced before the height test, so the entry that reaches the
            // limit is still printed. With LineHeight 4 and height 12: title 4, first entry 8,
            // second 12, the loop stops with two entries printed and lastindex 2 for the next
            // call.
            for (int i = lastindex; i < ranks; i++)
            {
                rtData.Rows[count].Style.Borders.All = new C1.C1Preview.LineDef(Colors.Black);

                rtData.Cells[count, 0].Area.Children.Add(new C1.C1Preview.RenderText(orderedEntries[i].Grouprank.ToString(), boldFont, C1.C1Preview.AlignHorzEnum.Center));
                rtData.Cells[count, 1].Area.Children.Add(new C1.C1Preview.RenderText(this.orderedEntries[i].Competitor.Bib, boldFont, C1.C1Preview.AlignHorzEnum.Center));

                //description
                rtData.Cells[count, 2].Area.Children.Add(new C1.C1Preview.RenderText(this.orderedEntries[i].Competitor.Name, boldFont));
                rtData.Cells[count, 2].SpanCols = 2;

                //year of birth and nation
                rtData.Cells[count, 4].Area.Children.Add(new C1.C1Preview.RenderText(this.orderedEntries[i].Competitor.Yob.ToString(), defaultfont, C1.C1Preview.AlignHorzEnum.Center));
                rtData.Cells[count, 5].Area.Children.Add(new C1.C1Preview.RenderText(this.orderedEntries[i].Competitor.Nation, defaultfont, C1.C1Preview.AlignHorzEnum.Center));

                //club
                rtData.Cells[count, 6].Area.Children.Add(new C1.C1Preview.RenderText(this.orderedEntries[i].Competitor.Club.Name, defaultfont));
                rtData.Cells[count, 6].SpanCols = 2;

                //result
                rtData.Cells[count, 8].Area.Children.Add(new C1.C1Preview.RenderText(this.orderedEntries[i].Best.PrintString(true, false), boldFont, C1.C1Preview.AlignHorzEnum.Center));
                //wind
                ResultValueWindConverter rc = new ResultValueWindConverter();
                string windstring = (string)rc.Convert(this.orderedEntries[i].Best, typeof(string), null, null);
                rtData.Cells[count, 9].Area.Children.Add(new C1.C1Preview.RenderText(windstring, boldFont, C1.C1Preview.AlignHorzEnum.Center));

                count++;

                // Attempt j goes in column j+1, under the header's V labels; every attempt whose
                // value equals the best value is underlined, so a best that occurs twice is
                // underlined both times.
                for (int j = 0; j < this.orderedEntries[i].Results.Count; j++)
                {
                    if (this.orderedEntries[i].Results[j].Value == this.orderedEntries[i].Best.Value)
                    {
                        rtData.Cells[count, j + 1].Area.Children.Add(new C1.C1Preview.RenderText(this.orderedEntries[i].Results[j].PrintString(false, false), defaultunderlinedfont, C1.C1Preview.AlignHorzEnum.Center));
                    }
                    else
                    {
                        rtData.Cells[count, j + 1].Area.Children.Add(new C1.C1Preview.RenderText(this.orderedEntries[i].Results[j].PrintString(false, false), defaultfont, C1.C1Preview.AlignHorzEnum.Center));
                    }
                }

                count++;

                for (int j = 0; j < this.orderedEntries[i].Results.Count; j++)
                {
                    // Only attempts with a value of zero or more get a wind entry; the other
                    // attempts leave their wind cell empty.
                    if (this.orderedEntries[i].Results[j].Value >= 0)
                    {
                        windstring = (string)rc.Convert(this.orderedEntries[i].Results[j], typeof(string), null, null);

                        rtData.Cells[count, j + 1].Area.Children.Add(new C1.C1Preview.RenderText(windstring, defaultfont, C1.C1Preview.AlignHorzEnum.Center));
                    }
                }


                currentHeight += LineHeight;
                count++;

                lastindex++;

                if (currentHeight >= height)
                {
                    break;
                }
            }
            ra.Children.Add(rtData);

            // A 3 mm empty spacer follows the table to separate this group from the next block.
            C1.C1Preview.RenderEmpty re = new C1.C1Preview.RenderEmpty();
            re.Height = new C1.C1Preview.Unit(3, C1.C1Preview.UnitTypeEnum.Millimeter);
            ra.Children.Add(re);

            return ra;
        }

       

        /// <summary>
        /// Returns 0 once every capped entry is printed; otherwise one title line plus one
        /// LineHeight per remaining entry, so ranks 3 and lastindex 1 give 4 + 2 × 4 = 12.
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
