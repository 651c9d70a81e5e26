/*
 * Finds a descendant in the WPF visual tree by walking it depth-first from the given element and
 * returning the first element whose runtime type equals the requested type exactly and, if a name
 * is given, whose FrameworkElement Name matches. If nothing matches, it returns null.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace norririo.UI
{
    public static class UIChildFinder
    {
        public static DependencyObject FindChild(this DependencyObject reference, string childName, Type childType)
        {
            DependencyObject foundChild = null;

            // A null starting element skips the search and returns null.
            if (reference != null)
            {
                int childrenCount = VisualTreeHelper.GetChildrenCount(reference);
                // Children are visited in index order, and each child's subtree is searched before
                // its next sibling, so the first match in pre-order wins.
                for (int i = 0; i < childrenCount; i++)
                {
                    var child = VisualTreeHelper.GetChild(reference, i);
                    // If the child is not of the request child type child
                    if (child.GetType() != childType)
                    {
                        // recursively drill down the tree
                        foundChild = FindChild(child, childName, childType);
                        // Stop as soon as a subtree yields a match, so later siblings are not
                        // searched.
                        if (foundChild != null) break;
                    }
                    else
                    {
                        // An element of the requested type whose name differs is skipped, and its
                        // own children are not searched.
                        if (!string.IsNullOrEmpty(childName))
                        {
                            var frameworkElement = child as FrameworkElement;
                            if (frameworkElement != null && frameworkElement.Name == childName)
                            {
                                // If the child's name is set for search
                                foundChild = child;
                                break;
                            }
                        }
                        else
                        {
                            // child element found.
                            foundChild = child;
                            break;
                        }
                    }
                }
            }

            return foundChild;
        }
    }
}
