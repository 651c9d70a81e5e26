using C1.C1Preview;

namespace norririo.resources.Printing
{
    /// <summary>
    /// Prints nothing; it tells the page layout to forget the headings printed so far, so they
    /// are not repeated when the next list goes on on a new page: ClearHeader drops the Header
    /// blocks, ClearSubheader the SubHeader blocks.
    /// </summary>
    public class ControlPrintBlock : PrintBlock
    {
        public bool ClearHeader { get; set; }

        public bool ClearSubheader { get; set; }

        public override double Height()
        {
            return 0;
        }

        public override RenderArea getContentWithHeight(double height)
        {
            return new RenderArea();
        }
    }
}
