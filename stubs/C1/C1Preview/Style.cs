// Stand-in for ComponentOne C1.C1Preview (not served): Style, Borders, ImageAlign and the alignment enums,
// with the members and enum spellings the printing code uses.
using System.Windows.Media;

namespace C1.C1Preview
{
    public enum AlignHorzEnum { Left, Center, Right }
    public enum AlignVertEnum { Top, Center, Bottom }
    public enum ImageAlignHorzEnum { Left, Center, Right }
    public enum ImageAlignVertEnum { Top, Center, Bottom }
    public enum FlowAlignEnum { Start, BestFit, LeftWrap }
    public enum StackingRulesEnum { Vertical, Horizontal }
    public enum WordWrapMode { WordWrap, WithinWords }

    /// <summary>How an image sits in its object: alignment and five placement flags, kept as given.</summary>
    public struct ImageAlign
    {
        public ImageAlign(ImageAlignHorzEnum alignHorz, ImageAlignVertEnum alignVert, bool flag1, bool flag2, bool flag3, bool flag4, bool flag5)
        {
            AlignHorz = alignHorz;
            AlignVert = alignVert;
            Flags = new[] { flag1, flag2, flag3, flag4, flag5 };
        }

        public ImageAlignHorzEnum AlignHorz { get; set; }
        public ImageAlignVertEnum AlignVert { get; set; }
        public bool[] Flags { get; }
    }

    /// <summary>The four border lines of an object or cell; All sets every side.</summary>
    public class Borders
    {
        public LineDef Left { get; set; }
        public LineDef Top { get; set; }
        public LineDef Right { get; set; }
        public LineDef Bottom { get; set; }

        public LineDef All
        {
            get { return Top; }
            set { Left = Top = Right = Bottom = value; }
        }
    }

    /// <summary>Visual attributes of a render object, row, column or cell.</summary>
    public class Style
    {
        public Borders Borders { get; private set; } = new Borders();
        public Offsets Spacing { get; set; } = new Offsets();
        public Offsets Padding { get; set; } = new Offsets();
        public AlignHorzEnum TextAlignHorz { get; set; }
        public AlignVertEnum TextAlignVert { get; set; }
        public bool WordWrap { get; set; } = true;
        public WordWrapMode WordWrapMode { get; set; }
        public Color BackColor { get; set; } = Colors.Transparent;
        public Color TextColor { get; set; } = Colors.Black;
        public System.Drawing.Font Font { get; set; }
        public string FontName { get; set; }
        public double FontSize { get; set; }
        public bool FontBold { get; set; }
        public bool FontItalic { get; set; }
        public FlowAlignEnum FlowAlign { get; set; }
        public FlowAlignEnum FlowAlignChildren { get; set; }
        public ImageAlign ImageAlign { get; set; }

        /// <summary>A copy whose borders and offsets are its own.</summary>
        public Style Clone()
        {
            Style copy = (Style)MemberwiseClone();
            copy.Borders = new Borders { Left = Borders.Left, Top = Borders.Top, Right = Borders.Right, Bottom = Borders.Bottom };
            copy.Spacing = new Offsets(Spacing.Left, Spacing.Top, Spacing.Right, Spacing.Bottom);
            copy.Padding = new Offsets(Padding.Left, Padding.Top, Padding.Right, Padding.Bottom);
            return copy;
        }
    }
}
