using System.ComponentModel;

namespace norririo.resources
{
    /// <summary>
    /// Property change that carries the old and the new value.
    /// </summary>
    public class ExtendedPropertyChangedEventArgs<T> : PropertyChangedEventArgs
    {
        public ExtendedPropertyChangedEventArgs(string propertyName, T oldValue, T newValue) : base(propertyName)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; }
        public T NewValue { get; }
    }
}
