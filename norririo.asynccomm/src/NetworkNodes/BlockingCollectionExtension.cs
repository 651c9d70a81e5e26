using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace norririo.asynccomm.NetworkNodes
{
    /// <summary>
    /// Extensions for the BlockingCollection class, allowing generic collections 
    /// </summary>
    public static class BlockingCollectionExtension
    {
        /// <summary>
        /// Removes the specified item from the blocking collection.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="self">The blocking collection itself.</param>
        /// <param name="itemToRemove">The item to be removed.</param>
        /// <returns>False, if the item was not found in the collection; otherwise true.</returns>
        public static bool Remove<T>(this BlockingCollection<T> self, T itemToRemove)
        {
            // Only callers that also lock on this collection are excluded. Plain Add or Take calls
            // from other threads can still interleave.
            lock (self)
            {
                var itemList = new List<T>();
                try
                {
                    T item;
                    // Items are taken until the first one equal to itemToRemove. Later duplicates
                    // stay in the collection.
                    do
                    {
                        if (!self.TryTake(out item))
                        {
                            // Set-aside items are re-added in parallel, so their original order is
                            // not kept.
                            Parallel.ForEach(itemList, (t => self.Add(t)));
                            return false;
                        }
                        if (!(Equals(item, itemToRemove)))
                        {
                            itemList.Add(item);
                        }
                        
                    }
                    while (!Equals(item, itemToRemove));
                    Parallel.ForEach(itemList, (t => self.Add(t)));

                }
                catch (Exception)
                {
                    if (!self.IsAddingCompleted)
                    {
                        foreach (var t in itemList) self.Add(t);
                    }
                    throw;
                }
                return true;
            }
        }
    }
}
