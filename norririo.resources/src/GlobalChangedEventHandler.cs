/*
 * Generic synchronous handler receiving GlobalChangedEventArgs of type T.
 */
namespace norririo.resources
{
    public delegate void GlobalChangedEventHandler<T>(object sender, GlobalChangedEventArgs<T> e);
}
