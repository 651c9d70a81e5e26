// Stand-in for gong-wpf-dragdrop (not served): DragInfo and DropInfo, worked out from the mouse
// position over the source or target element and its item containers.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    internal class DragInfo : IDragInfo
    {
        public object Data { get; set; }
        public UIElement VisualSource { get; set; }
    }

    internal class DropInfo : IDropInfo
    {
        public DropInfo(object sender, DragEventArgs e)
        {
            VisualTarget = sender as UIElement;
            DragInfo = e.Data.GetDataPresent(DragDrop.DataFormat) ? e.Data.GetData(DragDrop.DataFormat) as IDragInfo : null;
            Data = DragInfo != null ? DragInfo.Data : e.Data;

            var itemsControl = sender as ItemsControl;
            var hit = VisualTarget?.InputHitTest(e.GetPosition(VisualTarget)) as DependencyObject;
            if (itemsControl == null || hit == null)
            {
                InsertIndex = itemsControl?.Items.Count ?? 0;
                return;
            }

            var container = DragDrop.FindContainer(itemsControl, hit);
            TargetGroup = FindGroup(container ?? hit);
            if (container == null)
            {
                InsertIndex = itemsControl.Items.Count;
                return;
            }

            VisualTargetItem = container;
            TargetItem = DragDrop.ItemOf(itemsControl, container);
            InsertIndex = itemsControl.Items.IndexOf(TargetItem);
            var position = e.GetPosition(container);
            // Only the vertical pointer position is weighed, so items in a horizontal panel are
            // still split into top and bottom halves; the library's DropInfo reads the items
            // panel's orientation and uses the horizontal position there.
            InsertAfter = itemsControl.Items.Count > 0 && position.Y > container.RenderSize.Height / 2;
            if (InsertAfter)
                InsertIndex++;
        }

        public object Data { get; }
        public IDragInfo DragInfo { get; }
        public UIElement VisualTarget { get; }
        public UIElement VisualTargetItem { get; }
        public object TargetItem { get; }
        public CollectionViewGroup TargetGroup { get; }
        public int InsertIndex { get; }
        public DragDropEffects Effects { get; set; }
        public Type DropTargetAdorner { get; set; }
        public bool NotHandled { get; set; }

        /// <summary>True when the pointer is over the lower half of VisualTargetItem.</summary>
        internal bool InsertAfter { get; }

        private static CollectionViewGroup FindGroup(DependencyObject element)
        {
            for (var current = element; current != null; current = VisualTreeHelper.GetParent(current))
            {
                if (current is GroupItem groupItem)
                    return groupItem.DataContext as CollectionViewGroup;
            }
            return null;
        }
    }
}
