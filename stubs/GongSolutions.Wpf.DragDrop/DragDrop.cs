// Stand-in for gong-wpf-dragdrop's DragDrop class (not served): the attached properties
// IsDragSource, IsDropTarget and DropHandler. A drag source starts WPF's DoDragDrop with its
// item(s); a drop target hands DragOver and Drop to its DropHandler and shows the adorner the
// handler asks for.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>
    /// This stub has only these three attached properties. gong-wpf-dragdrop has many more, such as
    /// DragHandler and DragAdornerTemplate.
    /// </summary>
    public static class DragDrop
    {
        internal const string DataFormat = "GongSolutions.Wpf.DragDrop";

        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
            "IsDragSource", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, IsDragSourceChanged));

        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, IsDropTargetChanged));

        public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached(
            "DropHandler", typeof(IDropTarget), typeof(DragDrop), new PropertyMetadata(null));

        private static Point? dragStart;
        private static object dragItem;
        private static DropTargetAdorner adorner;

        public static bool GetIsDragSource(UIElement target) => (bool)target.GetValue(IsDragSourceProperty);
        public static void SetIsDragSource(UIElement target, bool value) => target.SetValue(IsDragSourceProperty, value);
        public static bool GetIsDropTarget(UIElement target) => (bool)target.GetValue(IsDropTargetProperty);
        public static void SetIsDropTarget(UIElement target, bool value) => target.SetValue(IsDropTargetProperty, value);
        public static IDropTarget GetDropHandler(UIElement target) => (IDropTarget)target.GetValue(DropHandlerProperty);
        public static void SetDropHandler(UIElement target, IDropTarget value) => target.SetValue(DropHandlerProperty, value);

        private static void IsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UIElement element))
                return;

            element.PreviewMouseLeftButtonDown -= OnDragSourceMouseDown;
            element.PreviewMouseMove -= OnDragSourceMouseMove;
            element.PreviewMouseLeftButtonUp -= OnDragSourceMouseUp;
            if ((bool)e.NewValue)
            {
                element.PreviewMouseLeftButtonDown += OnDragSourceMouseDown;
                element.PreviewMouseMove += OnDragSourceMouseMove;
                element.PreviewMouseLeftButtonUp += OnDragSourceMouseUp;
            }
        }

        private static void IsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is UIElement element))
                return;

            element.AllowDrop = (bool)e.NewValue;
            element.DragEnter -= OnDragOver;
            element.DragOver -= OnDragOver;
            element.DragLeave -= OnDragLeave;
            element.Drop -= OnDrop;
            if ((bool)e.NewValue)
            {
                element.DragEnter += OnDragOver;
                element.DragOver += OnDragOver;
                element.DragLeave += OnDragLeave;
                element.Drop += OnDrop;
            }
        }

        private static void OnDragSourceMouseDown(object sender, MouseButtonEventArgs e)
        {
            var element = (UIElement)sender;
            var hit = e.OriginalSource as DependencyObject;
            dragStart = null;
            dragItem = null;

            // A press on a scroll bar scrolls; it starts no drag.
            if (hit == null || FindAncestor<ScrollBar>(hit) != null)
                return;

            // Unlike gong-wpf-dragdrop, this stub consults no drag handler; the library uses its
            // DragHandler property, or DefaultDragHandler when that is unset. Here the item under
            // the press, or the element's DataContext, is always what gets dragged.
            if (sender is ItemsControl itemsControl)
            {
                var container = FindContainer(itemsControl, hit);
                if (container != null)
                    dragItem = ItemOf(itemsControl, container);
            }
            else
            {
                dragItem = (element as FrameworkElement)?.DataContext;
            }

            if (dragItem != null)
                dragStart = e.GetPosition(element);
        }

        private static void OnDragSourceMouseUp(object sender, MouseButtonEventArgs e)
        {
            dragStart = null;
            dragItem = null;
        }

        private static void OnDragSourceMouseMove(object sender, MouseEventArgs e)
        {
            var element = (UIElement)sender;
            if (dragStart == null || e.LeftButton != MouseButtonState.Pressed)
                return;

            var delta = e.GetPosition(element) - dragStart.Value;
            if (Math.Abs(delta.X) < SystemParameters.MinimumHorizontalDragDistance
                && Math.Abs(delta.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;

            var data = dragItem;
            if (sender is ListBox listBox && listBox.SelectedItems.Count > 1 && listBox.SelectedItems.Contains(data))
                data = listBox.SelectedItems.Cast<object>().ToList();
            else if (sender is MultiSelector grid && grid.SelectedItems.Count > 1 && grid.SelectedItems.Contains(data))
                data = grid.SelectedItems.Cast<object>().ToList();

            dragStart = null;
            dragItem = null;
            var dragInfo = new DragInfo { Data = data, VisualSource = element };
            System.Windows.DragDrop.DoDragDrop(element, new DataObject(DataFormat, dragInfo),
                DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
        }

        private static void OnDragOver(object sender, DragEventArgs e)
        {
            var handler = GetDropHandler((UIElement)sender);
            // When no DropHandler is set, gong-wpf-dragdrop falls back to its DefaultDropHandler,
            // which moves or copies items between ItemsSource collections. This stub does nothing
            // instead and leaves the drag unhandled.
            if (handler == null)
                return;

            var dropInfo = new DropInfo(sender, e);
            handler.DragOver(dropInfo);
            if (dropInfo.NotHandled)
            {
                RemoveAdorner();
                return;
            }

            ShowAdorner((UIElement)sender, dropInfo);
            e.Effects = dropInfo.Effects;
            e.Handled = true;
        }

        private static void OnDragLeave(object sender, DragEventArgs e)
        {
            RemoveAdorner();
        }

        private static void OnDrop(object sender, DragEventArgs e)
        {
            RemoveAdorner();
            var handler = GetDropHandler((UIElement)sender);
            // As in OnDragOver, a target without a DropHandler gets no default handling here,
            // unlike the library's DefaultDropHandler.
            if (handler == null)
                return;

            var dropInfo = new DropInfo(sender, e);
            handler.Drop(dropInfo);
            if (!dropInfo.NotHandled)
            {
                e.Effects = dropInfo.Effects;
                e.Handled = true;
            }
        }

        private static void ShowAdorner(UIElement target, DropInfo dropInfo)
        {
            var type = dropInfo.DropTargetAdorner;
            if (type == null)
            {
                RemoveAdorner();
                return;
            }

            if (adorner == null || adorner.GetType() != type || adorner.AdornedElement != target)
            {
                RemoveAdorner();
                var layer = AdornerLayer.GetAdornerLayer(target);
                if (layer == null)
                    return;
                adorner = (DropTargetAdorner)Activator.CreateInstance(type, target);
                layer.Add(adorner);
            }

            adorner.DropInfo = dropInfo;
            adorner.InvalidateVisual();
        }

        private static void RemoveAdorner()
        {
            if (adorner == null)
                return;
            AdornerLayer.GetAdornerLayer(adorner.AdornedElement)?.Remove(adorner);
            adorner = null;
        }

        /// <summary>The item container of itemsControl that holds element (group headers excluded), or null.</summary>
        internal static UIElement FindContainer(ItemsControl itemsControl, DependencyObject element)
        {
            var container = ItemsControl.ContainerFromElement(itemsControl, element);
            return container is GroupItem ? null : container as UIElement;
        }

        /// <summary>The item shown by container (its DataContext when the generator does not know it).</summary>
        internal static object ItemOf(ItemsControl itemsControl, UIElement container)
        {
            var item = itemsControl.ItemContainerGenerator.ItemFromContainer(container);
            return item != DependencyProperty.UnsetValue ? item : (container as FrameworkElement)?.DataContext;
        }

        private static T FindAncestor<T>(DependencyObject element) where T : DependencyObject
        {
            for (var current = element; current != null; current = GetParent(current))
            {
                if (current is T found)
                    return found;
            }
            return null;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            return element is Visual || element is System.Windows.Media.Media3D.Visual3D
                ? VisualTreeHelper.GetParent(element)
                : LogicalTreeHelper.GetParent(element);
        }
    }
}
