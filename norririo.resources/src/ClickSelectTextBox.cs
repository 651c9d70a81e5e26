/*
 * Text box that selects all of its text when it gains focus by keyboard or mouse, and reports
 * single and double left clicks through its Click and DoubleClick events. The constructor attaches
 * its handlers with handledEventsToo set to true, so they still run after the base TextBox has
 * marked an event handled. A click that first focuses the box is consumed, so the default caret
 * placement does not undo the selection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace norririo.resources
{
    /// <summary>
    /// TextBox that fires events when SingleClick or DoubleClick happens on it and SelectAll on focus.
    /// </summary>
    public class ClickSelectTextBox : TextBox
    {
        public event Action<ClickSelectTextBox> Click;
        public event Action<ClickSelectTextBox> DoubleClick;

        public ClickSelectTextBox()
        {
            AddHandler(GotFocusEvent, new RoutedEventHandler(SelectAllText), true);
            AddHandler(PreviewMouseLeftButtonDownEvent, new MouseButtonEventHandler(SelectivelyIgnoreMouseButton), true);
            AddHandler(GotKeyboardFocusEvent, new RoutedEventHandler(SelectAllText), true);
            AddHandler(Control.MouseDoubleClickEvent, new RoutedEventHandler(OnDoubleClickEvent), true);
        }

        private static void SelectivelyIgnoreMouseButton(object sender,
                                                        MouseButtonEventArgs e)
        {
            // The click may land on an element inside the text box's template, so walk up the
            // visual tree to the nearest TextBox; if the source is not a UIElement, nothing
            // happens.
            DependencyObject parent = (e.OriginalSource as UIElement);

            while (parent != null && !(parent is TextBox))
            {
                parent = (VisualTreeHelper.GetParent(parent));
            }

            if (parent != null)
            {
                var textBox = (TextBox)parent;

                // Focusing selects all through the focus handlers, and marking the event handled
                // keeps the default mouse-down handling from replacing that selection with a
                // caret.
                if (!textBox.IsKeyboardFocusWithin)
                {
                    textBox.Focus();
                    e.Handled = true;
                }

                var me = textBox as ClickSelectTextBox;
                if (me != null)
                {
                    // ClickCount 1 raises Click and 2 raises DoubleClick; a third quick click
                    // (ClickCount 3) raises neither.
                    if (e.ClickCount == 2)
                    {
                        me.DoubleClick?.Invoke(me);
                    }
                    else if (e.ClickCount == 1)
                    {
                        me.Click?.Invoke(me);
                    }
                }
            }
        }

        /// <summary>
        /// Selects the whole text again after a double click.
        /// </summary>
        private static void OnDoubleClickEvent(object sender, RoutedEventArgs e)
        {
            SelectAllText(sender, e);
        }

        private static void SelectAllText(object sender, RoutedEventArgs e)
        {
            // Uses OriginalSource, so a focus event raised from a child element that is not a
            // TextBox selects nothing.
            var textBox = e.OriginalSource as TextBox;
            textBox?.SelectAll();
        }
    }
}
