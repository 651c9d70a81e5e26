using System.Windows;
using System.Windows.Media;

namespace norririo.UI
{
    /// <summary>
    /// Small helpers the screens call as extensions: null checks used by the file importer and the
    /// search for an enclosing control of a given type in the visual tree.
    /// </summary>
    public static class UiExtensions
    {
        public static bool IsNotNull(this object obj) => obj != null;

        public static bool IsNotNullOrWhitespace(this string text) => !string.IsNullOrWhiteSpace(text);

        /// <summary>
        /// The nearest ancestor of type T, or null; the element itself is not considered.
        /// </summary>
        public static T TryFindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = child == null ? null : GetParent(child);
            while (parent != null && !(parent is T))
            {
                parent = GetParent(parent);
            }
            return parent as T;
        }

        public static T FindParent<T>(this FrameworkElement child) where T : DependencyObject => TryFindParent<T>(child);

        // Visual parent first; content elements (no visual parent) go through the logical tree.
        private static DependencyObject GetParent(DependencyObject child)
        {
            if (child is Visual || child is System.Windows.Media.Media3D.Visual3D)
            {
                return VisualTreeHelper.GetParent(child) ?? LogicalTreeHelper.GetParent(child);
            }
            return LogicalTreeHelper.GetParent(child);
        }
    }
}
