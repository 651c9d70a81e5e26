// Stand-in for AsyncEnumerator's Dasync.Collections.ParallelForEachAsync (package not served):
// runs the async body for every item concurrently and completes when all have completed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Dasync.Collections
{
    public static class ParallelForEachExtensions
    {
        public static Task ParallelForEachAsync<T>(this IEnumerable<T> collection, Func<T, Task> asyncItemAction)
        {
            return Task.WhenAll(collection.ToList().Select(item => Task.Run(() => asyncItemAction(item))));
        }
    }
}
