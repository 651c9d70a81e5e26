// Stands in for the maker's framework library (BRARETEC, formerly YG/Garvotix/Blenet): property change notification base.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BRARETEC
{
    /// <summary>
    /// Base of bindable objects: SetProperty stores a new value, raises PropertyChanged and tells
    /// whether the value changed.
    /// </summary>
    [Serializable]
    public abstract class SimpleBindableBase : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void Notify(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }
    }
}
