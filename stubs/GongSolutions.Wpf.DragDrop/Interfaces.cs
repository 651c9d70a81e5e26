// Stand-in for gong-wpf-dragdrop (not served): IDropTarget, IDropInfo and IDragInfo with the
// members the program's drop handlers use, and the XAML namespace urn:gong-wpf-dragdrop.
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("urn:gong-wpf-dragdrop", "GongSolutions.Wpf.DragDrop")]
[assembly: XmlnsPrefix("urn:gong-wpf-dragdrop", "dd")]

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>A drop handler: DragOver sets Effects (and an adorner), Drop does the work.</summary>
    public interface IDropTarget
    {
        void DragOver(IDropInfo dropInfo);
        void Drop(IDropInfo dropInfo);
    }

    public interface IDragInfo
    {
        /// <summary>The dragged item, or the selected items when several are selected.</summary>
        object Data { get; }
        /// <summary>The element marked IsDragSource the drag started from.</summary>
        UIElement VisualSource { get; }
    }

    public interface IDropInfo
    {
        /// <summary>The dragged data: the drag source's item(s), or the IDataObject of a drop from elsewhere.</summary>
        object Data { get; }
        IDragInfo DragInfo { get; }
        /// <summary>The element marked IsDropTarget.</summary>
        UIElement VisualTarget { get; }
        /// <summary>The item container under the pointer.</summary>
        UIElement VisualTargetItem { get; }
        object TargetItem { get; }
        CollectionViewGroup TargetGroup { get; }
        /// <summary>Index in the target's items where the data would be inserted.</summary>
        int InsertIndex { get; }
        DragDropEffects Effects { get; set; }
        /// <summary>The type of DropTargetAdorner to show, or null for none.</summary>
        Type DropTargetAdorner { get; set; }
        /// <summary>Set by a handler to leave the event to the elements around the target.</summary>
        bool NotHandled { get; set; }
    }
}
