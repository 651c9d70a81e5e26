/*
 * Produces the header above a team entry list: a single-line header naming the team entry's
 * competitor when built from a team entry, otherwise the club, followed by a 4 mm gap, and the
 * whole area is never split vertically.
 */
using C1.C1Preview;
using norririo.competition;
using norririo.resources.Printing;

namespace norririo.Printing.TeamEntrylist
{
    public class TeamEntrylistSingleHeaderBlock : BlockbasedPrintBlock
    {
        public TeamEntrylistSingleHeaderBlock(Club club)
        {
            this.Club = club;
            this.Type = PrintBlockType.Header;
        }

        public TeamEntrylistSingleHeaderBlock(MultiEntry teamEntry)
        {
            this.TeamEntry = teamEntry;
            this.Club = teamEntry?.Club;
            this.Type = PrintBlockType.Header;
        }

        public Club Club { get; set; }
        public MultiEntry TeamEntry { get; set; }

        public override RenderObject getContentBlock()
        {
            RenderArea retValue = new RenderArea();

            // Once TeamEntry is set, its competitor name is used even when that name is null; the
            // club name is used only for club-based headers.
            RenderArea firstLine = HeaderFooterHelper.getSingleLineHeader(TeamEntry != null ? TeamEntry.Competitor?.Name : Club?.Name, "");
            retValue.Children.Add(firstLine);

            RenderEmpty separator = new RenderEmpty(new Unit(4, UnitTypeEnum.Mm));
            retValue.Children.Add(separator);

            retValue.SplitVertBehavior = SplitBehaviorEnum.Never;

            return retValue;
        }
    }
}
