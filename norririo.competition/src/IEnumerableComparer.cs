/*
 * Compares sequences element by element, in order. The hash adds up the element hashes, so
 * sequences that are equal always get equal hashes.
 */
using System.Collections.Generic;
using System.Linq;

namespace norririo.competition
{
    public class IEnumerableComparer<T> : IEqualityComparer<IEnumerable<T>>
    {
        public bool Equals(IEnumerable<T> x, IEnumerable<T> y)
        {
            // See: https://stackoverflow.com/questions/8712445/how-are-sequenceequal-and-contains-methods-implemented-internally/8712497#8712497
            return ReferenceEquals(x, y) || (x != null && y != null && x.SequenceEqual(y));
        }

        public int GetHashCode(IEnumerable<T> obj)
        {
            if (obj == null) return 0;
            // The sum ignores order, so [1,2] and [2,1] hash the same even though Equals returns
            // false for them.
            var hashCode = obj.Select(e => e.GetHashCode()).Aggregate(0, (a, b) => a + b);
            return hashCode;
        }
    }
}
