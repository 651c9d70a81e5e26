using C1.C1Preview;

namespace norririo.resources.Printing
{
    /// <summary>
    /// Space between blocks, or a page break: Page, PageAfter and BottomOnly end the page after
    /// the block (no blank page is made for a break at the end or on an empty page), None, NoBreak
    /// and Line only leave EmptyHeight mm of space. Without arguments it is a page break.
    /// </summary>
    public class EmptyBlock : PrintBlock
    {
        private bool _printed;

        public EmptyBlock() : this(BreakEnum.Page, 0)
        {
        }

        public EmptyBlock(BreakEnum breakType = BreakEnum.None, double emptyHeight = 0)
        {
            BreakType = breakType;
            EmptyHeight = emptyHeight;
            Type = PrintBlockType.Empty;
        }

        public BreakEnum BreakType { get; set; }

        /// <summary>Height of the space in mm.</summary>
        public double EmptyHeight { get; set; }

        internal bool IsPageBreak => BreakType == BreakEnum.Page || BreakType == BreakEnum.PageAfter || BreakType == BreakEnum.BottomOnly;

        public override double Height()
        {
            return _printed ? 0 : EmptyHeight;
        }

        public override RenderArea getContentWithHeight(double height)
        {
            RenderArea area = new RenderArea();
            area.Children.Add(new RenderEmpty(new Unit(EmptyHeight, UnitTypeEnum.Mm)));
            area.BreakAfter = IsPageBreak ? BreakEnum.Page : BreakEnum.None;
            _printed = true;
            return area;
        }

        public override bool IsFinished()
        {
            return _printed;
        }
    }
}
