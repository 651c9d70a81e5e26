/*
 * Builds the page header for a club's result overview: a single-line header with the club name, a
 * 4 mm gap below it, and both kept together in one render area.
 */
using C1.C1Preview;
using norririo.competition;
using norririo.resources.Printing;

namespace norririo.Printing.ResultOverviewlist
{
    public class ResultOverviewlistHeaderBlock : BlockbasedPrintBlock
    {
        public ResultOverviewlistHeaderBlock(Club club)
        {
            Club = club;
            Type = PrintBlockType.Header;
        }

        public Club Club { get; set; }

        public override RenderObject getContentBlock()
        {
            RenderArea block = new RenderArea();

            block.Children.Add(HeaderFooterHelper.getSingleLineHeader(Club.Name, ""));

            RenderEmpty separator = new RenderEmpty(new Unit(4, UnitTypeEnum.Mm));
            block.Children.Add(separator);

            // Keeps the page breaker from separating the title line from the gap under it.
            block.SplitVertBehavior = SplitBehaviorEnum.Never;

            return block;
        }
    }
}
