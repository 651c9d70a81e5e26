using System;
using System.Collections.Generic;
using System.Linq;
using norririo.resources;

namespace norririo.competition.NetworkJson
{
    /// <summary>
    /// Network sync of a child list: the sender lists the ids of the members it holds; local
    /// members it does not list are removed. New members are not created here: each one attaches
    /// itself when its own transfer object arrives (UpdateNavigation).
    /// </summary>
    public static class SyncChildCollectionExtension
    {
        /// <summary>
        /// Removes the members whose ObjId is not in ids; a null list changes nothing. True when a
        /// member was removed.
        /// </summary>
        public static bool SyncChildCollection<T>(this ObservableList<T> collection, List<Guid> ids) where T : EntityBase
        {
            if (collection == null || ids == null)
                return false;
            var keep = new HashSet<Guid>(ids);
            return collection.RemoveAll(item => !keep.Contains(item.ObjId)) > 0;
        }

        /// <summary>The same, called on the owning entity (e.SyncChildCollection(e.Rounds, dto.Rounds)).</summary>
        public static bool SyncChildCollection<T>(this EntityBase owner, ObservableList<T> collection, List<Guid> ids) where T : EntityBase
            => collection.SyncChildCollection(ids);
    }
}
