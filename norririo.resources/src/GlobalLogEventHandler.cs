/*
 * Synchronous handler signature for global log events.
 */
namespace norririo.resources
{
    public delegate void GlobalLogEventHandler(object sender, GlobalLogEventArgs e);
}
