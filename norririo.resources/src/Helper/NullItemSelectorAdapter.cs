/*
 * Wraps a WPF Selector so that its list starts with an extra placeholder entry, NullItem, ahead of
 * the real items. The wrapped Selector becomes this control's content. Adapt gives it a
 * CompositeCollection of NullItem followed by ItemsSource, and reruns whenever the Selector or
 * ItemsSource property changes. Two handlers keep the selection consistent: one re-selects the
 * placeholder by index when it is picked, and one selects index 0 when the collection view has no
 * current item.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;

namespace norririo.resources.Helper
{
    /// <summary>
    /// Lets XAML place the wrapped selector as this element's child, which sets the Selector
    /// property.
    /// </summary>
    [ContentProperty("Selector")]
    public class NullItemSelectorAdapter : ContentControl
    {
        public static readonly DependencyProperty SelectorProperty = DependencyProperty.Register("Selector",
                                                                                                typeof(Selector),
                                                                                                typeof(NullItemSelectorAdapter),
                                                                                                new FrameworkPropertyMetadata(Selector_Changed));
        /// <summary>
        /// The actual <see cref="System.Windows.Controls.Primitives.Selector"/> for the adapter interface.
        /// </summary>
        public Selector Selector
        {
            get
            {
                return (Selector)GetValue(SelectorProperty);
            }
            set
            {
                SetValue(SelectorProperty, value);
            }
        }

        private static void Selector_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            NullItemSelectorAdapter nullItemSelectorAdapter = (NullItemSelectorAdapter)sender;
            // Showing the new selector as this control's content puts it on screen; a null value
            // clears the content.
            nullItemSelectorAdapter.Content = e.NewValue;
            {
                Selector selector = (Selector)e.OldValue;
                if (selector != null)
                {
                    // The handler is detached from the old selector so that a replaced selector no
                    // longer drives this adapter.
                    selector.SelectionChanged -= nullItemSelectorAdapter.Selector_SelectionChanged;
                }

                selector = (Selector)e.NewValue;
                if (selector != null)
                {
                    // Synchronizing with the current item ties the selection to the default
                    // collection view that Adapt listens to, so CollectionView_CurrentChanged sees
                    // selection changes.
                    selector.IsSynchronizedWithCurrentItem = true;
                    selector.SelectionChanged += nullItemSelectorAdapter.Selector_SelectionChanged;
                }

                nullItemSelectorAdapter.Adapt();
            }
        }

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource",
                                                                                                    typeof(IEnumerable),
                                                                                                    typeof(NullItemSelectorAdapter),
                                                                                                    new FrameworkPropertyMetadata(ItemsSource_Changed));
        /// <summary>
        /// The collection of objects that will be used in the <see cref="Selector"/>. You should use this property
        /// instead of the native one on the <see cref="Selector"/> itself.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get
            {
                return (IEnumerable)GetValue(ItemsSourceProperty);
            }
            set
            {
                SetValue(ItemsSourceProperty, value);
            }
        }

        private static void ItemsSource_Changed(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            NullItemSelectorAdapter nullItemSelectorAdapter = (NullItemSelectorAdapter)sender;
            nullItemSelectorAdapter.Adapt();
        }

        /// <summary>
        /// Defaults to the string "(None)". There is no change callback, so a new NullItem only
        /// reaches the selector the next time Selector or ItemsSource changes and Adapt runs.
        /// </summary>
        public static readonly DependencyProperty NullItemProperty = DependencyProperty.Register("NullItem",
                                                                                                typeof(object),
                                                                                                typeof(NullItemSelectorAdapter),
                                                                                                new PropertyMetadata("(None)"));
        /// <summary>
        /// The object to use as the <i>null item</i>.
        /// </summary>
        public object NullItem
        {
            get
            {
                return GetValue(NullItemProperty);
            }
            set
            {
                SetValue(NullItemProperty, value);
            }
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        public NullItemSelectorAdapter()
        {
            IsTabStop = false; // really, pressing tab should take you to the child control
        }

        private ICollectionView _collectionView;

        /// <summary>
        /// The <see cref="ICollectionView"/> instance from the composite collection.
        /// </summary>
        protected ICollectionView CollectionView
        {
            get
            {
                return _collectionView;
            }
            set
            {
                _collectionView = value;
            }
        }

        protected void Adapt()
        {
            if (CollectionView != null)
            {
                // The old view's handler is removed before a new collection is built, so only the
                // current view's CurrentChanged reaches this adapter.
                CollectionView.CurrentChanged -= CollectionView_CurrentChanged;
                CollectionView = null;
            }

            // When either property is null nothing is rebuilt, and the selector keeps whatever
            // ItemsSource it already had.
            if (Selector != null && ItemsSource != null)
            {
                CompositeCollection compositeCollection = new CompositeCollection();
                compositeCollection.Add(NullItem);
                // The CollectionContainer passes on change notifications from an observable
                // ItemsSource, so added or removed items show up after the null item without a
                // rebuild.
                compositeCollection.Add(new CollectionContainer { Collection = ItemsSource });

                CollectionView = CollectionViewSource.GetDefaultView(compositeCollection);
                if (CollectionView != null)
                {
                    CollectionView.CurrentChanged += CollectionView_CurrentChanged;
                }

                // The selector reads the composite through its default view, the same view whose
                // CurrentChanged this adapter has just subscribed to.
                Selector.ItemsSource = compositeCollection;
            }
        }

        /// <summary>
        /// A flag indicating whether we are (re)setting the selection to resolve a dumb Bug(!). This is set to
        /// prevent recursive events.
        /// </summary>
        private bool _isChangingSelection;

        /// <summary>
        /// A <see cref="Selector.SelectionChanged"/> event handler instance.
        /// </summary>
        protected void Selector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The comparison is by reference, which matches because the composite holds the same
            // NullItem instance. The flag stops the index resets below from re-entering this block
            // through the SelectionChanged events they raise.
            if (Selector.SelectedItem == NullItem && !_isChangingSelection)
            {
                _isChangingSelection = true;
                try
                {
                    // re-assigning the selected index selects the correct "blank" data item (of
                    // the possibly several) that are merged into the collection
                    int index = Selector.SelectedIndex;
                    Selector.SelectedIndex = -1;
                    Selector.SelectedIndex = index;
                }
                finally
                {
                    // Clearing the flag in finally keeps later selections of the null item working
                    // even if a reset throws.
                    _isChangingSelection = false;
                }
            }
        }

        /// <summary>
        /// A <see cref="ICollectionView.CurrentChanged"/> event handler instance.
        /// </summary>
        private void CollectionView_CurrentChanged(object sender, EventArgs e)
        {
            if (Selector != null)
            {
                ICollectionView collectionView = sender as ICollectionView;
                if (collectionView != null)
                {
                    // When the view has no current item and the selector has items, index 0 is
                    // selected, which is the null item, so the selector does not stay without a
                    // selection.
                    if (collectionView.CurrentItem == null)
                    {
                        if (Selector.Items.Count > 0)
                        {
                            Selector.SelectedIndex = 0;
                        }
                    }
                }
            }
        }
    }
}
