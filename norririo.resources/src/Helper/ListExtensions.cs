/*
 * Adds items to a List only when List.Contains, using the element type's default equality, finds
 * no equal element. The sequence overload does nothing for a null sequence and also skips
 * duplicates within the sequence itself.
 */
using System.Collections.Generic;

namespace norririo.resources.Helper
{
    public static class ListExtensions
    {
        public static void AddIfNotExists<T>(this List<T> list, T item)
        {
            if (list.Contains(item) == false)
            {
                list.Add(item);
            }
        }

        public static void AddIfNotExists<T>(this List<T> list, IEnumerable<T> items)
        {
            if (items == null)
            {
                return;
            }

            foreach (var item in items)
            {
                AddIfNotExists(list, item);
            }
        }
    }
}
