// Stand-in for gong-wpf-dragdrop (not served): DropTargetAdorner, the base of the program's drop
// adorners, and DropTargetAdorners.Insert, which draws the insertion line.
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    public abstract class DropTargetAdorner : Adorner
    {
        protected DropTargetAdorner(UIElement adornedElement) : base(adornedElement)
        {
            IsHitTestVisible = false;
        }

        public IDropInfo DropInfo { get; set; }
    }

    public static class DropTargetAdorners
    {
        public static Type Insert => typeof(DropTargetInsertionAdorner);
    }

    /// <summary>A line above or below the item the data would be inserted at.</summary>
    public class DropTargetInsertionAdorner : DropTargetAdorner
    {
        private static readonly Pen LinePen = new Pen(Brushes.Gray, 2);

        public DropTargetInsertionAdorner(UIElement adornedElement) : base(adornedElement)
        {
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var item = DropInfo?.VisualTargetItem;
            if (item == null)
                return;

            var topLeft = item.TranslatePoint(new Point(), AdornedElement);
            var y = topLeft.Y + ((DropInfo as DropInfo)?.InsertAfter == true ? item.RenderSize.Height : 0);
            drawingContext.DrawLine(LinePen, new Point(topLeft.X, y), new Point(topLeft.X + item.RenderSize.Width, y));
        }
    }
}
