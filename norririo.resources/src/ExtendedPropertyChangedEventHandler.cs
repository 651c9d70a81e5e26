/*
 * Generic property change handler taking ExtendedPropertyChangedEventArgs of T.
 */
namespace norririo.resources
{
    public delegate void ExtendedPropertyChangedEventHandler<T>(
        object sender,
        ExtendedPropertyChangedEventArgs<T> e);
}
