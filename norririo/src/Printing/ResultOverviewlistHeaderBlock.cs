/*
 * Builds a club heading for a result overview: a single-line header with the club name and an
 * empty second text, then 4 cm of blank space. The heading is kept in one piece on the page.
 */
using C1.C1Preview;
using norririo.competition.Helper;
using norririo.resources.Printing;

namespace norririo.Printing
{
    public class ResultOverviewlistHeaderBlock : PrintBlock
    {
        public ResultOverviewlistHeaderBlock(competition.Club club)
        {
            Club = club;
            Type = PrintBlockType.Content;
        }

        public competition.Club Club { get; set; }

        public override RenderArea getContentWithHeight(double height)
        {
            RenderArea result = new RenderArea();
            result.Children.Add(HeaderFooterHelper.getSingleLineHeader(Club.Name, ""));
            RenderEmpty space = new RenderEmpty(new Unit(4, UnitTypeEnum.Cm));
            result.Children.Add(space);
            result.SplitVertBehavior = SplitBehaviorEnum.Never;
            return result;
        }

        public override double Height()
        {
            // Fixed at 15 whatever the club or the space offered.
            return 15.0;
        }
    }
}
