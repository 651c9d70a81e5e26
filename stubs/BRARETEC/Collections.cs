// Stands in for the maker's framework library (BRARETEC, formerly YG/Blenet): the framework's observable list.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace BRARETEC.Collections
{
    /// <summary>
    /// An ObservableCollection that can be refilled, sorted and have items replaced in place.
    /// No WPF-typed member (e.g. a DefaultView): the communication classes that hold it run under Mono.
    /// </summary>
    [Serializable]
    public class ObservableList<T> : ObservableCollection<T>
    {
        public ObservableList()
        {
        }

        public ObservableList(IEnumerable<T> items) : base(items)
        {
        }

        public ObservableList(List<T> items) : base(items)
        {
        }

        /// <summary>Replaces the content by the given items, with a single reset notification.</summary>
        public void LoadFrom(IEnumerable<T> items)
        {
            var list = items?.ToList() ?? new List<T>();
            Items.Clear();
            foreach (var item in list)
                Items.Add(item);
            RaiseReset();
        }

        public void Sort(Comparison<T> comparison)
        {
            var sorted = Items.ToList();
            sorted.Sort(comparison);
            LoadFrom(sorted);
        }

        /// <summary>Puts newItem at the place of oldItem (added at the end when oldItem is not in the list).</summary>
        public void Replace(T oldItem, T newItem)
        {
            int index = IndexOf(oldItem);
            if (index < 0)
                Add(newItem);
            else
                SetItem(index, newItem);
        }

        private void RaiseReset()
        {
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Count"));
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
