using System.Drawing;
using C1.C1Preview;
using Colors = System.Windows.Media.Colors;

namespace norririo.resources.Printing
{
    /// <summary>
    /// One piece of a printed list. The Printmanager lays the blocks out page by page: Height()
    /// is what the block still needs (in mm, the document unit), getContentWithHeight hands out as
    /// much as fits into the height given and remembers where to go on; a block whose Height() is
    /// 0 or whose IsFinished() is true is done. Headers are repeated on a following page with
    /// Continue set and a height of 1.
    /// </summary>
    public abstract class PrintBlock
    {
        #region Fonts and metrics
        public static Font defaultfont = new Font(FontFamily.GenericSansSerif, 10f);
        public static Font boldFont = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold);
        public static Font boldFont10 = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold);
        public static Font defaultfont9 = new Font(FontFamily.GenericSansSerif, 9f);
        public static Font boldFont9 = new Font(FontFamily.GenericSansSerif, 9f, FontStyle.Bold);
        public static Font smallerFont = new Font(FontFamily.GenericSansSerif, 8f);
        public static Font smallerBoldFont = new Font(FontFamily.GenericSansSerif, 8f, FontStyle.Bold);
        public static Font bigFont = new Font(FontFamily.GenericSansSerif, 14f);
        public static Font bigBoldFont = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold);
        public static Font defaultunderlinedfont = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Underline);
        public static Font defaultstrikeoutfont = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Strikeout);
        /// <summary>Font of the " " spacer rows between entries.</summary>
        public static Font spaceFont = new Font(FontFamily.GenericSansSerif, 4f);
        /// <summary>Font of the blank line that opens a header.</summary>
        public static Font lineWithSpaceFont = new Font(FontFamily.GenericSansSerif, 6f);

        public static LineDef thinLine = new LineDef(new Unit(3, UnitTypeEnum.Point), Colors.Black);

        /// <summary>Height of one list line in mm (a 10 pt line).</summary>
        public static double normalLineHeight = 4;
        /// <summary>Row height in mm of protocol sheets that are written on by hand.</summary>
        public static double normalProtocolLineHeight = 8;
        public static double normalProtocolAthleteLineHeight = 10;
        /// <summary>Extra height in mm of a relay line for its members (two rows of small text).</summary>
        public static double relayLineBlockHeight = 7;
        /// <summary>Gap in mm after a list before the next one.</summary>
        public static double EmptyBlockAfterContentHeight = 5;
        public static Unit normalHeaderHeight = new Unit(6, UnitTypeEnum.Mm);
        public static Offsets normalLineOffset = new Offsets(new Unit(0, UnitTypeEnum.Mm), new Unit(0.5, UnitTypeEnum.Mm), new Unit(0, UnitTypeEnum.Mm), new Unit(0.5, UnitTypeEnum.Mm));
        public static Offsets normalLineOffsetWithTopSpace = new Offsets(new Unit(0, UnitTypeEnum.Mm), new Unit(2, UnitTypeEnum.Mm), new Unit(0, UnitTypeEnum.Mm), new Unit(0.5, UnitTypeEnum.Mm));
        /// <summary>Keeps the text of the last grid column off the right edge.</summary>
        public static Offsets lastColRightOffset = new Offsets(new Unit(0, UnitTypeEnum.Mm), new Unit(0, UnitTypeEnum.Mm), new Unit(2, UnitTypeEnum.Mm), new Unit(0, UnitTypeEnum.Mm));

        /// <summary>The title row of a list: a thin line above and below.</summary>
        public static void SetBorderLinings(TableVector vector)
        {
            vector.Style.Borders.Top = thinLine;
            vector.Style.Borders.Bottom = thinLine;
        }
        #endregion

        public PrintBlock()
        {
            LineHeight = normalLineHeight;
            // Header is 0; a block that names no type is content.
            Type = PrintBlockType.Content;
        }

        public string Name { get; set; }
        public PrintBlockType Type { get; set; }
        public double LineHeight { get; set; }

        /// <summary>Set by the Printmanager when the block goes on on a following page.</summary>
        public bool Continue { get; set; }

        /// <summary>A document holding a landscape block is printed landscape.</summary>
        public bool Landscape { get; set; }

        /// <summary>Set by a block that gave back nothing so its header moves with it to the next page.</summary>
        public bool RemoveLastHeader { get; set; }

        /// <summary>Move the block to a new page rather than split it, if it fits on one.</summary>
        public bool TryKeepBlock { get; set; }

        /// <summary>The height in mm the block still needs; 0 when all is printed.</summary>
        public abstract double Height();

        public virtual RenderObject getContentBlock()
        {
            return null;
        }

        public virtual RenderArea getContentWithHeight(double height)
        {
            RenderArea area = new RenderArea();
            RenderObject content = getContentBlock();
            if (content != null)
                area.Children.Add(content);
            return area;
        }

        /// <summary>height is what is left on the page, availableHeight what a fresh page holds.</summary>
        public virtual RenderArea getContentWithHeight(double height, double availableHeight)
        {
            return getContentWithHeight(height);
        }

        public virtual RenderObject GetCurrentLine()
        {
            return null;
        }

        public virtual bool IsFinished()
        {
            return Height() <= 0;
        }

        /// <summary>Whether the Printmanager repeats the block above its content on following pages.</summary>
        internal bool IsHeader => Type == PrintBlockType.Header || Type == PrintBlockType.SubHeader;
    }
}
