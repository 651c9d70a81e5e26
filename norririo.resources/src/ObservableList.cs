using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Xml.Serialization;

namespace norririo.resources
{
    /// <summary>
    /// The program's list: the framework's list (LoadFrom, Sort, Replace) with a shared DefaultView and a family of
    /// "WithoutNotification" changes that raise nothing until SendGuiRefresh sends one Reset.
    /// Only reading DefaultView needs WPF.
    /// </summary>
    [Serializable]
    public class ObservableList<T> : BRARETEC.Collections.ObservableList<T>
    {
        public ObservableList()
        {
        }

        public ObservableList(IEnumerable<T> items) : base(items ?? Enumerable.Empty<T>())
        {
        }

        /// <summary>
        /// The view WPF shows for the list (CollectionViewSource.GetDefaultView), so a filter or
        /// sort set on it reaches every control bound to the list.
        /// </summary>
        [XmlIgnore]
        public ListCollectionView DefaultView => (ListCollectionView)CollectionViewSource.GetDefaultView(this);

        /// <summary>
        /// The number of items. Assigning it changes no item: it announces Count, e.g. after the
        /// silent ...WithoutNotification calls.
        /// </summary>
        public new int Count
        {
            get { return base.Count; }
            set { OnPropertyChanged(new PropertyChangedEventArgs("Count")); }
        }

        public void AddIfNotExists(T item)
        {
            if (!Contains(item)) Add(item);
        }

        /// <summary>
        /// A null sequence is ignored; duplicates inside items are added once.
        /// </summary>
        public void AddIfNotExists(IEnumerable<T> items)
        {
            if (items == null) return;
            foreach (var item in items.ToList()) AddIfNotExists(item);
        }

        /// <summary>
        /// Adds every item of the sequence, like AddRange.
        /// </summary>
        public void Add(IEnumerable<T> items)
        {
            AddRange(items);
        }

        /// <summary>
        /// Removes each of the given items.
        /// </summary>
        public void Remove(IEnumerable<T> items)
        {
            foreach (var item in items.ToList()) Remove(item);
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items.ToList()) Add(item);
        }

        public void AddWithoutNotification(T item)
        {
            Items.Add(item);
        }

        public void AddWithoutNotificationIfNotExists(T item)
        {
            if (!Items.Contains(item)) Items.Add(item);
        }

        public bool RemoveWithoutNotification(T item)
        {
            return Items.Remove(item);
        }

        public void UpdateAtPositionWithoutNotification(int index, T item)
        {
            Items[index] = item;
        }

        /// <summary>
        /// Removes every item that matches. With oneReset the items go silently and a single Reset
        /// follows (if anything was removed) instead of one Remove event per item.
        /// </summary>
        public int RemoveAll(Func<T, bool> match, bool oneReset = false)
        {
            var toRemove = Items.Where(match).ToList();
            foreach (var item in toRemove)
            {
                if (oneReset) Items.Remove(item);
                else Remove(item);
            }
            if (oneReset && toRemove.Count > 0) SendGuiRefresh();
            return toRemove.Count;
        }

        /// <summary>
        /// True when every item of other is in this list.
        /// </summary>
        public bool ContainsAllItems(IEnumerable<T> other)
        {
            return other.All(Contains);
        }

        public int FindIndex(Predicate<T> match)
        {
            for (int i = 0; i < Count; i++)
            {
                if (match(this[i])) return i;
            }
            return -1;
        }

        public void ForEach(Action<T> action)
        {
            foreach (var item in this.ToList()) action(item);
        }

        /// <summary>
        /// Runs body for every item at once and completes when all have completed.
        /// </summary>
        public Task ParallelForEachAsync(Func<T, Task> body)
        {
            return Task.WhenAll(this.ToList().Select(body));
        }

        [NonSerialized]
        private HashSet<INotifyPropertyChanged> _trackedItems;

        /// <summary>
        /// After setupproptrack: a property of an item changed; the item is the sender.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyOfCollectionChanged;

        /// <summary>
        /// Starts passing on PropertyChanged of the items, present and added later (silently added
        /// ones from the next change or SendGuiRefresh on).
        /// </summary>
        public void setupproptrack()
        {
            if (_trackedItems == null) _trackedItems = new HashSet<INotifyPropertyChanged>(new ReferenceComparer());
            SyncTrackedItems();
        }

        public void delproptrack()
        {
            if (_trackedItems == null) return;
            foreach (var item in _trackedItems) item.PropertyChanged -= TrackedItem_PropertyChanged;
            _trackedItems = null;
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_trackedItems != null) SyncTrackedItems();
            base.OnCollectionChanged(e);
        }

        private void SyncTrackedItems()
        {
            var current = new HashSet<INotifyPropertyChanged>(Items.OfType<INotifyPropertyChanged>(), new ReferenceComparer());
            foreach (var gone in _trackedItems.Where(i => !current.Contains(i)).ToList())
            {
                gone.PropertyChanged -= TrackedItem_PropertyChanged;
                _trackedItems.Remove(gone);
            }
            foreach (var item in current)
            {
                if (_trackedItems.Add(item)) item.PropertyChanged += TrackedItem_PropertyChanged;
            }
        }

        private void TrackedItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            PropertyOfCollectionChanged?.Invoke(sender, e);
        }

        private class ReferenceComparer : IEqualityComparer<INotifyPropertyChanged>
        {
            public bool Equals(INotifyPropertyChanged x, INotifyPropertyChanged y) => ReferenceEquals(x, y);

            public int GetHashCode(INotifyPropertyChanged obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
        }

        /// <summary>
        /// Tells bindings and views that the list changed as a whole (after silent changes).
        /// With countChanged the Count and indexer properties are announced as well.
        /// </summary>
        public void SendGuiRefresh(bool countChanged = true)
        {
            if (countChanged)
            {
                OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            }
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
