// Stand-in for ComponentOne C1.C1Preview (not served): the render objects the printing code builds
// (RenderObject, RenderArea, RenderText, RenderEmpty, RenderImage, RenderLine, RenderRectangle), kept as a
// tree: nothing is laid out or drawn.
using System.Collections.ObjectModel;
using System.Drawing;
using Brush = System.Windows.Media.Brush;

namespace C1.C1Preview
{
    public enum BreakEnum { None, Page, Line, PageAfter, BottomOnly, NoBreak }
    public enum SplitBehaviorEnum { Never, SplitIfNeeded, Split, None, DefaultWhilePrinting }

    /// <summary>The children of a render object; adding one sets its Parent.</summary>
    public class RenderObjectCollection : Collection<RenderObject>
    {
        private readonly RenderObject _owner;

        public RenderObjectCollection(RenderObject owner)
        {
            _owner = owner;
        }

        protected override void InsertItem(int index, RenderObject item)
        {
            if (item != null) item.Parent = _owner;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, RenderObject item)
        {
            if (item != null) item.Parent = _owner;
            base.SetItem(index, item);
        }
    }

    public abstract class RenderObject
    {
        protected RenderObject()
        {
            Children = new RenderObjectCollection(this);
        }

        public string Name { get; set; }
        public Unit X { get; set; }
        public Unit Y { get; set; }
        public Unit Width { get; set; }
        public Unit Height { get; set; }
        public Style Style { get; private set; } = new Style();
        public BreakEnum BreakAfter { get; set; }
        public SplitBehaviorEnum SplitVertBehavior { get; set; }
        public C1Hyperlink Hyperlink { get; set; }
        public RenderObject Parent { get; internal set; }
        public RenderObjectCollection Children { get; private set; }

        /// <summary>A copy of this object with its own style and no parent; children are not copied, a table's rows, columns and cells are.</summary>
        public RenderObject Clone()
        {
            RenderObject copy = (RenderObject)MemberwiseClone();
            copy.Style = Style.Clone();
            copy.Children = new RenderObjectCollection(copy);
            copy.Parent = null;
            if (copy is RenderTable table)
                table.CopyTableOf((RenderTable)this);
            return copy;
        }
    }

    /// <summary>A container of other render objects.</summary>
    public class RenderArea : RenderObject
    {
        public StackingRulesEnum Stacking { get; set; }
    }

    public class RenderText : RenderObject
    {
        public RenderText() { }

        public RenderText(string text)
        {
            Text = text;
        }

        public RenderText(string text, AlignHorzEnum alignHorz) : this(text)
        {
            Style.TextAlignHorz = alignHorz;
        }

        public RenderText(string text, Font font) : this(text)
        {
            Style.Font = font;
        }

        public RenderText(string text, Font font, AlignHorzEnum alignHorz) : this(text, font)
        {
            Style.TextAlignHorz = alignHorz;
        }

        public string Text { get; set; }

        public AlignHorzEnum HorzAlign
        {
            get { return Style.TextAlignHorz; }
            set { Style.TextAlignHorz = value; }
        }
    }

    /// <summary>Empty space of a given height.</summary>
    public class RenderEmpty : RenderObject
    {
        public RenderEmpty() { }

        public RenderEmpty(Unit height)
        {
            Height = height;
        }

        public RenderEmpty(Unit width, Unit height)
        {
            Width = width;
            Height = height;
        }

        public RenderEmpty(BreakEnum breakAfter)
        {
            BreakAfter = breakAfter;
        }
    }

    public class RenderImage : RenderObject
    {
        public RenderImage() { }

        public RenderImage(Image image)
        {
            Image = image;
        }

        public RenderImage(Image image, ImageAlign imageAlign) : this(image)
        {
            Style.ImageAlign = imageAlign;
        }

        public Image Image { get; set; }
    }

    /// <summary>The end points of a line and its pen.</summary>
    public class LineDefinition
    {
        public LineDef LineDef { get; set; }
        public Unit X1 { get; set; }
        public Unit Y1 { get; set; }
        public Unit X2 { get; set; }
        public Unit Y2 { get; set; }
    }

    public class RenderLine : RenderObject
    {
        public RenderLine() { }

        public RenderLine(Unit x1, Unit y1, Unit x2, Unit y2, LineDef lineDef)
        {
            Line.X1 = x1;
            Line.Y1 = y1;
            Line.X2 = x2;
            Line.Y2 = y2;
            Line.LineDef = lineDef;
        }

        public LineDefinition Line { get; } = new LineDefinition();
    }

    public class RenderRectangle : RenderObject
    {
        public RenderRectangle() { }

        public RenderRectangle(Unit width, Unit height, LineDef line)
        {
            Width = width;
            Height = height;
            Style.Borders.All = line;
        }

        public RenderRectangle(Unit width, Unit height, LineDef line, Brush fill) : this(width, height, line)
        {
            Fill = fill;
        }

        public Brush Fill { get; set; }
    }
}
