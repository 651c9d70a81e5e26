namespace norririo.resources
{
    /// <summary>
    /// Raises property changes that carry a typed value.
    /// </summary>
    public interface INotifyPropertyChangedExtended<T>
    {
        event ExtendedPropertyChangedEventHandler<T> PropertyChanged;
    }
}
