using C1.C1Preview;

namespace norririo.resources.Printing
{
    /// <summary>
    /// A block that fills a page of its own: it starts on a fresh page, is built with
    /// multiplicator 1 and, if it is higher than the page, built again scaled down to fit; the
    /// next block starts on a new page.
    /// </summary>
    public abstract class FullpagePrintBlock : PrintBlock
    {
        private bool _printed;

        public abstract RenderObject getContentBlock(double multiplicator);

        public override RenderObject getContentBlock()
        {
            return getContentBlock(1.0);
        }

        /// <summary>More than any page holds until printed, so it always gets a page of its own.</summary>
        public override double Height()
        {
            return _printed ? 0 : double.MaxValue;
        }

        public override RenderArea getContentWithHeight(double height)
        {
            return getContentWithHeight(height, height);
        }

        public override RenderArea getContentWithHeight(double height, double availableHeight)
        {
            RenderObject content = getContentBlock(1.0);
            double needed = RenderMeasure.Height(content);
            if (needed > availableHeight && needed > 0)
                content = getContentBlock(availableHeight / needed);

            RenderArea area = new RenderArea();
            area.Children.Add(content);
            area.BreakAfter = BreakEnum.Page;
            _printed = true;
            return area;
        }

        public override bool IsFinished()
        {
            return _printed;
        }
    }
}
