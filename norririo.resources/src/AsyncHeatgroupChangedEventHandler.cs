/*
 * Awaitable handler for heat group changes; it returns a Task that callers can await.
 */
using System.Threading.Tasks;

namespace norririo.resources
{
    public delegate Task AsyncHeatgroupChangedEventHandler(
        object sender,
        HeatgroupChangedEventArgs e);
}
