/*
 * Prints a club's team entries, with a header block that shows the club name. The content block
 * flattens all of the club's team multi-entries into one list. For each entry it writes the team
 * name, the event with its classes, one line per relay member and a blank spacer line. Pagination
 * works through lastindex: each getContentWithHeight call resumes at the stored entry, and Height
 * estimates the space the remaining entries need.
 */
using C1.C1Preview;
using norririo.competition;
using norririo.resources.Printing;
using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources.Enums;
using Dradetra.Athletics.Enums;

namespace norririo.Printing.Startlist
{
    public class TeamEntrylistSingleContentBlock : PrintBlock
    {

        public TeamEntrylistSingleContentBlock(Club club, CompetitorSorting cs)
        {
            Club = club;
            this.CompetitorSorting = cs;
            lastindex = 0;
            // Flattened once into a new list in team order, so teams added to the club later are
            // not included.
            TeamEntries = club.getTeams().SelectMany(t => t.MultiEntries).ToList();
            // A fixed line height of 3 is used here instead of the shared normalLineHeight.
            LineHeight = 3;
            Type = PrintBlockType.Content;
        }

        public Club Club { get; set; }
        public int lastindex { get; set; }

        public List<MultiEntry> TeamEntries { get; set; }

        public CompetitorSorting CompetitorSorting { get; set; }

        public override RenderArea getContentWithHeight(double height, double availableHeight)
        {
            double heightUsed = 0;
            RenderArea a = new RenderArea();

            RenderTable rt = new RenderTable();
            rt.Width = new Unit(9, UnitTypeEnum.Centimeter);
            rt.Cols[0].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt.Cols[1].Width = new Unit(10, UnitTypeEnum.Centimeter);
            rt.Cols[2].Width = new Unit(1.5, UnitTypeEnum.Centimeter);
            rt.Name = "rtData";
            rt.BreakAfter = BreakEnum.None;

            int row = 0;
            for (int i = lastindex; i < TeamEntries.Count; i++)
            {
                
                double spaceLeftOnPage = height - heightUsed;
                double entrylineneeded = TeamEntries[i].RelayMembers.Count() * LineHeight;
                // Stops only when the entry's member lines don't fit and the remaining space is
                // also below availableHeight; in any other case the entry is placed even if it
                // runs past height.
                if (spaceLeftOnPage < entrylineneeded && spaceLeftOnPage < availableHeight)
                    break;
                
                rt.Cells[row, 0].RenderObject = new RenderText(TeamEntries[i].Competitor.Name, boldFont, AlignHorzEnum.Left);
                rt.Cells[row, 0].SpanCols = 2;
                row++;
                rt.Cells[row, 0].RenderObject = new RenderText(TeamEntries[i].Round.Event.Name + " (" + TeamEntries[i].Round.Event.getClassesString(false, false, true) + ")", boldFont, AlignHorzEnum.Left);
                rt.Cells[row, 0].SpanCols = 2;
                row++;

                List<RelayMember> rms = TeamEntries[i].RelayMembers.ToList();
                switch (CompetitorSorting)
                {
                    case CompetitorSorting.Bib:
                        // Ordering by the boolean puts non-female members first, because false
                        // sorts before true, then sorts each group by bib or name. Any other
                        // sorting value keeps the stored member order.
                        rms = rms.OrderBy(rm => rm.Competitor.Gender == Gender.Female).ThenBy(rm => rm.Competitor.NumericBib).ToList();
                        break;
                    case CompetitorSorting.Name:
                        rms = rms.OrderBy(rm => rm.Competitor.Gender == Gender.Female).ThenBy(rm => rm.Competitor.Name).ToList();
                        break;
                }

                foreach (RelayMember rm in rms)
                {
                    rt.Cells[row, 0].RenderObject = PrintHelper.getCompetitorBib(rm.Competitor);
                    rt.Cells[row, 1].RenderObject = new RenderText(rm.Competitor.Name, defaultfont, AlignHorzEnum.Left);
                    // The year of birth is printed only when it is positive, so an unknown year
                    // leaves the cell empty.
                    if (rm.Competitor.Yob > 0)
                        rt.Cells[row, 2].RenderObject = new RenderText(rm.Competitor.Yob.ToString(), defaultfont, AlignHorzEnum.Center);
                    row++;
                }
                // A blank row separates this entry from the next one.
                rt.Cells[row, 0].RenderObject = new RenderText(" ", spaceFont, AlignHorzEnum.Center);
                row++;

                // Only member lines are counted, not the two heading rows or the spacer, so the
                // table can take more space than heightUsed shows.
                heightUsed += (TeamEntries[i].RelayMembers.Count() * LineHeight);
                lastindex++;
                if (heightUsed >= height)
                    break;
            }
            a.Children.Add(rt);
            RenderEmpty empty = new RenderEmpty();
            empty.Height = new Unit(3, UnitTypeEnum.Millimiter);
            a.Children.Add(empty);
            return a;
        }


        public override double Height()
        {
            if (lastindex >= TeamEntries.Count)
                return 0;
            double height = 0;
            for (int i = lastindex; i < TeamEntries.Count; i++)
            {
                // Uses the same member-line estimate; with 4 and 3 members left and LineHeight 3
                // it returns 21.
                height += (TeamEntries[i].RelayMembers.Count) * LineHeight;
            }
            return height;
        }
    }

    /// <summary>
    /// Header for the club's team list: a single-line header with the club name, followed by a 4 mm
    /// gap.
    /// </summary>
    public class TeamEntrylistSingleHeaderBlock : PrintBlock
    {

        public TeamEntrylistSingleHeaderBlock(Club club)
        {
            Club = club;
            Type = PrintBlockType.Header;
        }

        public Club Club { get; set; }

        public override RenderArea getContentWithHeight(double height)
        {
            RenderArea a = new RenderArea();

            a.Children.Add(HeaderFooterHelper.getSingleLineHeader(Club.Name, ""));
            RenderEmpty re = new RenderEmpty(new Unit(4, UnitTypeEnum.Millimiter));
            a.Children.Add(re);
            a.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
            return a;
        }

        public override double Height()
        {
            // Returns a constant 15 rather than measuring the rendered header.
            return 15;
        }
    }
}
