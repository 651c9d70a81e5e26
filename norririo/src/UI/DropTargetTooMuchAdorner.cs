/*
 * Draws a warning overlay over the item being hovered during a drag-and-drop, when there are too
 * many members to accept the drop. It covers the item with an opaque gray rounded rectangle with a
 * black border and writes a fixed German message at the item's top-left corner.
 */
using GongSolutions.Wpf.DragDrop;
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace norririo.UI
{
    public class DropTargetTooMuchAdorner : DropTargetAdorner
    {
        /// <summary>
        /// Draw DragDrop border and Graphic when drag n drop is on to much elements
        /// </summary>
        public DropTargetTooMuchAdorner(UIElement adornedElement) : base(adornedElement)
        {
        }

        /// <summary>
        /// DropTargetTooMuchAdornerControl
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            var _dropInfo = base.DropInfo;
            var _adornedElement = base.AdornedElement;
            UIElement visualTargetItem = _dropInfo.VisualTargetItem;
            // With no target item under the cursor, nothing is drawn.
            if (visualTargetItem != null)
            {
                var _visualTargetItemRect = Rect.Empty;
                if (_visualTargetItemRect.IsEmpty)
                {
                    // The rectangle uses the adorned element's coordinate space. Its origin is the
                    // item's top-left translated into that space, and its size is the bounds of
                    // the item's visual subtree.
                    _visualTargetItemRect = new Rect(
                        visualTargetItem.TranslatePoint(new Point(0.0, 0.0), _adornedElement),
                        VisualTreeHelper.GetDescendantBounds(visualTargetItem).Size
                        );
                }

                // An opacity of 1 hides the item underneath completely.
                drawingContext.DrawRoundedRectangle(
                    new SolidColorBrush()
                    {
                        Color = Colors.Gray,
                        Opacity = 1,
                    },
                    new Pen(Brushes.Black, 2),
                    _visualTargetItemRect,
                    2, 2);

                // The text is drawn at the same translated origin as the rectangle, in Arial at
                // size 14 with invariant culture.
                drawingContext.DrawText(
                    new FormattedText("Zu viele Mitglieder!", CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Arial"), 14, Brushes.Black),
                    visualTargetItem.TranslatePoint(new Point(0.0, 0.0), _adornedElement));
            }
        }
    }
}
