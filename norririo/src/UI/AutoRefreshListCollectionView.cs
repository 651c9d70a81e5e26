/*
 * A WPF ListCollectionView that subscribes to PropertyChanged of each item that implements
 * INotifyPropertyChanged. It keeps those subscriptions in step with the list through
 * CollectionChanged where the list raises it. On any item change it queues a Refresh on its
 * dispatcher.
 */
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Data;

namespace norririo.UI
{
    /// <summary>
    /// A ListCollectionView that filters and sorts again whenever a property of one of its items
    /// changes, so the lists follow edits made elsewhere.
    /// </summary>
    public class AutoRefreshListCollectionView : ListCollectionView
    {
        public AutoRefreshListCollectionView(IList list) : base(list)
        {
            foreach (var item in list)
                Subscribe(item);
            if (list is INotifyCollectionChanged ncc)
                ncc.CollectionChanged += (s, e) =>
                {
                    // Old items are unsubscribed so that removed items no longer trigger a
                    // refresh.
                    if (e.OldItems != null) foreach (var item in e.OldItems) Unsubscribe(item);
                    if (e.NewItems != null) foreach (var item in e.NewItems) Subscribe(item);
                };
        }

        private void Subscribe(object item)
        {
            if (item is INotifyPropertyChanged npc) npc.PropertyChanged += Item_PropertyChanged;
        }

        private void Unsubscribe(object item)
        {
            if (item is INotifyPropertyChanged npc) npc.PropertyChanged -= Item_PropertyChanged;
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // ListCollectionView refuses Refresh while an AddNew or EditItem transaction is open.
            if (IsEditingItem || IsAddingNew) return;
            // BeginInvoke queues the refresh, so it runs after the current change notification has
            // been handled.
            Dispatcher.BeginInvoke(new System.Action(Refresh));
        }
    }
}
