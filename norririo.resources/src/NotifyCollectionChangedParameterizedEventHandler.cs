/*
 * Collection change handler taking NotifyCollectionChangedParameterizedEventArgs instead of the
 * standard arguments.
 */
namespace norririo.resources
{
    public delegate void NotifyCollectionChangedParameterizedEventHandler(
        object sender,
        NotifyCollectionChangedParameterizedEventArgs e);
}
